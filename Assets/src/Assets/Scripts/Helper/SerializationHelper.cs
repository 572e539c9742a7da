/*
 * Loads the player's save file once, in the static constructor, and keeps the result in
 * PlayerModel for the whole run. SaveGame writes that same object back to the same file, and Clone
 * deep-copies through the same serializer.
 */
using System;
using System.IO;
using GameModel;
using GameSerializer;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Assets.Scripts.Helper
{
	public static class SerializationHelper
	{
		private static readonly GameModelSerializer Serializer;
		private static readonly string SavePath;

		static SerializationHelper()
		{
			Serializer = new GameModelSerializer();
			SavePath = string.Concat(Application.persistentDataPath, "/fc.data");

			if (File.Exists(SavePath)) {
				using (FileStream fs = File.OpenRead(SavePath)) {
					// DeserializeSafe logs any exception and returns null, so a corrupt file
					// yields a fresh model; UpdateAfterDeserialization then runs on whichever
					// model was chosen.
					PlayerModel = DeserializeSafe<PlayerModel>(fs) ?? new PlayerModel(true);
					PlayerModel.UpdateAfterDeserialization();
				}
			} else {
				PlayerModel = new PlayerModel(true);
			}
		}

		public static PlayerModel PlayerModel { get; private set; }

		private static T DeserializeSafe<T>(Stream strm) where T : class
		{
			try {
				return (T)Serializer.Deserialize(strm, null, typeof(T));
			} catch (Exception exp) {
				Debug.LogError("Can't deserialize: " + exp);
				return null;
			}
		}

		public static T Clone<T>(T obj)
		{
			return (T)Serializer.DeepClone(obj);
		}

		public static void SaveGame()
		{
			// File.Create truncates an existing save before the new data is written.
			using (FileStream fs = File.Create(SavePath)) {
				Serializer.Serialize(fs, PlayerModel);
			}
		}
	}
}
