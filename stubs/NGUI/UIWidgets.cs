// Stand-in for NGUI: widgets and panels (UIRect, UIWidget, sprites, textures, labels, UIPanel, UIAtlas, UIAnchor, NGUIText).
using UnityEngine;

public class UIRect : MonoBehaviour
{
	protected float mAlpha = 1f;
	public virtual float alpha { get { return mAlpha; } set { mAlpha = value; } }
}

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	protected Color mColor = Color.white;
	public Color color { get { return mColor; } set { mColor = value; } }
	public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
	public int width = 100;
	public int height = 100;
	public int depth;
	protected Texture mTexture;
	public virtual Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
	public Material material;
	/// <summary>
	/// This does nothing here, while NGUI resizes the widget to match its texture or sprite.
	/// </summary>
	public virtual void MakePixelPerfect() { }
}

public class UIBasicSprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled, Filled, Advanced }
	public enum FillDirection { Horizontal, Vertical, Radial90, Radial180, Radial360 }
	public enum Flip { Nothing, Horizontally, Vertically, Both }

	float mFillAmount = 1f;
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UISprite : UIBasicSprite
{
	public string spriteName;
}

public class UITexture : UIBasicSprite
{
}

public class UI2DSprite : UIBasicSprite
{
	public Sprite sprite2D;
}

public class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline, Outline8 }
	public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

	string mText = "";
	public string text { get { return mText; } set { mText = value ?? ""; } }
}

public class UIPanel : UIRect
{
	public enum RenderQueue { Automatic, StartAt, Explicit }
	public delegate void OnClippingMoved(UIPanel panel);

	public OnClippingMoved onClipMove;
	public int depth;
	public int sortingOrder;
	public Vector2 clipOffset;
	public float width = 640f;
	public float height = 1136f;

	// Corners of the panel's area in world space: bottom-left, top-left, top-right, bottom-right.
	public Vector3[] worldCorners
	{
		get
		{
			// The transform's scale and rotation are ignored here, unlike NGUI, which maps the
			// clip corners through the panel's transform.
			Vector3 c = transform.position;
			float hw = width * 0.5f, hh = height * 0.5f;
			return new Vector3[] {
				new Vector3(c.x + clipOffset.x - hw, c.y + clipOffset.y - hh, c.z),
				new Vector3(c.x + clipOffset.x - hw, c.y + clipOffset.y + hh, c.z),
				new Vector3(c.x + clipOffset.x + hw, c.y + clipOffset.y + hh, c.z),
				new Vector3(c.x + clipOffset.x + hw, c.y + clipOffset.y - hh, c.z) };
		}
	}
}

public class UIAtlas : MonoBehaviour
{
}

public class UIAnchor : MonoBehaviour
{
	public GameObject container;
}

public static class NGUIText
{
	public enum Alignment { Automatic, Left, Center, Right, Justified }

	public static string EscapeSymbols(string text) { return text; }
}
