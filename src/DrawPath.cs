/*
 * Turns this object's child transforms into a Catmull-Rom spline and resamples it into two lists:
 * positions one fixed step apart, and a heading angle for each position. ChildsToPosArray gathers
 * the control points. PathControlPointGenerator pads them with a phantom point at each end. Interp
 * evaluates the curve. DrawPathHelper samples the curve and fills the lists, which callers read
 * through pointMoves_Lis and angleZ_Lis. SetTypeMove and SetSmootPoint must be called before
 * DrawPathNew, because the step size is read while the lists are built.
 */
using UnityEngine;
using System.Collections.Generic;

public class DrawPath: MonoBehaviour {
	
	[SerializeField]
	private Color pathColor;
	private bool isMoveRacing;
	private float smootPoitMove;

	//vector smoot
	private List<Vector3> lisPointSmoot = new List<Vector3>();
	//angle
	private List<float> lisAngle = new List<float>();
	//vecto puhMove
	private List<Vector3> lisPointMove = new List<Vector3>();

	//gettter
	public List<Vector3> pointMoves_Lis{
		get{
			return lisPointSmoot;
		}
	}

	public List<float> angleZ_Lis{
		get{
			return lisAngle;
		}
	}

	public void SetTypeMove(bool isTypeMove){
		this.isMoveRacing = isTypeMove;
	}
	public void SetSmootPoint(float smoot){
		this.smootPoitMove = smoot;
	}
	public void DrawPathNew(){
			DrawPathHelper(ChildsToPosArray(), pathColor, true);
	}

	void OnDrawGizmos(){
		
	}

	private Vector3[] ChildsToPosArray() {
		List<Vector3> poss = new List<Vector3>();
		poss.Clear();
		// With zero or one child, two empty points are added at the world origin, so the spline
		// always has at least two control points.
		if (this.transform.childCount < 2) {
			GameObject obj1 = new GameObject("Point1");
			obj1.transform.SetParent (this.transform);
				
			GameObject obj2 = new GameObject("Point2");
			obj2.transform.SetParent (this.transform);
		}
		for (int i = 0; i < this.transform.childCount; i++) {
			poss.Add (this.transform.GetChild(i).transform.position);		
		}
		return poss.ToArray ();
	}

	private void DrawPathHelper(Vector3[] path, Color color, bool isPlayGame) {	
		Vector3[] vector3s = PathControlPointGenerator(path);
		lisPointMove.Clear ();

		//Line Draw
		Vector3 prev = Interp(vector3s, 0);
		lisPointMove.Add (prev);

		Gizmos.color = color;
		// Twenty samples per control point. With 3 children there are 60 steps, so lisPointMove
		// ends with 61 points, counting the one at t=0.
		int SmoothAmount = path.Length * 20;
		for (int i = 1; i <= SmoothAmount; i++) {
			float pm = (float)i / SmoothAmount;
			Vector3 currPt = Interp(vector3s, pm);
			lisPointMove.Add (currPt);
			// DrawPathNew passes true, so that call only fills the lists and draws no gizmo lines.
			if (!isPlayGame) {
				Gizmos.DrawLine (currPt, prev);
			}
			prev = currPt;
		}
		if (isPlayGame) {
			// The lists are cleared and refilled rather than replaced, so references already
			// handed out by the getters see the new content.
			lisPointSmoot.Clear ();
			lisAngle.Clear ();
			float oldAngle = 0;
		
			// The final curve point is never added directly; the last segment's stepping loop
			// reaches it as its target.
			for (int i = 0; i < lisPointMove.Count - 1; i++) {
				Vector3 curPoit = lisPointMove [i];
				lisPointSmoot.Add (curPoit);

				float angle = Mathf.Atan2 (lisPointMove [i + 1].y - curPoit.y, lisPointMove [i + 1].x - curPoit.x) * 180 / Mathf.PI;
		
				lisAngle.Add (angle);
				oldAngle = angle;
				float valueSmoth;
				if (isMoveRacing) {
					// The step is a fraction of the segment length, so each segment gets about
					// smootPoitMove*100 sub-steps whatever its length. For example, 0.05 gives
					// distance/5, about five steps.
					valueSmoth = Vector2.Distance (lisPointMove [i], lisPointMove [i + 1]) / (smootPoitMove*100);
				} else {
					// Fixed world-unit step, so longer segments produce more points.
					valueSmoth = smootPoitMove;
				}
				// MoveTowards lands exactly on the target once the remaining distance is within
				// the step, which ends the loop. A zero-length segment adds nothing here.
				while (curPoit != lisPointMove [i + 1]) {
					curPoit = Vector3.MoveTowards (curPoit, lisPointMove [i + 1], valueSmoth);
					float angleNew = Mathf.Atan2 (lisPointMove [i + 1].y - curPoit.y, lisPointMove [i + 1].x - curPoit.x) * 180 / Mathf.PI;
					// When the new angle is exactly one of these values, the previous angle is
					// repeated instead. This covers the last step of a segment, where the target
					// has been reached and Atan2(0,0) gives 0.
					if (angleNew != 0 && angleNew != 90 && angleNew != 270 && angleNew != 180 && angleNew != 270.0f && angleNew != 360.0f && angleNew != -90.0f) {
						lisAngle.Add (angleNew);
					} else {
						lisAngle.Add (oldAngle);
					}
					lisPointSmoot.Add (curPoit);
					oldAngle = angleNew;
				}
			}

		}
	}

