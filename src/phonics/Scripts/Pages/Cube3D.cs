/*
 * Turns and lifts a four-sided letter cube: Table is the rotating, moving body, Stand is the
 * support that moves with it, and the four CubeFace fields are picked by the Y angle of Table.
 * Start and Update record the starting positions of Table's parent and Stand, and MoveDownAndUp
 * and SetInitPosition later move things back to those values. Each animation builds a Storyboard
 * component on this object, adds value animations whose Tick handlers write the transform, and
 * destroys any previous storyboard of the same kind first. AnimationRan stays true from the start
 * of an angle animation until its storyboard completes.
 */
using Assets.FenvilorLib.Unity3D.Animations;
using System;
using UnityEngine;

namespace phonics.Scripts.Pages
{
    public class Cube3D : MonoBehaviour
    {
        public GameObject RootLayout;
        public GameObject Table;
        public Transform Stand;
        public bool AnimationRan;

        private Storyboard _angleStoryboard;

        public Camera Camera;
        public CubeFace NearFace;
        public CubeFace LeftFace;
        public CubeFace FarFace;
        public CubeFace RightFace;

        private Vector3 _initPosition;
        private Vector3 _initStandPosition;
        private Storyboard _moveDownStoryboard;
        private Storyboard _moveUpStoryboard;
        private Storyboard _turnCubeStoryboard;
        public float RotationSpeed = 5f;

        private void Start()
        {
            // The parent's world position is stored here but later written to Table's world
            // position, so the two are expected to coincide at start.
            _initPosition = transform.parent.position;
            if (Stand != null) _initStandPosition = Stand.localPosition;
        }

        private void Update()
        {
            // Until Stand is set, every frame searches the scene by name; if no object named Stand
            // exists, each frame logs and throws.
            if (Stand == null)
            {
                GameObject stand = GameObject.Find("Stand");
                Stand = stand != null ? stand.transform : null;
                if (Stand == null)
                {
                    UnityEngine.Debug.LogError("I can't find Stand object");
                    throw new Exception();
                }
                _initStandPosition = Stand.localPosition;
            }
        }

        public bool IsUnlocked()
        {
            // True only when all four faces are unlocked.
            return (NearFace.IsUnlocked && LeftFace.IsUnlocked && FarFace.IsUnlocked && RightFace.IsUnlocked);
        }

        public void AnimateToNearestAngle(Action callback)
        {
            AnimationRan = true;
            // Only one angle animation exists at a time; starting a new one destroys the running
            // storyboard, so its Completed callback is not expected to fire.
            if (_angleStoryboard != null) Destroy(_angleStoryboard);
            _angleStoryboard = gameObject.AddComponent<Storyboard>();
            Transform cubeTransform = Table.transform;
            var initAngleY = cubeTransform.localEulerAngles.y;
            var toAngleY = NormalizeAngle(initAngleY, 90);
            // RotationSpeed is milliseconds per degree: turning from 80 to 90 with the default 5
            // takes 5 * 10 = 50 ms.
            var duration = TimeSpan.FromMilliseconds(RotationSpeed * Mathf.Abs(toAngleY - initAngleY));

            var animation = new DoubleAnimation
            {
                Duration = duration,
                AutoReverse = false,
                From = initAngleY,
                To = toAngleY
            };

            // Each tick replaces only the Y component, leaving X and Z rotation as they are.
            animation.Tick += delegate(object angle)
                {
                    Vector3 rotation = cubeTransform.localEulerAngles;
                    rotation.y = (float)angle;
                    cubeTransform.localEulerAngles = rotation;
                };

            _angleStoryboard.Children.Add(animation);
            _angleStoryboard.Completed += delegate(object sender, EventArgs args)
                {
                    AnimationRan = false;
                    if (callback != null) callback();
                };
            _angleStoryboard.Begin();
        }

