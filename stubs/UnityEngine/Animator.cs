// Stand-in for the Unity engine (UnityEngine.Animator): holds parameters and the last played state; no animation.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Animation state machine (Unity API): parameters and the requested state are held; nothing animates.
    /// </summary>
    public class Animator : Behaviour
    {
        #region Fields

        private readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();
        private string _stateName;

        #endregion

        #region Members

        /// <summary>Switches to a state (remembered only).</summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            _stateName = stateName;
        }

        /// <summary>Sets a bool parameter.</summary>
        public void SetBool(string name, bool value)
        {
            _parameters[name] = value;
        }

        #endregion
    }
}
