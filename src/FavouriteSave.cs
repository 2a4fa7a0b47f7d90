/*
 * Serializable favourites data: each entry pairs a lesson ID with the displayed English text that
 * AddWords uses to match it back to a row.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class FavouriteSave {
    public List<FavouriteSaveContainer> favouriteList = new List<FavouriteSaveContainer>();

}

[Serializable]
public class FavouriteSaveContainer {
    public string lesson;
    public string EnglishWord;
}
