/*
 * A buy prompt: DisplayPopup writes the title chosen by type, the price and the total score, then
 * moves the popup to the origin; HidePopup moves it back to HideObject.
 */
using UnityEngine;

public class ConfirmBuy : MonoBehaviour
{
	//titles by type: engine, tire, repair, gas, car, stage
	public string[] Titles = new string[] {"Engine", "Tire", "Repair", "Gas", "Car", "Stage"};

	public tk2dTextMesh TitleText;
	public tk2dTextMesh PriceText;
	public tk2dTextMesh ScoreText;

	public Vector3 HideObject = new Vector3 (3000, 0, 0);

	public void DisplayPopup(int type, int price, int totalScore)
	{
		// A type outside 0 to 5 throws IndexOutOfRangeException.
		TitleText.text = Titles[type];
		TitleText.Commit();
		PriceText.text = price.ToString();
		PriceText.Commit();
		ScoreText.text = totalScore.ToString();
		ScoreText.Commit();

		transform.localPosition = new Vector3(0,0,0);
	}

	public void HidePopup()
	{
		transform.localPosition = HideObject;
	}
}
