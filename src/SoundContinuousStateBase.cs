/*
 * Plays a clip picked at random from a subclass's clip ids, attaches the audio source to a parent
 * object and fades it in or out. Play switches the state and runs the Fade coroutine on the
 * parent, stopping any earlier fade first so only one fade drives the volume at a time. Fade-out
 * stops the source once the volume reaches zero.
 */
using System.Collections;

using UnityEngine;

namespace RENRELOR {
	public abstract class SoundContinuousStateBase {
		[SerializeField] protected string name = string.Empty;
		[SerializeField] float fadeIn = 0.5f;
		[SerializeField] float fadeOut = 0.5f;
		[SerializeField] float minimumTime;
		[SerializeField] AudioSource source;
		[SerializeField] Clamper pitchConstraints = new Clamper(-3f, 0f, 3f);

		float volume;
		float pitch;
		bool played;
		Coroutine fadeRoutine;

		public bool Played {
			get { return played; }
		}

		protected abstract int[] Clips { get; }

		public virtual void Play(bool play, MonoBehaviour parent, bool loop) {
			// Repeated calls with the same state do nothing, so a sound already playing is not
			// restarted and a finished fade-out is not run again.
			if (played == play) {
				return;
			}

			played = play;

			if (play) {
				// A looping sound hands back its current source for reuse, while a one-shot sound
				// passes null and gets a new source.
				source = StaticType.Sounds.Instance<ISounds>().Play(Clips.GetRandom(), parent.transform.position, !loop ? null : source, loop);
				if(source == null) {
					return;
				}

				source.loop = loop;
				source.transform.SetParent(parent.transform);
				source.transform.localPosition = Vector3.zero;
			}

			// Without this stop, an earlier fade-in would keep raising the volume while a new
			// fade-out lowers it.
			if (fadeRoutine != null) {
				parent.StopCoroutine(fadeRoutine);
			}
			if (source)
				fadeRoutine = parent.StartCoroutine(Fade(!play ? fadeOut : fadeIn, play, source));
		}

		IEnumerator Fade(float time, bool play, AudioSource source) {
			// Fade-in rises from silence over its whole time, its first step setting the volume
			// near silence; fade-out falls from the current volume over that share of its time.
			source.volume = Mathf.Clamp01(!play ? source.volume : 1f);
			// Example: a fadeOut of 0.5 at volume 0.6 gives 0.3 seconds, during which val falls
			// from about 0.6 to 0.
			float startTime = time;
			time *= source.volume;

			while (time > 0f) {
				time -= Time.deltaTime;
				if (time < 0f) {
					time = 0f;
				}

				float val = Mathf.Clamp01(!play ? time / startTime : 1f - time / startTime);
				SetVolume(source, val);
				yield return null;
			}
			SetVolume(source, !play ? 0f : 1f);

			if (!play) {
				source.Stop();
			}
		}

		public void SetPitch(AudioSource source, float pitch) {
			source.pitch = pitch;
		}

		void SetVolume(AudioSource source, float volume) {
			source.volume = Mathf.Clamp01(volume);
		}
	}
}
