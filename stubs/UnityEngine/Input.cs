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
        /// <summary>
        /// The key of the same name, e.g. KeyCode.F1 is the control "f1".
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => InputDevices.Find(key.ToString().ToLowerInvariant()).wasPressedThisFrame;
    }
}
