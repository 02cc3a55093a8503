/*
 * One question row for the report with its operands and answer tallies.
 */
using UnityEngine;
using TextLocalization;

public class ReportQuestion
{
    public int nQuestionsId;
    public int ixLevelId;
    public int nQuizTypeId;
    public int nDifficultyLevel;
    public int nOperand1;
    public int nOperand2;
    public string fiStandardId;
    public string sPatterns;
    public int totalCount;
    public int correctCount;
    /// <summary>
    /// Holds the operand text with N and P removed; set only for quiz types above 4.
    /// </summary>
    public string strOperand1;
    public string strOperand2;
}
