// A stand-in for the Unity engine's Input System: actions read keyboard and mouse state that the host sets.
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public enum InputActionType
    {
        Value,
        Button,
    }

    public class InputActionMap
    {
        private readonly List<InputAction> actions = new List<InputAction>();

        public InputActionMap(string name) { }

        /// <summary>
        /// The name and type arguments are ignored here, unlike Unity, which keeps both. Whether an
        /// action reads a float or a Vector2 depends only on its bindings (see Default).
        /// </summary>
        public InputAction AddAction(string name, InputActionType type = InputActionType.Value, string binding = null)
        {
            var action = new InputAction();
            if (binding != null) action.AddBinding(binding);
            actions.Add(action);
            return action;
        }

        public void Enable() => actions.ForEach(a => a.Enable());
        public void Disable() => actions.ForEach(a => a.Disable());
    }

    /// <summary>Read once a frame: started when it leaves its default value, performed on each change, canceled when back at it.</summary>
    public class InputAction
    {
        private static readonly List<InputAction> enabledActions = new List<InputAction>();
        private readonly List<(string part, string path)> bindings = new List<(string, string)>();
        private object value;

        public event Action<CallbackContext> started, performed, canceled;

        /// <summary>
        /// This context is empty in this stub, unlike Unity's, which exposes the action, its phase
        /// and ReadValue. Handlers get only default, so they must read the action itself.
        /// </summary>
        public struct CallbackContext { }

        public InputAction AddBinding(string path)
        {
            bindings.Add((null, path));
            return this;
        }

        /// <summary>
        /// The composite name is ignored in this stub. Every composite reads as up/down/right
        /// parts, and any other part name counts as left.
        /// </summary>
        public CompositeSyntax AddCompositeBinding(string composite) => new CompositeSyntax(this);

        public struct CompositeSyntax
        {
            private readonly InputAction action;
            internal CompositeSyntax(InputAction action) => this.action = action;

            public CompositeSyntax With(string part, string path)
            {
                action.bindings.Add((part, path));
                return this;
            }
        }

        public void Enable()
        {
            if (enabledActions.Contains(this)) return;
            value = Default;
            enabledActions.Add(this);
        }

        public void Disable() => enabledActions.Remove(this);

        public TValue ReadValue<TValue>() where TValue : struct => enabledActions.Contains(this) && value is TValue v ? v : default;

        private object Default => bindings.Exists(b => b.part != null || b.path == "<Mouse>/position") ? Vector2.zero : (object)0f;

        private object Read()
        {
            if (Default is float) return bindings.Exists(b => InputDevice.IsPressed(b.path)) ? 1f : 0f;
            var v = Vector2.zero;
            foreach ((string part, string path) in bindings)
            {
                if (path == "<Mouse>/position") v = Mouse.current.position.ReadValue();
                else if (InputDevice.IsPressed(path)) v += part == "Up" ? Vector2.up : part == "Down" ? Vector2.up * -1f : part == "Right" ? Vector2.right : Vector2.right * -1f;
            }
            return v;
        }

        internal static void UpdateAll()
        {
            foreach (InputAction action in enabledActions.ToArray())
            {
                object next = action.Read();
                if (next.Equals(action.value)) continue;
                bool wasDefault = action.value.Equals(action.Default), isDefault = next.Equals(action.Default);
                action.value = next;
                if (wasDefault) Raise(action.started);
                if (!isDefault) Raise(action.performed);
                else Raise(action.canceled);
            }
        }

        private static void Raise(Action<CallbackContext> handler)
        {
            try
            {
                handler?.Invoke(default);
            }
            catch (Exception e)
            {
                Engine.Report(e, "input callback");
            }
        }

        internal static void ResetAll()
        {
            enabledActions.Clear();
            Keyboard.current.pressed.Clear();
            Mouse.current.pressed.Clear();
            Mouse.current.position.value = new Vector2(Camera.ScreenWidth / 2f, Camera.ScreenHeight / 2f);
        }
    }

    public abstract class InputDevice
    {
        internal readonly HashSet<string> pressed = new HashSet<string>();

        /// <summary>Paths are "&lt;Keyboard&gt;/KEY" and "&lt;Mouse&gt;/BUTTON".</summary>
        internal static bool IsPressed(string path)
        {
            InputDevice device = path.StartsWith("<Mouse>/") ? Mouse.current : Keyboard.current;
            return device.pressed.Contains(path.Substring(path.IndexOf('/') + 1));
        }
    }

    public class Keyboard : InputDevice
    {
        public static Keyboard current { get; } = new Keyboard();
    }

    public class Mouse : InputDevice
    {
        public static Mouse current { get; } = new Mouse();
        public Vector2Control position { get; } = new Vector2Control();
    }

    public class Vector2Control
    {
        internal Vector2 value;
        public Vector2 ReadValue() => value;
    }
}