        /// <summary>
        /// Same flow as AnimateToNearestAngle, but the target is taken as given rather than snapped
        /// to a multiple of 90.
        /// </summary>
        public void AnimateToAngle(float targetAngle, Action callback)
        {
            AnimationRan = true;
            if (_angleStoryboard != null) Destroy(_angleStoryboard);
            _angleStoryboard = gameObject.AddComponent<Storyboard>();
            Transform cubeTransform = Table.transform;
            var initAngleY = cubeTransform.localEulerAngles.y;
            // The duration uses the plain difference without wrapping, so going from 350 to 10
            // covers 340 degrees.
            var duration = TimeSpan.FromMilliseconds(RotationSpeed * Mathf.Abs(targetAngle - initAngleY));

            var animation = new DoubleAnimation
            {
                Duration = duration,
                AutoReverse = false,
                From = initAngleY,
                To = targetAngle
            };

            animation.Tick += delegate(object angle)
                {
                    Vector3 rotation = cubeTransform.localEulerAngles;
                    rotation.y = (float)angle;
                    cubeTransform.localEulerAngles = rotation;
                };

            _angleStoryboard.Children.Add(animation);
            _angleStoryboard.Completed += delegate(object sender, EventArgs args)
            {
                AnimationRan = false;
                if (callback != null) callback();
            };
            _angleStoryboard.Begin();
        }

        public void SetAngle(float angle)
        {
            Vector3 rotation = Table.transform.localEulerAngles;
            rotation.y = angle;
            Table.transform.localEulerAngles = rotation;
        }

        public float GetAngle()
        {
            return Table.transform.localEulerAngles.y;
        }

        public CubeFace GetVisibleFace()
        {
            // A snapped angle of 360 (for example from 350) matches no case and falls to the
            // default, which also gives NearFace.
            switch (GetAngleY())
            {
                case 0:
                    return NearFace;
                case 90:
                    return RightFace;
                case 180:
                    return FarFace;
                case 270:
                    return LeftFace;
                default:
                    return NearFace;
            }
        }

        private int GetAngleY()
        {
            Transform cubeTransform = Table.transform;
            // The cast truncates, so 89.9 becomes 89 before snapping.
            int angleY = (int)cubeTransform.localEulerAngles.y;

            if (angleY < 0)
                angleY += 360;

            angleY = (int)NormalizeAngle(angleY, 90);
            return angleY;
        }

        /// <summary>
        /// Snaps an angle to a multiple of normalizeBy according to the size of the remainder. With
        /// 90 the bands are: below 29.7 rounds down, 29.7 to 45 rounds up, 45 to 60.3 rounds down,
        /// above 60.3 rounds up. For example 100 gives 90, 130 gives 180 and 140 gives 90. A
        /// remainder of exactly 45, 29.7 or 60.3 matches no band and returns the angle unchanged.
        /// </summary>
        private float NormalizeAngle(float rotateAngle, int normalizeBy)
        {
            float remainder = rotateAngle % normalizeBy;
            float absRemainder = Math.Abs(remainder);
            float modAngle = rotateAngle;

            if (absRemainder < normalizeBy * .5f && absRemainder > normalizeBy * .33f)
                modAngle += (normalizeBy - absRemainder);
            else if (absRemainder > normalizeBy * .5f && absRemainder < normalizeBy * .67f)
                modAngle -= absRemainder;
            else if (absRemainder < normalizeBy * .33f)
                modAngle -= absRemainder;
            else if (absRemainder > normalizeBy * .67f)
                modAngle += (normalizeBy - absRemainder);

            return modAngle;
        }

        public void ShowTurnCubeHandHint()
        {
            // Rotate Cube Right - Left

            var rotateAngleY = 45;
            Vector3 rotation = Table.transform.localEulerAngles;
            // The hint swings 44 degrees around Y and back to the starting rotation captured here.
            Vector3 rightRot = (rotation + new Vector3(0, rotateAngleY - 1));

            // The two BeginTime values differ by exactly one second, the length of this rightward
            // swing; both are passed as negative offsets to the storyboard.
            var cubeRotateRightAnimation = new Vector3Animation()
            {
                BeginTime = TimeSpan.FromSeconds(-2 / 3d),
                Duration = TimeSpan.FromSeconds(1.0f),
                From = rotation,
                To = rightRot
            };

            cubeRotateRightAnimation.Tick += delegate(object value)
            {
                Table.transform.localEulerAngles = (Vector3)value;
            };

            var cubeRotateLeftAnimation = new Vector3Animation()
            {
                BeginTime = TimeSpan.FromSeconds(-(1 + 2 / 3d)),
                Duration = TimeSpan.FromSeconds(0.4f),
                From = rightRot,
                To = rotation
            };

            cubeRotateLeftAnimation.Tick += delegate(object value)
            {
                Table.transform.localEulerAngles = (Vector3)value;
            };

            // Showing the hint again first stops and destroys the earlier storyboard.
            StopTurnCubeHandHint();
            _turnCubeStoryboard = gameObject.AddComponent<Storyboard>();
            _turnCubeStoryboard.Children.Add(cubeRotateRightAnimation);
            _turnCubeStoryboard.Children.Add(cubeRotateLeftAnimation);
            _turnCubeStoryboard.Begin();
        }

