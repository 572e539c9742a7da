/*
 * Sets up the state for one level's play session and keeps its HUD up to date. The constructor
 * gets shared pools and the localized moves format from MainModel.Instance. It looks up the effect
 * sprites and block item for the level's game style, creates 128 hidden item objects in ItemPool,
 * and fills ItemTypes, MapSprites and MapColors from that style's items. Only then does it build
 * GridModel, which is handed this context, and the matching and movement helpers over the
 * generated cells. Afterwards the Update methods redraw counters only when the value on screen
 * differs from Player.CurrentGame or force is set, and Quit hands the grid to the player before
 * tearing it down.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Helper;
using Assets.Scripts.Runtime;
using GameModel;
using UnityEngine;

namespace Assets.Scripts.Model
{
    public class PlayGameContext
    {
        public readonly PlayerModel Player;
        public readonly MapLevelDescriptor LevelDescriptor;
        public readonly int LevelSwapLimit;
        public readonly float LevelTimeLimit;
        public readonly LevelModel LevelModel;
        /// <summary>
        /// Holds the items created in the constructor, and each one's ItemController has its Pool
        /// set to this same stack.
        /// </summary>
        public readonly ArrayStack<ItemPair> ItemPool;
        /// <summary>
        /// Cell types of this game style's items, in the order itemSetup.Items lists them.
        /// </summary>
        public readonly List<CellType> ItemTypes;
        /// <summary>
        /// Keyed by cell type and filled with Add, so two items of one style with the same CellType
        /// would throw.
        /// </summary>
        public readonly Dictionary<CellType, string> MapSprites;
        public readonly Dictionary<CellType, Color> MapColors;
        public readonly GridModel GridModel;
        public readonly MatchingController MatchingController;
        public readonly MovementDetector MovementDetector;

        public readonly LabelPool Labels;
        public readonly SpriteLabelPool SpriteLabels;

        public readonly BaseParticleSystemPool DestroyEffectPool;
        public readonly MovingSpritePool MovingSpritePool;

        /// <summary>
        /// The last entry in LevelModel.GameStyles whose style matches, or the default if none
        /// matches.
        /// </summary>
        public readonly GameStyleSpecific GameStyleSpecific;
        public readonly string VerticalEffectSprite;
        public readonly string HorizontalEffectSprite;
        public readonly string HyperEffectSprite;
        public readonly Color HyperEffectColor;
        public readonly GameStyleItem BlockItem;

        /// <summary>
        /// The displayed fields cache what the HUD last showed. The swap and time caches start at
        /// -1, and the resource caches start at 0, so with nothing collected a non-forced resource
        /// update writes no text.
        /// </summary>
        private long displayedSwapLimit;
        private int displayedTimeLimit;
        /// <summary>
        /// Bar length used for fills: 264 when there is a swap limit, otherwise 364.
        /// </summary>
        private readonly float progressWidth;
        private int displayedFirstResource;
        private int displayedSecondResource;

        /// <summary>
        /// Passed to string.Format with the displayed swap count as its only argument.
        /// </summary>
        private String movesFormat;

        //tutorial related logic
        public TutorialType ActivateTutorial;

        public PlayGameContext(PlayerModel player, MapLevelDescriptor levelDescriptor, LevelModel levelModel)
        {
            Player = player;
            LevelDescriptor = levelDescriptor;
            LevelSwapLimit = levelDescriptor.SwapLimit;
            LevelTimeLimit = levelDescriptor.TimeLimit;
            LevelModel = levelModel;

            ItemPool = new ArrayStack<ItemPair>(128);
            ItemTypes = new List<CellType>();
            MapSprites = new Dictionary<CellType, string>();
            MapColors = new Dictionary<CellType, Color>();

            //get instances
            var globalController = MainModel.Instance;
            movesFormat = globalController.GetLocal("Moves Format");
            Labels = globalController.Labels;
            SpriteLabels = globalController.SpriteLabels;
            DestroyEffectPool = globalController.GetDestroyEffectPool(levelDescriptor.GameStyle);
            MovingSpritePool = globalController.GetMovingSpritePool();

            var itemSetup = globalController.GetItemSetup();
            VerticalEffectSprite = itemSetup.FindEffect(levelDescriptor.GameStyle, EffectType.Vertical).Sprite;
            HorizontalEffectSprite = itemSetup.FindEffect(levelDescriptor.GameStyle, EffectType.Horizontal).Sprite;
            HyperEffectSprite = itemSetup.FindEffect(levelDescriptor.GameStyle, EffectType.HyperColor).Sprite;
            HyperEffectColor = itemSetup.FindEffect(levelDescriptor.GameStyle, EffectType.HyperColor).Color;
            BlockItem = itemSetup.FindBlock(levelDescriptor.GameStyle);

            // There is no break, so if several entries match, the last one wins.
            for (int i = 0; i < LevelModel.GameStyles.Length; i++)
            {
                if (LevelModel.GameStyles[i].GameStyle == levelDescriptor.GameStyle)
                {
                    GameStyleSpecific = LevelModel.GameStyles[i];
                }
            }

            // Creates 128 inactive items under PlayFieldRoot, matching ItemPool's initial
            // capacity.
            for (var i = 0; i < 128; i++)
            {
                var go = (GameObject)GameObject.Instantiate(levelModel.ItemPrefab);
                go.transform.parent = levelModel.PlayFieldRoot.transform;
                go.SetActive(false);

                go.hideFlags = HideFlags.HideInHierarchy;

                var itemController = go.GetComponent<ItemController>();
                itemController.Pool = ItemPool;

                ItemPool.Push(new ItemPair(go, itemController));
            }

            // Skips items from other game styles, so the three collections only hold this level's
            // types.
            foreach (var item in itemSetup.Items)
            {
                if (item.GameStyle != levelDescriptor.GameStyle)
                {
                    continue;
                }

                ItemTypes.Add(item.CellType);

                MapSprites.Add(item.CellType, item.Sprite);
                MapColors.Add(item.CellType, item.Color);
            }

            // Created after the item collections are filled and the pool is stocked, and receives
            // this context.
            GridModel = new GridModel(this);

            var cells = GridModel.GenerateGrid();

            MatchingController = new MatchingController(this, cells);
            MovementDetector = new MovementDetector(GridModel, cells);

            // A cache of -1 makes the first update differ from any non-negative value.
            displayedSwapLimit = -1;
            displayedTimeLimit = -1;
            ActivateTutorial = TutorialType.None;

            //adjust progress bar length depending on whether swap limit is enabled
            progressWidth = LevelSwapLimit > 0 ? 270 : 370;
            // With a swap limit the background is scaled to 270, the root sits at x -120 and the
            // score label at 135. Without one the values are 370, -220 and 185.
            LevelModel.ProgressBarBackground.transform.localScale = new Vector3(progressWidth, 40, 1);
            LevelModel.ProgressBarRoot.transform.localPosition = new Vector3(LevelSwapLimit > 0 ? -120 : -220, 232, 0);
            LevelModel.LabelScore.transform.localPosition = new Vector3(progressWidth / 2, 0, 0);
            // The 6 is taken off only after the label is placed, so the label stays centred on the
            // full background while fills use 264 or 364.
            progressWidth -= 6;

            LevelModel.SpriteFirstResource.gameObject.SetActive(levelDescriptor.FirstResourceType != CellType.None);
            LevelModel.TextFirstResource.gameObject.SetActive(levelDescriptor.FirstResourceType != CellType.None);
            // A resource goal of None hides its sprite and counter; MapSprites lookup would throw
            // if the type were not among this style's items.
            if (levelDescriptor.FirstResourceType != CellType.None)
            {
                LevelModel.SpriteFirstResource.SetSprite(MapSprites[levelDescriptor.FirstResourceType]);
            }

            LevelModel.SpriteSecondResource.gameObject.SetActive(levelDescriptor.SecondResourceType != CellType.None);
            LevelModel.TextSecondResource.gameObject.SetActive(levelDescriptor.SecondResourceType != CellType.None);
            if (levelDescriptor.SecondResourceType != CellType.None)
            {
                LevelModel.SpriteSecondResource.SetSprite(MapSprites[levelDescriptor.SecondResourceType]);
            }
        }

        /// <summary>
        /// Rebuilds the cell layout with PrepareCells until CountMoves(false) returns at least 9,
        /// then places items using the current game's effect count. The loop has no attempt limit
        /// and ends only when a layout reaches 9.
        /// </summary>
        public void GenerateItems()
        {
            while (true)
            {
                GridModel.PrepareCells();

                var moves = MovementDetector.CountMoves(false);
                if (moves < 9)
                {
                    continue;
                }

                GridModel.GenerateItems(Player.CurrentGame.EffectCount);
                break;
            }
        }

        /// <summary>
        /// Below 80 units of length the sprite stays 80 wide and is drawn Filled. For example,
        /// progress 0.2 × 264 = 52.8 gives fillAmount 0.66. From 80 up the sprite is scaled to the
        /// length and drawn Sliced.
        /// </summary>
        private void UpdateProgressSprite(float progress, UISprite sprite)
        {
            if (progress * progressWidth < 80)
            {
                sprite.transform.localScale = new Vector3(80, 34, 1);
                sprite.type = UIBasicSprite.Type.Filled;
                sprite.fillAmount = progress * progressWidth / 80f;
                return;
            }

            sprite.transform.localScale = new Vector3(progress * progressWidth, 34, 1);
            sprite.type = UIBasicSprite.Type.Sliced;
        }

        public void UpdateTimeProgress(bool force)
        {
            // && binds tighter than ||, so force skips only the equality check, never the check
            // for no time limit. The time is truncated to whole units before comparing.
            if (LevelTimeLimit <= 0 || displayedTimeLimit == (int)Player.CurrentGame.TimeLimit && !force)
            {
                return;
            }

            // Only the cache is updated here; no UI is written.
            displayedTimeLimit = (int)Player.CurrentGame.TimeLimit;
        }

        public void UpdateSwapLimit(bool force)
        {
            if (LevelSwapLimit <= 0 || displayedSwapLimit == Player.CurrentGame.SwapLimit && !force)
            {
                return;
            }

            displayedSwapLimit = Player.CurrentGame.SwapLimit;
            LevelModel.LabelSwapLimit.text = string.Format(movesFormat, displayedSwapLimit);
            // The label turns red when fewer than 5 swaps remain and the goals are not yet met.
            LevelModel.LabelSwapLimit.color = displayedSwapLimit < 5 && !VictoryConditions() ? Color.red : Color.white;
        }

        public void UpdateResourceAmount(bool force)
        {
            if (LevelDescriptor.FirstResourceType != CellType.None)
            {
                // Only goals that are not None are read or shown.
                if (displayedFirstResource != Player.CurrentGame.CollectedItems[LevelDescriptor.FirstResourceType] || force)
                {
                    displayedFirstResource = Player.CurrentGame.CollectedItems[LevelDescriptor.FirstResourceType];
                    // The count is capped at the goal and padded to width 2. For example, 3 of 10
                    // shows " 3/10", and 12 of 10 shows "10/10".
                    LevelModel.TextFirstResource.text = string.Format("{0,2}/{1,2}", Mathf.Min(displayedFirstResource, LevelDescriptor.FirstResourceAmount), LevelDescriptor.FirstResourceAmount);
                }
            }

            if (LevelDescriptor.SecondResourceType != CellType.None)
            {
                if (displayedSecondResource != Player.CurrentGame.CollectedItems[LevelDescriptor.SecondResourceType] || force)
                {
                    displayedSecondResource = Player.CurrentGame.CollectedItems[LevelDescriptor.SecondResourceType];
                    LevelModel.TextSecondResource.text = string.Format("{0,2}/{1,2}", Mathf.Min(displayedSecondResource, LevelDescriptor.SecondResourceAmount), LevelDescriptor.SecondResourceAmount);
                }
            }
        }

        public void Quit(bool deleteSavedGame)
        {
            // Player.Update is called before GridModel.Destroy, so it gets the grid before
            // teardown.
            Player.Update(GridModel);
            GridModel.Destroy();

            if (deleteSavedGame)
            {
                // The saved game is removed by the current LevelId, which is read before
                // CurrentGame is cleared below.
                Player.SavedGames.Remove(Player.CurrentGame.LevelId);
            }

            Player.CurrentGame = null;
        }

        public bool CheckVictory()
        {
            // True only once the swaps are used up (at or below 0) and every goal is met.
            return Player.CurrentGame.SwapLimit <= 0 && VictoryConditions();
        }

        public bool VictoryConditions()
        {
            // A goal counts as met when collected is at least the required amount; a None goal
            // type is always met.
            bool resource1Achieved = LevelDescriptor.FirstResourceType == CellType.None || !(LevelDescriptor.FirstResourceAmount > Player.CurrentGame.CollectedItems[LevelDescriptor.FirstResourceType]);
            bool resource2Achieved = LevelDescriptor.SecondResourceType == CellType.None || !(LevelDescriptor.SecondResourceAmount > Player.CurrentGame.CollectedItems[LevelDescriptor.SecondResourceType]);
            // Besides the resource goals, no blocked cells may remain in the grid.
            bool blockedCellsDestroyed = !GridModel.HasBlockedCells();

            return resource1Achieved && resource2Achieved && blockedCellsDestroyed;
        }
    }
}
