// Stand-in for Unity's rendering: Camera, Renderer, Material, Shader, Texture, Texture2D, RenderTexture, Sprite, Graphics and the legacy GUI. They keep their values and draw nothing.

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				foreach (Camera c in Object.FindObjectsOfType(typeof(Camera)))
				{
					if (c.enabled && c.tag == "MainCamera")
					{
						return c;
					}
				}
				return null;
			}
		}

		public RenderTexture targetTexture { get; set; }
		public Color backgroundColor { get; set; }

		/// <summary>Nothing is projected here: the point comes back as it is.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			// In Unity this maps through the camera's projection and transform, so screen and
			// world coordinates differ.
			return position;
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			return position;
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return default(Ray);
		}

		public void Render()
		{
		}
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public Material material { get; set; }
		public Material sharedMaterial { get; set; }
		public Material[] materials { get; set; }
		public int sortingOrder { get; set; }
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
	}

	public class Material : Object
	{
		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public Material(Material source)
		{
			// Only the shader, main texture and colour are copied, whereas Unity's copy
			// constructor copies all of the source material's properties.
			shader = source.shader;
			mainTexture = source.mainTexture;
			color = source.color;
		}

		public Shader shader { get; set; }
		public Texture mainTexture { get; set; }
		public Color color { get; set; }

		public void SetFloat(string name, float value)
		{
		}

		public void SetColor(string name, Color value)
		{
		}

		public void SetTexture(string name, Texture value)
		{
		}

		public void SetTextureOffset(string name, Vector2 value)
		{
		}
	}

	public class Shader : Object
	{
		/// <summary>No shader assets exist here: null.</summary>
		public static Shader Find(string name)
		{
			return null;
		}
	}

	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
		public int anisoLevel { get; set; }
		public FilterMode filterMode { get; set; }
		public TextureWrapMode wrapMode { get; set; }
	}

	/// <summary>A texture of the given size whose pixels are all clear; images are kept as bytes, not decoded.</summary>
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height)
		{
		}

		public bool LoadImage(byte[] data)
		{
			// True for any non-empty bytes, with the size unchanged, whereas Unity decodes the PNG
			// or JPG, resizes the texture to it and returns false when decoding fails.
			return data != null && data.Length > 0;
		}

		public void ReadPixels(Rect source, int destX, int destY)
		{
		}

		public Color GetPixel(int x, int y)
		{
			return new Color(0f, 0f, 0f, 0f);
		}

		public void Apply()
		{
		}

		public byte[] EncodeToPNG()
		{
			// An empty array, whereas Unity returns the texture encoded as PNG.
			return new byte[0];
		}

		public byte[] EncodeToJPG(int quality)
		{
			return new byte[0];
		}
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			this.width = width;
			this.height = height;
		}

		public static RenderTexture active { get; set; }

		/// <summary>Frees the texture's memory on the graphics card; nothing is held here.</summary>
		public void Release()
		{
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		{
			return new Sprite { texture = texture };
		}
	}

	public class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest, Material mat)
		{
		}
	}

	public enum TextureFormat
	{
		ARGB32 = 5,
	}

	public enum RenderTextureFormat
	{
		ARGB32 = 0,
	}

	public enum FilterMode
	{
		Point,
	}

	public enum TextureWrapMode
	{
		Clamp = 1,
	}

	public class GUISkin : Object
	{
	}

	/// <summary>The immediate-mode GUI: nothing is drawn and no control is ever clicked.</summary>
	public class GUI
	{
		public static GUISkin skin { get; set; }
		public static bool enabled { get; set; } = true;

		public static void Label(Rect position, string text)
		{
		}

		public static bool Button(Rect position, string text)
		{
			return false;
		}

		public static bool Toggle(Rect position, bool value, string text)
		{
			return value;
		}

		public static string TextField(Rect position, string text, int maxLength)
		{
			return text;
		}

		public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount)
		{
			return selected;
		}

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			return scrollPosition;
		}

		public static void EndScrollView()
		{
		}
	}

	public class GUIText : Behaviour
	{
		public string text { get; set; }
	}

	public class GUITexture : Behaviour
	{
		public Color color { get; set; }
		public Rect pixelInset { get; set; }
	}
}
