// Stand-in for 2D Toolkit (tk2d), a sprite and text renderer that no registry serves: a plain
// stand-in that keeps what would be drawn and draws nothing.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	public string spriteName;
	public void SetSprite(string newSpriteName) { spriteName = newSpriteName; }
}

public class tk2dClippedSprite : tk2dSprite
{
	public Rect ClipRect;
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text;
	// The renderer would rebuild the text's mesh here.
	public void Commit() { }
}
