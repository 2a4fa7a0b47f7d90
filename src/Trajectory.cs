using UnityEngine;

/// <summary>
/// The cannon's aim arc, drawn on its LineRenderer: where a shot at velocity along forward flies.
/// </summary>
[RequireComponent(typeof(LineRenderer))]
public class Trajectory : MonoBehaviour
{
    public float velocity = 10f;
    public int points = 20;
    public float timeStep = 0.1f;

    void Update()
    {
        LineRenderer line = GetComponent<LineRenderer>();
        line.positionCount = points;
        for (int i = 0; i < points; i++)
        {
            float t = i * timeStep;
            line.SetPosition(i, transform.position + transform.forward * velocity * t + 0.5f * Physics.gravity * t * t);
        }
    }
}
