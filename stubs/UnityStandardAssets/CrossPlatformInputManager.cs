// Stand-in for Unity's Standard Assets (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager): not the original, written from what the scripts call; the host sets the virtual input.
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput
{
    /// <summary>Virtual axes and buttons: the host sets them, the game reads them.</summary>
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> buttonsHeld = new HashSet<string>();

        /// <summary>The axis value last set, 0 if never set.</summary>
        public static float GetAxis(string name)
        {
            float value;
            return axes.TryGetValue(name, out value) ? value : 0f;
        }

        /// <summary>True while the button is held (between SetButtonDown and SetButtonUp).</summary>
        public static bool GetButton(string name)
        {
            return buttonsHeld.Contains(name);
        }

        public static void SetAxis(string name, float value)
        {
            axes[name] = value;
        }

        public static void SetButtonDown(string name)
        {
            buttonsHeld.Add(name);
        }

        public static void SetButtonUp(string name)
        {
            buttonsHeld.Remove(name);
        }

        /// <summary>Clears every axis and button.</summary>
        public static void Reset()
        {
            axes.Clear();
            buttonsHeld.Clear();
        }
    }
}
