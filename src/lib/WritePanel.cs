using UnityEngine;
using UnityEngine.UI;
namespace lib
{
	public class WritePanel : MonoBehaviour {

		private RemoveWordEvent removeWordEvent = new RemoveWordEvent();

		//Adds target gameObject as child to parent
		private void writeWord(WriteWordEvent e)
		{
			// Every enabled WritePanel receives this event; only the clicked word's own sentence
			// takes it.
			if (e.target.GetComponent<WordClick>().sentenceParent.transform.parent != transform.parent) return;
			e.target.transform.SetParent(transform);
			setWords(e.target);
			LayoutRebuilder.ForceRebuildLayoutImmediate(gameObject.GetComponent<RectTransform>());
		}


		public void setWords(GameObject wordClick)
		{
			wordClick.GetComponent<HorizontalLayoutGroup>().padding.right = 7;
			wordClick.GetComponent<HorizontalLayoutGroup>().padding.left = 7;

			// childCount - 2 puts the word just before the panel's last child, which stays at the
			// end.
			wordClick.transform.SetSiblingIndex(transform.childCount - 2);

			//visuals
			wordClick.transform.GetChild(0).GetComponent<Text>().color = new Color32(255, 255, 255, 255);
			wordClick.GetComponent<Image>().color = new Color32(255, 255, 255, 0);

			wordClick.GetComponent<WordClick>().enabled = false;


			//visual writing words
			if(iTween.Count(wordClick) == 0 )
			{
				iTween.ScaleFrom(wordClick,iTween.Hash("scale",new Vector3(0,0,0),"time",0.5f));
			}
		}
			
		/// <summary>
		/// Adds listener to writeWordEvent 
		/// </summary>
		void OnEnable ()
		{
			EventManager.Instance.AddListener<WriteWordEvent>(writeWord);	
		}

		/// <summary>
		/// Removes listener to writeWordEvent 
		/// </summary>
		void OnDisable ()
		{
			EventManager.Instance.RemoveListener<WriteWordEvent>(writeWord);
		}

		/// <summary>
		/// Removes latest word if not empty
		/// </summary>
		public void removeWord ()
		{
			// The panel always holds one fixed child; with only that one there is no word to
			// remove.
			if(transform.childCount != 1)
			{
				removeWordEvent.target = transform.GetChild(transform.childCount - 2).gameObject;
				EventManager.Instance.Dispatch(removeWordEvent);
			}
		}
	}
}
