/*
 * One row of tQuestionStats: a single recorded answer to a question.
 */
using UnityEngine;
using TextLocalization;

public class QuestionStat
{
    public string statID;
    public string playerID;
    public string dateTime;
    public int questionsId;
    public int levelId;
    public int quizTypeId;
    public int difficultyLevel;
    public int operand1;
    public int operand2;
    public int answerValue;
    /// <summary>
    /// The report queries in this document treat the value 1 as a correct answer.
    /// </summary>
    public int answerStatus;
    public string standardIdType;
    public string patterns;
}
