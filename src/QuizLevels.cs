/*
 * Plain data holder for a quiz level's id, type, operand range, repeat count and difficulty.
 */
using UnityEngine;

public class QuizLevels
{
	public int levelId;
	public int quizTypeId;
	public string strOperand1;
	public string strOperand2;
	public int startNumber;
	public int endNumber;
	public int maxNumber;
	public int repeatTimes;
	public Constants.DifficultyLevel difficulty;
	public QuizLevels ()
	{
	}
}
