/*
 * Scene references for the level map, plus the list of its level descriptors.
 */
using UnityEngine;

namespace Assets.Scripts.Model
{
	public class MapLevelModel : MonoBehaviour
	{
		public GameObject CompletedRoot;
		public GameObject IncompletedRoot;
		public GameObject ButtonPrefab;
		public GameObject LevelSelection;

		public MapLevelDescriptor[] Content;
	}
}
