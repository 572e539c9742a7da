using System.Collections;
using System.Collections.Generic;
using System.IO;
using Assets.Scripts.Helper;
using Assets.Scripts.Model;
using GameModel;
using UnityEngine;

namespace Assets.Scripts.Runtime
{
    /// <summary>
    /// The scene's global controller: it holds the pools and the item setup, opens the level the
    /// scene names once the pools are ready and runs it frame by frame.
    /// </summary>
    public class MainModel : MonoBehaviour
    {
        public static MainModel Instance { get; private set; }

        public LabelPool Labels;
        public SpriteLabelPool SpriteLabels;
        public ParticleSystemPool[] DestroyEffectPools;
        public MovingSpritePool MovingSpritePool;
        public ItemSetup ItemSetup;

        public LevelModel LevelModel;
        public MapLevelModel MapLevelModel;
        public InitialState InitialState;
        /// <summary>
        /// Index into MapLevelModel.Content of the level that GameLevel opens.
        /// </summary>
        public int InitialLevel;

        private Dictionary<string, string> localTexts;

        public PlayGameContext Context { get; private set; }

        /// <summary>
        /// Whether the last level that ended was won; null while none has ended.
        /// </summary>
        public bool? LevelWon { get; private set; }

        public PlayerModel Player
        {
            get { return SerializationHelper.PlayerModel; }
        }

        private void Awake()
        {
            Instance = this;
        }

        private IEnumerator Start()
        {
            Labels.Initialize();
            SpriteLabels.Initialize();
            foreach (var pool in DestroyEffectPools)
                yield return pool.Initialize();
            yield return MovingSpritePool.Initialize();

            if (InitialState == InitialState.GameLevel)
                StartGame(InitialLevel, Player.SavedGames.ContainsKey(MapLevelModel.Content[InitialLevel].Id));
        }

        public BaseParticleSystemPool GetDestroyEffectPool(GameStyle gameStyle)
        {
            foreach (var pool in DestroyEffectPools)
                if (pool.GameStyle == gameStyle)
                    return pool;
            return null;
        }

        public MovingSpritePool GetMovingSpritePool()
        {
            return MovingSpritePool;
        }

        public ItemSetup GetItemSetup()
        {
            return ItemSetup;
        }

        /// <summary>
        /// Text for a key from the Local.txt table, one "key=text" a line; an unknown key gives
        /// itself back.
        /// </summary>
        public string GetLocal(string key)
        {
            if (localTexts == null)
            {
                localTexts = new Dictionary<string, string>();
                using (var reader = new StreamReader(typeof(MainModel).Assembly.GetManifestResourceStream("Local.txt")))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        var split = line.IndexOf('=');
                        if (split > 0)
                            localTexts[line.Substring(0, split)] = line.Substring(split + 1);
                    }
                }
            }
            string text;
            return localTexts.TryGetValue(key, out text) ? text : key;
        }

        /// <summary>
        /// Opens a level: the saved game of the level when restore is set, otherwise a new game that
        /// counts each goal type and is kept among the saved games.
        /// </summary>
        public void StartGame(int levelIndex, bool restore)
        {
            var descriptor = MapLevelModel.Content[levelIndex];
            if (restore)
            {
                Player.CurrentGame = Player.SavedGames[descriptor.Id];
            }
            else
            {
                Player.CurrentGame = Player.NewGame(descriptor.Id, descriptor.SwapLimit, descriptor.TimeLimit);
                if (descriptor.FirstResourceType != CellType.None)
                    Player.CurrentGame.CollectedItems[descriptor.FirstResourceType] = 0;
                if (descriptor.SecondResourceType != CellType.None)
                    Player.CurrentGame.CollectedItems[descriptor.SecondResourceType] = 0;
                Player.SavedGames[descriptor.Id] = Player.CurrentGame;
            }

            LevelWon = null;
            Context = new PlayGameContext(Player, descriptor, LevelModel);
            if (restore)
            {
                Context.GridModel.RestoreGems(Player.CurrentGame);
            }
            else
            {
                Context.GridModel.GenerateBlocks();
                Context.GenerateItems();
                Context.GridModel.GenerateBoosters();
            }
            Context.UpdateSwapLimit(true);
            Context.UpdateResourceAmount(true);
            Context.UpdateTimeProgress(true);
        }

        private void Update()
        {
            if (Context == null)
                return;
            Context.MatchingController.Update();
            Context.UpdateSwapLimit(false);
            Context.UpdateResourceAmount(false);
            Context.UpdateTimeProgress(false);
            if (!Context.MatchingController.IsStill)
                return;

            bool won = Context.CheckVictory();
            if (!won && (Context.LevelSwapLimit <= 0 || Player.CurrentGame.SwapLimit > 0))
                return;
            // Specials left on the board go off first; the level ends once the board settles.
            if (Context.GridModel.DestroyAllEffects())
                return;

            Player.UpdateStats(won, Player.CurrentGame.Coins);
            Context.Quit(true);
            Context = null;
            LevelWon = won;
            SerializationHelper.SaveGame();
        }

        private void OnApplicationPause(bool paused)
        {
            if (paused)
                SaveLevel();
        }

        private void OnApplicationQuit()
        {
            SaveLevel();
        }

        private void SaveLevel()
        {
            if (Context == null)
                return;
            Player.Update(Context.GridModel);
            SerializationHelper.SaveGame();
        }
    }
}
