using System;
using UnityEngine;
using Xunit;
using N = System.Numerics;

// One class: the stand-in's state is static, so these must not run at once.
public class ScriptTests
{
	/// <summary>
	/// Clearing the list keeps objects from earlier tests out of Broadcast, and zeroing Time.time
	/// makes coroutine waits count from this test's start.
	/// </summary>
	static void Scene (int width = 1280, int height = 720)
	{
		GameObject.all.Clear ();
		(Screen.width, Screen.height, Time.time, Time.deltaTime) = (width, height, 0, 1 / 60f);
	}

	static void Begin ()
	{
		GameObject.Broadcast ("Awake");
		GameObject.Broadcast ("Start");
	}

	// Runs frames, the touches given on the first only.
	static void Run (float seconds, params Touch[] touches)
	{
		// The frame count is rounded, so 0.45 s gives 27 frames and 0.1 s gives 6. After the first
		// pass the touches become empty, so a finger is not seen again unless passed again.
		for (int i = 0; i < MathF.Round (seconds * 60); i++, touches = new Touch[0]) {
			Input.touches = touches;
			GameObject.Frame ();
		}
	}

	static void Frame (params Touch[] touches) => Run (1 / 60f, touches);

	// A finger at that angle, in GUI degrees, about the 1280x720 wheel's centre (170, 590 from the top).
	static Touch At (TouchPhase phase, float degrees, int finger = 0, float radius = 100) => new Touch {
		phase = phase, fingerId = finger,
		position = new Vector2 (170 + radius * MathF.Cos (degrees / Mathf.Rad2Deg), 130 - radius * MathF.Sin (degrees / Mathf.Rad2Deg))
	};

	/// <summary>
	/// The texture and st are set before Begin so that Awake and Start already see them.
	/// </summary>
	static _SteeringControl Wheel ()
	{
		Scene ();
		var wheel = new GameObject ().AddComponent<_SteeringControl> ();
		wheel.wheel = new Texture2D ();
		wheel.st = new GameObject ().transform;
		Begin ();
		return wheel;
	}

	/// <summary>
	/// The Y scale is read as a fraction of a full turn, so 0.25 reads as 90 degrees.
	/// </summary>
	static float Turned (_SteeringControl wheel) => wheel.st.localScale.y * 360;

	/// <summary>
	/// After 1.9 s nothing has moved. After 3.75 s the doors are about 45 degrees in: a dot of unit
	/// quaternions is the cosine of half the angle, near 0.924. After 5.75 s they match start times
	/// a 90 degree X turn, which is a turn about the door's own X axis, and after one more second
	/// they have not moved.
	/// </summary>
	[Fact]
	public void DoorsWaitTwoSecondsThenSwingAQuarterTurnAboutTheirOwnX ()
	{
		Scene ();
		var start = Quaternion.Euler (new Vector3 (0, 90, 0));
		var doors = new[] { new GameObject ().AddComponent<Barrier> ().transform, new GameObject ().AddComponent<BarrierA> ().transform };
		foreach (var door in doors)
			door.rotation = start;
		Begin ();
		Run (1.9f);
		Assert.All (doors, door => Assert.Equal (start, door.rotation));
		Run (1.85f);
		Assert.All (doors, door => Assert.InRange (N.Quaternion.Dot (start.q, door.rotation.q), 0.92f, 0.928f));
		Run (2f);
		var end = (start * Quaternion.Euler (new Vector3 (90, 0, 0))).q;
		Assert.All (doors, door => Assert.True (N.Quaternion.Dot (end, door.rotation.q) > 0.9999f));
		var stopped = doors [0].rotation;
		Run (1);
		Assert.Equal (stopped, doors [0].rotation);
	}

	/// <summary>
	/// On is expected right after Start and still after 27 frames, off after 0.55 s, and on again
	/// after 1.05 s.
	/// </summary>
	[Fact]
	public void TowerLightBlinksEveryBlinkSpeedSeconds ()
	{
		Scene ();
		var tower = new GameObject ();
		var light = tower.AddComponent<Light> ();
		var radio = tower.AddComponent<RadioTowerScr> ();
		(radio.BlinkSpeed, radio.LightOnIntensity, radio.LightOffIntensity) = (0.5f, 2, 0.25f);
		Begin ();
		Assert.Equal (2, light.intensity);
		Run (0.45f);
		Assert.Equal (2, light.intensity);
		Run (0.1f);
		Assert.Equal (0.25f, light.intensity);
		Run (0.5f);
		Assert.Equal (2, light.intensity);
	}

