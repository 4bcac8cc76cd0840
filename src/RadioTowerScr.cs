/*
 * Blinks the attached Light by switching its intensity between two levels and holding each level
 * for BlinkSpeed seconds.
 */
using UnityEngine;

public class RadioTowerScr : MonoBehaviour

	
{	
	public float BlinkSpeed;
	public float LightOnIntensity;
	public float LightOffIntensity;
	private float SecondsPassed;

	public RadioTowerScr ()
	{
		BlinkSpeed = 1f;
		LightOnIntensity = 1f;	
	}

	public void Start ()
	{		
		// Starting at the on level lets the first branch in Update fire once BlinkSpeed seconds
		// pass.
		GetComponent<Light> ().intensity = LightOnIntensity;
	}
	
	public void Update ()
	{			
		SecondsPassed += Time.deltaTime;
		
		// Each flip resets the timer, so the on and off phases each last BlinkSpeed seconds; with
		// the defaults that is one second on, then one second off.
		if ((GetComponent<Light> ().intensity == LightOnIntensity) && SecondsPassed >= BlinkSpeed) {
			GetComponent<Light> ().intensity = LightOffIntensity;
			SecondsPassed = 0; } else if ((GetComponent<Light> ().intensity == LightOffIntensity) && SecondsPassed >= BlinkSpeed) {
			GetComponent<Light> ().intensity = LightOnIntensity;
			SecondsPassed = 0;
		}
	}
}
