using UnityEngine;

namespace lib
{
    /// <summary>
    /// The save manager of the scenes; it keeps the current lesson and saves through Storage, so
    /// what one saves the other loads.
    /// </summary>
    public class SaveLoadManager : MonoBehaviour
    {
        public static SaveLoadManager Instance;

        public string lessonID;

        void Awake()
        {
            Instance = this;
        }

        public void Save<T>(string saveName, T data)
        {
            Storage.Instance.SaveData<T>(saveName, data);
        }

        /// <summary>
        /// Fills data in place; without a save it stays unchanged.
        /// </summary>
        public void Load<T>(string saveName, T data)
        {
            Storage.Instance.LoadData<T>(saveName, data);
        }

        public void SaveDLC<T>(string fileName, T data)
        {
            Storage.Instance.SaveData<T>(fileName, data);
        }

        public void DeleteDLC(string fileName)
        {
            Storage.Instance.DeleteData(fileName);
        }
    }
}
