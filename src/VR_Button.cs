using UnityEngine;
using UnityEngine.UI;

public class VR_Button : MonoBehaviour {

	// Reference to background
    public Image BackgroundImage;

	// Colors for the default and highlight states
	public Color NormalColor;
	public Color HighlightColor;
	 
	void Start () {

	}
	
	void Update () {

	}

	/// <summary>
	/// Gaze swaps the background between the two inspector colors, nothing else.
	/// </summary>
	public void OnGazeEnter()
	{
		BackgroundImage.color = HighlightColor;
	}
    
    public void OnGazeExit()
	{
		BackgroundImage.color = NormalColor;  
	}
}
