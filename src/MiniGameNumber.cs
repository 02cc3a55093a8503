/*
 * Reads and updates number-chase rows in the tNumberChase table through Database.
 * MiniGameNumberModel is a lazily created singleton. getQuestionsForWorldId fetches every row
 * whose nQuizTypeId equals the world id and maps each row by column position into a
 * MiniGameNumber. updateCount writes totals for the current world and level taken from Settings,
 * and GetCountForNumberChase sums nCorrectCount over the table.
 */
using System.Collections.Generic;
using UnityEngine;

public class MiniGameNumber {

	public int quizTypeId;
	public int levelId;
	public int jumpRangeMin;
	public int jumpRangeMax;
	public int jumpRangeDiff;
	public int slideRangeMinMax;
	public int slideRangeDiff;
	public string standard;
	public string pattern;
	public int totalCount;
	public int correctCount;
}

public class MiniGameNumberModel{
		
		#region Singleton
		private static MiniGameNumberModel obj = null;
		
		public static MiniGameNumberModel getInstance(){
			if(obj == null){
				obj = new MiniGameNumberModel ();
			}
			return obj;
		}
		#endregion

		public List<MiniGameNumber> getQuestionsForWorldId(int worldId){
			// GetRecordBy receives the table, the column and the world id turned into a string.
			return Database.GetRecordBy<List<MiniGameNumber>> ("tNumberChase", "nQuizTypeId", "" + worldId, (DataTable reader) => { return convertQuestion(reader); });	
		}
		
		public List<MiniGameNumber> convertQuestion(DataTable reader){
			List<MiniGameNumber> arrQuestions = new List<MiniGameNumber> ();
			foreach (DataRow row in reader.Rows)
			{
				MiniGameNumber numberChase = new MiniGameNumber ();
				// Indexes assume the table's column order, because GetRecordBy does not name the
				// columns here.
				numberChase.quizTypeId = (int)row [0];
				numberChase.levelId = (int)row [1];
			    numberChase.jumpRangeMin = (int)row [2];
				numberChase.jumpRangeMax = (int)row [3];
				numberChase.jumpRangeDiff = (int)row [4];
				numberChase.slideRangeMinMax = (int)row [5];
				numberChase.slideRangeDiff = (int)row [6];
				numberChase.standard = (string)row [7];
				numberChase.pattern = (string)row [8];
				numberChase.totalCount = (int)row [9];
				numberChase.correctCount = (int)row [10];
				arrQuestions.Add (numberChase);
			}
			return arrQuestions;
		}

		public void updateCount(int iTotalCount,int iCorrectCount){
			// No question id is used, so every row for the current world and level from Settings
			// gets the same counts.
			string query = "UPDATE tNumberChase SET nTotalCount = " + iTotalCount + " , nCorrectCount = " + iCorrectCount + " WHERE nQuizTypeId == " + Settings.get().worldId + " and nLevelId == " + Settings.get().levelId;

			Database.ExecuteNonQuery (query);
		}
		
		public int GetCountForNumberChase(){
			string query = "SELECT sum(nCorrectCount) FROM tNumberChase";
			return Database.ExecuteReader<int> (query, (DataTable reader2) => { return convertToInt(reader2); });
		}
		
		/// <summary>
		/// Returns 0 for a null table or for no rows; otherwise it keeps the last row's first
		/// column, which is the single SUM value.
		/// </summary>
		public int convertToInt(DataTable reader){
			if (reader == null) {
				return 0;
			}
			int numberChaseCount = 0;
			foreach (DataRow row in reader.Rows) {
				numberChaseCount = (int)row [0];
			}
			return numberChaseCount;
		}

	}
