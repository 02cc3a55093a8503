/*
 * Defines string constants for event names and parameter keys, and two static helpers around them.
 * Some event names are templates with {0}, {1}, {2} slots that must be filled in before use.
 * logFlurryEventWithParams passes a name and an optional dictionary to
 * FlurrySessionManager.instance. flurryParamStringForDict flattens a dictionary into one string
 * using the separators in Parameters.
 */
using System.Collections.Generic;

public class GameEvents {
	public class Events {
		public const string PURCHASE_SCREEN_SHOW			 							= "PURCHASE_SCREEN_SHOW";
		public const string PURCHASE_BUY_TAP				 							= "PURCHASE_BUY_TAP";
		public const string PURCHASE_CLOSE_TAP 											= "PURCHASE_CLOSE_TAP";
		public const string PURCHASE_SUCCESSFUL	 									    = "PURCHASE_SUCCESSFUL";
		public const string PURCHASE_FAILED	 									    	= "PURCHASE_FAILED";

		
		public const string MvZ_LEVEL_START				    						= "MvZ_LEVEL_START";
		public const string MvZ_LEVEL_COMPLETE			    						= "MvZ_LEVEL_COMPLETE";
		public const string MvZ_LEVEL_FAIL				    						= "MvZ_LEVEL_FAIL";
		
		/// <summary>
		/// The {0}, {1} and {2} slots take difficulty, world and level in that order, matching p1
		/// to p3 in the name. For example, string.Format with 1, 2, 3 gives
		/// "MvZ_GAME_DIFFICULTY_1_WORLD_2_LEVEL_3_CLEARED". Left unformatted, the braces stay in
		/// the string.
		/// </summary>
		public const string MvZ_GAME_DIFFICULTY_p1_WORLD_p2_LEVEL_p3_CLEARED	 			    	= "MvZ_GAME_DIFFICULTY_{0}_WORLD_{1}_LEVEL_{2}_CLEARED";
		public const string MvZ_GAME_DIFFICULTY_p1_WORLD_p2_LEVEL_p3_FAIL							= "MvZ_GAME_DIFFICULTY_{0}_WORLD_{1}_LEVEL_{2}_FAIL";
		/// <summary>
		/// This template has only two slots, difficulty {0} and world {1}, so it must be formatted
		/// with two arguments, not three.
		/// </summary>
		public const string MvZ_GAME_DIFFICULTY_p1_WORLD_p2_CLEARED						= "MvZ_GAME_DIFFICULTY_{0}_WORLD_{1}_CLEARED";
		public const string MvZ_LEVEL_COMPLETE_SCREEN_RETURN_TO_LEVEL_SELECTOR_PAGE 	    	= "MvZ_LEVEL_COMPLETE_SCREEN_RETURN_TO_LEVEL_SELECTOR_PAGE";
		public const string MvZ_LEVEL_COMPLETE_SCREEN_RESTART_LEVEL 					= "MvZ_LEVEL_COMPLETE_SCREEN_RESTART_LEVEL";
		public const string MvZ_World_COMPLETE_SCREEN_GO_TO_WORLD_SCREEN 					= "MvZ_World_COMPLETE_SCREEN_GO_TO_WORLD_SCREEN";
		public const string MvZ_LEVEL_COMPLETE_SCREEN_START_NEXT_LEVEL 					= "MvZ_LEVEL_COMPLETE_SCREEN_START_NEXT_LEVEL";

		public const string MvZ_PLAY										="MvZ_PLAY";
		
		public const string MvZ_SETTINGS											= "MvZ_SETTINGS";
		public const string SETTING_DATA_RESET_TAP								= "SETTING_DATA_RESET_TAP";
		public const string SETTING_DATA_RESET_YES_TAP							= "SETTING_DATA_RESET_YES_TAP";
		public const string SETTING_DATA_RESET_NO_TAP							= "SETTING_DATA_RESET_NO_TAP";
		
		/// <summary>
		/// The slots follow the same order as the cleared and fail templates: difficulty, then
		/// world, then level.
		/// </summary>
		public const string MvZ_GAME_DIFFICULTY_p1_LAUNCH_WORLD_p2_LEVEL_p3			= "MvZ_GAME_DIFFICULTY_{0}_LAUNCH_WORLD_{1}_LEVEL_{2}";

		public const string MUSIC_BUTTON_TAP 											 = "MUSIC_BUTTON_TAP";
		public const string SOUND_FX_BUTTON_TAP 										 = "SOUND_FX_BUTTON_TAP";
		
