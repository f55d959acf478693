/*
 * Keeps the missions and marks them done as CryptoPlayerPrefs flags named "MissionDone" plus the
 * mission's index; a flag once set stops that mission being checked again.
 */
using UnityEngine;

public class MissionsManager : MonoBehaviour
{
	[System.Serializable]
	public class Mission
	{
		public MissionActions Action;
		public MissionGoals Goal;
		public int Value;
		public int Reward;
	}

	public Mission[] Missions = new Mission[0];

	//marks done each open mission of that action and goal whose value is reached
	public void CheckMissions(MissionActions mActions, MissionGoals mGoals, int mValue, bool exact)
	{
		for(int cout = 0;cout<Missions.Length;cout++)
		{
			Mission mission = Missions[cout];
			if(mission.Action == mActions && mission.Goal == mGoals && !CryptoPlayerPrefs.HasKey("MissionDone" + cout.ToString()))
			{
				// exact needs the same value; otherwise reaching it is enough, e.g. Value 1 passes
				// with 2.
				if(exact ? mission.Value == mValue : mission.Value <= mValue)
				{
					CryptoPlayerPrefs.SetInt("MissionDone" + cout.ToString(), 1);
				}
			}
		}
	}
}
