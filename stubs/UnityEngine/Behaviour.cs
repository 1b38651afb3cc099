// Stand-in for the Unity engine (UnityEngine.Behaviour): a component that can be enabled and disabled.
namespace UnityEngine
{
    /// <summary>
    /// Component with an <see cref="enabled"/> switch (Unity API). For scripts, toggling it runs OnEnable /
    /// OnDisable, and a disabled script gets no Update.
    /// </summary>
    public class Behaviour : Component
    {
        #region Fields

        /// <summary>The enabled flag.</summary>
        internal bool _isEnabled = true;

        #endregion

        #region Properties

        /// <summary>Enabled behaviours are updated; toggling runs OnEnable/OnDisable on scripts.</summary>
        public bool enabled
        {
            get { return _isEnabled; }
            set
            {
                if (_isEnabled == value)
                    return;
                _isEnabled = value;
                RefreshLifecycle();
            }
        }

        /// <summary>Enabled, not destroyed, and its GameObject active in the hierarchy.</summary>
        public bool isActiveAndEnabled
        {
            get { return _isEnabled && !_isDestroyed && (object)gameObject != null && gameObject.activeInHierarchy; }
        }

        #endregion
    }
}
