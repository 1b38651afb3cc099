/*
 * Shows a reward platform parading across the screen. Opening the page picks a platform, either by
 * the id passed in ParadeEnterArgs or the rewards manager's current one. It then loads that
 * platform's texture and decoration atlas, builds the decoration sprites, and parks the platform
 * just past the left screen edge. Once navigation completes, a deferred sound is played with
 * StartParade as its callback. StartParade slides the platform to the right over 17 seconds while
 * the kids march. When the storyboard completes, the kids stop and one random firework runs for a
 * while. Leaving the page removes the storyboard, silences sounds and fireworks, and unloads the
 * two textures InitParade loaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.FenvilorLib.Unity3D;
using Assets.FenvilorLib.Unity3D.Animations;
using Assets.FenvilorLib.Unity3D.Application;
using Assets.FenvilorLib.Unity3D.NGUI.Pages;
using Assets.FenvilorLib.Unity3D.ResourcesHelpers;
using Assets.FenvilorLib.Unity3D.StandardClassesExtended;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using phonics.Scripts.Pages.Rewards;
using UnityEngine;

namespace phonics.Scripts.Pages
{
	public class PlatformParadePage : PageBase {
		public UITexture PlatformWidget;
		public GameObject DecorationsContainer;

		public Animator KidsAnimator;
		public ParticleSystem[] Fireworks;

		private RewardModel _currentPlatform;
		private Storyboard _movingPlatfromStoryboard;
		private string _enterPlatformId;
		private UIAtlas _atlas;
		private Texture2D _platformTexture;
		private Texture2D _decorTexture;

		/// <summary>
		/// Half the visible width of an orthographic camera is orthographicSize times aspect, so
		/// this is the left screen edge in world x, measured from x = 0 with no camera offset
		/// added; size 5 and aspect 1.6 give -8.
		/// </summary>
		private float LeftBorderPosition { get { return -Camera.main.orthographicSize * Camera.main.aspect; } }
		/// <summary>
		/// NGUI orders worldCorners as bottom-left, top-left, top-right, bottom-right, so top-right
		/// x minus top-left x is the widget's width in world units.
		/// </summary>
		private float PlatformWorldWidth { get { return PlatformWidget.worldCorners[2].x - PlatformWidget.worldCorners[1].x; } }

		public override void OnNavigatedTo(object arg) {
			base.OnNavigatedTo(arg);
			// A null argument, or one of another type, falls back to a null id, which selects the
			// manager's current platform.
			var args = arg as ParadeEnterArgs ?? new ParadeEnterArgs() {
				PlaformId = null
			};
			_enterPlatformId = args.PlaformId;
			if (_enterPlatformId == null)
				_currentPlatform = RewardsDataManager.Instance.CurrentPlatform;
			else {
				// InitParade reads _currentPlatform.Name right away, so the id must match an entry
				// in MyFloats.
				_currentPlatform = RewardsDataManager.Instance.MyFloats.Find((p) => p.Id == _enterPlatformId);
			}
			
			InitParade ();
			Application.AppMediaPlayer.StopParkAmbience ();
			Application.AppMediaPlayer.BackgroundMusicTurnVolumeOff ();
		
		}

		public override void OnNavigatedToCompleted() {
			base.OnNavigatedToCompleted ();
			// StartParade is handed to the deferred sound call as its callback, so the parade is
			// started from there rather than here.
			Application.AppMediaPlayer.DeferredSoundPlay("Rewards/Rewards_parade", 500, true,StartParade);
		}

		public override void OnNavigatedFrom() {
			// Removing the storyboard component ends the platform motion before sounds, fireworks
			// and textures are torn down.
			Destroy (_movingPlatfromStoryboard);
			StopAllFireworks ();
			ClearAllFireworks ();
			Application.AppMediaPlayer.StopAllSounds ();
			Application.AppMediaPlayer.StopAllSoundEffects ();
			Application.AppMediaPlayer.Finalize ();

			EntryPointBase.ResourcesLoader.Unload (_platformTexture);
			EntryPointBase.ResourcesLoader.Unload (_decorTexture);

			base.OnNavigatedFrom();
		}

		private void InitParade(){
			
			// Any texture from an earlier InitParade is unloaded before a new one replaces it in
			// the field.
			EntryPointBase.ResourcesLoader.Unload (_platformTexture);
			// For a platform named N this loads "Images/Rewards/Platforms/N/platform".
			_platformTexture = EntryPointBase.ResourcesLoader.Load<Texture2D> (@"Images/Rewards/Platforms/" + _currentPlatform.Name + "/platform");
			PlatformWidget.mainTexture = _platformTexture;
			DecorationsContainer.RemoveAllChild ();

			// The decoration atlas prefab and its texture share one path, "…/N/decorations/N
			// Atlas"; it is loaded here as a GameObject, and as a Texture2D at the next load.
			_atlas =  EntryPointBase.ResourcesLoader.Load<GameObject>(@"Images/Rewards/Platforms/" + _currentPlatform.Name + "/decorations/" + _currentPlatform.Name + " Atlas")
				.GetComponent<UIAtlas>();


			EntryPointBase.ResourcesLoader.Unload (_decorTexture);
			string textureFilePath = "Images/Rewards/Platforms/" + _currentPlatform.Name + "/decorations/" + _currentPlatform.Name + " Atlas";

			_decorTexture = EntryPointBase.ResourcesLoader.Load<Texture2D>(textureFilePath);

			// The atlas material gets its texture before any decoration sprite is built from the
			// atlas.
			_atlas.spriteMaterial.mainTexture = _decorTexture;

			foreach (var decor in _currentPlatform.AttachedDecorations) {
				NewAttachedDecorationObject (decor, _atlas, DecorationsContainer);
			}
			// With a centred pivot, placing the centre half a width left of the edge puts the
			// platform's right edge on the left screen border; an edge of -8 and a width of 4 give
			// x = -10.
			PlatformWidget.transform.position = 
				new Vector3(LeftBorderPosition - PlatformWorldWidth * 0.5f, PlatformWidget.transform.position.y);
	}	


		private void StartParade(){
			Application.AppMediaPlayer.PlaySoundEffect ("Rewards/parade_music", false, true, 0.6f);

			// From repeats the parked position; To is the right edge minus half a width, so with
			// edge 8 and width 4 the platform ends centred at 6, spanning 4 to 8 and fully
			// visible.
			var anim = new DoubleAnimation() {
				From = LeftBorderPosition - PlatformWorldWidth * 0.5f,
				To = -LeftBorderPosition - PlatformWorldWidth * 0.5f,
				Duration = TimeSpan.FromSeconds(17)
			};
			// Each tick moves only x and keeps the current y.
			anim.Tick += (value) => {
				PlatformWidget.transform.position = 
					new Vector3((float)value, PlatformWidget.transform.position.y);
			};
			
			_movingPlatfromStoryboard = gameObject.AddComponent<Storyboard>();
			_movingPlatfromStoryboard.Children.Add(anim);
			// When the 17-second slide finishes, the kids stop marching and the fireworks begin.
			_movingPlatfromStoryboard.Completed += (sender, args) => 
			{
				StartCoroutine(StopKids());
				ShowFireworks ();
			};
			_movingPlatfromStoryboard.Begin ();


			PlatformWidget.gameObject.SetActive (true); 

			// The animator parameter "GoToMarch" is set true here and cleared in StopKids.
			KidsAnimator.SetBool ("GoToMarch", true);
		}

		/// <summary>
		/// The flag is cleared at once; the single yield only lets the coroutine end on the next
		/// frame.
		/// </summary>
		private IEnumerator StopKids() {
			KidsAnimator.SetBool ("GoToMarch", false);
			yield return null;
		}

		private void ShowFireworks() {	
			StartCoroutine (ShowFireworksWithDelay());		
		}

		private IEnumerator ShowFireworksWithDelay() {
			yield return new WaitForSeconds (1f);
			Debug.Log ("ShowFirewords");
			// Next's upper bound is exclusive, so any index of Fireworks can be picked; the array
			// must not be empty.
			Fireworks [new System.Random ().Next (0, Fireworks.Length)].enableEmission = true;
			// Timeline after Completed: 1 s of waiting, 11 s of emission, then 3 s more before the
			// particles are wiped, about 15 s in all.
			yield return new WaitForSeconds (11);
			StopAllFireworks ();
			yield return new WaitForSeconds (3);
			ClearAllFireworks ();
		}

		private void NewAttachedDecorationObject(DecorationModel decoration, UIAtlas atlas, GameObject parent){			
			var newDecoration = NGUITools.AddSprite (parent, atlas, decoration.Id);
			newDecoration.name = @"decoration" + decoration.Id;
			newDecoration.depth = decoration.Depth;
			newDecoration.transform.localPosition = decoration.Position;
			newDecoration.MakePixelPerfect ();

			// Pixel-perfect sizes are divided by the graphic coefficient and truncated; 201 px
			// with a coefficient of 2 becomes 100.
			newDecoration.width = (int)(newDecoration.width / GraphicCoefficient.GetCoefficient ());
			newDecoration.height = (int)(newDecoration.height / GraphicCoefficient.GetCoefficient ());
		}

		public void ClearAllFireworks() {
			foreach (var fire in Fireworks) {
				// Clear(true) also clears the particles of child systems.
				fire.Clear (true);
			}		
		}

		private void StopAllFireworks() {
			foreach (var fire in Fireworks)
				fire.enableEmission = false;
		}
	}

	/// <summary>
	/// Navigation argument for the parade page; a null PlaformId selects the current platform.
	/// </summary>
	public class ParadeEnterArgs {
		public string PlaformId { get; set; }
	}
}
