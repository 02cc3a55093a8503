/// <summary>
/// Holds one arithmetic question: its operands, its computed answer, its operation type and its
/// database metadata. It also renders the operands and the operator as display text.
/// getQuestionOparatorString returns null for any OperationType other than the four arithmetic
/// kinds.
/// </summary>
public class Question
{
	public int QuestionId;
	public int Operand1;
	public int Operand2;
	public int CorrectAnswer;
	public int OperationType;
	public string standardId;
	public string patterns;
	public int levelId;
	public int quizTypeId;
	public int difficultyLevel;

	public Question ()
	{
		
	}

	public string getQuestionString1 ()
	{
		return string.Empty +Operand1;
	}

	public string getQuestionString2 ()
	{
		return string.Empty +Operand2 ;
	}

	public string getQuestionOparatorString ()
	{
		string strOperator = null;
		switch (OperationType) {
		case (int)Constants.OperationType.kAddition:
			strOperator = " + ";
			break;
		case (int)Constants.OperationType.kSubstraction:
			strOperator = " - ";
			break;
		case (int)Constants.OperationType.kMultiplication:
			strOperator = " x ";
			break;
		case (int)Constants.OperationType.kDivision:
			strOperator = " ÷ ";
			break;
		}
		return strOperator;
	}
}
