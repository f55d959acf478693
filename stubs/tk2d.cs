// Stand-in for 2D Toolkit: a text mesh and a sprite, drawn only as far as the example prints them.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
	// the text on screen: the one last committed
	public string drawnText = "";

	public void Commit()
	{
		drawnText = text;
	}
}

public class tk2dSprite : MonoBehaviour
{
	public int spriteId;
	// the sprite names of its collection, given by the scene
	public string[] spriteNames = new string[0];

	public int GetSpriteIdByName(string name)
	{
		return System.Array.IndexOf(spriteNames, name);
	}
}
