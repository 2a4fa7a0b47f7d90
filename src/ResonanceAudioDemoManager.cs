/*
 * Each frame, a ray from the viewport centre decides whether the cube is gazed at and sets its
 * colour. While the cube is gazed at, a click or a multi-tap teleports it.
 */
using UnityEngine;

public class ResonanceAudioDemoManager : MonoBehaviour
{
  public Camera mainCamera;
  public ResonanceAudioDemoCubeController cube;

  private void Start()
  {
    // Disable screen dimming.
    Screen.sleepTimeout = SleepTimeout.NeverSleep;
  }

  private void Update()
  {
    RaycastHit hit;

    // Controls exit of demo app at any time.
    if (Input.GetKeyDown(KeyCode.Escape))
    {
      Application.Quit();
    }

    bool isGazedAt = Physics.Raycast(mainCamera.ViewportPointToRay(0.5f * Vector2.one), out hit) &&
        hit.transform == cube.transform;
    cube.SetGazedAt(isGazedAt);
    if (!isGazedAt)
      return;

    // A mouse click counts only when there are no touches; a touch counts only in its Began phase
    // with a tap count above one.
    if ((Input.touchCount == 0 && Input.GetMouseButtonDown(0)) || (Input.touchCount > 0 &&
        Input.GetTouch(0).tapCount > 1 && Input.GetTouch(0).phase == TouchPhase.Began))
    {
      cube.TeleportRandomly();
    }
  }
}
