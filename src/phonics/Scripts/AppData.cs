using Boomlagoon.JSON;
using UnityEngine;

namespace phonics.Scripts
{
    /// <summary>
    /// Store ids of the maker's other apps, by group, read from the "AppData" text asset in
    /// Resources: a JSON array of { "group", "free", "full" } entries.
    /// </summary>
    public static class AppData
    {
        #region Fields
        private const string SettingsFileName = "AppData";
        private static JSONArray _groups;
        #endregion

        #region Public
        /// <summary>
        /// Id of the group's free app; null for an unknown group, empty when it has none.
        /// </summary>
        public static string GetFreeVersionId(string group)
        {
            return GetId(group, "free");
        }

        /// <summary>
        /// Id of the group's full app; null for an unknown group.
        /// </summary>
        public static string GetFullVersionId(string group)
        {
            return GetId(group, "full");
        }
        #endregion

        #region Private
        private static string GetId(string group, string version)
        {
            if (_groups == null)
            {
                _groups = JSONArray.Parse(Resources.Load<TextAsset>(SettingsFileName).text);
            }
            foreach (var entry in _groups)
            {
                if (entry.Obj["group"].Str == group)
                {
                    var id = entry.Obj[version];
                    return id == null ? null : id.Str;
                }
            }
            return null;
        }
        #endregion
    }
}
