/// <summary>
/// Raw tQuestions row, as filled by QuestionGenerator.convertQuestion.
/// </summary>
public class QusLevel
{
	public int questionsId;
	public int levelId;
	public int quizTypeId;
	public int difficultyLevel;
	public int operand1;
	public int operand2;
	public string standardIdType;
	public string patterns;
	public QusLevel ()
	{

	}
}
