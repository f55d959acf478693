/*
 * Writes a stage's best time, fuel, score and drift onto four text meshes, committing each so it
 * is drawn.
 */
using UnityEngine;

public class StageStatsDisplay : MonoBehaviour
{
	public tk2dTextMesh TimeText;
	public tk2dTextMesh FuelText;
	public tk2dTextMesh ScoreText;
	public tk2dTextMesh DriftText;

	//the stage's best figures
	public void DisplayStats(float maxTime, int maxFuel, int maxScore, int maxDrift)
	{
		// Always two decimals with a dot: 61.5 gives "61.50".
		TimeText.text = maxTime.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
		TimeText.Commit();
		FuelText.text = maxFuel.ToString();
		FuelText.Commit();
		ScoreText.text = maxScore.ToString();
		ScoreText.Commit();
		DriftText.text = maxDrift.ToString();
		DriftText.Commit();
	}
}
