// Stand-in for the NGUI plug-in: widgets keep their colour, sprite name and text, and are drawn
// nowhere; Engine.Show prints what they show.
using UnityEngine;

public class UIWidget : Behaviour
{
	public Color color = new Color(1, 1, 1, 1);
}

public class UISpriteData
{
	public string name;
}

public class UISprite : UIWidget
{
	public string spriteName;

	public UISpriteData GetAtlasSprite() { return new UISpriteData { name = spriteName }; }
}

public class UILabel : UIWidget
{
	public string text;
}

public class AnchorPoint
{
	public int absolute;
}

public class UI2DSprite : UIWidget
{
	internal string spriteName;
	public AnchorPoint leftAnchor = new AnchorPoint();
	public AnchorPoint rightAnchor = new AnchorPoint();
}

public class UICamera : Behaviour { }
