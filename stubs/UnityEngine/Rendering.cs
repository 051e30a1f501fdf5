// Stands in for the Unity engine: renderers, text, animation, particles, sound, cameras and the
// assets they use. Art and sound are missing here, so these keep what is set on them and draw or
// play nothing; an Animation clip plays for one frame and stops.
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public class Sprite : Object { }

	public class Texture : Object { }

	public class Font : Object
	{
		public Material material = new Material();
	}

	public class AudioClip : Object
	{
	}

	public class TextAsset : Object
	{
		internal string m_text = "";
		public string text { get { return m_text; } }
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
		public Texture mainTexture;
		public Vector2 mainTextureOffset;

		public void SetColor(string propertyName, Color color) { m_colors[propertyName] = color; }
	}

	public class Renderer : Component
	{
		Material m_material;
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public int sortingLayerID;
		public int sortingOrder;

		public Material material
		{
			get { return m_material ?? (m_material = new Material()); }
			set { m_material = value; }
		}

		internal override void CopyTo(Component copy)
		{
			Renderer r = (Renderer)copy;
			r.enabled = enabled;
			r.sortingLayerName = sortingLayerName;
			r.sortingLayerID = sortingLayerID;
			r.sortingOrder = sortingOrder;
			r.m_material = m_material == null ? null : (Material)m_material.Copy();
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;

		internal override void BlankDefaults() { sprite = new Sprite(); }

		internal override void CopyTo(Component copy)
		{
			base.CopyTo(copy);
			((SpriteRenderer)copy).sprite = sprite;
			((SpriteRenderer)copy).color = color;
		}
	}

	public class MeshRenderer : Renderer { }

	public class ParticleSystemRenderer : Renderer { }

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
		public int fontSize;
		public Font font;

		internal override void CopyTo(Component copy)
		{
			TextMesh t = (TextMesh)copy;
			t.text = text;
			t.color = color;
			t.fontSize = fontSize;
			t.font = font;
		}
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public bool loop;

		/// <summary>
		/// Stays playing until Stop, loop or not; Unity stops a non-looping system after its
		/// duration.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Clear() { }
	}

	public class AnimationState
	{
		public string name;
		public float speed = 1f;
	}

	/// <summary>Legacy animation: Play records the clip as playing during the frame it is played in.</summary>
	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> m_states = new Dictionary<string, AnimationState>();
		string m_playing;
		int m_playFrame = -1;

		/// <summary>
		/// Makes a state for any name on first use; Unity gives null for a clip the Animation does
		/// not hold.
		/// </summary>
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!m_states.TryGetValue(name, out s))
				{
					s = new AnimationState();
					s.name = name;
					m_states[name] = s;
				}
				return s;
			}
		}

		/// <summary>The clip last played, whether or not it still plays.</summary>
		public string lastPlayed { get { return m_playing; } }

		public bool isPlaying { get { return m_playing != null && m_playFrame == Engine.s_frame; } }

		public bool Play() { return Play(m_playing ?? "default"); }

		/// <summary>
		/// Returns true for any name, even one with no clip; Unity returns false when the clip
		/// cannot be played.
		/// </summary>
		public bool Play(string animation)
		{
			m_playing = animation;
			m_playFrame = Engine.s_frame;
			return true;
		}

		public void Stop() { m_playFrame = -1; }

		public void Stop(string name)
		{
			if (m_playing == name) m_playFrame = -1;
		}

	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool playOnAwake = true;
		public float pitch = 1f;
		public float volume = 1f;
		public int priority = 128;
		public bool isPlaying { get; private set; }

		/// <summary>
		/// Stays playing until Stop or Pause; Unity stops a non-looping source when its clip ends.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
	}

	/// <summary>An orthographic camera: screen points map to world points around its position.</summary>
	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5f;

		float UnitsPerPixel { get { return 2f * orthographicSize / Screen.height; } }

		/// <summary>
		/// Maps orthographically and ignores rotation even when orthographic is false, unlike a
		/// Unity perspective camera.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 p = transform.position;
			return new Vector3(p.x + (position.x - Screen.width / 2f) * UnitsPerPixel, p.y + (position.y - Screen.height / 2f) * UnitsPerPixel, p.z + position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = transform.position;
			return new Vector3((position.x - p.x) / UnitsPerPixel + Screen.width / 2f, (position.y - p.y) / UnitsPerPixel + Screen.height / 2f, position.z - p.z);
		}

		internal override void CopyTo(Component copy)
		{
			base.CopyTo(copy);
			((Camera)copy).orthographic = orthographic;
			((Camera)copy).orthographicSize = orthographicSize;
		}
	}
}
