/*
 * Animates the bottle's coloured layer through float parameters on its material and runs a
 * one-shot timer alongside. StartTimer writes the start time and a speed derived from DurationSec.
 * It also attaches a DispatcherTimer that invokes OnTimeFinished once after DurationSec.
 * StopTimerAndAnimation freezes the shader at a fixed shift and stops the timer, and SetFullBottle
 * resets shift and start time. Awake caches the material that every other method writes to.
 */
using System;
using System.Collections.Generic;
using Assets.FenvilorLib.Unity3D.Animations;
using Assets.FenvilorLib.Unity3D.StandardClasses;
using Assets.FenvilorLib.Unity3D.StandardClassesExtended;
using Assets.FenvilorLib.Unity3D.Timer;
using NGUI.Scripts.UI;
using Phonics.Scripts.Paravozic;
using UnityEngine;
using DoubleAnimation = Assets.FenvilorLib.Unity3D.Animations.DoubleAnimation;
using EasingFunction = Assets.FenvilorLib.Unity3D.Animations.EasingFunction.EasingFunction;
using Timer = Assets.FenvilorLib.Unity3D.Timer.DispatcherTimer;

namespace phonics.Scripts.Pages.PopLetterBubbles
{
    public class Bottle : MonoBehaviour
    {
        public UITexture ColoredLayout;
        public UITexture Water;

        public Color Color;
        public float DurationSec;
        public Action OnTimeFinished;

        public List<Color32> Colors = new List<Color32>()
        {
            new Color32(255, 255, 255, 255), // white
            new Color32(0, 44, 255, 255),
            new Color32(36, 255, 1, 255),
            new Color32(221, 97, 255, 255),
            new Color32(225, 139, 44, 255),
            new Color32(225, 225, 1, 255),
            new Color32(255, 0, 0, 255),
        };

        private Material _material;

        private Timer _totalTimer;

        private void Awake()
        {
            // Every later SetFloat goes to this cached material, so Awake must run before
            // SetFullBottle, StartTimer or StopTimerAndAnimation.
            _material = ColoredLayout.material;
            
            _material.SetFloat("_TexShift", 0.0f);
            _material.SetFloat("_TexSpeed", 0.0f);
        }

        public void SetColor(Color color)
        {
            Color = color;
            ColoredLayout.color = color;
        }

        public void SetFullBottle()
        {
            _material.SetFloat("_TexShift", 0.0f);
            _material.SetFloat("_StartTime", 0.0f);
        }

        public float TimeForBottle()
        {
            return Time.timeSinceLevelLoad;
        }

        public void StartTimer()
        {
            _material.SetFloat("_TexShift", 0.0f);
            _material.SetFloat("_StartTime", TimeForBottle());
            // The speed is set so that speed times DurationSec equals 0.8, the same value
            // StopTimerAndAnimation writes to _TexShift; 10 s gives 0.08.
            _material.SetFloat("_TexSpeed", 0.8f/DurationSec);

            // The old timer component is destroyed so a restart leaves only one timer able to fire
            // OnTimeFinished.
            if (_totalTimer != null)
            {
                Destroy(_totalTimer);
            }

            _totalTimer = gameObject.AddComponent<Timer>();
            _totalTimer.Interval = TimeSpan.FromSeconds(DurationSec);
            // With looping off, the timer ticks once after DurationSec.
            _totalTimer.IsLooped = false;
            _totalTimer.Tick += (sender, args) =>
            {
                if (OnTimeFinished != null)
                {
                    OnTimeFinished();
                }
            };
            _totalTimer.Begin();
        }

        public void StopTimerAndAnimation()
        {
            _material.SetFloat("_TexShift", 0.8f);
            _material.SetFloat("_TexSpeed", 0.0f);

            if (_totalTimer != null)
            {
                // The timer is only stopped here; the component is destroyed on the next
                // StartTimer.
                _totalTimer.Stop();
            }
        }
    }
}
