/*
 * Data only: whether a stage is locked and what unlocking it costs.
 */
using UnityEngine;

public class StageInformation : MonoBehaviour
{
	public bool StageLocked = false;
	public int StagePrice = 0;
}
