using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
namespace lib
{
	public class WordClick : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler {

		/// <summary>
		/// One event instance is reused for every click; only its target is changed.
		/// </summary>
		private WriteWordEvent writeWordEvent = new WriteWordEvent();
		public AudioClip clickSound;	//Plays sound on click


		//Color of text and word
		public Color32 wordColor{ get; set; }
		public Color32 wordColorOver;

		//Store sentenceParent
		public GameObject sentenceParent{ get; set; }

		/// <summary>
		/// Store color of background on awake
		/// </summary>
		private void Awake ()
		{
			// The prefab's original colour is kept so ResetSentences and OnPointerExit can restore
			// it.
			wordColor = GetComponent<Image>().color;
		}

		/// <summary>
		/// Writes word onClick and plays clickSound
		/// </summary>
		/// <param name="eventData">Event data.</param>
		public void OnPointerClick(PointerEventData eventData)
		{
			writeWordEvent.target = eventData.pointerPress;
			EventManager.Instance.Dispatch(writeWordEvent);

			EventManager.Instance.Dispatch(new SoundClipEvent{ audioClip = clickSound});
		}

		/// <summary>
		/// Changes background color on pointer enter if words are from the same sentence
		/// </summary>
		/// <param name="eventData">Event data.</param>
		public void OnPointerEnter(PointerEventData eventData)
		{
			// Hover colouring applies only while the tile is in its own sentence's word pool, not
			// in the write panel.
			if(sentenceParent == transform.parent.gameObject)
			{
				GetComponent<Image>().color = wordColorOver;
			}
		}

		/// <summary>
		/// Changes background color to default on pointer exit
		/// </summary>
		/// <param name="eventData">Event data.</param>
		public void OnPointerExit(PointerEventData eventData)
		{
			if(sentenceParent == transform.parent.gameObject)
			{
				GetComponent<Image>().color = wordColor;
			}
		}
	}
}
