/*
 * Holds the game's shared constants in one class: numeric enums for operation, difficulty, bonus
 * and answer status, fixed limits for worlds, levels, questions and enemies, and string keys
 * grouped into in-app, report and preference regions. Most report and preference keys have text
 * equal to their constant name, so a search for either finds the other. The enum values are plain
 * integers that match the numbers DataBaseModel puts into its SQL, such as difficulty 1 and 2 and
 * answer status 1.
 */
using UnityEngine;

public class Constants{
	
	#region IN APP
	public class InAppProductIds{
		public const string unlockAllWorlds = "com.bralatia.mathvszombies.unlockallworlds";
	}
	public const string InAppKeyAndroid = "YOUR_GOOGLE_PLAY_LICENSE_KEY";
	
	#endregion
	
	#region NEW
	
	/// <summary>
	/// This is a static field, not a const, so its value is built once when the class is first
	/// initialized. Its text is the fixed prefix followed by Database.DB_VERSION_LATEST, so a
	/// different latest version gives a different key.
	/// </summary>
	public static string IS_MIGRATE_TO_LATEST = "IS_MIGRATE_TO_LATEST_" + Database.DB_VERSION_LATEST;
	
	/// <summary>
	/// kNull is -1, which keeps it apart from the real operations 1 to 4 and from kAllOperations at
	/// 5.
	/// </summary>
	public enum OperationType{
		kNull = -1,
		kAddition = 1,
		kSubstraction = 2,
		kMultiplication = 3,
		kDivision = 4,
		kAllOperations = 5
	};
	
	/// <summary>
	/// These numbers match the nDifficultyLevel values that DataBaseModel queries.
	/// isEasyLevelComplete filters on 1 and isMediumLevelComplete filters on 2.
	/// </summary>
	public enum DifficultyLevel{
		kLevelEasy = 1,
		kLevelMedium = 2,
		kLevelHard = 3,
		kLevelVeryHard = 4
	};
	
	/// <summary>
	/// NULL is 0, which is also the default value of an int field such as Enemy.bonusType that has
	/// not been assigned.
	/// </summary>
	public enum BonusType{
		NULL	=		0,
		AMMO	=		1,
		HEALTH	=		2
	};
	
	public const int kHealthWarningLargeTag = 18;
	public const int kAmmoWarningLargeTag = 19;
	public const int kNoAmmoWarningLargeTag = 20;
	
	public const float TIMER = 20f;
	public const int kLeftPathId = 1;
	public const int kRightPathId = 2;
	
	/// <summary>
	/// kCorrect is 1, the same nAnswerStatus value that DataBaseModel.noOfCureZombieForWorldId
	/// counts.
	/// </summary>
	public enum AnswerStatus{
		kWrong = 0,
		kCorrect = 1
	};
	
	public const int kMaxQuestionPerQuiz = 20;
	public const int kMaxEnemiesPerLevel = 20;
	
	public const float DELAY_TIME = 8.0f;
	
	/// <summary>
	/// DataBaseModel.resetLevelProgress unlocks a first level for each quiz type id from 1 to 7,
	/// which is seven ids and matches this count.
	/// </summary>
	public const int kNumWorlds = 7;
	public const int kNumLevels = 7;
	
	//Change Game Mechanics
	public const int MaxNumberQusForBoss = 4;
	/// <summary>
	/// The per-level question totals are 10 for level 1, 15 for levels 2 to 6 and 8 for level 7.
	/// Each stays below kMaxQuestionPerQuiz, which is 20.
	/// </summary>
	public const int TotalNumberQusForLevel7 = 8;
	public const int TotalNumberQusForLevel1 = 10;
	public const int TotalNumberQusForLevel2_to_6 = 15;
	
	#endregion
	
	#region REPORT

	/// <summary>
	/// Report selection keys, stored as text equal to their own names.
	/// </summary>
	public const string REPORT_SELECTED_WORLD_ID = "REPORT_SELECTED_WORLD_ID";
	public const string REPORT_SELECTED_PETTERN_ID = "REPORT_SELECTED_PETTERN_ID";
	public const string REPORT_SELECTED_PETTERN_DESCRIPTION = "REPORT_SELECTED_PETTERN_DESCRIPTION";
	
	public const string STANDARD_GRADE_ID = "STANDARD_GRADE_ID";
	public const string STANDARD_STANDARD_ID = "STANDARD_STANDARD_ID";
	public const string STANDARD_SUB_STANDARD_ID = "STANDARD_SUB_STANDARD_ID";
	public const string STANDARD_STANDARD_DESCRIPTION = "STANDARD_STANDARD_DESCRIPTION";
	public const string STANDARD_SUB_STANDARD_DESCRIPTION = "STANDARD_SUB_STANDARD_DESCRIPTION";

	public const string PLAY_GAME_FROM_REPORT = "PLAY_GAME_FROM_REPORT";
	public const string PLAY_GAME_FROM_REPORT_SCENE_NAME = "PLAY_GAME_FROM_REPORT_SCENE_NAME";