        public void StopTurnCubeHandHint()
        {
            if (_turnCubeStoryboard != null)
            {
                // Stopping leaves Table at whatever rotation the last tick set.
                _turnCubeStoryboard.Stop();
                Destroy(_turnCubeStoryboard);
            }
        }

        public void MoveDownAndUp(Action onMovedDown, Action onMovedUp)
        {
            // Both targets keep the starting X and Z and replace only Y with fixed values.
            Vector3 targetPosition = new Vector3(_initPosition.x, -1.75f, _initPosition.z);
            Vector3 targetStandPosition = new Vector3(_initStandPosition.x, -361f, _initStandPosition.z);
            // Earlier move storyboards are removed so a new call does not run alongside a previous
            // down/up sequence.
            DestroyMoveUpDownAnimations();

            var animationMoveDown = new Vector3Animation()
            {
                Duration = TimeSpan.FromSeconds(.75f),
                From = _initPosition,
                To = targetPosition,
            };

            animationMoveDown.Tick += delegate(object value)
            {
                Table.transform.position = (Vector3)value;
            };

            var animationStandMoveDown = new Vector3Animation()
            {
                Duration = TimeSpan.FromSeconds(.75),
                From = _initStandPosition,
                To = targetStandPosition
            };

            animationStandMoveDown.Tick += delegate(object value)
            {
                Stand.localPosition = (Vector3)value;
            };

            _moveDownStoryboard = gameObject.AddComponent<Storyboard>();
            _moveDownStoryboard.Children.Add(animationMoveDown);
            _moveDownStoryboard.Children.Add(animationStandMoveDown);
            // The handler reads _moveUpStoryboard when the downward move completes, so it uses the
            // storyboard assigned further down in this method.
            _moveDownStoryboard.Completed += delegate(object sender, EventArgs args)
                {
                    if (onMovedDown != null) onMovedDown();
                    _moveUpStoryboard.Begin();
                };
            _moveDownStoryboard.Begin();

            // The upward animations mirror the downward ones with From and To swapped; their
            // storyboard is built here but started only by the downward storyboard's Completed
            // handler.
            var animationMoveUp = new Vector3Animation()
             {
                 BeginTime = TimeSpan.FromSeconds(-.75),
                 Duration = TimeSpan.FromSeconds(.75),
                 From = targetPosition,
                 To = _initPosition
             };

            animationMoveUp.Tick += delegate(object value)
            {
                Table.transform.position = (Vector3)value;
            };

            var animationStandMoveUp = new Vector3Animation()
             {
                 BeginTime = TimeSpan.FromSeconds(-.75),
                 Duration = TimeSpan.FromSeconds(.75),
                 From = targetStandPosition,
                 To = _initStandPosition
             };

            animationStandMoveUp.Tick += delegate(object value)
            {
                Stand.localPosition = (Vector3)value;
            };

            _moveUpStoryboard = gameObject.AddComponent<Storyboard>();
            _moveUpStoryboard.Completed += delegate(object sender, EventArgs args)
            {
                if (onMovedUp != null) onMovedUp();
            };
            _moveUpStoryboard.Children.Add(animationMoveUp);
            _moveUpStoryboard.Children.Add(animationStandMoveUp);
        }

        /// <summary>
        /// Jumps Table and Stand back to the recorded start positions and cancels any running
        /// down/up sequence.
        /// </summary>
        public void SetInitPosition()
        {
            Table.transform.position = _initPosition;
            Stand.localPosition = _initStandPosition;
            DestroyMoveUpDownAnimations();
        }

        private void DestroyMoveUpDownAnimations()
        {
            if (_moveDownStoryboard != null) Destroy(_moveDownStoryboard);
            if (_moveUpStoryboard != null) Destroy(_moveUpStoryboard);
        }
    }
}
