// Stand-in for the analytics service's agent (Assets.FenvilorLib.Unity3D.Analytics.FlurryAgent): events are printed.
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.Analytics
{
    /// <summary>
    /// Stand-in for the analytics agent: each logged event is printed as "native logEvent NAME".
    /// </summary>
    public class FlurryAgent
    {
        #region Fields & Properties
        private static FlurryAgent _instance;

        /// <summary>
        /// The one agent, made on first use.
        /// </summary>
        public static FlurryAgent Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new FlurryAgent();
                }
                return _instance;
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Prints "native logEvent NAME".
        /// </summary>
        public void logEvent(string eventName)
        {
            EngineStub.Print("native logEvent " + eventName);
        }
        #endregion
    }
}
