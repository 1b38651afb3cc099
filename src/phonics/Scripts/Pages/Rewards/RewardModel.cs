/*
 * Holds one reward platform: its id, name, attach-area contour and two decoration lists, one for
 * decorations offered to the child and one for those already attached. AttachDecoration moves a
 * decoration from the offered list to the attached list. On the way it stamps the decoration with
 * its local position, the next depth and the demo activity id from RewardsDataManager. The count
 * properties derive progress from the attached list: decorating counts as finished once eight
 * decorations are attached.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace phonics.Scripts.Pages.Rewards {
    public class RewardModel {
        /// <summary>
        /// The threshold for IsDecoratingFinished and WaitingForLastDecoration; with 8, the
        /// last-decoration state is reached at 7 attached.
        /// </summary>
        private const int AttachedDecorationsToFinish = 8;

        public RewardModel(string id, string name, List<Vector2> attachedAreaContour) {
            Id = id;
            Name = name;
            AttachedAreaContour = attachedAreaContour;
            ProposedDecorations = new List<DecorationModel>();
            AttachedDecorations = new List<DecorationModel>();
        }

        public string Id { get; private set; }

        public string Name { get; private set; }

        public List<Vector2> AttachedAreaContour { get; private set; }

        public List<DecorationModel> ProposedDecorations { get; private set; }

        public List<DecorationModel> AttachedDecorations { get; private set; }

        #region Actions


        public void AddProposedDecorationInfo(DecorationModel model) {
            ProposedDecorations.Add(model);
        }

        /// <summary>
        /// Appends as given, with no duplicate check and without the depth and activity stamping
        /// that AttachDecoration does.
        /// </summary>
        public void AddAttachedDecorationInfo(DecorationModel model) {
            AttachedDecorations.Add(model);
        }

        /// <summary>
        /// Finds the first offered decoration with this id. An unknown id logs an error and leaves
        /// both lists unchanged. A match is removed from the offered list before it is added to the
        /// attached list, so it is never in both.
        /// </summary>
        public void AttachDecoration(string decorationId, Vector3 localPosition) {
            var decoration = ProposedDecorations.Find(item => item.Id == decorationId);
            if (decoration == null) {
                Debug.LogError("Can't find decoration model with id: " + decorationId);
                return;
            }

            ProposedDecorations.Remove(decoration);
            decoration.Position = localPosition;
            decoration.Depth = RewardsDataManager.Instance.GetNextDepth();
            decoration.ActivityId = RewardsDataManager.Instance.DemoActivityId;
            AttachedDecorations.Add(decoration);
        }

        /// <summary>
        /// Matches only by model.Id and updates the attached entry in place; a model that is not
        /// attached logs an error and changes nothing.
        /// </summary>
        public void ReattachDecoration(DecorationModel model, Vector2 position, int depth) {
            var decoration = AttachedDecorations.Find(el => el.Id == model.Id);
            if (decoration == null) {
                Debug.LogError("RewardModel: Can't find decoration for reattach");
                return;
            }
            decoration.Position = position;
            decoration.Depth = depth;
        }

        /// <summary>
        /// True when any attached decoration carries this activity id.
        /// </summary>
        public bool IsDecorationAttached(string activityId) {
            return AttachedDecorations != null && AttachedDecorations.FirstOrDefault(item => item.ActivityId == activityId) != null;
        }

        public void ClearAttachedDecorations() {
            AttachedDecorations.Clear();
        }
        #endregion
        #region Properties

        public bool IsDecoratingFinished {
            get { return AttachedDecorationsCount >= AttachedDecorationsToFinish; }
        }

        public int AttachedDecorationsCount {
            get { return AttachedDecorations.Count; }
        }

        public bool WaitingForFirstDecoration {
            get { return AttachedDecorationsCount == 0; }
        }

        /// <summary>
        /// Example: with 8 as the threshold, this is true at exactly 7 attached and false at 8.
        /// </summary>
        public bool WaitingForLastDecoration {
            get { return AttachedDecorationsCount == AttachedDecorationsToFinish - 1; }
        }
        #endregion
    }
}
