/*
 * DisplayLeaderBoard asks FB for the friends' scores, and ShowScores, called back with them, fills
 * the rank, name and score rows.
 */
using UnityEngine;
using System.Collections.Generic;

public class facebookMain : MonoBehaviour
{
	//leaderboard rows
	public tk2dTextMesh[] Ranks;
	public tk2dTextMesh[] Names;
	public tk2dTextMesh[] Scores;

	public void DisplayLeaderBoard()
	{
		FB.GetScores(ShowScores);
	}

	//best first, the rows left over blank
	void ShowScores(List<KeyValuePair<string, int>> scores)
	{
		// Sorts the received list in place, highest score first.
		scores.Sort((a, b) => b.Value.CompareTo(a.Value));
		for(int cout = 0;cout<Names.Length;cout++)
		{
			// Two scores on three rows leave the third row blank.
			bool used = cout < scores.Count;
			ShowRow(Ranks[cout], used ? (cout + 1).ToString() : "");
			ShowRow(Names[cout], used ? scores[cout].Key : "");
			ShowRow(Scores[cout], used ? scores[cout].Value.ToString() : "");
		}
	}

	void ShowRow(tk2dTextMesh rowText, string text)
	{
		rowText.text = text;
		rowText.Commit();
	}
}
