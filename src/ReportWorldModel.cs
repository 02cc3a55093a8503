/*
 * Builds per-world totals for the report. getQuizLevelFor counts tQuestions and
 * getQuizLevelForCompareCard counts tCompareCard, each grouped by nQuizTypeId. Both pass their
 * rows to convertQuestion, which titles worlds 1 to 5 and drops any other id.
 */
using System.Collections.Generic;
using System.Data;
using UnityEngine;
using Mono.Data.Sqlite;

public class ReportWorldModel
{
    public ReportWorldModel() {}
    private List<ReportWorld> arrQuestionSet = new List<ReportWorld> ();
    private static ReportWorldModel obj = null;

    public static ReportWorldModel getInstance()
    {
        if (obj == null)
        {
            obj = new ReportWorldModel ();
        }
        return obj;
    }

    public List<ReportWorld> getQuizLevelFor()
    {

        var query =
            " select t1.nQuizTypeId , "
            +"case when t1.TotalQuestions is null then 0 else t1.TotalQuestions end as TotalQuestions , "
            +"case when t2.CorrectQuestions is null then 0 else t2.CorrectQuestions end as CorrectQuestions "
            +"from  (select nQuizTypeId ,count( nQuestionsId) as TotalQuestions from tQuestions group by nQuizTypeId ) as t1 "
            +" left outer join  (select count( DISTINCT nQuestionsId) as CorrectQuestions, nQuizTypeId from tQuestionStats where nAnswerStatus = 1 group by nQuizTypeId) as t2 "
            +" on t1.nQuizTypeId = t2.nQuizTypeId ";

        return Database.ExecuteReader(query, convertQuestion);

    }
    public List<ReportWorld> getQuizLevelForCompareCard()
    {

        var query =
            " select t1.nQuizTypeId , "
            +"case when t1.TotalQuestions is null then 0 else t1.TotalQuestions end as TotalQuestions , "
            +"case when t2.CorrectQuestions is null then 0 else t2.CorrectQuestions end as CorrectQuestions "
            +"from  (select nQuizTypeId ,count( nQuestionsId) as TotalQuestions from tCompareCard group by nQuizTypeId ) as t1 "
            +" left outer join  (select count( DISTINCT nQuestionsId) as CorrectQuestions, nQuizTypeId from tQuestionStats where nAnswerStatus = 1 group by nQuizTypeId) as t2 "
            +" on t1.nQuizTypeId = t2.nQuizTypeId ";

        return Database.ExecuteReader(query, convertQuestion);
    }

    public List<ReportWorld> convertQuestion(DataTable reader)
    {

        List<ReportWorld> questions = new List<ReportWorld> ();
        foreach (DataRow reader2 in reader.Rows) {

            ReportWorld Obj = new ReportWorld ();

            Obj.worldId = (int)reader2 [0];

            if(Obj.worldId == 1) {
                Obj.worldTitle = "Addition";
            }
            else if(Obj.worldId == 2) {
                Obj.worldTitle = "Subtraction";
            }
            else if(Obj.worldId == 3) {
                Obj.worldTitle = "Multiplication";
            }
            else if(Obj.worldId == 4) {
                Obj.worldTitle = "Division";
            }else if(Obj.worldId == 5) {
                Obj.worldTitle = "Compare";
            }
            else continue;

            // Column 1 is TotalQuestions and column 2 CorrectQuestions.
            Obj.totalCount = (int)reader2 [1];
            Obj.correctCount = (int)reader2 [2];

            Util.Log("" + Obj.correctCount);
            Util.Log("" + Obj.totalCount);

            questions.Add(Obj);


            Obj = null;
        }
        return questions;
    }
}
