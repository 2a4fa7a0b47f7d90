using UnityEngine;

namespace lib
{
    /// <summary>
    /// Per-scene settings of an activity: its score data, the lesson and scene ids that key its save,
    /// and whether it saves.
    /// </summary>
    public class SceneData : MonoBehaviour
    {
        public ActivityData activityData = new ActivityData();
        public string lessonID;
        public string sceneID;
        public bool enableSave = true;
    }
}
