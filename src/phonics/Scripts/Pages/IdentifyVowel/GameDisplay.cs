/*
 * Shows a two-digit score with two sprites whose names are the digit values, and can make them
 * blink. A redraw can run at once or after a delay through a timer component added for that call,
 * and can play a score sound first. Reset sets the count and redraws without sound. The delayed
 * and immediate paths share the private redraw, which reads DisplayCount at the moment it runs.
 */
using Assets.FenvilorLib.Unity3D.Timer;
using NGUI.Scripts.UI;
using UnityEngine;
using System;

namespace phonics.Scripts.Pages.IdentifyVowel
{
    public class GameDisplay : MonoBehaviour
    {
        public UISprite Units;
        public UISprite Tens;
        private DispatcherTimer _animationTimer;

        public int DisplayCount { get; set; }

        public void Reset(int initValue = 0)
        {
            DisplayCount = initValue;
            UpdateDisplay(false);
        }

        /// <summary>
        /// Both digits are shown again first, so a redraw after ShowBlinkingAnimation leaves them
        /// visible. With TimeSpan.Zero the redraw and callback run synchronously before returning.
        /// Any other delay adds a new timer component on each call, so several pending redraws can
        /// overlap. Each redraws from DisplayCount as it is when it ticks, then runs the callback.
        /// </summary>
        public void UpdateDisplay(TimeSpan delay, bool withSoundEffect, Action callback)
        {
            Units.gameObject.SetActive(true);
            Tens.gameObject.SetActive(true);

            if (delay == TimeSpan.Zero)
            {
                UpdateDisplay(withSoundEffect);
                if (callback != null)
                    callback();
                return;
            }

            var timer = gameObject.AddComponent<DispatcherTimer>();
            timer.DestroyOnDisable = true;
            timer.Interval = delay;
            timer.Tick += (sender, args) =>
            {
                UpdateDisplay(withSoundEffect);
                if (callback != null)
                    callback();
            };
            timer.Begin();
        }

        private void UpdateDisplay(bool withSoundEffect)
        {
            if (withSoundEffect)
            {
                // Stopping the effect before playing it makes quick successive scores restart the
                // sound.
                Application.AppMediaPlayer.StopSoundEffect("identify_vowels/identify_vowels_score2");
                Application.AppMediaPlayer.PlaySoundEffect("identify_vowels/identify_vowels_score2", false);
            }

            // The sprite names are the digits. For example, 47 gives units "7" and tens "4", and 5
            // gives tens "0".
            Units.spriteName = (DisplayCount % 10).ToString();
            Tens.spriteName = (DisplayCount / 10).ToString();
        }

        /// <summary>
        /// Any earlier blink timer is destroyed first, so only one blink sequence drives the
        /// digits.
        /// </summary>
        public void ShowBlinkingAnimation()
        {
            if (_animationTimer != null)
                Destroy(_animationTimer);

            _animationTimer = gameObject.AddComponent<DispatcherTimer>();
            _animationTimer.DestroyOnDisable = true;
            _animationTimer.IsLooped = true;
            _animationTimer.Interval = TimeSpan.FromMilliseconds(400);
            var index = 0;
            _animationTimer.Tick += (sender, args) =>
            {
                // Even ticks hide the digits and odd ticks show them. Ticks fire every 400 ms, so
                // index runs 0 to 5, giving three hide/show cycles in about 2.4 s. The digits are
                // then forced visible and the looping timer is stopped.
                var active = index % 2 != 0;
                Units.gameObject.SetActive(active);
                Tens.gameObject.SetActive(active);
                index++;
                if (index == 6)
                {
                    _animationTimer.Stop();
                    Units.gameObject.SetActive(true);
                    Tens.gameObject.SetActive(true);
                }
            };
            _animationTimer.Begin();
        }
    }
}
