using UnityEngine;

/// Controls the demo cube object in the Sound Design Tool scene.
[RequireComponent(typeof(Renderer))]
public class ResonanceAudioDemoCubeController : MonoBehaviour {
  private Material material;

  private void Start () {
    // Accessing material gives this renderer its own instance, so recoloring leaves others
    // unchanged.
    material = GetComponent<Renderer>().material;
    SetGazedAt(false);
  }

  /// Set the hover state of the cube.
  public void SetGazedAt (bool gazedAt) {
    material.color = gazedAt ? Color.green : Color.red;
  }

  /// Move to a random point on a sphere around the listener at a distance between 1.5 and 3.5
  /// meters inclusive with a height of 0.5 to 1.0 meters.
  public void TeleportRandomly () {
    Vector3 direction = Random.onUnitSphere;
    direction.y = Mathf.Clamp(direction.y, 0.5f, 1f);
    // Random.value 0 to 1 gives 1.5 to 3.5; 0.5 gives 2.5.
    float distance = 2 * Random.value + 1.5f;
    transform.localPosition = distance * direction;
  }
}
