/*
 * Stands in for the engine's scene: Build creates in code the camera, inactive prefabs, level
 * view, level map and MainModel with its pools and item setup, and MainModel opens the chosen
 * level when the engine loop starts it. Swap and Drag then play moves by sending press and drag
 * messages to the item's object while stepping the loop. RunUntilStill steps frames until
 * MatchingController reports a still board or the level ends. PrintBoard renders the grid model
 * and the current game as text, so every call after Build needs MainModel.Context to be set.
 */
using System.Text;
using Assets.Scripts.Helper;
using Assets.Scripts.Model;
using Assets.Scripts.Runtime;
using GameModel;
using UnityEngine;

namespace Example
{
	/// <summary>
	/// Does the engine's part: builds in code the scene that the scripts expect (engine scenes are
	/// not written), and plays swaps on it as a finger does.
	/// </summary>
	public class GameScene
	{
		/// <summary>
		/// Upper bound on frames in RunUntilStill, so it returns even if the board never settles.
		/// </summary>
		public const int MaxFrames = 60 * 120;

		public MainModel MainModel;
		public Camera Camera;

		/// <summary>
		/// The six item colours the item setup offers, one prefab entry per colour.
		/// </summary>
		private static readonly CellType[] Colours =
			{CellType.Red, CellType.Orange, CellType.Yellow, CellType.Green, CellType.Blue, CellType.Purple};

		private static GameObject Child(GameObject parent, string name)
		{
			var go = new GameObject(name);
			go.transform.parent = parent.transform;
			return go;
		}

		private static AudioClip Sound(string name)
		{
			return new AudioClip {name = name};
		}

		private static GameStyleItem Item(CellType cellType, EffectType effectType, string sprite, Color color)
		{
			return new GameStyleItem {GameStyle = GameStyle.Fruits, CellType = cellType, EffectType = effectType, Sprite = sprite, Color = color};
		}

