/// <summary>
/// Contract with one parameterless Interact method for objects that can be interacted with.
/// </summary>
public interface IInteractable
{
    void Interact();
}
