/*
 * Loads rows from the tQuestions table and turns them into Question objects on request. Callers
 * reach one shared instance through getInstance. They fill arrQuestionSet with intializeWithLevel
 * or getQuizLevelForQuestionsIds, then read it with getQuestionAtIndex, getQuestionIdAtIndex and
 * maxQuestionInLevel. getQuizLevelFor and getQuestionsFor only return rows; getQuizLevelFor's rows
 * are stored when it is called through intializeWithLevel. Every query maps its rows through
 * convertQuestion, which depends on the column order of the SELECT lists.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class QuestionGenerator
{

	/// <summary>
	/// Current question set; each loading call replaces it wholesale, and the getters below read it
	/// by index.
	/// </summary>
	List<QusLevel> arrQuestionSet = new List<QusLevel>();
	public QuestionGenerator ()
	{

	}

	/// <summary>
	/// Created on the first getInstance call and shared afterwards, so a loaded question set
	/// persists between callers.
	/// </summary>
	static QuestionGenerator obj = null;

	public static QuestionGenerator getInstance ()
	{
		if (obj == null) {
			obj = new QuestionGenerator ();
		}
		return obj;
	}

	public void intializeWithLevel (int quizLevel, List<int> arrQuizType, int iCurrGameDifficulty, int limit)
	{	
		arrQuestionSet = getQuizLevelFor (quizLevel, arrQuizType, iCurrGameDifficulty, limit);
	}

	public List<QusLevel> getQuizLevelFor (int levelId, List<int> arrQuizType, int diffLevel, int limit)
	{
		string strQuizTypeId = string.Empty;
		
		// Joins the quiz type ids into a comma list for the IN clause, e.g. [1,3] gives "1,3"; an
		// empty list leaves the string empty.
		for (int j=0; j<arrQuizType.Count; j++) {
			if (strQuizTypeId.Equals (string.Empty)) {
				strQuizTypeId = arrQuizType [j].ToString ();
			} else {
				strQuizTypeId = strQuizTypeId + "," + arrQuizType [j];
			} 
		}
		// Rows come back in random order, at most limit of them, all at one level and one
		// difficulty.
		string sql = "select nQuestionsId, nLevelId, nQuizTypeId, nDifficultyLevel, nOperand1, nOperand2, fiStandardIdType, sPatterns from tQuestions where nLevelId = " + levelId + " and nQuizTypeId IN (" + strQuizTypeId + ")" + " and nDifficultyLevel = " + diffLevel+ " ORDER BY RANDOM() LIMIT " + limit;
		return Database.ExecuteReader<List<QusLevel>> (sql, convertQuestion);
	}

	public void getQuizLevelForQuestionsIds (Dictionary<string, int> disQuestionId)
	{
		string strQId = string.Empty;
		
		// Only the dictionary's values are used as question ids; its keys are ignored.
		foreach(string gId in disQuestionId.Keys) {
			if (strQId.Equals (string.Empty)) {
				strQId = disQuestionId[gId].ToString ();
			} else {
				strQId = strQId + "," + disQuestionId[gId].ToString ();
			}
		}
		
		string sql = "select nQuestionsId, nLevelId, nQuizTypeId, nDifficultyLevel, nOperand1, nOperand2, fiStandardIdType, sPatterns from tQuestions where nQuestionsId IN ( " + strQId +" ) ORDER BY RANDOM() ";
		 arrQuestionSet = Database.ExecuteReader<List<QusLevel>> (sql, convertQuestion);
	}

	public List<QusLevel> getQuestionsFor (int worldId, int levelId, int diffLevel)
	{	
		string sql = " SELECT nQuestionsId, nLevelId, nQuizTypeId, nDifficultyLevel, nOperand1, nOperand2, fiStandardIdType, sPatterns FROM tQuestions " +
			" where  nQuizTypeId = " + worldId + 
			" and nLevelId = " + levelId +
			" and nDifficultyLevel = " + diffLevel;
		return Database.ExecuteReader<List<QusLevel>> (sql, convertQuestion);
	}

	
	/// <summary>
	/// Casts columns by position, so the SELECT lists above must keep this order: id, level, quiz
	/// type, difficulty, operand1, operand2, standard, patterns.
	/// </summary>
	public List<QusLevel> convertQuestion (DataTable reader)
	{
		List<QusLevel> listOfQuestion = new List<QusLevel> ();
		foreach (DataRow dr in reader.Rows) {
			QusLevel aQuestion = new QusLevel ();
			
			aQuestion.questionsId = ((int)dr[0]);
			aQuestion.levelId = ((int)dr[1]);
			aQuestion.quizTypeId = ((int)dr[2]);
			aQuestion.difficultyLevel = ((int)dr[3]);
			aQuestion.operand1 = ((int)dr[4]);
			aQuestion.operand2 = ((int)dr[5]);
			aQuestion.standardIdType = ((string)dr[6]);
			aQuestion.patterns = ((string)dr[7]);

			listOfQuestion.Add (aQuestion);
		}
		return listOfQuestion;
	}


	public Question getQuestionAtIndex (int index)
	{

		if (arrQuestionSet.Count <= 0) {
			return null;
		}
		
		// Index 20 is clamped to 19, so a 20-question set can be read one past its end; any other
		// out-of-range index still throws.
		if (index == 20) {
			index = 19;
		}
		QusLevel aQues = arrQuestionSet [index];
		Question sumQues = new Question ();
		sumQues.QuestionId = aQues.questionsId;
		sumQues.Operand1 = aQues.operand1;
		sumQues.Operand2 = aQues.operand2;
		// OperationType is taken from the quiz type id, so quiz types double as operation codes
		// for the answer below and for the operator string.
		sumQues.OperationType = aQues.quizTypeId;
		sumQues.standardId = aQues.standardIdType;
		sumQues.patterns = aQues.patterns;
		sumQues.levelId = aQues.levelId;
		sumQues.quizTypeId = aQues.quizTypeId;
		sumQues.difficultyLevel = aQues.difficultyLevel;


		// A quiz type outside the four operations leaves CorrectAnswer at 0. Division is integer
		// division, e.g. 7 / 2 gives 3.
		if (sumQues.OperationType == (int)Constants.OperationType.kAddition) {
			 sumQues.CorrectAnswer = sumQues.Operand1 + sumQues.Operand2 ;
		} else if (sumQues.OperationType == (int)Constants.OperationType.kSubstraction) {
			 sumQues.CorrectAnswer = sumQues.Operand1 - sumQues.Operand2;
		} else if (sumQues.OperationType == (int)Constants.OperationType.kMultiplication) {
			sumQues.CorrectAnswer = sumQues.Operand1 * sumQues.Operand2;
		} else if (sumQues.OperationType == (int)Constants.OperationType.kDivision) {
			sumQues.CorrectAnswer = sumQues.Operand1 / sumQues.Operand2;
		}

		return sumQues;
	}

	public int getQuestionIdAtIndex (int index)
	{
		return arrQuestionSet [index].questionsId;
	}

	/// <summary>
	/// Returns the number of loaded questions as a float.
	/// </summary>
	public float maxQuestionInLevel ()
	{
		return arrQuestionSet.Count;
	}
}
