/*
 * A lazily created singleton that holds the reward platform being decorated and saves its attached
 * decorations in application options as JSON. Platform definitions, meaning attaching areas and
 * proposed decorations, come from the RewardsData text resource. GetPlatformWithId reparses all of
 * them on each call, lays the saved attachments over them, rebuilds the list of fully decorated
 * platforms, and sets CurrentPlatform when an id matches. Calls that change CurrentPlatform then
 * rewrite its entry in the saved JSON. Each learning activity type maps to a string id, and
 * decorations carry that id so the manager can tell which activities have already earned one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static Assets.FenvilorLib.Unity3D.Application.EntryPointBase;
using Boomlagoon.JSON;
using phonics.Scripts.Pages;
using phonics.Scripts.Pages.Rewards;
using UnityEngine;

namespace phonics.Scripts
{
    public class RewardsDataManager
    {
        /// <summary>
        /// TryWinDecoration sets this to the string id of the activity that was won.
        /// </summary>
        public string DemoActivityId { get; set; }

        public string DemoCheckmarkId { get; set; }

        private  static RewardsDataManager _instance;

        /// <summary>
        /// Keys are page types and values are the activity ids "1" to "8" stored on attached
        /// decorations; ActivityToHighlight checks the ids in this map's enumeration order.
        /// </summary>
        private readonly Dictionary<Type, string> _activityTypesToIndexesMap;

        private const string RewardsDataFilename = "RewardsData";

        /// <summary>
        /// Rebuilt on every GetPlatformWithId call; it holds only platforms whose
        /// IsDecoratingFinished is true.
        /// </summary>
        private List<RewardModel> _decoratedPlatforms;

        private RewardsDataManager()
        {
            _activityTypesToIndexesMap = new Dictionary<Type, string>()
            {
                {typeof(LearnSoundsPage), "1"},
                {typeof(BuildLetterBlocksPage), "2"},
                {typeof(PopLetterBubblesPage), "3"},
                {typeof(MakeWordsPage), "4"},
                {typeof(BowlingPage), "5"},
                {typeof(FerrisWheelPage), "6"},
                {typeof(IdentifyVowelPage), "7"},
                {typeof(WackMolePage), "8"}

            };
            _decoratedPlatforms = new List<RewardModel>();
        }
        
        public static RewardsDataManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new RewardsDataManager();
                    // The first access also restores the saved platform, so CurrentPlatform stays
                    // null until a platform id has been saved.
                    _instance.LoadCurrentReward();
                }
                return _instance;
            }
        }

        public Type ActivityToHighlight
        {
            // Picks the first activity, in map order, that has no decoration on the current
            // platform. Example: decorations with ids "1" and "2" attached give "3", which is
            // PopLetterBubblesPage. CurrentPlatform must be non-null here.
            get
            {
                Type result = typeof(LearnSoundsPage);
                if (CurrentPlatform.AttachedDecorations == null)
                {
                    return result;
                }
                var allActivityIds = _activityTypesToIndexesMap.Select(item => item.Value).ToList();
                var attachedActivityIds = CurrentPlatform.AttachedDecorations.Select(item => item.ActivityId).ToList();

                foreach (var activityId in allActivityIds)
                {
                    if (!attachedActivityIds.Contains(activityId))
                    {
                        // Reverse lookup from id to type; each id appears once, so the first match
                        // is the only one.
                        var foundItem = _activityTypesToIndexesMap.FirstOrDefault(item => item.Value == activityId);
                        return foundItem.Key;    
                    }
                }

                // Reached only when all eight activities have a decoration attached.
                return null;
            }
        }

        public bool IsDecorationForActivityInstalled(Type activityType)
        {
            if (activityType == null)
            {
                return false;
            }
            // The indexer throws KeyNotFoundException for a type that is not in the map.
            var activityId = _activityTypesToIndexesMap[activityType];
            return CurrentPlatform.IsDecorationAttached(activityId);
        }

        public void TryWinDecoration(Type wonActivity)
        {
            // Only records the id; it attaches nothing. An unmapped type throws.
            DemoActivityId = _activityTypesToIndexesMap[wonActivity];
        }

        public string PlatformToAssembleId
        {
            // Write-only. It saves the id and then reloads platform data. If no platform has that
            // id, CurrentPlatform keeps its old value, because GetPlatformWithId assigns only on a
            // match and returns the current value.
            set
            {
                Application.AppOptions.Rewards_CurrentPlatformId = value;
                CurrentPlatform = GetPlatformWithId(value);
            }
        }

        public RewardModel CurrentPlatform
        {
            get;
            private set;
        }

        public bool NeedChoosePlatform
        {
            get { return Application.AppOptions.Rewards_NeedChoosePlatform; }
            set { Application.AppOptions.Rewards_NeedChoosePlatform = value; } 
        }

        public void AttachDecoration(string decorationId, Vector3 localPosition)
        {
            CurrentPlatform.AttachDecoration(decorationId, localPosition);
            // Each change is saved right away, so options always match CurrentPlatform.
            SaveCurrentPlatform();
        }

        public void ReattachDecoration(DecorationModel model, Vector2 position, int depth)
        {
            CurrentPlatform.ReattachDecoration(model, position, depth);
            SaveCurrentPlatform();
        }

        public void ClearAttachedDecorations()
        {
            if(CurrentPlatform != null)
            {
                CurrentPlatform.ClearAttachedDecorations();
                SaveCurrentPlatform();
                // Reloading after the empty save rebuilds the proposed list in full, because
                // loading removes only decorations that are still attached.
                CurrentPlatform = GetPlatformWithId(CurrentPlatform.Id);
            }
        }

        public int GetNextDepth()
        {
            // New decorations go above every attached one: depths 4, 7 and 5 give 8, and an empty
            // platform starts at 4.
            if (CurrentPlatform.AttachedDecorations.Count == 0)
            {
                return 4;
            }
            return CurrentPlatform.AttachedDecorations.Max(d => d.Depth) + 1;
        }

        private void LoadCurrentReward()
        {
            // If no id was saved, CurrentPlatform stays null.
            if(!String.IsNullOrEmpty(Application.AppOptions.Rewards_CurrentPlatformId))
            {
                PlatformToAssembleId = Application.AppOptions.Rewards_CurrentPlatformId;
            }
        }

        private RewardModel GetPlatformWithId(string requestedId)
        {
            var jsonFile = ResourcesLoader.Load<TextAsset>(RewardsDataFilename);
            var rewardsJsonObject = JSONArray.Parse(jsonFile.text);
            // Cleared first so that repeated calls do not add finished platforms twice.
            _decoratedPlatforms.Clear();
            foreach (var platformData in rewardsJsonObject)
            {
                // Each attachingArea element is a two-number array read as x then y.
                var areas = platformData.Obj["attachingArea"].Array.Select(el => new Vector2((float) el.Array[0].Number, (float)el.Array[1].Number)).ToList();
                var model = new RewardModel(platformData.Obj["id"].Str, platformData.Obj["name"].Str, areas);
                JSONArray proposedDecorations = platformData.Obj["decorations"].Array;
                foreach (var proposedDecoration in proposedDecorations)
                {
                    var id = proposedDecoration.Obj["id"].Str;
                    var initialPosition = new Vector2((float)proposedDecoration.Obj["initialPosition"].Array[0].Number, (float)proposedDecoration.Obj["initialPosition"].Array[1].Number);
                    // Depth is optional for proposed decorations and defaults to 0; saved
                    // attachments below read depth without that check, and proposed ones get an
                    // empty activity id.
                    double depth = proposedDecoration.Obj["depth"] == null ? 0 : proposedDecoration.Obj["depth"].Number;
                    model.AddProposedDecorationInfo(new DecorationModel(id, initialPosition, (int)depth, String.Empty));
                }
                
                // The saved options string is parsed again for every platform in the loop.
                var attachedPlatforms = JSONArray.Parse(Application.AppOptions.Rewards_Decorations);
                var platform = attachedPlatforms.FirstOrDefault(p => p.Obj["id"].Str == model.Id);
                if (platform != null)
                {
                    JSONArray attachedDecorations = platform.Obj["decorations"].Array;
                    foreach (var attachedDecoration in attachedDecorations)
                    {
                        var id = attachedDecoration.Obj["id"].Str;
                        var position = new Vector2((float)attachedDecoration.Obj["attachedPosition"].Array[0].Number, (float)attachedDecoration.Obj["attachedPosition"].Array[1].Number);
                        var depth = attachedDecoration.Obj["depth"].Number;
                        var activityId = attachedDecoration.Obj["activityId"].Str;
                        model.AddAttachedDecorationInfo(new DecorationModel(id, position, (int)depth, activityId));
                    }
                }

                // Removing attached ids from the proposed list keeps a decoration in only one of
                // the two lists.
                foreach (var decoration in model.AttachedDecorations)
                {
                    model.ProposedDecorations.RemoveAll(item => item.Id == decoration.Id);
                }

                if (model.Id == requestedId)
                {
                    CurrentPlatform = model;
                }

                if (model.IsDecoratingFinished)
                {
                    _decoratedPlatforms.Add(model);
                }
            }
            // Returns the current value, whether it was set in this call or earlier.
            return CurrentPlatform;
        }

        private void SaveCurrentPlatform()
        {
            // Only the current platform's entry is rewritten; entries for other platforms are
            // parsed and written back unchanged.
            var rewardsJsonList = JSONArray.Parse(Application.AppOptions.Rewards_Decorations);
            var savedPlatform = rewardsJsonList.FirstOrDefault(p => p.Obj["id"].Str == CurrentPlatform.Id);
            if (savedPlatform == null)
            {
                // The first save of a platform adds an entry with an empty decorations array,
                // which is filled below.
                rewardsJsonList.Add(new JSONObject
                {
                    {"id", CurrentPlatform.Id},
                    {"decorations", new JSONArray()}
                });
                // Looked up again so savedPlatform refers to the element held inside the list that
                // gets serialized.
                savedPlatform = rewardsJsonList.FirstOrDefault(p => p.Obj["id"].Str == CurrentPlatform.Id);
            }

            // The whole array is replaced, not merged, so the saved entry matches
            // AttachedDecorations exactly, including removals.
            var decorations = new JSONArray();
            foreach (var attachedDecoration in CurrentPlatform.AttachedDecorations)
            {
                var decoration = new JSONObject
                {
                    {"id", attachedDecoration.Id},
                    {"attachedPosition", new JSONArray {attachedDecoration.Position.x, attachedDecoration.Position.y}},
                    {"depth", attachedDecoration.Depth},
                    {"activityId", attachedDecoration.ActivityId}
                };
                decorations.Add(decoration);
            }

            savedPlatform.Obj["decorations"].Array = decorations;
            Application.AppOptions.Rewards_Decorations = rewardsJsonList.ToString();
        }

        public void UpdateData()
        {
           // An empty id rebuilds _decoratedPlatforms and changes CurrentPlatform only if some
           // platform has an empty id.
           GetPlatformWithId(string.Empty);
        }

        public bool IsPlatformDecorated(string id)
        {
            // Reflects the last GetPlatformWithId run; UpdateData refreshes it.
            return _decoratedPlatforms.Find(p => p.Id == id) != null;
        }

        public List<RewardModel> MyFloats
        {
            // Returns the same list instance as _decoratedPlatforms, which each reload clears and
            // refills.
            get { return _decoratedPlatforms; }
        }
    }
}
