/*
 * Base for activity managers. While enabled it listens for check, restart and switch events, and
 * it wraps each subclass's OnCheck and OnRestart with shared bookkeeping. A check marks the
 * activity checked, counts an attempt and enables the next-activity control. A restart clears the
 * checked state and the score and disables that control. Both then re-evaluate completion and
 * publish the score. An activity is complete when score equals totalScore, which also raises
 * ActivityCompletedEvent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace lib
{
    public abstract class MainManager : MonoBehaviour
    {

        private UpdateScoreEvent updateScoreEvent = new UpdateScoreEvent();
        private ActivityCompletedEvent activityCompletedEvent = new ActivityCompletedEvent();
        private NextActivityEvent nextActivityEvent = new NextActivityEvent();

        // Leave list<> cause child have declared list<>
        public List<GameObject> ActivityObjects;
        public ActivityData activityData;
        public SwitchEvent Switch { get; set; }

        public abstract void OnRestart(RestartEvent e);
        public abstract void OnCheck(CheckEvent e);

        public virtual void Start()
        {
            updateScore();
            CheckCompleted();
        }

        void OnSwitch(SwitchEvent e)
        {
            Switch = e;
        }

        public virtual void OnEnable()
        {
            EventManager.Instance.AddListener<CheckEvent>(SetCheck);
            EventManager.Instance.AddListener<RestartEvent>(SetRestart);
            EventManager.Instance.AddListener<SwitchEvent>(OnSwitch);
        }

        public virtual void OnDisable()
        {
            EventManager.Instance.RemoveListener<CheckEvent>(SetCheck);
            EventManager.Instance.RemoveListener<RestartEvent>(SetRestart);
            EventManager.Instance.RemoveListener<SwitchEvent>(OnSwitch);
            // Stops every running iTween tween when the manager is disabled.
            iTween.Stop();
        }

        void SetRestart(RestartEvent e)
        {
            activityData.isChecked = false;
            OnRestart(e);
            nextActivityEvent.isEnabled = false;
            EventManager.Instance.Dispatch(nextActivityEvent);
            // The score is zeroed after the subclass's OnRestart, so completion and the published
            // score always start from zero.
            activityData.score = 0;
            CheckCompleted();
            updateScore();
        }

        void SetCheck(CheckEvent e)
        {
            activityData.isChecked = true;
            activityData.attempts++;
            OnCheck(e);
            nextActivityEvent.isEnabled = true;
            EventManager.Instance.Dispatch(nextActivityEvent);
            CheckCompleted();
            updateScore();
        }

        void CheckCompleted()
        {
            // With totalScore 5, only a score of exactly 5 completes the activity.
            if (activityData.score == activityData.totalScore)
            {
                activityData.isCompleted = true;
                EventManager.Instance.Dispatch(activityCompletedEvent);
            }
            else
            {
                activityData.isCompleted = false;
            }
        }

        public virtual void updateScore()
        {
            // totalScore must be set above zero before Start, because Start publishes the score
            // and this throws on zero.
            if (activityData.totalScore == 0)
            {
                throw new NotImplementedException("totalScore NOT initialized !!");
            }
            updateScoreEvent.score = activityData.score;
            updateScoreEvent.totalScore = activityData.totalScore;

            EventManager.Instance.Dispatch(updateScoreEvent); //this is for Main activity managers!!!
        }

    }
}
