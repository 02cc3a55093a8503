/*
 * Reads and writes level progress and answer statistics with hand-built SQL. Queries go through
 * Database.ExecuteReader, which takes a converter that turns the resulting DataTable into an int
 * or an int list, and updates go through Database.ExecuteNonQuery. Integer arguments are joined
 * straight into the statement text. Completion checks run two count subqueries and compare total
 * rows against completed rows. Reset methods put tables back to a starting state, and
 * resetLevelProgress then unlocks the first levels again.
 */
using UnityEngine;
using System;
using System.Data;
using System.Collections.Generic;

// Select, Insert  , Update, Delete

public class DataBaseModel {
	public DataBaseModel (){
	}

	private static DataBaseModel obj = null;
	/// <summary>
	/// Creates one shared instance on the first call and returns that same instance on every later
	/// call.
	/// </summary>
	public static DataBaseModel getInstance(){
		if (obj == null) {
			obj = new DataBaseModel();
		}
		return obj;
	}
	
	public bool isEasyLevelComplete(int worldId){
		// Two single-row count subqueries are joined, giving one row of (total, completed) for
		// difficulty 1. For example, 7 rows with 7 completed gives true. A world id with no rows
		// gives 0 and 0, so it also counts as complete.
		String sql = " select case when t1.TotalLevels is null then 0 else t1.TotalLevels end as TotalLevels, " +
			"case when t2.TotalLevelCompleted is null then 0 else t2.TotalLevelCompleted end as TotalLevelCompleted from  " +
			"(SELECT count(*) as TotalLevels FROM tLevelLock where nQuizTypeId =  "+worldId+" and nDifficultyLevel = 1 )as t1  join  " +
			"(SELECT count(*) as TotalLevelCompleted FROM tLevelLock where nQuizTypeId =  "+worldId+"  and  isCompleted = 1  and nDifficultyLevel = 1)as t2 ";
		List<int> counts = Database.ExecuteReader<List<int>>(sql,convertToIntList);

		if (counts[0] == counts[1]) {
			return true;
		}
		return false;
	}
	
