// Replacement for the LeanTween library: moves an object on the engine's clock, then sends the "onComplete" message.
using System.Collections;
using UnityEngine;

public enum LeanTweenType
{
	easeInCubic
}

public class LeanTween
{
	// the tweens run as the engine's coroutines: no pool to set up
	public static void init(int maxSimultaneousTweens)
	{
	}

	public static void moveLocal(GameObject gameObject, Vector3 to, float time, Hashtable optional)
	{
		Time.Run(Move(gameObject, to, time, optional));
	}

	// the object stands at its place once the time has played
	static IEnumerator Move(GameObject gameObject, Vector3 to, float time, Hashtable optional)
	{
		yield return new WaitForSeconds(time);
		gameObject.transform.localPosition = to;
		((GameObject)optional["onCompleteTarget"]).SendMessage((string)optional["onComplete"]);
	}
}
