/*
 * Drives the helper components through the EngineLoop test harness and checks their state after a
 * set number of frames, at the default step of 1/60 s. The save-file tests write or delete
 * Boards.SavePath, call Boards.Reload, and then read SerializationHelper.PlayerModel to see what
 * was loaded. Each pool test builds a template under an inactive root and hands it to a pool with
 * a fixed InstanceCount. It then runs Initialize, either directly or as a coroutine stepped once,
 * and reads which of the pool's children are active. Tests that change EngineLoop.FrameStep put
 * 1/60 back in a finally block so that later tests run at the default step.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Scripts.Helper;
using GameModel;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class HelperTests
	{
		/// <summary>
		/// A save file that cannot be read yields a fresh player, with GameIdCycle 0 and as many
		/// Boosters entries as BoosterTools.All has. The first NewGame from that cycle gets GameId
		/// 1, and that id survives the save and reload along with the 77 coins.
		/// </summary>
		[Fact]
		public void SerializationHelperLoadsSavesAndClones()
		{
			File.WriteAllText(Boards.SavePath, "not a save");
			Boards.Reload();
			var player = SerializationHelper.PlayerModel;
			Assert.Equal(0, player.GameIdCycle);
			Assert.Equal(BoosterTools.All.Length, player.Boosters.Count);

			player.Coins = 77;
			player.CurrentGame = player.NewGame("a", 5, 0);
			SerializationHelper.SaveGame();
			Boards.Reload();
			Assert.Equal(77, SerializationHelper.PlayerModel.Coins);
			Assert.Equal(1, SerializationHelper.PlayerModel.CurrentGame.GameId);

			// Clone must copy deeply: the field dumps are equal, yet writing to the clone's
			// CollectedItems leaves the original's dictionary empty. Here `player` still refers to
			// the instance from before the reload.
			var clone = SerializationHelper.Clone(player);
			Assert.Equal(ModelTests.Dump(player), ModelTests.Dump(clone));
			clone.CurrentGame.CollectedItems[CellType.Red] = 4;
			Assert.Empty(player.CurrentGame.CollectedItems);

			// With no save file at all, reloading falls back to a new player with zero coins.
			File.Delete(Boards.SavePath);
			Boards.Reload();
			Assert.Equal(0, SerializationHelper.PlayerModel.Coins);
		}

		/// <summary>
		/// Rate has to do two things: open the store page and persist the vote flags. The reload
		/// shows that CastedVote and DisabledVote reached the save file, not only the in-memory
		/// model.
		/// </summary>
		[Fact]
		public void RateMarksTheVoteSavesAndOpensTheStore()
		{
			File.Delete(Boards.SavePath);
			Boards.Reload();
			RateHelper.Rate(SerializationHelper.PlayerModel);
			Assert.StartsWith("market://details?id=", Application.OpenedUrls.Last());
			Boards.Reload();
			Assert.True(SerializationHelper.PlayerModel.CastedVote);
			Assert.True(SerializationHelper.PlayerModel.DisabledVote);
		}

		/// <summary>
		/// The template sits under a deactivated root, so it is inactive in the hierarchy while its
		/// own activeSelf stays true. Being a separate root, it is never counted by Shown.
		/// </summary>
		private static GameObject Prefab(string name)
		{
			var prefabs = new GameObject("Prefabs");
			prefabs.SetActive(false);
			var prefab = new GameObject(name);
			prefab.transform.parent = prefabs.transform;
			return prefab;
		}

		/// <summary>
		/// Pooled instances are read as the direct children of the pool's transform, and only those
		/// with activeSelf set count as shown.
		/// </summary>
		private static List<GameObject> Shown(Component pool)
		{
			return Enumerable.Range(0, pool.transform.childCount).Select(i => pool.transform.GetChild(i).gameObject)
				.Where(go => go.activeSelf).ToList();
		}

		/// <summary>
		/// With two instances, the third ShowScore finds none free and shows nothing, so only "+10"
		/// and "+20" appear; they are sorted because child order is not asserted. At 45 frames
		/// (0.75 s) a label is still scaled above half, and by 95 frames (about 1.58 s) every label
		/// has been returned. HideAll returns a label at once, without waiting for its tween.
		/// </summary>
		[Fact]
		public void LabelPoolShowsLabelsUntilTheTweenEnds()
		{
			EngineLoop.Reset();
			var label = Prefab("Label");
			label.AddComponent<tk2dTextMesh>();
			var pool = new GameObject("Labels").AddComponent<LabelPool>();
			pool.LabelObject = label;
			pool.InstanceCount = 2;
			pool.Initialize();
			var anchor = new GameObject("Anchor");

			pool.ShowScore(anchor, Vector3.zero, 10);
			pool.ShowScore(anchor, Vector3.zero, 20);
			pool.ShowScore(anchor, Vector3.zero, 30);
			Assert.Equal(new[] {"+10", "+20"}, Shown(pool).Select(go => go.GetComponent<tk2dTextMesh>().text).OrderBy(t => t));
			EngineLoop.Run(45);
			Assert.True(Shown(pool)[0].transform.localScale.x > 0.5f);
			EngineLoop.Run(50);
			Assert.Empty(Shown(pool));

			pool.ShowScore(anchor, Vector3.zero, 40);
			pool.HideAll();
			Assert.Empty(Shown(pool));
		}

		/// <summary>
		/// ShowScore uses the "Coins" sprite while Show uses the sprite it is given, so sorting by
		/// sprite name puts the Arrow label first. The Arrow label moves from x 0 toward 10: after
		/// 30 frames (0.5 s) it is between them. By 65 frames it is gone while the score label
		/// remains, and by 95 frames both are hidden.
		/// </summary>
		[Fact]
		public void SpriteLabelPoolShowsLabelsUntilTheTweenEnds()
		{
			EngineLoop.Reset();
			var label = Prefab("SpriteLabel");
			label.AddComponent<TweenScale>().enabled = false;
			label.AddComponent<TweenPosition>().enabled = false;
			label.AddComponent<tk2dTextMesh>();
			label.AddComponent<tk2dSprite>();
			var pool = new GameObject("SpriteLabels").AddComponent<SpriteLabelPool>();
			pool.SpriteLabelObject = label;
			pool.InstanceCount = 2;
			pool.Initialize();
			var anchor = new GameObject("Anchor");

			pool.ShowScore(anchor, Vector3.zero, 5);
			pool.Show(anchor, "go", "Arrow", Vector3.zero, new Vector3(10, 0, 0), 1, 1, TextAnchor.MiddleCenter);
			var shown = Shown(pool).OrderBy(go => go.GetComponent<tk2dSprite>().SpriteName).ToList();
			Assert.Equal(new[] {"Arrow", "Coins"}, shown.Select(go => go.GetComponent<tk2dSprite>().SpriteName));
			EngineLoop.Run(30);
			Assert.True(shown[0].transform.localPosition.x > 0 && shown[0].transform.localPosition.x < 10);
			EngineLoop.Run(35);
			Assert.Equal(new[] {shown[1]}, Shown(pool));
			EngineLoop.Run(30);
			Assert.Empty(Shown(pool));

			pool.ShowScore(anchor, Vector3.zero, 5);
			pool.HideAll();
			Assert.Empty(Shown(pool));
		}

		/// <summary>
		/// Initialize is a coroutine, and IsReady only becomes true after one frame has run. With
		/// one instance, the second call finds it busy and is dropped, so the sprite keeps "Coin".
		/// The 0.5 s delay keeps it hidden at 25 frames (about 0.42 s). At 60 frames (1.0 s) it is
		/// visible partway to x 6, and at 120 frames (2.0 s) it is hidden again.
		/// </summary>
		[Fact]
		public void MovingSpritePoolMovesASpriteAfterItsDelayAndHidesIt()
		{
			EngineLoop.Reset();
			var sprite = Prefab("Sprite");
			sprite.AddComponent<tk2dSprite>();
			var pool = new GameObject("MovingSprites").AddComponent<MovingSpritePool>();
			pool.Sprite = sprite;
			pool.InstanceCount = 1;
			pool.StartCoroutine(pool.Initialize());
			EngineLoop.Step();
			Assert.True(pool.IsReady);
			var anchor = new GameObject("Anchor");

			pool.SafeActivateMovement(anchor, "Coin", Vector3.zero, new Vector3(6, 0, 0), 0.5f, 1);
			pool.SafeActivateMovement(anchor, "Other", Vector3.zero, Vector3.zero, 0, 1);
			var moving = pool.transform.GetChild(0).gameObject;
			Assert.Equal("Coin", moving.GetComponent<tk2dSprite>().SpriteName);
			EngineLoop.Run(25);
			Assert.False(moving.activeSelf);
			EngineLoop.Run(35);
			Assert.True(moving.activeSelf);
			Assert.True(moving.transform.localPosition.x > 0 && moving.transform.localPosition.x < 6);
			EngineLoop.Run(60);
			Assert.False(moving.activeSelf);
		}

		/// <summary>
		/// The lone instance takes the first call's colour and local position; the second call,
		/// made while it plays, changes neither. With Duration 0.5, 31 frames (about 0.517 s) is
		/// just past the end, so the instance is stopped and inactive, and the next SafeActivate
		/// can take it again.
		/// </summary>
		[Fact]
		public void ParticleSystemPoolPlaysAndReturnsAnInstance()
		{
			EngineLoop.Reset();
			var effect = Prefab("Effect");
			var controller = effect.AddComponent<ParticleSystemController>();
			controller.Systems = new[] {effect.AddComponent<ParticleSystem>()};
			controller.Duration = 0.5f;
			var pool = new GameObject("Effects").AddComponent<ParticleSystemPool>();
			pool.Effect = effect;
			pool.InstanceCount = 1;
			pool.StartCoroutine(pool.Initialize());
			EngineLoop.Step();
			var anchor = new GameObject("Anchor");

			pool.SafeActivate(anchor, new Vector3(1, 2, 0), Color.red);
			pool.SafeActivate(anchor, Vector3.zero);
			var instance = pool.transform.GetChild(0).GetComponent<ParticleSystem>();
			Assert.True(instance.gameObject.activeSelf && instance.isPlaying);
			Assert.Equal(Color.red, instance.startColor);
			Assert.Equal(new Vector3(1, 2, 0), instance.transform.localPosition);
			EngineLoop.Run(31);
			Assert.False(instance.gameObject.activeSelf || instance.isPlaying);

			pool.SafeActivate(anchor, Vector3.zero);
			Assert.True(instance.gameObject.activeSelf);
		}

		/// <summary>
		/// Three frames at 10 fps make a clip of 0.3 s. After 8 frames (about 0.133 s) the second
		/// frame "b" shows, and after 20 frames (about 0.333 s) the clip has ended and the instance
		/// is hidden.
		/// </summary>
		[Fact]
		public void AnimatedSpritePoolPlaysAndReturnsAnInstance()
		{
			EngineLoop.Reset();
			var sprite = Prefab("Animated");
			sprite.AddComponent<tk2dSprite>();
			sprite.AddComponent<tk2dSpriteAnimator>().DefaultClip = new tk2dSpriteAnimationClip {frames = new[] {"a", "b", "c"}, fps = 10};
			var pool = new GameObject("Animations").AddComponent<AnimatedSpritePool>();
			pool.Sprite = sprite;
			pool.InstanceCount = 1;
			pool.StartCoroutine(pool.Initialize());
			EngineLoop.Step();
			var anchor = new GameObject("Anchor");

			pool.SafeActivate(anchor, Vector3.zero, Color.red);
			pool.SafeActivate(anchor, Vector3.zero);
			var instance = pool.transform.GetChild(0).GetComponent<tk2dSprite>();
			Assert.Equal("a", instance.SpriteName);
			Assert.Equal(Color.red, instance.color);
			EngineLoop.Run(8);
			Assert.Equal("b", instance.SpriteName);
			EngineLoop.Run(12);
			Assert.False(instance.gameObject.activeSelf);
		}

		/// <summary>
		/// Sets the touch list, points the mouse at the first touch, and runs one frame so that the
		/// camera input sees the new phase. At least one touch must be passed.
		/// </summary>
		private static void Touches(params Touch[] touches)
		{
			Input.SetTouches(touches);
			Input.mousePosition = touches[0].position;
			EngineLoop.Step();
		}

		private static Touch Finger(TouchPhase phase, float x, float y)
		{
			return new Touch {phase = phase, position = new Vector2(x, y)};
		}

		/// <summary>
		/// Bounds are ±20 on both axes and zoom is held between 0.5 and 1.5. The one Step before
		/// any touch lets the components start before input arrives. The camera moves opposite to
		/// the finger.
		/// </summary>
		[Fact]
		public void MapCameraPansAndZoomsInsideItsBounds()
		{
			EngineLoop.Reset();
			Screen.width = 480;
			Screen.height = 800;
			var go = new GameObject("MapCamera");
			go.transform.position = new Vector3(0, 0, -10);
			var camera = go.AddComponent<Camera>();
			camera.orthographicSize = 5;
			var zoom = go.AddComponent<tk2dCamera>();
			var input = go.AddComponent<CameraDrivenInput>();
			input.Left = -20;
			input.Right = 20;
			input.Top = 20;
			input.Bottom = -20;
			input.MinZoom = 0.5f;
			input.MaxZoom = 1.5f;
			EngineLoop.Step();

			// 100 pixels of 800 are an eighth of the view's 10 units.
			Touches(Finger(TouchPhase.Began, 240, 400));
			Touches(Finger(TouchPhase.Moved, 140, 400));
			Assert.Equal(1.25f, camera.transform.position.x, 3);
			Assert.True(input.CheckMovement());
			// The view is 6 units wide, so its middle stops 3 units inside the right bound.
			Touches(Finger(TouchPhase.Moved, -1760, 400));
			// The drag from 240 to -1760 is 2000 px, or 25 units, so without the clamp the middle
			// would reach x 25.
			Assert.Equal(17f, camera.transform.position.x, 3);
			Touches(Finger(TouchPhase.Ended, -1760, 400));

			// A second finger begins 50 px from the first, and spreading them to 100 px zooms to
			// 1.25. Spreading to 400 px would go further, but ZoomFactor stops at MaxZoom 1.5.
			Touches(Finger(TouchPhase.Began, 240, 400));
			Touches(Finger(TouchPhase.Stationary, 240, 400), Finger(TouchPhase.Began, 240, 450));
			Touches(Finger(TouchPhase.Stationary, 240, 400), Finger(TouchPhase.Moved, 240, 500));
			Assert.Equal(1.25f, zoom.ZoomFactor, 3);
			Touches(Finger(TouchPhase.Stationary, 240, 400), Finger(TouchPhase.Moved, 240, 800));
			Assert.Equal(1.5f, zoom.ZoomFactor, 3);
			// The zoom is applied by dividing the orthographic size: 5 / 1.5 ≈ 3.333.
			Assert.Equal(5 / 1.5f, camera.orthographicSize, 3);
		}

		/// <summary>
		/// At 0.1 s per frame nothing is called in the first 4.5 s. By 5.5 s the ad code has been
		/// initialised and a banner created, in that order. By 655 frames (65.5 s) exactly one more
		/// createBanner has followed, with no second initialize. A fresh save is loaded and the
		/// recorded Java calls are cleared first, so the counts start at zero.
		/// </summary>
		[Fact]
		public void AdBannerStartsAndRefreshesEveryMinute()
		{
			EngineLoop.Reset();
			File.Delete(Boards.SavePath);
			Boards.Reload();
			AndroidJavaClass.Calls.Clear();
			new GameObject("AdMob").AddComponent<AdMobBanner>();
			EngineLoop.FrameStep = 0.1f;
			try
			{
				EngineLoop.Run(45);
				Assert.Empty(AndroidJavaClass.Calls);
				EngineLoop.Run(10);
				Assert.Equal(2, AndroidJavaClass.Calls.Count);
				Assert.EndsWith(".initialize(YOUR_ADMOB_AD_UNIT_ID)", AndroidJavaClass.Calls[0]);
				Assert.EndsWith(".createBanner(null)", AndroidJavaClass.Calls[1]);
				EngineLoop.Run(600);
				Assert.Equal(3, AndroidJavaClass.Calls.Count);
				Assert.EndsWith(".createBanner(null)", AndroidJavaClass.Calls[2]);
			}
			finally
			{
				EngineLoop.FrameStep = 1f / 60;
			}
		}
	}
}
