using System.Collections;
using UnityEngine;

namespace lib
{
    /// <summary>
    /// A full-screen fade over the scene, on a prefab that starts opaque. FadeIn fades to opaque and
    /// FadeOut to clear; each removes its own canvas when done. A canvas outlives the scene it was
    /// made in, so it covers a scene swap until it is removed.
    /// </summary>
    public class FaderCanvas : MonoBehaviour
    {
        public CanvasGroup canvasGroup;
        public float fadeTime = 0.5f;

        void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }

        public IEnumerator FadeIn()
        {
            yield return Fade(0, 1);
        }

        public IEnumerator FadeOut()
        {
            yield return Fade(1, 0);
        }

        IEnumerator Fade(float from, float to)
        {
            for (float t = 0; t < fadeTime; t += Time.unscaledDeltaTime)
            {
                canvasGroup.alpha = Mathf.Lerp(from, to, t / fadeTime);
                yield return null;
            }
            canvasGroup.alpha = to;
            Destroy(gameObject);
        }
    }
}
