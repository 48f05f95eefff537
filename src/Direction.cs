/// <summary>the available directions that an object could face</summary>
public enum Direction
{
    UP,
    LEFT,
    RIGHT,
    DOWN,
    /// <summary>
    /// NONE is a real value, so code can store "not facing any way" instead of using null.
    /// </summary>
    NONE,
}
