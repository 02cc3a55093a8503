/*
 * Lists the question patterns of one quiz type with per-pattern totals. getQuizLevelFor selects
 * the patterns, and convertQuestion turns each row into a ReportPattern and runs
 * getTotalQuestionsCount for it. convertInInt flattens that query's single result row into a
 * two-item list, total first and correct second.
 */
using System.Collections.Generic;
using System.Data;
using UnityEngine;
using System;
using Mono.Data.Sqlite;

public class ReportPatternModel
{
    public ReportPatternModel() {}
    private List<ReportPattern> arrQuestionSet = new List<ReportPattern> ();
    private static ReportPatternModel obj = null;

    public static ReportPatternModel getInstance()
    {
        if (obj == null)
        {
            obj = new ReportPatternModel ();
        }
        return obj;
    }

    private static string escapeSql(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }

    /// <summary>
    /// quiztype is written into the SQL as a number and also comes back as each result's worldId.
    /// </summary>
    public List<ReportPattern> getQuizLevelFor(int quiztype)
    {
        var query = "SELECT \tpiPatternId, "
            +"sDescription,\t"
            +  "nQuizType FROM \ttPatterns where nQuizType = " + quiztype;

        return Database.ExecuteReader(query, convertQuestion);

    }

    public List<ReportPattern> convertQuestion(DataTable reader)
    {
        List<ReportPattern> questions = new List<ReportPattern> ();
        foreach (DataRow reader2 in reader.Rows)
        {
            ReportPattern Obj = new ReportPattern ();
            List<int> result = new List<int>();
            Obj.patternId = (string)reader2 [0];
            Obj.description = (string)reader2 [1];
            Obj.worldId = (int)reader2 [2];
            // Relies on getTotalQuestionsCount returning two items: result[0] is the pattern's
            // question count, result[1] the distinct questions answered correctly.
            result = getTotalQuestionsCount(Obj.patternId, Obj.worldId);
            Util.Log(" TotalQuestions > " + result[0] + " TotalGeneratedQuestions > " + result[1]);
            Obj.totalCount = result[0];
            Obj.correctCount = result[1];

            questions.Add(Obj);

        }
        return questions;
    }

    private List<int> getTotalQuestionsCount(string patternId, int worldId)
    {

        Util.Log ("patternId -----> : " + patternId);
        // Turns the pattern into a LIKE match on the whole id, so P1 does not match P12's rows.
        patternId = "'"+ escapeSql(patternId) +"'";

        // Each subquery is an aggregate without GROUP BY, so each yields one row and the join
        // without ON yields exactly one row. A worldId up to 4 counts in tQuestions and above 4 in
        // tCompareCard; e.g. worldId 5 counts compare cards. CorrectQuestions counts distinct
        // question ids, so repeated correct answers to one question add only 1.
        var query = "select "
            +" case when t2.TotalQuestions is null then 0 else t2.TotalQuestions end as TotalQuestions "
            +" , case when t1.CorrectQuestions is null then 0 else t1.CorrectQuestions end as CorrectQuestions "
            +"from "
            +" ( select count( DISTINCT nQuestionsId) as CorrectQuestions "
            +" from tQuestionStats where nAnswerStatus = 1 and " 
            +"  sPatterns LIKE " + patternId + " ) as t1 "
            +"\tjoin "
            +"\t( SELECT count(nQuestionsId)"
            +"\tas TotalQuestions from " + (worldId <= 4 ? "tQuestions " : "tCompareCard ") + "where sPatterns LIKE " + patternId + " ) as t2 ";

        return Database.ExecuteReader(query, convertInInt);

    }

    private List<int> convertInInt(DataTable reader)
    {
        List<int> questions = new List<int> ();

        foreach (DataRow reader2 in reader.Rows) {

            // Column 0 is TotalQuestions and column 1 CorrectQuestions, matching the SELECT order.
            questions.Add ((int)reader2 [0]);
            questions.Add ((int)reader2 [1]);
            Util.Log ("TotalQuestions -----> : " + (int)reader2 [0]);
            Util.Log ("CorrectQuestions -----> : " + (int)reader2 [1]);

        }
        return questions;
    }

}
