/*
 * Shows a countdown as a row of lamps. Init stops any running timer and lights every lamp.
 * StartTimer then turns off one lit lamp per second, lowest Index first, and stops and calls
 * onFinish once the last one goes out. With five lamps, onFinish runs on the fifth tick, about
 * five seconds after the start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.FenvilorLib.Unity3D.Timer;
using UnityEngine;

namespace phonics.Scripts.Pages.WackMole
{
    public class LampsTimer : MonoBehaviour
    {
        public List<Lamp> Lamps = new List<Lamp>();
        DispatcherTimer _timer;

        public void Init()
        {
            StopTimer();
            Lamps.ForEach(l => l.On());
        }

        public void StartTimer(Action onFinish)
        {
            StopTimer();

            _timer = gameObject.AddComponent<DispatcherTimer>();
            _timer.IsLooped = true;
            _timer.Interval = TimeSpan.FromSeconds(1);
            _timer.Tick += (sender, args) =>
                {
                    var lampsOn = Lamps.Where(l => l.IsOn).ToList();
                    var lampToTurnOff = lampsOn.OrderBy(l => l.Index).FirstOrDefault();

                    lampToTurnOff.Off();

                    // lampsOn was collected before the switch-off, so a count of one means the
                    // lamp just turned off was the last lit one.
                    if (lampsOn.Count == 1)
                    {
                        _timer.Stop();
                        if (onFinish != null)
                        {
                            onFinish();
                        }
                    }
                };
            _timer.Begin();
        }

        public void StopTimer()
        {
            if (_timer != null)
            {
                Destroy(_timer);
            }
        }
    }
}
