/*
 * Plain data holder describing one level's enemies and quiz settings.
 */
using UnityEngine;

public class LevelsInfo {
	public int WorldId;
	public int LevelId;
	public int TotalEnemies;
	public string EnemyType;
	public string EnemiesPattern;
	public int QuizLevel;
	public string QuizType;
}
