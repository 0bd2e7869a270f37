/*
 * Plays background music, one-shot sound effects and looping sounds from one persistent object,
 * with on/off and volume settings stored in PlayerPrefs. Clips arrive as parallel id/clip arrays,
 * either streamed from StreamingAssets by initAudioManagers using AudioMapper paths or supplied by
 * serialization or the set methods. loadDataFromClips then turns them into lookup tables, and play
 * calls need those tables. Each source's volume is the user volume times an internal fade
 * multiplier, which Update steps each frame on unscaled real time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class AudioManager : MonoSingleton<AudioManager> {

	/// <summary>
	/// The three id/clip array pairs are parallel: the id at index i names the clip at index i.
	/// loadDataFromClips pairs them into tables and then sets every array to null.
	/// </summary>
	[HideInInspector]
	public Audio[] m_sIds;		            // audio ids
	[HideInInspector]
	public AudioClip[] m_sClips;	            // audio clips
	[HideInInspector]
	public Music[] m_mIds;		            // music ids
	[HideInInspector]
	public AudioClip[] m_mClips;	            // music clips
	[HideInInspector]
	public LoopAudio[] m_lIds;		        // for loop, prepare separately
	[HideInInspector]
	public AudioClip[] m_lClips;	            // same as above

	private const string PREFS_MUSIC_NAME = "MusicSet";
	private const string PREFS_SOUND_NAME = "SoundSet";
	private const string PREFS_MUSIC_VOLUME = "MusicVolume";
	private const string PREFS_SOUND_VOLUME = "SoundVolume";

    /// <summary>
    /// Only one load callback is held, so a second startLoadData call before loading finishes
    /// replaces the first.
    /// </summary>
    private System.Action m_dataLoadedEvent;
    /// <summary>
    /// m_isMappingDone means the id/clip arrays are filled, m_isAudioManagerReady means the lookup
    /// tables are built, and m_isPendingLoadAudio records a startLoadData call made before the
    /// arrays were ready.
    /// </summary>
    private bool m_isAudioManagerReady;
    private bool m_isMappingDone;
    private bool m_isPendingLoadAudio;

	/// <summary>
	/// Current BGM fade: Update interpolates m_bgmVolumeInternal from m_startVolume to m_endVolume
	/// between the two realtimeSinceStartup stamps.
	/// </summary>
	protected float m_startTimeStamp;
	protected float m_endTimeStamp;
	protected float m_startVolume;
	protected float m_endVolume;

	protected bool  m_isBGMAnimating;
	protected float m_timeAnimate;

    /// <summary>
    /// Same fade state for sound effects, read by Update while m_isSFXAnimating is set.
    /// </summary>
    protected float m_animateSfxStartTimeStamp;
    protected float m_animateSfxEndTimeStamp;
    protected float m_animateSfxStartVolume;
    protected float m_animateSfxEndVolume;
    protected bool m_isSFXAnimating;
	
	protected Dictionary<Audio, AudioClip> m_soundClipList;		// these are loaded by file
    protected Dictionary<Music, AudioClip> m_bgmClipList;			// same, but music type
    /// <summary>
    /// One looping AudioSource per loop id, each added as a component on m_loopSound.
    /// </summary>
    protected Dictionary<LoopAudio, AudioSource> m_loopSoundSourceList;
	/// <summary>
	/// Ids that should be looping. They stay listed while sound effects are off so that
	/// ResumeAllLoopSound can restart them.
	/// </summary>
	protected List<LoopAudio> m_loopList;							// to handle plying when loop types are added to this list
    /// <summary>
    /// Ids played within the last m_nextSoundEffectDelay seconds; PlaySoundEffect skips any id
    /// found here.
    /// </summary>
    protected Dictionary<Audio, AudioClip> m_playingSoundClipList;

	public bool m_bgmOnOff{ get; private set; }
	public bool m_sfxOnOff{ get; private set; }
	public float m_bgmVolume{ get; private set; }
	public float m_sfxVolume{ get; private set; }
	
	/// <summary>
	/// Fade multipliers, which are not saved. A source's volume is the saved user volume times
	/// this, e.g. 0.5 × 0.4 = 0.2.
	/// </summary>
	protected float m_bgmVolumeInternal = 1;
    protected float m_sfxVolumeInternal = 1;

	/// <summary>
	/// Dedicated sources are created on demand, one per sound id, added to m_soundEffect's
	/// GameObject and reused. UpdateAudioSourceVolume does not touch them.
	/// </summary>
	protected Dictionary<Audio, AudioSource> m_independentAudioSourceList = new Dictionary<Audio, AudioSource>();

	public AudioSource m_bgm;
	public AudioSource m_soundEffect;
	public GameObject m_loopSound;
	public float m_nextSoundEffectDelay = 0.01f;
	public bool m_isStreamingAssets;	// load clips from the StreamingAssets folder

    public bool IsAudioManagerReady
    {
        get { return m_isAudioManagerReady; }
    }

    /// <summary>
    /// Called by MonoSingleton when the instance is first found or awakened, and missing prefs
    /// default to on and full volume. In streaming mode the arrays are not ready until
    /// initAudioManagers ends, so m_isMappingDone stays false until then. Otherwise the serialized
    /// arrays are taken as already filled.
    /// </summary>
    protected override void init()
    {
        DontDestroyOnLoad(this.gameObject);
        m_isAudioManagerReady = false;

        // initialize loop audio list
        m_loopList = new List<LoopAudio>();

        m_dataLoadedEvent = null;
        m_playingSoundClipList = new Dictionary<Audio, AudioClip>();

        m_bgmOnOff = (PlayerPrefs.GetInt(PREFS_MUSIC_NAME, 1) == 1) ? true : false;
        m_sfxOnOff = (PlayerPrefs.GetInt(PREFS_SOUND_NAME, 1) == 1) ? true : false;
        m_bgmVolume = PlayerPrefs.GetFloat(PREFS_MUSIC_VOLUME, 1);
        m_sfxVolume = PlayerPrefs.GetFloat(PREFS_SOUND_VOLUME, 1);

        if (m_isStreamingAssets)
        {
            Debug.Log("Streaming audio assets...");
            m_isMappingDone = false;
            StartCoroutine(initAudioManagers());
        }
        else
        {
            m_isMappingDone = true;
        }
    }

    IEnumerator initAudioManagers()
    {
        m_sIds = new Audio[AudioMapper.Instance.m_audioIds.Length];
        m_sClips = new AudioClip[AudioMapper.Instance.m_audioIds.Length];
        for (int i = 0; i < m_sIds.Length; i++)
        {
            string filePath = AudioMapper.Instance.GetAudioClipPath(i);
            WWW www = new WWW("file://" + filePath);
            yield return www;

            m_sIds[i] = AudioMapper.Instance.m_audioIds[i];
            m_sClips[i] = www.GetAudioClip(false);
        }

        m_mIds = new Music[AudioMapper.Instance.m_musicIds.Length];
        m_mClips = new AudioClip[AudioMapper.Instance.m_musicIds.Length];
        for (int i = 0; i < m_mIds.Length; i++)
        {
            string filePath = AudioMapper.Instance.GetMusicClipPath(i);
            WWW www = new WWW("file://" + filePath);
            yield return www;

            m_mIds[i] = AudioMapper.Instance.m_musicIds[i];
            m_mClips[i] = www.GetAudioClip(false);
        }

        m_lIds = new LoopAudio[AudioMapper.Instance.m_loopAudioIds.Length];
        m_lClips = new AudioClip[AudioMapper.Instance.m_loopAudioIds.Length];
        for (int i = 0; i < m_lIds.Length; i++)
        {
            string filePath = AudioMapper.Instance.GetLoopAudioClipPath(i);
            WWW www = new WWW("file://" + filePath);
            yield return www;

            m_lIds[i] = AudioMapper.Instance.m_loopAudioIds[i];
            m_lClips[i] = www.GetAudioClip(false);
        }
       

        m_isMappingDone = true;
        Debug.Log("Audio streaming done");

        if (m_isPendingLoadAudio)
        {
                m_isPendingLoadAudio = false;
                StartCoroutine(loadDataFromClips());
        }
    }
	
	/* for input signal to change parameter via menu*/
	public void ToggleBGM()
	{
		// The order around the flag matters because StopBGM and PlayBGM return at once while
		// m_bgmOnOff is false. So the fade-out runs before the flag is cleared, and the fade-in
		// runs after it is set.
		if (m_bgmOnOff)	// turn off
		{
			StopBGM(true, 0.6f);
			m_bgmOnOff = false;
		}
		else // turn on
		{
			m_bgmOnOff = true;
			PlayBGM(true, 0.6f);
		}
		SaveSetting();
	}
	
	/// <summary>
	/// While music is on and playing, the target is reached by a fade of _time seconds. Otherwise,
	/// if a clip is assigned, the multiplier is set at once so a later play starts at that level.
	/// </summary>
	public void TuneDownBgm(float _volume, float _time = 0.5f, bool _isAnimate = true)
	{
		if (!_isAnimate)
		{
			SetBGMVolumeInternal(_volume);
		}
		
		if(m_bgmOnOff == true && m_bgm.isPlaying)
		{
			changeBGMVolume(_time, _volume);
		}
		else 
		{
			if (m_bgm.clip != null)
				SetBGMVolumeInternal(_volume);
		}
	}
	
	public void TuneUpBgm(float _volume = 1, float _time = 0.5f, bool _isAnimate = true)
	{
		if (!_isAnimate)
		{
			SetBGMVolumeInternal(_volume);
		}
		
		if(m_bgmOnOff == true && m_bgm.isPlaying)
		{
			changeBGMVolume(_time, _volume);
		}
		else 
		{
			if (m_bgm.clip != null)
				SetBGMVolumeInternal(_volume);
		}
	}

	/// <summary>
	/// With _isAnimate false the multiplier jumps straight to _volume; otherwise Update fades it
	/// there over _time seconds.
	/// </summary>
	public void TuneSFX(float _volume, float _time = 0.5f, bool _isAnimate = true)
	{
		if (!_isAnimate)
		{
			SetSFXVolumeInternal(_volume);
		}
		else
		{
			changeSFXVolume(_time, _volume);
		}
	}

	/// <summary>
	/// Same ordering as ToggleBGM: TemporaryStopAllLoopSound and ResumeAllLoopSound return early
	/// while m_sfxOnOff is false. So stopping happens before the flag is cleared and resuming after
	/// it is set.
	/// </summary>
	public void ToggleSFX()
	{
		if (m_sfxOnOff)	// turn off
		{
			TemporaryStopAllLoopSound();
			m_sfxOnOff = false;
		}
		else // turn on
		{
			m_sfxOnOff = true;
			ResumeAllLoopSound();
		}
		SaveSetting();
	}

	/// <summary>
	/// Writes all four settings. SetBGMVolume and SetSFXVolume do not save, so callers persist
	/// their changes through here.
	/// </summary>
	public void SaveSetting()
	{
		PlayerPrefs.SetInt(PREFS_MUSIC_NAME, (m_bgmOnOff)?1:0);
		PlayerPrefs.SetInt(PREFS_SOUND_NAME, (m_sfxOnOff)?1:0);
		PlayerPrefs.SetFloat(PREFS_MUSIC_VOLUME, m_bgmVolume);
		PlayerPrefs.SetFloat(PREFS_SOUND_VOLUME, m_sfxVolume);
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// An id already in m_playingSoundClipList is ignored, so the same sound cannot start twice
	/// within m_nextSoundEffectDelay seconds (0.01 by default); the coroutine removes it
	/// afterwards. An id missing from m_soundClipList throws KeyNotFoundException, which is caught
	/// and logged.
	/// </summary>
	public void PlaySoundEffect(Audio _soundId, bool useDedicatedAudioSource = false, float dedicatedAudioSourceVolume = 1f)
	{
		try
		{
			if (m_sfxOnOff && 
                !m_playingSoundClipList.ContainsKey(_soundId))
			{
				if (!useDedicatedAudioSource)
				{
					m_soundEffect.PlayOneShot(m_soundClipList[_soundId]);
                    m_playingSoundClipList.Add(_soundId, m_soundClipList[_soundId]);
                    StartCoroutine(removeAudioFromPlayingList(_soundId, m_nextSoundEffectDelay));
				}
				else
				{
					// A dedicated source takes its volume from dedicatedAudioSourceVolume rather
					// than the SFX settings. Replaying restarts that source instead of layering
					// the sound as PlayOneShot does.
					AudioSource dedicatedAudioSource;
					if (!m_independentAudioSourceList.ContainsKey(_soundId))
					{
						dedicatedAudioSource = m_soundEffect.gameObject.AddComponent<AudioSource>();
						dedicatedAudioSource.clip = m_soundClipList[_soundId];
						dedicatedAudioSource.playOnAwake = false;

						m_independentAudioSourceList.Add(_soundId, dedicatedAudioSource);
					}
					else
						dedicatedAudioSource = m_independentAudioSourceList[_soundId];

					dedicatedAudioSource.volume = dedicatedAudioSourceVolume;
					dedicatedAudioSource.Play();

                    m_playingSoundClipList.Add(_soundId, m_soundClipList[_soundId]);
                    StartCoroutine(removeAudioFromPlayingList(_soundId, m_nextSoundEffectDelay));
				}
			}
		}
		catch (System.Exception ex)
		{
			Debug.Log(ex.Message);
			Debug.LogWarning("Audio Id Not Found!: " + _soundId);
		}
	}

	/// <summary>
	/// Starts silent and fades to the current SFX level over _fadeTime. Nothing happens for an id
	/// already in m_loopList or while sound effects are off; an unknown id throws inside the try
	/// and is logged.
	/// </summary>
	public void PlayLoopSound(LoopAudio _loopAudioId, float _fadeTime = 0f)
	{
		try
		{
			if (m_sfxOnOff && !m_loopList.Contains(_loopAudioId))	// only turn on/ off  with sfx, including loop sound
			{
				AudioSource audioSource = m_loopSoundSourceList[_loopAudioId];
				audioSource.volume = 0;
				audioSource.Play();
				// Cancels any tween still on this source, including a StopLoopSound fade-out whose
				// completion would otherwise stop the sound just restarted.
				audioSource.DOKill();
				audioSource.DOFade(m_sfxVolume * m_sfxVolumeInternal, _fadeTime);
				m_loopList.Add(_loopAudioId);
			}
		}
		catch
		{
			Debug.LogWarning("LoopAudio Id Not Found!: " + _loopAudioId);
		}
	}
	
	public void StopLoopSound(LoopAudio _loopAudioId, float _fadeTime = 0f)
	{
		if (m_loopList.Contains(_loopAudioId))
		{
			AudioSource audioSource = m_loopSoundSourceList[_loopAudioId];
			// Jumps any running fade-in to its end before the fade-out begins. Volume is restored
			// after stopping so the source matches the SFX level again. The id leaves the list at
			// once, so PlayLoopSound may restart it during the fade.
			audioSource.DOComplete();
			audioSource.DOFade(0, _fadeTime).OnComplete(() => { 
				audioSource.Stop();
				audioSource.volume = m_sfxVolume * m_sfxVolumeInternal;
			});
			m_loopList.Remove(_loopAudioId);
		}
	}

	public void ModifyLoopSoundPitch(LoopAudio _loopAudioId, float _percentage)
	{
		if (m_sfxOnOff && m_loopList.Contains(_loopAudioId))
		{
			AudioSource audioSource = m_loopSoundSourceList[_loopAudioId];
			audioSource.pitch = _percentage;
		}
	}

	/// <summary>
	/// With sound effects off, TemporaryStopAllLoopSound has already stopped the sources, so the
	/// list is only emptied.
	/// </summary>
	public void StopAllLoopSound()
	{
		if (!m_sfxOnOff)
			m_loopList.Clear();	// their sources were stopped when sound effects went off

		while(m_loopList.Count > 0)
		{
			m_loopSoundSourceList[m_loopList[0]].Stop();
			m_loopList.RemoveAt(0);
		}
	}

	/// <summary>
	/// Stops the sources but keeps their ids in m_loopList for ResumeAllLoopSound.
	/// </summary>
	public void TemporaryStopAllLoopSound()
	{
		if (!m_sfxOnOff)
			return;
		
		for(int i = 0; i < m_loopList.Count; i++)
		{
			m_loopSoundSourceList[m_loopList[i]].Stop();
		}
	}

	public void ResumeAllLoopSound()
	{
		if (!m_sfxOnOff)
			return;
		
		for(int i = 0; i < m_loopList.Count; i++)
		{
			if(!m_loopSoundSourceList[m_loopList[i]].isPlaying)
				m_loopSoundSourceList[m_loopList[i]].Play();
		}
	}

	/// <summary>
	/// Play restarts the assigned clip from its start. With _animate the multiplier goes from 0 to
	/// 1 over _inTime seconds.
	/// </summary>
	public void PlayBGM(bool _animate = true, float _inTime = 0.6f)
	{
		if (!m_bgmOnOff)	// only turn on/ off  with bgm
			return;
			
		m_bgm.Play();
		
		if (_animate)
		{
			SetBGMVolumeInternal(0);
			changeBGMVolume(_inTime, 1);
		}
		else
		{
			SetBGMVolumeInternal(1);
		}
	}

	/// <summary>
	/// An animated stop only fades the multiplier to 0 and leaves the source playing silently. The
	/// source stops right away when not animating, not playing, or already at 0.
	/// </summary>
	public void StopBGM(bool _animate = true, float _outTime = 0.6f)
	{
		if (!m_bgmOnOff)	// only turn on/ off with bgm
			return;
		
		if (_animate)
		{
			if (m_bgm.isPlaying
                && m_bgmVolumeInternal > 0)
			{
				changeBGMVolume(_outTime, 0);
			}
			else
			{
				m_bgm.Stop();
			}
		}
		else
		{
			m_bgm.Stop();
		}
	}

	/// <summary>
	/// While music is off only the clip is assigned, so a later PlayBGM plays it. Passing the clip
	/// already assigned does nothing, and an unknown id throws KeyNotFoundException.
	/// </summary>
	public void ChangeBGMDirectly(Music _newMusic, bool _resetVolume = true)
	{
		if (!m_bgmOnOff)
		{
			// Still set the clip but do not play it yet
			m_bgm.clip = m_bgmClipList[_newMusic];
			
			return; 
		}
		
		if(m_bgm.clip == m_bgmClipList[_newMusic])
			return;
		
		m_bgm.clip = m_bgmClipList[_newMusic];
		
		if (_resetVolume)
		{
			SetBGMVolumeInternal(1);
		}
		
		m_bgm.Play();
	}

	/// <summary>
	/// Same rules as ChangeBGMDirectly, but the switch is a fade-out and fade-in run by
	/// internalChangeBGM.
	/// </summary>
	public void ChangeBGM(Music _newMusic, float _inTime = 0.6f, float _outTime = 0.6f, bool _resetVolume = true)
	{
		if (!m_bgmOnOff)
		{
			// still set the clip but do not play it yet
			m_bgm.clip = m_bgmClipList[_newMusic];

			return; 
		}
		
		if(m_bgm.clip == m_bgmClipList[_newMusic])
			return;
		
		StartCoroutine(internalChangeBGM(_newMusic, _inTime, _outTime, _resetVolume));
	}

	/// <summary>
	/// currentVolume keeps the pre-switch multiplier for the case where _resetVolume is false, and
	/// a stopped source is started silently so the fade-out has something to act on. Waiting 0.81 ×
	/// _outTime cuts the fade short: with _outTime 0.6 the wait is 0.486 s, by which point a fade
	/// from 1 has reached 0.19. The new clip then starts at 0 and fades in over _inTime.
	/// </summary>
	IEnumerator internalChangeBGM(Music _newMusic, float _inTime, float _outTime, bool _resetVolume = true)
	{
		float currentVolume = m_bgmVolumeInternal;

		if (!m_bgm.isPlaying)
		{
			SetBGMVolumeInternal(0);
			m_bgm.Play();
		}

		changeBGMVolume(_outTime, 0);
		
		if(_outTime > 0 ){
			yield return new WaitForSeconds (0.81f * _outTime);
		}
		
		m_bgm.clip = m_bgmClipList[_newMusic];
		
		m_bgm.Play ();
		
		SetBGMVolumeInternal (0);
		
		if (_resetVolume)
		{
			changeBGMVolume(_inTime, 1);
		}
		else
		{
			changeBGMVolume(_inTime, currentVolume);
		}
	}
	
	/// <summary>
	/// Starts from the current multiplier, so a new fade replaces one in progress without a jump;
	/// the state is shared, so only one BGM fade exists at a time. Example: 1 to 0 over 0.6 s gives
	/// 0.5 after 0.3 s.
	/// </summary>
	private void changeBGMVolume(float _time, float _volume)
	{
		if (m_bgm != null)
		{
			m_isBGMAnimating = true;
			m_startVolume = m_bgmVolumeInternal;
			m_endVolume = _volume;
			m_startTimeStamp = Time.realtimeSinceStartup;
			m_endTimeStamp = m_startTimeStamp + _time;
		}
	}

    private void changeSFXVolume(float _time, float _volume)
    {
        m_isSFXAnimating = true;
        m_animateSfxStartVolume = m_sfxVolumeInternal;
        m_animateSfxEndVolume = _volume;
        m_animateSfxStartTimeStamp = Time.realtimeSinceStartup;
        m_animateSfxEndTimeStamp = m_animateSfxStartTimeStamp + _time;
    }
	
	/// <summary>
	/// Uses realtimeSinceStartup, so fades keep the same speed whatever Time.timeScale is.
	/// Mathf.Lerp clamps its fraction to 0..1, so the frame that passes the end stamp sets exactly
	/// the target before the flag clears.
	/// </summary>
	void Update()
	{
		// Animate fade in out background music
		if (m_isBGMAnimating)
		{
			SetBGMVolumeInternal(Mathf.Lerp(m_startVolume, m_endVolume, (Time.realtimeSinceStartup - m_startTimeStamp) / (m_endTimeStamp - m_startTimeStamp)));

			if (Time.realtimeSinceStartup >= m_endTimeStamp)
			{
				m_isBGMAnimating = false;
			}
		}

        // Animate fade in out sfx
        if (m_isSFXAnimating)
        {
            SetSFXVolumeInternal(Mathf.Lerp(m_animateSfxStartVolume, m_animateSfxEndVolume, (Time.realtimeSinceStartup - m_animateSfxStartTimeStamp) / (m_animateSfxEndTimeStamp - m_animateSfxStartTimeStamp)));

            if (Time.realtimeSinceStartup >= m_animateSfxEndTimeStamp)
            {
                m_isSFXAnimating = false;
            }
        }
	}

	/// <summary>
	/// Clamped to 0..1 and applied at once, but not saved until SaveSetting.
	/// </summary>
	public void SetBGMVolume(float _volume)
	{
		m_bgmVolume = Mathf.Clamp01(_volume);
		UpdateAudioSourceVolume();
	}

	public void SetSFXVolume(float _volume)
	{
		m_sfxVolume = Mathf.Clamp01(_volume);
		UpdateAudioSourceVolume();
	}

	protected void SetBGMVolumeInternal(float _volume)
	{
        m_bgmVolumeInternal = _volume;
        UpdateAudioSourceVolume();
	}
    
	protected void SetSFXVolumeInternal(float _volume)
	{
        m_sfxVolumeInternal = _volume;
        UpdateAudioSourceVolume();
	}

    /// <summary>
    /// Applies user volume × fade multiplier to the music source, the one-shot source and each loop
    /// source. It relies on loadDataFromClips having built m_loopSoundSourceList.
    /// </summary>
    private void UpdateAudioSourceVolume()
    {
        m_bgm.volume = m_bgmVolume * m_bgmVolumeInternal;
        m_soundEffect.volume = m_sfxVolume * m_sfxVolumeInternal;

        foreach (KeyValuePair<LoopAudio, AudioSource> entry in m_loopSoundSourceList)
        {
            entry.Value.volume = m_sfxVolume * m_sfxVolumeInternal;
        }
    }

    /// <summary>
    /// Ends the throttle window for one id; the ContainsKey check keeps a repeated removal
    /// harmless.
    /// </summary>
    IEnumerator removeAudioFromPlayingList(Audio _soundId, float _delay)
    {
        if (_delay > 0)
        {
            yield return new WaitForSeconds(_delay);
        }

        if (m_playingSoundClipList.ContainsKey(_soundId))
        {
            m_playingSoundClipList.Remove(_soundId);
        }
    }

    /////////////////////////////// THOSE UNDER THIS PART ARE LOGIC TO GET THE AUDIO CLIP FROM FILE /////////////////////////////// 

    public void startLoadData(System.Action _event)
    {
        // There are three cases. If loading is done, the callback runs now. If the arrays are
        // filled, the tables are built now and the callback runs at the end. If the arrays are
        // still streaming, the request is flagged and initAudioManagers starts the build when it
        // finishes.
        m_dataLoadedEvent = _event;

        if (m_isAudioManagerReady)
        {
            m_dataLoadedEvent();
            m_dataLoadedEvent = null;
        }
        else
        {
            if (!m_isAudioManagerReady && m_isMappingDone)
            {
                StartCoroutine(loadDataFromClips());
            }
            else
            {
                m_isPendingLoadAudio = true;
            }
        }
    }

    /// <summary>
    /// Everything before the final yield runs inside the StartCoroutine call. A duplicate id throws
    /// from Dictionary.Add. The arrays are set to null afterwards, so the tables can be built only
    /// once.
    /// </summary>
    IEnumerator loadDataFromClips()
    {
        m_bgmClipList = new Dictionary<Music, AudioClip>();
        m_soundClipList = new Dictionary<Audio, AudioClip>();
        m_loopSoundSourceList = new Dictionary<LoopAudio, AudioSource>();

        for (int i = 0; i < m_mIds.Length; i++)
        {
            m_bgmClipList.Add(m_mIds[i], m_mClips[i]);
        }

        for (int i = 0; i < m_sIds.Length; i++)
        {
            m_soundClipList.Add(m_sIds[i], m_sClips[i]);
        }

        for (int i = 0; i < m_lIds.Length; i++)
        {
            AudioSource audioSource = m_loopSound.AddComponent<AudioSource>();
            audioSource.clip = m_lClips[i];
            audioSource.playOnAwake = false;
            audioSource.loop = true;

            m_loopSoundSourceList.Add(m_lIds[i], audioSource);
        }

        // free up resource
        m_mIds = null;
        m_mClips = null;
        m_sIds = null;
        m_sClips = null;
        m_lIds = null;
        m_lClips = null;

        UpdateAudioSourceVolume();

        m_isAudioManagerReady = true;

        if (m_dataLoadedEvent != null)
        {
            m_dataLoadedEvent();
            m_dataLoadedEvent = null;
        }

        yield return null;
    }

	/// <summary>
	/// These setters only replace the arrays, so they matter only when called before
	/// loadDataFromClips runs.
	/// </summary>
	public void setMusic(Music[] _ids, AudioClip[] _clips)
	{
		m_mIds = _ids;
		m_mClips = _clips;
	}
	
	public void setSound(Audio[] _ids, AudioClip[] _clips)
	{
		m_sIds = _ids;
		m_sClips = _clips;
	}
	
	public void setLoopSound(LoopAudio[] _ids, AudioClip[] _clips)
	{
		m_lIds = _ids;
		m_lClips = _clips;
	}

	/// <summary>
	/// Returns null for an unknown id.
	/// </summary>
	public AudioClip GetBGMClip(Music _musicId)
	{
		if (m_bgmClipList.ContainsKey(_musicId))
		{
			return m_bgmClipList[_musicId];
		}
		return null;
	}
	
	public AudioClip GetSoundEffectClip(Audio _soundId)
	{
		if(m_soundClipList.ContainsKey(_soundId))
		{
			return m_soundClipList[_soundId];
		}
		return null;
	}
	
	public AudioClip GetLoopSoundClip(LoopAudio _loopAudioId)
	{
		if(m_loopSoundSourceList.ContainsKey(_loopAudioId))
		{
			return m_loopSoundSourceList[_loopAudioId].clip;
		}
		return null;
	}
	
	public AudioSource GetLoopSoundSource(LoopAudio _loopAudioId)
	{
		if(m_loopSoundSourceList.ContainsKey(_loopAudioId))
		{
			return m_loopSoundSourceList[_loopAudioId];
		}
		return null;
	}
}