	private Vector3[] PathControlPointGenerator(Vector3[] path) {
		Vector3[] suppliedPath;
		Vector3[] vector3s;
		// One extra slot at each end for the phantom points.
		int offset = 2;
		suppliedPath = path;

		//Create and store path points:
		vector3s = new Vector3[suppliedPath.Length + offset];
		System.Array.Copy(suppliedPath, 0, vector3s, 1, suppliedPath.Length);

		//Populate calculate path;
		vector3s[0] = vector3s[1] + (vector3s[1] - vector3s[2]);
		vector3s[vector3s.Length - 1] = vector3s[vector3s.Length - 2] + (vector3s[vector3s.Length - 2] - vector3s[vector3s.Length - 3]);

		//Make cube loop "loop"
		if (vector3s[1] == vector3s[vector3s.Length - 2]) {
			Vector3[] tmpLoopSpline = new Vector3[vector3s.Length];
			System.Array.Copy(vector3s, tmpLoopSpline, vector3s.Length);
			tmpLoopSpline[0] = tmpLoopSpline[tmpLoopSpline.Length - 3];
			tmpLoopSpline[tmpLoopSpline.Length - 1] = tmpLoopSpline[2];
			vector3s = new Vector3[tmpLoopSpline.Length];
			System.Array.Copy(tmpLoopSpline, vector3s, tmpLoopSpline.Length);
		}

		return (vector3s);
	}

	private Vector3 Interp(Vector3[] pts, float t) {
		int numSections = pts.Length - 3;
		// There is one section per pair of neighbouring real points. With 4 real points,
		// numSections is 3, and t=0.5 maps to section 1 with u=0.5. The Min keeps t=1 in the last
		// section, where u is 1.
		int currPt = Mathf.Min(Mathf.FloorToInt(t * numSections), numSections - 1);
		float u = t * numSections - currPt;

		Vector3 a = pts[currPt];
		Vector3 b = pts[currPt + 1];
		Vector3 c = pts[currPt + 2];
		Vector3 d = pts[currPt + 3];

		//p(t) = 0.5 [ (-a+3b-3c+d)t^3 + (2a-5b+4c-d)t^2 + (-a+c)t + 2b]
		return .5f * ((-a + 3f * b - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (-a + c) * u + 2f * b);
	}
}
