/*
 * Marks the player's vote as cast and disabled, saves the game, then opens a market URL.
 */
using GameModel;
using UnityEngine;

namespace Assets.Scripts.Helper
{
	public static class RateHelper
	{
		public static void Rate(PlayerModel playerModel)
		{
			playerModel.DisabledVote = true;
			playerModel.CastedVote = true;
			SerializationHelper.SaveGame();
			Application.OpenURL("market://details?id=com.RalmeNo.oCraft");
		}
	}
}
