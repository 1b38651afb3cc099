/*
 * Runs a reward screen where the child drags one of the proposed decorations from a selection
 * panel onto a platform image, whose polygon collider marks the area that accepts drops. On
 * arrival it loads the platform texture and decoration atlas named after the current platform
 * model and builds both the proposed items and those already attached. Once navigation completes,
 * it plays an intro voice chosen by the model's state. A drop that hits the collider records the
 * attachment in RewardsDataManager, replaces the dragged item with a new attached copy and updates
 * the count label. It then shows either the Next button or, when decorating is finished, the
 * Parade button, each with a repeating tap hint. Leaving the page stops sounds and hints, clears
 * the demo activity id and unloads the loaded textures.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.FenvilorLib.Unity3D.Application;
using Assets.FenvilorLib.Unity3D.HandHint.Drag;
using Assets.FenvilorLib.Unity3D.HandHint.Tap;
using Assets.FenvilorLib.Unity3D.NGUI.Pages;
using Assets.FenvilorLib.Unity3D.Pages;
using Assets.FenvilorLib.Unity3D.StandardClassesExtended;
using UnityEngine;
using phonics.Scripts.Pages.Rewards;
using Random = System.Random;

namespace phonics.Scripts.Pages
{
    public class DecoratingPlatformPage : Assets.FenvilorLib.Unity3D.NGUI.Pages.PageBase
    {
        [SerializeField] private NGUI.Scripts.UI.UITexture _currentPlatform;
        /// <summary>
        /// Read from RewardsDataManager in OnNavigatedTo before any layout runs, because the
        /// platform name, contours, decoration lists and waiting flags all come from it.
        /// CurrentDecorationAttached does not use this cache; it queries the manager each time.
        /// </summary>
        private RewardModel _currentPlatformModel;
        [SerializeField] private GameObject _selectionPanel;
        public GameObject NextButton;
        public GameObject ParadeButton;
        public Assets.FenvilorLib.Unity3D.NGUI.Pages.PageBase ParadePage;
        public NGUI.Scripts.UI.UILabel AttachedItemsDisplay;
        public DragHandHint DragDecorationHandHint;
        public TapHandHint TapHandHint;
        public DecorationItem DecorationPrefab;

        private NGUI.Scripts.UI.UIAtlas _currentDecorationsAtlas;
        private RepeatHint _buttonHintHand;
        private RepeatHint _decorationVoiceHint;

        private DecorationItem _tutorialDecoration;
        /// <summary>
        /// Kept so TryToAttach can stop the intro voice sequence as soon as a decoration is
        /// dropped.
        /// </summary>
        private IEnumerator _playIntroCoroutine;
        /// <summary>
        /// Items still waiting on the selection panel, in layout order. The combine hint always
        /// drags the first entry, so removing an attached item here makes the next one the hint
        /// target.
        /// </summary>
        private List<DecorationItem> _proposedDecorations = new List<DecorationItem>();
        private readonly Random _randomVoices = new Random();

        /// <summary>
        /// Lets the two-part first intro play once per page instance. On later visits a platform
        /// still waiting for its first decoration falls through to the last or random instruction
        /// branch.
        /// </summary>
        private bool _playFirstIntro = true;
        /// <summary>
        /// Both textures are held so they can be unloaded before a replacement is loaded. The
        /// platform texture is also unloaded when the page is left.
        /// </summary>
        private Texture2D _platformTexture;
        private Texture2D _decorTexture;

        protected override void Awake()
        {
            base.Awake();
            // The Parade click edits the navigation stack so that Back from the parade skips this
            // page. For example, [Select, Game, Decorating, Parade] first loses Decorating,
            // leaving [Select, Game, Parade]. Game is not a SelectGamePage, so it is removed as
            // well, leaving [Select, Parade].
            ParadeButton.GetComponent<UIButtonSimple>().Click += delegate
            {
                EntryPointBase.NavigationController.NavitageTo(ParadePage, null);
                RemovePreviousPageFromStack();
                if (!PreviousPageIsSelectMenu())
                {
                    RemovePreviousPageFromStack();
                }
            };
        }

        private static bool PreviousPageIsSelectMenu()
        {
            // Count - 2 is the entry just below the top page, so the stack needs at least two
            // pages.
            return NavigationControllerBase.Pages[NavigationControllerBase.Pages.Count - 2] is SelectGamePage;
        }

        private static void RemovePreviousPageFromStack()
        {
            // CurrentPageIndex is decremented together with the removal so it keeps pointing at
            // the same top page in the shortened list.
            NavigationControllerBase.Pages.RemoveAt(NavigationControllerBase.Pages.Count - 2);
            NavigationControllerBase.CurrentPageIndex--;
        }

        public override void OnNavigatedTo(object arg)
        {
            base.OnNavigatedTo(arg);
            _currentPlatformModel = RewardsDataManager.Instance.CurrentPlatform;


            // A fresh list is created before ShowCurrentReward so that LayoutProposedDecorations
            // fills it for this visit.
            _proposedDecorations = new List<DecorationItem>();
            ShowCurrentReward();

            // A zero delay still waits for the coroutine to resume, then writes the current count
            // to the label.
            StartCoroutine(SetDisplayValue(TimeSpan.Zero));

            if (CurrentDecorationAttached)
            {
                // A null sender matches no item, so every proposed decoration loses drag. This
                // must run after ShowCurrentReward, because LayoutProposedDecorations ends by
                // unblocking all items and overrides the EnableDrag that NewProposedDecoration
                // set.
                BlockProposedDecorations(null);
            }

            Application.AppMediaPlayer.StopParkAmbience();
            Application.AppMediaPlayer.BackgroundMusicTurnVolumeOff();
        }

        /// <summary>
        /// True when the platform already holds a decoration for the current DemoActivityId. The
        /// value is read live, so it follows any change TryToAttach or OnNavigatedFrom makes to
        /// that id.
        /// </summary>
        private bool CurrentDecorationAttached
        {
            get { return RewardsDataManager.Instance.CurrentPlatform.IsDecorationAttached(RewardsDataManager.Instance.DemoActivityId); }
        }

        public override void OnNavigatedToCompleted()
        {
            base.OnNavigatedToCompleted();
            if (Application.AppOptions.PlayBackgroundSound)
            {
                Application.AppMediaPlayer.PlaySoundEffect("Rewards/decorating_music", false, true, 0.2f);
            }
            StartCoroutine(_playIntroCoroutine = PlayIntro());
        }

        /// <summary>
        /// After a one-second pause, an already decorated platform announces that and returns after
        /// a further 1.5 seconds. A first visit plays the intro and first instruction, a platform
        /// waiting for its last item plays that instruction without starting a hint, and any other
        /// case plays a random instruction.
        /// </summary>
        private IEnumerator PlayIntro()
        {
            yield return new WaitForSeconds(1.0f);
            if (CurrentDecorationAttached)
            {
                Application.AppMediaPlayer.PlaySound("Rewards/Rewards_Sticker_already_got", () => StartCoroutine(GoBackWithDelay()));
                StopDecorationCombineHint();
                StopButtonsHandHints();
            }
            else if (_currentPlatformModel.WaitingForFirstDecoration && _playFirstIntro)
            {
                _playFirstIntro = false;
                Application.AppMediaPlayer.PlaySoundsLine(() => StartDecorationCombineHint(), "Rewards/Rewards_Intro", "Rewards/Rewards_Instruction_FIRST");
            }
            else if (_currentPlatformModel.WaitingForLastDecoration)
            {
                Application.AppMediaPlayer.PlaySound("Rewards/Rewards_Instruction_Last");
            }
            else
            {
                // Random.Next(1, 5) excludes the upper bound, so the clip suffix is 1, 2, 3 or 4.
                Application.AppMediaPlayer.PlaySound("Rewards/Rewards_Instruction_Random" + _randomVoices.Next(1, 5), () => StartDecorationCombineHint());
            }
        }

        private IEnumerator GoBackWithDelay()
        {
            yield return new WaitForSeconds(1.5f);
            EntryPointBase.NavigationController.GoBack();
        }

        /// <summary>
        /// Hints are stopped before sounds and assets are released, so no hint callback can fire
        /// against unloaded items. DemoActivityId is cleared here as well as in TryToAttach, so it
        /// never outlives the visit.
        /// </summary>
        public override void OnNavigatedFrom()
        {
            StopDecorationCombineHint();
            StopButtonsHandHints();

            Application.AppMediaPlayer.StopAllSounds();
            Application.AppMediaPlayer.StopAllSoundEffects();
            Application.AppMediaPlayer.Finalize();

            RewardsDataManager.Instance.DemoActivityId = null;

            UnloadCurrentDecoration();
            base.OnNavigatedFrom();
        }

        public override void OnNavigatedFromCompleted()
        {
            StopAnimateParadeButton();
            base.OnNavigatedFromCompleted();
        }

        private void StopAnimateParadeButton()
        {
            ParadeButton.transform.localScale = Vector2.one;
        }

        /// <summary>
        /// Destroys every child of both panels, so the next OnNavigatedTo rebuilds proposed and
        /// attached items from the model.
        /// </summary>
        private void UnloadCurrentDecoration()
        {
            EntryPointBase.ResourcesLoader.Unload(_platformTexture);
            EntryPointBase.ResourcesLoader.Unload(_currentDecorationsAtlas.spriteMaterial.mainTexture);

            _selectionPanel.RemoveAllChild();
            _currentPlatform.gameObject.RemoveAllChild();
        }

        #region Common

        private void ShowCurrentReward()
        {
            ShowPlatform();
            LayoutDecorations();

            // hide Next button after showing
            ShowOrHideNextButton(false);
            ShowOrHideParadeButton(false);
        }

        private void ShowPlatform()
        {
            EntryPointBase.ResourcesLoader.Unload(_platformTexture);
            // For a platform named "Castle", this loads
            // "Images/Rewards/Platforms/Castle/platform". The previous texture is unloaded first.
            _platformTexture = EntryPointBase.ResourcesLoader.Load<Texture2D>("Images/Rewards/Platforms/" + _currentPlatformModel.Name + "/platform");            
            _currentPlatform.mainTexture = _platformTexture;
            // Path 0 of the collider becomes the model's AttachedAreaContour.
            // PlatformOverlapsDecoration tests drops against this polygon.
            _currentPlatform.GetComponent<PolygonCollider2D>().SetPath(0, _currentPlatformModel.AttachedAreaContour.ToArray());
        }

        private void LayoutDecorations()
        {
            // The atlas prefab may come without a texture on its material. In that case the
            // texture is loaded separately and assigned, after unloading the one from an earlier
            // layout.
            _currentDecorationsAtlas = EntryPointBase.ResourcesLoader.Load<GameObject>("Images/Rewards/Platforms/" + _currentPlatformModel.Name + "/decorations/" + _currentPlatformModel.Name + " Atlas").GetComponent<NGUI.Scripts.UI.UIAtlas>();
            if (_currentDecorationsAtlas.spriteMaterial.mainTexture == null)
            {
                EntryPointBase.ResourcesLoader.Unload(_decorTexture);
                string path = EntryPointBase.Current.LoadType == EntryPointBase.ResourcesLoadType.Bytes
                    ? "Images/Rewards/Platforms/" + _currentPlatformModel.Name + "/decorations/" + _currentPlatformModel.Name + " Atlas"
                    : "Images/Rewards/Platforms/" + _currentPlatformModel.Name + "/decorations/" + _currentPlatformModel.Name + " Atlas";
                _decorTexture = EntryPointBase.ResourcesLoader.Load<Texture2D>(path);
                _currentDecorationsAtlas.spriteMaterial.mainTexture = _decorTexture;
            }
            // Both layouts run after the atlas is ready, because each item is initialised from it.
            LayoutProposedDecorations();
            LayoutAttachedDecorations();
        }

        private void LayoutProposedDecorations()
        {
            // Clearing the list and the panel children first keeps a repeated layout from
            // duplicating items.
            _proposedDecorations.Clear();
            _selectionPanel.RemoveAllChild();

            foreach (var decoration in _currentPlatformModel.ProposedDecorations)
            {
                NewProposedDecoration(decoration);
            }
            // Enables drag on every item, overriding the EnableDrag value that
            // NewProposedDecoration set from CurrentDecorationAttached.
            UnblockProposedDecorations();
        }

        private void NewProposedDecoration(DecorationModel decoration)
        {
            var item = Instantiate(DecorationPrefab);
            item.transform.parent = _selectionPanel.transform;
            item.name = "decoration" + decoration.Id;

            // don't drag when restarted and current pitch is decorated
            item.EnableDrag = !CurrentDecorationAttached;

            item.Init(decoration, _currentDecorationsAtlas, 0.78f, 5);

            item.TouchBegan += delegate
            {
                StopDecorationCombineHint();
                Application.AppMediaPlayer.PlaySoundEffect("Rewards/drag_item", false);
            };

            // While the drag hint is animating, a touch end is ignored entirely, including the
            // attach attempt. Otherwise a drop outside the panel restarts the combine hint, and a
            // drop inside restarts it only if its timer has stopped. The reminder voice is skipped
            // when only the last decoration is missing.
            item.TouchEnded += delegate(object sender, EventArgs args)
            {
                if (DragDecorationHandHint.IsAnimating)
                {
                    return;
                }

                var isDecorationOutsideSelectionPanel = !_selectionPanel.GetComponent<NGUI.Scripts.Internal.UIWidget>().CalculateBounds().Contains(item.transform.localPosition);
                if (isDecorationOutsideSelectionPanel)
                {
                    StartDecorationCombineHint(!_currentPlatformModel.WaitingForLastDecoration);
                }
                else
                {
                    RenewDecorationCombineHint(!_currentPlatformModel.WaitingForLastDecoration);
                }

                TryToAttach(sender, args);
            };
            // Locks all other proposed items so only one is dragged at a time. Dragging the item
            // the hint is currently moving stops that hint.
            item.DragBegan += delegate(object sender, EventArgs args)
            {
                BlockProposedDecorations(sender);
                // dragging tutorial decoration 
                if (sender == _tutorialDecoration)
                {
                    StopDecorationCombineHint();
                }
            };
            _proposedDecorations.Add(item);
        }

        /// <summary>
        /// On a hit, the drop is recorded and any voice, timers and intro are stopped. The label
        /// updates after 750 ms, then either the Parade button (when finished) or the Next button
        /// is offered with its hint. On a miss, the item animates back and every proposed item
        /// becomes draggable again.
        /// </summary>
        private void TryToAttach(object sender, EventArgs eventArgs)
        {
            var decoration = sender as DecorationItem;
            if (PlatformOverlapsDecoration(decoration)) // attach if inside
            {
                AttachDecoration(decoration);
                Application.AppMediaPlayer.PlaySoundEffect("Rewards/drop_item", false);
                Application.AppMediaPlayer.StopAllSounds();
                Application.AppMediaPlayer.StopAllSoundTimers();
                StopCoroutine(_playIntroCoroutine);
                StopButtonsHandHints();
                StopDecorationCombineHint();
                StartCoroutine(SetDisplayValue(TimeSpan.FromMilliseconds(750)));
                // When decorating is finished, the manager data is updated and NeedChoosePlatform
                // is set before the Parade button is shown.
                if (_currentPlatformModel.IsDecoratingFinished)
                {
                    RewardsDataManager.Instance.UpdateData();
                    RewardsDataManager.Instance.NeedChoosePlatform = true;
                    ShowOrHideNextButton(false);
                    ShowOrHideParadeButton(true);
                    ShowParadeButtonHintHand();
                }
                else
                {
                    ShowOrHideNextButton(true);
                    StartNextButtonHintHand();
                }

                // The demo id moves into DemoCheckmarkId before it is cleared. AttachDecoration
                // has already run while the id was still set.
                RewardsDataManager.Instance.DemoCheckmarkId = RewardsDataManager.Instance.DemoActivityId;
                RewardsDataManager.Instance.DemoActivityId = null;
            }
            else
            {
                decoration.AnimateToPlace();
                UnblockProposedDecorations();
            }
        }

        private void AttachDecoration(DecorationItem decoration)
        {
            decoration.transform.parent = _currentPlatform.transform;
            // The model is built before the manager attaches the item and with the demo id as it
            // was before TryToAttach clears it; the dragged copy is destroyed once the attached
            // copy exists.
            var model = new DecorationModel(decoration.Model.Id, decoration.transform.localPosition, RewardsDataManager.Instance.GetNextDepth(), RewardsDataManager.Instance.DemoActivityId);
            RewardsDataManager.Instance.AttachDecoration(decoration.Model.Id, decoration.transform.localPosition);
            NewAttachedDecoration(model);
            // Removing the item before destroying it keeps hints and block/unblock loops from
            // touching a destroyed object.
            _proposedDecorations.Remove(decoration);
            Destroy(decoration.gameObject);
        }

        private void LayoutAttachedDecorations()
        {
            _currentPlatform.gameObject.RemoveAllChild();
            foreach (var attachedDecoration in _currentPlatformModel.AttachedDecorations)
            {
                NewAttachedDecoration(attachedDecoration);
            }
        }

        private void NewAttachedDecoration(DecorationModel decoration)
        {
            var item = Instantiate(DecorationPrefab);
            item.transform.parent = _currentPlatform.transform;
            item.name = "decoration" + decoration.Id;

            item.Init(decoration, _currentDecorationsAtlas, 1f, 0);

            item.TouchBegan += delegate
            {
                Application.AppMediaPlayer.PlaySoundEffect("Rewards/drag_item", false);
            };
            // Attached items stay draggable, and dropping one runs TryMoving instead of
            // TryToAttach.
            item.TouchEnded += TryMoving;
        }

        /// <summary>
        /// A drop on the platform stores the new position with a fresh depth from GetNextDepth, so
        /// the moved item is drawn on top. A drop elsewhere sends the item back to its previous
        /// place.
        /// </summary>
        private void TryMoving(object sender, EventArgs eventArgs)
        {
            var item = sender as DecorationItem;
            if (PlatformOverlapsDecoration(item))
            {
                Application.AppMediaPlayer.PlaySoundEffect("Rewards/drop_item", false);
                var depth = RewardsDataManager.Instance.GetNextDepth();
                RewardsDataManager.Instance.ReattachDecoration(item.Model, item.transform.localPosition, depth);
                // A sticker attached on this visit holds its own copy of the model: it is moved too.
                item.Model.Position = item.transform.localPosition;
                item.Model.Depth = depth;
                item.UpdateWithModel();
            }
            else
            {
                item.AnimateToPlace();
            }
        }

        /// <summary>
        /// An item counts as over the platform if any single target point lies inside the collider
        /// polygon, so partial overlap is enough. An item with no target points never attaches.
        /// </summary>
        private bool PlatformOverlapsDecoration(DecorationItem item)
        {
            return item.GetTargetPoints().Any(point => _currentPlatform.GetComponent<PolygonCollider2D>().OverlapPoint(point));
        }
        #endregion

        #region BlockUnblockProposedDecorations
        /// <summary>
        /// The sender keeps its drag ability. Passing null blocks every item.
        /// </summary>
        private void BlockProposedDecorations(object sender)
        {
            foreach (var decoration in _proposedDecorations)
            {
                if (decoration != sender)
                {
                    decoration.EnableDrag = false;
                }
            }
        }

        private void UnblockProposedDecorations()
        {
            foreach (var decoration in _proposedDecorations)
            {
                decoration.EnableDrag = true;
            }
        }
        #endregion

        #region ButtonsShow
        private void ShowOrHideNextButton(bool state)
        {
            NextButton.SetActive(state);
        }

        private void ShowOrHideParadeButton(bool state)
        {
            // Showing waits 0.75 seconds in a coroutine and plays a sound, while hiding happens at
            // once.
            if (state)
                StartCoroutine(ShowParadeButtonAfterDelay());
            else
                ParadeButton.SetActive(false);
            
        }

        private IEnumerator ShowParadeButtonAfterDelay()
        {
            yield return new WaitForSeconds(0.75f);
            ParadeButton.SetActive(true);
            Application.AppMediaPlayer.PlaySoundEffect("Rewards/parade_button");
        }

        #endregion

        #region ShowHintHand

        /// <summary>
        /// Any earlier button hint is stopped first, so only one tap hint runs. Each time the
        /// repeat fires, the tap hand is aimed at the Parade button.
        /// </summary>
        private void ShowParadeButtonHintHand()
        {
            StopButtonsHandHints();
            _buttonHintHand = new RepeatHint(
                gameObject,
                TimeSpan.FromSeconds(7),
                TimeSpan.FromSeconds(10),
                3,
                () =>
                {
                    TapHandHint.TargetObject = ParadeButton.gameObject;
                    TapHandHint.Play();
                    return TimeSpan.FromSeconds(4);
                });
            _buttonHintHand.Start();
        }

        /// <summary>
        /// Same as the Parade hint, but the tap hand is aimed at the Next button.
        /// </summary>
        private void StartNextButtonHintHand()
        {
            StopButtonsHandHints();
            _buttonHintHand = new RepeatHint(
                gameObject,
                TimeSpan.FromSeconds(7),
                TimeSpan.FromSeconds(10),
                3,
                () =>
                {
                    TapHandHint.TargetObject = NextButton.gameObject;
                    TapHandHint.Play();
                    return TimeSpan.FromSeconds(4);
                });
            _buttonHintHand.Start();
        }

        /// <summary>
        /// The null check covers visits where no button was ever shown. The tap hand is stopped in
        /// every case.
        /// </summary>
        private void StopButtonsHandHints()
        {
            if (_buttonHintHand != null)
                _buttonHintHand.Stop();
            TapHandHint.Stop();
        }

        /// <summary>
        /// Replaces any running combine hint. Each time it fires, it optionally plays the reminder
        /// voice and drags the first proposed decoration toward the platform. The first firing
        /// comes after firstInterval seconds, three by default.
        /// </summary>
        private void StartDecorationCombineHint(bool playVoice = true, int firstInterval = 3)
        {
            StopDecorationCombineHint();
            _decorationVoiceHint = new RepeatHint(
                gameObject,
                TimeSpan.FromSeconds(3),
                TimeSpan.FromSeconds(5),
                3,
                () =>
                {
                    if (playVoice)
                    {
                        Application.AppMediaPlayer.PlaySound("Rewards/Rewards_Reminder");
                    }
                    ShowDecorationHintHand(_proposedDecorations.First()); // always show the first one
                    return TimeSpan.FromSeconds(3.5);
                });

            _decorationVoiceHint.StartWithFirstInterval(TimeSpan.FromSeconds(firstInterval));
        }

        /// <summary>
        /// Never creates the first hint. It only restarts an existing one whose timer has stopped,
        /// so a running countdown is left untouched.
        /// </summary>
        private void RenewDecorationCombineHint(bool playVoice = true)
        {
            if (_decorationVoiceHint != null && !_decorationVoiceHint.IsTimerRunning)
            {
                StartDecorationCombineHint(playVoice);
            }
        }

        /// <summary>
        /// Other items are locked while the hand carries this one, because the item's transform is
        /// passed to the hint. For an item at (0,0,0) and a platform at (10,0,0), the destination
        /// is (7,0,0). If the hint stops, only the reference is cleared; if it is released, the
        /// item returns to its slot and all items unlock.
        /// </summary>
        private void ShowDecorationHintHand(DecorationItem tutorialDecoration)
        {
            BlockProposedDecorations(tutorialDecoration);
            _tutorialDecoration = tutorialDecoration;
            // move hand a little further in. 0.7 move by currently docked to target
            Vector3 destination = _tutorialDecoration.transform.position + (0.7f * (_currentPlatform.transform.position - _tutorialDecoration.transform.position));

            _tutorialDecoration.SetDepthForDrag();
            DragDecorationHandHint.Stopped = delegate
            {
                _tutorialDecoration = null;
            };
            DragDecorationHandHint.Unpressed = delegate
            {
                _tutorialDecoration.AnimateToPlace();
                _tutorialDecoration = null;
                UnblockProposedDecorations();
            };
            DragDecorationHandHint.Init(_tutorialDecoration.gameObject.transform.position, destination, TimeSpan.FromSeconds(1.25), _tutorialDecoration.transform, false);
            DragDecorationHandHint.Play();
        }

        /// <summary>
        /// Stops both the repeating timer and any hand animation already in progress.
        /// </summary>
        private void StopDecorationCombineHint()
        {
            if (_decorationVoiceHint != null)
            {
                _decorationVoiceHint.Stop();
            }
            StopDecorationHandHint();
        }

        private void StopDecorationHandHint()
        {
            DragDecorationHandHint.Stop();
        }

        #endregion


        /// <summary>
        /// The label always shows a denominator of 8. For example, three attached decorations
        /// display as "3/8".
        /// </summary>
        private IEnumerator SetDisplayValue(TimeSpan delay)
        {
            yield return new WaitForSeconds((float)delay.TotalSeconds);
            AttachedItemsDisplay.text = _currentPlatformModel.AttachedDecorationsCount + "/8";
        }
    }
}
