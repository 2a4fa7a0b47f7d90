/*
 * On click, dispatches a SoundClipEvent and loads sceneName from bundleName. A bundleName left
 * empty is set in Start to the lesson bundle path.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace lib
{
    public class SceneLoader : MonoBehaviour, IPointerClickHandler
    {
        public string bundleName;
        public string sceneName;

        void Start()
        {
            
            if (string.IsNullOrEmpty(bundleName))
                bundleName = AssetBundleLoader.Instance.LessonBundlePath;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            EventManager.Instance.Dispatch(new SoundClipEvent());
            AssetBundleLoader.Instance.loadScene(sceneName, bundleName, true);
        }
    }
}
