/*
 * Shows progress as a row of lamps. The first lamps are lit up to the last unlocked letter
 * reported by the task manager. Lamps that have just turned on can blink before the callback runs.
 * A lamp's on or off state is held only in its sprite name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static Assets.FenvilorLib.Unity3D.Application.EntryPointBase;
using Assets.FenvilorLib.Unity3D.Timer;
using NGUI.Scripts.UI;
using UnityEngine;

namespace phonics.Scripts.Pages.BuildBlocks
{
    public class LampsManager : MonoBehaviour
    {
       public List<UISprite> Lamps;
       public BuildLetterBlocksTasksManager TasksManager;
       private DispatcherTimer _lampAnimation;

       public void OnLamps(bool showAnimation, Action callback)
       {

           var newlyLitLamps = new List<UISprite>();
           for (int i = 0; i < Lamps.Count; i++)
           {
                var lamp = Lamps[i];
                // A lamp is lit when its index is below the unlocked-letter index. For example, an
                // index of 3 lights lamps 0, 1 and 2.
                var isOn = i <= TasksManager.GetIndexLastUnlockedLetter()-1;
                // Read before OffOnLamp overwrites the sprite, so the lamps that have just turned
                // on can be told apart.
                var wasOn = IsLampOn(lamp);


                OffOnLamp(lamp, isOn);

               if (!wasOn && isOn)
               {
                    newlyLitLamps.Add(lamp);
               }
           }

           if (showAnimation)
           {
                AnimateLamps(newlyLitLamps, callback);
           }
           else
           {
               if(callback != null)
                    callback.Invoke();
           }
       }

       private bool IsLampOn(UISprite lamp)
       {
           return lamp.spriteName == "lamp_on";
       }

       private void OffOnLamp(UISprite lamp, bool setState)
       {
           lamp.spriteName = setState ? "lamp_on" : "lamp_off";
       }

       private void AnimateLamps(List<UISprite> lamps, Action callback)
       {
           // With nothing to animate, no sound plays and the callback runs at once.
           if (!lamps.Any())
           {
               if (callback != null)
                   callback.Invoke();
               return;
           }

            Application.AppMediaPlayer.PlaySoundEffect("first_letter_sound/first_letter_sound_lightbulb3", false);

           var countBlink = 3;

           var blinkIndex = 0;

           var lampsState = true;

           // Starting again replaces a running blink timer, so two timers never toggle the same
           // lamps.
           if (_lampAnimation != null)
           {
               Destroy(_lampAnimation);
           }
           _lampAnimation = gameObject.AddComponent<DispatcherTimer>();
           // 500/3 gives about 167 ms per tick.
           _lampAnimation.Interval = TimeSpan.FromMilliseconds(500f/countBlink);
           _lampAnimation.IsLooped = true;
           _lampAnimation.Tick += (sender, args) =>
           {
               blinkIndex++;
               lampsState = !lampsState;

               // Ticks 1 to 6 toggle the lamps between off and on, three blinks in all. On tick 7
               // every lamp is forced on, the timer is removed and the callback fires, about 1.17
               // s after the start.
               if (blinkIndex > countBlink*2)
               {
                   foreach (var uiSprite in lamps)
                   {
                       OffOnLamp(uiSprite, true);
                   }
                   Destroy(_lampAnimation);
                   if (callback != null)
                       callback.Invoke();
               }
               else
               {
                   foreach (var uiSprite in lamps)
                   {
                       OffOnLamp(uiSprite, lampsState);
                   }
               }
           };

           _lampAnimation.Begin();

           foreach (var uiSprite in lamps)
           {
               OffOnLamp(uiSprite, lampsState);
           }
       }
    }
}
