/*
 * Stand-in for Unity's audio mixer (not Unity's code): a mixer with its groups and snapshots;
 * TransitionTo makes a snapshot the mixer's current one.
 */
namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		public AudioMixerSnapshot current { get; internal set; }
	}

	public class AudioMixerGroup : Object
	{
		public AudioMixer audioMixer { get; }
		public AudioMixerGroup(AudioMixer mixer, string name) { audioMixer = mixer; this.name = name; }
	}

	public class AudioMixerSnapshot : Object
	{
		public AudioMixer audioMixer { get; }
		public AudioMixerSnapshot(AudioMixer mixer, string name) { audioMixer = mixer; this.name = name; }
		public void TransitionTo(float timeToReach) => audioMixer.current = this;
	}
}
