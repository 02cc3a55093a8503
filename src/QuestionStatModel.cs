/*
 * Records each answered question as a row in tQuestionStats. questionStatsForQuestionId packs the
 * answer details into a QuestionStat stamped with the current UTC time, logs every field, and
 * passes it to setQuestionStats, which builds and runs the INSERT. One lazily created instance is
 * shared through getInstance.
 */
using Mono.Data.Sqlite;
using UnityEngine;

public class QuestionStatModel
{
    public QuestionStatModel() {}

    private static QuestionStatModel obj = null;

    public static QuestionStatModel getInstance()
    {
        if (obj == null)
        {
            obj = new QuestionStatModel();
        }
        return obj;
    }

    /// <summary>
    /// Doubles each single quote so a value can sit inside a '...' SQL literal, e.g. it's becomes
    /// it''s. Null stays null, and string concatenation then writes it as nothing, giving '' in the
    /// query.
    /// </summary>
    private static string escapeSql(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }

    public void setQuestionStats(QuestionStat questionStat)
    {
        string statID = escapeSql(questionStat.statID);
        string playerID = escapeSql(questionStat.playerID);
        string dateTime = escapeSql(questionStat.dateTime);
        int questionsId = questionStat.questionsId;
        int levelId = questionStat.levelId;
        int quizTypeId = questionStat.quizTypeId;
        int difficultyLevel = questionStat.difficultyLevel;
        int operand1 = questionStat.operand1;
        int operand2 = questionStat.operand2;
        int answerValue = questionStat.answerValue;
        int answerStatus = questionStat.answerStatus;
        string standardIdType = escapeSql(questionStat.standardIdType);
        string patterns = escapeSql(questionStat.patterns);

        // String fields are wrapped in quotes and integers are written bare. The column list and
        // the VALUES list must stay in the same order, since values are matched by position.
        var query = "INSERT INTO tQuestionStats(piStatID, fiPlayerID, sDateTime, nQuestionsId, nLevelId, nQuizTypeId, nDifficultyLevel, nOperand1, nOperand2, nAnswerValue, nAnswerStatus, fiStandardIdType, sPatterns) VALUES('" + statID + "','" + playerID + "','" + dateTime + "'," + questionsId + "," + levelId + "," + quizTypeId + "," + difficultyLevel + "," + operand1 + "," + operand2 + "," + answerValue + "," + answerStatus + ",'" + standardIdType + "','" + patterns + "')";
        Database.ExecuteNonQuery(query);
    }

    public void questionStatsForQuestionId(int questionId, int answerValue, Constants.AnswerStatus answerStatus, string standard, string pattern, int op1, int op2, int quizType, int level, int diff)
    {
        QuestionStat questionStat = new QuestionStat();
        questionStat.statID = "123456";
        questionStat.playerID = "123456";
        // Written as UTC in "yyyy-MM-dd HH:mm:ss" form, which sorts as text in time order.
        questionStat.dateTime = "" + System.DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss");
        questionStat.questionsId = questionId;
        questionStat.levelId = level;
        questionStat.quizTypeId = quizType;
        questionStat.difficultyLevel = diff;
        questionStat.operand1 = op1;
        questionStat.operand2 = op2;
        questionStat.answerValue = answerValue;
        // Stored as the enum's integer value; the report queries count rows where it equals 1 and
        // sum it as a correct count.
        questionStat.answerStatus = (int)answerStatus;
        questionStat.standardIdType = standard;
        questionStat.patterns = pattern;

        Util.Log(" questionStat.statID = " + questionStat.statID +",\n questionStat.playerID = " + questionStat.playerID + ",\n questionStat.dateTime = " + questionStat.dateTime + ",\n questionStat.questionsId = " + questionStat.questionsId + ",\n questionStat.levelId = " + questionStat.levelId + ",\n questionStat.quizTypeId = " + questionStat.quizTypeId + ",\n questionStat.difficultyLevel = " + questionStat.difficultyLevel + ",\n questionStat.operand1 = " +questionStat.operand1 + ",\n questionStat.operand2 = " + questionStat.operand2 + ",\n questionStat.answerValue = " + questionStat.answerValue + ",\n questionStat.answerStatus = " + questionStat.answerStatus + ",\n questionStat.standardIdType = " + questionStat.standardIdType + ",\n questionStat.patterns = " + questionStat.patterns);

        setQuestionStats(questionStat);
    }
}
