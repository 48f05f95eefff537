/*
 * Builds the player's input actions in code, in one action map named Player, and exposes each
 * action as a property. Move is a 2D-vector composite on w, a, s and d. Look reads the mouse
 * position, and every other action is a button on one key or the left mouse button. Enable and
 * Disable switch the whole map at once. Each InputSystem instance makes its own map, so two
 * instances have separate actions that must be enabled separately.
 */
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// The game's input actions, as Unity generates them from the input actions asset: one action map
/// "Player" for walking, aiming, fighting, the menu and interacting.
/// </summary>
public class InputSystem
{
    public PlayerActions Player { get; }

    public InputSystem()
    {
        Player = new PlayerActions(new InputActionMap("Player"));
    }

    public class PlayerActions
    {
        /// <summary>
        /// The map is kept so that Enable and Disable act on all twelve actions together.
        /// </summary>
        private readonly InputActionMap map;

        public InputAction Move { get; }
        public InputAction Look { get; }
        public InputAction Sprint { get; }
        public InputAction Dash { get; }
        public InputAction Crouch { get; }
        public InputAction Attack { get; }
        public InputAction Weapon1 { get; }
        public InputAction Weapon2 { get; }
        public InputAction Utility1 { get; }
        public InputAction Utility2 { get; }
        public InputAction Menu { get; }
        public InputAction Interact { get; }

        public PlayerActions(InputActionMap map)
        {
            this.map = map;
            Move = map.AddAction("Move", InputActionType.Value);
            // Each axis comes from an opposite pair of keys, so holding w and d gives a diagonal
            // up-right vector.
            Move.AddCompositeBinding("2DVector")
                .With("Up", "<Keyboard>/w")
                .With("Down", "<Keyboard>/s")
                .With("Left", "<Keyboard>/a")
                .With("Right", "<Keyboard>/d");
            // Look gives a screen position in pixels, not a movement delta.
            Look = map.AddAction("Look", InputActionType.Value, "<Mouse>/position");
            Sprint = map.AddAction("Sprint", InputActionType.Button, "<Keyboard>/leftShift");
            Dash = map.AddAction("Dash", InputActionType.Button, "<Keyboard>/space");
            Crouch = map.AddAction("Crouch", InputActionType.Button, "<Keyboard>/leftCtrl");
            Attack = map.AddAction("Attack", InputActionType.Button, "<Mouse>/leftButton");
            Weapon1 = map.AddAction("Weapon1", InputActionType.Button, "<Keyboard>/1");
            Weapon2 = map.AddAction("Weapon2", InputActionType.Button, "<Keyboard>/2");
            Utility1 = map.AddAction("Utility1", InputActionType.Button, "<Keyboard>/3");
            Utility2 = map.AddAction("Utility2", InputActionType.Button, "<Keyboard>/4");
            Menu = map.AddAction("Menu", InputActionType.Button, "<Keyboard>/escape");
            Interact = map.AddAction("Interact", InputActionType.Button, "<Keyboard>/e");
        }

        public void Enable()
        {
            // A newly built map starts disabled, so the actions report nothing until this is
            // called.
            map.Enable();
        }

        public void Disable()
        {
            map.Disable();
        }
    }
}
