/*
 * Runs one pass of a bird along a randomly chosen road. Move shows one road object, takes that
 * road's sampled points from RoundController and starts MoveByList. The coroutine steps the
 * transform through the points, then parks the object off-screen and hides it. speedT carries the
 * speed between passes: it grows by one after each pass and is reset when GameData.typeEggMax has
 * risen. GameData and Spider flags are switched on at the start of a pass and off at its end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ObjMove : MonoBehaviour {

	[SerializeField]
	private Vector3 scaleDefault;

	[SerializeField]
	private List<GameObject> lis_objRoad = new List<GameObject>();

	[SerializeField]
	private BirdAddNewBall birdScript;

	[Range(0, 8)]
	[SerializeField]
	private float speedMove;
	private float speedT;

	[SerializeField]
	private Animator animator;

	private int typeEggOld;
	private Rigidbody2D rigidbodyThis;
	private Coroutine cor_Move;

	void Start(){
		rigidbodyThis = GetComponent<Rigidbody2D> ();
		speedT = speedMove;
		typeEggOld = GameData.typeEggMax;
	}

	public void Move(){
		// Cancels any pending Invoke of SetOffThis, so it cannot hide the bird during the new
		// pass.
		CancelInvoke ("SetOffThis");
		GameData.isDisplayBirdAddNewBall = true;
		Spider.instan.OnOffSpider (true);
		birdScript.HoldNewBall ();

		// Restores the default scale, undoing flips made by pointRotate triggers in an earlier
		// pass.
		transform.localScale = scaleDefault;	
		// The same index chooses both the visible road and RoundController's path, so lis_objRoad
		// must be in the same order as RoundController's children.
		int ranRoadIndex = Random.Range (0, lis_objRoad.Count);
		foreach (GameObject item in lis_objRoad) {
			item.SetActive (false);
		}
		lis_objRoad [ranRoadIndex].SetActive (true);
		// With speedMove 3: the first pass uses 3, then speedT becomes 4. After a pass completes,
		// typeEggMax has risen, so the next pass uses 2 and then 3.
		if (GameData.typeEggMax > typeEggOld) {
			typeEggOld = GameData.typeEggMax;
			speedT = speedMove - 1;
		}
		cor_Move = StartCoroutine (MoveByList (RoundController.instan.GetPointOnRoad (ranRoadIndex), RoundController.instan.GetRotateZ (0), speedT));
		speedT += 1;
	}

	public void StopMoveBird(){
		if(cor_Move != null){
			StopCoroutine (cor_Move);	
		}
		animator.SetBool ("isLostBall", true);
	}

	void OnSoundDinosaur(){
		try {
			CallSound.instan.PlaySound (CallSound.instan.getClip._DinasaurShouted, TypeOnOffSound.SoundSingle);
		} catch {
			
		}
	}
	void BirdFalling(){
		// Gravity and mass of 3 let the body fall, where MoveByList had set both to 0 while moving
		// it by script.
		SetPhysic (3);
		Spider.instan.OnOffSpider (false);
	}

	void SetPhysic(float g){
		rigidbodyThis.gravityScale = g;
		rigidbodyThis.mass = g;
	}

	void SetOffThis(){
		transform.position = new Vector3 (-1000, 1000, 0);
		gameObject.SetActive (false);
		GameData.isDisplayBirdAddNewBall = false;
	}
		
	IEnumerator MoveByList (List<Vector3> pos_Lis, List<float> rotateZ_lis, float speed)
	{
		SetPhysic (0);
		yield return new WaitForSeconds (Random.Range (0, 1f));
		// Speed is truncated and used as an index stride. 3.7 visits points 0, 3, 6 and so on, so
		// the final point can be skipped. Values below 1 become 1.
		int speedInt = (int)speed == 0 ? 1 : (int)speed;
		for(int i = 0; i < pos_Lis.Count; i += speedInt){
			transform.position = pos_Lis[i];
			birdScript.SetPosChild ();
			// The wait is shorter than a frame, so this amounts to one point per frame.
			yield return new WaitForSeconds (0.001f);
		}
		transform.position = new Vector3 (-1000, 1000, 0);
		// Only a pass that runs to the end raises typeEggMax; StopMoveBird stops the coroutine
		// before this point.
		GameData.typeEggMax++;
		GameData.isDisplayBirdAddNewBall = false;
		Spider.instan.OnOffSpider (false);
		gameObject.SetActive (false);

	}
	void OnTriggerEnter2D(Collider2D coll){
		if (coll.gameObject.name == "pointRotate") {
			Vector3 scale = transform.localScale;
			scale.x *= -1;
			transform.localScale = scale;
		}
	}

}
