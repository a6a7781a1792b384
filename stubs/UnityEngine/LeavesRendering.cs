// Stand-in for the engine (UnityEngine): renderers, materials, textures, sprites, particle systems, GUI and Gizmos.
// Plain: each keeps what it was told (textures, emission, particles emitted, what was drawn) for a run to read.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Texture : Object { }

	public class Texture2D : Texture {
		public int width { get; }
		public int height { get; }
		readonly Color[] pixels;
		public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }
		public void SetPixel(int x, int y, Color color) { pixels[y * width + x] = color; }
		public void Apply() { }
	}

	public class Sprite : Object { }

	public class Material : Object {
		public Texture mainTexture;
		public Material() { }
		public Material(Material source) { name = source.name + " (Instance)"; mainTexture = source.mainTexture; }
	}

	public class Renderer : Component {
		public bool enabled = true;
		[SerializeField] Material[] shared = { new Material() };
		[NonSerialized] Material[] own;
		// As in Unity, a renderer's materials are its own copies of the shared ones, made on first use.
		public Material[] materials {
			get { return own ?? (own = Array.ConvertAll(shared, m => new Material(m))); }
			set { shared = own = value; }
		}
		public Material material => materials[0];
	}

	public class ParticleSystem : Component {
		public struct EmissionModule {
			internal ParticleSystem system;
			public bool enabled { get => system.emissionEnabled; set => system.emissionEnabled = value; }
		}
		public struct MainModule {
			internal ParticleSystem system;
			public float startLifetime { get => system.lifetime; set => system.lifetime = value; }
			public float startSizeZMultiplier { get => system.sizeZ; set => system.sizeZ = value; }
		}
		public struct EmitParams {
			public Vector3 position, velocity;
		}

		[SerializeField] bool emissionEnabled = true;
		[SerializeField] float lifetime = 5, sizeZ = 1;
		public EmissionModule emission => new EmissionModule { system = this };
		public MainModule main => new MainModule { system = this };
		// The particles emitted so far, one entry each.
		public readonly List<EmitParams> emitted = new List<EmitParams>();
		public void Emit(EmitParams emitParams, int count) { for (int i = 0; i < count; i++) emitted.Add(emitParams); }
	}

	// GUI and Gizmos keep what was drawn during the current frame.
	public static class GUI {
		public static Color color = Color.white;
		public static List<(Rect position, Texture image, Color color)> drawn => Leaves.ThisFrame(ref frame, ref draws);
		static int frame = -1;
		static List<(Rect, Texture, Color)> draws;
		public static void DrawTexture(Rect position, Texture image) { drawn.Add((position, image, color)); }
	}

	public static class Gizmos {
		public static Color color = Color.white;
		public static List<(Vector3 from, Vector3 to, Color color)> lines => Leaves.ThisFrame(ref frame, ref drawnLines);
		static int frame = -1;
		static List<(Vector3, Vector3, Color)> drawnLines;
		public static void DrawLine(Vector3 from, Vector3 to) { lines.Add((from, to, color)); }
	}
}
