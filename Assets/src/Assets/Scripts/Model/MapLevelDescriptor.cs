/*
 * Serializable description of one map level: its style, swap and time limits, up to two resource
 * goals, blocked cells, coin values and the scene objects of its map button. HasBlockedCells and
 * HasResources tell whether the level uses blocked cells or resource goals.
 */
using System;
using UnityEngine;
using GameModel;

namespace Assets.Scripts.Model
{
	[Serializable]
	public class MapLevelDescriptor
	{
		public string Id;
		public int Level;
		public int LevelVisible;

		public GameModel.GameStyle GameStyle;
		public int SwapLimit;
		public float TimeLimit;
		public GameModel.CellType FirstResourceType;
		public int FirstResourceAmount;
		public GameModel.CellType SecondResourceType;
		public int SecondResourceAmount;
		[HideInInspector]public byte[] BlockedCells;
		public string Name;
		
		public int CoinsCost;
		public int CoinsPerHour;
		
		[HideInInspector]public GameObject Incomplete;
		[HideInInspector]public GameObject Complete;
		
		public GameObject Button;
		
		[HideInInspector]public tk2dSprite ButtonSprite;
		[HideInInspector]public tk2dTextMesh ButtonText;

		[HideInInspector]public GameObject GoldSprite;
		[HideInInspector]public GameObject GoldText;

		[HideInInspector]public int LevelNumber;

		public MapLevelDescriptor()
		{
		}

		/// <summary>
		/// Sets style, limits, resources, id and name. Level, LevelVisible, blocked cells, coin
		/// values and scene references keep their defaults.
		/// </summary>
		public MapLevelDescriptor(GameStyle gameStyle, string id, int swapLimit, float timeLimit, CellType firstResourceType, int firstResourceAmount, CellType secondResourceType, int secondResourceAmount, string name)
		{
			GameStyle = gameStyle;
			Id = id;
			SwapLimit = swapLimit;
			TimeLimit = timeLimit;
			FirstResourceType = firstResourceType;
			FirstResourceAmount = firstResourceAmount;
			SecondResourceType = secondResourceType;
			SecondResourceAmount = secondResourceAmount;
			Name = name;
		}

		/// <summary>
		/// Returns false for null, empty or all-zero BlockedCells, and true as soon as one byte is
		/// non-zero.
		/// </summary>
		public bool HasBlockedCells()
		{
			if (BlockedCells == null || BlockedCells.Length == 0)
				return false;
			
			foreach (byte blockedCell in BlockedCells)
			{
				if (blockedCell != 0)
					return true;
			}
			return false;
		}

		public bool HasResources()
		{
			// True when either resource slot holds a type other than None.
			return FirstResourceType != CellType.None || SecondResourceType != CellType.None;
		}
	}
}
