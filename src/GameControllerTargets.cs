/*
 * Runs a fill-in-the-blank shooting exercise in which triad entry 0 of each question's WordSet is
 * the correct answer. Start splits each question into words, widens every blank to fit its
 * candidates and shows the first question. NextQuestion and SlideQuestion move through the
 * questions cyclically, rebuilding the sentence, the target labels and the blank overlays. A hit
 * Target reports to UpdateAnsweredTarget, which records the answer, updates the score strip and
 * ends the exercise once all questions are answered. Restart then clears all answers or only the
 * wrong ones. Shooting is locked while the board drops in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using System;
using DG.Tweening;

public class GameControllerTargets : MonoBehaviour
{
    public GameObject board;
    public Gun gun;
    public GameObject targets;


    public LineRenderer traj;
    public GameObject score;
    public GameObject currentUI;
    public GameObject restartButton;
    public UnityEngine.UI.Button[] wordSelectors;
    public UnityEngine.UI.Text QuestionText;
    public UnityEngine.UI.Text[] targetsText;
    [TextArea]//field that holds all the questions
    public string[] questions;
    public WordSet[] words;
    private int currentLevel;
    /// <summary>
    /// Permutation of target indices, starting as 0..n-1 for n target children; ShuffleArray
    /// reshuffles it in place and rows of idTable are copied from it.
    /// </summary>
    int[] transpose;

    /// <summary>
    /// Per question, its words after splitting on spaces; CreateSubArrays replaces blank words with
    /// padded underscore runs.
    /// </summary>
    string[][] q;
    /// <summary>
    /// Copies of each WordSet triad, indexed like words.
    /// </summary>
    string[][] a;

    List<Text> AnswersTextList;//holds all the answers-text that the user will fill
    Animator boardAnim;

    /// <summary>
    /// One row per question: idTable[level][k] is the triad index shown on the k-th targetsText
    /// label and given to that target as its id, so the target with id 0 carries the correct
    /// answer.
    /// </summary>
    int[][] idTable;
    public bool[] answered;
    /// <summary>
    /// Sibling index of the target shot for each question, or -1 while it is unanswered.
    /// </summary>
    int[] shotTargets;
    int correctAnswered;
    int totalAnswered;

    /// <summary>
    /// Counts restarts; the restart button is only made interactable again while this is below 2.
    /// </summary>
    int RestartTimes=0;

    /// <summary>
    /// Removing the listener pairs with the AddListener in OnEnable, so re-enabling does not stack
    /// Restart calls.
    /// </summary>
    void OnDisable()
    {
        restartButton.GetComponent<UnityEngine.UI.Button>().onClick.RemoveListener(Restart);
        restartButton.GetComponent<UnityEngine.UI.Button>().interactable = false;
    }

    void OnEnable()
    {
        restartButton.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(Restart);
    }

    void Start()
    {

        board.GetComponent<Animator>().cullingMode = AnimatorCullingMode.AlwaysAnimate;
        totalAnswered = 0;
        correctAnswered = 0;

        boardAnim = board.GetComponent<Animator>();

        a = new string[words.Length][];

        q = new string[questions.Length][];

        AnswersTextList = new List<Text>();

        // Starts at -1 so that the pre-increment in the first NextQuestion lands on question 0.
        currentLevel = -1;

        transpose = new int[targets.transform.childCount];
        for (int i = 0; i < transpose.Length; i++)
        {
            transpose[i] = i;
        }

        AssignIdsToTargets();

        answered = new bool[questions.Length];
        for (int i = 0; i < answered.Length; i++)
        {
            answered[i] = false;
        }


        shotTargets = new int[questions.Length];
        for (int i = 0; i < shotTargets.Length; i++)
        {
            shotTargets[i] = -1;
        }




        for (int i = 0; i < questions.Length; i++)
        {

            // A space before each newline makes Split(' ') leave the newline at the start of the
            // following word, where CreateSubArrays and AdjustQuestion test for it; for example,
            // "the\nboy" becomes the words "the" and "\nboy".
            if (questions[i].Contains("\n"))
            {
                questions[i] = questions[i].Replace("\n", " \n");
            }

        }



        // Sized after the newline edit, so each row matches the word count that ListsToArrays will
        // split out.
        for (int i = 0; i < q.Length; i++)
        {

            q[i] = new string[questions[i].Split(' ').Length];
        }

        // CreateSubArrays reads a[i] for every question index, so words needs at least as many
        // entries as questions.
        for (int i = 0; i < a.Length; i++)
        {
            a[i] = new string[words[i].triad.Length];
            for (int j = 0; j < words[i].triad.Length; j++)
            {
                a[i][j] = words[i].triad[j];
            }
        }


        // Blanks must be padded before NextQuestion lays out the first sentence.
        CreateSubArrays();

        NextQuestion();

        GetComponentInParent<ExZoomIn>().ExTotal = questions.Length;
    }

    /// <summary>
    /// Gives every question its own shuffled target layout; the shared transpose keeps shuffling
    /// from its last order.
    /// </summary>
    void AssignIdsToTargets()
    {
        idTable = new int[questions.Length][];//constructed with the level size
        for (int i = 0; i < idTable.Length; i++)
        {
            idTable[i] = new int[targets.transform.childCount];
            ShuffleArray(ref transpose);
            transpose.CopyTo(idTable[i], 0);

        }
    }

    /// <summary>
    /// Reshuffles the layout of one question only; Restart uses this for wrongly answered
    /// questions, so correctly answered ones keep their layout.
    /// </summary>
    void AssignIdsToTargets(int change)
    {

        idTable[change] = new int[targets.transform.childCount];
        ShuffleArray(ref transpose);
        transpose.CopyTo(idTable[change], 0);

    }

    /// <summary>
    /// Fills q from questions word by word; each row of q must already be sized to that question's
    /// split count.
    /// </summary>
    void ListsToArrays()
    {
        int j;
        int i = 0;
        foreach (var item in questions)
        {
            j = 0;
            foreach (var jtem in item.Split(' '))
            {
                q[i][j] = jtem;
                j++;
            }
            i++;
        }
    }

    /// <summary>
    /// Hides the board and advances cyclically (with 3 questions, level 2 wraps to 0). It then
    /// restores the target locks and labels, moves the marker and rebuilds the sentence. An earlier
    /// answer is shown again, and TableEnter drops the board back in one second later.
    /// </summary>
    public void NextQuestion()
    {
        TableExit();

        currentLevel = ++currentLevel % questions.Length;
        // EnableAll on the first child resets every sibling target; an answered question then
        // locks all but the shot one again.
        targets.transform.GetChild(0).GetComponent<Target>().EnableAll();
        if (answered[currentLevel] == true)
        {
            targets.transform.GetChild(shotTargets[currentLevel]).GetComponent<Target>().DisableAdjacent();

        }

        int i = 0;
        foreach (var item in targetsText)
        {
            item.color = Color.white;
            item.text = words[currentLevel].triad[idTable[currentLevel][i]];
            // The label's fourth ancestor holds its Target, which gets the same triad index as its
            // id, so a hit compares that id against 0.
            item.transform.parent.parent.parent.parent.GetComponent<Target>().id = idTable[currentLevel][i];
            i++;
        }
        UpdateCurrentIndex();

        SetQuestion();
   

        if (answered[currentLevel])
        {
            // The shot target's label is applied again to the blank overlays that SetQuestion just
            // rebuilt, recolouring them as well.
            ReplaceAnswer(targets.transform.GetChild(shotTargets[currentLevel]).GetChild(1).GetChild(0).GetChild(1).GetChild(0).GetComponent<Text>());

        }


        // TableEnter sets drop; Update re-enables shooting only once that drop animation has
        // played through.
        Invoke("TableEnter", 1);

    }

    /// <summary>
    /// Works like NextQuestion but skips the board animation, the gun lock and the marker move;
    /// SlideQuestion steps through several questions with it.
    /// </summary>
    void NextQuestionInstant()
    {
        currentLevel = ++currentLevel % questions.Length;
        targets.transform.GetChild(0).GetComponent<Target>().EnableAll();
        if (answered[currentLevel] == true)
        {
            targets.transform.GetChild(shotTargets[currentLevel]).GetComponent<Target>().DisableAdjacent();

        }

        int i = 0;
        foreach (var item in targetsText)
        {
            item.color = Color.white;
            item.text = words[currentLevel].triad[idTable[currentLevel][i]];
            item.transform.parent.parent.parent.parent.GetComponent<Target>().id = idTable[currentLevel][i];
            i++;
        }


        SetQuestion();

        if (answered[currentLevel])
        {
            ReplaceAnswer(targets.transform.GetChild(shotTargets[currentLevel]).GetChild(1).GetChild(0).GetChild(1).GetChild(0).GetComponent<Text>());

        }
    }

    public void SlideQuestion(int buttonId)//for sliding between the Questions
    {

        if (currentLevel != buttonId)
        {
            // Forward steps from the current question to the chosen one, kept non-negative: with 5
            // questions, going from 3 to 1 gives ((-2 % 5) + 5) % 5 = 3 steps, visiting 4, 0 and
            // 1.
            int numberOfClicks = ((buttonId - currentLevel) % questions.Length + questions.Length) % questions.Length;
            for (int i = 0; i < numberOfClicks; i++)
            {
                NextQuestionInstant();
            }
            currentLevel = buttonId;
            AudioClipManager.MyVars.PlayASound(AudioClipManager.MyVars.UIclick);
            UpdateCurrentIndex();

        }
    }

    /// <summary>
    /// Per-question markers start at score child 2, after the score text at child 1; the
    /// current-question indicator is placed 25 units below the marker.
    /// </summary>
    void UpdateCurrentIndex()
    {
        RectTransform index = score.transform.GetChild(currentLevel + 2).GetComponent<RectTransform>();
        currentUI.GetComponent<RectTransform>().localPosition = new Vector3(index.localPosition.x, index.localPosition.y - 25, 0);
    }

    /// <summary>
    /// The old overlays must be destroyed before AdjustQuestion adds new ones to AnswersTextList,
    /// because ReplaceAnswer fills them by index.
    /// </summary>
    void SetQuestion()
    {
        DestroyAllGeneratedAnswers();
        AdjustQuestion();



    }
    /// <summary>
    /// Rewinds the board animator on layer 0 if it is in Word_drop, clears drop and schedules the
    /// gun lock.
    /// </summary>
    void TableExit()
    {

        if (boardAnim.GetCurrentAnimatorStateInfo(0).IsName("Word_drop"))
        {
            board.GetComponent<Animator>().Play(0, 0, 0);
        }
        board.GetComponent<Animator>().SetBool("drop", false);

        StartCoroutine(DisableGun());
    }

    void TableEnter()
    {
        board.GetComponent<Animator>().SetBool("drop", true);

        AudioClipManager.MyVars.PlayASound(AudioClipManager.MyVars.PinakidaDrop);
    }

    /// <summary>
    /// Resumes after the next frame's Update, so this lock overrides any re-enable that Update
    /// makes from the old Word_drop state.
    /// </summary>
    IEnumerator DisableGun()
    {

        yield return null;
        gun.ChangeCanShoot(false);
        traj.enabled = false;

        foreach (var item in wordSelectors)
        {
            item.interactable = false;
        }



    }

    public void GreenCorrect(Text ans)
    {
        ans.color = Color.green;
        for (int i = 0; i < AnswersTextList.Count; i++)
        {
            AnswersTextList[i].color = Color.green;
        }
    }

    public void RedWrong(Text ans)
    {

        ans.color = Color.red;
        for (int i = 0; i < AnswersTextList.Count; i++)
        {
            AnswersTextList[i].color = Color.red;
        }
    }

    /// <summary>
    /// Shows marker child 1 for a correct shot or child 2 for a wrong one, then updates the counts
    /// and the "correct/questions" text. Once every question is answered, it ends and scores the
    /// exercise and zooms out. Finally the shot label is spread over the blanks.
    /// </summary>
    public void UpdateAnsweredTarget(bool cor, int targetIndex)
    {
        GameObject index = score.transform.GetChild(currentLevel + 2).gameObject;
        if (cor)
        {
            index.transform.GetChild(1).gameObject.SetActive(true);
            index.transform.GetChild(2).gameObject.SetActive(false);
            AudioClipManager.MyVars.PlayASound(AudioClipManager.MyVars.Ex_CorrectSound);
        }
        else
        {
            index.transform.GetChild(2).gameObject.SetActive(true);
            index.transform.GetChild(1).gameObject.SetActive(false);
            AudioClipManager.MyVars.PlayASound(AudioClipManager.MyVars.Ex_WrongSound);

        }

        totalAnswered++;
        answered[currentLevel] = true;
        shotTargets[currentLevel] = targetIndex;

        if (cor)
        {
            correctAnswered++;
        }
        score.transform.GetChild(1).GetComponent<Text>().text = correctAnswered.ToString() + "/" + questions.Length.ToString();
        if (totalAnswered == questions.Length)
        {
            gun.exEnded = true;
            Cursor.visible = true;

            GetComponentInParent<ExZoomIn>().ExScore = correctAnswered;
            GetComponentInParent<ExZoomIn>().ZoomOut_();

            if (RestartTimes < 2)
                restartButton.GetComponent<UnityEngine.UI.Button>().interactable = true;
        }


        ReplaceAnswer(targets.transform.GetChild(targetIndex).GetChild(1).GetChild(0).GetChild(1).GetChild(0).GetComponent<Text>());
    }

    /// <summary>
    /// If every answered question was right, it clears all answers and markers and reshuffles all
    /// layouts. Otherwise it keeps and recounts correct answers, while clearing wrong ones and
    /// giving them a new layout. Either way, play resumes at the first unanswered or wrong
    /// question.
    /// </summary>
    public void Restart()
    {
        AudioClipManager.MyVars.PlayASound(AudioClipManager.MyVars.UIclick_);

        RestartTimes++;
        restartButton.GetComponent<UnityEngine.UI.Button>().interactable = false;
        gun.ChangeUIEnabled(false);
        // qNum is one before the question to resume at, because NextQuestion advances by one;
        // Length - 1 wraps to question 0.
        int qNum = questions.Length - 1;
        bool wrongFlag = false;


        if (correctAnswered == totalAnswered)//RESTART BUTTON
        {
            for (int i = 0; i < questions.Length; i++)
            {
                shotTargets[i] = -1;
                answered[i] = false;
                score.transform.GetChild((i + 2)).GetChild(1).gameObject.SetActive(false);
                score.transform.GetChild((i + 2)).GetChild(2).gameObject.SetActive(false);
            }
            correctAnswered = 0;
            totalAnswered = 0;
            score.transform.GetChild(1).GetComponent<Text>().text = correctAnswered + "/" + questions.Length.ToString();

            AssignIdsToTargets();

        }
        else //SHOW FIRST WRONG ANSWER BUTTON
        {
            correctAnswered = 0;
            totalAnswered = 0;
            for (int i = 0; i < questions.Length; i++)
            {
                if (answered[i] == false)
                {
                    if (wrongFlag == false)
                    {
                        wrongFlag = true;

                        // For example, a first gap at question 2 of 4 gives qNum 1, while a gap at
                        // question 0 gives qNum 3, which NextQuestion wraps to 0.
                        if (i == 0)
                        {
                            qNum = questions.Length - 1;
                        }
                        else
                            qNum = i - 1;
                    }
                }
                else if (idTable[i][shotTargets[i]] == 0)//then the answer is correct
                {
                    // The entry idTable gave the shot target is triad index 0, the correct one, so
                    // this answer stays and is counted.
                    correctAnswered++;
                    totalAnswered++;
                    
                }
                else//wrong answer
                {
                    if (wrongFlag == false )
                    {
                        wrongFlag = true;

                        if (i == 0)
                        {
                            qNum = questions.Length - 1;
                        }
                        else
                            qNum = i - 1;
                    }

                    shotTargets[i] = -1;
                    answered[i] = false;
                    score.transform.GetChild((i + 2)).GetChild(1).gameObject.SetActive(false);
                    score.transform.GetChild((i + 2)).GetChild(2).gameObject.SetActive(false);
                    AssignIdsToTargets(i);
                    
                }

            }
            score.transform.GetChild(1).GetComponent<Text>().text = correctAnswered.ToString() + "/" + questions.Length.ToString();
        }

        // SlideQuestion jumps to qNum with instant steps, then NextQuestion advances one more step
        // with the full board animation.
        SlideQuestion(qNum);
        NextQuestion();
        gun.exEnded = false;

        GetComponentInParent<ExZoomIn>().ZoomInByRestart();

    }

    /// <summary>
    /// Turns shooting and the word selectors back on once Word_drop has run past its end
    /// (normalized time above 1), and keeps doing so every frame while that state lasts.
    /// </summary>
    void Update()
    {

        if (boardAnim.GetCurrentAnimatorStateInfo(0).IsName("Word_drop"))
        {
            if (boardAnim.GetCurrentAnimatorStateInfo(0).normalizedTime > 1)
            {
                gun.ChangeCanShoot(true);
                traj.enabled = true;
                foreach (var item in wordSelectors)
                {
                    item.interactable = true;
                }
            }
        }
    }

    /// <summary>
    /// Makes 2n random pair swaps; Range with a float maximum of n - 0.001, cast to int, yields
    /// 0..n-1. Equal indices are skipped because the add-subtract swap would zero the element when
    /// i equals j.
    /// </summary>
    void ShuffleArray(ref int[] a)
    {
        for (int k = 0; k < a.Length * 2; k++)
        {
            int i = (int)UnityEngine.Random.Range(0, a.Length - 0.001f);
            int j = (int)UnityEngine.Random.Range(0, a.Length - 0.001f);
            if (i != j)
            {
                a[i] = a[i] + a[j];
                a[j] = a[i] - a[j];
                a[i] = a[i] - a[j];
            }
        }
    }

    /// <summary>
    /// Matches the counter-th blank of question i with the counter-th " ... " part of every triad
    /// entry, and adds underscores until the blank is wider than the widest part plus 20. A leading
    /// newline and one trailing non-underscore character, such as a comma, are kept; "___," for
    /// parts "went" and "ran" grows past width("went") + 20 and keeps its ",".
    /// </summary>
    void CreateSubArrays()
    {
        TextGenerator t = new TextGenerator();
        TextGenerationSettings settings = QuestionText.GetGenerationSettings(QuestionText.rectTransform.rect.size);

        ListsToArrays();//converts the questions string list to an temporary double string array for editing 

        for (int i = 0; i < q.Length; i++)
        {
            int counter = 0;
            for (int j = 0; j < q[i].Length; j++)
            {
                if (q[i][j].Contains("_"))
                {
                    float width = 0;

                    foreach (var item in a[i])
                    {
                        print(item.Length);
                        if (t.GetPreferredWidth(item.Split(new String[] { " ... " }, StringSplitOptions.None)[counter], settings) > width)
                        {
                            width = t.GetPreferredWidth(item.Split(new String[] { " ... " }, StringSplitOptions.None)[counter], settings);
                        }
                    }

                    string edge, trail;
                    edge = "___";
                    if (q[i][j][0] == '\n')
                    {
                        edge = "\n" + "___";
                    }

                    trail = "";

                    if (q[i][j][q[i][j].Length - 1] != '_')
                        trail = q[i][j][q[i][j].Length - 1].ToString();

                    while (t.GetPreferredWidth(edge, settings) < width + 20)
                    {
                        edge += "_";
                    }

                    q[i][j] = edge + trail;
                    counter++;
                }
            }
        }
    }

    //Used to fit the text-holder (underscored word) beside the question till the new-line. Otherwise it would start all over again.
    private void AdjustQuestion()
    {
        // Builds QuestionText word by word while xPosition tracks the current line's width,
        // measured on a hidden clone. Each blank word also gets an empty Text overlay at that x
        // offset, sized to the blank, for ReplaceAnswer to fill.
        QuestionText.text = "";
        int counter = 0;
        float xPosition = 0f;

        /*****DUMMY TEXT*****/
        Text dummy = Instantiate(QuestionText, QuestionText.transform.parent);
        dummy.gameObject.SetActive(false);

        float goingTowards = QuestionText.rectTransform.rect.width;

        for (int i = 0; i < q[currentLevel].Length; i++)
        {
            dummy.text = q[currentLevel][i];
            if ((q[currentLevel][i].Contains("\n")) || ((xPosition + dummy.preferredWidth) > goingTowards))//if the new word is going beyond the limit or have to start a new line
            {
                xPosition = 0;

            }

            if (!q[currentLevel][i].Contains("_"))
            {
                QuestionText.text += (q[currentLevel][i] + " ");
            }
            else
            {

                Text t2 = Instantiate(QuestionText, QuestionText.transform.parent);
                t2.name = "Answer" + (counter + 1).ToString();
                t2.transform.localPosition = new Vector3(QuestionText.transform.localPosition.x + xPosition, QuestionText.transform.localPosition.y, 0);
                t2.alignment = TextAnchor.LowerCenter;
                // A trailing punctuation character is dropped from the sizing text, so the overlay
                // covers only the underscores.
                if (q[currentLevel][i][q[currentLevel][i].Length - 1] != '_')
                    t2.text = (q[currentLevel][i].Remove(q[currentLevel][i].Length - 1));
                else
                    t2.text = (q[currentLevel][i]);

                QuestionText.text += (q[currentLevel][i]) + " ";
                t2.GetComponent<RectTransform>().sizeDelta = new Vector2(t2.preferredWidth, (QuestionText.preferredHeight));//fit the ___ size to the empty text component
                t2.text = "";
                AnswersTextList.Add(t2);//add the copy text to my list (used for correct - wrong answers)
                counter++;
            }

            dummy.text = q[currentLevel][i] + " ";
            xPosition += dummy.preferredWidth;//next input of text holder should be placed to th right by the previous word's width

        }

        UnityEngine.Object.Destroy(dummy.gameObject);
    }


    /// <summary>
    /// Colours the shot label and the overlays green when the label equals triad entry 0, otherwise
    /// red, then puts its i-th " ... " part into overlay i; "went ... home" fills two blanks with
    /// "went" and "home".
    /// </summary>
    public void ReplaceAnswer(Text ans)
    {
        if (ans.text == words[currentLevel].triad[0])//if the word is the first on the list, the answer is correct
        {
            GreenCorrect(ans);

        }
        else
        {
            RedWrong(ans);

        }
        for (int i = 0; i < AnswersTextList.Count; i++)
        {
            AnswersTextList[i].text = ans.text.Split(new String[] { " ... " }, StringSplitOptions.None)[i];
        }
    }

    //It destroys the previous ____ instance (of the previous question) and its corresponding copy
    private void DestroyAllGeneratedAnswers()
    {
        for (int i = 0; i < AnswersTextList.Count; i++)
        {
            UnityEngine.Object.Destroy(AnswersTextList[i].gameObject);
        }
        AnswersTextList.Clear();
    }


}
