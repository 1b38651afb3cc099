namespace Assets.FenvilorLib.Unity3D.NativePlugins
{
    /// <summary>
    /// Gives the native plug-in of the device the application runs on.
    /// </summary>
    public class NativePluginFactory
    {
        #region Public methods

        /// <summary>
        /// The device's native plug-in.
        /// </summary>
        public INativePlugin GetNativePlugin()
        {
            return new DeviceNativePlugin();
        }

        #endregion
    }
}
