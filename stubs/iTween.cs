// Stand-in for iTween: Hash, and MoveTo moving the target's given x and/or y there over "time"
// seconds of scaled time, frame by frame.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {

	public enum LoopType { none }

	Hashtable args;
	Vector3 from;
	float done;

	public static Hashtable Hash(params object[] pairs) {
		var hash = new Hashtable();
		for (int i = 0; i < pairs.Length; i += 2) {
			hash[pairs[i]] = pairs[i + 1];
		}
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args) {
		target.AddComponent<iTween>().args = args;
	}

	void Start() {
		from = transform.position;
	}

	void Update() {
		done = Math.Min(1, done + Time.deltaTime / (float)args["time"]);
		var p = transform.position;
		if (args.Contains("x")) {
			p.x = from.x + ((float)args["x"] - from.x) * done;
		}
		if (args.Contains("y")) {
			p.y = from.y + ((float)args["y"] - from.y) * done;
		}
		transform.position = p;
	}
}
