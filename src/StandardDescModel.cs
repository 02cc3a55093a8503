/*
 * Lists the standards whose name starts with a grade string, each with question counts.
 * convertQuestion runs getTotalQuestionsCountFrom twice per standard, once against tQuestions and
 * once against tCompareCard. convertInInt reduces each single result row to a list of total then
 * correct.
 */
using System.Collections.Generic;
using System.Data;
using UnityEngine;
using System;
using Mono.Data.Sqlite;

public class StandardDescModel
{
    public StandardDescModel() {}
    private static StandardDescModel obj = null;
    private string gradeStr;

    public static StandardDescModel getInstance()
    {
        if (obj == null)
        {
            obj = new StandardDescModel ();
        }
        return obj;
    }

    private static string escapeSql(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }

    public List<StandardDesc> getStandardDescForGrade(string grade)
    {
        gradeStr = grade;
        
        var query = "SELECT DISTINCT "+
            "psStandardName, "+
            "psStandardDesc "+
            "FROM "+
            "tStandards " +
            "where psStandardName LIKE '"+ escapeSql(grade) + "%'";
        
        return Database.ExecuteReader(query, convertQuestion);
        
    }
    public List<StandardDesc> convertQuestion(DataTable reader)
    {
        List<StandardDesc> questions = new List<StandardDesc> ();
        foreach (DataRow reader2 in reader.Rows) {
            StandardDesc stdDesc = new StandardDesc ();
            stdDesc.standardName = (string)reader2 [0];
            stdDesc.standardDesc = (string)reader2 [1];
            List<int> result = new List<int>();
            List<int> result2 = new List<int>();

            result = getTotalQuestionsCountFrom(" tQuestions ", stdDesc.standardName);
            result2 = getTotalQuestionsCountFrom(" tCompareCard ", stdDesc.standardName);
            Util.Log(" standardDesc.standardName > " + stdDesc.standardName);
            Util.Log(" TotalQuestions > " + result[0] + " TotalGeneratedQuestions > " + result[1]);
            Util.Log(" TotalQuestions > " + result2[0] + " TotalGeneratedQuestions > " + result2[1]);
            // totalQuestions adds both tables' counts, but the correct count comes from one result
            // only. Its subquery reads tQuestionStats and ignores tName, so both calls return the
            // same value, and adding them would double it.
            stdDesc.totalQuestions = result[0] + result2[0];
            stdDesc.totalGeneratedQuestions = result[1];

            questions.Add(stdDesc);

            stdDesc = null;
        }
        return questions;
    }

    private List<int> getTotalQuestionsCountFrom(string tName,string subGradeStr)
    {

        subGradeStr = escapeSql(subGradeStr);

        var query = "select t1.TotalQuestions , t2.TotalGeneratedQuestions from " 
            +" (select count(nQuestionsId) as TotalQuestions from "
            +tName
            +" where "
            +" fiStandardIdType LIKE '%"+ subGradeStr +"%') as t1 "
            +"\tjoin "
            +" (SELECT COUNT(*) as TotalGeneratedQuestions FROM (select DISTINCT nQuestionsId from tQuestionStats where nAnswerStatus = 1 and fiStandardIdType LIKE '%"+ subGradeStr +"%' ) )"
            +" as t2 ";

        return Database.ExecuteReader(query, convertInInt);

    }

    private List<int> convertInInt(DataTable reader)
    {
        List<int> questions = new List<int> ();

        foreach (DataRow reader2 in reader.Rows) {

            questions.Add ((int)reader2 [0]);
            questions.Add ((int)reader2 [1]);

        }
        return questions;
    }
}
