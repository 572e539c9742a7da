/*
 * Serializable inspector entry pairing a game style and cell type with an effect type, sprite name
 * and color.
 */
using System;
using GameModel;
using UnityEngine;

namespace Assets.Scripts.Model
{
    [Serializable]
    public class GameStyleItem
    {
        public GameStyle GameStyle;
        public CellType CellType;
        public EffectType EffectType;
        public string Sprite;
        public Color Color;
    }
}
