using UnityEngine;
using UnityEngine.UI;

namespace lib
{
    /// <summary>
    /// Marks a sentence put right: its image turns the correct colour until the restart resets
    /// the knobs and removes the mark.
    /// </summary>
    public class CorrectKnob : MonoBehaviour
    {
        public Color32 correctColor = new Color32(200, 255, 180, 255);

        void Awake()
        {
            GetComponent<Image>().color = correctColor;
        }

        void OnEnable()
        {
            EventManager.Instance.AddListener<ResetKnobEvent>(OnResetKnob);
        }

        void OnDisable()
        {
            EventManager.Instance.RemoveListener<ResetKnobEvent>(OnResetKnob);
        }

        private void OnResetKnob(ResetKnobEvent e)
        {
            GetComponent<Image>().color = new Color32(255, 255, 255, 255);
            Destroy(this);
        }
    }
}
