using UnityEngine;
using TextLocalization;

/// <summary>
/// One question under a standard, with its operands and its attempt and correct tallies.
/// </summary>
public class StandardQuestion
{
    public int questionsId;
    public int quizTypeId;
    public int operand1;
    public int operand2;
    public int totalQuestions;
    public int correctQuestions;
    public string strOperand1;
    public string strOperand2;
}
