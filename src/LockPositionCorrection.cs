using UnityEngine;

public class LockPositionCorrection : MonoBehaviour
{
	//the lock's place over the car or stage
	public Vector3 LockPosition = new Vector3(0, 0, -1);
	public tk2dTextMesh PriceText;

	public void CorrectPosition()
	{
		transform.localPosition = LockPosition;
	}

	public void DisplayPrice(int price)
	{
		PriceText.text = price.ToString();
		PriceText.Commit();
	}
}
