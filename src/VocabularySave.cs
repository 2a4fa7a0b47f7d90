using System;
using System.Collections.Generic;

/// <summary>
/// Which rows of a lesson's vocabulary have been heard, one flag per row in AddWords' row order.
/// </summary>
[Serializable]
public class VocabularySave
{
    public List<bool> hasPlayedList = new List<bool>();
}
