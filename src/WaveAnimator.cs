/*
 * Each frame nudges the material's _WaveAndDistance x up and y down by random amounts scaled by
 * its w component.
 */
using UnityEngine;

public class WaveAnimator : MonoBehaviour
{

	public void Start ()
	{
	
	}
	
	public void Update ()
	{
	
		Vector4 waveAndDist = GetComponent<Renderer>().material.GetVector ("_WaveAndDistance");
		float curWindStrength = waveAndDist.w;
    
		waveAndDist.x += Time.deltaTime * 0.1f * curWindStrength * Random.value;
		waveAndDist.y -= Time.deltaTime * 0.1f * curWindStrength * Random.value;
    
		GetComponent<Renderer>().material.SetVector ("_WaveAndDistance", waveAndDist);
 
 
 
	}
}