		/// <summary>
		/// A new scene on an empty engine, set to open the level at levelIndex when it starts.
		/// </summary>
		public static GameScene Build(int levelIndex)
		{
			// Starts from an empty engine loop, so Build can be called again for a new scene.
			EngineLoop.Reset();
			var scene = new GameScene();

			var cameraObject = new GameObject("Camera");
			cameraObject.transform.position = new Vector3(0, 0, -10);
			scene.Camera = cameraObject.AddComponent<Camera>();
			scene.Camera.orthographicSize = 20;
			// Set before any press or drag event, since UICamera's camera and touch must be in
			// place before an event is sent.
			UICamera.currentCamera = scene.Camera;

			// Prefabs sit under an inactive root, out of the player loop.
			var prefabs = new GameObject("Prefabs");
			prefabs.SetActive(false);

			// Item prefab: the controller's sprite, renderer, collider and two highlight sprites
			// are wired as components of one object.
			var item = Child(prefabs, "Item");
			var itemController = item.AddComponent<ItemController>();
			itemController.Sprite = item.AddComponent<tk2dSprite>();
			itemController.SpriteRenderer = item.AddComponent<MeshRenderer>();
			item.AddComponent<Collider>();
			itemController.HorizontalEffectHighlight = Child(item, "HorizontalHighlight").AddComponent<tk2dSprite>();
			itemController.VerticalEffectHighlight = Child(item, "VerticalHighlight").AddComponent<tk2dSprite>();

			var block = Child(prefabs, "Block");
			var blockItem = block.AddComponent<BlockItem>();
			blockItem.SpriteFront = Child(block, "Front").AddComponent<tk2dSprite>();
			blockItem.SpriteBack = Child(block, "Back").AddComponent<tk2dSprite>();

			var label = Child(prefabs, "Label");
			label.AddComponent<tk2dTextMesh>();

			var spriteLabel = Child(prefabs, "SpriteLabel");
			spriteLabel.AddComponent<TweenScale>().enabled = false;
			spriteLabel.AddComponent<TweenPosition>().enabled = false;
			Child(spriteLabel, "Text").AddComponent<tk2dTextMesh>();
			Child(spriteLabel, "Sprite").AddComponent<tk2dSprite>();

			var effect = Child(prefabs, "DestroyEffect");
			var effectController = effect.AddComponent<ParticleSystemController>();
			effectController.Systems = new[] {effect.AddComponent<ParticleSystem>()};
			effectController.PlaybackSpeed = 1;
			effectController.Duration = 0.5f;

			var movingSprite = Child(prefabs, "MovingSprite");
			movingSprite.AddComponent<tk2dSprite>();

			var level = new GameObject("Level");
			var levelModel = level.AddComponent<LevelModel>();
			levelModel.ItemPrefab = item;
			levelModel.BlockPrefab = block;
			levelModel.PlayFieldRoot = Child(level, "PlayField");
			levelModel.LabelSwapLimit = Child(level, "SwapLimit").AddComponent<UILabel>();
			levelModel.ButtonPause = Child(level, "Pause");
			levelModel.ProgressBarRoot = Child(level, "Progress");
			levelModel.ProgressBarBackground = Child(levelModel.ProgressBarRoot, "Background");
			levelModel.LabelScore = Child(levelModel.ProgressBarRoot, "Score").AddComponent<UILabel>();
			levelModel.LevelProgress = Child(levelModel.ProgressBarRoot, "LevelProgress").AddComponent<UISprite>();
			levelModel.TimeProgress = Child(levelModel.ProgressBarRoot, "TimeProgress").AddComponent<UISprite>();
			levelModel.LabelTime = Child(level, "Time").AddComponent<UILabel>();
			levelModel.SpriteFirstResource = Child(level, "FirstResource").AddComponent<tk2dSprite>();
			levelModel.TextFirstResource = Child(level, "FirstResourceText").AddComponent<tk2dTextMesh>();
			levelModel.SpriteSecondResource = Child(level, "SecondResource").AddComponent<tk2dSprite>();
			levelModel.TextSecondResource = Child(level, "SecondResourceText").AddComponent<tk2dTextMesh>();
			levelModel.SpriteHint = Child(level, "Hint");
			levelModel.SpriteSelection = Child(level, "Selection");
			// A single Fruits style whose sound fields MatchingController reads;
			// NGUITools.PlaySound ignores null clips, so naming every clip makes each effect show
			// up in PlayedSounds.
			levelModel.GameStyles = new[]
			{
				new GameStyleSpecific
				{
					GameStyle = GameStyle.Fruits, MoveForward = Sound("move"), MoveBack = Sound("move back"),
					ItemFall = Sound("fall"), ItemWipeSounds = new[] {Sound("wipe")},
					VerticalEffectSound = Sound("vertical"), HorizontalEffectSound = Sound("horizontal"),
					HyperEffectSound = Sound("hyper")
				}
			};

			var map = new GameObject("Map").AddComponent<MapLevelModel>();
			// Content[levelIndex] is what MainModel.Start opens, restoring the saved game when the
			// player's saved games already hold the level's Id.
			map.Content = new[]
			{
				new MapLevelDescriptor(GameStyle.Fruits, "fruits-1", 10, 0, CellType.None, 0, CellType.None, 0, "Level 1"),
				new MapLevelDescriptor(GameStyle.Fruits, "fruits-2", 15, 0, CellType.Red, 12, CellType.None, 0, "Level 2")
				{
					BlockedCells = new byte[] {0, 0, 0, 0, 0, 0, 0x81, 0x81}
				}
			};

			var main = new GameObject("MainModel");
			scene.MainModel = main.AddComponent<MainModel>();
			scene.MainModel.LevelModel = levelModel;
			scene.MainModel.MapLevelModel = map;
			scene.MainModel.InitialState = InitialState.GameLevel;
			scene.MainModel.InitialLevel = levelIndex;

			scene.MainModel.Labels = Child(main, "Labels").AddComponent<LabelPool>();
			scene.MainModel.Labels.LabelObject = label;
			scene.MainModel.Labels.InstanceCount = 30;
			scene.MainModel.SpriteLabels = Child(main, "SpriteLabels").AddComponent<SpriteLabelPool>();
			scene.MainModel.SpriteLabels.SpriteLabelObject = spriteLabel;
			scene.MainModel.SpriteLabels.InstanceCount = 10;
			var effectPool = Child(main, "DestroyEffects").AddComponent<ParticleSystemPool>();
			effectPool.GameStyle = GameStyle.Fruits;
			effectPool.Effect = effect;
			effectPool.InstanceCount = 64;
			// GetDestroyEffectPool picks a pool by GameStyle, so this pool's Fruits style must
			// match the level's style.
			scene.MainModel.DestroyEffectPools = new[] {effectPool};
			scene.MainModel.MovingSpritePool = Child(main, "MovingSprites").AddComponent<MovingSpritePool>();
			scene.MainModel.MovingSpritePool.Sprite = movingSprite;
			scene.MainModel.MovingSpritePool.InstanceCount = 10;

			// One entry per colour, each tinted with CellTypeTools.GetColor, plus a single block
			// entry and one entry for each of three effect types.
			var setup = scene.MainModel.ItemSetup = Child(main, "ItemSetup").AddComponent<ItemSetup>();
			setup.Items = new GameStyleItem[Colours.Length];
			for (int i = 0; i < Colours.Length; i++)
				setup.Items[i] = Item(Colours[i], EffectType.None, "fruit " + Colours[i], CellTypeTools.GetColor(Colours[i]));
			setup.Blocks = new[] {Item(CellType.None, EffectType.None, "crate", Color.white)};
			setup.Effects = new[]
			{
				Item(CellType.None, EffectType.Vertical, "vertical", Color.white),
				Item(CellType.None, EffectType.Horizontal, "horizontal", Color.white),
				Item(CellType.None, EffectType.HyperColor, "hyper", Color.white)
			};

			// Program prints AndroidJavaClass.Calls at the end under the heading of ad plugin
			// calls.
			new GameObject("AdMob").AddComponent<AdMobBanner>();
			var fps = new GameObject("Fps");
			fps.AddComponent<FpsCounter>().Label = fps.AddComponent<UILabel>();
			fps.GetComponent<FpsCounter>().Frequency = 1;
			var uiRoot = new GameObject("UIRoot");
			uiRoot.AddComponent<UIRoot>();
			uiRoot.AddComponent<AdjustHeight>().TargetWidth = 480;
			return scene;
		}

