// Stand-in for the game engine's cameras, audio, renderers, textures and particles (UnityEngine
// namespace). Plain state holders written from the calls in src/: no audio is played and nothing is
// drawn; AudioSource records and prints what it plays, Texture2D holds real pixels.
using System;
using System.Collections.Generic;
using System.Linq;
using StbImageSharp;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		/// <summary>The active camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.Objects())
					if (go.activeInHierarchy && go.tag == "MainCamera" && go.GetComponent<Camera>() != null) return go.GetComponent<Camera>();
				return null;
			}
		}
		/// <summary>A plain projection: 20 screen pixels a world unit, the camera's x/y at the screen centre.</summary>
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) * 20f + Screen.width / 2f, (p.y - c.y) * 20f + Screen.height / 2f, Math.Abs(p.z - c.z));
		}
		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 c = transform.position;
			Vector3 origin = new Vector3(c.x + (p.x - Screen.width / 2f) / 20f, c.y + (p.y - Screen.height / 2f) / 20f, c.z);
			return new Ray(origin, transform.rotation * new Vector3(0, 0, 1));
		}
	}

	public class AudioListener : Behaviour { }

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	/// <summary>Keeps its state and records (and prints) every Play, Stop and one-shot.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public float time;
		public bool isPlaying { get; private set; }
		public readonly List<string> history = new List<string>();

		void Record(string what)
		{
			history.Add(what);
			Debug.Log("[audio] " + name + ": " + what);
		}
		public void Play() { isPlaying = true; Record("Play " + (clip != null ? clip.name : "(none)") + (loop ? " loop" : "")); }
		public void Stop() { if (isPlaying) Record("Stop " + (clip != null ? clip.name : "(none)")); isPlaying = false; }
		public void PlayOneShot(AudioClip oneShot, float volumeScale)
		{
			Record("PlayOneShot " + oneShot.name + " volume " + volumeScale.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture));
		}
	}

	public class Material : Object
	{
		public Material(string name) { this.name = name; }
	}

	public class Renderer : Component
	{
		public Material material;
	}
	public class MeshRenderer : Renderer { }
	public class TrailRenderer : Renderer { }

	public class ParticleSystem : Component
	{
		public float duration = 1f;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Clear() { }
	}

	public enum TextureFormat { RGBA32, PVRTC_RGBA4 }

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	/// <summary>Holds real pixels (bottom row first, as the engine does).</summary>
	public class Texture2D : Texture
	{
		Color[] mPixels;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { Resize(width, height); }
		void Resize(int w, int h) { width = w; height = h; mPixels = new Color[w * h]; }

		/// <summary>Decodes a PNG (or JPEG) and takes its size, as LoadImageIntoTexture does.</summary>
		public bool LoadImage(byte[] data)
		{
			ImageResult img;
			try { img = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha); }
			catch (Exception) { return false; }
			Resize(img.Width, img.Height);
			for (int y = 0; y < img.Height; y++)
				for (int x = 0; x < img.Width; x++)
				{
					int i = ((img.Height - 1 - y) * img.Width + x) * 4;
					mPixels[y * width + x] = new Color(img.Data[i] / 255f, img.Data[i + 1] / 255f, img.Data[i + 2] / 255f, img.Data[i + 3] / 255f);
				}
			return true;
		}
		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			Color[] block = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++)
				Array.Copy(mPixels, (y + j) * width + x, block, j * blockWidth, blockWidth);
			return block;
		}
		public void SetPixels(Color[] colors) { Array.Copy(colors, mPixels, Math.Min(colors.Length, mPixels.Length)); }
		public void Apply() { }
	}
}
