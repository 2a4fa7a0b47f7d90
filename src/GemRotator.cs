using UnityEngine;

public class GemRotator : MonoBehaviour {

	[Range(1f, 100f)]
	public float rotateSpeed;

	// Use this for initialization
	void Start () {
		// Needs an Animator exactly five parents up. AlwaysAnimate keeps it running when off
		// screen.
		transform.parent.parent.parent.parent.parent.GetComponent<Animator> ().cullingMode = AnimatorCullingMode.AlwaysAnimate;
	}
	
	// Update is called once per frame
	void Update () {
		// rotateSpeed is degrees per second about the local up axis.
		transform.Rotate (rotateSpeed*Vector3.up*Time.deltaTime);
	}
}
