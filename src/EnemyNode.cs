/*
 * Runs one enemy: it walks a waypoint path, shows the arithmetic questions it carries, and swaps
 * sprite atlases and animation frame prefixes as it walks, attacks, is hit or is cured.
 * initializeEnemyNode is the entry point; it takes the type from the parent wave and calls
 * initWithTextureEnemyType, which loads the atlas and records the sprite size, before it lays out
 * question containers around that size. A boss gets several questions in a corner layout with a
 * life slider; a regular zombie gets one question above its head. Curing is timed with Invoke:
 * setCureAnimation plays an effect, setThumbImage follows after one second, and regular zombies
 * then run off screen in setRunAnimation.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyNode : MonoBehaviour
{
	/// <summary>
	/// The numeric values are compared directly against enemyType. The regular zombies are 1 to 5,
	/// and the bosses are multiples of ten. The switch statements below have a case for each value,
	/// so a new value needs a case in each of them.
	/// </summary>
	public enum enemyTuype
	{
		ZOMBIES_1 = 1,
		ZOMBIES_2,
		ZOMBIES_3,
		ZOMBIES_4,
		ZOMBIES_5,
		
		BOSS_1 = 10,
		BOSS_2 = 20,
		BOSS_3 = 30,
		BOSS_4 = 40
	}
	
	/// <summary>
	/// Local scale of m_Enemy, read at the end of initWithTextureEnemyType; the question containers
	/// are placed as fractions of these two values.
	/// </summary>
	private float enemyW, enemyH ;
	
	public bool isEnemyDei = false;
	/// <summary>
	/// Picks the background of the first question only, because the boss loop sets it to
	/// BonusType.NULL once that question has used it.
	/// </summary>
	public int bonusType = 0;
	public int enemyType;
	public bool bIsRightEnemy =false;
	/// <summary>
	/// A boss starts with the 8 questions level 7 draws. Regular zombies are set to -1, which marks
	/// them as having no remaining-question count.
	/// </summary>
	public int iremaningQus;
	
	public UISprite enemySprite;
	public UISpriteAnimation enemySpriteAnimation;
	
	/// <summary>
	/// Atlas loaded by the most recent animation change; the boss life slider sprites are taken
	/// from it, so it must hold the boss atlas when the slider is set up.
	/// </summary>
	UIAtlas enemyAtlas;
	
	public int moveDuration = 0; // how long the enemy should walk between two waypoints
	public int curWayPoint = 0; // counter pointing to the current waypoint in the list
	public int pathIdentifier = 0; // identifies the path
	
	public Wave wave; // parent wave
	
	/// <summary>
	/// Set only for regular zombies; bosses keep their answers in arrCorrectAnswer.
	/// </summary>
	public int correctAnswer = 0;
	/// <summary>
	/// arrCorrectAnswer gets one entry per question in creation order; for bosses arrQuestionType
	/// and arrQuestionSprite grow in step with it, so one index refers to the same question in each
	/// of them.
	/// </summary>
	public List<int> arrCorrectAnswer = new List<int>();
	public List<int> arrQuestionType = new List<int>();
	
	public List<QuestionSprite> arrQuestionSprite = new List<QuestionSprite>();
	/// <summary>
	/// Gets an entry only for division questions, so with mixed operations its indices do not line
	/// up with arrQuestionSprite.
	/// </summary>
	public List<QuestionSprite> arrAnswerSprite = new List<QuestionSprite>();
	
	public bool isFirstEntyPoint;
	public double timeWhenAdded;
	
	/// <summary>
	/// The node's own GameObject: question containers are parented to it, and its TweenPosition and
	/// TweenScale move and scale the enemy.
	/// </summary>
	public GameObject m_EnemyNode;
	/// <summary>
	/// Child that carries the UISprite and UISpriteAnimation; its local scale gives enemyW and
	/// enemyH.
	/// </summary>
	public GameObject m_Enemy;
	
	/// <summary>
	/// Resets the path index to the start of the path and fills in m_EnemyNode.
	/// </summary>
	void Start() 
	{
		isEnemyDei = false;
		m_EnemyNode = this.gameObject;
		curWayPoint = 0;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// Advances the shared path index before checking it, so past the end the index stays one
	/// beyond the last waypoint. With five waypoints and curWayPoint at 4, the index becomes 5, 5
	/// &gt;= 5, and null is returned.
	/// </summary>
	public WayPoint getNextWayPoint() 
	{
		curWayPoint++;
		if ( curWayPoint >= ( pathIdentifier == Constants.kRightPathId ? DataModel.getModel().wayPointsPath2 : DataModel.getModel().wayPointsPath1 ).Count ) {
			return null;
		} 
		return getCurrentWayPoint();
	}
	
	public WayPoint getCurrentWayPoint() 
	{
		DataModel model = DataModel.getModel();
		// An unknown pathIdentifier leaves this list empty, so the bounds check below returns
		// null.
		List<WayPoint> wayPoints = new List<WayPoint>();
		switch ( pathIdentifier ) {
		case Constants.kLeftPathId:
			wayPoints = model.wayPointsPath1;
			break;
		case Constants.kRightPathId:
			wayPoints = model.wayPointsPath2;
			break;
		}
		
		if ( wayPoints != null && curWayPoint >= wayPoints.Count ) {
			return null;
		}
		
		return wayPoints[curWayPoint];
	}
	
	/// <summary>
	/// Steps the same index back by one and reads that waypoint; there is no lower bound check
	/// here.
	/// </summary>
	public WayPoint getPrevWayPoint() 
	{
		curWayPoint -- ;
		return getCurrentWayPoint();
	}
	
	/// <summary>
	/// Must be called before the enemy is shown: it copies the type from parentWave, chooses the
	/// art, sets path state and bonus, then builds the question containers that later calls hide
	/// and read.
	/// </summary>
	public void initializeEnemyNode( int pathId, Wave parentWave, int currenWayPoint, int newBonusType, bool enemySide )
	{
		// These references may still be empty when this runs before Start, so they are filled in
		// from this object and from m_Enemy.
		if ( m_EnemyNode == null )
		{
			m_EnemyNode = this.gameObject;
		}
		
		if ( enemySprite == null )
		{
			enemySprite = m_Enemy.GetComponent<UISprite>();
		}
		
		if ( enemySpriteAnimation == null )
		{
			enemySpriteAnimation = m_Enemy.GetComponent<UISpriteAnimation>();
		}
		
		
		wave = parentWave;
		enemyType = wave.enemyType;
		// enemyType must be set first because the texture switch reads it, and it must run before
		// the layout below, which uses enemyW, enemyH and enemyAtlas.
		initWithTextureEnemyType();

		curWayPoint = currenWayPoint;
		pathIdentifier = pathId;
		moveDuration = 1;
		
		bonusType = newBonusType;
		
		bIsRightEnemy = enemySide;
		
		// The four enum boss values take the multi-question path; every other type, including
		// unknown values, gets a single question.
		if ( enemyType == (int)enemyTuype.BOSS_1 || enemyType == (int)enemyTuype.BOSS_2 || enemyType == (int)enemyTuype.BOSS_3 || enemyType == (int)enemyTuype.BOSS_4 )
		{
			
			// 4 qusetion pos
			List<float> posX = new List<float>();
			
			// Slots in loop order: lower left, upper left, upper right, lower right. With enemyW =
			// 200 and enemyH = 100, the first slot is at (-124, -30) and the second at (-124, 52).
			posX.Add(enemyW * -0.62f);
			posX.Add(enemyW * -0.62f);
			posX.Add(enemyW * 0.62f);
			posX.Add(enemyW * 0.62f);
			
			
			List<float> posY = new List<float>();
			posY.Add(enemyH * -0.3f);
			posY.Add(enemyH * 0.52f);
			posY.Add(enemyH * 0.52f);
			posY.Add(enemyH * -0.3f);
			
			//add slider for boss zombies
			
			UISlider slider = m_EnemyNode.GetComponentInChildren<UISlider>();
			
			Transform child1 = slider.transform.FindChild("Background");
			Transform child2 = slider.transform.FindChild("Foreground");
			
			UISprite sprite1 = child1.gameObject.GetComponent<UISprite>();
			UISprite sprite2 = child2.gameObject.GetComponent<UISprite>();
			
			sprite1.atlas = enemyAtlas;
			sprite2.atlas = enemyAtlas;
			
			sprite1.spriteName = "boss_life_base";
			sprite2.spriteName = "boss_life_filler";
			
			slider.sliderValue = 1.0f;
			
			// posX and posY hold four entries, so this loop needs MaxNumberQusForBoss to be at
			// most four.
			for( int i = 0 ; i < Constants.MaxNumberQusForBoss ; i++ )
			{
				iremaningQus = Constants.TotalNumberQusForLevel7 ;
				
				// Reads four consecutive generator slots for this boss, highest first. The
				// expression is 7 - i + 4 * totalEnemies, so with totalEnemies = 0 and i = 0 to 3
				// it reads indices 7, 6, 5 and 4; the refills take 3 down to 0.
				Question q = QuestionGenerator.getInstance().getQuestionAtIndex( iremaningQus - 1 - i + parentWave.totalEnemies*4 );
				
				GameObject questionBg = null;
				
				GameObject answerBg = null;
				
				// A division question gets a question container and an answer container at the
				// same spot; other operations get a single question container.
				if( q.OperationType == (int)Constants.OperationType.kDivision )
				{
					questionBg = (GameObject) Instantiate(Resources.Load("Prefabs/DivQuestionContainer"));
					answerBg = (GameObject) Instantiate(Resources.Load("Prefabs/DivAnswerContainer"));
					
					questionBg.transform.parent =  m_EnemyNode.transform; 
					questionBg.transform.localScale = new Vector3(1, 1, 1);
					questionBg.transform.localPosition = new Vector3(posX[i],posY[i],0);
					
					answerBg.transform.parent =  m_EnemyNode.transform; 
					answerBg.transform.localScale = new Vector3(1, 1, 1);
					answerBg.transform.localPosition = new Vector3(posX[i],posY[i],0);
				}
				else
				{
					questionBg = (GameObject) Instantiate(Resources.Load("Prefabs/AddSubMulQuestionContainer"));
					
					questionBg.transform.parent =  m_EnemyNode.transform; 
					questionBg.transform.localScale = new Vector3(1, 1, 1);
					questionBg.transform.localPosition = new Vector3(posX[i],posY[i],0);
				}
				
				QuestionSprite qusSprite = questionBg.GetComponent<QuestionSprite>();
				
				// Division question backgrounds use names without the leading underscore, while
				// their answer sprites and all other questions use names with it.
				if( q.OperationType == (int)Constants.OperationType.kDivision )
				{
					if(bonusType == (int)Constants.BonusType.AMMO)
					{
						qusSprite.spriteWithFile("question_ammo_pack_bg-hd");
					}
					else if(bonusType == (int)Constants.BonusType.HEALTH)
					{
						qusSprite.spriteWithFile("question_health_pack_bg-hd");
					}
					else
					{
						qusSprite.spriteWithFile("question_bg-hd");
					}
					
					qusSprite.setQuestionText(q);
					arrQuestionType.Add(bonusType);
					arrCorrectAnswer.Add( q.CorrectAnswer );
					
					arrQuestionSprite.Add( qusSprite );
					
					QuestionSprite ansSprite = answerBg.GetComponent<QuestionSprite>();
					if(bonusType == (int)Constants.BonusType.AMMO)
					{
						ansSprite.spriteWithFile("_question_ammo_pack_bg-hd");
					}
					else if(bonusType == (int)Constants.BonusType.HEALTH)
					{
						ansSprite.spriteWithFile("_question_health_pack_bg-hd");
					}
					else 
					{
						ansSprite.spriteWithFile("_question_bg-hd");
					}
					// Cleared after both the question and its answer have taken the bonus
					// background, so only the first boss question shows it.
					bonusType = (int)Constants.BonusType.NULL;
					
					
					if( q.OperationType == (int)Constants.OperationType.kDivision )
					{
						ansSprite.setQuestionText(q , "=");
					}
					else
					{
						ansSprite.setQuestionText(q );
					}
					
					
					arrAnswerSprite.Add( ansSprite );
					
					// The answer container starts hidden; setThumbImage hides every container
					// later anyway.
					answerBg.SetActive(false);
				}
				else
				{
					if(bonusType == (int)Constants.BonusType.AMMO)
					{
						qusSprite.spriteWithFile("_question_ammo_pack_bg-hd");
					}
					else if(bonusType == (int)Constants.BonusType.HEALTH)
					{
						qusSprite.spriteWithFile("_question_health_pack_bg-hd");
					}
					else
					{
						qusSprite.spriteWithFile("_question_bg-hd");
					}
					
					qusSprite.setQuestionText(q);
					arrQuestionType.Add(bonusType);
					// Recorded in arrQuestionType first, then cleared, so later questions are
					// recorded as NULL.
					bonusType = (int)Constants.BonusType.NULL;
					arrCorrectAnswer.Add( q.CorrectAnswer );
					
					arrQuestionSprite.Add( qusSprite );
				}
				
				
			}
		}
		else
		{
			iremaningQus = -1;
			
			// A regular zombie uses one generator slot, indexed by the wave's enemy count.
			Question q = QuestionGenerator.getInstance().getQuestionAtIndex( wave.totalEnemies );
			correctAnswer = q.CorrectAnswer;
			
			GameObject questionBg = null;
			
			GameObject answerBg = null;
			
			if( q.OperationType == (int)Constants.OperationType.kDivision )
			{
				questionBg = (GameObject) Instantiate(Resources.Load("Prefabs/DivQuestionContainer"));
				answerBg = (GameObject) Instantiate(Resources.Load("Prefabs/DivAnswerContainer"));
				
				questionBg.transform.parent =  m_EnemyNode.transform; 
				questionBg.transform.localScale = new Vector3(1, 1, 1);
				// Centred horizontally above the sprite; with enemyH = 150 the container sits at y
				// = 90.
				questionBg.transform.localPosition = new Vector3(0,enemyH * 0.6f,0);
				
				answerBg.transform.parent =  m_EnemyNode.transform; 
				answerBg.transform.localScale = new Vector3(1, 1, 1);
				answerBg.transform.localPosition = new Vector3(0,enemyH * 0.6f,0);
			}
			else
			{
				questionBg = (GameObject) Instantiate(Resources.Load("Prefabs/AddSubMulQuestionContainer"));
				
				questionBg.transform.parent =  m_EnemyNode.transform; 
				questionBg.transform.localScale = new Vector3(1, 1, 1);
				questionBg.transform.localPosition = new Vector3(0,enemyH * 0.6f,0);
			}
			QuestionSprite qusSprite = questionBg.GetComponent<QuestionSprite>();
			
			if( q.OperationType == (int)Constants.OperationType.kDivision )
			{
				if(bonusType == (int)Constants.BonusType.AMMO)
				{
					qusSprite.spriteWithFile("question_ammo_pack_bg-hd");
				}
				else if(bonusType == (int)Constants.BonusType.HEALTH)
				{
					qusSprite.spriteWithFile("question_health_pack_bg-hd");
				}
				else
				{
					qusSprite.spriteWithFile("question_bg-hd");
				}
				qusSprite.setQuestionText(q );
				arrQuestionSprite.Add( qusSprite );
				
				QuestionSprite ansSprite = answerBg.GetComponent<QuestionSprite>();
				if(bonusType == (int)Constants.BonusType.AMMO)
				{
					ansSprite.spriteWithFile("_question_ammo_pack_bg-hd");
				}
				else if(bonusType == (int)Constants.BonusType.HEALTH)
				{
					ansSprite.spriteWithFile("_question_health_pack_bg-hd");
				}
				else 
				{
					ansSprite.spriteWithFile("_question_bg-hd");
				}
				
				ansSprite.setQuestionText(q , "=");
				arrAnswerSprite.Add( ansSprite );
				answerBg.SetActive(false);
			}
			else
			{
				if(bonusType == (int)Constants.BonusType.AMMO)
				{
					qusSprite.spriteWithFile("_question_ammo_pack_bg-hd");
				}
				else if(bonusType == (int)Constants.BonusType.HEALTH)
				{
					qusSprite.spriteWithFile("_question_health_pack_bg-hd");
				}
				else
				{
					qusSprite.spriteWithFile("_question_bg-hd");
				}
				qusSprite.setQuestionText(q );
				arrQuestionSprite.Add( qusSprite );
			}
			
			// Stored in the list as well as in correctAnswer, so list-based checks also work for
			// regular zombies.
			arrCorrectAnswer.Add( q.CorrectAnswer );
		}
	}
	
	/// <summary>
	/// Puts the enemy into its walk animation and restarts the movement tweens. It is also invoked
	/// after a boss hit to return the boss to walking.
	/// </summary>
	public void initWithTextureEnemyType() 
	{
		string enemyStr = "SmallZombies/";
		switch (enemyType) 
		{
		case (int)enemyTuype.ZOMBIES_1:
		{
			{
				enemySprite.spriteName = "zombies1_walk_1";
				enemyStr += "zombies1_walk";
				// Atlases live under Resources/SmallZombies; the animation cycles frames whose
				// names start with namePrefix, and the sprite starts on frame 1.
				enemyAtlas = Resources.Load(enemyStr, typeof(UIAtlas)) as UIAtlas;
				enemySprite.atlas = enemyAtlas;
				enemySpriteAnimation.namePrefix = "zombies1_walk_";
			}
			
			break;
		}
		case (int)enemyTuype.ZOMBIES_2:
		{
			{
				enemySprite.spriteName = "zombies2_walk_1";
				enemyStr += "zombies2_walk";
				enemyAtlas = Resources.Load(enemyStr, typeof(UIAtlas)) as UIAtlas;
				enemySprite.atlas = enemyAtlas;
				
				enemySpriteAnimation.namePrefix = "zombies2_walk_";
			}
			break;
		}
		case (int)enemyTuype.ZOMBIES_3:
		{
			{
				enemySprite.spriteName = "zombies3_walk_1";
				enemyStr += "zombies3_walk";
				enemyAtlas = Resources.Load(enemyStr, typeof(UIAtlas)) as UIAtlas;
				enemySprite.atlas = enemyAtlas;
				
				enemySpriteAnimation.namePrefix = "zombies3_walk_";
			}
			break;
		}
		case (int)enemyTuype.ZOMBIES_4:
		{
			{
				enemySprite.spriteName = "zombies4_walk_1";
				enemyStr += "zombies4_walk";
				enemyAtlas = Resources.Load(enemyStr, typeof(UIAtlas)) as UIAtlas;
				enemySprite.atlas = enemyAtlas;
				
				enemySpriteAnimation.namePrefix = "zombies4_walk_";
			}
			break;
		}
		case (int)enemyTuype.ZOMBIES_5:
		{
			{
				enemySprite.spriteName = "zombies5_walk_1";
				enemyStr += "zombies5_walk";
				enemyAtlas = Resources.Load(enemyStr, typeof(UIAtlas)) as UIAtlas;
				enemySprite.atlas = enemyAtlas;
				
				enemySpriteAnimation.namePrefix = "zombies5_walk_";
			}
			break;
		}
		case (int)enemyTuype.BOSS_1:
		{
			{
				enemySprite.spriteName = "boss_zombies1_walk_1";
				enemyStr += "zombies_boss_1";
				enemyAtlas = Resources.Load(enemyStr, typeof(UIAtlas)) as UIAtlas;
				enemySprite.atlas = enemyAtlas;
				
				enemySpriteAnimation.namePrefix = "boss_zombies1_walk_";
			}
			break;
		}
		case (int)enemyTuype.BOSS_2:
		{
			{
				enemySprite.spriteName = "boss_zombies2_walk_1";
				enemyStr += "zombies_boss_2";
				enemyAtlas = Resources.Load(enemyStr, typeof(UIAtlas)) as UIAtlas;
				enemySprite.atlas = enemyAtlas;
				
				enemySpriteAnimation.namePrefix = "boss_zombies2_walk_";
			}
			break;
		}
		case (int)enemyTuype.BOSS_3:
		{
			{
				enemySprite.spriteName = "boss_zombies3_walk_1";
				enemyStr += "zombies_boss_3";
				enemyAtlas = Resources.Load(enemyStr, typeof(UIAtlas)) as UIAtlas;
				enemySprite.atlas = enemyAtlas;
				
				enemySpriteAnimation.namePrefix = "boss_zombies3_walk_";
			}
			break;
		}
		case (int)enemyTuype.BOSS_4:
		{
			{
				enemySprite.spriteName = "boss_zombies4_walk_1";
				enemyStr += "zombies_boss_4";
				enemyAtlas = Resources.Load(enemyStr, typeof(UIAtlas)) as UIAtlas;
				enemySprite.atlas = enemyAtlas;
				
				enemySpriteAnimation.namePrefix = "boss_zombies4_walk_";
			}
			break;
		}
		}
		
		
		
		// Played forward here; playBossZombiesHitAnimation plays the same tweens backward before
		// invoking this method again.
		TweenPosition tp = m_EnemyNode.GetComponent<TweenPosition>();
		tp.Play(true);
		
		TweenScale ts = m_EnemyNode.GetComponent<TweenScale>();
		ts.Play(true);
		
		// Read after the sprite is set up, and used by initializeEnemyNode for question layout.
		enemyW = m_Enemy.transform.localScale.x;
		enemyH = m_Enemy.transform.localScale.y;
	}
	
	/// <summary>
	/// Swaps to the attack frames. Regular zombies use a separate claw atlas, bosses reuse their
	/// walk atlas with an attack prefix; tweens and size are left as they are.
	/// </summary>
	public void setClawAnimation() 
	{
		string enemyStr = "SmallZombies/";
		switch (enemyType) 
		{
		case (int)enemyTuype.ZOMBIES_1:
		{
			{
				enemySprite.spriteName = "zombies1_claw_1";
				enemyStr += "zombies1_claw";
				enemyAtlas = Resources.Load(enemyStr, typeof(UIAtlas)) as UIAtlas;
				enemySprite.atlas = enemyAtlas;
				
				enemySpriteAnimation.namePrefix = "zombies1_claw_";
			}
			break;
		}
		case (int)enemyTuype.ZOMBIES_2:
		{
			{
				enemySprite.spriteName = "zombies2_claw_1";
				enemyStr += "zombies2_claw";
				enemyAtlas = Resources.Load(enemyStr, typeof(UIAtlas)) as UIAtlas;
				enemySprite.atlas = enemyAtlas;
				
				enemySpriteAnimation.namePrefix = "zombies2_claw_";
			}
			break;
		}
		case (int)enemyTuype.ZOMBIES_3:
		{
			{
				enemySprite.spriteName = "zombies3_claw_1";
				enemyStr += "zombies3_claw";
				enemyAtlas = Resources.Load(enemyStr, typeof(UIAtlas)) as UIAtlas;
				enemySprite.atlas = enemyAtlas;
				
				enemySpriteAnimation.namePrefix = "zombies3_claw_";
			}
			break;
		}
		case (int)enemyTuype.ZOMBIES_4:
		{
			{
				enemySprite.spriteName = "zombies4_claw_1";
				enemyStr += "zombies4_claw";
				enemyAtlas = Resources.Load(enemyStr, typeof(UIAtlas)) as UIAtlas;
				enemySprite.atlas = enemyAtlas;
				
				enemySpriteAnimation.namePrefix = "zombies4_claw_";
			}
			break;
		}
		case (int)enemyTuype.ZOMBIES_5:
		{
			{
				enemySprite.spriteName = "zombies5_claw_1";
				enemyStr += "zombies5_claw";
				enemyAtlas = Resources.Load(enemyStr, typeof(UIAtlas)) as UIAtlas;
				enemySprite.atlas = enemyAtlas;
				
				enemySpriteAnimation.namePrefix = "zombies5_claw_";
			}
			break;
		}
		case (int)enemyTuype.BOSS_1:
		{
			{
				enemySprite.spriteName = "boss_zombies1_attack_1";
				enemyStr += "zombies_boss_1";
				enemyAtlas = Resources.Load(enemyStr, typeof(UIAtlas)) as UIAtlas;
				enemySprite.atlas = enemyAtlas;
				
				enemySpriteAnimation.namePrefix = "boss_zombies1_attack_";
			}
			break;
		}
		case (int)enemyTuype.BOSS_2:
		{
			{
				enemySprite.spriteName = "boss_zombies2_attack_1";
				enemyStr += "zombies_boss_2";
				enemyAtlas = Resources.Load(enemyStr, typeof(UIAtlas)) as UIAtlas;
				enemySprite.atlas = enemyAtlas;
				
				enemySpriteAnimation.namePrefix = "boss_zombies2_attack_";
			}
			break;
		}
		case (int)enemyTuype.BOSS_3:
		{
			{
				enemySprite.spriteName = "boss_zombies3_attack_1";
				enemyStr += "zombies_boss_3";
				enemyAtlas = Resources.Load(enemyStr, typeof(UIAtlas)) as UIAtlas;
				enemySprite.atlas = enemyAtlas;
				
				enemySpriteAnimation.namePrefix = "boss_zombies3_attack_";
			}
			break;
		}
		case (int)enemyTuype.BOSS_4:
		{
			{
				enemySprite.spriteName = "boss_zombies4_attack_1";
				enemyStr += "zombies_boss_4";
				enemyAtlas = Resources.Load(enemyStr, typeof(UIAtlas)) as UIAtlas;
				enemySprite.atlas = enemyAtlas;
				
				enemySpriteAnimation.namePrefix = "boss_zombies4_attack_";
			}
			break;
		}
		}
	}
	
	/// <summary>
	/// Starts the cure sequence. Both branches spawn a short-lived effect, stop the movement tweens
	/// and stop looping, then schedule setThumbImage one second later.
	/// </summary>
	public void setCureAnimation() 
	{
		if ( enemyType == (int)enemyTuype.BOSS_1 || enemyType == (int)enemyTuype.BOSS_2 || enemyType == (int)enemyTuype.BOSS_3 || enemyType == (int)enemyTuype.BOSS_4 )
		{
			// The boss effect is scaled by 4 and the regular one by 1; each copy is destroyed
			// after 0.8 seconds.
			GameObject cureAnim = (GameObject) Instantiate(Resources.Load("Prefabs/zombie_cure_anim"));
			cureAnim.name = "zombie_cure_anim";
			cureAnim.transform.parent = m_EnemyNode.transform;
			cureAnim.transform.localPosition = new Vector3(0,0,-1);
			cureAnim.transform.localScale = new Vector3(4,4,4);
			
			Destroy ( cureAnim , 0.8f ) ;
			
			// Resetting and disabling both tweens halts the enemy where it stands.
			TweenPosition tp = m_EnemyNode.GetComponent<TweenPosition>();
			tp.Reset();
			tp.enabled = false;
			
			TweenScale ts = m_EnemyNode.GetComponent<TweenScale>();
			ts.Reset();
			ts.enabled = false;
			
			enemySpriteAnimation.loop = false;
			
			
			// Bosses are not scheduled to run off, and setRunAnimation has no boss frames.
			Invoke("setThumbImage", 1.0f);
		}
		else
		{
			// Only this branch checks m_EnemyNode; the boss branch above uses it unchecked.
			if ( m_EnemyNode == null )
				return;
			
			GameObject cureAnim = (GameObject) Instantiate(Resources.Load("Prefabs/zombie_cure_anim"));
			cureAnim.name = "zombie_cure_anim";
			cureAnim.transform.parent = m_EnemyNode.transform;
			cureAnim.transform.localPosition = new Vector3(0,0,-1);
			cureAnim.transform.localScale = new Vector3(1,1,1);
			
			Destroy ( cureAnim , 0.8f ) ;
			
			TweenPosition tp = m_EnemyNode.GetComponent<TweenPosition>();
			tp.Reset();
			tp.enabled = false;
			
			TweenScale ts = m_EnemyNode.GetComponent<TweenScale>();
			ts.Reset();
			ts.enabled = false;
			
			
			string enemyStr = "SmallZombies/";
			
			enemyStr += "zombies_cure";
			enemyAtlas = Resources.Load(enemyStr, typeof(UIAtlas)) as UIAtlas;
			enemySprite.atlas = enemyAtlas;
			
			enemySprite.spriteName = "zombies_cure_1";
			enemySpriteAnimation.namePrefix = "zombies_cure_";
			// Plays the shared cure frames once at 8 frames per second.
			enemySpriteAnimation.framesPerSecond = 8;
			enemySpriteAnimation.loop = false;
			
			// setThumbImage at 1.0 seconds sets the final cured frame, then setRunAnimation at 1.5
			// seconds sends the zombie away.
			Invoke("setThumbImage", 1.0f);
			Invoke("setRunAnimation" , 1.5f );
		}
	}
	
	/// <summary>
	/// Shows the final cured pose and hides every question and answer container. The cure atlas is
	/// loaded first for regular zombies; boss cases replace it with their own atlas.
	/// </summary>
	void setThumbImage () 
	{
		string enemyStr = "SmallZombies/";
		enemyStr += "zombies_cure";
		enemyAtlas = Resources.Load(enemyStr, typeof(UIAtlas)) as UIAtlas;
		enemySprite.atlas = enemyAtlas;
		
		foreach (QuestionSprite qs in arrQuestionSprite)
		{
			qs.gameObject.SetActive(false);
		}
		foreach (QuestionSprite qs in arrAnswerSprite)
		{
			qs.gameObject.SetActive(false);
		}
		
		switch (enemyType) 
		{
		case (int)enemyTuype.ZOMBIES_1: {
			enemySprite.spriteName = "zombies1_cure_9";
			// Using a full frame name as the prefix narrows the animation to that single frame, so
			// the pose holds.
			enemySpriteAnimation.namePrefix = "zombies1_cure_9";
			
			break;
		}
		case (int)enemyTuype.ZOMBIES_2: {
			enemySprite.spriteName = "zombies2_cure_9";
			enemySpriteAnimation.namePrefix = "zombies2_cure_9";
			
			break;
		}
		case (int)enemyTuype.ZOMBIES_3: {
			enemySprite.spriteName = "zombies3_cure_9";
			enemySpriteAnimation.namePrefix = "zombies3_cure_9";
			
			break;
		}
			// new zombies
		case (int)enemyTuype.ZOMBIES_4: {
			enemySprite.spriteName = "zombies4_cure_9";
			enemySpriteAnimation.namePrefix = "zombies4_cure_9";
			
			break;
		}
		case (int)enemyTuype.ZOMBIES_5: {
			enemySprite.spriteName = "zombies5_cure_9";
			enemySpriteAnimation.namePrefix = "zombies5_cure_9";
			
			break;
		}
		case (int)enemyTuype.BOSS_1:
		{
			// Bosses also hide their life slider.
			m_EnemyNode.GetComponentInChildren<UISlider>().gameObject.SetActive(false);
			
			TweenPosition tp = m_EnemyNode.GetComponent<TweenPosition>();
			tp.Reset();
			tp.enabled = false;
			
			TweenScale ts = m_EnemyNode.GetComponent<TweenScale>();
			ts.Reset();
			ts.enabled = false;
			
			
			enemyStr = "SmallZombies/";
			
			enemyStr += "zombies_boss_1";
			enemyAtlas = Resources.Load(enemyStr, typeof(UIAtlas)) as UIAtlas;
			enemySprite.atlas = enemyAtlas;
			enemySprite.spriteName = "boss_zombies1_cure_1";
			
			// BOSS_1 stops animating and stays on its first cure frame; the other bosses animate
			// through their cure frames.
			enemySpriteAnimation.enabled = false;
			
			break;
		}
		case (int)enemyTuype.BOSS_2:
		{
			m_EnemyNode.GetComponentInChildren<UISlider>().gameObject.SetActive(false);
			
			enemyStr = "SmallZombies/";
			
			enemyStr += "zombies_boss_2";
			enemyAtlas = Resources.Load(enemyStr, typeof(UIAtlas)) as UIAtlas;
			enemySprite.spriteName = "boss_zombies2_cure_1";
			enemySprite.atlas = enemyAtlas;
			
			enemySpriteAnimation.namePrefix = "boss_zombies2_cure_";
			break;
		}
		case (int)enemyTuype.BOSS_3:
		{
			m_EnemyNode.GetComponentInChildren<UISlider>().gameObject.SetActive(false);
			
			enemyStr = "SmallZombies/";
			
			enemyStr += "zombies_boss_3";
			enemyAtlas = Resources.Load(enemyStr, typeof(UIAtlas)) as UIAtlas;
			enemySprite.spriteName = "boss_zombies3_cure_1";
			enemySprite.atlas = enemyAtlas;
			
			enemySpriteAnimation.namePrefix = "boss_zombies3_cure_";
			break;
		}
		case (int)enemyTuype.BOSS_4:
		{
			m_EnemyNode.GetComponentInChildren<UISlider>().gameObject.SetActive(false);
			
			enemyStr = "SmallZombies/";
			
			enemyStr += "zombies_boss_4";
			enemyAtlas = Resources.Load(enemyStr, typeof(UIAtlas)) as UIAtlas;
			enemySprite.spriteName = "boss_zombies4_cure_1";
			enemySprite.atlas = enemyAtlas;
			
			enemySpriteAnimation.namePrefix = "boss_zombies4_cure_";
			break;
		}
		}
		
		// Resizes the sprite to the chosen frame's pixel size, since the cure frames can differ in
		// size from the walk frames.
		enemySprite.MakePixelPerfect();
	}
	
	/// <summary>
	/// Sends a cured regular zombie off screen. Its run atlas is loaded, it loops at 20 frames per
	/// second and tweens 1000 units sideways and 100 down over 2.1 seconds.
	/// </summary>
	public void setRunAnimation() 
	{
		// Cancels the pending call scheduled by setCureAnimation, so a direct call does not lead
		// to a second run.
		CancelInvoke("setRunAnimation");
		
		string enemyStr = "SmallZombies/";
		
		enemySpriteAnimation.Reset();
		
		// There are no boss cases, so a boss keeps its current atlas and only the loop, speed and
		// tween change.
		switch (enemyType) 
		{
		case (int)enemyTuype.ZOMBIES_1: {
			enemyStr += "zombies1_run";
			enemyAtlas = Resources.Load(enemyStr, typeof(UIAtlas)) as UIAtlas;
			enemySprite.atlas = enemyAtlas;
			enemySprite.spriteName = "zombies1_run_1";
			enemySpriteAnimation.namePrefix = "zombies1_run_";
			
			break;
		}
		case (int)enemyTuype.ZOMBIES_2: {
			enemyStr += "zombies2_run";
			enemyAtlas = Resources.Load(enemyStr, typeof(UIAtlas)) as UIAtlas;
			enemySprite.atlas = enemyAtlas;
			enemySprite.spriteName = "zombies2_run_1";
			enemySpriteAnimation.namePrefix = "zombies2_run_";
			
			break;
		}
		case (int)enemyTuype.ZOMBIES_3: {
			enemyStr += "zombies3_run";
			enemyAtlas = Resources.Load(enemyStr, typeof(UIAtlas)) as UIAtlas;
			enemySprite.atlas = enemyAtlas;
			enemySprite.spriteName = "zombies3_run_1";
			enemySpriteAnimation.namePrefix = "zombies3_run_";
			
			break;
		}
		case (int)enemyTuype.ZOMBIES_4: {
			enemyStr += "zombies4_run";
			enemyAtlas = Resources.Load(enemyStr, typeof(UIAtlas)) as UIAtlas;
			enemySprite.atlas = enemyAtlas;
			enemySprite.spriteName = "zombies4_run_1";
			enemySpriteAnimation.namePrefix = "zombies4_run_";
			
			break;
		}
		case (int)enemyTuype.ZOMBIES_5: {
			enemyStr += "zombies5_run";
			enemyAtlas = Resources.Load(enemyStr, typeof(UIAtlas)) as UIAtlas;
			enemySprite.atlas = enemyAtlas;
			enemySprite.spriteName = "zombies5_run_1";
			enemySpriteAnimation.namePrefix = "zombies5_run_";
			
			break;
		}
		}
		
		
		enemySpriteAnimation.loop = true;
		enemySpriteAnimation.framesPerSecond = 20;
		
		Vector3 startPos = m_EnemyNode.transform.localPosition;
		Vector3 endPos = Vector3.one;
		
		if ( pathIdentifier == Constants.kRightPathId )
		{
			// Turning 180 degrees about Y mirrors the sprite to face right; each call turns it
			// again, so this should run once per enemy.
			m_EnemyNode.transform.Rotate(0, 180, 0);
			endPos = new Vector3( m_EnemyNode.transform.localPosition.x + 1000 , m_EnemyNode.transform.localPosition.y - 100 , m_EnemyNode.transform.localPosition.z );
		}
		else
		{
			// From local position (300, 50, 0) on the left path the target is (-700, -50, 0).
			endPos = new Vector3( m_EnemyNode.transform.localPosition.x - 1000 , m_EnemyNode.transform.localPosition.y - 100 , m_EnemyNode.transform.localPosition.z );
		}
		
		// The tween is re-enabled and reset, since setCureAnimation disabled it.
		TweenPosition tp = m_EnemyNode.GetComponent<TweenPosition>();
		tp.enabled = true;
		tp.Reset();
		tp.duration = 2.1f;
		tp.from = startPos;
		tp.to = endPos;
		tp.Play(true);
		
		Invoke("destroyEnemyNode", 2.0f );
	}
	
	void destroyEnemyNode () 
	{
		CancelInvoke("destroyEnemyNode");
	}
	
	/// <summary>
	/// Boss hit reaction: shows the hit frames, plays both tweens backward, and returns to walking
	/// 0.8 seconds later via initWithTextureEnemyType. A regular type matches no case but still
	/// gets the tween reversal and the delayed reset.
	/// </summary>
	public void playBossZombiesHitAnimation() 
	{
		string enemyStr = "SmallZombies/";
		
		switch (enemyType) 
		{
		case (int)enemyTuype.BOSS_1:
		{
			enemySprite.spriteName = "boss_zombies1_hit_1";
			enemyStr += "zombies_boss_1";
			enemyAtlas = Resources.Load(enemyStr, typeof(UIAtlas)) as UIAtlas;
			enemySprite.atlas = enemyAtlas;
			
			enemySpriteAnimation.namePrefix = "boss_zombies1_hit_";
			break;
		}
		case (int)enemyTuype.BOSS_2:
		{
			enemySprite.spriteName = "boss_zombies2_hit_1";
			enemyStr += "zombies_boss_2";
			enemyAtlas = Resources.Load(enemyStr, typeof(UIAtlas)) as UIAtlas;
			enemySprite.atlas = enemyAtlas;
			
			enemySpriteAnimation.namePrefix = "boss_zombies2_hit_";
			break;
		}
		case (int)enemyTuype.BOSS_3:
		{
			enemySprite.spriteName = "boss_zombies3_hit_1";
			enemyStr += "zombies_boss_3";
			enemyAtlas = Resources.Load(enemyStr, typeof(UIAtlas)) as UIAtlas;
			enemySprite.atlas = enemyAtlas;
			
			enemySpriteAnimation.namePrefix = "boss_zombies3_hit_";
			break;
		}
		case (int)enemyTuype.BOSS_4:
		{
			enemySprite.spriteName = "boss_zombies4_hit_1";
			enemyStr += "zombies_boss_4";
			enemyAtlas = Resources.Load(enemyStr, typeof(UIAtlas)) as UIAtlas;
			enemySprite.atlas = enemyAtlas;
			
			enemySpriteAnimation.namePrefix = "boss_zombies4_hit_";
			break;
		}
		}
		
		TweenPosition tp = m_EnemyNode.GetComponent<TweenPosition>();
		tp.Play(false);
		
		TweenScale ts = m_EnemyNode.GetComponent<TweenScale>();
		ts.Play(false);
		
		Invoke("initWithTextureEnemyType" , 0.8f );
	}
	
}
