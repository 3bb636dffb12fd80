using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// On the main camera: finds the shortest way over free tiles to a target tile and hands it to the
/// hero; a tap on a free tile sends the hero there.
/// </summary>
public class PatchFinding : MonoBehaviour {

	public GameObject patchOrigin;

	private Player refPlayerScript;
	private List<Patchs> openPatchs = new List<Patchs>();
	private Dictionary<Patchs, Patchs> cameFrom = new Dictionary<Patchs, Patchs>();
	private Dictionary<Patchs, float> distanceFromStart = new Dictionary<Patchs, float>();

	void Start () {
		refPlayerScript = GameObject.Find("Player").GetComponent<Player>();

		// A door stored the tile to spawn on; without one the scene's own origin stays.
		if(Main.lineOriginPlayer != -1 && Main.rowOriginPlayer != -1) {
			Patchs spawnPatch = findPatch(Main.lineOriginPlayer, Main.rowOriginPlayer);
			if(spawnPatch != null) {
				patchOrigin = spawnPatch.gameObject;
			}
		}
	}

	void Update () {
		Vector3 touchPos;
		if(!MasterButton.hasPressed(out touchPos) || !Main.canTouchButtonArray[1]) return;

		RaycastHit hit;
		if(Physics.Raycast(Camera.main.ScreenPointToRay(touchPos), out hit)) {
			Patchs patchTouched = hit.collider.GetComponent<Patchs>();
			if(patchTouched != null && patchTouched.value == 0) {
				gotoPoint(patchTouched.gameObject, "other");
			}
		}
	}

	/// <summary>
	/// Walks from the origin tile, or from the tile the hero is heading to, to the target; the way
	/// leaves the start out unless the hero is not on it yet or it is the target itself.
	/// </summary>
	public void gotoPoint(GameObject target, string typeOfTarget) {
		restart();
		Patchs targetPatch = target.GetComponent<Patchs>();
		bool isWalking = refPlayerScript.isMoving && refPlayerScript.nextPatch != null;
		Patchs startPatch = isWalking ? refPlayerScript.nextPatch : patchOrigin.GetComponent<Patchs>();

		openPatchs.Add(startPatch);
		cameFrom[startPatch] = null;
		distanceFromStart[startPatch] = 0f;
		while(openPatchs.Count > 0) {
			// The open tile nearest to the start goes next, so the target is reached by the shortest way.
			Patchs current = openPatchs[0];
			foreach(Patchs open in openPatchs) {
				if(distanceFromStart[open] < distanceFromStart[current]) current = open;
			}
			if(current == targetPatch) break;
			openPatchs.Remove(current);
			int column = int.Parse(current.name);
			for(int line = current.line - 1; line <= current.line + 1; line++) {
				for(int row = column - 1; row <= column + 1; row++) {
					Patchs neighbour = findPatch(line, row);
					if(neighbour == null) continue;
					if(neighbour.value != 0 && neighbour != targetPatch) continue;
					// A diagonal step is longer than a straight one.
					float distance = distanceFromStart[current] + (line != current.line && row != column ? 1.41f : 1f);
					if(distanceFromStart.ContainsKey(neighbour) && distanceFromStart[neighbour] <= distance) continue;
					distanceFromStart[neighbour] = distance;
					cameFrom[neighbour] = current;
					if(!openPatchs.Contains(neighbour)) openPatchs.Add(neighbour);
				}
			}
		}

		// No way: the hero stays.
		if(!cameFrom.ContainsKey(targetPatch)) return;

		ArrayList way = new ArrayList();
		for(Patchs step = targetPatch; step != startPatch; step = cameFrom[step]) {
			way.Insert(0, step);
		}
		if(isWalking || way.Count == 0) {
			way.Insert(0, startPatch);
		}

		refPlayerScript.way = way;
		refPlayerScript.resetAllVariablesOfPatchFinding(typeOfTarget);
		refPlayerScript.isMoving = true;
		refPlayerScript.canCalculateVelocity = true;
	}

	/// <summary>
	/// Clears what the last search left.
	/// </summary>
	public void restart() {
		openPatchs.Clear();
		cameFrom.Clear();
		distanceFromStart.Clear();
	}

	public void stopMoviment() {
		refPlayerScript.isMoving = false;
		refPlayerScript.way = new ArrayList();
		if(refPlayerScript.nextPatch != null) {
			patchOrigin = refPlayerScript.nextPatch.gameObject;
		}
	}

	private Patchs findPatch(int line, int row) {
		GameObject linePatchs = GameObject.FindGameObjectWithTag("pachHolder_" + line);
		if(linePatchs == null) return null;
		Transform patchTransform = linePatchs.transform.FindChild(row.ToString());
		return patchTransform == null ? null : patchTransform.GetComponent<Patchs>();
	}
}
