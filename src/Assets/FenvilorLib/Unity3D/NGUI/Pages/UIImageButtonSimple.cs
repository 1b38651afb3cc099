using NGUI.Scripts.UI;
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.NGUI.Pages
{
    /// <summary>
    /// Swaps the sprite of its object's UISprite while pressed: <see cref="PressedSpriteName"/> on press,
    /// <see cref="NormalSpriteName"/> on release.
    /// </summary>
    public class UIImageButtonSimple : MonoBehaviour
    {
        #region Fields

        /// <summary>Sprite shown while not pressed.</summary>
        public string NormalSpriteName;

        /// <summary>Sprite shown while pressed.</summary>
        public string PressedSpriteName;

        private UISprite _targetUiSprite;

        #endregion

        #region Properties

        /// <summary>
        /// The sprite that is swapped: the UISprite on this object (added when missing).
        /// </summary>
        public UISprite TargetUiSprite
        {
            get
            {
                if (_targetUiSprite == null)
                {
                    _targetUiSprite = GetComponent<UISprite>();
                    if (_targetUiSprite == null)
                    {
                        _targetUiSprite = gameObject.AddComponent<UISprite>();
                    }
                }
                return _targetUiSprite;
            }
        }

        #endregion

        #region NGUI messages

        /// <summary>NGUI's press message.</summary>
        private void OnPress(bool isDown)
        {
            var spriteName = isDown ? PressedSpriteName : NormalSpriteName;
            if (enabled && !string.IsNullOrEmpty(spriteName))
            {
                TargetUiSprite.spriteName = spriteName;
            }
        }

        #endregion
    }
}
