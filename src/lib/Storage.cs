/*
 * Stores objects as JSON strings in Unity PlayerPrefs under caller-chosen keys, through one lazily
 * created shared instance; loading fills an existing object instead of returning a new one.
 */
using UnityEngine;

namespace lib {
	public class Storage {
		private static Storage instance;

		public static Storage Instance {
			get {
				if (instance == null) {
					instance = new Storage();
				}
				return instance;
			}
		}
		
		public void SaveData<T>(string saveName, T data) {
			string json			= JsonUtility.ToJson(data);
			
			PlayerPrefs.SetString(saveName, json);
			// Writes prefs to disk now rather than on application quit.
			PlayerPrefs.Save();
			
			Debug.Log($"{saveName} is saved!");
		}

		public void LoadData<T>(string saveName, T data) {
			// With no saved key, data is left unchanged, so its current values act as defaults.
			if (PlayerPrefs.HasKey(saveName)) {
				string json		= PlayerPrefs.GetString(saveName);
				JsonUtility.FromJsonOverwrite(json, data);

				Debug.Log($"{saveName} is loaded!");
			}
		}

		public void DeleteData(string saveName) {
			PlayerPrefs.DeleteKey(saveName);
		}

		public bool DataSaveExists(string saveName) {
			if (PlayerPrefs.HasKey(saveName)) {
				return true;
			}
			return false;
		}
	}
}
