/*
 * Sets up lookup tables for word categories in Start. Six levels each name two categories
 * (CatLevel1–6), and each level has two six-word lists (A and B). Start maps the first level-1
 * category name to level-1 list A and prints from it. It then assigns the same array under that
 * key twice more, printing each time. Finally it fills WordCategoriesNames with the six
 * category-name pairs keyed 0 to 5.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerWordCollectables : MonoBehaviour
{
    /// <summary>
    /// Maps a level index from 0 to 5 to that level's pair of category names.
    /// </summary>
    Dictionary<int, string[]> WordCategoriesNames = new Dictionary<int, string[]>();
    /// <summary>
    /// Maps a category name to its word array, so each name can hold only one array.
    /// </summary>
    Dictionary<string, string[]> WordSubCategories = new Dictionary<string, string[]>();

    public List<string[]> MyACategoryList = new List<string[]>();
    public List<string[]> MyBCategoryList = new List<string[]>();
    public List<List<string[]>> MyMainCategoryList = new List<List<string[]>>();




    public string CategoryGeneral = ("General");

    public string[] CatLevel1 = { "Verbs", "Adjectives" };
    public string[] CatLevel2 = { "Countable", "Uncountable" };
    public string[] CatLevel3 = { "Objective", "Orientals" };
    /// <summary>
    /// Names repeat across levels, such as Countable in levels 2, 4 and 6, so a name-keyed table
    /// cannot tell their levels apart.
    /// </summary>
    public string[] CatLevel4 = { "Countable", "Adjectives" };
    public string[] CatLevel5 = { "Objective", "Verbs" };
    public string[] CatLevel6 = { "Countable", "Adjectives" };



    public string[] WordCategoriesA_Level1 = { "1SubCatA_word1", "1SubCatA_word2", "1SubCatA_word3", "1SubCatA_word4", "1SubCatA_word5", "1SubCatA_word6" };
    public string[] WordCategoriesB_Level1 = { "1SubCatB_word1", "1SubCatB_word2", "1SubCatB_word3", "1SubCatB_word4", "1SubCatB_word5", "1SubCatB_word6" };

    /// <summary>
    /// Levels 2 to 6 hold identical word texts; only level 1 carries a "1" prefix.
    /// </summary>
    public string[] WordCategoriesA_Level2 = { "SubCatA_word1", "SubCatA_word2", "SubCatA_word3", "SubCatA_word4", "SubCatA_word5", "SubCatA_word6" };
    public string[] WordCategoriesB_Level2 = { "SubCatB_word1", "SubCatB_word2", "SubCatB_word3", "SubCatB_word4", "SubCatB_word5", "SubCatB_word6" };

    public string[] WordCategoriesA_Level3 = { "SubCatA_word1", "SubCatA_word2", "SubCatA_word3", "SubCatA_word4", "SubCatA_word5", "SubCatA_word6" };
    public string[] WordCategoriesB_Level3 = { "SubCatB_word1", "SubCatB_word2", "SubCatB_word3", "SubCatB_word4", "SubCatB_word5", "SubCatB_word6" };

    public string[] WordCategoriesA_Level4 = { "SubCatA_word1", "SubCatA_word2", "SubCatA_word3", "SubCatA_word4", "SubCatA_word5", "SubCatA_word6" };
    public string[] WordCategoriesB_Level4 = { "SubCatB_word1", "SubCatB_word2", "SubCatB_word3", "SubCatB_word4", "SubCatB_word5", "SubCatB_word6" };

    public string[] WordCategoriesA_Level5 = { "SubCatA_word1", "SubCatA_word2", "SubCatA_word3", "SubCatA_word4", "SubCatA_word5", "SubCatA_word6" };
    public string[] WordCategoriesB_Level5 = { "SubCatB_word1", "SubCatB_word2", "SubCatB_word3", "SubCatB_word4", "SubCatB_word5", "SubCatB_word6" };

    public string[] WordCategoriesA_Level6 = { "SubCatA_word1", "SubCatA_word2", "SubCatA_word3", "SubCatA_word4", "SubCatA_word5", "SubCatA_word6" };
    public string[] WordCategoriesB_Level6 = { "SubCatB_word1", "SubCatB_word2", "SubCatB_word3", "SubCatB_word4", "SubCatB_word5", "SubCatB_word6" };


    // Use this for initialization
    void Start()
    {


        // Dictionary.Add throws ArgumentException if the key already exists, so this can run only
        // once per dictionary.
        WordSubCategories.Add(CatLevel1[0], WordCategoriesA_Level1);

        // The literal key matches only while CatLevel1[0] is "Verbs"; otherwise the lookup throws
        // KeyNotFoundException. The second [0] prints just the first character of the first word.
        print(WordSubCategories["Verbs"][0][0]);


        // Assigning through the indexer replaces an existing entry instead of throwing.
        WordSubCategories["Verbs"] = WordCategoriesA_Level1;

        print(WordSubCategories["Verbs"][0]);

        WordSubCategories[CatLevel1[0]] = WordCategoriesA_Level1;

        print(WordSubCategories[CatLevel1[0]][0]);



        // The indexer adds keys 0–5 here, since the dictionary starts empty.
        WordCategoriesNames[0] = CatLevel1;
        WordCategoriesNames[1] = CatLevel2;
        WordCategoriesNames[2] = CatLevel3;
        WordCategoriesNames[3] = CatLevel4;
        WordCategoriesNames[4] = CatLevel5;
        WordCategoriesNames[5] = CatLevel6;

    }





    // Update is called once per frame
    void Update()
    {

    }
}
