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
        private float _speed = 1f;

        #endregion

        #region Members

        /// <summary>Playback speed (held only).</summary>
        public float speed { get { return _speed; } set { _speed = value; } }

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

        /// <summary>Reads a bool parameter (false when unset).</summary>
        public bool GetBool(string name)
        {
            object value;
            return _parameters.TryGetValue(name, out value) && value is bool && (bool)value;
        }

        /// <summary>Sets a float parameter.</summary>
        public void SetFloat(string name, float value)
        {
            _parameters[name] = value;
        }

        /// <summary>Reads a float parameter (0 when unset).</summary>
        public float GetFloat(string name)
        {
            object value;
            return _parameters.TryGetValue(name, out value) && value is float ? (float)value : 0f;
        }

        /// <summary>Sets an int parameter.</summary>
        public void SetInteger(string name, int value)
        {
            _parameters[name] = value;
        }

        /// <summary>Reads an int parameter (0 when unset).</summary>
        public int GetInteger(string name)
        {
            object value;
            return _parameters.TryGetValue(name, out value) && value is int ? (int)value : 0;
        }

        /// <summary>Sets a trigger (remembered as a true bool).</summary>
        public void SetTrigger(string name)
        {
            _parameters[name] = true;
        }

        /// <summary>Clears a trigger.</summary>
        public void ResetTrigger(string name)
        {
            _parameters.Remove(name);
        }

        #endregion
    }
}
