using System.Collections.Generic;
using System.Linq;
using Assets.FenvilorLib.Unity3D.Timer;

namespace phonics.Scripts.Pages.WackMole
{
    /// <summary>
    /// Base class for the whack-a-mole variants. It shares the page's moles and mole timer, and it
    /// keeps the tap block, which StartGame clears.
    /// </summary>
    public abstract class WackMoleGameBase
    {
        protected readonly WackMolePage WackMolePage;
        protected System.Action OnFinish;
        protected readonly List<Mole> Moles;
        private readonly DispatcherTimer _molesTimer;
        protected bool BlockedTaps;

        protected WackMoleGameBase(WackMolePage wackMolePage, System.Action onFinish)
        {
            WackMolePage = wackMolePage;
            Moles = wackMolePage.Moles;
            _molesTimer = wackMolePage.MoleTimer;
            OnFinish = onFinish;
        }

        public abstract void ShowGameConponents();
        public abstract void HideGameConponents();
        public virtual void StartGame()
        {
            BlockedTaps = false;
        }

        /// <summary>
        /// Sends down the moles that are currently active.
        /// </summary>
        public void HideActiveMoles()
        {
            Moles.Where(m => m.IsActive).ToList().ForEach(m => m.MoveDownAnimation());
        }

        public void StartMolesTimer()
        {
            _molesTimer.Begin();
        }

        /// <summary>
        /// Also blocks taps until the next StartGame: the moles still sinking after the game has
        /// stopped (or before it has started) must not count.
        /// </summary>
        public void StopMolesTimer()
        {
            _molesTimer.Stop();
            BlockedTaps = true;
        }

        public abstract string GetNextLetter();
        
        public abstract void OnMoleTap(Mole mole);
    }
}
