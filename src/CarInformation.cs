/*
 * Holds one car's id, lock state, price, four upgrade levels and the price table and text for
 * each; ShowInfo writes every level onto its text.
 */
using UnityEngine;

public class CarInformation : MonoBehaviour
{
	public int CarId = 0;
	public bool CarLocked = false;
	public int CarPrice = 0;

	//upgrade levels
	public int Engine = 0;
	public int Tire = 0;
	public int Repair = 0;
	public int Gas = 0;

	public int[] EngineUpgradePrices;
	public int[] TireUpgradePrices;
	public int[] RepairUpgradePrices;
	public int[] GasUpgradePrices;

	public tk2dTextMesh EngineText;
	public tk2dTextMesh TireText;
	public tk2dTextMesh RepairText;
	public tk2dTextMesh GasText;

	public void ShowInfo()
	{
		ShowLevel(EngineText, Engine, EngineUpgradePrices);
		ShowLevel(TireText, Tire, TireUpgradePrices);
		ShowLevel(RepairText, Repair, RepairUpgradePrices);
		ShowLevel(GasText, Gas, GasUpgradePrices);
	}

	//level out of the number of upgrades
	void ShowLevel(tk2dTextMesh levelText, int level, int[] prices)
	{
		// The maximum is the table's length: level 3 of a ten-price table reads "3/10".
		levelText.text = level.ToString() + "/" + prices.Length.ToString();
		levelText.Commit();
	}
}
