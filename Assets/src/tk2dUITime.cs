/*
 * Tracks a frame delta unaffected by Time.timeScale; Update measures against the previous call, so
 * it runs every frame.
 */
using UnityEngine;

public static class tk2dUITime
{
	private static double lastRealTime;
	
	private static float _deltaTime = 1.0f/60.0f;
	public static float deltaTime { get { return _deltaTime; } }
	
	public static void Init() {
		lastRealTime = Time.realtimeSinceStartup;
		_deltaTime = Time.maximumDeltaTime;
	}
	
	public static void Update() {
		float timeNow = Time.realtimeSinceStartup;
		// Dividing by a near-zero scale would explode, so real elapsed time is used, capped at
		// 1/15 s.
		if ( Time.timeScale < 0.001f ) {
			_deltaTime = Mathf.Min( 1.0f / 15.0f, (float)( timeNow - lastRealTime ) );
		}
		else {
			// Undoes scaling: at timeScale 0.5, a 0.01 s delta becomes 0.02 s.
			_deltaTime = Time.deltaTime / Time.timeScale;
		}
		lastRealTime = timeNow;
	}
}
