/*
 * Draggable sprite that shows one DecorationModel. Init sets the sprite's atlas, name, depth, size
 * and position from the model. Pressing and dragging raise it to the drag depth, and release
 * restores the saved depth. AnimateToPlace tweens it back to the stored position over 0.7 s, and
 * setting EnableDrag to false blocks dragging and halves the alpha.
 */
using System;
using Assets.FenvilorLib.Unity3D;
using Assets.FenvilorLib.Unity3D.Animations;
using Assets.FenvilorLib.Unity3D.ResourcesHelpers;
using NGUI.Scripts.UI;
using UnityEngine;

namespace phonics.Scripts.Pages.Rewards
{
    public class DecorationItem : DraggableObject
    {
        private bool                _enableDrag;
        /// <summary>
        /// The home position that AnimateToPlace returns to, taken from the model.
        /// </summary>
        private Vector2             _initialPosition;
        private UISprite            _sprite;
        /// <summary>
        /// The depth restored on release and at the end of AnimateToPlace.
        /// </summary>
        private int                 _usualDepth;
        private int                 _dragDepth = 400;

        public DecorationModel      Model
        {
            get;
            private set;
        }

        public bool EnableDrag
        {
            get
            {
                return _enableDrag;
            }
            set
            {
                _enableDrag = value;
                // Uses _sprite, so it must not be set before Awake has fetched it.
                _sprite.alpha = _enableDrag ? 1f : 0.5f;
            }
        }

        protected virtual void Awake()
        {
            _sprite = GetComponent<UISprite>();
            EnableDrag = true;
        }

        public void Init(DecorationModel model, UIAtlas atlas, float scale = 1.0f, int depthCorrection = 0)
        {
            Model = model;
            _sprite.atlas = atlas;
            _sprite.spriteName = model.Id;
            // Draw depth is the model's depth shifted by depthCorrection.
            _usualDepth = depthCorrection + model.Depth;
            SetDepth(_usualDepth);
            _sprite.MakePixelPerfect();
            // The pixel-perfect size is divided by the graphic coefficient; for example, a 200 px
            // width with a coefficient of 2 becomes 100.
            _sprite.width = (int)(_sprite.width / GraphicCoefficient.GetCoefficient());
            _sprite.height = (int)(_sprite.height / GraphicCoefficient.GetCoefficient());
            _initialPosition = transform.localPosition = model.Position;
            transform.localScale = scale * Vector3.one;

        }

        public void UpdateWithModel()
        {
            _initialPosition = Model.Position;
            // Uses the model's depth alone, without the depthCorrection given in Init.
            SetDepth(Model.Depth);
        }

        private void SetDepth(int depth)
        {
            _sprite.depth = depth;
            // Each depth change also calls CreatePanel on the sprite.
            _sprite.CreatePanel();
        }

        /// <summary>
        /// Returns the top-center of the sprite, from NGUI's corners (0 bottom-left, 1 top-left, 3
        /// bottom-right), and its transform position; for example, corners x 2..4 with a top y of 3
        /// give (3,3).
        /// </summary>
        public Vector2[] GetTargetPoints() {
            var targetPoints = new Vector2[2];
            float width = _sprite.worldCorners[3].x - _sprite.worldCorners[0].x;
            targetPoints[0] = new Vector2(_sprite.worldCorners[0].x+0.5f*width, _sprite.worldCorners[1].y);
            targetPoints[1] = new Vector2(transform.position.x, transform.position.y);
            return targetPoints;
        }

        protected override void OnPress(bool isDown)
        {
            if (!EnableDrag)
                return;
            if (isDown)
            {
                // The current depth is saved on press, so release brings back whatever depth the
                // item had; the raised depth of an item still animating back is not kept.
                if (_sprite.depth != _dragDepth)
                    _usualDepth = _sprite.depth;
                SetDepth(_dragDepth);
            }
            else
            {
                // Release restores the depth saved on press.
                SetDepth(_usualDepth);
            }
            base.OnPress(isDown);
        }

        protected override void OnDrag(Vector2 delta)
        {
            if (EnableDrag == false)
                return;
            base.OnDrag(delta);
            // The base drag result is replaced by whatever CorrectedPositionWithBorderControl
            // returns for this delta.
            transform.position = CorrectedPositionWithBorderControl(delta);
        }

        public void AnimateToPlace()
        {
            // Stays at the drag depth while moving, and returns to _usualDepth when the storyboard
            // completes.
            SetDepthForDrag();
            var animation = new Vector3Animation
            {
                Duration = TimeSpan.FromSeconds(0.7),
                From = transform.localPosition,
                To = _initialPosition
            };
            animation.Tick += value => { transform.localPosition = (Vector3) value; };
            var storyboard = gameObject.AddComponent<Storyboard>();
            storyboard.Children.Add(animation);
            storyboard.Begin();
            storyboard.Completed += delegate
                                    {
                                        SetDepth(_usualDepth);
                                    };
        }

        public void SetDepthForDrag() {
            SetDepth(_dragDepth);
        }
    }
}
