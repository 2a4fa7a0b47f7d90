using System;

namespace lib
{
    /// <summary>
    /// Score and state of one activity, kept on the scene's SceneData.
    /// </summary>
    [Serializable]
    public class ActivityData
    {
        public int score;
        public int totalScore;
        public int attempts;
        public bool isChecked;
        public bool isCompleted;
    }
}
