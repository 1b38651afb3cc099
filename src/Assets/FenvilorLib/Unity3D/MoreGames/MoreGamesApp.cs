using System.Collections.Generic;
using Boomlagoon.JSON;
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.MoreGames
{
    /// <summary>
    /// Another app of the maker, as listed on the more-games page: the list ships as the text resource
    /// <see cref="ListResource"/>, a JSON array of {"id", "name"}.
    /// </summary>
    public class MoreGamesApp
    {
        #region Fields

        /// <summary>Resource path of the app list.</summary>
        public const string ListResource = "MoreGames";

        /// <summary>The app's store id.</summary>
        public string Id;

        /// <summary>The app's name.</summary>
        public string Name;

        #endregion

        #region Public methods

        /// <summary>
        /// The listed apps (empty when the list is missing).
        /// </summary>
        public static List<MoreGamesApp> LoadList()
        {
            var apps = new List<MoreGamesApp>();
            var list = Resources.Load<TextAsset>(ListResource);
            if (list == null)
            {
                return apps;
            }
            foreach (var entry in JSONArray.Parse(list.text))
            {
                apps.Add(new MoreGamesApp { Id = entry.Obj["id"].Str, Name = entry.Obj["name"].Str });
            }
            return apps;
        }

        #endregion
    }
}
