/*
 * Connects the check and restart buttons to the shared EventManager: each click dispatches a set
 * of events plus a sound. The panel in turn listens for score updates and activity completion to
 * refresh its score text and check button. Subscriptions exist only while the component is
 * enabled, so OnEnable and OnDisable must stay paired.
 */
using UnityEngine;
using UnityEngine.UI;

namespace lib
{
    public class ControlPanel : MonoBehaviour
    {
        public Button checkButton;
        public Button restartButton;
        public Text scoreText;
        public AudioClip checkSound;
        public AudioClip restartSound;

        /// <summary>
        /// These event objects are created once and reused on every click; only targetButton is set
        /// before a dispatch.
        /// </summary>
        private RestartEvent restartEvent = new RestartEvent();
        private CheckEvent checkEvent = new CheckEvent();
        private ColorKnobEvent colorKnobEvent = new ColorKnobEvent();
        private ResetKnobEvent resetKnobEvent = new ResetKnobEvent();

        /// <summary>
        /// Makes the check button usable again, undoing OnActComplete, then dispatches restart,
        /// knob reset and the restart sound in that order.
        /// </summary>
        private void OnClickRestart()
        {
            checkButton.gameObject.SetActive(true);
            checkButton.interactable = true;

            restartEvent.targetButton = restartButton;
            EventManager.Instance.Dispatch(restartEvent);
            EventManager.Instance.Dispatch(resetKnobEvent);
            EventManager.Instance.Dispatch(new SoundClipEvent() { audioClip = restartSound });
        }

        private void OnClickCheck()
        {
            checkButton.gameObject.SetActive(true);
            checkEvent.targetButton = checkButton;
            EventManager.Instance.Dispatch(checkEvent);
            EventManager.Instance.Dispatch(colorKnobEvent);
            EventManager.Instance.Dispatch(new SoundClipEvent() { audioClip = checkSound });
        }

        private void OnEnable()
        {
            checkButton.onClick.AddListener(OnClickCheck);
            restartButton.onClick.AddListener(OnClickRestart);

            EventManager.Instance.AddListener<UpdateScoreEvent>(OnUpdateScore);
            EventManager.Instance.AddListener<ActivityCompletedEvent>(OnActComplete);
        }

        private void OnDisable()
        {
            checkButton.onClick.RemoveListener(OnClickCheck);
            restartButton.onClick.RemoveListener(OnClickRestart);

            EventManager.Instance.RemoveListener<UpdateScoreEvent>(OnUpdateScore);
            EventManager.Instance.RemoveListener<ActivityCompletedEvent>(OnActComplete);
        }

        /// <summary>
        /// For example, a score of 3 with a total of 5 shows as "3 / 5".
        /// </summary>
        private void OnUpdateScore(UpdateScoreEvent e)
        {
            scoreText.text = e.score + " / " + e.totalScore;
        }

        /// <summary>
        /// Leaves the check button visible but unclickable until a restart enables it again.
        /// </summary>
        private void OnActComplete(ActivityCompletedEvent e)
        {
            checkButton.gameObject.SetActive(true);
            checkButton.interactable = false;
        }
    }
}
