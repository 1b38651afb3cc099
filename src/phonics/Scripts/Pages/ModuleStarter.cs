/*
 * Provides the module starter asset. It lists no asset bundles and returns null for every app,
 * exercise and parameter set.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.FenvilorLib.Unity3D.Modulario;
using Boomlagoon.JSON;

namespace phonics.Scripts.Pages
{
    [CreateAssetMenu(fileName = "ModuleStarter", menuName = "Modulario/ModuleStarter", order = 0)]
    public class ModuleStarter : ModuleStarterBase
    {
        public override List<string> GetModuleAssetBundles(string appName, string exerciseName, JSONObject parameters)
        {
            return null;
        }
    }
}
