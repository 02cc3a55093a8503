/*
 * Lists the questions of one pattern and world with per-question attempt and correct tallies. The
 * query joins the question table with tQuestionStats grouped by question id. convertQuestion then
 * maps each row, evaluating the text operands of compare cards into integers.
 */
using System.Collections.Generic;
using System.Data;
using UnityEngine;
using System;
using Mono.Data.Sqlite;

public class ReportQuestionsModel
{
    public ReportQuestionsModel() {}
    private static ReportQuestionsModel obj = null;

    public static ReportQuestionsModel getInstance()
    {
        if (obj == null)
        {
            obj = new ReportQuestionsModel ();
        }
        return obj;
    }

    private static string escapeSql(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }

    /// <summary>
    /// Lists the questions of one world whose pattern is patternId, each with its answer
    /// tallies. worldId picks the table (up to 4 tQuestions, above that tCompareCard) and also
    /// filters nQuizTypeId.
    /// </summary>
    public List<ReportQuestion> getReportQuestionsListForWorldAndPattersType(int worldId , string patternId)
    {

        patternId = "'"+ escapeSql(patternId) +"'";

        var query =
                " select t1.nQuestionsId as QuestionsId,"
                +"t1.nQuizTypeId as QuizTypeId,"
                +" t1.nOperand1 as Operand1, "
                +"t1.noperand2 as Operand2, " +
                " case when t2.TotalQuestions is null then 0 else t2.TotalQuestions end as TotalQuestions, case when t2.CorrectQuestions is null then 0 else t2.CorrectQuestions end as CorrectQuestions from "
                +" (select * from "
                + (worldId <= 4 ? "tQuestions " : "tCompareCard ") + "where " 
                + " sPatterns LIKE " + patternId + " and nQuizTypeId == " + worldId + " ) as t1 "
                + " left outer join "
                +"  (select nQuestionsId, count(nQuestionsId) as TotalQuestions, sum(nAnswerStatus) as CorrectQuestions from tQuestionStats group by nQuestionsId) as t2" 
                +"  on t1.nQuestionsId = t2.nQuestionsId";

        return Database.ExecuteReader(query, convertQuestion);

    }
   

    public List<ReportQuestion> convertQuestion(DataTable reader)
    {

        List<ReportQuestion> questions = new List<ReportQuestion> ();
        foreach (DataRow reader2 in reader.Rows) {
            
            ReportQuestion Obj = new ReportQuestion ();
            // Columns are read by position in the SELECT order: id, quiz type, operand 1, operand
            // 2, total, correct.
            Obj.nQuestionsId = (int)reader2 [0];
            Obj.nQuizTypeId = (int)reader2 [1];

            // Quiz types up to 4 hold integer operands; higher types hold operand text that is
            // parsed below.
            if (Obj.nQuizTypeId <= 4) {

                Obj.nOperand1 = (int)reader2 [2];
                Obj.nOperand2 = (int)reader2 [3];

            } else {
                var op1 = string.Empty;
                var op2 = string.Empty;

                Obj.nOperand1 = 0;

                Obj.strOperand1 = (string)reader2 [2];
                // Removing N and P leaves only digits and signs, e.g. "N3+P4" becomes "3+4".
                Obj.strOperand1 = Obj.strOperand1.Replace("N","");
                Obj.strOperand1 = Obj.strOperand1.Replace("P","");

                Obj.strOperand2 = (string)reader2 [3];
                Obj.strOperand2 = Obj.strOperand2.Replace("N","");
                Obj.strOperand2 = Obj.strOperand2.Replace("P","");

                var str1Split = Obj.strOperand1.Split(new char[] { '+' });
                var str3Split = Obj.strOperand1.Split(new char[] { '-' });


                // A '+' in the text makes operand 1 the sum of its terms, e.g. "3+4" gives 7.
                // Failing that, a '-' makes it the first term minus each later one, e.g. "10-3-2"
                // gives 5. Failing both, the whole text is parsed. The '+' check wins when both
                // signs appear.
                if (str1Split.Length > 1) {
                    foreach (var split in str1Split) {
                        Obj.nOperand1  += int.Parse(split);                    
                    }
                }
                else if (str3Split.Length > 1) {

                    bool isFirstTerm = true;
                    foreach (var split in str3Split) {

                        if (isFirstTerm) {
                            Obj.nOperand1 = int.Parse(split);
                            isFirstTerm = false;
                        }
                        else {
                            Obj.nOperand1 -= int.Parse(split);
                        }

                    }
                }
                else {
                    Obj.nOperand1 = int.Parse(Obj.strOperand1);
                }

                // Operand 2 is parsed as a single integer, with no sum or difference.
                Obj.nOperand2 = int.Parse(Obj.strOperand2);
            }
            Obj.totalCount = (int)reader2 [4];
            Obj.correctCount = (int)reader2 [5];

            questions.Add(Obj);

        }
        return questions;
    }
}
