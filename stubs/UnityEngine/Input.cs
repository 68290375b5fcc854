// A stand-in for the Unity engine: the old Input class, reading the Input System keyboard.
using UnityEngine.InputSystem;

namespace UnityEngine
{
    public enum KeyCode
    {
        F1 = 282,
        F2 = 283,
        F3 = 284,
        F4 = 285,
        F5 = 286,
        F6 = 287,
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            var keyboard = Keyboard.current;
            switch (key)
            {
                case KeyCode.F1:
                    return keyboard.f1Key.wasPressedThisFrame;
                case KeyCode.F2:
                    return keyboard.f2Key.wasPressedThisFrame;
                case KeyCode.F3:
                    return keyboard.f3Key.wasPressedThisFrame;
                case KeyCode.F4:
                    return keyboard.f4Key.wasPressedThisFrame;
                case KeyCode.F5:
                    return keyboard.f5Key.wasPressedThisFrame;
                case KeyCode.F6:
                    return keyboard.f6Key.wasPressedThisFrame;
                default:
                    return false;
            }
        }
    }
}
