/*
 * Serializable set of audio clips for one game style: moves forward and back, item fall, item
 * wipes, and the vertical, horizontal and hyper effects.
 */
using System;
using GameModel;
using UnityEngine;

namespace Assets.Scripts.Model
{
    [Serializable]
    public class GameStyleSpecific
    {
        public GameStyle GameStyle;

        public AudioClip MoveForward;
        public AudioClip MoveBack;
        public AudioClip ItemFall;
        public AudioClip[] ItemWipeSounds;
        public AudioClip VerticalEffectSound;
        public AudioClip HorizontalEffectSound;
        public AudioClip HyperEffectSound;
    }
}
