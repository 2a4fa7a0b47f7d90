using System;
using System.Collections.Generic;

/// <summary>
/// The saved state of the quiz game: the chosen player, whether a game is in play, whether the
/// first play has counted its attempt, and the questions still to play.
/// </summary>
[Serializable]
public class GameSave
{
    public int playerSelected;
    public bool gamePlayState;
    public bool firstPlay = true;
    public List<int> notAnsweredQuestionsList;
}
