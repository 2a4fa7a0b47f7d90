/*
 * On its first collision the bomb plays its explosion, pushes any crate it hit and hides itself;
 * Update destroys the object once the explosion stops playing.
 */
using UnityEngine;

public class Bomb : MonoBehaviour {

	public ParticleSystem explosion;
	[Range(1f, 1000f)]
	public float forcePower = 200f;
	public ParticleSystem sparkles;

	private bool exploded;
	private Animator anim;
	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator>();
		exploded = false;
	}


	void OnCollisionEnter(Collision c)
	{
		explosion.Play ();
		if (c.gameObject.CompareTag("Crate"))
		{
			// Force is velocity times forcePower plus 5 times forcePower upward; at 200 that adds
			// 1000 upward.
			c.rigidbody.AddForce (GetComponent<Rigidbody> ().velocity*forcePower + 5*Vector3.up*forcePower);
		}
		sparkles.Stop ();
		// Turning off collider, physics and mesh stops further hits while the explosion plays on.
		GetComponent<SphereCollider> ().enabled = false;
		GetComponent<Rigidbody> ().isKinematic = true;
		GetComponent<MeshRenderer> ().enabled = false;
		exploded = true;
	}

	void Update()
	{
		if (exploded == true && explosion.isPlaying == false) 
		{
			Destroy (this.gameObject);
		}
	}
}
