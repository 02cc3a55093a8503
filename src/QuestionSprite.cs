/*
 * Displays one Question on screen. Its operands and operator go into labels, and its ids and
 * operands are copied into public fields for later reads. spriteWithFile swaps the background
 * sprite, and hideQuestionContainer hides the whole container.
 */
using UnityEngine;

public class QuestionSprite : MonoBehaviour
{
	public GameObject questionSpriteBg;
	public UILabel questionOprand1;
	public UILabel questionOperator;
	public UILabel questionOprand2;
	public UILabel kQuestionLine;
	public UILabel questionAnswer;

	public int questionsId;
	public string standardId;
	public string patternsId;
	public int oprand1;
	public int oprand2;
	public int quizTypeId;
	public int levelId;
	public int difficultyLevel;

	public GameObject m_QuestionContainer;

	public QuestionSprite ()
	{
	}
	
	
	
	// Use this for initialization
	void Start ()
	{
	
	}

	public void spriteWithFile (string spriteName)
	{
		// Needs a UISprite on questionSpriteBg.
		questionSpriteBg.GetComponent<UISprite>().spriteName = spriteName;
	}

	public void setQuestionText (Question question)
	{
		questionOprand1.text = question.getQuestionString1 ();
		questionOprand2.text = question.getQuestionString2 ();
		questionOperator.text = question.getQuestionOparatorString ();
		questionsId = question.QuestionId;
		standardId = question.standardId;
		patternsId = question.patterns;
		oprand1 = question.Operand1;
		oprand2 = question.Operand2;
		quizTypeId = question.quizTypeId;
		levelId = question.levelId;
		difficultyLevel = question.difficultyLevel;
	}

	/// <summary>
	/// Makes the same copy as the one-argument version, except that the operator label shows
	/// operatorText instead of the question's own symbol. That symbol would be null for quiz types
	/// outside the four operations.
	/// </summary>
	public void setQuestionText (Question question, string operatorText)
	{
		questionOprand1.text = question.getQuestionString1 ();
		questionOprand2.text = question.getQuestionString2 ();
		questionOperator.text = operatorText;
		questionsId = question.QuestionId;
		standardId = question.standardId;
		patternsId = question.patterns;
		oprand1 = question.Operand1;
		oprand2 = question.Operand2;
		quizTypeId = question.quizTypeId;
		levelId = question.levelId;
		difficultyLevel = question.difficultyLevel;
	}

	public void hideQuestionContainer ()
	{
		m_QuestionContainer.SetActive (false);		
	}

}
