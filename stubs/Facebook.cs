// Stand-in for the Facebook SDK: no sign-in here; it hands the scores of the player's friends to a callback, none unless a test adds them.
using System;
using System.Collections.Generic;

public static class FB
{
	// the friends' names and scores
	public static List<KeyValuePair<string, int>> scores = new List<KeyValuePair<string, int>>();

	public static void GetScores(Action<List<KeyValuePair<string, int>>> callback)
	{
		callback(new List<KeyValuePair<string, int>>(scores));
	}
}
