/*
 * Tests that the activity framework counts each CheckEvent as one attempt, marks the activity
 * completed only when the score set by the check equals totalScore, and clears that on
 * RestartEvent. Build makes the managers and a test activity inside Host.Build, counts
 * ActivityCompletedEvent dispatches, and runs one frame so the components start before any event
 * is sent.
 */
using System;
using System.Linq;
using lib;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ActivityFrameworkTests : EngineTest
    {
        /// <summary>An activity whose check sets the score it is told to.</summary>
        class FixedScoreActivity : lib.MainManager
        {
            public int scoreOnCheck;
            public override void OnCheck(CheckEvent e) { activityData.score = scoreOnCheck; }
            public override void OnRestart(RestartEvent e) { }
        }

        FixedScoreActivity activity;
        int completions;

        void Build(int totalScore)
        {
            Host.Build(() =>
            {
                new GameObject("Managers", typeof(EventManager), typeof(SaveLoadManager), typeof(MainSettings));
                activity = new GameObject("Activity").AddComponent<FixedScoreActivity>();
                activity.activityData = new ActivityData { totalScore = totalScore };
            });
            EventManager.Instance.AddListener<ActivityCompletedEvent>(e => completions++);
            // The frame lets the activity start and check its totalScore; setup errors show up in
            // Host.Errors only after this.
            Host.Frame();
        }

        [Fact]
        public void ZeroTotalScoreThrows()
        {
            Build(0);
            // A totalScore of 0 must give exactly one error, and it must be a
            // NotImplementedException.
            Assert.IsType<NotImplementedException>(Host.Errors.Single());
        }

        [Fact]
        public void EachCheckIsOneAttemptAndOnlyTheFullScoreCompletes()
        {
            Build(2);
            Assert.Empty(Host.Errors);
            foreach (int score in new[] { 1, 3, 2 })
            {
                activity.scoreOnCheck = score;
                EventManager.Instance.Dispatch(new CheckEvent());
                // With totalScore 2, a score of 1 leaves the activity open, 3 does not complete it
                // either, and only 2 completes it.
                Assert.Equal(score == 2, activity.activityData.isCompleted);
            }
            Assert.Equal(3, activity.activityData.attempts);
            // Three checks give three attempts but only one completion event, the one for score 2.
            Assert.Equal(1, completions);

            EventManager.Instance.Dispatch(new RestartEvent());
            Assert.False(activity.activityData.isCompleted);
            Assert.Equal(0, activity.activityData.score);
        }
    }
}
