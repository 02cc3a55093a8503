/*
 * Holds one wave's data. initWithValues stores the enemy total, appends the enemy type and pattern
 * entries to the existing lists (so a second call adds to the earlier entries), and keeps the quiz
 * type list itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class Wave 
{
	public int totalEnemies;
	public int enemyType;
	
	public List<int> arrEnemyType =new List<int>();
	public List<int> arrEnemiesPattern = new List<int>();
	public List<int> arrQizType = new List<int>();
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void initWithValues(int newTotalEnemies,List<int> newArrEnemyType,List<int> newArrEnemiesPattern,List<int> newArrQuizType)
	{
		totalEnemies = newTotalEnemies;
		
		
		for(int j=0;j<  newArrEnemyType.Count ;j ++)
		{
			arrEnemyType.Add(newArrEnemyType[j]);
			Util.Log("newEnemyTypeArr integer is: " + newArrEnemyType[j]);
		}
		
		
		for(int j=0;j<  newArrEnemiesPattern.Count ;j ++)
		{
			arrEnemiesPattern.Add(newArrEnemiesPattern[j]);
			Util.Log("newEnemyTypeArr integer is: " + newArrEnemiesPattern[j]);
		}
		
		// The caller's list is shared, not copied, so later changes to it show here.
		arrQizType = newArrQuizType;
	}
}
