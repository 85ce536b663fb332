using UnityEngine;

namespace RENRELOR
{
	/// <summary>
	/// The sound service: plays a clip by its id (Resources "Sounds/&lt;id&gt;") at a position.
	/// </summary>
	public class Sounds : StaticService, ISounds
	{
		public override StaticType StaticType
		{
			get { return StaticType.Sounds; }
		}

		/// <summary>
		/// Plays the clip on the given source, or on a new one when none is given, and returns it.
		/// </summary>
		public AudioSource Play(int clip, Vector3 position, AudioSource source, bool loop)
		{
			if (source == null)
			{
				source = new GameObject("Sound").AddComponent<AudioSource>();
			}
			source.clip = Resources.Load<AudioClip>("Sounds/" + clip);
			source.loop = loop;
			source.transform.position = position;
			source.Play();
			return source;
		}
	}
}
