// Stand-in for the NGUI UI kit: the widgets the scripts fill (labels, sprites, buttons, input, panels),
// each keeping what it was given; widgets and panels carry the alpha that TweenAlpha fades.
using UnityEngine;

public abstract class UIRect : MonoBehaviour {
	public abstract float alpha { get; set; }
}

public class UIWidget : UIRect {
	public Color color = Color.white;
	public override float alpha { get { return color.a; } set { color.a = value; } }
}

public class UIPanel : UIRect {
	public override float alpha { get; set; } = 1f;
}

public class UILabel : UIWidget {
	public string text = "";
}

public class UISprite : UIWidget {
	public string spriteName;
}

public class UI2DSprite : UIWidget {
	public Sprite sprite2D;
}

public class UIButton : MonoBehaviour {
	public Sprite normalSprite2D;
}

public class UIInput : MonoBehaviour {
	public string value = "";
}
