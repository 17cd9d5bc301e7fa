// Stands in for MoreMountains NiceVibrations (device haptics): a haptic is printed.
using UnityEngine;

namespace MoreMountains.NiceVibrations
{
    public enum HapticTypes
    {
        Selection
    }

    public static class MMVibrationManager
    {
        public static void Haptic(HapticTypes type)
        {
            Debug.Log("Haptic: " + type);
        }
    }
}
