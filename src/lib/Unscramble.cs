using UnityEngine;

namespace lib
{
    /// <summary>
    /// Base of the unscramble activities: builds the sentences from Data, restores the solved
    /// ones from the save, shuffles the rest, and on check scores and saves every sentence. The
    /// save is written under lessonID + sceneID when the scene ends.
    /// </summary>
    public abstract class Unscramble : MainManager
    {
        public UnscrambleData Data = new UnscrambleData();
        public GameObject sentencePrefab;
        public GameObject wordPrefab;
        public GameObject mainContainer;
        public int wordSpaceH;

        protected UnscrambleSave Save = new UnscrambleSave();
        public SceneData SD;

        public abstract void CreateSentences();
        public abstract void SaveSentences(GameObject obj);
        public abstract void LoadSentencesSave(GameObject obj);
        public abstract void ResetSentences(GameObject obj);
        public abstract void CheckIfCorrect(GameObject obj);
        public abstract void DisableObjects(GameObject obj);
        public abstract void Shuffle();

        public override void Start()
        {
            SD = (SceneData)FindObjectOfType(typeof(SceneData));
            activityData = SD.activityData;
            SaveLoadManager.Instance.Load<UnscrambleSave>(SD.lessonID + SD.sceneID, Save);
            base.Start();
            CreateSentences();
            // Solved sentences get their words written back in order before the rest are
            // shuffled.
            if (Save.sentences.Count > 0)
            {
                ActivityObjects.ForEach(LoadSentencesSave);
                ActivityObjects.ForEach(DisableObjects);
            }
            Shuffle();
        }

        /// <summary>
        /// The score is rebuilt from zero, then solved sentences are locked and every sentence is
        /// saved.
        /// </summary>
        public override void OnCheck(CheckEvent e)
        {
            activityData.score = 0;
            ActivityObjects.ForEach(CheckIfCorrect);
            ActivityObjects.ForEach(DisableObjects);
            Save.sentences.Clear();
            ActivityObjects.ForEach(SaveSentences);
        }

        /// <summary>
        /// A removed word goes back to the word row of its own sentence.
        /// </summary>
        private void OnRemoveWord(RemoveWordEvent e)
        {
            e.target.transform.SetParent(e.target.GetComponent<WordClick>().sentenceParent.transform, false);
            ResetSentences(e.target.transform.parent.parent.gameObject);
        }

        public override void OnEnable()
        {
            base.OnEnable();
            EventManager.Instance.AddListener<RemoveWordEvent>(OnRemoveWord);
        }

        public override void OnDisable()
        {
            base.OnDisable();
            EventManager.Instance.RemoveListener<RemoveWordEvent>(OnRemoveWord);
        }

        void OnDestroy()
        {
            if (SD.enableSave)
            {
                SaveLoadManager.Instance.Save<UnscrambleSave>(SD.lessonID + SD.sceneID, Save);
            }
        }
    }
}
