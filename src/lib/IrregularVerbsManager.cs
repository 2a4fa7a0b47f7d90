/*
 * Loads the irregular verbs from XML and builds one row per verb. It registers each row's three
 * forms with their show-all toggles and plays the words' audio one after another with a highlight.
 * Awake starts the asset bundle load and reads the XML, which Start then uses to build the rows.
 * PlaySoundVerb replaces the queue, and PlaySound finds a scene object named after the uppercased
 * word and plays its clip. An Invoke timed to the clip length calls PlayNextSoundInList, which
 * unhighlights the word and moves on. Words with no matching object are skipped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Xml.Serialization;
using System.IO;


namespace lib
{ 
    /// <summary>
    /// Used by both Unity serialization and XmlSerializer; each public field becomes an XML element
    /// of the same name.
    /// </summary>
    [System.Serializable]
    public class IrregularVerb
    {
        public string greekText;
        public string infinitive;
        public string past;
        public string pastParticiple;


      
    }

   
    public class IrregularVerbsManager : MonoBehaviour
    {
        public GameObject prefabVerb;
        public Transform container;
        public IrregularVerb[] IrregularVerbsList;
        /// <summary>
        /// The words queued for playback, with index pointing at the one currently playing.
        /// </summary>
        private List<GameObject> soundObjectsList = new List<GameObject>();
        private int index;
        /// <summary>
        /// White, used to clear a highlight.
        /// </summary>
        private Color defaultColor = new Color32(255, 255, 255, 255);
        public Color highlightColor;
        private GameObject currentPlaying;
        public GameObject showAllInfinitive;
        public GameObject showAllPast;
        public GameObject showAllPastParticiple;
        
        private void Awake()
        {
            // The audio loads asynchronously, so words played before it finishes find no object
            // and are skipped.
            StartCoroutine(loadAudioClips());
            LoadIrregularVerbList();
        }

        IEnumerator loadAudioClips()
        {
            // Waits for the async load, then instantiates the asset into the scene. PlaySound
            // looks up clip holders only among scene objects by name.
            yield return AssetBundleLoader.Instance.loadAssetAsync("IrregularSounds", "Assets/assets");

            Instantiate(AssetBundleLoader.Instance.loadedAsset);
        }

        public void PlaySoundVerb(List<GameObject> objectList)
        {
            soundObjectsList.Clear();
            // The caller's list is copied and index restarts at 0. PlaySound clears the previous
            // highlight and cancels any pending advance.
            soundObjectsList = new List<GameObject>(objectList);
            index = 0;
            PlaySound();
        }
        


        private void PlaySound()
        {
          
            if (currentPlaying != null)
            {
                currentPlaying.GetComponent<Type>().highlight.GetComponent<Image>().color = defaultColor;
            }

            // The object name is the uppercased word, so "went" looks up an object named "WENT".
            GameObject soundObject = GameObject.Find(soundObjectsList[index].GetComponent<Type>().text.text.ToUpper());

            AudioSource audio = GetComponent<AudioSource>();
            // When "read" sits in a row whose third child is named Infinitive, it uses the READ_I
            // object instead. This needs at least three children on the object.
            if (soundObjectsList[index].GetComponent<Type>().text.text == "read" && soundObjectsList[index].transform.GetChild(2).name == "Infinitive")
                soundObject = GameObject.Find("READ_I");
            // A word whose clip is not loaded (yet) is skipped, and the sequence goes on.
            if (soundObject == null)
            {
                // Cancels any pending advance before skipping, so only one chain of calls runs.
                CancelInvoke();
                PlayNextSoundInList();
                return;
            }

            audio.clip = soundObject.GetComponent<AudioSource>().clip;
            // Stop before Play restarts the clip even when the same clip is already playing.
            audio.Stop();           
            audio.Play();

            currentPlaying = soundObjectsList[index];
          
            soundObjectsList[index].GetComponent<Type>().highlight.GetComponent<Image>().color =  highlightColor;
            Debug.Log(soundObjectsList[index].GetComponent<Type>().text.text);
            CancelInvoke();
            // The next word starts after this clip's length in seconds. CancelInvoke keeps a
            // restarted sequence from doubling up.
            Invoke("PlayNextSoundInList", soundObject.GetComponent<AudioSource>().clip.length);
        }

        /// <summary>
        /// Playback stops once index passes the end. The last word is unhighlighted here, but
        /// currentPlaying still refers to it.
        /// </summary>
        private void PlayNextSoundInList()
        {
            soundObjectsList[index].GetComponent<Type>().highlight.GetComponent<Image>().color = defaultColor;
            index++;
            if (index < soundObjectsList.Count)
            {
                
                PlaySound();
            }
        }


        // Use this for initialization
        void Start()
        {   
            // Runs after Awake has read IrregularVerbsList. Each created text is also added to its
            // column's ToggleVisibleAll.
            foreach (IrregularVerb verb in IrregularVerbsList)
            {
               GameObject verbObject =  Instantiate(prefabVerb);
                verbObject.GetComponent<Verb>().greekText.text = verb.greekText;
                verbObject.GetComponent<Verb>().infinitive.text = verb.infinitive;
                showAllInfinitive.GetComponent<ToggleVisibleAll>().texts.Add(verbObject.GetComponent<Verb>().infinitive);
                verbObject.GetComponent<Verb>().past.text = verb.past;
                showAllPast.GetComponent<ToggleVisibleAll>().texts.Add(verbObject.GetComponent<Verb>().past);
                verbObject.GetComponent<Verb>().pastParticiple.text = verb.pastParticiple;
                showAllPastParticiple.GetComponent<ToggleVisibleAll>().texts.Add(verbObject.GetComponent<Verb>().pastParticiple);
                verbObject.transform.SetParent(container);
                // Scale is reset after reparenting, because SetParent keeps the world scale and
                // would otherwise carry over the container's scale.
                verbObject.transform.localScale = new Vector3(1, 1, 1);

            }
        }
        private void LoadIrregularVerbList()
        {
            XmlSerializer serializer = new XmlSerializer(typeof(IrregularVerb[]));
       
            // The path is MainSettings.Instance.DEFAULT_PATH plus /Assets/IrregularVerbs.xml. A
            // missing or malformed file throws from Awake.
            using (var reader = new System.IO.StreamReader(MainSettings.Instance.DEFAULT_PATH + "/Assets/IrregularVerbs.xml"))
            {
                IrregularVerbsList = (IrregularVerb[])serializer.Deserialize(reader);
            }
         }
        /// <summary>
        /// Writes the current list in the format LoadIrregularVerbList reads, to IrregularVerbs.xml
        /// relative to the working directory.
        /// </summary>
        private void WriteVerbsToXml()
        {

            XmlSerializer serializer = new XmlSerializer(typeof(IrregularVerb[]));
            using (var writer = new StreamWriter("IrregularVerbs.xml"))
            {
                serializer.Serialize(writer, IrregularVerbsList);
            }


        }
    }
}
