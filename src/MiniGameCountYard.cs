/*
 * Reads and updates count-yard question rows in the tCountyard table through Database.
 * MiniGameCountYardModel is a lazily created singleton. getQuestionsForWorldId maps each row
 * matching the world and level into a MiniGameCountYard by column position. updateCount writes new
 * totals for one question, and GetCountForCountyarde sums nCorrectCount across the whole table.
 */
using System.Collections.Generic;
using UnityEngine;

public class MiniGameCountYard{

	public int questionsId;
	public int quizTypeId;
	public int levelId;
	public int questions;
	public int blocks;
	public int rows;
	public int columns;
	public string standards;
	public string patterns;
	public int totalCount;
	public int correctCount;
}

public class MiniGameCountYardModel{
	
	#region Singleton
	/// <summary>
	/// Created on the first getInstance call and shared afterwards.
	/// </summary>
	private static MiniGameCountYardModel obj = null;
	
	public static MiniGameCountYardModel getInstance(){
		if(obj == null){
			obj = new MiniGameCountYardModel ();
		}
		return obj;
	}
	#endregion

	public List<MiniGameCountYard> getQuestionsForWorldId(int worldId,int levelId){
		string query = " SELECT nQuestionsId, nQuizTypeId, nLevelId, sQuestions, nBlocks, nRows, nColumns, sStandard, sPattern, nTotalCount, nCorrectCount FROM tCountyard where nQuizTypeId = " + worldId  + " and nLevelId = "  + levelId;
		return Database.ExecuteReader<List<MiniGameCountYard>> (query, (DataTable reader) => { return convertQuestion(reader); });	
	}

	public List<MiniGameCountYard> convertQuestion(DataTable reader){

		List<MiniGameCountYard> arrQuestions = new List<MiniGameCountYard> ();
		foreach (DataRow row in reader.Rows)
		{
			MiniGameCountYard countYard = new MiniGameCountYard ();
			// Values are read by position, so the order of the SELECT columns must match these
			// indexes.
			countYard.questionsId = (int)row [0];
			countYard.quizTypeId = (int)row [1];
			countYard.levelId = (int)row [2];
			countYard.questions = (int)row [3];
			countYard.blocks = (int)row [4];
			countYard.rows = (int)row [5];
			countYard.columns = (int)row [6];
			countYard.standards = (string)row [7];
			countYard.patterns = (string)row [8];
			countYard.totalCount = (int)row [9];
			countYard.correctCount = (int)row [10];
			arrQuestions.Add (countYard);
		}
		return arrQuestions;
	}

	public void updateCount(int iQuestionsId,int iTotalCount,int iCorrectCount){
		// The world and level come from Settings.get(), not from the parameters, so Settings must
		// already hold the current world and level when this is called.
		string query = "UPDATE tCountyard SET nTotalCount = " + iTotalCount + " , nCorrectCount = " + iCorrectCount + " WHERE nQuizTypeId == " + Settings.get().worldId + " and nLevelId == " + Settings.get().levelId + " and nQuestionsId == " + iQuestionsId ;
		Database.ExecuteNonQuery (query);
	}

	public int GetCountForCountyarde(){
		string query = "SELECT sum(nCorrectCount) FROM tCountyard";
		// The sum covers every row in the table, not only the current world or level.
		return Database.ExecuteReader<int> (query, (DataTable reader2) => { return convertToInt(reader2); });
	}

	/// <summary>
	/// Returns 0 for a null table or for no rows; otherwise it returns the first column of the last
	/// row, which is the single SUM row here.
	/// </summary>
	public int convertToInt(DataTable reader){		
		if (reader == null) {
			return 0;
		}
		int countyardCount = 0;
		foreach (DataRow row in reader.Rows) {
			countyardCount = (int)row [0];
		}
		return countyardCount;
	}
}
