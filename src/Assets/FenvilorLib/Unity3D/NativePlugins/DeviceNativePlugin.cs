/*
 * Implements the device's native services by passing each call straight to Device.NativeDevice:
 * the two getters read its Language and Country properties, and the three actions call it by
 * method name with any argument.
 */
namespace Assets.FenvilorLib.Unity3D.NativePlugins
{
    /// <summary>
    /// Native plug-in that forwards every call to the device (<see cref="Device.NativeDevice"/>).
    /// </summary>
    public class DeviceNativePlugin : INativePlugin
    {
        #region INativePlugin

        /// <inheritdoc />
        public string Language()
        {
            return Device.NativeDevice.Language;
        }

        /// <inheritdoc />
        public string Country()
        {
            return Device.NativeDevice.Country;
        }

        /// <inheritdoc />
        public void RateThisApp()
        {
            // The string, not this method's name, is what reaches Call, so renaming this method
            // leaves the call unchanged.
            Device.NativeDevice.Call("RateThisApp");
        }

        /// <inheritdoc />
        public void ShowOtherApp(string appId)
        {
            Device.NativeDevice.Call("ShowOtherApp", appId);
        }

        /// <inheritdoc />
        public void Vibrate(int milliseconds)
        {
            // The duration goes through unchanged, without any range check here.
            Device.NativeDevice.Call("Vibrate", milliseconds);
        }

        #endregion
    }
}
