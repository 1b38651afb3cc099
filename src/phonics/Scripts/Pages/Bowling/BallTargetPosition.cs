/*
 * Scene marker holding a ball's destination, roll angle, collider and answer.
 */
using UnityEngine;

namespace phonics.Scripts.Pages.Bowling
{
	public class BallTargetPosition : MonoBehaviour
	{
		public float BallAngle;
		public BoxCollider BoxCollider;
		public Answer Answer;
	}
}
