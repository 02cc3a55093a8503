/*
 * Builds the report screen that lists each question of the selected world and pattern, which were
 * stored in LocalStorage by the pattern report screen. initLevelRow gets the questions from
 * ReportQuestionsModel and clones one row per question into a UIGrid. Each row shows the equation
 * as text, a colored marker for its score and a "correct / total" label. While building the rows
 * it records every question id in disAllQuestionId, and the ids scoring under 80% in
 * disInCorrectQuestionId. It also stores whether the questions are comparisons. RePlayButtonTapped
 * uses these to hand the question ids to the comparison mini game or to QuestionGenerator, then
 * loads the matching game scene.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ReportQuestionsManager : MonoBehaviour
{
    /// <summary>
    /// Font given to the "MORE" label of the extra row built at the end of initLevelRow.
    /// </summary>
    public UIFont m_Cartoonist_kooky1;
    public GameObject m_InGameBG;
    public GameObject m_LevelGridContaimer;
    public GameObject m_Level_Row;
    public GameObject m_BackButton;

    public UILabel m_OperatorTitle;
    public UILabel m_Description;
    public UIFont m_Font;

    public GameObject m_SoundManager;
    private SoundManager soundManager;

    public GameObject m_VerticalScrollBar;
    public GameObject m_RePlayButton;
    public GameObject m_CharIcon;

    private int iNumberOfRow;
    /// <summary>
    /// When true, initLevelRow appends a "MORE" row; MoreRowTapped clears it before rebuilding.
    /// </summary>
    private bool isShowMoreNutton;

    /// <summary>
    /// These row child references are reassigned for every row built, so after initLevelRow they
    /// point at the last row's children.
    /// </summary>
    private Transform lbl_WorldTitle;
    private Transform tr_GrayBar;
    private Transform tr_RedBar;
    private Transform lbl_PercentCorrect;
    private Transform tr_Arrow;
    Transform tr_TickMark;
    private Transform Tr_Circle;
    private Transform tr_Filler_Bar;
    Transform lbl_OutOf;

    private float scrW;
    private float scrH;
    private float factor;
    /// <summary>
    /// How far the aspect ratio exceeds 4:3. It is 0 at 1024x768 and about 0.444 at 16:9, and is
    /// used to widen each row's gray bar.
    /// </summary>
    private float diff;

    Vector3 v3Scale = Vector3.one;
    /// <summary>
    /// Set true only at the end of Start and cleared by the back and replay handlers, so only the
    /// first of those taps acts.
    /// </summary>
    private bool isTouchEnabled;
    private bool isFristTimeDraw = true;

    Vector3 v3_Arrow = Vector3.one;
    /// <summary>
    /// Maps each row's lower-cased name to its question id for every question listed.
    /// RePlayButtonTapped replays this set when no question falls below 80%.
    /// </summary>
    Dictionary<String, int> disAllQuestionId = new Dictionary<string, int>();
    /// <summary>
    /// Same keys and values as disAllQuestionId, restricted to questions scoring under 80%,
    /// including those never answered.
    /// </summary>
    Dictionary<String, int> disInCorrectQuestionId = new Dictionary<string, int>();
    void Start()
    {
        // Writes the flag to storage before any rows are built.
        LocalStorage.Instance.SetBool("IS_SHOW_MORE_IN_QUESTION_DETAILS_REPORT", true);
        scrW = Screen.width;
        scrH = Screen.height;
        factor = scrW / scrH;
        diff = factor - (1024f / 768f);

        UIEventListener.Get(m_BackButton).onClick += BackButtonTapped;
        UIEventListener.Get(m_RePlayButton).onClick += RePlayButtonTapped;

        int worldId = LocalStorage.Instance.GetInt("REPORT_SELECTED_WORLD_ID");

        // Only world ids 1 to 5 set a title; other ids leave the label text unchanged.
        if (worldId == 1)
        {
            m_OperatorTitle.text = "Addition".ToUpper();
        }
        else if (worldId == 2)
        {
            m_OperatorTitle.text = "Subtraction".ToUpper();
        }
        else if (worldId == 3)
        {
            m_OperatorTitle.text = "Multiplication".ToUpper();
        }
        else if (worldId == 4)
        {
            m_OperatorTitle.text = "Division".ToUpper();
        }  
        else if (worldId == 5)  
        {
            m_OperatorTitle.text = "Comparison".ToUpper();
        }      

        // The description was stored by the pattern screen when the pattern row was tapped.
        m_Description.text = LocalStorage.Instance.GetString("REPORT_SELECTED_PETTERN_DESCRIPTION");

        initLevelRow();

        soundManager = m_SoundManager.GetComponent<SoundManager>();

        if (iNumberOfRow > 0)
        {
        }
        // Random.Range with integer bounds excludes the upper bound, so the sprite is one of
        // "char_01" to "char_04".
        m_CharIcon.GetComponent<UISprite>().spriteName = "char_0" + UnityEngine.Random.Range(1, 5);
        isTouchEnabled = true;
        // Hides the loading dialog shown by the tap handler that opened this scene.
        Etcetera.HideProgressDialog();

        ReSizeBg();
    }

    /// <summary>
    /// Widens the background by how much wider than 4:3 the screen is. At 16:9, x grows by about
    /// 48.9% and y by about 2.2%, and z is set to 0.
    /// </summary>
    void ReSizeBg()
    {
        Vector3 v3;
        v3 = new Vector3();

        float w = (float)Screen.width;
        float h = (float)Screen.height;
        float factor12 = w / h;
        float diff12 = factor12 - (4f / 3f);

        v3 = m_InGameBG.transform.localScale;
        m_InGameBG.transform.localScale = (new Vector3(v3.x + (v3.x * diff12 * 1.1f), v3.y + (v3.y * diff12 * 0.05f), 0));
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape acts like the back button; BackButtonTapped does not read its argument, so
            // null is passed.
            BackButtonTapped(null);
        }
    }

    /// <summary>
    /// Creates one row per ReportQuestion of the stored world and pattern, then optionally a "MORE"
    /// row, and requests a grid reposition.
    /// </summary>
    private void initLevelRow()
    {
        List<ReportQuestion> disRow = new List<ReportQuestion>();

        disRow = getReportQuestion();

        for (int nCounter = 0; nCounter < disRow.Count; nCounter++)
        {
            ReportQuestion proCurrentQuiz = disRow[nCounter];
            float totalQuiz = proCurrentQuiz.totalCount;
            float totalQuizCorrect = proCurrentQuiz.correctCount;
            // A question with no attempts scores 0 instead of dividing by zero; for example, 3
            // correct of 4 gives 75.
            float percentScore = totalQuiz > 0 ? (totalQuizCorrect / totalQuiz) * 100 : 0;

            LocalStorage.Instance.GetBool("IS_SHOW_MORE_IN_QUESTION_DETAILS_REPORT");

            Transform rowInstance = GameObject.Instantiate(m_Level_Row.transform) as Transform;
            // Disables the prefab's press-scale effect on question rows.
            rowInstance.gameObject.GetComponent<UIButtonScale>().enabled = false;
            rowInstance.transform.parent = m_LevelGridContaimer.transform;
            rowInstance.localPosition = new Vector3(0, 0, 0);
            rowInstance.localScale = new Vector3(1, 1, 1);

            lbl_WorldTitle = rowInstance.FindChild("WorldTitle");
            tr_GrayBar = rowInstance.FindChild("1GrayBar");
            tr_RedBar = rowInstance.FindChild("2RedBar");
            lbl_PercentCorrect = rowInstance.FindChild("PercentCorrect");
            tr_Arrow = rowInstance.FindChild("Arrow");
            tr_TickMark = rowInstance.FindChild("TickMark");
            Tr_Circle = rowInstance.FindChild("Circle_Bg");
            tr_Filler_Bar = rowInstance.FindChild("Filler_Bg");
            lbl_OutOf = rowInstance.FindChild("OutOf");


            v3Scale = tr_GrayBar.transform.localScale;
            // Stretches the bar by 74.5% of diff; for example, a scale of 800 at diff 0.444
            // becomes about 1064.9.
            tr_GrayBar.transform.localScale = new Vector3(v3Scale.x + (v3Scale.x * diff * 0.745f), v3Scale.y, v3Scale.z);

            tr_RedBar.localPosition = new Vector3(-(tr_GrayBar.transform.localScale.x * 0.5f), tr_RedBar.localPosition.y, tr_RedBar.localPosition.z);
            // The title starts one tick-mark width to the right of the bar's left text edge,
            // leaving room for the marker placed in front of it.
            lbl_WorldTitle.localPosition = new Vector3(-(tr_GrayBar.transform.localScale.x * 0.48f) + tr_TickMark.localScale.x, lbl_WorldTitle.localPosition.y, lbl_WorldTitle.localPosition.z);
            tr_Arrow.localPosition = new Vector3(tr_GrayBar.transform.localScale.x * 0.48f, tr_Arrow.localPosition.y, tr_Arrow.localPosition.z);
            Tr_Circle.localPosition = new Vector3(tr_Arrow.localPosition.x - 130f, Tr_Circle.localPosition.y, Tr_Circle.localPosition.z);
            lbl_PercentCorrect.localPosition = new Vector3(tr_Arrow.localPosition.x - 130 + 40, lbl_PercentCorrect.localPosition.y, lbl_PercentCorrect.localPosition.z);
            tr_Filler_Bar.localPosition = new Vector3(tr_Arrow.localPosition.x - 130f, tr_Filler_Bar.localPosition.y, tr_Filler_Bar.localPosition.z);
            // Centres the tick marker half its width inside the bar's left text edge, on the
            // arrow's y and z.
            tr_TickMark.localPosition = new Vector3(-(tr_GrayBar.transform.localScale.x * 0.48f) + tr_TickMark.localScale.x * 0.5f, tr_Arrow.localPosition.y, tr_Arrow.localPosition.z);

            BoxCollider bc = rowInstance.gameObject.GetComponent<BoxCollider>();
            bc.size = new Vector2(tr_GrayBar.transform.localScale.x, bc.size.y);

            string quizQuestion = string.Empty;

            // Builds the equation text with its answer from the two operands; type ids other than
            // 1 to 5 leave the text empty. Each case also rewrites IS_COMPARE_OPARATOR, so after
            // the loop the stored flag reflects the last row's type, which is what
            // RePlayButtonTapped reads.
            switch (proCurrentQuiz.nQuizTypeId)
            {
                case 1:                    
                    LocalStorage.Instance.SetBool("IS_COMPARE_OPARATOR", false);
                    quizQuestion = string.Format("{0} + {1} = {2}", proCurrentQuiz.nOperand1, proCurrentQuiz.nOperand2, (proCurrentQuiz.nOperand1 + proCurrentQuiz.nOperand2));
                    break;
                case 2:                    
                    LocalStorage.Instance.SetBool("IS_COMPARE_OPARATOR", false);
                    quizQuestion = string.Format("{0} - {1} = {2}", proCurrentQuiz.nOperand1, proCurrentQuiz.nOperand2, (proCurrentQuiz.nOperand1 - proCurrentQuiz.nOperand2));
                    break;
                case 3:                    
                    LocalStorage.Instance.SetBool("IS_COMPARE_OPARATOR", false);
                    quizQuestion = string.Format("{0} x {1} = {2}", proCurrentQuiz.nOperand1, proCurrentQuiz.nOperand2, (proCurrentQuiz.nOperand1 * proCurrentQuiz.nOperand2));
                    break;
                case 4:                    
                    LocalStorage.Instance.SetBool("IS_COMPARE_OPARATOR", false);
                    quizQuestion = string.Format("{0} ÷ {1} = {2}", proCurrentQuiz.nOperand1, proCurrentQuiz.nOperand2, (proCurrentQuiz.nOperand1 / proCurrentQuiz.nOperand2));
                    break;
                case 5:                   
                    LocalStorage.Instance.SetBool("IS_COMPARE_OPARATOR", true);
                    // The relation symbol is chosen from the numeric operands, while the displayed
                    // operands are their string forms; for example, 7 and 3 give ">".
                    string strCompareOperator = proCurrentQuiz.nOperand1 > proCurrentQuiz.nOperand2 ? ">" : proCurrentQuiz.nOperand1 < proCurrentQuiz.nOperand2 ? "<" : "=";
                    quizQuestion = string.Format("{0} {1} {2}", proCurrentQuiz.strOperand1, strCompareOperator, proCurrentQuiz.strOperand2);
                    break;
            }
            tr_TickMark.gameObject.SetActive(true);

            // Marker color: green at 50% or more, red above 0 and below 50%, and white at 0.
            if (percentScore > 0)
            {
                // The int cast truncates the score: 66.67% becomes 66, giving "World_Row_034_"
                // followed by the row index. The index keeps names unique within one build.
                rowInstance.name = "World_Row_0" + ( 100 - (int)percentScore ) + "_" + nCounter;
                if (percentScore >= 50)
                {
                    tr_TickMark.GetComponent<UISprite>().spriteName = "EllipseGreen";
                }
                else
                {
                    tr_TickMark.GetComponent<UISprite>().spriteName = "EllipseRed";
                }
            }
            else
            {
                tr_TickMark.GetComponent<UISprite>().spriteName = "EllipseWhite";
                // No underscore before the index, for example "World_Row_1003" for row 3. This
                // still cannot collide with a scored name, because those always contain "_" after
                // the score part.
                rowInstance.name = "World_Row_100" + nCounter;
            }
            disAllQuestionId.Add(rowInstance.name.ToLower(), proCurrentQuiz.nQuestionsId);
            // For example, 3 of 4 (75%) is added to the incorrect set, while 4 of 5 (80%) is not.
            if (percentScore < 80)
            {
                disInCorrectQuestionId.Add(rowInstance.name.ToLower(), proCurrentQuiz.nQuestionsId);
            }

            float maxbarWidth = tr_GrayBar.transform.localScale.x;
            float barWidth = (maxbarWidth * percentScore) / 100;
            if (percentScore == 0 && totalQuiz != 0)
            {
                barWidth = maxbarWidth;
            }
            // The filler is hidden on every question row regardless of score.
            tr_Filler_Bar.gameObject.SetActive(false);
            if (percentScore > 0 && percentScore <= 100)
            {
                // Floats with whole values print without decimals, so this reads like "3 / 4". It
                // is shown only for scores in (0, 100], 14 left of the arrow and enlarged by 1.4.
                string totalQuizStatistics = string.Format("{0} / {1}", totalQuizCorrect, totalQuiz);
                lbl_OutOf.gameObject.SetActive(true);
                lbl_OutOf.GetComponent<UILabel>().text = totalQuizStatistics;
                lbl_OutOf.transform.localPosition = new Vector3(tr_Arrow.localPosition.x - 14, lbl_OutOf.transform.localPosition.y, lbl_OutOf.transform.localPosition.z);
                lbl_OutOf.localScale = lbl_OutOf.localScale * 1.4f;
            }
            else
            {                
                lbl_OutOf.GetComponent<UILabel>().text = string.Empty;
            }
            lbl_WorldTitle.GetComponent<UILabel>().text = quizQuestion;
            lbl_WorldTitle.gameObject.GetComponent<UILabel>().lineWidth = (int)(tr_GrayBar.transform.localScale.x * 0.825f);
            // The title is enlarged by 1.4 on each row, after its wrap width is set to 82.5% of
            // the bar width.
            lbl_WorldTitle.localScale = lbl_WorldTitle.localScale * 1.4f;

            if (percentScore > 0)
            {
                // Only rows with a positive score get the tap handler.
                UIEventListener.Get(rowInstance.gameObject).onClick += rowTapped;
            }
            else
            {
                tr_Arrow.gameObject.SetActive(false);
            }

            proCurrentQuiz = null;

            v3_Arrow = tr_GrayBar.localScale;
            iNumberOfRow++;
            // The arrow, circle, filler and percent label are hidden at the end of every pass,
            // whatever the branches above enabled.
            tr_Arrow.gameObject.SetActive(false);
            Tr_Circle.gameObject.SetActive(false);
            tr_Filler_Bar.gameObject.SetActive(false);
            lbl_PercentCorrect.gameObject.SetActive(false);
        }
        // The "MORE" row reuses the prefab as a 150-wide white button captioned by the percent
        // label, with the title, circle, filler, red bar and arrow hidden.
        if (isShowMoreNutton)
        {
            /// more button
            Transform rowInstance = GameObject.Instantiate(m_Level_Row.transform) as Transform;

            rowInstance.transform.parent = m_LevelGridContaimer.transform;
            rowInstance.localPosition = new Vector3(0, 0, 0);
            rowInstance.localScale = new Vector3(1, 1, 1);

            lbl_WorldTitle = rowInstance.FindChild("WorldTitle");
            tr_GrayBar = rowInstance.FindChild("1GrayBar");
            tr_RedBar = rowInstance.FindChild("2RedBar");
            lbl_PercentCorrect = rowInstance.FindChild("PercentCorrect");
            tr_Arrow = rowInstance.FindChild("Arrow");
            Tr_Circle = rowInstance.FindChild("Circle_Bg");
            tr_Filler_Bar = rowInstance.FindChild("Filler_Bg");

            lbl_WorldTitle.gameObject.SetActive(false);
            Tr_Circle.gameObject.SetActive(false);
            tr_Filler_Bar.gameObject.SetActive(false);


            tr_GrayBar.GetComponent<UISprite>().spriteName = "button_without_text";
            tr_GrayBar.transform.localScale = new Vector3(150, tr_GrayBar.transform.localScale.y, tr_GrayBar.transform.localScale.z);
            tr_GrayBar.GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 1f);
            tr_RedBar.gameObject.SetActive(false);

            lbl_PercentCorrect.GetComponent<UILabel>().text = "MORE";
            lbl_PercentCorrect.localPosition = new Vector3(0, 0, -3);
            lbl_PercentCorrect.localScale = new Vector3(40, 40, 40);
            lbl_PercentCorrect.GetComponent<UILabel>().color = new Color(1f, 1f, 1f, 1f);
            lbl_PercentCorrect.GetComponent<UILabel>().font = m_Cartoonist_kooky1;
            tr_Arrow.gameObject.SetActive(false);

            // This name does not follow the question-row layout, and its key is never added to the
            // question dictionaries.
            rowInstance.name = "World_Row_9999999";
            UIEventListener.Get(rowInstance.gameObject).onClick += MoreRowTapped;
        }
        // Requests that UIGrid reposition its children, including the rows just added.
        m_LevelGridContaimer.GetComponent<UIGrid>().repositionNow = true;
    }

    private void MoreRowTapped(GameObject go)
    {
        // Acts only while the "MORE" row is meant to be shown. The flag is cleared before
        // rebuilding, so no second "MORE" row is added.
        if (!isShowMoreNutton)
        {
            return;
        }

        isFristTimeDraw = false;
        isShowMoreNutton = false;
        go.SetActive(false);
        initLevelRow();
    }

    /// <summary>
    /// Handler attached to rows with a positive score; its body is empty, so tapping those rows has
    /// no effect here.
    /// </summary>
    private void rowTapped(GameObject go)
    {
    }

    List<ReportQuestion> getReportQuestion()
    {
        // Both keys are written by the pattern report screen before it loads this scene.
        int worldId = LocalStorage.Instance.GetInt("REPORT_SELECTED_WORLD_ID");
        string pattersId = LocalStorage.Instance.GetString("REPORT_SELECTED_PETTERN_ID");        

        return ReportQuestionsModel.getInstance().getReportQuestionsListForWorldAndPattersType(worldId, pattersId);
    }

    /// <summary>
    /// Returns to ReportPetternScene behind a loading dialog.
    /// </summary>
    private void BackButtonTapped(GameObject go)
    {
        if (!isTouchEnabled)
        {
            return;
        }

        Etcetera.ShowProgressDialog(string.Empty, "Loading...");
        isTouchEnabled = false;

        soundManager.PlayAudio(SoundManager.PLAY_LIST.BOTTON_SOUND);
        SceneManager.ChangeScene("ReportPetternScene");
    }

    /// <summary>
    /// Starts a replay of this report's questions. It logs the tap, sets the game to world 1 and
    /// level 1, and records that play began from ReportQuestionScene. The compare flag stored
    /// during initLevelRow selects the comparison mini game or the regular game.
    /// </summary>
    private void RePlayButtonTapped(GameObject go)
    {
        if (!isTouchEnabled)
        {
            return;
        }

        GameEvents.logFlurryEventWithParams("REPORT_GAME_PLAY_BUTTON_TAP", null);            
        isTouchEnabled = false;


        soundManager.PlayAudio(SoundManager.PLAY_LIST.BOTTON_SOUND);

        Settings.get().worldId = 1;
        Settings.get().levelId = 1;
        LocalStorage.Instance.SetBool("PLAY_GAME_FROM_REPORT", true);
        LocalStorage.Instance.SetString("PLAY_GAME_FROM_REPORT_SCENE_NAME", "ReportQuestionScene");
        if (LocalStorage.Instance.GetBool("IS_COMPARE_OPARATOR"))
        {
            // Questions under 80% are replayed when there are any; otherwise every listed question
            // is passed.
            if (disInCorrectQuestionId.Count > 0)
            {
                MiniGameCompareModel.getInstance().getQuizLevelForQuestionsIds(disInCorrectQuestionId);
            }
            else
            {
                MiniGameCompareModel.getInstance().getQuizLevelForQuestionsIds(disAllQuestionId);
            }
            SceneManager.ChangeScene("MiniGame_CompareCard", true);
        }
        else
        {
            // Same choice for the regular game: the incorrect set if it is non-empty, else all
            // questions, passed to QuestionGenerator before loading inGameScene.
            if (disInCorrectQuestionId.Count > 0)
            {
                QuestionGenerator.getInstance().getQuizLevelForQuestionsIds(disInCorrectQuestionId);
            }
            else
            {
                QuestionGenerator.getInstance().getQuizLevelForQuestionsIds(disAllQuestionId);
            }
            SceneManager.ChangeScene("inGameScene", true);
        }
    }
}
