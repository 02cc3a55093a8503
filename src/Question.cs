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
		// Operands are shown as plain decimal text; a negative value keeps its minus sign.
		string strO1 = string.Empty +Operand1;
		return strO1;
	}

	public string getQuestionString2 ()
	{
		string strO2 = string.Empty +Operand2 ;
		return strO2;
	}

	public string getQuestionOparatorString ()
	{
		// Stays null for any type outside 1 to 4, so the caller gets no operator text.
		string strOperator = null;
		switch (OperationType) {
		case 1:
			strOperator = " + ";
			break;
		case 2:
			strOperator = " - ";
			break;
		case 3:
			strOperator = " x ";
			break;
		case 4:
			strOperator = " ÷ ";
			break;
		}
		return strOperator;
	}
}
