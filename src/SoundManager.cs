/*
 * Static audio helper for background music and sound effects. Init reads the mute and volume
 * preferences, computes volumes and puts an AudioListener plus two AudioSources on the main
 * camera. One source is for looping background music and the other for effects. AttachBGSource
 * moves both sources onto another object. Clips are loaded asynchronously by name through
 * ioo.resourceManager and played from the load callbacks. Init must run first, since the playback
 * paths use both sources directly and the volume factors are 0 until then.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static float MUSIC_VOLUME_FACTOR;//音乐音量系数
    public static float SOUND_VOLUME_FACTOR;//音效音量系数

    public static float HALL_BG_VOLUME;//静态BG_VILUME
    public static float LIVE2D_VOLUME; //静态LIVE2D音量
    public static float BATTLE_BG_VOLUME;//静态BG_VILUME
    public static float SOUND_VOLUME;
    public static float MIN_SOUND_DISTANCE;
    public static float MAX_SOUND_DISTANCE;
    private static CommandChannel _channel;

    private static AudioSource _bgAudioSource;
    private static AudioSource _elseAudio;
    
    private static bool boosSoundPlay = false;
    
    /// <summary>
    /// Created once by the static initializer; positioned effect objects from doPlaySound are
    /// parented under it.
    /// </summary>
    private static GameObject _SoundContainer = new GameObject("SoundContainer");
    public static void ApplyVolumeSetting()
	{
       
        // Base volumes are reset before scaling, so calling this again does not compound the
        // factors: a MusicVolume of 0.5 gives hall music 0.35 and battle music 0.15.
        HALL_BG_VOLUME = 0.7f;
        LIVE2D_VOLUME = 1f;
        BATTLE_BG_VOLUME = 0.3f;
        SOUND_VOLUME = 0.7f;
        MIN_SOUND_DISTANCE = 0;
        MAX_SOUND_DISTANCE = 10;
        HALL_BG_VOLUME *= MUSIC_VOLUME_FACTOR;
		LIVE2D_VOLUME *= SOUND_VOLUME_FACTOR;
		BATTLE_BG_VOLUME *= MUSIC_VOLUME_FACTOR;
		SOUND_VOLUME *= SOUND_VOLUME_FACTOR;

        // The background source gets the hall volume here; AttachBGSource and PlayBgMusic set the
        // battle volume instead.
        if (_bgAudioSource != null)
		    _bgAudioSource.volume = HALL_BG_VOLUME;
        if (_elseAudio != null)
		    _elseAudio.volume = SOUND_VOLUME;
    }

    public static void  Init(CommandChannel channel)
    {
        // A nonzero Silent preference zeroes both factors whatever volumes are stored.
        if (PlayerPrefs.GetInt("Silent", 0) != 0)
		{
			MUSIC_VOLUME_FACTOR = 0;
			SOUND_VOLUME_FACTOR = 0;
		}
		else
		{
			MUSIC_VOLUME_FACTOR = PlayerPrefs.GetFloat("MusicVolume", 1.0f);
			SOUND_VOLUME_FACTOR = PlayerPrefs.GetFloat("SoundVolume", 1.0f);
		}

		ApplyVolumeSetting();
        _channel = channel;
        if( Camera.main.gameObject.GetComponent<AudioListener>() == null )
             Camera.main.gameObject.AddComponent<AudioListener>();
        if(null == _bgAudioSource)
             _bgAudioSource = Camera.main.gameObject.AddComponent<AudioSource>();
        if (null == _elseAudio)
            _elseAudio = Camera.main.gameObject.AddComponent<AudioSource>();
    }

    public static void AttachBGSource(GameObject go)
    {
        // Each source is replaced by a new component on go that keeps the old clip, loop flag and
        // pan. The old component is destroyed, and the new one starts playing from the beginning.
        AudioSource oldSource = _bgAudioSource;
        _bgAudioSource = go.AddComponent<AudioSource>();
        if (oldSource != null)
        {
            _bgAudioSource.clip = oldSource.clip;
            _bgAudioSource.loop = oldSource.loop;
            _bgAudioSource.pan = oldSource.pan;
            GameObject.Destroy(oldSource);
        }
        _bgAudioSource.volume = BATTLE_BG_VOLUME;
        _bgAudioSource.Play();

        oldSource = _elseAudio;
        _elseAudio = go.AddComponent<AudioSource>();
        if (oldSource != null)
        {
            _elseAudio.clip = oldSource.clip;
            _elseAudio.loop = oldSource.loop;
            _elseAudio.pan = oldSource.pan;
            GameObject.Destroy(oldSource);
        }
        _elseAudio.volume = SOUND_VOLUME;
        _elseAudio.Play();
    }
    public static void PlayBgMusic(string musicName, float volume = 0.7f)
    {
        
            _bgAudioSource.volume = BATTLE_BG_VOLUME;
        

        // The volume is set before loading; the clip is assigned and played only when LoadEndBack
        // fires with the loaded name.
        ioo.resourceManager.StartLoadOne(ioo.resourceManager.InitResData(musicName, ResType.mp3), LoadEndBack);
    }

    private static void LoadEndBack(string name)
    {
        doPlayBgMusic(name, ioo.resourceManager.GetResource<AudioClip>(name) );
    }


    private static void doPlayBgMusic(string musicName, AudioClip music )
    {
        
        // These two clips play once over the effects source and leave the current background track
        // running.
        if("WinMusic" == musicName || "BossAlert" == musicName)
        {
            _elseAudio.PlayOneShot(music);
            return;
        }

        _bgAudioSource.clip = music;
        _bgAudioSource.rolloffMode = AudioRolloffMode.Linear;
        _bgAudioSource.minDistance = 0;
        // With linear rolloff from 0 to float.MaxValue, listener distance has practically no
        // effect on the background volume.
        _bgAudioSource.maxDistance = float.MaxValue;
        _bgAudioSource.pan = 0;
        _bgAudioSource.loop = true;

        // boosSoundPlay stops a repeated BossMusic request from restarting the track, which starts
        // after a 2-second delay. Any other track clears the flag.
        if("BossMusic" == musicName)
        {
            if(boosSoundPlay == true)
                return;

            boosSoundPlay = true;
            _bgAudioSource.PlayDelayed(2f);
        }
        else
        {
            boosSoundPlay = false;
            _bgAudioSource.Play();
        }
    }

    public static void PlaySound(int soundId, GameObject go = null, float volume = 1)
    {
        // An ID of 0 plays nothing.
        if (soundId == 0)
            return;
        
        SoundData soundData = FileDataManagerLagacy.GetInstance().GetSystemData(67, soundId) as SoundData;
        string strFileName = soundData.path;
        ioo.resourceManager.StartLoadOne(ioo.resourceManager.InitResData(strFileName, ResType.mp3), LoadBackPlay);
    }
    private static void LoadBackPlay(string resName)
    {
        // No source object is passed, so clips loaded here play through the shared effects source.
        doPlaySound(ioo.resourceManager.GetResource<AudioClip>(resName), null, 1);
    }
    private static void doPlaySound(AudioClip clip, GameObject goSrc, float volume = 1)
    {
        // With a source object, a temporary AudioSource is placed at its position and fades
        // linearly between MIN_SOUND_DISTANCE and MAX_SOUND_DISTANCE. Its object is destroyed
        // after the clip's length.
        if (goSrc != null)
        {
            GameObject goSound = new GameObject();
            goSound.transform.parent = _SoundContainer.transform;
            goSound.transform.position = goSrc.transform.position;
            AudioSource source = goSound.AddComponent<AudioSource>();
            source.rolloffMode = AudioRolloffMode.Linear;
            source.minDistance = MIN_SOUND_DISTANCE;
            source.maxDistance = MAX_SOUND_DISTANCE;
            source.clip = clip;
            source.volume = volume * SOUND_VOLUME;
            source.loop = false;
            source.Play();
            TimerUtil.SetTimeout(() => { GameObject.Destroy(goSound); }, clip.length);
        }
        else
        {
            _elseAudio.volume = SOUND_VOLUME;
            _elseAudio.PlayOneShot(clip);

        }
    }
}
