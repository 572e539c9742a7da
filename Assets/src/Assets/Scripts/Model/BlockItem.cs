/*
 * Component holding the front and back sprites of a block.
 */
using UnityEngine;

namespace Assets.Scripts.Model
{
    public class BlockItem : MonoBehaviour
    {
        public tk2dSprite SpriteFront;
        public tk2dSprite SpriteBack;
    }
}
