/*
 * Clickable item of the matching activity. A click dispatches a MakePairEvent naming the pressed
 * object, plus a SoundClipEvent carrying its clip. While not selected, hovering tweens child index
 * 1 to hidden with whichever fill, alpha or rotation effects are flagged, and leaving tweens it
 * back. ResetEffect snaps every effect back to shown at once and clears selection. Awake records
 * the start position that shuffling and cancelling use.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace lib {
	public class Single : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
	{
		public int pairId;
		public bool primary = false;

		public bool fillEffect;
		public bool rotateEffect;

		#region HEADER
		[Header("Reveal Effect")]
		#endregion
		public bool alphaEffect = true;
		public int rotateAmount = 90;
		/// <summary>
		/// Length in seconds of each reveal tween, limited to 0–10.
		/// </summary>
		[SerializeField] [Range (0f, 10f)] float effectDuration = 0.3f;
		public Vector3 startPosition { get; set; }
		public Vector3 initPosition { get; set; }
		public bool selected { get; set; }

		MakePairEvent makePairEvent = new MakePairEvent ();
		#region HEADER
		[Space(20)]
		#endregion
		public AudioClip clickSound;

		private void Awake() {
			initPosition = transform.localPosition;
			startPosition = transform.localPosition;
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			makePairEvent.target = eventData.pointerPress;
			EventManager.Instance.Dispatch (makePairEvent);
			EventManager.Instance.Dispatch (new SoundClipEvent {audioClip = clickSound});

		}

		/// <summary>
		/// iTween calls this by name when Pair.CancelPair finishes scaling the single back. It
		/// re-enables the single and moves it to the front of its siblings.
		/// </summary>
		void OnCompleteScaleTween() {
			enabled = true;
			transform.SetAsFirstSibling ();
		}

		public void OnPointerEnter(PointerEventData eventData)
		{
			if (!selected) {				
				if (fillEffect) {
					FillAmountEffect (0);
				}
				if (alphaEffect) {
					AlphaOverEffect (0);
				}
				if (rotateEffect) {
					RotateAroundEffect (rotateAmount);
				}

			}
		}

		/// <summary>
		/// The tween starts from the current alpha, so an interrupted fade carries on smoothly. For
		/// example, alpha 0.4 on exit tweens from 0.4 to 1 over 0.3 s.
		/// </summary>
		public void AlphaOverEffect(int to) {
			iTween.ValueTo (gameObject, iTween.Hash (
				"from", transform.GetChild (1).GetComponent<CanvasGroup> ().alpha,
				"to", to,
				"time", effectDuration,
				"onUpdateTarget", gameObject,
				"onUpdate", "onTweenAlphaUpdate"));

		}
		public void FillAmountEffect(int to) {
			
			iTween.ValueTo (gameObject, iTween.Hash (
				"from", transform.GetChild (1).GetComponent<UnityEngine.UI.Image> ().fillAmount,
				"to", to,
				"time", effectDuration,
				"onUpdateTarget", gameObject,
				"onUpdate", "onTweenFillUpdate"));
		}

		public void RotateAroundEffect(int to) {
			iTween.ValueTo (gameObject, iTween.Hash (
				"from", transform.GetChild(1).transform.eulerAngles.y,
				"to", to,
				"time", effectDuration,
				"onUpdateTarget", gameObject,
				"onUpdate", "onTweenRotateUpdate"));
		}

		/// <summary>
		/// iTween calls this and the next two updates by name, passing each step's value.
		/// </summary>
		void onTweenAlphaUpdate(float value) {
			transform.GetChild (1).GetComponent<CanvasGroup> ().alpha = value;
		}

		void onTweenFillUpdate(float value) {
			transform.GetChild (1).GetComponent<UnityEngine.UI.Image> ().fillAmount = value;
		}

		void onTweenRotateUpdate(float value) {
			// Only the y angle changes; x and z are kept as they were.
			transform.GetChild (1).transform.eulerAngles = new Vector3(transform.GetChild(1).transform.eulerAngles.x, value, transform.GetChild(1).transform.eulerAngles.z);
		}

		public void OnPointerExit(PointerEventData eventData)
		{
			if (!selected) {				
				if (fillEffect) {
					FillAmountEffect (1);
				}
				if (alphaEffect) {
					AlphaOverEffect (1);
				}
				if (rotateEffect) {
					RotateAroundEffect (0);
				}
			}
		}

		/// <summary>
		/// Resets all three effects whatever the flags say, so child 1 must have both an Image and
		/// a CanvasGroup.
		/// </summary>
		public void ResetEffect() {
			transform.GetChild (1).GetComponent<UnityEngine.UI.Image> ().fillAmount = 1;
			transform.GetChild (1).GetComponent<CanvasGroup> ().alpha = 1;
			transform.GetChild (1).transform.eulerAngles = Vector3.zero;
			selected = false;
		}







	}
}
