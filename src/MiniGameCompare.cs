/*
 * Loads compare-card questions from the tCompareCard table through Database and turns each row
 * into a MiniGameCompare whose operands are parsed into EquationPart lists. MiniGameCompareModel
 * is a lazily created singleton, and both of its query methods overwrite the shared arrQusetion
 * list with their result. convertQuestion reads the left operand text as a '+' sum, otherwise as a
 * '-' difference, otherwise as a single term, and always reads the right operand as a single term.
 * getEquationPartForString sets the numeral or pictorial flag from an "N" or "P" marker in each
 * term.
 */
using System.Collections.Generic;
using UnityEngine;

public class MiniGameCompare{

	public int questionsId;
	public int levelId;
	public int quizTypeId;
	public int difficultyLevel;
	public int operand1;
	public int operand2;
	public string leftOperand;
	public string rightOperand;
	public string standardIdType;
	public string patterns;

	/// <summary>
	/// Left-side terms in parsed order; the right list gets exactly one term per question in
	/// convertQuestion.
	/// </summary>
	public List<EquationPart> arrLeftEquationPart = new List<EquationPart>();
	public List<EquationPart> arrRightEquationPart = new List<EquationPart>();
	/// <summary>
	/// Stores the GetHashCode of an e_OperatorType value (NONE, PLUS or MINUS) chosen by
	/// convertQuestion.
	/// </summary>
	public int operatorType;
}

public class MiniGameCompareModel{

	/// <summary>
	/// The most recently loaded question set, replaced by each query method.
	/// </summary>
	public List<MiniGameCompare> arrQusetion = new List<MiniGameCompare>();

	#region Singleton

	private static MiniGameCompareModel obj = null;

	/// <summary>
	/// The instance is created on the first call and reused afterwards, so every caller shares
	/// arrQusetion.
	/// </summary>
	public static MiniGameCompareModel getInstance(){
		if(obj == null){
			obj = new MiniGameCompareModel ();
		}
		return obj;
	}

	#endregion

	/// <summary>
	/// Picks up to 10 random rows for the level, with quiz type 5 and difficulty 0; worldIds
	/// becomes "5", the only value in the IN list.
	/// </summary>
	public List<MiniGameCompare> getQuestionsForLevelId(int levelId){
		int iMaxWorlds = 5;
		string worldIds = string.Empty + iMaxWorlds;

		string query = "select nQuestionsId, nLevelId, nQuizTypeId, nDifficultyLevel, nOperand1, nOperand2, fiStandardIdType, sPatterns from tCompareCard where nLevelId = " + levelId + " and nQuizTypeId IN ("+worldIds+") and nDifficultyLevel = " + 0 + " ORDER BY RANDOM() " + " LIMIT " + 10;
		arrQusetion =  Database.ExecuteReader<List<MiniGameCompare>> (query, (DataTable reader) => { return convertQuestion(reader); });
		return arrQusetion;
	}

	/// <summary>
	/// Builds the IN list from the dictionary values, ignoring the keys: for example {a:3, b:7}
	/// gives "3,7". An empty dictionary leaves the IN list empty. The result goes only into
	/// arrQusetion and is not returned.
	/// </summary>
	public void getQuizLevelForQuestionsIds(Dictionary<string, int> disQuestionId){

		string QuestionsIds = string.Empty;
		foreach(string wordlIDkey in disQuestionId.Keys){
			if(QuestionsIds.Equals(string.Empty)){
				QuestionsIds = disQuestionId[wordlIDkey].ToString();
			}else{
				QuestionsIds = QuestionsIds + "," + disQuestionId[wordlIDkey].ToString();
			}
		}
		string query = "select nQuestionsId, nLevelId, nQuizTypeId, nDifficultyLevel, nOperand1, nOperand2, fiStandardIdType, sPatterns from tCompareCard where nQuestionsId IN ( "+ QuestionsIds + " ) ORDER BY RANDOM() ";
		arrQusetion =  Database.ExecuteReader<List<MiniGameCompare>> (query, (DataTable reader) => { return convertQuestion(reader); });
	}

