/*
 * Serializable inspector record linking a level number and tutorial type to a content object.
 */
using GameModel;
using UnityEngine;

namespace Assets.Scripts.Model
{
    [System.Serializable]
    public class TutorialBinding
    {
        public int LevelNumber;
        public TutorialType TutorialType;
        public GameObject Content;
    }
}
