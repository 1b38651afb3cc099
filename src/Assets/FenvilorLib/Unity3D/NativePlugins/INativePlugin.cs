namespace Assets.FenvilorLib.Unity3D.NativePlugins
{
    /// <summary>
    /// The device's native services.
    /// </summary>
    public interface INativePlugin
    {
        /// <summary>The device's language code, e.g. "en".</summary>
        string Language();

        /// <summary>The device's country code, e.g. "US".</summary>
        string Country();

        /// <summary>Opens the store's rating page of this app.</summary>
        void RateThisApp();

        /// <summary>Opens the store page of another app.</summary>
        void ShowOtherApp(string appId);

        /// <summary>Vibrates for the given time.</summary>
        void Vibrate(int milliseconds);
    }
}