	public List<MiniGameCompare> convertQuestion(DataTable reader){

		List<MiniGameCompare> arrQuestion = new List<MiniGameCompare> ();
		foreach (DataRow row in reader.Rows)
		{
			MiniGameCompare equation = new MiniGameCompare ();
			// Columns are read by position in the select order; nOperand1 and nOperand2 are read
			// as text because they carry operator signs and N/P markers.
			equation.questionsId = (int)row[0];
			equation.levelId = (int)row[1];
			equation.quizTypeId = (int)row[2];
			equation.difficultyLevel = (int)row[3];
			equation.leftOperand = (string)row[4];
			equation.rightOperand = (string)row[5];
			equation.standardIdType = (string)row[6];
			equation.patterns = (string) row[7];

			// Both operands start at 0 and are built up from the parsed terms below.
			equation.operand1 = 0;
			equation.operand2 = 0;
			equation.operatorType = e_OperatorType.NONE.GetHashCode();

			string[] operandArray = null;
			// '+' is tried first: "N3+P2" splits into 3 and 2, so operand1 = 5 and the operator is
			// PLUS.
			operandArray = equation.leftOperand.Split ('+');
			if(operandArray.Length > 1){
				equation.operatorType = e_OperatorType.PLUS.GetHashCode();
				foreach(string values in operandArray){
					EquationPart part = new EquationPart ();
					part = getEquationPartForString (values);
					equation.operand1 = equation.operand1 + part.iValue;
					equation.arrLeftEquationPart.Add(part);
				}
			}

			if(equation.operatorType == e_OperatorType.NONE.GetHashCode()){
				operandArray = null;
				// Only reached without a '+': for "N7-P2" the first term sets operand1 to 7, which
				// an empty part list detects, then 7 - 2 = 5.
				operandArray = equation.leftOperand.Split ('-');
				if(operandArray.Length > 1){
					equation.operatorType = e_OperatorType.MINUS.GetHashCode();
					foreach(string values in operandArray){
						EquationPart part = new EquationPart ();
						part = getEquationPartForString (values);
						if(equation.arrLeftEquationPart.Count == 0){
							equation.operand1 = part.iValue;
						}else{
							equation.operand1 = equation.operand1 - part.iValue;
						}
						equation.arrLeftEquationPart.Add(part);
					}
				}
			}

			// With no operator, the whole left text is parsed as one term.
			if(equation.operatorType == e_OperatorType.NONE.GetHashCode()){
				EquationPart part = new EquationPart ();
				part = getEquationPartForString (equation.leftOperand);
				equation.operand1 = equation.operand1 + part.iValue;
				equation.arrLeftEquationPart.Add(part);
			}

			EquationPart equationRight = new EquationPart ();
			equationRight = getEquationPartForString (equation.rightOperand);
			equation.operand2 = equation.operand2 + equationRight.iValue;
			equation.arrRightEquationPart.Add(equationRight);

			arrQuestion.Add (equation);
		}
		return arrQuestion;
	}

	/// <summary>
	/// "N" is checked before "P". The marker is removed and the rest goes to int.Parse: "P4" gives
	/// 4 pictorial, while unmarked text such as "6" counts as numerical. Other leftover text makes
	/// int.Parse throw.
	/// </summary>
	private EquationPart getEquationPartForString(string str){

		EquationPart part = new EquationPart ();
		if(str.Contains ("N")) {
			part.iValue = int.Parse(str.Replace("N",string.Empty));
			part.isNumerical = true;
			part.isPictorial = false;
		}
		else if(str.Contains ("P")){
			part.iValue = int.Parse(str.Replace("P",string.Empty));
			part.isNumerical = false;
			part.isPictorial = true;
		}else{
			part.iValue = int.Parse(str);
			part.isNumerical = true;
			part.isPictorial = false;
		}
		return part;
	}
}
