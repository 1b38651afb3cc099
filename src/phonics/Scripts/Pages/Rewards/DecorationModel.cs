/*
 * Holds a decoration's sprite id, fixed at construction, plus its editable position, draw depth
 * and activity id, which DecorationItem reads in Init and UpdateWithModel.
 */
using UnityEngine;

namespace phonics.Scripts.Pages.Rewards
{
    public class DecorationModel
    {
        public DecorationModel(string id, Vector2 position, int depth, string activityId)
        {
            Id = id;
            Position = position;
            Depth = depth;
            ActivityId = activityId;
        }

        public string       Id              { get; private set; }
        public Vector2      Position        { get; set; }
        public int          Depth           { get; set; }
        public string       ActivityId      { get; set; }
    }
}
