// Stand-in for Unity's rendering objects: Renderer, SpriteRenderer, MeshRenderer, Material, Shader, Sprite, Texture, Texture2D. They store what is set and draw nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public partial class Renderer : Component
	{
		private Material materialValue;
		private Material sharedMaterialValue;

		public bool enabled { get; set; } = true;
		public string sortingLayerName { get; set; } = "Default";
		public int sortingLayerID { get; set; }
		public int sortingOrder { get; set; }

		// The renderer's own copy of the shared material, made on first use, as Unity does.
		public Material material
		{
			get
			{
				if (materialValue == null)
				{
					materialValue = sharedMaterialValue != null ? new Material(sharedMaterialValue) : new Material((Shader)null);
					sharedMaterialValue = materialValue;
				}
				return materialValue;
			}
			set { materialValue = value; sharedMaterialValue = value; }
		}

		public Material sharedMaterial
		{
			get { return sharedMaterialValue; }
			set { sharedMaterialValue = value; materialValue = null; }
		}

		/// <summary>
		/// Unity returns one entry per material slot, but this stub always returns a single-element
		/// array. Setting an array keeps only its first element, and an empty array leaves the
		/// material null.
		/// </summary>
		public Material[] materials { get { return new[] { material }; } set { material = value.Length > 0 ? value[0] : null; } }
		public Material[] sharedMaterials { get { return new[] { sharedMaterial }; } set { sharedMaterial = value.Length > 0 ? value[0] : null; } }

		// World box: the sprite's (or a unit quad's) size times the lossy scale, centred on the position.
		public Bounds bounds
		{
			get
			{
				Vector3 scale = transform.lossyScale;
				Vector3 size = LocalBounds.size;
				Vector3 center = LocalBounds.center;
				return new Bounds(transform.position + Vector3.Scale(center, scale), new Vector3(Math.Abs(size.x * scale.x), Math.Abs(size.y * scale.y), Math.Abs(size.z * scale.z)));
			}
		}

		internal virtual Bounds LocalBounds { get { return new Bounds(Vector3.zero, new Vector3(1f, 1f, 0f)); } }

		// Inside the main camera's view (enabled, on an active object).
		public bool isVisible
		{
			get
			{
				Camera camera = Camera.main;
				// Unity reports a renderer as visible when any camera sees it, scene view
				// included. This stub tests only the main camera's world rectangle against the
				// bounds in x and y.
				if (!enabled || camera == null || !gameObject.activeInHierarchy)
				{
					return false;
				}
				Bounds b = bounds;
				Rect view = camera.WorldView;
				return b.max.x >= view.xMin && b.min.x <= view.xMax && b.max.y >= view.yMin && b.min.y <= view.yMax;
			}
		}
	}

	public partial class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		public bool flipX { get; set; }
		public bool flipY { get; set; }
		public Vector2 size { get; set; } = Vector2.one;

		internal override Bounds LocalBounds { get { return sprite != null ? sprite.bounds : new Bounds(Vector3.zero, Vector3.zero); } }
	}

	public partial class MeshRenderer : Renderer
	{
	}

	public partial class Shader : Object
	{
		/// <summary>
		/// Unity returns null for a shader name it cannot find, but this stub returns a new Shader
		/// with that name for any string.
		/// </summary>
		public static Shader Find(string aName) { return new Shader { name = aName }; }
		public static int PropertyToID(string aName) { return aName.GetHashCode(); }
	}

	public partial class Material : Object
	{
		private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		private readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

		public Material(Shader aShader) { shader = aShader; }

		public Material(Material aSource)
		{
			shader = aSource.shader;
			name = aSource.name;
			floats = new Dictionary<string, float>(aSource.floats);
			colors = new Dictionary<string, Color>(aSource.colors);
			textures = new Dictionary<string, Texture>(aSource.textures);
		}

		public Shader shader { get; set; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public void SetFloat(string aName, float aValue) { floats[aName] = aValue; }
		public float GetFloat(string aName) { return floats.TryGetValue(aName, out float v) ? v : 0f; }
		public void SetInt(string aName, int aValue) { floats[aName] = aValue; }
		public int GetInt(string aName) { return (int)GetFloat(aName); }
		public void SetColor(string aName, Color aValue) { colors[aName] = aValue; }
		public Color GetColor(string aName) { return colors.TryGetValue(aName, out Color c) ? c : Color.white; }
		public void SetTexture(string aName, Texture aValue) { textures[aName] = aValue; }
		public Texture GetTexture(string aName) { return textures.TryGetValue(aName, out Texture t) ? t : null; }
		/// <summary>
		/// Unity asks the material's shader whether it declares the property, while this stub only
		/// checks for values already set through the Set methods.
		/// </summary>
		public bool HasProperty(string aName) { return floats.ContainsKey(aName) || colors.ContainsKey(aName) || textures.ContainsKey(aName); }
	}

	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public partial class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public partial class Texture2D : Texture
	{
		public Texture2D(int aWidth, int aHeight) : this(aWidth, aHeight, TextureFormat.RGBA32, true) { }

		public Texture2D(int aWidth, int aHeight, TextureFormat aFormat, bool aMipChain)
		{
			width = aWidth;
			height = aHeight;
			format = aFormat;
		}

		public TextureFormat format { get; private set; }

		/// <summary>
		/// Both ReadPixels overloads and both Apply overloads have empty bodies, so the texture
		/// never holds any pixels.
		/// </summary>
		public void ReadPixels(Rect aSource, int aDestX, int aDestY) { }
		public void ReadPixels(Rect aSource, int aDestX, int aDestY, bool aRecalculateMipMaps) { }
		public void Apply() { }
		public void Apply(bool aUpdateMipmaps) { }
		public bool Resize(int aWidth, int aHeight) { width = aWidth; height = aHeight; return true; }

		// A real PNG of the texture's size, every pixel blank (opaque black for RGB24, transparent otherwise).
		public byte[] EncodeToPNG()
		{
			int w = Math.Max(1, width), h = Math.Max(1, height);
			bool alpha = format != TextureFormat.RGB24;
			int stride = w * (alpha ? 4 : 3) + 1;
			byte[] raw = new byte[stride * h];
			using (MemoryStream png = new MemoryStream())
			{
				png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
				byte[] header = new byte[13];
				WriteInt(header, 0, w);
				WriteInt(header, 4, h);
				header[8] = 8;
				header[9] = (byte)(alpha ? 6 : 2);
				Chunk(png, "IHDR", header);
				using (MemoryStream data = new MemoryStream())
				{
					using (ZLibStream z = new ZLibStream(data, CompressionLevel.Optimal, true))
					{
						z.Write(raw, 0, raw.Length);
					}
					Chunk(png, "IDAT", data.ToArray());
				}
				Chunk(png, "IEND", new byte[0]);
				return png.ToArray();
			}
		}

		/// <summary>
		/// Unity produces JPEG-encoded bytes here, but this stub returns the same PNG bytes as
		/// EncodeToPNG.
		/// </summary>
		public byte[] EncodeToJPG() { return EncodeToPNG(); }

		private static void WriteInt(byte[] aBuffer, int aOffset, int aValue)
		{
			aBuffer[aOffset] = (byte)(aValue >> 24);
			aBuffer[aOffset + 1] = (byte)(aValue >> 16);
			aBuffer[aOffset + 2] = (byte)(aValue >> 8);
			aBuffer[aOffset + 3] = (byte)aValue;
		}

		private static void Chunk(Stream aStream, string aType, byte[] aData)
		{
			byte[] length = new byte[4];
			WriteInt(length, 0, aData.Length);
			aStream.Write(length, 0, 4);
			byte[] typeAndData = new byte[4 + aData.Length];
			System.Text.Encoding.ASCII.GetBytes(aType, 0, 4, typeAndData, 0);
			Buffer.BlockCopy(aData, 0, typeAndData, 4, aData.Length);
			aStream.Write(typeAndData, 0, typeAndData.Length);
			byte[] crc = new byte[4];
			WriteInt(crc, 0, (int)Crc(typeAndData));
			aStream.Write(crc, 0, 4);
		}

		private static uint Crc(byte[] aData)
		{
			uint c = 0xFFFFFFFF;
			foreach (byte b in aData)
			{
				c ^= b;
				for (int k = 0; k < 8; k++)
				{
					c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
				}
			}
			return c ^ 0xFFFFFFFF;
		}
	}

	public partial class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; } = 100f;
		public Bounds bounds { get; private set; } = new Bounds(Vector3.zero, new Vector3(1f, 1f, 0f));

		public static Sprite Create(Texture2D aTexture, Rect aRect, Vector2 aPivot) { return Create(aTexture, aRect, aPivot, 100f); }

		// aPivot is normalized (0.5, 0.5 = centre); the bounds are the rect in world units around the pivot.
		public static Sprite Create(Texture2D aTexture, Rect aRect, Vector2 aPivot, float aPixelsPerUnit)
		{
			Vector3 size = new Vector3(aRect.width / aPixelsPerUnit, aRect.height / aPixelsPerUnit, 0f);
			Vector3 center = new Vector3((0.5f - aPivot.x) * size.x, (0.5f - aPivot.y) * size.y, 0f);
			return new Sprite
			{
				texture = aTexture,
				rect = aRect,
				pivot = new Vector2(aPivot.x * aRect.width, aPivot.y * aRect.height),
				pixelsPerUnit = aPixelsPerUnit,
				bounds = new Bounds(center, size)
			};
		}
	}
}
