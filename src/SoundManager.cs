/*
 * Central audio player for music, sound effects and voices, reached through the static Instance
 * property, which finds a SoundManager in the scene or creates one from a Resources prefab. Awake
 * builds one looping music source and two pools of sixteen sources, routed to the music and effect
 * mixer groups, and loads saved volumes. Every frame Update copies the SoundVolume settings onto
 * all sources, so callers change volume by editing the volume field rather than the sources. The
 * Play methods pick sources from the pools, and the Stop methods clear them.
 */
using UnityEngine;
using UnityEngine.Audio;

public class SoundManager : MonoBehaviour {

	static protected SoundManager instance;
	/// <summary>
	/// Read every frame by Update. Music and effect values are squared when applied, and voice is
	/// applied as is.
	/// </summary>
	public SoundVolume volume = new SoundVolume ();
	private AudioSource BGMsource;
	private AudioSource[] SEsources = new AudioSource[16];
	private AudioSource[] VoiceSources = new AudioSource[16];
	public AudioClip[]  BGM;
	public AudioClip[]  SE;
	public AudioClip[]  Voice;

	[SerializeField]
	public AudioMixer mixer;
	public AudioMixerGroup BGMMixer;
	public AudioMixerGroup SEMixer;

	public AudioMixerSnapshot normalSS;
	public AudioMixerSnapshot muteSS;
	public AudioMixerSnapshot resultSS;
	public AudioMixerSnapshot speedSS;
	AudioMixerSnapshot currentSS;

	public static SoundManager Instance
	{
		get
		{
			// インスタンスがない場合は探す
			if (instance == null)
			{
				// When no instance is cached, the scene is searched first. The prefab is only
				// loaded when the search finds nothing, and if the prefab is missing the property
				// returns null.
				instance = (SoundManager)FindObjectOfType(typeof(SoundManager));

				// シーン上にない場合は作る
				if (instance == null)
				{
					GameObject obj = Resources.Load<GameObject>("SoundManager");
					if (obj != null) {
						GameObject go = Instantiate (obj);
						instance = go.GetComponent<SoundManager> ();
					}
				}
			}

			return instance;
		}
	}

	// Use this for initialization
	void Awake () {
		SoundManager[] managers = FindObjectsOfType<SoundManager> ();

		// If another SoundManager already exists, this object removes itself. Otherwise it is
		// marked to survive scene loads, which keeps the pooled sources and volumes across stages.
		if (managers.Length > 1) {
			Destroy (this.gameObject);
		} else {
			DontDestroyOnLoad (this.gameObject);
		}

		// 各音のためのオーディオソース作って使う場所のアウトプットを設定
		BGMsource = gameObject.AddComponent<AudioSource>();
		BGMsource.loop = true;
		BGMsource.outputAudioMixerGroup = BGMMixer;

		for(int i = 0 ; i < SEsources.Length ; ++ i){
			SEsources [i] = gameObject.AddComponent<AudioSource> ();
			SEsources [i].outputAudioMixerGroup = SEMixer;
		}

		// Voice sources get no mixer group, so they play outside the mixer.
		for(int i = 0 ; i < VoiceSources.Length ; ++ i){
			VoiceSources [i] = gameObject.AddComponent<AudioSource> ();
		}	
		SaveData data = GameParam.GetSaveData();
		// Saved volumes override the defaults only when save data exists. The voice volume is not
		// restored.
		if( data != null ) {
			volume.BGM = data.audioVolume;
			volume.SE = data.seVolume;
		}
	}

	void Update(){
		BGMsource.mute = volume.Mute;
		foreach (AudioSource item in SEsources) {
			item.mute = volume.Mute;
		}
		foreach (AudioSource item in VoiceSources) {
			item.mute = volume.Mute;
		}			


		// Squaring gives a curve that drops faster at low settings: a setting of 0.5 plays at
		// 0.25.
		BGMsource.volume = volume.BGM*volume.BGM;
		foreach (AudioSource item in SEsources) {
			item.volume = volume.SE*volume.SE;
		}
		foreach (AudioSource item in VoiceSources) {
			item.volume = volume.Voice;
		}						
	}

	public void PlayBGM(int index){
		// Index 0xff is handled as a request to stop the music rather than as a clip index.
		if (index == 0xff) {
			StopBGM ();
			return;
		}
		if (0 > index || BGM.Length <= index) {return;}
		// Asking for the clip that is already loaded does nothing, so the track is not restarted
		// from the beginning.
		if (BGMsource.clip == BGM [index])	return;
		BGMsource.Stop ();
		BGMsource.clip = BGM [index];
		BGMsource.Play ();
	}

	public void StopBGM(){
		BGMsource.Stop ();
		BGMsource.clip = null;
	}

	/// <summary>
	/// If at least two pool sources are already playing this clip, the one that has played further
	/// of the first two found is rewound to the start and no new source is used. With one or no
	/// copies playing, the first idle source plays it. If all sixteen are busy, the call is
	/// dropped.
	/// </summary>
	public void PlaySE(int index){
		if (0 > index || SE.Length <= index) {return;}
		AudioSource last = null;
		foreach (AudioSource item in SEsources) {
			if( item.isPlaying && item.clip == SE[index] ){
				if (last == null) {
					last = item;
				} else {
					if( last.timeSamples < item.timeSamples ){
						last = item;
					}
					last.timeSamples = 0;
					return;
				}
				
			}
		}

		foreach (AudioSource item in SEsources) {
			if(!item.isPlaying){
				item.clip = SE[index];
				item.Play ();
				return;
			}
		}
		return;
	}
	/// <summary>
	/// Starts the clip only when no source is already playing it, so calling it every frame keeps a
	/// single copy going without restarting it.
	/// </summary>
	public void PlaySECountinue(int index){
		if (0 > index || SE.Length <= index) {return;}
		bool findFlag = false;
		foreach (AudioSource item in SEsources) {
			if( item.isPlaying && item.clip == SE[index] ){
				findFlag = true;
			}
		}
		if (!findFlag) {
			foreach (AudioSource item in SEsources) {
				if(!item.isPlaying){
					item.clip = SE[index];
					item.Play ();
					return;
				}
			}
		}
		return;
	}
	public void PlaySE(SE se){
		PlaySE ((int)se);
	}
	public void PlaySECountinue(SE se){
		PlaySECountinue ((int)se);
	}
	public void StopSE(){
		foreach (AudioSource item in SEsources) {
			item.Stop ();
			item.clip = null;
		}

	}



	public void PlayVoice(int index){
		if (0 > index || Voice.Length <= index) {return;}
		foreach (AudioSource item in VoiceSources) {
			if( !item.isPlaying ){
				item.clip = Voice[index];
				item.Play ();
				return;
			}
		}
		return;	
	}

	public void StopVoice(){
		foreach (AudioSource item in VoiceSources) {
			item.Stop ();
			item.clip = null;

		}			
	}
}

[System.Serializable]
public class SoundVolume{
	public float BGM = 1f;
	public float Voice = 1f;
	public float SE = 1f;	
	public bool Mute = false;

	public void Init(){
		BGM = 1.0f;
		Voice = 1.0f;
		SE = 1.0f;
		Mute = false;
	}
	/// <summary>
	/// The argument is squared before it is stored, and Update squares music and effect values
	/// again: an input of 0.5 is stored as 0.25 and plays music at 0.0625.
	/// </summary>
	public void setAllVolume(float value){
		value = value * value;
		BGM = value;
		Voice = value;
		SE = value;
	}
}
