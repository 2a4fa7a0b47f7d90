/*
 * Holds a board slot's occupancy flag and the id it accepts; EvaluateCorrect is true only when the
 * given id equals correctId.
 */
using UnityEngine;
using UnityEngine.UI;

public class Slot : MonoBehaviour {

	public bool isInStartOfSentence;
	public int correctId;
	public bool inUse;



	public void SetInUse(bool state)
	{
		inUse = state;
	}

	public bool IsInUse()
	{
		return inUse;
	}

	public bool EvaluateCorrect(int id)
	{
		return id == correctId;
	}

	public void SetCorrectId(int id)
	{
		correctId = id;
	}
}
