// Stand-in for the Unity engine (UnityEngine): built-in components and assets that keep their values; nothing renders, plays or simulates.
using System.Collections.Generic;

namespace UnityEngine
{
	#region Assets

	public sealed class Sprite : Object
	{
	}

	public class Material : Object
	{
	}

	public sealed class AudioClip : Object
	{
	}

	#endregion

	#region Components

	public class Animator : Behaviour
	{
		private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

		public void SetBool(string name, bool value) => parameters[name] = value;

		public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && (bool)v;

		public void SetFloat(string name, float value) => parameters[name] = value;

		public float GetFloat(string name) => parameters.TryGetValue(name, out var v) ? (float)v : 0f;
	}

	/// <summary> Plays nothing: isPlaying is true from Play until Stop. </summary>
	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f, pitch = 1f;

		public bool isPlaying { get; private set; }

		public void Play() => isPlaying = true;

		public void Stop() => isPlaying = false;
	}

	/// <summary> No physics: velocity is a kept value; MovePosition and MoveRotation move the transform at once. </summary>
	public sealed class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }

		public void MovePosition(Vector3 position) => transform.position = position;

		public void MoveRotation(Quaternion rotation) => transform.rotation = rotation;
	}

	public sealed class Camera : Behaviour
	{
	}

	public class Collider : Component
	{
	}

	/// <summary> material is this renderer's own copy of sharedMaterial, made on first access, which it then shares. </summary>
	public class Renderer : Component
	{
		public Material sharedMaterial;
		private Material instance;

		public Material material
		{
			get
			{
				if (instance == null)
				{
					instance = sharedMaterial == null ? new Material() : Object.Instantiate(sharedMaterial);
					instance.name = (sharedMaterial == null ? "Default-Material" : sharedMaterial.name) + " (Instance)";
					sharedMaterial = instance;
				}
				return instance;
			}
		}
	}

	public sealed class ParticleSystem : Component
	{
	}

	public sealed class Canvas : Behaviour
	{
		public static void ForceUpdateCanvases()
		{
			foreach (var go in GameObject.live.ToArray())
				go.GetComponent<UI.Text>()?.Layout();
		}
	}

	public sealed class TextGenerator
	{
		public int characterCountVisible { get; internal set; }
	}

	#endregion
}
