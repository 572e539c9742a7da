/*
 * Host services for map-menu states: state switching, local coroutines, back-button polling,
 * player and sounds, starting or restoring a level, main menu, saving, and per-level item and
 * booster lookup.
 */
using System.Collections;
using GameModel;

namespace Assets.Scripts.Runtime
{
    public interface IMapMenuStateCallback
    {
        void SetState(BaseMapMenuState state);
        void RunLocalCoroutine(IEnumerator coroutine);
        bool IsBackPressed { get; }
        PlayerModel Player { get; }
        void StartGame(int levelIndex, bool restore);
        void GotoMainMenu();
        void SaveGame();
        SoundModel Sounds { get; }
        Model.GameStyleItem FindItem(int levelIndex, CellType cellType);
        Model.GameStyleItem FindBooster(int levelIndex, BoosterType boosterType);
    }
}
