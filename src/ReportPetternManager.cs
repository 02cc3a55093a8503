/*
 * Builds the report screen that lists the patterns of one operator world. Start reads the selected
 * world id from LocalStorage and sets the title. initLevelRow then gets that world's patterns from
 * ReportPatternModel and clones one row prefab per pattern into a UIGrid, stretching each row to
 * the screen's aspect ratio. The pattern id is encoded into each row's GameObject name, and its
 * description is kept in disDescription. This lets rowTapped recover both, store them in
 * LocalStorage and load ReportQuestionScene. isTouchEnabled gates the tap handlers so that a
 * single tap starts the scene change.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ReportPetternManager : MonoBehaviour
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
    public GameObject m_SoundManager;
    public GameObject m_VerticalScrollBar;

    private SoundManager soundManager;

    private int worldId;
    private float scrW;
    private float scrH;
    private float factor;
    /// <summary>
    /// How far the screen's aspect ratio exceeds 4:3. It is 0 at 1024x768 and negative on narrower
    /// screens, and initLevelRow uses it to widen each row's gray bar.
    /// </summary>
    private float diff;
    Vector3 v3Scale = Vector3.one;
    /// <summary>
    /// These row child references are reassigned for every row built, so after initLevelRow they
    /// point at the children of the last row created.
    /// </summary>
    private Transform lbl_WorldTitle;
    private Transform tr_GrayBar;
    private Transform tr_RedBar;
    private Transform lbl_PercentCorrect;
    private Transform tr_Arrow;
    private Transform Tr_Circle;
    private Transform tr_Filler_Bar;
    private bool isFristTimeDraw = true;
    Vector3 v3_Arrow = Vector3.one;
    /// <summary>
    /// Stays false until Start completes, and the first tap handler that gets through sets it false
    /// again, so repeated taps are ignored while the next scene loads.
    /// </summary>
    private bool isTouchEnabled;
    private int iNumberOfRow;
    /// <summary>
    /// When true, initLevelRow appends a "MORE" row after the pattern rows; MoreRowTapped clears it
    /// before rebuilding.
    /// </summary>
    private bool isShowMoreNutton;
    /// <summary>
    /// Maps each pattern id to its description. It is filled while rows are built and read by
    /// rowTapped, using the id parsed from the tapped row's name.
    /// </summary>
    Dictionary<String, string> disDescription = new Dictionary<string, string>();

    void Start()
    {
        scrW = Screen.width;
        scrH = Screen.height;
        factor = scrW / scrH;
        // Example: at 1920x1080, factor is 1.778 and diff is about 0.444.
        diff = factor - (1024f / 768f);

        UIEventListener.Get(m_BackButton).onClick += BackButtonTapped;

        worldId = LocalStorage.Instance.GetInt("REPORT_SELECTED_WORLD_ID");

        // Only ids 1 to 5 set a title; any other id leaves the label text as it is in the scene.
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
        initLevelRow();
  
        soundManager = m_SoundManager.GetComponent<SoundManager>();

        if (iNumberOfRow > 0)
        {
        }

        isTouchEnabled = true;
        // Hides the loading dialog that the tap handlers show before changing scenes.
        Etcetera.HideProgressDialog();

        ReSizeBg();
    }

    /// <summary>
    /// Widens the background in proportion to how much wider than 4:3 the screen is. At 16:9,
    /// diff12 is 0.444, so x grows by about 48.9% and y by about 2.2%. At 4:3 the scale is
    /// unchanged, and z is always set to 0.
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
            // Escape follows the same path as the back button; BackButtonTapped does not use its
            // argument.
            BackButtonTapped(new GameObject());
        }
    }

    /// <summary>
    /// Creates one row per ReportPattern of worldId under the grid container, then optionally a
    /// "MORE" row, and finally asks the UIGrid to lay the rows out again.
    /// </summary>
    private void initLevelRow()
    {
        List<ReportPattern> disRow = new List<ReportPattern>();

        disRow = getReportPattern(worldId);

        for (int nCounter = 0; nCounter < disRow.Count; nCounter++)
        {
            ReportPattern proCurrentQuiz = disRow[nCounter];
            // Share of correct answers as a percentage, for example 3 correct of 4 gives 75.
            float percentScore = ((float)proCurrentQuiz.correctCount / (float)proCurrentQuiz.totalCount) * 100;

            LocalStorage.Instance.GetBool("IS_SHOW_MORE_IN_OP_PATTERN_REPORT");

            Transform rowInstance = GameObject.Instantiate(m_Level_Row.transform) as Transform;
            // Pattern ids must be unique within the list, because Dictionary.Add throws on a
            // repeated key.
            disDescription.Add(proCurrentQuiz.patternId, proCurrentQuiz.description);

            rowInstance.transform.parent = m_LevelGridContaimer.transform;
            rowInstance.localPosition = new Vector3(0, 0, 0);
            // Reparenting keeps the prefab's world transform, so local position and scale are
            // reset to put the row at the grid's origin at unit size.
            rowInstance.localScale = new Vector3(1, 1, 1);

            lbl_WorldTitle = rowInstance.FindChild("WorldTitle");
            tr_GrayBar = rowInstance.FindChild("1GrayBar");
            tr_RedBar = rowInstance.FindChild("2RedBar");
            lbl_PercentCorrect = rowInstance.FindChild("PercentCorrect");
            tr_Arrow = rowInstance.FindChild("Arrow");
            Tr_Circle = rowInstance.FindChild("Circle_Bg");
            tr_Filler_Bar = rowInstance.FindChild("Filler_Bg");

            v3Scale = tr_GrayBar.transform.localScale;
            // Stretches the bar by 74.5% of diff. With a bar scale of 800 and diff 0.444, the new
            // x scale is about 1064.9.
            tr_GrayBar.transform.localScale = new Vector3(v3Scale.x + (v3Scale.x * diff * 0.745f), v3Scale.y, v3Scale.z);

            // The positions below are fractions of the stretched bar width. With width 1064.9, the
            // red bar sits at -532.4, the title at -511.1 and the arrow at 511.1. The circle and
            // filler then go 130 left of the arrow (381.1), and the percent label goes 90 left of
            // it (421.1).
            tr_RedBar.localPosition = new Vector3(-(tr_GrayBar.transform.localScale.x * 0.5f), tr_RedBar.localPosition.y, tr_RedBar.localPosition.z);
            lbl_WorldTitle.localPosition = new Vector3(-(tr_GrayBar.transform.localScale.x * 0.48f), lbl_WorldTitle.localPosition.y, lbl_WorldTitle.localPosition.z);
            tr_Arrow.localPosition = new Vector3(tr_GrayBar.transform.localScale.x * 0.48f, tr_Arrow.localPosition.y, tr_Arrow.localPosition.z);
            Tr_Circle.localPosition = new Vector3(tr_Arrow.localPosition.x - 130f, Tr_Circle.localPosition.y, Tr_Circle.localPosition.z);
            lbl_PercentCorrect.localPosition = new Vector3(tr_Arrow.localPosition.x - 130 + 40, lbl_PercentCorrect.localPosition.y, lbl_PercentCorrect.localPosition.z);
            tr_Filler_Bar.localPosition = new Vector3(tr_Arrow.localPosition.x - 130f, tr_Filler_Bar.localPosition.y, tr_Filler_Bar.localPosition.z);

            BoxCollider bc = rowInstance.gameObject.GetComponent<BoxCollider>();
            // Sizes the collider to the bar's width, so the whole stretched row receives clicks.
            bc.size = new Vector2(tr_GrayBar.transform.localScale.x, bc.size.y);

            string displayPercentScore = String.Format("{0:0}", System.Math.Floor(percentScore));
            // Scores between 0 and 1 are rounded up instead of down, so a score of 0.5 shows "1"
            // rather than "0".
            if (percentScore < 1)
            {
                displayPercentScore = String.Format("{0:0}", System.Math.Ceiling(percentScore));
            }

            if (percentScore > 0)
            {
                // The name carries the pattern id as the fourth "_"-separated part, which
                // rowTapped reads back. For example, 75% with id "P1" gives "World_Row_025_P1".
                // This holds only if the id itself contains no underscore.
                rowInstance.name = "World_Row_0" + ((100 - percentScore) + "_" + proCurrentQuiz.patternId);
            }
            else
            {
                // A score of 0 produces the same four-part layout, for example "World_Row_100_P1".
                rowInstance.name = "World_Row_100_" + proCurrentQuiz.patternId;
            }

            float maxbarWidth = tr_GrayBar.transform.localScale.x;
            float barWidth = (maxbarWidth * percentScore) / 100;

            if (percentScore > 0 && percentScore <= 100)
            {
                // The filler sprite is filled to the score fraction, with a minimum of 0.01, so
                // any positive score shows at least a sliver.
                tr_Filler_Bar.gameObject.GetComponent<UISprite>().fillAmount = percentScore / 100 < 0.01f ? 0.01f : percentScore / 100;

                UIEventListener.Get(rowInstance.gameObject).onClick += rowTapped;
                lbl_PercentCorrect.GetComponent<UILabel>().text = displayPercentScore.ToString() + "%";
            }
            else
            {
                // Rows whose score is not within (0, 100] hide the bar, filler and circle and show
                // no percentage text, but they remain tappable and show the arrow.
                tr_RedBar.gameObject.SetActive(false);
                tr_Filler_Bar.gameObject.SetActive(false);
                Tr_Circle.gameObject.SetActive(false);

                UIEventListener.Get(rowInstance.gameObject).onClick += rowTapped;
                lbl_PercentCorrect.GetComponent<UILabel>().text = String.Empty;
                tr_Arrow.gameObject.SetActive(true);
            }

            lbl_WorldTitle.GetComponent<UILabel>().text = proCurrentQuiz.description;
            // Limits the title's wrap width to 82.5% of the stretched bar width.
            lbl_WorldTitle.GetComponent<UILabel>().lineWidth = (int)(tr_GrayBar.transform.localScale.x * 0.825f);
            proCurrentQuiz = null;

            v3_Arrow = tr_GrayBar.localScale;
            iNumberOfRow++;
        }
        // The "MORE" row reuses the row prefab. It hides the title, circle, filler, red bar and
        // arrow, turns the gray bar into a 150-wide white button, and uses the percent label as
        // its caption.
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

            // This name does not follow the pattern-id layout that rowTapped parses, so this row
            // is given MoreRowTapped instead.
            rowInstance.name = "World_Row_9999999";
            UIEventListener.Get(rowInstance.gameObject).onClick += MoreRowTapped;
        }
        else
        {
            // Records in storage that no "MORE" row is shown for this report.
            LocalStorage.Instance.SetBool("IS_SHOW_MORE_IN_OP_PATTERN_REPORT", false);
        }
        // Requests that UIGrid reposition its children, including the rows just added.
        m_LevelGridContaimer.GetComponent<UIGrid>().repositionNow = true;
    }

    /// <summary>
    /// Loads the ReportAlertContainer prefab from Resources and attaches it under this object at z
    /// -25, enlarged by 10% in x and y.
    /// </summary>
    private void OpenReportsPopUp(GameObject go)
    {
        GameObject ReportContainer = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/ReportAlertContainer"));
        ReportContainer.transform.parent = this.transform;
        ReportContainer.transform.localPosition = new Vector3(0, 0, -25);
        ReportContainer.transform.localScale = new Vector3(1.1f, 1.1f, 1);
    }

    private void MoreRowTapped(GameObject go)
    {
        // Acts only while the "MORE" row is meant to be shown. The flag is cleared before
        // rebuilding, so the rebuild does not add another "MORE" row.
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
    /// Shows a loading dialog and reads the pattern id from the row name. It stores the id and its
    /// description for ReportQuestionScene, then loads that scene.
    /// </summary>
    private void rowTapped(GameObject go)
    {
        if (!isTouchEnabled)
        {
            return;
        }

        Etcetera.ShowProgressDialog(string.Empty, "Loading...");
        isTouchEnabled = false;

        // For "World_Row_025_P1" the parts are "World", "Row", "025" and "P1", so index 3 is the
        // pattern id, which is also the key into disDescription.
        string[] nameParts = go.name.Split('_');
        Util.Log(string.Empty+nameParts[3]);
        LocalStorage.Instance.SetString("REPORT_SELECTED_PETTERN_ID", nameParts[3]);
        LocalStorage.Instance.SetString("REPORT_SELECTED_PETTERN_DESCRIPTION", disDescription[nameParts[3]]);
        Util.Log(disDescription[nameParts[3]]);
        soundManager.PlayAudio(SoundManager.PLAY_LIST.BOTTON_SOUND);
        SceneManager.ChangeScene("ReportQuestionScene");
        
    }

    List<ReportPattern> getReportPattern(int worldId)
    {
        // Delegates to the ReportPatternModel singleton for the patterns of the given world.
        return ReportPatternModel.getInstance().getQuizLevelFor(worldId);
    }

    /// <summary>
    /// Returns to ReportWorldScene behind a loading dialog, once per screen because of
    /// isTouchEnabled.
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
        SceneManager.ChangeScene("ReportWorldScene");
    }
}