		public const string REPORT_BUTTON_TAP 											 = "REPORT_BUTTON_TAP";
		public const string REPORT_BY_OPERATOR_TAP										 = "REPORT_BY_OPERATOR_TAP"; 
		public const string BY_OPERATOR_ADDITION_TAP									 = "BY_OPERATOR_ADDITION_TAP"; 
		public const string BY_OPERATOR_SUBTRACTION_TAP									 = "BY_OPERATOR_SUBTRACTION_TAP"; 
		public const string BY_OPERATOR_MULTIPLICATION_TAP								 = "BY_OPERATOR_MULTIPLICATION_TAP"; 
		public const string BY_OPERATOR_DIVISION_TAP									 = "BY_OPERATOR_DIVISION_TAP"; 
		public const string BY_OPERATOR_COMPARISON_TAP									 = "BY_OPERATOR_COMPARISON_TAP"; 
		public const string REPORT_BY_GRADE_TAP											 = "REPORT_BY_GRADE_TAP"; 
		public const string BY_GRADE_KINDERGARDEN_TAP									 = "BY_GRADE_KINDERGARDEN_TAP";
		public const string BY_GRADE_1ST_GRADE_TAP										 = "BY_GRADE_1ST_GRADE_TAP";
		public const string BY_GRADE_2ND_GRADE_TAP										 = "BY_GRADE_2ND_GRADE_TAP";
		public const string BY_GRADE_3RD_GRADE_TAP										 = "BY_GRADE_3RD_GRADE_TAP";
		public const string BY_GRADE_4TH_GRADE_TAP										 = "BY_GRADE_4TH_GRADE_TAP";
		public const string REPORT_GAME_PLAY_BUTTON_TAP									 = "REPORT_GAME_PLAY_BUTTON_TAP"; 
		
	}


	public class Parameters {
		/// <summary>
		/// These separators are placed between entries and between each key and its value by
		/// flurryParamStringForDict. A key or value that itself contains ";" or ":" cannot be told
		/// apart from the separators in the joined string.
		/// </summary>
		public const string PARAM_SEPARATOR				= ";";
		public const string KEYVALUE_SEPARATOR			= ":";

		public const string KEY_WORLD_ID				= "world_id";
		public const string KEY_LEVEL_ID				= "level_id";
		public const string KEY_GAME_DIFFICULTY			= "game_difficulty";
		public const string KEY_NO_CORRECT_QUS			= "no_correct_questions";
		public const string KEY_NO_INCORRECT_QUS		= "no_incorrect_questions";
		public const string KEY_TOTAL_TIME				= "total_time_taken";
		public const string KEY_AVG_TIME				= "avg_time";
		public const string KEY_NO_BONUS_COLLECTED		= "no_bonus_collected";
		public const string KEY_SCORE					= "score";
		public const string KEY_STARS					= "stars";
	} 

	/// <summary>
	/// Writes the name and parameters through Util.Log first, then chooses the LogEvent overload:
	/// the name-only one when parameters is null, otherwise the one that takes the dictionary.
	/// FlurrySessionManager.instance has to exist by then; GameInitializer is where the
	/// FlurrySessionManager prefab is instantiated.
	/// </summary>
	public static void logFlurryEventWithParams(string eventName, Dictionary<string, string> parameters) {
		Util.Log("eventName : " + eventName);
		Util.Log("parameters : " + parameters);
		if (parameters == null) {
			FlurrySessionManager.instance.LogEvent(eventName);
		} else {
			FlurrySessionManager.instance.LogEvent(eventName, parameters);
		}
	}

	/// <summary>
	/// Builds "key:value" pairs joined by ";" in the dictionary's enumeration order. For example,
	/// {world_id: "2", level_id: "5"} gives "world_id:2;level_id:5". An empty dictionary returns an
	/// empty string, and a null one throws when dict.Keys is read.
	/// </summary>
	public static string flurryParamStringForDict(Dictionary<string, string> dict) {
		string param_str = string.Empty;
		int i = 0;
		foreach (string key in dict.Keys) {
			// The post-increment is false only for the first key, so ";" goes before every later
			// entry and the string never starts or ends with a separator.
			if (i++ > 0) {
				param_str += GameEvents.Parameters.PARAM_SEPARATOR;
			}
			param_str += key;
			param_str += GameEvents.Parameters.KEYVALUE_SEPARATOR;
			param_str += dict[key];
		}

		return param_str;
	}

	
}
