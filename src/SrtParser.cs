/*
 * Parses SubRip subtitle text into time-ordered blocks with a three-state reader (index, time
 * range, text) and answers which block covers a given second.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SRTParser
{
	public SRTParser(string textAssetResourcePath)
	{
		Load(Resources.Load<TextAsset>(textAssetResourcePath));
	}

	public SRTParser(TextAsset textAsset)
	{
		Load(textAsset);
	}

	private void Load(TextAsset textAsset)
	{
		if (textAsset == null)
		{
			Debug.LogError("Subtitle file is null");
			return;
		}
			
		// Lines split on "\r\n" or a bare "\n", so files saved with either ending yield blocks.
		var lines = textAsset.text.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);

		// Lines that fail to parse in Index or Time state are skipped without changing state, so
		// stray lines before a block are ignored.
		var state = eReadState.Index;
		_subtitles = new List<SubtitleBlock>();

		var index = 0;
		var from = 0.0;
		var to = 0.0;
		var text = "";
        for (var i = 0; i < lines.Length; ++i)
        {
			var line = lines[i];

			switch (state)
			{
				case eReadState.Index:
					if (!int.TryParse(line, out var value))
						continue;
					index = value;
					state = eReadState.Time;
					break;
				case eReadState.Time:
					// Turns the SRT millisecond comma into a dot so TimeSpan can parse it, e.g.
					// "00:01:02,500" becomes 62.5 seconds.
					line = line.Replace(',', '.');
					var times = line.Split(new[] { "-->" }, StringSplitOptions.RemoveEmptyEntries);
					if (times.Length != 2
						|| !TimeSpan.TryParse(times[0], out TimeSpan fromSpan)
						|| !TimeSpan.TryParse(times[1], out TimeSpan toSpan))
						continue;

					from = fromSpan.TotalSeconds;
					to = toSpan.TotalSeconds;

					state = eReadState.Text;
					break;
				case eReadState.Text:
					// Text lines are joined with newlines, including the blank line that ends the
					// block, so "Hi" then an empty line stores "Hi\n\n"; the file's last line also
					// closes a block.
					text += line + "\n";
					if (string.IsNullOrEmpty(line) || i == lines.Length - 1)
					{
						_subtitles.Add(new SubtitleBlock(index, from, to, text));
						text = string.Empty;
						state = eReadState.Index;
					}
					break; ;
			}
		}
	}

	/// <summary>
	/// Get subtitle for current time
	/// </summary>
	/// <returns>
	/// null if subtitles for given time were not found (file has ended)
	/// </returns>
	public SubtitleBlock GetForTime(double time)
	{
		// Linear scan for the first block ending at or after time, assuming ascending blocks; a
		// time in the gap before it gets Blank, one past the last block gets null.
		for (int i = 0; i < _subtitles.Count; ++i)
		{
			var subtitle = _subtitles[i];
			if (time <= subtitle.To)
			{
                if (subtitle.From > time)
                {
					return SubtitleBlock.Blank;
				}
				return subtitle;
			}
		}			
		return null;
	}

    //private fields
    private enum eReadState
    {
        Index,
        Time,
        Text
    }

	private List<SubtitleBlock> _subtitles;
}
