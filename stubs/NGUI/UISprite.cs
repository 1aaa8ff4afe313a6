// Stand-in for NGUI, the UI plug-in: UISprite, UITexture, UI2DSprite, UIAtlas and UISpriteData. They keep the values set and draw nothing.
using System.Collections.Generic;
using UnityEngine;

/// <summary>A sprite of an atlas, by name.</summary>
public class UISprite : UIBasicSprite
{
	public UIAtlas atlas;
	public string spriteName;
}

public class UITexture : UIBasicSprite
{
	public Texture mainTexture;
	public Shader shader;
}

public class UI2DSprite : UIBasicSprite
{
	public Sprite sprite2D;
}

/// <summary>A sheet of sprites with its material.</summary>
public class UIAtlas : MonoBehaviour
{
	public Material spriteMaterial;
	public List<UISpriteData> spriteList = new List<UISpriteData>();
	/// <summary>The texture of the atlas material.</summary>
	public Texture texture { get { return spriteMaterial != null ? spriteMaterial.mainTexture : null; } }
}

public class UISpriteData
{
	public string name;
}
