using System;

namespace RENRELOR
{
	/// <summary> Marks a field that the editor fills with a map. </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class MapSelectorAttribute : Attribute
	{
	}

	/// <summary> Marks a sound field with the mixer its sound plays on. </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class SoundMixerSelectorAttribute : Attribute
	{
		public SoundMixer Mixer { get; private set; }

		public SoundMixerSelectorAttribute(SoundMixer mixer)
		{
			Mixer = mixer;
		}
	}
}