	/// <summary>
	/// Declared const, so this value is fixed when the code is built and cannot be switched while
	/// the game runs.
	/// </summary>
	public const bool bIsShowMoreButtonInReport = false;
	
	public const string IS_SHOW_MORE_IN_OP_PATTERN_REPORT = "IS_SHOW_MORE_IN_OP_PATTERN_REPORT";
	public const string IS_SHOW_MORE_IN_STD_STANDARD_REPORT = "IS_SHOW_MORE_IN_STD_STANDARD_REPORT";
	public const string IS_SHOW_MORE_IN_STD_SUB_STANDARD_REPORT = "IS_SHOW_MORE_IN_STD_SUB_STANDARD_REPORT";
	public const string IS_SHOW_MORE_IN_QUESTION_DETAILS_REPORT = "IS_SHOW_MORE_IN_QUESTION_DETAILS_REPORT";
	
	#endregion
	
	#region PREFS
	
	/// <summary>
	/// Preference key names, mostly spelled exactly like their constant names. Achievement IDs
	/// further down are the exception and use different text.
	/// </summary>
	public const string IS_MUSIC = "IS_MUSIC";
	public const string IS_SOUND_FX = "IS_SOUND_FX";
	public const string CURRENT_WORLD_INDEDX_ID = "CURRENT_WORLD_INDEDX_ID";
	public const string CURRENT_GAME_DIFFICULTY = "CURRENT_GAME_DIFFICULTY";
	public const string CURRENT_SOUND_VALUE = "CURRENT_SOUND_VALUE";
	public const string CURRENT_WORLD_ID = "CURRENT_WORLD_ID";
	public const string CURRENT_LEVEL_ID = "CURRENT_LEVEL_ID";
	public const string PLAYER_DI = "PLAYER_DI";
	public const string QUS_GENERETED_BOSS = "QUS_GENERETED_BOSS";
	public const string IS_SHOW_OVERLAY_1 = "IS_SHOW_OVERLAY_1";
	public const string IS_SHOW_OVERLAY_2 = "IS_SHOW_OVERLAY_2";
	public const string IS_SHOW_OVERLAY_3 = "IS_SHOW_OVERLAY_3";
	public const string ACHIEVEMENT_ADD_PROGRESS	 = "ACHIEVEMENT_ADD_PROGRESS";
	public const string ACHIEVEMENT_SUB_PROGRESS	 = "ACHIEVEMENT_SUB_PROGRESS";
	public const string ACHIEVEMENT_MUL_PROGRESS		 = "ACHIEVEMENT_MUL_PROGRESS";
	public const string ACHIEVEMENT_DIV_PROGRESS		 = "ACHIEVEMENT_DIV_PROGRESS";
	public const string ACHIEVEMENT_WORLD_PROGRESS		 = "ACHIEVEMENT_WORLD_PROGRESS";
	public const string ACHIEVEMENT_COUNTYARD_PROGRESS	 = "ACHIEVEMENT_COUNTYARD_PROGRESS";
	public const string ACHIEVEMENT_COMPARE_PROGRESS	 = "ACHIEVEMENT_COMPARE_PROGRESS";
	public const string ACHIEVEMENT_NUMBERCHASE_PROGRESS	 = "ACHIEVEMENT_NUMBERCHASE_PROGRESS";
	
	public const string ACHIEVEMENT_ADD_ID = "Achievement_Addition_ID";
	public const string ACHIEVEMENT_SUB_ID = "Achievement_Subtraction_ID";
	public const string ACHIEVEMENT_MUL_ID = "Achievement_Multiplication_ID";
	public const string ACHIEVEMENT_DIV_ID = "Achievement_Division_ID";
	public const string ACHIEVEMENT_ALL_OPARATOR_ID = "TestAchievementID";
	public const string ACHIEVEMENT_COUNTYARD_ID	= "Achievement_CountYard_ID";
	public const string ACHIEVEMENT_COMPARE_ID	= "Achievement_Compare_ID";
	public const string ACHIEVEMENT_NUMBERCHASE_ID	= "Achievement_NumberChase_ID";
	public const string PLAY_NEW_BG	= "PLAY_NEW_BG";
	
	#endregion
	
	#region PlayerPref Constants
	/// <summary>
	/// Additional preference key names whose text equals the constant name.
	/// </summary>
	public const string IS_COMPARE_OPARATOR = "IS_COMPARE_OPARATOR";
	public const string IS_BASIC_OPARATOR = "IS_BASIC_OPARATOR";
	public const string IS_CHANGE_BG_SOUND = "IS_CHANGE_BG_SOUND";
	public const string IS_LTR_DIRECTION = "IS_LTR_DIRECTION";
	public const string IS_AUTO_SHOW_DIGIT_INPUT_HELP_TUTORIAL = "IS_AUTO_SHOW_DIGIT_INPUT_HELP_TUTORIAL";
	#endregion
}
