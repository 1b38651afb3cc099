/*
 * One selectable platform in the platform menu. It toggles a highlight sprite and an assembled
 * sprite, and has a disabled look of 60% alpha with its collider off. DrawRewardAndStickers
 * rebuilds the button's children from a RewardModel: it takes the reward id, loads the decoration
 * atlas and texture by the reward name and removes old children. It then adds one NGUI sprite per
 * attached decoration, scaled down to the button's size.
 */
using Assets.FenvilorLib.Unity3D.StandardClassesExtended;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using UnityEngine;

namespace phonics.Scripts.Pages.Rewards.SelectPlatformMenu {
    public class SelectPlatfromButton : MonoBehaviour {
        #region Fields & Properties
        /// <summary>
        /// Read-only; the value comes from the inspector or from DrawRewardAndStickers.
        /// </summary>
        public string PlatfromId {
            get {
                return _platformId;
            }
        }

        [SerializeField]
        private string _platformId;
        [SerializeField]
        private GameObject _highlightSprite;
        [SerializeField]
        private GameObject _assembledSprite;
        #endregion

        #region Public

        public void SetHighlighted() {
            _highlightSprite.SetActive(true);
        }

        public void SetNormal() {
            _highlightSprite.SetActive(false);
        }

        public void SetAssembled() {
            _assembledSprite.SetActive(true);
        }

        public void SetNotAssembled() {
            _assembledSprite.SetActive(false);
        }

        /// <summary>
        /// Needs a UIWidget and a BoxCollider on this same object; turning off the collider is what
        /// stops clicks.
        /// </summary>
        public void MakeDisable() {
            gameObject.GetComponent<UIWidget>().alpha = 0.6f;
            gameObject.GetComponent<BoxCollider>().enabled = false;
        }

        public void MakeEnable() {
            gameObject.GetComponent<UIWidget>().alpha = 1f;
            gameObject.GetComponent<BoxCollider>().enabled = true;
        }

        public void DrawRewardAndStickers(RewardModel reward) {
            _platformId = reward.Id;
            // The prefab and the texture load from the same path; for a reward named Boat it is
            // "Images/Rewards/Platforms/Boat/decorations/Boat Atlas".
            var atlas = Assets.FenvilorLib.Unity3D.Application.EntryPointBase.ResourcesLoader.Load<GameObject>("Images/Rewards/Platforms/" + reward.Name + "/decorations/" + reward.Name + " Atlas").GetComponent<UIAtlas>();
            var path = "Images/Rewards/Platforms/" + reward.Name + "/decorations/" + reward.Name + " Atlas";
            atlas.spriteMaterial.mainTexture = Assets.FenvilorLib.Unity3D.Application.EntryPointBase.ResourcesLoader.Load<Texture2D>(path);
            // Clears previously drawn decorations so repeated calls do not stack sprites.
            gameObject.RemoveAllChild();

            foreach (var decorationModel in reward.AttachedDecorations) {
                NewAttachedDecorationObject(decorationModel, atlas, gameObject);
            }
        }

        /// <summary>
        /// The position is divided by 2.6 and shifted up by half the UITexture height; the size is
        /// divided by coefficient × 2.6 and truncated. Example: coefficient 1, position (260, 0),
        /// texture height 200 gives (100, 100); a 260-wide sprite becomes 100.
        /// </summary>
        private void NewAttachedDecorationObject(DecorationModel decoration, UIAtlas atlas, GameObject parent) {
            var decorationObject = NGUITools.AddSprite(parent, atlas, decoration.Id);
            decorationObject.name = "decoration" + decoration.Id;
            decorationObject.depth = decoration.Depth;
            decorationObject.transform.localPosition = decoration.Position / 2.6f + new Vector2(0, GetComponent<UITexture>().height * 0.5f);
            decorationObject.MakePixelPerfect();
            decorationObject.width = (int)(decorationObject.width / (Assets.FenvilorLib.Unity3D.ResourcesHelpers.GraphicCoefficient.GetCoefficient() * 2.6f));
            decorationObject.height = (int)(decorationObject.height / (Assets.FenvilorLib.Unity3D.ResourcesHelpers.GraphicCoefficient.GetCoefficient() * 2.6f));
        }
        #endregion
    }
}
