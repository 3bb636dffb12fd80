// Stand-in for the Unity engine (not Unity): sound, animation and drawing as plain data; nothing is heard or drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		internal float[] data;
		internal int channels, frequency;
		public float length { get { return frequency == 0 ? 0 : data.Length / (float)channels / frequency; } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, data = new float[lengthSamples * channels], channels = channels, frequency = frequency };
		}

		public bool SetData(float[] samples, int offsetSamples)
		{
			Array.Copy(samples, 0, data, offsetSamples * channels, Math.Min(samples.Length, data.Length - offsetSamples * channels));
			return true;
		}
	}

	public enum FFTWindow { Rectangular, Triangle, Hamming, Hanning, Blackman, BlackmanHarris }

	/// <summary>Plays by the clock: playing until the clip's length has run, at its pitch.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1f;
		bool playing;
		float playStart;

		float position { get { return (Host.realTime - playStart) * pitch; } }
		public bool isPlaying { get { return playing && clip != null && position < clip.length; } }
		public void Play() { playing = clip != null; playStart = Host.realTime; }
		public void Stop() { playing = false; }
		/// <summary>Nothing is heard, and the source's own clip plays on.</summary>
		public void PlayOneShot(AudioClip oneShot) { }

		/// <summary>The magnitude spectrum of the clip's samples at the playing position, 0 Hz to half the clip's frequency over the buffer.</summary>
		public void GetSpectrumData(float[] samples, int channel, FFTWindow window)
		{
			Array.Clear(samples, 0, samples.Length);
			if (!isPlaying) return;
			int n = samples.Length * 2, start = (int)(position * clip.frequency);
			double[] frame = new double[n];
			double windowSum = 0;
			for (int i = 0; i < n; i++)
			{
				int index = (start + i) * clip.channels + channel;
				double x = 2 * Math.PI * i / (n - 1);
				// Every window other than BlackmanHarris is treated as Rectangular here, whereas
				// Unity applies the window that is asked for.
				double w = window == FFTWindow.BlackmanHarris ? 0.35875 - 0.48829 * Math.Cos(x) + 0.14128 * Math.Cos(2 * x) - 0.01168 * Math.Cos(3 * x) : 1;
				frame[i] = (index < clip.data.Length ? clip.data[index] : 0) * w;
				windowSum += w;
			}
			for (int k = 0; k < samples.Length; k++)
			{
				double re = 0, im = 0;
				for (int i = 0; i < n; i++)
				{
					double a = 2 * Math.PI * k * i / n;
					re += frame[i] * Math.Cos(a);
					im -= frame[i] * Math.Sin(a);
				}
				samples[k] = (float)(Math.Sqrt(re * re + im * im) / windowSum);
			}
		}
	}

	public class AnimationClip : Object
	{
		public float length;
	}

	/// <summary>A clip plays for its length; a clip never added is over at once.</summary>
	public class Animation : Behaviour
	{
		readonly Dictionary<string, float> lengths = new Dictionary<string, float>();
		public AnimationClip clip;
		string playingName;
		float startTime;

		public void AddClip(AnimationClip added, string newName) { lengths[newName] = added.length; }
		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(string animation) { playingName = animation; startTime = Time.time; return lengths.ContainsKey(animation); }
		public void CrossFade(string animation) { Play(animation); }

		public bool IsPlaying(string animation)
		{
			float length;
			return playingName == animation && lengths.TryGetValue(animation, out length) && Time.time - startTime < length;
		}
	}

	public class Animator : Behaviour
	{
		/// <summary>
		/// This stub moves to no state, while Unity's Animator.Play switches the Animator into the
		/// named state.
		/// </summary>
		public void Play(string stateName) { }
	}

	public class Texture2D : Object
	{
		/// <summary>
		/// The width and height are dropped here, while Unity's Texture2D keeps them.
		/// </summary>
		public Texture2D(int width, int height) { }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture2D mainTexture;
	}

	public class Sprite : Object { }

	public class Renderer : Component
	{
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public int sortingOrder;
		Material materialValue;
		public Material material { get { return materialValue ?? (materialValue = new Material()); } set { materialValue = value; } }

		/// <summary>A copied renderer gets its own material, as Renderer.material does.</summary>
		internal override void AfterClone()
		{
			if (materialValue != null) materialValue = new Material { name = materialValue.name, color = materialValue.color, mainTexture = materialValue.mainTexture };
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class TextMesh : Component
	{
		public string text = string.Empty;
	}

	public class LineRenderer : Renderer
	{
		readonly Dictionary<int, Vector3> positions = new Dictionary<int, Vector3>();
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
		public Vector3 GetPosition(int index) { Vector3 p; return positions.TryGetValue(index, out p) ? p : Vector3.zero; }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Once set, isPlaying stays true and nothing clears it, while Unity's ParticleSystem stops
		/// a non-looping system after its duration.
		/// </summary>
		public void Play() { isPlaying = true; }
	}

	/// <summary>Editor drawing: nothing is drawn.</summary>
	public static class Gizmos
	{
		public static Color color;
		public static void DrawSphere(Vector3 center, float radius) { }
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text = string.Empty;
	}
}
