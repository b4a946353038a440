/*
 * Calls an Android Java bridge class through AndroidJavaClass, caches its media flag in wudian on
 * the first request, and prefixes debug log lines.
 */
using System;
using UnityEngine;

public class GGManager
{
	public static bool isFirst = true;

	public static int wudian;

	public static void showAD(int num)
	{
		UnityEngine.Debug.Log("showAD" + num);
		int showChance = 10;
		// Range(0, 10) returns 0 to 9, which is always below 10, so the bridge call runs on every
		// call.
		if (UnityEngine.Random.Range(0, 10) < showChance)
		{
			new AndroidJavaClass("org.roid.sharp.ILBridge").CallStatic("mediaLoadNative");
		}
	}

	public static void getwudian()
	{
		if (!isFirst)
		{
			return;
		}
		// Cleared before the bridge query, so only the first call reads the flag and later calls
		// keep wudian unchanged.
		isFirst = false;
		int mediaFlag = new AndroidJavaClass("org.roid.sharp.ILBridge").CallStatic<int>("getMediaFlag");
		UnityEngine.Debug.Log("getFlag." + mediaFlag);
		wudian = mediaFlag;
	}

	public static void Log(string message)
	{
		UnityEngine.Debug.Log("ly --------------" + message);
	}
}
