/*
 * Immutable subtitle entry with start and end in seconds and a precomputed Length. Blank is one
 * shared, lazily created empty entry, so gaps compare equal by reference.
 */
using UnityEngine;

public class SubtitleBlock
{
	/// <summary>
	/// Part of subtitles where no any subtitle was provided
	/// </summary>
	static private SubtitleBlock _blank;
	static public SubtitleBlock Blank
	{
		get { return _blank ?? (_blank = new SubtitleBlock(0, 0.0, 0.0, string.Empty)); }
	}

	public int Index { get; private set; }
	public double Length { get; private set; }
	public double From { get; private set; }
	public double To { get; private set; }
	public string Text { get; private set; }

	public SubtitleBlock(int index, double @from, double to, string text)
	{
		Index = index;
		From = from;
		To = to;
		Length = to - from;
		Text = text;
	}
}
