using System;
using System.Collections.Generic;

/// <summary>
/// The answers of a true/false activity, one entry per sentence in question-then-sentence order.
/// </summary>
[Serializable]
public class TickCrossSave
{
    public List<bool> givenAnswers = new List<bool>();
    public List<bool> hasPlayed = new List<bool>();
}
