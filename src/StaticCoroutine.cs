/*
 * Provides a coroutine that waits a given number of real seconds, unaffected by Time.timeScale,
 * yielding once per frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class StaticCoroutine
{

	public static IEnumerator WaitForRealTime(float delay)
	{
		while (true)
		{
			float pauseEndTime = Time.realtimeSinceStartup + delay;
			while (Time.realtimeSinceStartup < pauseEndTime)
			{
				yield return 0;
			}
			break;
		}
	}
}
