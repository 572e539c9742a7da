/*
 * Services a global game state gets from its host. These cover the player, ad banner, sounds,
 * label and effect pools, item setup, coroutines, saving and localized text. SetState switches to
 * another state.
 */
using System.Collections;
using Assets.Scripts.Helper;
using GameModel;
using UnityEngine;

namespace Assets.Scripts.Runtime
{
    public interface IGlobalGameStateCallback
    {
        PlayerModel Player { get; }
        bool FacebookInitialized { get; }
        AdMobBanner AdMobBanner { get; }

        void SetState(BaseGlobalGameState state);
        void RunCoroutine(IEnumerator enumerator);
        SoundModel Sounds { get; }
        LabelPool Labels { get; }
        SpriteLabelPool SpriteLabels { get; }
        BaseParticleSystemPool GetDestroyEffectPool(GameStyle gameStyle);
        MovingSpritePool GetMovingSpritePool();
        Model.ItemSetup GetItemSetup();
        void PlaySound(AudioClip sound);
        void SaveGame();
        string GetLocal(string key);
    }
}