	public bool isMediumLevelComplete(int worldId){
		String sql = " select case when t1.TotalLevels is null then 0 else t1.TotalLevels end as TotalLevels, " +
			"case when t2.TotalLevelCompleted is null then 0 else t2.TotalLevelCompleted end as TotalLevelCompleted from  " +
			"(SELECT count(*) as TotalLevels FROM tLevelLock where nQuizTypeId =  "+worldId+" and nDifficultyLevel = 2 )as t1  join  " +
			"(SELECT count(*) as TotalLevelCompleted FROM tLevelLock where nQuizTypeId =  "+worldId+"  and  isCompleted = 1  and nDifficultyLevel = 2 )as t2 ";
		// Works the same way as isEasyLevelComplete, but filters on difficulty 2.
		List<int> counts = Database.ExecuteReader<List<int>>(sql,convertToIntList);
		
		if (counts[0] == counts[1]) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Keeps the first column of the last row and returns 0 when the table has no rows.
	/// </summary>
	public int convertLevelIsUnLocked(DataTable reader){
		int isUnLocked = 0;
		foreach ( DataRow row in reader.Rows ){
			isUnLocked = (int)row[0];
		}
		return isUnLocked;
	}
	
	public bool isLevelUnLockedForLevel(int level,int worldId,int difficulty){
		String sql = "select isUnLocked from tLevelLock where nQuizTypeId = "+worldId+
			" and ixLevelId = "+level+" and nDifficultyLevel = "+difficulty;
		// convertQuestion returns -1 when no row matches, so a level that does not exist is
		// reported as locked.
		int  isUnLocked = Database.ExecuteReader<int>(sql,convertQuestion);
		if (isUnLocked == 1) {
			return true;
		}
		return false;
	}
	
	public void setCompletedlevel(int level,int worldId,int difficulty){
		String sql = "update tLevelLock set isCompleted ='1' where nQuizTypeId= "+worldId+
			" and ixLevelId= "+level+" and nDifficultyLevel = "+difficulty;
		Database.ExecuteNonQuery(sql);
		
		
	}
	
	public bool isWorldCompleteForWorldId(int worldId){
		String sql = " select case when t1.TotalLevels is null then 0 else t1.TotalLevels end as TotalLevels, " +
			"case when t2.TotalLevelCompleted is null then 0 else t2.TotalLevelCompleted end as TotalLevelCompleted from  " +
			"(SELECT count(*) as TotalLevels FROM tLevelLock where nQuizTypeId =  "+worldId+"  )as t1  join  " +
			"(SELECT count(*) as TotalLevelCompleted FROM tLevelLock where nQuizTypeId =  "+worldId+"  and  isCompleted = 1)as t2 ";
		// Counts rows across every difficulty for the world. The world is complete only when every
		// row has isCompleted = 1.
		List<int> counts = Database.ExecuteReader<List<int>>(sql,convertToIntList);
		
		if (counts[0] == counts[1]) {
			return true;
		}
		return false;
		
	}
	
	/// <summary>
	/// Adds two values for each row. The completion queries return one row, so index 0 is the total
	/// and index 1 is the completed count. An empty table would give an empty list, and the
	/// callers' counts[0] would then throw. Values are unboxed with (int), so each column must come
	/// back as a boxed int.
	/// </summary>
	public List<int> convertToIntList(DataTable reader){
		List<int> list = new List<int> ();
		foreach ( DataRow row in reader.Rows ){
			list.Add((int)row[0]);
			list.Add((int)row[1]);
		}
		return list;
	}
	
	/// <summary>
	/// Passes its arguments straight to unlockLevel. The caller must give the level to unlock,
	/// because nothing is added to the level number here.
	/// </summary>
	public void unLockNextLevel(int level,int worldId, int difficulty){
		unlockLevel(level,worldId,difficulty);
	}
	
	public float getProgressForWorld(int worldId){
		float totalLevels = 0f;
		float completedLevels = 0F;
		
		String sql = "SELECT count(*) nPlayerID FROM tLevelLock where nQuizTypeId = "+worldId;
		totalLevels = Database.ExecuteReader<int>(sql,convertQuestion);
		
		
		
		sql = "SELECT count(*) nPlayerID FROM tLevelLock where isCompleted = 1 and nQuizTypeId = "+worldId;
		completedLevels = Database.ExecuteReader<int>(sql,convertQuestion);
		
		// The division is done in float, so 5 completed out of 14 gives about 0.357. A world with
		// no rows gives 0/0, which is NaN.
		return completedLevels /totalLevels;
	}
	
	public int getStarsForLevel(int level,int worldId,int difficulty){
		String sql = "select nStars from tLevelLock where nQuizTypeId= "+worldId+
			" and ixLevelId= "+level+" and nDifficultyLevel = "+difficulty+" and isCompleted = 1";
		// Only completed levels match. Any other level gets -1 from convertQuestion.
		return Database.ExecuteReader<int>(sql,convertQuestion);
	}
	
	public void setStarsForLevel(int star,int level,int worldId,int difficulty){
		int curr_star = getStarsForLevel (level,worldId,difficulty);
		// Stars can only go up. If 2 are stored, a new 3 is written and a new 1 is ignored. A
		// level that is not completed reads as -1, so any star count of 0 or more is written.
		if (star > curr_star ) {
			String sql = "UPDATE tLevelLock SET nStars = "+star+" where nQuizTypeId= "+worldId+
				" and ixLevelId= "+level+" and nDifficultyLevel = "+difficulty;
			Database.ExecuteNonQuery(sql);
		}
	}
	
	/// <summary>
	/// Returns -1 for a null table or a table with no rows. Otherwise it returns the first column
	/// of the last row.
	/// </summary>
	public int convertQuestion(DataTable reader){
		if (reader == null) {
			return -1;
		}
		int count = -1;
		foreach ( DataRow row in reader.Rows ){
			count = (int)row[0];
		}	
		return count;
	}
	
	public int noOfCureZombieForWorldId(int worldId){
		// Counts answers with nAnswerStatus 1, which is AnswerStatus.kCorrect. If the reader
		// throws, the exception is caught and count stays 0, and a -1 is also turned into 0.
		string sql = "SELECT count(*) FROM tQuestionStats  where nQuizTypeId == " + worldId + " and nAnswerStatus = 1";
		int count = 0;
		try{
			count = Database.ExecuteReader<int>(sql,convertQuestion);
		}catch{
			
		}

		if (count == -1) {
			return 0;
		}
		return count;
	}
	
	private void unlockLevel(int level,int worldId,int difficulty){
		String sql = "update tLevelLock set isUnLocked='1' where nQuizTypeId= "+worldId+
			" and ixLevelId= "+level+" and nDifficultyLevel = "+difficulty;
		Database.ExecuteNonQuery(sql);
	}

	public void resetLevelProgress(){
		// The blanket reset has to run first, because it locks every row. If it ran after the
		// unlock statements below, it would lock those first levels again.
		String sql = "UPDATE tLevelLock SET isUnLocked = 0, dUnlockDateTime = '0', \tnStars = 0, nAttempts = 0, \tisCompleted = 0";
		Database.ExecuteNonQuery(sql);
		
		//Unlock First Level.
		sql = "UPDATE tLevelLock SET isUnLocked = 1 where nQuizTypeId = 1 and ixLevelId = 1 and nDifficultyLevel = 1";
		Database.ExecuteNonQuery(sql);
		
		// Quiz types 1 to 4 unlock level 1 only at difficulty 1. Types 5 to 7 have no difficulty
		// filter, so their level 1 is unlocked at every difficulty.
		sql = "UPDATE tLevelLock SET isUnLocked = 1 where nQuizTypeId = 2 and ixLevelId = 1 and nDifficultyLevel = 1";
		Database.ExecuteNonQuery(sql);
		
		sql = "UPDATE tLevelLock SET isUnLocked = 1 where nQuizTypeId = 3 and ixLevelId = 1 and nDifficultyLevel = 1";
		Database.ExecuteNonQuery(sql);
		
		sql = "UPDATE tLevelLock SET isUnLocked = 1 where nQuizTypeId = 4 and ixLevelId = 1 and nDifficultyLevel = 1";
		Database.ExecuteNonQuery(sql);
		
		sql = "UPDATE tLevelLock SET isUnLocked = 1 where nQuizTypeId = 5 and ixLevelId = 1 ";
		Database.ExecuteNonQuery(sql);
		
		sql = "UPDATE tLevelLock SET isUnLocked = 1 where nQuizTypeId = 6 and ixLevelId = 1 ";
		Database.ExecuteNonQuery(sql);
		
		sql = "UPDATE tLevelLock SET isUnLocked = 1 where nQuizTypeId = 7 and ixLevelId = 1 ";
		Database.ExecuteNonQuery(sql);
	}
	
	public void UnlockAllLevels(){
		// Changes only isUnLocked. Stars, attempts and completion stay as they were.
		String sql = "UPDATE tLevelLock SET isUnLocked = 1";
		Database.ExecuteNonQuery(sql);
	}
	
	public void resetQuestionStats(String playerId){
		// Deletes every row in tQuestionStats.
		String sql = "DELETE FROM tQuestionStats";
		Database.ExecuteNonQuery(sql);
	}
	
	public void resetCountFromCountyard(String playerId){
		// Sets both counters to zero in every row of the table.
		String sql = "UPDATE tCountyard SET nTotalCount = 0, nCorrectCount = 0;";
		Database.ExecuteNonQuery(sql);
	}
	
	public void resetCountFromNumberChase(String playerId){
		String sql = "UPDATE tNumberChase SET nTotalCount = 0, nCorrectCount = 0;";
		Database.ExecuteNonQuery(sql);
	}
}
