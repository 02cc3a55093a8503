/*
 * Lists the sub-standards of a standard with their counts. getSubStandardDescForStandard selects
 * the tStandards rows whose standard name starts with the given text. convertQuestion then calls
 * getTotalQuestionsCountFrom for tQuestions and for tCompareCard and adds the two totals.
 */
using System.Collections.Generic;
using System.Data;
using UnityEngine;
using System;
using Mono.Data.Sqlite;

public class SubStandardDescModel
{
    public SubStandardDescModel() {}

    private static SubStandardDescModel obj = null;

    public static SubStandardDescModel getInstance()
    {
        if (obj == null)
        {
            obj = new SubStandardDescModel ();
        }
        return obj;
    }

    private static string escapeSql(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }

    public List<SubStandardDesc> getSubStandardDescForStandard(string standard)
    {
        
        var query = "SELECT "
            +"fiStandardIdType, "+
            "sDescription "+
            "FROM "+
            "tStandards "+
            "where psStandardName LIKE '"+ escapeSql(standard) + "%'";
        
        return Database.ExecuteReader(query, convertQuestion);
        
    }
    public List<SubStandardDesc> convertQuestion(DataTable reader)
    {
        List<SubStandardDesc> questions = new List<SubStandardDesc> ();
        foreach (DataRow reader2 in reader.Rows) {

            List<int> result = new List<int>();
            List<int> result2 = new List<int>();

            SubStandardDesc stdDesc = new SubStandardDesc ();

            stdDesc.subStandardIdType = (string)reader2 [0];
            stdDesc.subDescription = (string)reader2 [1];
            result = getTotalQuestionsCountFrom(" tQuestions ", stdDesc.subStandardIdType);
            result2 = getTotalQuestionsCountFrom(" tCompareCard ", stdDesc.subStandardIdType);
            Util.Log("standardDesc.subStandardIdType > " + stdDesc.subStandardIdType);
            Util.Log(" TotalQuestions > " + result[0] + " TotalGeneratedQuestions > " + result[1]);
            Util.Log(" TotalQuestions > " + result2[0] + " TotalGeneratedQuestions > " + result2[1]);
            // Only result[1] is used for the correct count because the correct-answer subquery
            // ignores tName, so both calls return the same number.
            stdDesc.totalQuestions = result[0] + result2[0];
            stdDesc.totalGeneratedQuestions = result[1];

            questions.Add(stdDesc);
            stdDesc = null;
        }
        return questions;
    }

    private List<int> getTotalQuestionsCountFrom(string tName,string subStandard)
    {
        
        subStandard = escapeSql(subStandard);
        
        var query = "select t1.TotalQuestions , t2.TotalGeneratedQuestions from " 
            +" (select count(nQuestionsId) as TotalQuestions from "
                +tName
                +" where "
            +" fiStandardIdType LIKE '%"+ subStandard +"%') as t1 "
            +"\tjoin "
            +" (SELECT COUNT(*) as TotalGeneratedQuestions FROM (select DISTINCT nQuestionsId from tQuestionStats where nAnswerStatus = 1 and fiStandardIdType LIKE '%"+ subStandard +"%' ) )"
            +" as t2 ";

        return Database.ExecuteReader(query, convertInInt);

    }

    private List<int> convertInInt(DataTable reader)
    {
        List<int> questions = new List<int> ();

        foreach (DataRow reader2 in reader.Rows) {

            // Column 0 is the table's matching question count and column 1 the distinct correct
            // count.
            questions.Add ((int)reader2 [0]);
            questions.Add ((int)reader2 [1]);

        }
        return questions;
    }
}
