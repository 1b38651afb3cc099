/*
 * Runs the word variant of whack-a-mole on a configured word list. The word game starts first,
 * five seconds after its components appear. Only the shared word tasks whose assembled word
 * appears in Words are used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.FenvilorLib.Unity3D.StandardClassesExtended;
using Assets.FenvilorLib.Unity3D.Timer;
using UnityEngine;
using UnityEngine.SceneManagement;
using phonics.Scripts.StandardClasses;
using phonics.Scripts.Pages;
using phonics.Scripts.Pages.WackMole;
using Random = UnityEngine.Random;

namespace phonics.Scripts.Pages
{
    [CreateAssetMenuAttribute(fileName = "ModularioWackMoleWord", menuName = "Modulario/ModularioWackMoleWord TasksManager", order = 17)]
    public class ModularioWackMoleWordTasksManager : ModularioWackMoleTasksManager
    {
        public List<string> Words = new List<string> { "bat", "cat"};
        
        public override int QuestionsCount()
        {
            return Words.Count;
        }

        public override void StartFirstGame()
        {
            InitGame(WakeMoleWordGame, TimeSpan.Zero, TimeSpan.FromSeconds(5));
        }

        /// <summary>
        /// A task matches when Prefix + Letter + Sufix equals an entry; for example, "b" + "a" +
        /// "t" gives "bat". Listed words with no matching task are dropped.
        /// </summary>
        public override List<WordTask> GetWordTasks()
        {
            var wordTasks = WordTask.GetTasks();
            return wordTasks.Where(t => Words.Contains(t.Prefix + t.Letter + t.Sufix)).ToList();
        }
    }
}
