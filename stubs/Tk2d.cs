// Stand-in for the 2D Toolkit plug-in: a sprite keeps its name and colour (its renderer says
// whether it is drawn); the animator plays nothing.
using UnityEngine;

public class tk2dSprite : Component
{
	public Color color = new Color(1, 1, 1, 1);
	internal string spriteName;

	public void SetSprite(string name) { spriteName = name; }
}

public class tk2dSpriteAnimator : Component
{
	public void Play() { }
}
