/*
 * A plain field holder for one level record: ids, difficulty, lock flag, unlock time text, stars
 * and attempt count.
 */
using UnityEngine;

public class Level{

	public string nPlayerID;
	public int nQuizTypeId;
	public int ixLevelId;
	public int nDifficultyLevel;
	public bool isUnLocked;
	public string dUnlockDateTime;
	public int nStars;
	public int nAttempts;
}
