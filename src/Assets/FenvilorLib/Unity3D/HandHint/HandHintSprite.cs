using NGUI.Scripts.UI;
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.HandHint
{
    /// <summary>
    /// The hand picture of the hand hints: a sprite on the hint's object, drawn above the page.
    /// </summary>
    internal static class HandHintSprite
    {
        #region Fields

        /// <summary>Depth of the hand sprite.</summary>
        public const int Depth = 300;

        #endregion

        #region Public methods

        /// <summary>Gives the hint's object its hand sprite (added when missing).</summary>
        public static void Show(GameObject hint, string spriteName)
        {
            var sprite = hint.GetComponent<UISprite>();
            if (sprite == null)
            {
                sprite = hint.AddComponent<UISprite>();
                sprite.depth = Depth;
            }
            sprite.spriteName = spriteName;
        }

        #endregion
    }
}
