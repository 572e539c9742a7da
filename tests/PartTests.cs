/*
 * Tests small parts run frame by frame through EngineLoop: the FPS counter and screen-height
 * adjuster, the real-time UI clock, sprite animation and fades. It also tests the pure number,
 * lookup, level and match-count helpers. Tests that change FrameStep restore it in a finally block
 * so that the following tests get the default step.
 */
using System;
using System.Linq;
using Assets.Scripts.Helper;
using Assets.Scripts.Model;
using GameModel;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class PartTests
	{
		/// <summary>
		/// The counter's label stays null after 30 frames. After 45 frames it shows frames per real
		/// second, 20, not frames per game second. TargetWidth 480 gives a manualHeight of 480 on
		/// the 1280 × 720 screen; on 720 × 1280 it is 480 × 1280 / 720 ≈ 853.3, stored as 853.
		/// </summary>
		[Fact]
		public void FpsCounterAndAdjustHeightFollowRealTimeAndTheScreen()
		{
			EngineLoop.Reset();
			EngineLoop.FrameStep = 0.05f;
			try
			{
				// As the example's scene joins them: a counter with its label, a UI root with its height.
				var fps = new GameObject("Fps");
				fps.AddComponent<FpsCounter>().Label = fps.AddComponent<UILabel>();
				fps.GetComponent<FpsCounter>().Frequency = 1;
				var uiRoot = new GameObject("UIRoot");
				var root = uiRoot.AddComponent<UIRoot>();
				uiRoot.AddComponent<AdjustHeight>().TargetWidth = 480;

				// At half speed the one-second window takes 40 frames and two seconds of real time.
				Time.timeScale = 0.5f;
				Screen.width = 1280;
				Screen.height = 720;
				EngineLoop.Run(30);
				Assert.Null(fps.GetComponent<UILabel>().text);
				Assert.Equal(480, root.manualHeight);
				Screen.width = 720;
				Screen.height = 1280;
				EngineLoop.Run(15);
				Assert.Equal("FPS: 20", fps.GetComponent<UILabel>().text);
				Assert.Equal(853, root.manualHeight);
			}
			finally
			{
				EngineLoop.FrameStep = 1f / 60;
			}
		}

		/// <summary>
		/// tk2dUITime.Init starts the UI clock. Its deltaTime stays 0.05 while the game runs at
		/// half speed, which shows that it follows real time.
		/// </summary>
		[Fact]
		public void UiAnimationsRunOnRealTimeAndFadesCross()
		{
			EngineLoop.Reset();
			EngineLoop.FrameStep = 0.05f;
			try
			{
				var animated = new GameObject("Animated").AddComponent<tk2dSprite>();
				var animator = animated.gameObject.AddComponent<tk2dUISpriteAnimator>();
				animator.DefaultClip = new tk2dSpriteAnimationClip {frames = new[] {"a", "b", "c", "d", "e"}, fps = 30};
				tk2dUITime.Init();
				Time.timeScale = 0.5f;
				EngineLoop.Step();
				tk2dUITime.Update();
				Assert.Equal(0.05f, tk2dUITime.deltaTime, 4);

				// Paused, the UI clock reads real time, so the clip moves on by 0.05 s at 30 frames a second.
				animator.Play();
				Time.timeScale = 0;
				EngineLoop.Step();
				Assert.Equal("b", animated.SpriteName);
				tk2dUITime.Update();
				Assert.Equal(0.05f, tk2dUITime.deltaTime, 4);
				EngineLoop.Run(2);
				tk2dUITime.Update();
				Assert.Equal(1f / 15, tk2dUITime.deltaTime, 4);
			}
			finally
			{
				EngineLoop.FrameStep = 1f / 60;
			}

			// FadeBetween activates the inactive source right away, starting it opaque and the
			// target transparent. After 60 frames (1 s) both alphas are near 0.5. By 95 frames
			// (about 1.58 s) the source is hidden and the target fully opaque.
			EngineLoop.Reset();
			var from = new GameObject("From").AddComponent<tk2dSprite>();
			var to = new GameObject("To").AddComponent<tk2dSprite>();
			from.gameObject.SetActive(false);
			to.StartCoroutine(AnimateSprite.FadeBetween(from, to, 0.5f, 1));
			Assert.True(from.gameObject.activeSelf);
			Assert.Equal((1f, 0f), (from.color.a, to.color.a));
			EngineLoop.Run(60);
			Assert.Equal(0.5f, from.color.a, 1);
			Assert.Equal(0.5f, to.color.a, 1);
			EngineLoop.Run(35);
			Assert.False(from.gameObject.activeSelf);
			Assert.Equal(1f, to.color.a);
		}

		/// <summary>
		/// GetTimeNumber writes whole minutes without wrapping at an hour, so 3725 s becomes 62:05.
		/// GetScoreNumber adds a plus sign, and GetSimpleNumber keeps a minus.
		/// </summary>
		[Fact]
		public void NumbersSetupLevelsAndCountsFollowTheirRules()
		{
			Assert.Equal("+25", StringPool.GetScoreNumber(25));
			Assert.Equal("02:05", StringPool.GetTimeNumber(125));
			Assert.Equal("62:05", StringPool.GetTimeNumber(3725));
			Assert.Equal("-7", StringPool.GetSimpleNumber(-7));

			Func<GameStyle, CellType, EffectType, string, GameStyleItem> item = (style, cell, effect, sprite) =>
				new GameStyleItem {GameStyle = style, CellType = cell, EffectType = effect, Sprite = sprite};
			var setup = new GameObject("ItemSetup").AddComponent<ItemSetup>();
			setup.Items = new[] {item(GameStyle.Bugs, CellType.Red, EffectType.None, "bug"), item(GameStyle.Fruits, CellType.Blue, EffectType.None, "blue"),
				item(GameStyle.Fruits, CellType.Red, EffectType.None, "apple"), item(GameStyle.Fruits, CellType.Red, EffectType.None, "cherry")};
			setup.Blocks = new[] {item(GameStyle.Bugs, CellType.None, EffectType.None, "web"), item(GameStyle.Fruits, CellType.None, EffectType.None, "crate"),
				item(GameStyle.Fruits, CellType.None, EffectType.None, "box")};
			setup.Effects = new[] {item(GameStyle.Fruits, CellType.None, EffectType.Vertical, "vertical"), item(GameStyle.Fruits, CellType.None, EffectType.HyperColor, "hyper"),
				item(GameStyle.Fruits, CellType.None, EffectType.HyperColor, "star")};
			// Each Find returns the first entry matching its style and its type or effect, so
			// apple wins over cherry, crate over box and hyper over star. Each returns null when
			// nothing matches.
			Assert.Equal("apple", setup.FindItem(GameStyle.Fruits, CellType.Red).Sprite);
			Assert.Equal("crate", setup.FindBlock(GameStyle.Fruits).Sprite);
			Assert.Equal("hyper", setup.FindEffect(GameStyle.Fruits, EffectType.HyperColor).Sprite);
			Assert.Null(setup.FindItem(GameStyle.Bugs, CellType.Blue));
			Assert.Null(setup.FindBlock(GameStyle.Vegetables));
			Assert.Null(setup.FindEffect(GameStyle.Fruits, EffectType.Horizontal));

			// HasBlockedCells is false for a null, empty or all-zero array and true once any byte
			// is non-zero. HasResources is true when either resource type is set, whether through
			// the property or the constructor.
			var level = new MapLevelDescriptor();
			Assert.False(level.HasBlockedCells());
			level.BlockedCells = new byte[0];
			Assert.False(level.HasBlockedCells());
			level.BlockedCells = new byte[] {0, 0, 0};
			Assert.False(level.HasBlockedCells());
			level.BlockedCells[2] = 4;
			Assert.True(level.HasBlockedCells());
			Assert.False(level.HasResources());
			level.SecondResourceType = CellType.Green;
			Assert.True(level.HasResources());
			level = new MapLevelDescriptor(GameStyle.Fruits, "1", 10, 0, CellType.Red, 5, CellType.None, 0, "one");
			Assert.True(level.HasResources());

			// Merging sums the counts, takes the lowest MinIndex and the highest MaxIndex, keeps
			// the left SwapIndex, and here yields ComboLevel 3. Traced: 2 + 1 = 3, min(3, 1) = 1,
			// max(4, 1) = 4, SwapIndex 4. A side with count zero leaves the other side's indices
			// as they were.
			var left = new CountItemsResult(2) {MinIndex = 3, MaxIndex = 4, SwapIndex = 4};
			var right = new CountItemsResult(1) {MinIndex = 1, MaxIndex = 1, SwapIndex = 1};
			var merged = new CountItemsResult(left, right);
			Assert.Equal((3, 1, 4, 4, 3), (merged.Count, merged.MinIndex, merged.MaxIndex, merged.SwapIndex, merged.ComboLevel));
			merged = new CountItemsResult(left, new CountItemsResult(0));
			Assert.Equal((2, 3, 4, 4), (merged.Count, merged.MinIndex, merged.MaxIndex, merged.SwapIndex));
			// When the right side HasSpecial, its indices 1, 1, 1 are taken whole and ComboLevel
			// is 1, though the count still sums to 6. Merging a count of 1 with a count of 2
			// throws.
			right.HasSpecial = true;
			merged = new CountItemsResult(new CountItemsResult(5), right);
			Assert.Equal((6, 1, 1, 1, 1), (merged.Count, merged.MinIndex, merged.MaxIndex, merged.SwapIndex, merged.ComboLevel));
			Assert.ThrowsAny<Exception>(() => new CountItemsResult(new CountItemsResult(1), new CountItemsResult(2)));
		}
	}
}
