/*
 * Lets a word pin be dragged with the mouse across a surface on the "MouseMove" layer at a fixed
 * z. On release it drops into a free Slot found by a raycast on the "BoardSlot" layer, or goes
 * back to where it started. Movement and rotation after release run as coroutines, and each new
 * drag stops them first. The pin marks its new slot in use and frees the one it held before.
 * GameControllerDND gives the pin its id, is told after every release to recheck whether all pins
 * are placed, and later calls EvaluateTile, SetLocked and Reset.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Collider))]
[RequireComponent(typeof(DragRotatorReverse))]
public class BoardPinController : MonoBehaviour 
{
	/// <summary>
	/// Index into GameControllerDND.missingWord and also the value Slot.EvaluateCorrect compares,
	/// so a pin is correct only in the slot whose correctId matches it.
	/// </summary>
	private int id;
	public float floatHeight=3f;
	[Range(1f, 100f)]
	public float floatSmoothness=30f;
	private float raycastLength;
	private Vector3 targetPos;
	private Quaternion targetRot;
	/// <summary>
	/// The home pose captured in Start; Reset returns here and IsInStartPosition compares against
	/// it exactly.
	/// </summary>
	private Vector3 initPos;
	private Quaternion initRot;
	/// <summary>
	/// Slot the pin currently occupies, or null while the pin is away from every slot.
	/// </summary>
	private Slot lastUsed;
	/// <summary>
	/// While true, dragging and releasing do nothing; EvaluateTile sets it for a correct pin and
	/// Reset clears it.
	/// </summary>
	private bool locked;
	public GameControllerDND gm;



	/// <summary>
	/// Play-once flags: SoundBoolDrag is cleared on release so the select clip plays once per drag,
	/// and SoundBoolUP is cleared at every drag frame so the release clip plays once per return
	/// trip.
	/// </summary>
	private bool SoundBoolDrag;
	private bool SoundBoolUP;
	private bool SoundBoolBack;

	void Start()
	{
		raycastLength = 20f;
		initPos = transform.position;
		initRot = transform.rotation;
		// Identity rotation, used for pins sitting in a slot.
		targetRot = Quaternion.Euler(0f, 0f, 0f);
		locked = false;
	}

	void OnMouseDrag()
	{
		SoundBoolUP = false;
		SoundBoolBack = false;
		if (locked) 
		{
			return;
		}
		// Cancels any return trip still running, so it doesn't pull against the drag.
		StopAllCoroutines ();
		GetComponent<DragRotatorReverse> ().enabled = true;
		if (SoundBoolDrag == false) {
			AudioClipManager.MyVars.PlayASound (AudioClipManager.MyVars.DD_Select);
			SoundBoolDrag = true;
		}

		// The mask 1 << layer limits the ray to the "MouseMove" surface, so other colliders under
		// the cursor are ignored.
		if (Physics.Raycast (Camera.main.ScreenPointToRay (Input.mousePosition), out RaycastHit hit, raycastLength, 1 << LayerMask.NameToLayer ("MouseMove"))) 
		{
			targetPos = new Vector3 (hit.point.x, hit.point.y, floatHeight);
			// Moves at most floatSmoothness units per second: at 30 and 60 frames per second that
			// is 0.5 units a frame.
			transform.position = Vector3.MoveTowards(transform.position, targetPos, floatSmoothness*Time.deltaTime);
			// Lifting a pin out of a sentence-start slot restores its original word, undoing the
			// capital letter added on the drop.
			if (lastUsed != null && lastUsed.isInStartOfSentence) {
				transform.GetChild(0).GetChild(0).GetComponent<Text>().text = GetComponentInParent<GameControllerDND>().missingWord[id];
			}
			if (transform.rotation == targetRot)
			{
				GetComponent<DragRotatorReverse>().enabled = true;
			}
		}
	}

	void OnMouseUp()
	{
		if (locked) 
		{
			return;
		}
		GetComponent<DragRotatorReverse>().enabled = false;
		Cursor.visible = true;
		SoundBoolDrag = false;

		// Casts from the pin's collider centre rather than the cursor, so the slot chosen is the
		// one under the pin.
		Vector3 screenPos = Camera.main.WorldToScreenPoint(GetComponent<Collider>().bounds.center);
		if (Physics.Raycast (Camera.main.ScreenPointToRay (screenPos), out RaycastHit hit, raycastLength,1 << LayerMask.NameToLayer ("BoardSlot"))) 
		{
			Slot auxSlot = hit.collider.GetComponent<Slot>();
			if (!auxSlot.IsInUse ()) {
				var auxv = new Vector3 (hit.collider.transform.position.x, hit.collider.transform.position.y + 0.05f, hit.collider.transform.position.z+0.02f);
				StartCoroutine (ReturnToPos (auxv));
				StartCoroutine (ReturnToRotation (targetRot));

				// Frees the old slot before taking the new one. Dropping back onto the slot it
				// already holds finds it in use and sends the pin home.
				if (lastUsed != null)
					lastUsed.SetInUse (false);
				
				auxSlot.SetInUse (true);

				lastUsed = auxSlot;

				if (auxSlot.isInStartOfSentence == true) 
				{
					Text textAux = transform.GetChild (0).GetChild (0).GetComponent<Text> ();
					// Capitalizes the first letter, e.g. "dog" becomes "Dog".
					textAux.text = textAux.text.Substring (0, 1).ToUpper () + textAux.text.Substring (1);
				}
			} else {
				Reset ();
			}
		} else {
			Reset ();
		}
		// Runs after every unlocked release, placed or sent home, so the evaluate button tracks
		// the current board.
		gm.CheckWordsPlaced ();
	}

	/// <summary>
	/// The first leg goes to a point 0.1 lower in z, the second to the target. Trips home run at full
	/// speed; trips to a slot use a quarter. With floatSmoothness 30: home is 12 then 7.5 units/s,
	/// slot is 3 then 1.875 units/s.
	/// </summary>
	IEnumerator ReturnToPos(Vector3 target)
	{
		Vector3 tmpPos = new Vector3 (target.x, target.y, target.z-0.1f);
		float speed = floatSmoothness;
		if (target != initPos)
		{
			speed /= 4f;
		}
		// MoveTowards returns the target exactly once it is within one step, so this equality test
		// ends the loop.
		while (transform.position != tmpPos)
		{
			transform.position = Vector3.MoveTowards(transform.position, tmpPos, (speed/2.5f)*Time.deltaTime);
			yield return null;
		}
		// Only a trip home restores the starting rotation, and it starts after the first leg.
		if (target == initPos)
		{
			StartCoroutine (ReturnToRotation (initRot));
			if (SoundBoolUP == false) {
				SoundBoolUP = true;
				AudioClipManager.MyVars.PlayASound (AudioClipManager.MyVars.DD_Release);

			}

		}
		while (transform.position != target)
		{
			transform.position = Vector3.MoveTowards(transform.position, target, (speed/4f)*Time.deltaTime);
			yield return null;
			if (SoundBoolUP == false) {
				SoundBoolUP = true;
				AudioClipManager.MyVars.PlayASound (AudioClipManager.MyVars.DD_Release);
			}
		}
	}

	IEnumerator ReturnToRotation(Quaternion target)
	{
		// Turns 15 degrees per second for each unit of floatSmoothness, e.g. 450 degrees per
		// second at 30.
		float speed = floatSmoothness*15f;
		while (transform.rotation != target)
		{
			transform.rotation = Quaternion.RotateTowards(transform.rotation, target, speed*Time.deltaTime);
			yield return null;
		}
	}

	/// <summary>
	/// Shows child 1 for a correct slot and child 2 for a wrong one. A correct pin is locked and
	/// its coroutines stopped so it stays put. Without a slot it hides child 1 and returns false.
	/// </summary>
	public bool EvaluateTile()
	{
		if (lastUsed != null)
		{
			var evaluation = lastUsed.EvaluateCorrect (id);
			transform.GetChild(0).GetChild(1).gameObject.SetActive(evaluation);
			transform.GetChild(0).GetChild(2).gameObject.SetActive(!evaluation);
			if (evaluation)
			{
				locked = true;
				StopAllCoroutines ();
			}
			return evaluation;
		}
		transform.GetChild (0).GetChild(1).gameObject.SetActive (false);
		return false;
	}

	public void SetId(int id)
	{
		this.id = id;
	}

	public bool GetLocked()
	{
		return locked;
	}

	public void SetLocked(bool val)
	{
		locked = val;
	}

	public Slot GetLastUsed()
	{
		return lastUsed;
	}

	public void Reset()
	{
		transform.GetChild (0).GetChild (0).GetComponent<Text> ().text = GetComponentInParent<GameControllerDND> ().missingWord [id];
		// Restores x and z from the starting rotation but keeps the current y angle.
		Quaternion tmpRot = Quaternion.Euler(new Vector3(initRot.eulerAngles.x, transform.rotation.eulerAngles.y, initRot.eulerAngles.z)) ;

		StartCoroutine (ReturnToRotation (tmpRot));

		StartCoroutine (ReturnToPos(initPos));
		// Unlocks the pin so a wrongly placed one can be dragged again after evaluation.
		locked = false;
		
		transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
		transform.GetChild(0).GetChild(2).gameObject.SetActive(false);
		if (lastUsed != null) {
			lastUsed.SetInUse (false);
			lastUsed = null;
		}
	}

	/// <summary>
	/// Exact comparison, so it is true only after both return coroutines have fully finished.
	/// </summary>
	public bool IsInStartPosition()
	{
		if (transform.position == initPos && transform.rotation == initRot)
		{
			return true;
		}
		return false;
	}
}
