using UnityEngine;

/// <summary>
/// One timed block with its own colour; the start colour is what ResetColor returns to.
/// </summary>
[System.Serializable]
public class Timing
{
    // Start and EndPosition values used to position the GUI rectangle
    public float StartPosition;
    public float EndPosition;

    // Text or name used to display inside the GUI rectangle
    // [MultilineAttribute] allows the inspector to provide a larger textbox for entry
    [HideInInspector]
    public string Name;
    [Multiline]    
    public string Text;

    [HideInInspector]
    public Rect Rectangle;

    // Default GUI color for the Timing Block
    // StartColor is used when reseting the timing block
    [HideInInspector]
    public Color Color;
    [HideInInspector]
    public Color StartColor;

    /// <summary>
    /// Start may be greater than end, because Size is the absolute difference: start 5 and end 2
    /// give a Size of 3. Name and text may be null.
    /// </summary>
    public Timing(float start, float end, Color color, string name  = null, string text = null)
    {
        this.StartPosition = start;
        this.EndPosition = end;
        this.Color = this.StartColor = color;
        this.Name = name;
        this.Text = text;
        ResetColor();
    }

    // Read only property returns the length of the timing block
    public float Size { get { return Mathf.Abs(StartPosition - EndPosition); } }

    // Reset the color of the Timing block
    public void ResetColor()
    {
        Color = StartColor;
    }

    // Set the color of the Timing block directly
    public void SetColor(Color color, bool setStartColor = false)
    {
        this.Color = color;
        // Only with setStartColor true does the new colour survive a later ResetColor.
        if (setStartColor) { this.StartColor = color; }
    }

    // Get the color of the Timing block
    public Color GetColor()
    {
        return this.Color;
    }

    // Get the color of the Timing block at start
    public Color GetStartColor()
    {
        return this.StartColor;
    }
}
