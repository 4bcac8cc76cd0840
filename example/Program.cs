// Plays the engine's part, as a scene would: makes one object for each script and runs frames.
// dotnet run --project example -- WIDTH HEIGHT SECONDS, with one line of touches a frame on
// standard input: touches separated by ';', each "PHASE X Y FINGER" in screen pixels.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
Screen.width = int.Parse (args [0]);
Screen.height = int.Parse (args [1]);
var barrier = new GameObject ().AddComponent<Barrier> ().transform;
var barrierA = new GameObject ().AddComponent<BarrierA> ().transform;
var tower = new GameObject ();
var light = tower.AddComponent<Light> ();
tower.AddComponent<RadioTowerScr> ();
var grass = new GameObject ();
var material = grass.AddComponent<Renderer> ().material;
material.SetVector ("_WaveAndDistance", new Vector4 (0, 0, 0.5f, 1));
grass.AddComponent<WaveAnimator> ();
var steering = new GameObject ().AddComponent<_SteeringControl> ();
steering.wheel = new Texture2D ();
steering.st = new GameObject ().transform;

GameObject.Broadcast ("Awake");
GameObject.Broadcast ("Start");
Time.deltaTime = 1 / 60f;
for (int frame = 1; frame <= float.Parse (args [2]) * 60; frame++) {
	string line = Console.IsInputRedirected ? Console.ReadLine () : null;
	Input.touches = (line ?? "").Split (';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
		.Select (touch => touch.Split (' ', StringSplitOptions.RemoveEmptyEntries))
		.Select (p => new Touch { phase = Enum.Parse<TouchPhase> (p [0], true), position = new Vector2 (float.Parse (p [1]), float.Parse (p [2])), fingerId = int.Parse (p [3]) })
		.ToArray ();
	GameObject.Frame ();
	if (Input.touchCount > 0 || frame % 30 == 0) {
		var wave = material.GetVector ("_WaveAndDistance");
		var m = GUI.lastMatrix.m;
		var r = GUI.lastRect;
		Console.WriteLine ($"t={Time.time:F2} barrier={Angle (barrier):F1} barrierA={Angle (barrierA):F1} light={light.intensity} " +
			$"wave={wave.x:0.###},{wave.y:0.###},{wave.z:0.###},{wave.w:0.###} wheel={MathF.Atan2 (m.M12, m.M11) * Mathf.Rad2Deg:F1} " +
			$"st={steering.st.localScale.y:0.###} rect={r.x},{r.y},{r.width},{r.height}");
	}
}

// The door's angle from where it started, identity, in degrees.
static float Angle (Transform door) => 2 * MathF.Acos (MathF.Min (1, MathF.Abs (door.rotation.q.W))) * Mathf.Rad2Deg;
