/*
 * Builds the roads at startup. Awake clones the first child road numberRoadRandom times, shifting
 * each clone's points at random. Then every child's DrawPath computes its sampled path with the
 * configured mode and step, and is kept in a static list. GetPointOnRoad and GetRotateZ index that
 * list. The object deactivates itself after setup, and the paths stay reachable through instan.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoundController : MonoBehaviour {
	public static RoundController instan;

	/// <summary>
	/// Static and cleared in each Awake, so a later RoundController's Awake replaces the paths.
	/// </summary>
	private static List<DrawPath> drawPathScript_Lis = new List<DrawPath>();
	[SerializeField]
	private bool isMoveRacing;

	[SerializeField]
	private int numberRoadRandom;
	[SerializeField]
	private float epsilon;
	[Range(0.001f, 1)]
	[SerializeField]
	private float smootPoitMove;

	void Awake(){
		if (instan == null) {
			instan = this;
		}
		for(int i = 0; i < numberRoadRandom; i++){
			CreatRandomRoads ();
		}
		drawPathScript_Lis.Clear ();
		// Clones were parented before this loop, so they get paths too. Each child must carry a
		// DrawPath.
		for (int i = 0; i < transform.childCount; i++) {
			DrawPath draw = transform.GetChild (i).GetComponent<DrawPath> ();
			draw.SetTypeMove (isMoveRacing);
			draw.SetSmootPoint (smootPoitMove);
			draw.DrawPathNew ();
			drawPathScript_Lis.Add (draw);
		}
		gameObject.SetActive (false);
	}
		
	public List<Vector3> GetPointOnRoad(int i){
		// An index past the end yields an empty list, so a mover gets no points.
		if (i < drawPathScript_Lis.Count) {
			return drawPathScript_Lis [i].pointMoves_Lis;
		}
		return new List<Vector3> ();
	}

	public List<float> GetRotateZ(int i){
		if(i < drawPathScript_Lis.Count){
			return drawPathScript_Lis[i].angleZ_Lis;
		}
		return new List<float> ();
	}


	void CreatRandomRoads(){
		// insiate first Road
		if (gameObject.transform.childCount > 0) {
			// Always clones child 0, the original road, never an earlier clone, since clones are
			// added after it.
			GameObject roadSave = gameObject.transform.GetChild (0).gameObject;
			GameObject newRoad = Instantiate(roadSave, roadSave.transform.position, transform.rotation);
			newRoad.transform.SetParent (transform);
			//random Road
			for (int i = 0; i < newRoad.transform.childCount; i++) {
				Vector3 posNew = newRoad.transform.GetChild (i).position;
				// With epsilon 0.2, a point at (1,2) lands anywhere in x 0.8 to 1.2 and y 1.8 to
				// 2.2; z is kept.
				posNew = new Vector3 (posNew.x + Random.Range (-epsilon, epsilon), posNew.y + Random.Range (-epsilon, epsilon), posNew.z);
				newRoad.transform.GetChild (i).position = posNew;
			}
		} else {
			// With no child road there is nothing to clone, so only a message is printed.
			print ("Ban can Add Road (Co component class <DrawPath>) lam con cua doi tuong nay");
		}


	}
}
