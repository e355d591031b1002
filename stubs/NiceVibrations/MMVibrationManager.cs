// Stand-in for the NiceVibrations haptics plug-in (a device): a haptic prints `haptic TYPE`.
namespace MoreMountains.NiceVibrations {
    public enum HapticTypes { LightImpact }

    public static class MMVibrationManager {
        public static void Haptic(HapticTypes type) => System.Console.WriteLine("haptic " + type);

        /// <summary>Haptics need setting up on iOS only; off iOS this does nothing.</summary>
        public static void iOSInitializeHaptics() {
        }
    }
}