		public PlayGameContext Context
		{
			get { return MainModel.Context; }
		}

		/// <summary>
		/// Runs frames until the board is still or the level has ended.
		/// </summary>
		public void RunUntilStill()
		{
			for (int i = 0; i < MaxFrames; i++)
			{
				EngineLoop.Step();
				// && binds before ||, so once the level has ended (Context null, LevelWon set)
				// this returns without reading MatchingController.
				if (MainModel.LevelWon != null || Context != null && Context.MatchingController.IsStill)
					return;
			}
		}

		public ItemController FindItem(int x, int y)
		{
			// Inactive children are skipped, so only the item that is live at the cell can match;
			// null when none is, and Drag then fails on it, so callers check first, as Program
			// does.
			var root = Context.LevelModel.PlayFieldRoot.transform;
			for (int i = 0; i < root.childCount; i++)
			{
				var item = root.GetChild(i).GetComponent<ItemController>();
				if (item && item.gameObject.activeSelf && item.X == x && item.Y == y)
					return item;
			}
			return null;
		}

		/// <summary>
		/// Swaps as a finger does and runs frames until the board is still.
		/// </summary>
		public void Swap(int x, int y, int dx, int dy)
		{
			Drag(x, y, dx, dy);
			RunUntilStill();
		}

		/// <summary>
		/// Presses the item at (x, y), drags it one cell by (dx, dy) in grid steps (dy 1 is a row
		/// down) and releases it.
		/// </summary>
		public void Drag(int x, int y, int dx, int dy)
		{
			var item = FindItem(x, y);
			var from = (Vector2)Camera.WorldToScreenPoint(item.transform.position);
			// The screen offset between cells (0,0) and (1,1) is one cell's size, signed by screen
			// direction, so a grid dy of 1 turns into the right screen direction without a
			// separate flip.
			var cell = (Vector2)Camera.WorldToScreenPoint(GridModel.GetPosition(1, 1)) - (Vector2)Camera.WorldToScreenPoint(GridModel.GetPosition(0, 0));
			// Four quarter-cell steps; for example dx 1 and a cell 40 pixels wide give steps of
			// 10, and the touch ends at from plus 40.
			var step = new Vector2(dx * cell.x, dy * cell.y) / 4;
			UICamera.currentTouch.pos = from;
			item.gameObject.SendMessage("OnPress", true);
			for (int i = 1; i <= 4; i++)
			{
				UICamera.currentTouch.pos = from + step * i;
				item.gameObject.SendMessage("OnDrag", step);
				// One frame per drag step, so the item's controller sees the drag spread over
				// several updates.
				EngineLoop.Step();
			}
			// Releasing the press ends the gesture; RunUntilStill in Swap then lets the board
			// resolve.
			item.gameObject.SendMessage("OnPress", false);
		}

		private static readonly string Letters = ".ROYGCBPW";

		/// <summary>
		/// The board a row a line: a letter a colour, then a mark for a special (- | + *), and # for
		/// a block.
		/// </summary>
		public string PrintBoard()
		{
			// Each cell prints as three characters (block mark, letter, effect mark), which lines
			// up under the three-character column headings.
			var text = new StringBuilder("   0  1  2  3  4  5  6  7\n");
			var grid = Context.GridModel;
			for (int y = 0; y < grid.Height; y++)
			{
				text.Append(y).Append(' ');
				for (int x = 0; x < grid.Width; x++)
				{
					var cell = grid[y, x];
					text.Append(cell.IsBlocked ? '#' : ' ');
					// Dividing the enum value by ten and taking it modulo the letter count always
					// gives an index inside Letters.
					text.Append(Letters[(int)cell.CellType / 10 % Letters.Length]);
					text.Append(cell.EffectType == EffectType.Horizontal ? '-' : cell.EffectType == EffectType.Vertical ? '|'
						: cell.EffectType == EffectType.BothLines ? '+' : cell.EffectType == EffectType.HyperColor ? '*' : ' ');
				}
				text.Append('\n');
			}
			var game = MainModel.Player.CurrentGame;
			text.AppendFormat("moves left: {0}  score: {1}  goals:", game.SwapLimit, game.Score);
			// StartGame seeds CollectedItems with a zero for each goal type, so levels without
			// goals print nothing here.
			foreach (var goal in game.CollectedItems)
				text.AppendFormat(" {0} {1}", goal.Key, goal.Value);
			return text.ToString();
		}
	}
}
