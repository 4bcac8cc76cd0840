/*
 * Two seconds after start, turns the object 90 degrees about its own x axis over about 3.5
 * seconds.
 */
using UnityEngine;
using System.Collections;


public class Barrier : MonoBehaviour
{

	public IEnumerator Start ()
	{	
		yield return new WaitForSeconds (2);

		StartCoroutine (RotateDoor (Vector3.right * 90, 3.5f));

	}

	public IEnumerator RotateDoor (Vector3 rotate, float time)

	{
		Quaternion initialRot = transform.rotation;
		Quaternion targetRot = transform.rotation * Quaternion.Euler (rotate);

		float t = 0;
		while (t < 1) {
			transform.rotation = Quaternion.Slerp (initialRot, targetRot, t);
			// Adds the fraction of the duration that passed this frame, so t reaches 1 after about
			// time seconds.
			t += Time.deltaTime / time;
			yield return null;
		}
		// Snaps to the exact target, because the last interpolated frame stopped short of it.
		transform.rotation = targetRot;
	}
}
