/*
 * Lists the questions of a given table whose standard id contains a sub-standard, each with
 * attempt and correct tallies. The query is logged and passed through Database.ExecuteReader to
 * convertQuestion. convertQuestion maps the rows and turns operand text into integers for every
 * row above quiz type 4.
 */
using System.Collections.Generic;
using System.Data;
using UnityEngine;
using System;
using Mono.Data.Sqlite;

public class StandardQuestionModel
{
    public StandardQuestionModel() {}
    private static StandardQuestionModel obj = null;

    public static StandardQuestionModel getInstance()
    {
        if (obj == null)
        {
            obj = new StandardQuestionModel ();
        }
        return obj;
    }

    private static string escapeSql(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }

    /// <summary>
    /// tName is concatenated unquoted, so it must be a table name; subStandard is escaped and
    /// matched as a substring of fiStandardIdType.
    /// </summary>
    public List<StandardQuestion> getStandardQuestionForSubStandardFrom(string tName,string subStandard)
    {

        var query = "select t1.nQuestionsId,t1.nQuizTypeId, "                             
            +"t1.nOperand1, t1.noperand2, "
            +" case when t2.TotalQuestions is null then 0 else t2.TotalQuestions end as TotalQuestions, case when t2.CorrectQuestions is null then 0 else t2.CorrectQuestions end as CorrectQuestions from "
            +" (select * from "+ tName + " where " 
            +" fiStandardIdType LIKE '%"+ escapeSql(subStandard) +"%') as t1 "
            +"\tleft outer join "
            +"  (select nQuestionsId, count(nQuestionsId) as TotalQuestions, sum(nAnswerStatus) as CorrectQuestions from tQuestionStats group by nQuestionsId) as t2" 
            +"  on t1.nQuestionsId = t2.nQuestionsId ";

        Util.Log("query > " + query);
        return Database.ExecuteReader(query, convertQuestion);
        
    }
    
    public List<StandardQuestion> convertQuestion(DataTable reader)
    {
        
        List<StandardQuestion> questions = new List<StandardQuestion> ();
        foreach (DataRow reader2 in reader.Rows) {
            
            StandardQuestion Obj = new StandardQuestion ();

            // Columns are read by position: id, quiz type, operand 1, operand 2, total, correct.
            Obj.questionsId = (int)reader2 [0];
            Obj.quizTypeId = (int)reader2 [1];
            
            if (Obj.quizTypeId <= 4) {
                
                Obj.operand1 = (int)reader2 [2];
                Obj.operand2 = (int)reader2 [3];
                
            } else {
                var op1 = string.Empty;
                var op2 = string.Empty;
                
                Obj.operand1 = 0;
                
                Obj.strOperand1 = (string)reader2 [2];
                // With N and P removed, text such as "N12-P5" becomes "12-5".
                Obj.strOperand1 = Obj.strOperand1.Replace("N","");
                Obj.strOperand1 = Obj.strOperand1.Replace("P","");
                
                Obj.strOperand2 = (string)reader2 [3];
                Obj.strOperand2 = Obj.strOperand2.Replace("N","");
                Obj.strOperand2 = Obj.strOperand2.Replace("P","");
                
                var str1Split = Obj.strOperand1.Split(new char[] { '+' });
                var str3Split = Obj.strOperand1.Split(new char[] { '-' });
                
                
                // Operand 1 text is evaluated: terms joined by '+' are summed ("3+4" gives 7);
                // otherwise terms joined by '-' are subtracted from the first ("12-5" gives 7);
                // otherwise the text is one number. '+' is checked first.
                if (str1Split.Length > 1) {
                    foreach (var split in str1Split) {
                        Obj.operand1  += int.Parse(split);                    
                    }
                }
                else if (str3Split.Length > 1) {
                    
                    bool isFirstTerm = true;
                    foreach (var split in str3Split) {
                        
                        if (isFirstTerm) {
                            Obj.operand1 = int.Parse(split);
                            isFirstTerm = false;
                        }
                        else {
                            Obj.operand1 -= int.Parse(split);
                        }
                        
                    }
                }
                else {
                    Obj.operand1 = int.Parse(Obj.strOperand1);
                }
                
                // Operand 2 is parsed as one integer only.
                Obj.operand2 = int.Parse(Obj.strOperand2);
            }
            // Here totalQuestions means attempts at this one question, not a count of questions.
            Obj.totalQuestions = (int)reader2 [4];
            Obj.correctQuestions = (int)reader2 [5];
            
            questions.Add(Obj);

            Obj = null;
        }
        return questions;
    }
}
