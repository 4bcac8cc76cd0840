/*
 * Draws a touch-driven steering wheel and mirrors its angle onto a transform's y scale. Awake
 * sizes the wheel for the screen. Update lets one finger, tracked by id, turn the wheel and add
 * its angle change to finalangle, and eases the wheel back to zero once it is released. OnGUI
 * draws the rotated wheel and writes the angle out.
 */
using UnityEngine;

public class _SteeringControl : MonoBehaviour
{	
	public _SteeringControl ()
	{
		factor = 1f;
		// A fingerid of -1 means no finger holds the wheel.
		fingerid = -1;	
	}

	/// <summary>
	/// The rect.
	/// </summary>
	public Rect rect;
	
	/// <summary>
	/// The pivotpoint.
	/// </summary>
	public Vector2 pivotpoint;
	
	/// <summary>
	/// The touchrect.
	/// </summary>
	public Rect touchrect;
	
	/// <summary>
	/// The wheel.
	/// </summary>
	public Texture2D wheel;
	
	/// <summary>
	/// The st.
	/// </summary>
	public Transform st;
	
	/// <summary>
	/// The factor.
	/// </summary>
	public float factor;

	private float tpos1x,
		tpos1y,
		dist_t,
		angletpos1,
		angletpos1final,
		angletpos2,
		angletpos2final,
		angletpos3final,
		finalangle,
		x,
		y;
	
	/// <summary>
	/// The fingerid.
	/// </summary>
	private int fingerid;
	
	/// <summary>
	/// The tpos.
	/// </summary>
	private Vector2 tpos1;
	
	/// <summary>
	/// The tpos2.
	/// </summary>
	private Vector2 tpos2;
	
	/// <summary>
	/// The returning.
	/// </summary>
	private bool returning;
	
	public void Start ()
	{
	
	}
	
	public void Awake ()
	{
		Input.multiTouchEnabled = true;

		int width = Screen.width;
		int height = Screen.height;
//Resolution for diff devices makes thr wheel resize accordingly
		if (((width < 481) || (height < 321))) {
			// GUI y counts from the top, so this puts the wheel in the bottom-left corner.
			rect = new Rect (20, Screen.height - 100, 100, 100);
			touchrect = new Rect (15, Screen.height - 100, 100, 100);		
			print ("a");	
		}		
		if (width > 480 || height > 320) {
			if (width < 1280 || height < 720) {
				rect = new Rect (20, Screen.height - 200, 200, 200);
				touchrect = new Rect (10, Screen.height - 200, 200, 200);				
			}
		}
		// Later blocks overwrite earlier ones; e.g. at 1280x600 the 200 px wheel is set first,
		// then this block replaces it with 300 px.
		if (width >= 1280 || height >= 720) {
			if (width < 1920 || height < 1080) {
				rect = new Rect (20, Screen.height - 280, 300, 300);
				touchrect = new Rect (10, Screen.height - 280, 300, 300);
				print ("c");
			}
		}
		if (width >= 1920 || height >= 1080) {
			rect = new Rect (20, Screen.height - 420, 420, 420);
			touchrect = new Rect (10, Screen.height - 420, 420, 420);
			print ("d");
		}
	}

	/// <summary>
	/// update.
	/// </summary>
	public void Update ()
	{
	
		pivotpoint = new Vector2 (rect.x + rect.width / 2, rect.y + rect.height / 2);
		
		if (returning) { 
			// A released wheel returns at 250 degrees per second, so a full turn unwinds in about
			// 1.44 s.
			finalangle = Mathf.MoveTowards (finalangle, 0f, (Time.deltaTime * 250));
		}
		
		var touchCount = Input.touchCount;
		
		for (var i = 0; i < touchCount; i++) {
			var touch = Input.GetTouch (i);
			
			Vector2 newpos;
			Vector2 postouch;
			Vector2 postouch2;
			
			// Touch y counts from the bottom, so it is flipped into the same space as rect and
			// touchrect.
			newpos = new Vector2 (touch.position.x, Screen.height - touch.position.y);
			
			if (touch.phase == TouchPhase.Began) {
				
				if (touchrect.Contains (newpos)) {
					returning = false;
					tpos1 = newpos;			
				
					fingerid = touch.fingerId;
					postouch = tpos1 - pivotpoint;
				
					angletpos1 = Mathf.Atan2 (postouch.y, postouch.x) * Mathf.Rad2Deg;
					// Atan2 gives -180..180; this shifts it into 0..360, e.g. -90 becomes 270.
					if (angletpos1 < 0) {
						angletpos1 = 360 + angletpos1;
					}
					angletpos1final = angletpos1;	
				}
			}
			
			
			if ((touch.phase == TouchPhase.Moved) || (touch.phase == TouchPhase.Stationary)) {
				
				if (touchrect.Contains (newpos)) {
					if (touch.fingerId == fingerid) {
					
						tpos2 = newpos;			
					
						postouch2 = tpos2 - pivotpoint;
						angletpos2 = Mathf.Atan2 (postouch2.y, postouch2.x) * Mathf.Rad2Deg;
						if (angletpos2 < 0) {
							angletpos2 = 360 + angletpos2;
						}
					
						angletpos2final = angletpos2;
					
						// Wrapping into -180..180 turns a crossing of the 0/360 seam into a small
						// step: going from 350 to 10 gives -340, which becomes 20.
						angletpos3final = angletpos2final - angletpos1final;
						if (angletpos3final > 180) {
							angletpos3final -= 360;
						}
						if (angletpos3final < -180) {
							angletpos3final += 360;
						}					
					
					
					
					
						finalangle += angletpos3final * factor;
						// Storing the current angle keeps the next delta incremental, so
						// finalangle adds up the total turn, clamped to one turn either way.
						angletpos1final = angletpos2final;
					
						finalangle = Mathf.Clamp (finalangle, -360, 360);

					}
				}
			}
			
			if ((touch.phase != TouchPhase.Canceled) || (touch.phase != TouchPhase.Ended)) {
				if (touch.fingerId == fingerid) {
					// A holding finger that slides out of the touch area releases the wheel.
					if (!(touchrect.Contains (newpos))) { 
					
						fingerid = -1;				
						returning = true;
					}				
				}
		
				if (fingerid < 0) {
					if (touchrect.Contains (newpos)) {
						returning = false;
						fingerid = touch.fingerId;
						// A finger that slides in steers from where it enters, not from a stale angle.
						postouch = newpos - pivotpoint;
						angletpos1final = Mathf.Atan2 (postouch.y, postouch.x) * Mathf.Rad2Deg;
					}
				}
			}
			
			if ((touch.phase == TouchPhase.Canceled) || (touch.phase == TouchPhase.Ended)) {
				if (touchrect.Contains (newpos)) {
					fingerid = -1;				
					returning = true;
				}
			}
		}

	}

	/// <summary>
	/// Ons the GUI.
	/// </summary>
	public void OnGUI ()
	{
		Matrix4x4 mat = GUI.matrix;		
		// The rotation goes into GUI.matrix, and restoring it afterwards leaves other GUI drawing
		// unrotated.
		GUIUtility.RotateAroundPivot (finalangle, pivotpoint);		
		GUI.DrawTexture (rect, wheel);		
		GUI.matrix = mat;
		
	
		// Maps -360..360 to a y scale of -1..1; e.g. 90 degrees gives 0.25.
		x = finalangle / 360;
		st.localScale = new Vector3 (st.localScale.x, x, st.localScale.z);

	}
	

}
