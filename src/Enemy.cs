/*
 * Gives a zombie object its sprite and walk animation from a single atlas, chosen by a type number
 * from 1 to 5. Start finds the child UISprite and UISpriteAnimation and loads the atlas from
 * Resources. initWithTextureEnemyType repeats each of those lookups only when it is still null, so
 * it also works if it runs before Start.
 */
using UnityEngine;

public class Enemy: MonoBehaviour{
	public enum enemyTuype{
		ZOMBIES_1 = 1,
		ZOMBIES_2 = 2,
		ZOMBIES_3 = 3,
		ZOMBIES_4 = 4,
		ZOMBIES_5 = 5
	}
	
	public int bonusType;
	
	public int enemyType;
	
	public bool bIsRightEnemy;
	
	public int iremaningQus;
	
	public GameObject enemySpriteGObj;
	
	public UISprite enemySprite;
	public UISpriteAnimation enemySpriteAnimation;
	
	private UIAtlas enemyAtlas;
		
	void Start () {
		enemySprite = enemySpriteGObj.GetComponentInChildren<UISprite>();
		enemySpriteAnimation = enemySpriteGObj.GetComponentInChildren<UISpriteAnimation>();

		string resAppropriatePath = "SmallZombies/smallZombies";
		Debug.Log ("++++++ resAppropriatePath : " + resAppropriatePath);
		enemyAtlas = Resources.Load(resAppropriatePath, typeof(UIAtlas)) as UIAtlas;
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void initWithTextureEnemyType(int enemyType){

		if (enemySprite == null) {
			enemySprite = enemySpriteGObj.GetComponentInChildren<UISprite>();
		}

		if (enemySpriteAnimation == null) {
			enemySpriteAnimation = enemySpriteGObj.GetComponentInChildren<UISpriteAnimation>();
		}

		string resAppropriatePath = "SmallZombies/smallZombies";
		Debug.Log ("++++++ resAppropriatePath : " + resAppropriatePath);
		
		if (enemyAtlas == null) {
			enemyAtlas = Resources.Load(resAppropriatePath, typeof(UIAtlas)) as UIAtlas;
		}

		// For type n, the first frame is set to "zombies{n}_walk_1" and the animation prefix to
		// "zombies{n}_walk_". Any value outside 1 to 5 leaves the sprite unchanged. The parameter
		// hides the enemyType field, and this method does not change that field.
		switch (enemyType) {
		case 1:
			enemySprite.spriteName = "zombies1_walk_1";
			enemySprite.atlas = enemyAtlas;
			
			enemySpriteAnimation.namePrefix = "zombies1_walk_";			
			break;
		case 2:
			enemySprite.spriteName = "zombies2_walk_1";
			enemySprite.atlas = enemyAtlas;

			enemySpriteAnimation.namePrefix = "zombies2_walk_";
			break;
		case 3:
			enemySprite.spriteName = "zombies3_walk_1";
			enemySprite.atlas = enemyAtlas;

			enemySpriteAnimation.namePrefix = "zombies3_walk_";			
			break;
		case 4:
			enemySprite.spriteName = "zombies4_walk_1";
			enemySprite.atlas = enemyAtlas;

			enemySpriteAnimation.namePrefix = "zombies4_walk_";			
			break;
		case 5:			
			enemySprite.spriteName = "zombies5_walk_1";
			enemySprite.atlas = enemyAtlas;

			enemySpriteAnimation.namePrefix = "zombies5_walk_";			
			break;
		}
	}
}
