/*
 * Pays each done, unrewarded mission through mainMenu.GiveGold and sets its MissionRewarded flag
 * only when GiveGold returns true, so a refused payment is retried on the next call.
 */
using UnityEngine;

public class MissionsRewarding : MonoBehaviour
{
	public MissionsManager missionsManager;
	public MainMenuManager mainMenu;

	//pays each done mission once
	public void DoReward()
	{
		for(int cout = 0;cout<missionsManager.Missions.Length;cout++)
		{
			if(CryptoPlayerPrefs.HasKey("MissionDone" + cout.ToString()) && !CryptoPlayerPrefs.HasKey("MissionRewarded" + cout.ToString()))
			{
				if(mainMenu.GiveGold(missionsManager.Missions[cout].Reward))
				{
					CryptoPlayerPrefs.SetInt("MissionRewarded" + cout.ToString(), 1);
				}
			}
		}
	}
}
