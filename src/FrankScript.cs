/*
 * Controls the Frank character in a mini-game. Coroutines swap his atlas animation, tween his
 * position and alpha, and toggle his Rigidbody gravity, while collision callbacks react to the row
 * containers, the bottom base and gifts. frankAniType is the shared state: setFrankAnimation
 * writes it in each branch, and the collision handlers and MoveFrank read it to decide whether he
 * lands, dies, eats or falls. Gravity is turned on in short pulses and by certain states, and off
 * by landing on a row and by eating. He is turned to face the other way by a 180 degree Y rotation
 * plus a pivot shift.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using YoYo;
public class FrankScript : MonoBehaviour {
	public GameObject m_Panel;
	public GameObject m_Frank;
	/// <summary>
	/// Stays NULL until setFrankAnimation first finishes a branch, or until OnCollisionStay sets
	/// EatAnim directly.
	/// </summary>
	public FrankScript.FrankAniType frankAniType = FrankScript.FrankAniType.NULL;
	public bool isFaceRight = true;	// the init direction of Frank sprite
	/// <summary>
	/// Local x offset applied when turning, so a right turn adds 28 and a left turn subtracts 28.
	/// </summary>
	public float fPivotShift = 28f;
	/// <summary>
	/// Incremented once per gift eaten in OnCollisionStay; nothing in this class resets it.
	/// </summary>
	public int iGiftCollectCount = 0;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// After NULL = -1 the values run from 0. NULL matches no case in setFrankAnimation, so only
	/// the animation reset happens for it.
	/// </summary>
	public enum FrankAniType {
		NULL = -1,
		ClimbDown,
		Dead,
		Falling,
		Idle,
		Run,
		Cure,
		CureRun,
		CureAnim,
		EatAnim
	}
	
	/// <summary>
	/// Touching any of the four row containers makes him idle after 0.1 s and turns gravity off,
	/// then UseGravity starts a gravity pulse 0.15 s later. Hitting BottomBase kills him only while
	/// he is Falling; otherwise it just pulses gravity.
	/// </summary>
	private void OnCollisionEnter(Collision go) {
		if (go.gameObject.name == "1RowContainer" ||
		    go.gameObject.name == "2RowContainer" ||
		    go.gameObject.name == "3RowContainer" ||
		    go.gameObject.name == "4RowContainer") {
			StartCoroutine(setFrankAnimation(0.1f, FrankAniType.Idle));
			Rigidbody rigidbody = m_Frank.GetComponent<Rigidbody>();
			rigidbody.useGravity = false;
			StartCoroutine(UseGravity(0.15f));
		}
		else if (go.gameObject.name == "BottomBase") {
			if (frankAniType == FrankAniType.Falling) {
				StartCoroutine(setFrankAnimation(0.05f, FrankAniType.Dead));
			} else {
				StartCoroutine(UseGravity(0.15f));
			}
		}
	}
	
	/// <summary>
	/// Turns gravity on after the delay and off again 0.1 s later.
	/// </summary>
	private IEnumerator UseGravity(float delay) {
		yield return new WaitForSeconds(delay);
		Rigidbody rigidbody = m_Frank.GetComponent<Rigidbody>();
		rigidbody.useGravity = true;
		yield return new WaitForSeconds(0.1f);
		rigidbody = m_Frank.GetComponent<Rigidbody>();
		rigidbody.useGravity = false;
	}
	
	private void OnCollisionStay(Collision go) {
		// Gifts are eaten only while he is Idle. frankAniType is set to EatAnim at once, before
		// the coroutine runs, so later stay callbacks for the same contact do not eat the gift
		// again. The gift object is destroyed 0.5 s later.
		if (go.gameObject.name == "Gift" && frankAniType == FrankAniType.Idle) {
			Rigidbody rigidbody = m_Frank.GetComponent<Rigidbody> ();
			rigidbody.useGravity = true;
			Destroy (go.gameObject, 0.5f);
			frankAniType = FrankScript.FrankAniType.EatAnim;
			StartCoroutine (setFrankAnimation (0, FrankScript.FrankAniType.EatAnim));
			m_Panel.GetComponent<MiniGame_NumberChase>().PlayEatSoundFX();
			iGiftCollectCount++;
		}
	}
	
	/// <summary>
	/// After the delay, resets the frame animation, loads the state's atlas from Resources under
	/// FrankAnimation/, sets the first frame, frame prefix and rate, then records the state.
	/// </summary>
	public IEnumerator setFrankAnimation(float delay, FrankAniType type) {
		yield return new WaitForSeconds(delay);
		
		UISprite sprite = m_Frank.GetComponent<UISprite>();
		UISpriteAnimation spriteAnimation = m_Frank.GetComponent<UISpriteAnimation>();
		
		string resAppropriatePath = "FrankAnimation/";
		
		spriteAnimation.Reset();
		
		switch (type) {
		case FrankAniType.ClimbDown:
			resAppropriatePath +=  "FrankClimbDown";
			sprite.atlas = Resources.Load(resAppropriatePath, typeof(UIAtlas)) as UIAtlas;
			sprite.spriteName = "Climb0001";
			sprite.MakePixelPerfect();
			spriteAnimation.namePrefix = "Climb000";
			spriteAnimation.framesPerSecond = 4;
			spriteAnimation.loop = true;
			frankAniType = FrankAniType.ClimbDown;
			break;
		case FrankAniType.Dead:
			resAppropriatePath +=  "FrankDead";
			sprite.atlas = Resources.Load(resAppropriatePath, typeof(UIAtlas)) as UIAtlas;
			sprite.spriteName = "Dead0001";
			sprite.MakePixelPerfect();
			spriteAnimation.namePrefix = "Dead000";
			spriteAnimation.framesPerSecond = 8;
			spriteAnimation.loop = true;
			frankAniType = FrankAniType.Dead;
			break;
		// Falling and CureAnim turn gravity on and EatAnim turns it off; the other states leave
		// gravity as it is.
		case FrankAniType.Falling:
		{
			Rigidbody rigidbody = m_Frank.GetComponent<Rigidbody>();
			rigidbody.useGravity = true;
		}
			resAppropriatePath +=  "FrankFalling";
			sprite.atlas = Resources.Load(resAppropriatePath, typeof(UIAtlas)) as UIAtlas;
			sprite.spriteName = "Falling0001";
			sprite.MakePixelPerfect();
			spriteAnimation.namePrefix = "Falling000";
			spriteAnimation.framesPerSecond = 8;
			spriteAnimation.loop = true;
			frankAniType = FrankAniType.Falling;
			break;
		case FrankAniType.Idle:
			resAppropriatePath +=  "FrankIdle";
			sprite.atlas = Resources.Load(resAppropriatePath, typeof(UIAtlas)) as UIAtlas;
			sprite.spriteName = "Idle0001";
			sprite.MakePixelPerfect();
			spriteAnimation.namePrefix = "Idle000";
			spriteAnimation.framesPerSecond = 5;
			spriteAnimation.loop = true;
			frankAniType = FrankAniType.Idle;
			break;
		case FrankAniType.Run:
			resAppropriatePath +=  "FrankRun";
			sprite.atlas = Resources.Load(resAppropriatePath, typeof(UIAtlas)) as UIAtlas;
			sprite.spriteName = "Run0001";
			sprite.MakePixelPerfect();
			spriteAnimation.namePrefix = "Run000";
			spriteAnimation.framesPerSecond = 6;
			spriteAnimation.loop = true;
			frankAniType = FrankAniType.Run;
			break;
		// Cure and CureRun share the FrankCureRun atlas but differ in start frame and prefix.
		case FrankAniType.Cure:
			resAppropriatePath +=  "FrankCureRun";
			sprite.atlas = Resources.Load(resAppropriatePath, typeof(UIAtlas)) as UIAtlas;
			sprite.spriteName = "CuredRunOk";
			sprite.MakePixelPerfect();
			spriteAnimation.namePrefix = "CuredRunOk";
			spriteAnimation.framesPerSecond = 6;
			spriteAnimation.loop = true;
			frankAniType = FrankAniType.Cure;
			break;
		case FrankAniType.CureRun:
			resAppropriatePath +=  "FrankCureRun";
			sprite.atlas = Resources.Load(resAppropriatePath, typeof(UIAtlas)) as UIAtlas;
			sprite.spriteName = "CuredRun0001";
			sprite.MakePixelPerfect();
			spriteAnimation.namePrefix = "CuredRun00";
			spriteAnimation.framesPerSecond = 6;
			spriteAnimation.loop = true;
			frankAniType = FrankAniType.CureRun;
			break;
		case FrankAniType.CureAnim:
		{
			Rigidbody rigidbody = m_Frank.GetComponent<Rigidbody>();
			rigidbody.useGravity = true;
		}
			resAppropriatePath +=  "FrankCureAnim";
			sprite.atlas = Resources.Load(resAppropriatePath, typeof(UIAtlas)) as UIAtlas;
			sprite.spriteName = "CureAnim0001";
			sprite.MakePixelPerfect();
			spriteAnimation.namePrefix = "CureAnim00";
			spriteAnimation.framesPerSecond = 8;
			spriteAnimation.loop = true;
			frankAniType = FrankAniType.CureAnim;
			// CureAnim plays for 1.375 s and then always chains into Cure, even if another state
			// was set in the meantime.
			yield return new WaitForSeconds(1.375f);
			StartCoroutine(setFrankAnimation(0, FrankAniType.Cure));
			break;
		case FrankAniType.EatAnim:
		{
			Rigidbody rigidbody = m_Frank.GetComponent<Rigidbody>();
			rigidbody.useGravity = false;
		}
			resAppropriatePath +=  "FrankEat";
			sprite.atlas = Resources.Load(resAppropriatePath, typeof(UIAtlas)) as UIAtlas;
			sprite.spriteName = "Eat0001";
			sprite.MakePixelPerfect();
			spriteAnimation.namePrefix = "Eat00";
			spriteAnimation.framesPerSecond = 6;
			spriteAnimation.loop = true;
			frankAniType = FrankAniType.EatAnim;
			// After 1.5 s of eating, 9 frames at 6 fps, he goes back to Idle, which makes him able
			// to eat gifts again, unless a run, fall or death has taken over meanwhile.
			yield return new WaitForSeconds(1.5f);
			if (frankAniType == FrankAniType.EatAnim)
				StartCoroutine(setFrankAnimation(0, FrankAniType.Idle));
			break;
		}
	}
	
	/// <summary>
	/// Places him at v3_From after the delay, tweens him to v3_To, then waits duration + delay
	/// more, so gravity turns on 2*delay + duration after the call. Gravity stays off for the three
	/// cure states.
	/// </summary>
	public IEnumerator MoveFrank(float delay, Vector3 v3_From, Vector3 v3_To, float duration) {
		yield return new WaitForSeconds(delay);
		
		m_Frank.transform.localPosition = v3_From;
		
		TweenPosition tp = m_Frank.GetComponent<TweenPosition>();
		tp.Reset();
		tp.delay = 0;
		tp.from = v3_From;
		tp.to = v3_To;
		tp.duration = duration;
		tp.Play(true);
		yield return new WaitForSeconds(duration + delay);
		Util.Log(" m_Frank.transform.localPosition 3:" + m_Frank.transform.localPosition);
		if (frankAniType != FrankAniType.CureAnim &&
			frankAniType != FrankAniType.Cure &&
			frankAniType != FrankAniType.CureRun)
		{
			Rigidbody rigidbody = m_Frank.GetComponent<Rigidbody>();
			rigidbody.useGravity = true;
		}
	}
	
	/// <summary>
	/// Starts the alpha tween after the delay and ends without waiting for the tween to finish.
	/// </summary>
	public IEnumerator AlphaFrank(float delay, float from, float to, float duration) {
		yield return new WaitForSeconds(delay);
		
		TweenAlpha tp = m_Frank.GetComponent<TweenAlpha>();
		tp.Reset();
		tp.delay = 0;
		tp.from = from;
		tp.to = to;
		tp.duration = duration;
		tp.Play(true);
	}
	
	/// <summary>
	/// Shifts him along x by siftBy and sets his rotation from isFaceRight, which must already hold
	/// the new direction.
	/// </summary>
	public void changePivotPoint(float siftBy) {
		m_Frank.transform.localPosition = new Vector3(m_Frank.transform.localPosition.x + siftBy, m_Frank.transform.localPosition.y, m_Frank.transform.localPosition.z);
		if (isFaceRight) {
			m_Frank.transform.localEulerAngles = new Vector3(0, 0, 0);
		}
		else {
			m_Frank.transform.localEulerAngles = new Vector3(0, 180f, 0);
		}
	}
	
	/// <summary>
	/// Acts only on an actual change, so repeated calls with the same value do not shift him again.
	/// A left turn followed by a right turn returns him to his original x.
	/// </summary>
	public void changeFaceDirection(bool value) {
		if (value != isFaceRight) {
			isFaceRight = value;
			
			if (value) {
				changePivotPoint(fPivotShift);
			}
			else {
				changePivotPoint(-fPivotShift);
			}
		}
	}
}
