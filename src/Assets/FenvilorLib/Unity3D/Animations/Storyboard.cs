using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.Animations
{
    /// <summary>
    /// A component that runs its <see cref="Children"/> animations together on scaled game time, ticking them
    /// from Update, and raises <see cref="Completed"/> once after the last one ends. Nothing is raised from
    /// <see cref="Begin"/> itself, after <see cref="Stop"/>, or after the component is destroyed.
    /// </summary>
    public class Storyboard : MonoBehaviour
    {
        #region Fields

        // Set up here rather than in Awake: the component may be added to an inactive object.
        private readonly List<AnimationTimeline> _children = new List<AnimationTimeline>();
        private readonly HashSet<AnimationTimeline> _finished = new HashSet<AnimationTimeline>();
        private double _elapsedSeconds;
        private bool _isRunning;
        private bool _isDestroyed;
        private int _generation;

        #endregion

        #region Properties

        /// <summary>The animations this storyboard runs.</summary>
        public List<AnimationTimeline> Children
        {
            get { return _children; }
        }

        #endregion

        #region Events

        /// <summary>Raised from Update once every child has ended. The sender is this storyboard.</summary>
        public event EventHandler Completed;

        #endregion

        #region Public methods

        /// <summary>(Re)starts all children from their beginning; they tick from the next Update.</summary>
        public void Begin()
        {
            _generation++;
            _elapsedSeconds = 0;
            _finished.Clear();
            _isRunning = true;
        }

        /// <summary>Stops the children where they are; Completed is not raised.</summary>
        public void Stop()
        {
            _generation++;
            _isRunning = false;
        }

        #endregion

        #region Unity messages

        private void Update()
        {
            if (!_isRunning || _isDestroyed)
                return;

            int generation = _generation;
            _elapsedSeconds += Time.deltaTime;

            // A snapshot, so a handler that adds children does not break the loop.
            var children = _children.ToArray();
            foreach (var child in children)
            {
                if (_finished.Contains(child) || _elapsedSeconds < child.DelaySeconds)
                    continue;

                if (_elapsedSeconds >= child.EndSeconds)
                    _finished.Add(child);

                child.RaiseTickAt(_elapsedSeconds);

                // Stop, Begin or Destroy inside a handler ends this pass.
                if (generation != _generation || _isDestroyed)
                    return;
            }

            foreach (var child in children)
            {
                if (!_finished.Contains(child))
                    return;
            }

            _isRunning = false;
            var handler = Completed;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        private void OnDestroy()
        {
            _isDestroyed = true;
            _isRunning = false;
        }

        #endregion
    }
}
