/*
 * Keeps two lists in memory and writes each to its own binary file in Unity's persistent data
 * folder: one holds the current hearts state and the other is a high-score table of copied games.
 * Save adds a copy of the current game, ranks all entries by total score and keeps the best
 * maxSaves before overwriting the file. Load and LoadHearts replace their list only when the file
 * exists; otherwise the list keeps its current contents.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Linq;


public static class SaveLoad {
		public static List<GameInstance> savedGames = new List<GameInstance>();
		public static List<Hearts> savedHearts = new List<Hearts>();
		public static int maxSaves = 8;

		public static void SaveHearts() {
				// Clearing first means the file always holds exactly one entry.
				savedHearts.Clear();
				savedHearts.Add(Hearts.current);
				BinaryFormatter bf = new BinaryFormatter();
				FileStream file = File.Create(Application.persistentDataPath + "/savedHearts.bb");
				bf.Serialize(file, SaveLoad.savedHearts);
				file.Close();
		}

		public static void LoadHearts() {
				if (File.Exists(Application.persistentDataPath + "/savedHearts.bb")) {

					BinaryFormatter bf = new BinaryFormatter();
					using FileStream file = File.Open(Application.persistentDataPath + "/savedHearts.bb", FileMode.Open);
					SaveLoad.savedHearts = (List<Hearts>)bf.Deserialize(file);
				}
		}

		public static void Save() {
				// The score is refreshed before copying, because the copy's totalScore decides its
				// rank below.
				GameInstance.current.UpdateScore();
				savedGames.Add(GameInstance.current.Copy());
				List<GameInstance> sortedGames = savedGames.OrderByDescending(o => o.totalScore).ToList();
				// For example, with maxSaves 8 and eight stored games, a ninth save sorts nine
				// entries and drops the lowest-scoring one.
				if (sortedGames.Count > maxSaves) {
						savedGames.Clear();
						for (int i = 0; i < maxSaves; i++) {
							savedGames.Add(sortedGames[i]);
						}
				} else {
						savedGames.Clear();
						for (int i = 0; i < sortedGames.Count; i++) {
							savedGames.Add(sortedGames[i]);
						}
				}
				BinaryFormatter bf = new BinaryFormatter();
				// File.Create overwrites the previous table.
				FileStream file = File.Create(Application.persistentDataPath + "/highScores.bb");
				bf.Serialize(file, SaveLoad.savedGames);
				file.Close();
		}

		public static void Load() {
				if (File.Exists(Application.persistentDataPath + "/highScores.bb")) {

						BinaryFormatter bf = new BinaryFormatter();
						using FileStream file = File.Open(Application.persistentDataPath + "/highScores.bb", FileMode.Open);
						SaveLoad.savedGames = (List<GameInstance>)bf.Deserialize(file);
				}
		}
}
