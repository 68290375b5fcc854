// A stand-in for the Unity engine: the Input System's mouse and keyboard, driven by the host.
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    /// <summary>
    /// A button or key. The host queues presses and releases; each frame applies at most one change,
    /// so a quick press and release still gives one frame with the button down.
    /// </summary>
    public class ButtonControl
    {
        private readonly Queue<bool> _queued = new Queue<bool>();

        public bool isPressed { get; private set; }
        public bool wasPressedThisFrame { get; private set; }
        public bool wasReleasedThisFrame { get; private set; }

        public void Press() => _queued.Enqueue(true);

        public void Release() => _queued.Enqueue(false);

        internal void BeginFrame()
        {
            wasPressedThisFrame = false;
            wasReleasedThisFrame = false;
            while (_queued.Count > 0)
            {
                bool pressed = _queued.Dequeue();
                if (pressed != isPressed)
                {
                    Set(pressed, pressed, !pressed);
                    break;
                }
            }
        }

        internal void Set(bool pressed, bool pressedThisFrame, bool releasedThisFrame)
        {
            isPressed = pressed;
            wasPressedThisFrame = pressedThisFrame;
            wasReleasedThisFrame = releasedThisFrame;
        }

        internal void ResetState()
        {
            _queued.Clear();
            Set(false, false, false);
        }
    }

    public class Vector2Control
    {
        internal Vector2 value;

        public Vector2 ReadValue() => value;
    }

    public class Mouse
    {
        /// <summary>
        /// Always an instance in this stub; in the Input System, Mouse.current is null when no
        /// mouse is connected.
        /// </summary>
        public static Mouse current { get; } = new Mouse();

        public ButtonControl leftButton { get; } = new ButtonControl();
        public ButtonControl rightButton { get; } = new ButtonControl();
        public Vector2Control position { get; } = new Vector2Control { value = new Vector2(Screen.width / 2f, Screen.height / 2f) };
    }

    public class Keyboard
    {
        /// <summary>
        /// Always an instance here, whereas the Input System gives null when no keyboard is
        /// present.
        /// </summary>
        public static Keyboard current { get; } = new Keyboard();

        /// <summary>
        /// Only the keys listed below exist here; the Input System's Keyboard has a control for
        /// every key.
        /// </summary>
        public ButtonControl aKey { get; } = new ButtonControl();
        public ButtonControl dKey { get; } = new ButtonControl();
        public ButtonControl wKey { get; } = new ButtonControl();
        public ButtonControl sKey { get; } = new ButtonControl();
        public ButtonControl leftArrowKey { get; } = new ButtonControl();
        public ButtonControl rightArrowKey { get; } = new ButtonControl();
        public ButtonControl upArrowKey { get; } = new ButtonControl();
        public ButtonControl downArrowKey { get; } = new ButtonControl();
        public ButtonControl spaceKey { get; } = new ButtonControl();
        public ButtonControl numpadEnterKey { get; } = new ButtonControl();
        public ButtonControl escapeKey { get; } = new ButtonControl();
        public ButtonControl backspaceKey { get; } = new ButtonControl();
        public ButtonControl f1Key { get; } = new ButtonControl();
        public ButtonControl f2Key { get; } = new ButtonControl();
        public ButtonControl f3Key { get; } = new ButtonControl();
        public ButtonControl f4Key { get; } = new ButtonControl();
        public ButtonControl f5Key { get; } = new ButtonControl();
        public ButtonControl f6Key { get; } = new ButtonControl();

        /// <summary>
        /// Down while any key is down; pressed in a frame in which any key was pressed.
        /// </summary>
        public ButtonControl anyKey { get; } = new ButtonControl();
    }

    /// <summary>
    /// The host's side of the input devices: find a control by its Input System name, move the
    /// pointer.
    /// </summary>
    public static class InputDevices
    {
        private static readonly Dictionary<string, ButtonControl> Keys = new Dictionary<string, ButtonControl>
        {
            ["space"] = Keyboard.current.spaceKey,
            ["numpadEnter"] = Keyboard.current.numpadEnterKey,
            ["a"] = Keyboard.current.aKey,
            ["d"] = Keyboard.current.dKey,
            ["w"] = Keyboard.current.wKey,
            ["s"] = Keyboard.current.sKey,
            ["leftArrow"] = Keyboard.current.leftArrowKey,
            ["rightArrow"] = Keyboard.current.rightArrowKey,
            ["upArrow"] = Keyboard.current.upArrowKey,
            ["downArrow"] = Keyboard.current.downArrowKey,
            ["escape"] = Keyboard.current.escapeKey,
            ["backspace"] = Keyboard.current.backspaceKey,
            ["f1"] = Keyboard.current.f1Key,
            ["f2"] = Keyboard.current.f2Key,
            ["f3"] = Keyboard.current.f3Key,
            ["f4"] = Keyboard.current.f4Key,
            ["f5"] = Keyboard.current.f5Key,
            ["f6"] = Keyboard.current.f6Key,
        };

        public static ButtonControl Find(string controlName)
        {
            switch (controlName)
            {
                case "leftButton":
                    return Mouse.current.leftButton;
                case "rightButton":
                    return Mouse.current.rightButton;
                default:
                    return controlName != null && Keys.TryGetValue(controlName, out var key) ? key : null;
            }
        }

        public static void MovePointer(float x, float y)
        {
            Mouse.current.position.value = new Vector2(x, y);
        }

        internal static void BeginFrame()
        {
            Mouse.current.leftButton.BeginFrame();
            Mouse.current.rightButton.BeginFrame();
            bool any = false;
            bool anyPressed = false;
            foreach (var key in Keys.Values)
            {
                key.BeginFrame();
                any |= key.isPressed;
                anyPressed |= key.wasPressedThisFrame;
            }
            var anyKey = Keyboard.current.anyKey;
            anyKey.Set(any, anyPressed, anyKey.isPressed && !any);
        }

        internal static void ResetState()
        {
            Mouse.current.leftButton.ResetState();
            Mouse.current.rightButton.ResetState();
            foreach (var key in Keys.Values)
            {
                key.ResetState();
            }
            Keyboard.current.anyKey.ResetState();
            MovePointer(Screen.width / 2f, Screen.height / 2f);
        }
    }
}
