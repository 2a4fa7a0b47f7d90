/*
 * Runs a matching activity in which drags are dropped onto drop panels, and a check marks each
 * panel whose first child drag has the same PairId. Start finds the SceneData, loads a
 * DragDropSave for the scene, and records the starting colors. It then replays the saved
 * placements and can shuffle the drags. OnCheck scores the panels and locks every drag. It
 * animates the wrong drags, and each animation's callback sends its drag back home and unlocks the
 * drags not marked correct. OnCheck and OnRestart both rebuild Save in dragsList order, and
 * OnDestroy writes Save when saving is enabled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;

namespace lib
{
    public class DragDrop : MainManager
    {
        public bool ShuffleOnStart = true;
        public bool ShuffleOnRestart = true;
        protected DragDropSave Save = new DragDropSave();
        public List<GameObject> wrongList { get; set; }
        public List<GameObject> dragsList;
        public List<GameObject> dropsList;
        public Color32 startingColor { get; set; }
        public Color32 startingDragColor { get; set; }
        public Color32 correctColor;

        public SceneData SD;
        
        public override void Start()
        {
           
            // A SceneData must exist in the scene, since its activityData and ids are read at once
            // without a check.
            SD = (SceneData)SceneData.FindObjectOfType(typeof(SceneData));
            activityData = SD.activityData;
            // Save is filled before LoadActivity reads it, under the key SD.lessonID + SD.sceneID,
            // so each scene keeps its own record.
            SaveLoadManager.Instance.Load<DragDropSave>(SD.lessonID + SD.sceneID, Save);
            base.Start();
            
            // Both colors come from the first drop and the first drag only, so both lists must be
            // non-empty; resetDrags later restores every panel to startingColor.
            startingColor = dropsList[0].GetComponent<DropPanel>().GetComponent<Image>().color;
            startingDragColor = dragsList[0].GetComponent<Image>().color;
            LoadActivity();
            if (ShuffleOnStart)
                shuffleDrags();
        }

        private void LoadActivity()
        {
      
            // An empty save means nothing is stored yet, so the scene keeps the layout it was
            // built with.
            if (Save.sentences.Count != 0)
            {
                dragsList.ForEach(LoadSentencesSave);
            }
            
        }

        /// <summary>
        /// Runs once per drag and takes the flag from the sentence at that drag's index, so
        /// Save.sentences must follow dragsList order. Each call rebuilds every pair and rescores
        /// every panel. With 3 drags, createPairs therefore runs 9 times in all. Score is zeroed on
        /// each pass, so only the last pass, where every flag is loaded, decides the total.
        /// </summary>
        protected virtual void LoadSentencesSave(GameObject drag)
        {
            activityData.score = 0;
            drag.GetComponent<Drag>().correct = Save.sentences[dragsList.IndexOf(drag)].isCorrect;
            dragsList.ForEach(createPairs);
            dropsList.ForEach(checkPairs);
        }

        protected virtual void createPairs (GameObject drag)
        {
            // Only drags saved as correct are placed. The drop must match both the PairId and the
            // saved parent name (stringText).
            if (drag.GetComponent<Drag>().correct == true)
            {
                foreach (GameObject drop in dropsList)
                {
                    if (drag.GetComponent<Drag>().PairId == drop.GetComponent<DropPanel>().PairId && Save.sentences[dragsList.IndexOf(drag)].stringText == drop.gameObject.name)
                    {
                        if (drop.GetComponent<DropPanel>().capitalize)
                            drag.transform.GetChild(0).GetComponent<Text>().text = ExtensionManager.UppercaseFirst(drag.transform.GetChild(0).GetComponent<Text>().text);

                        // Moving the drag under the drop lets the checkPairs pass that follows
                        // find it as the panel's child and count it.
                        drag.transform.SetParent(drop.transform);
                        drag.GetComponent<CanvasGroup>().blocksRaycasts = false;
                        drop.GetComponent<DropPanel>().GetComponent<Image>().color = correctColor;
                    }
                }
            }
        }

        public override void OnCheck(CheckEvent e)
        {
            
            // checkPairs adds 1 per matched panel, so without this reset repeated checks would
            // keep adding to the score.
            activityData.score = 0;
            
            dropsList.ForEach(checkPairs);
            
            // Every drag is locked while the effects play, and onCompleteEffect later unlocks the
            // ones not marked correct.
            dragsList.ForEach(disableDrags);
            // wrongList is rebuilt on each check from the drags whose correct flag is still false.
            wrongList = new List<GameObject>();
            dragsList.ForEach(findWrong);

            ExtensionManager.Shuffle(wrongList);
            wrongList.ForEach(wrongEffect);

            // Save is rebuilt from scratch in dragsList order, which is the order
            // LoadSentencesSave indexes by.
            Save.sentences.Clear();

            dragsList.ForEach(SavePairs);

        }
        protected void SavePairs(GameObject drag)
        {
            SentenceSave sentence = new SentenceSave();

            sentence.isCorrect = drag.GetComponent<Drag>().correct;
            // Records the drag's parent at this moment. Wrong drags are still inside panels here
            // because their effects finish later, but on load only entries marked correct are
            // used.
            sentence.stringText = drag.transform.parent.name;

            Save.sentences.Add(sentence);
        }

        /// <summary>
        /// Panels are cleared before drags are re-enabled, and Save is rewritten so that it shows
        /// every drag unplaced and not correct.
        /// </summary>
        public override void OnRestart(RestartEvent e)
        {
            dropsList.ForEach(resetDrags);
            dragsList.ForEach(enableDrags);           
            if (ShuffleOnRestart)
                shuffleDrags();

            Save.sentences.Clear();
            dragsList.ForEach(SavePairs);
           
        }
        /// <summary>
        /// Looks only at the panel's first child. For example, a panel with PairId 2 holding a drag
        /// with PairId 2 marks the drag correct, locks the panel's own CanvasGroup, recolors the
        /// panel, and adds 1. A drag with PairId 3 leaves everything unchanged.
        /// </summary>
        public virtual void checkPairs(GameObject item)
        {
            if (item.transform.childCount != 0)
            {
                if (item.GetComponent<DropPanel>().PairId == item.GetComponent<DropPanel>().transform.GetChild(0).GetComponent<Drag>().PairId)
                {
                    if (item.GetComponent<DropPanel>().capitalize)
                        item.GetComponent<DropPanel>().transform.GetChild(0).transform.GetChild(0).GetComponent<Text>().text = ExtensionManager.UppercaseFirst(item.GetComponent<DropPanel>().transform.GetChild(0).transform.GetChild(0).GetComponent<Text>().text);

                    item.GetComponent<DropPanel>().transform.GetChild(0).GetComponent<Drag>().correct = true;
                    item.GetComponent<CanvasGroup>().blocksRaycasts = false;
                    item.GetComponent<DropPanel>().GetComponent<Image>().color = correctColor;
                    activityData.score++;
                }
            }
        }

        private void enableDrags(GameObject item)
        {
            item.GetComponent<Drag>().canvasGroup.blocksRaycasts = true;
            item.GetComponent<Drag>().correct = false;
        }

        /// <summary>
        /// A drag outside its startingPanel shakes 8.3 along x for 0.5 s. A drag still in its
        /// starting panel scales up from 0.8 instead. Both paths call onCompleteEffect on this
        /// object with the drag.
        /// </summary>
        public virtual void wrongEffect(GameObject item)
        {
            float time = 0.5f;

            if (item.transform.parent != item.GetComponent<Drag>().startingPanel)
            {
                iTween.ShakePosition(item, iTween.Hash(
                 "x", 8.3f,
                 "time", time,
                 "onComplete", "onCompleteEffect",
                 "onCompleteTarget", gameObject,
                 "onCompleteParams", item));
                 
            }
            else
            {
                iTween.ScaleFrom(item, iTween.Hash(
                    "scale", new Vector3(0.8f, 0.8f, 0.8f),
                    "time", time,
                    "onComplete",          "onCompleteEffect",
                    "onCompleteTarget",     gameObject,
                    "onCompleteParams",    item ));
            }

        }

        /// <summary>
        /// Runs once per wrong drag. It returns that drag to its startingPanel and re-enables
        /// raycasts on every drag not marked correct, so this unlock is repeated for each finished
        /// effect.
        /// </summary>
        public virtual void onCompleteEffect(GameObject item)
        {
            item.transform.SetParent(item.GetComponent<Drag>().startingPanel);
            
            foreach (GameObject drag in dragsList)
            {
               
                if (drag.GetComponent<Drag>().correct == false)
                {
                    
                    drag.GetComponent<Drag>().canvasGroup.blocksRaycasts = true;
                    
                }
            }

        
        }

        public void disableDrags(GameObject item)
        {
            item.GetComponent<Drag>().canvasGroup.blocksRaycasts = false;
        }

        /// <summary>
        /// Capitalized text is lowered before the drag leaves the panel. The child is then sent
        /// back to its own startingPanel.
        /// </summary>
        public virtual void resetDrags(GameObject item)
        {
            if (item.GetComponent<DropPanel>().capitalize && item.transform.childCount != 0)
                item.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = ExtensionManager.LowercaseFirst(item.transform.GetChild(0).GetChild(0).GetComponent<Text>().text);

            item.GetComponent<Image>().color = startingColor;
            item.GetComponent<CanvasGroup>().blocksRaycasts = true;
       
            if (item.transform.childCount != 0)
            {
                item.transform.GetChild(0).transform.SetParent(item.transform.GetChild(0).GetComponent<Drag>().startingPanel);
            }
        }

        public void findWrong(GameObject item)
        {
            if (item.GetComponent<Drag>().correct == false)
            {
                wrongList.Add(item);
            }
        }

        /// <summary>
        /// The Group test reads dragsList[0] on every pass, so the first drag decides the mode for
        /// all drags. With no group, the pool is 0..n-1 and each drag takes a distinct index; with
        /// 3 drags the pool is [0,1,2] and shrinks by one per drag. With a group, the indexes are
        /// random within the first drag's parent child count and may repeat.
        /// </summary>
        public virtual void shuffleDrags()
        {

            List<int> siblingIndexes = new List<int>();

            for (int i = 0; i < dragsList.Count; i++)
            {
                if(String.IsNullOrEmpty(dragsList[0].GetComponent<Drag>().Group))    
                    siblingIndexes.Add(i);
                else
                    siblingIndexes.Add(UnityEngine.Random.Range(0, dragsList[0].transform.parent.childCount));
            }

            foreach (GameObject drag in dragsList)
            {
                int valueInList = UnityEngine.Random.Range(0, siblingIndexes.Count);

                // Indexes are applied one after another, so each SetSiblingIndex shifts the
                // siblings already placed.
                drag.transform.SetSiblingIndex(siblingIndexes[valueInList]);
                siblingIndexes.RemoveAt(valueInList);
                // Scale is reset to one first, so ScaleFrom grows each drag from 0.8 to full size
                // over 0.5 s.
                drag.transform.localScale = Vector3.one;
                iTween.ScaleFrom(drag, iTween.Hash(
                "scale", new Vector3(0.8f, 0.8f, 0.8f),
                "time", 0.5f));
            }
        }

        /// <summary>
        /// Writes Save under the same key used in Start, and only when SD.enableSave is true.
        /// </summary>
        void OnDestroy()
        {
            if (SD.enableSave)
                SaveLoadManager.Instance.Save<DragDropSave>(SD.lessonID + SD.sceneID, Save);
        }
    }
}