	/// <summary>
	/// Only the first two components of the windy vector change. The calm one, with a last
	/// component of 0, stays exactly as set.
	/// </summary>
	[Fact]
	public void GrassWavesOnlyInTheWind ()
	{
		Scene ();
		Material Grass (float wind)
		{
			var grass = new GameObject ();
			var material = grass.AddComponent<Renderer> ().material;
			material.SetVector ("_WaveAndDistance", new Vector4 (0, 0, 0.5f, wind));
			grass.AddComponent<WaveAnimator> ();
			return material;
		}
		var windy = Grass (1);
		var calm = Grass (0);
		Begin ();
		Run (1);
		var wave = windy.GetVector ("_WaveAndDistance");
		Assert.InRange (wave.x, 0.001f, 0.1f);
		Assert.InRange (wave.y, -0.1f, -0.001f);
		Assert.Equal ((0.5f, 1f), (wave.z, wave.w));
		Assert.Equal (new Vector4 (0, 0, 0.5f, 0), calm.GetVector ("_WaveAndDistance"));
	}

	/// <summary>
	/// Touch points are in screen pixels from the bottom, and the wheel centre sits 130 up, which
	/// is 590 from the top on a 720 screen. Once released, the wheel reads 40 degrees after 0.2 s
	/// and exactly 0 after 0.4 s.
	/// </summary>
	[Fact]
	public void WheelFollowsAQuarterTurnAndSpringsBack ()
	{
		var wheel = Wheel ();
		Frame (At (TouchPhase.Began, 0));
		Frame (At (TouchPhase.Moved, 45));
		Frame (At (TouchPhase.Moved, 90));
		var m = GUI.lastMatrix.m;
		Assert.Equal (90, MathF.Atan2 (m.M12, m.M11) * Mathf.Rad2Deg, 0.01);
		Assert.Equal (90, Turned (wheel), 0.01);
		Frame (At (TouchPhase.Ended, 90));
		Run (0.2f);
		Assert.Equal (40, Turned (wheel), 0.01);
		Run (0.2f);
		Assert.Equal (0, Turned (wheel));
	}

	/// <summary>
	/// Only Awake is sent, so these rects come from screen size alone. x is 20 in every case, and
	/// in the short, wide case y is negative.
	/// </summary>
	[Theory]
	[InlineData (480, 320, 220, 100)]
	[InlineData (800, 480, 280, 200)]
	[InlineData (1280, 720, 440, 300)]
	[InlineData (2000, 300, -120, 420)]
	public void WheelSizeFollowsTheLastMatchingScreenBand (int width, int height, float y, float size)
	{
		Scene (width, height);
		var wheel = new GameObject ().AddComponent<_SteeringControl> ();
		wheel.gameObject.SendMessage ("Awake");
		Assert.Equal (new Rect (20, y, size, size), wheel.rect);
	}

	/// <summary>
	/// A radius of 200 puts the finger outside the 300 pixel wheel, so neither the press nor the
	/// move counts.
	/// </summary>
	[Fact]
	public void TouchOutsideTheWheelTurnsNothing ()
	{
		var wheel = Wheel ();
		Frame (At (TouchPhase.Began, 0, radius: 200));
		Frame (At (TouchPhase.Moved, 90, radius: 200));
		Assert.Equal (0, Turned (wheel));
	}

	/// <summary>
	/// The step from -10 to 10 degrees must count as 20 and not as 340.
	/// </summary>
	[Fact]
	public void MoveAcrossTheSeamIsTheSmallStep ()
	{
		var wheel = Wheel ();
		Frame (At (TouchPhase.Began, -10));
		Frame (At (TouchPhase.Moved, 10));
		Assert.Equal (20, Turned (wheel), 0.01);
	}

	/// <summary>
	/// Five quarter turns each way stop at plus or minus 360.
	/// </summary>
	[Fact]
	public void TurnStopsAtAFullTurnEitherWay ()
	{
		var wheel = Wheel ();
		Frame (At (TouchPhase.Began, 0));
		for (int a = 90; a <= 450; a += 90)
			Frame (At (TouchPhase.Moved, a));
		Assert.Equal (360, Turned (wheel));
		for (int a = 360; a >= -450; a -= 90)
			Frame (At (TouchPhase.Moved, a));
		Assert.Equal (-360, Turned (wheel));
	}

	/// <summary>
	/// Without a Began, the first Moved sets the starting angle, so only the 10 degree step counts.
	/// </summary>
	[Fact]
	public void FingerSlidingInSteersFromWhereItEnters ()
	{
		var wheel = Wheel ();
		Frame (At (TouchPhase.Moved, 90));
		Frame (At (TouchPhase.Moved, 100));
		Assert.Equal (10, Turned (wheel), 0.01);
	}

	/// <summary>
	/// Finger 1 moves a quarter turn while finger 0 holds still, and the wheel stays at 0.
	/// </summary>
	[Fact]
	public void SecondFingerDoesNotSteer ()
	{
		var wheel = Wheel ();
		Frame (At (TouchPhase.Began, 0));
		Frame (At (TouchPhase.Stationary, 0), At (TouchPhase.Moved, 90, 1));
		Assert.Equal (0, Turned (wheel), 0.01);
	}
}
