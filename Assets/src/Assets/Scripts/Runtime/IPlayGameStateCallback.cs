/*
 * Host services for play states: shared context, state switching, saving, score reporting, sounds,
 * labels, coroutines, back-button polling, and retry, quit or victory exits.
 */
using System.Collections;
using Assets.Scripts.Helper;
using Assets.Scripts.Model;

namespace Assets.Scripts.Runtime
{
    public interface IPlayGameStateCallback
    {
        PlayGameContext Context { get; }
        void SetState(BasePlayGameState state);
        void SaveGame();
        void ReportScoreFromGame();
        SoundModel Sounds { get; }
        LabelPool Labels { get; }
        void RunLocalCoroutine(IEnumerator coroutine);
        bool IsBackPressed { get; }
        void Retry();
        void Quit(bool deleteSavedGame);
        void QuitVictory();
    }
}
