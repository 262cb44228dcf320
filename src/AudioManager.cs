/*
 * Loads sound clips from Resources into one array indexed by AudioIndex and plays them through
 * five AudioSources: ball, background music, user racket, AI racket, and an extra source for UI
 * and crowd sounds. Awake picks what to load from the active scene's build index. Index 1 gets
 * menu clips and a delayed music fade-in. Index 2 gets a location ambience and then the gameplay
 * clips. Ball and racket sources are found by tag on first use if none is assigned. Mute state
 * comes from ProgressManager's saved sfx and music flags, and two fade coroutines drive the music
 * volume through the shared field t.
 */
using UnityEngine;
using System;
using System.Collections;

public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Set in Start, not Awake, so it is still null for any caller that runs before this
    /// component's Start.
    /// </summary>
    public static AudioManager instance;

    [SerializeField] public AudioSource ballAudioPlayer;
    [SerializeField] public AudioSource BGMusicAudioPlayer; 
    [SerializeField] public AudioSource ArcadeAudioPlayer;
    [SerializeField] public AudioSource ExtraAudioPlayer;
    [SerializeField] public AudioSource aiRacketAudioPlayer;

    GameObject ball;
    /// <summary>
    /// Replaced in Awake by an array sized from AudioIndex.Length. Each slot stays null until a
    /// loader for the current scene or mode fills it.
    /// </summary>
    [SerializeField]public AudioClip[] audioCollection = new AudioClip[55];
    AudioClip[] crowdCheerSounds;
    AudioClip[] crowdBooSounds;

    /// <summary>
    /// Fade progress shared by MusicFadeInSound and LocationMusicSlowlyIncreaseVolume, so two fades
    /// running at once step the same value.
    /// </summary>
    float t;
    /// <summary>
    /// Divisor in volume = t / fadeTime. At 1, the volume moves by one unit per second of frame
    /// time.
    /// </summary>
    private float fadeTime = 1f;
    /// <summary>
    /// Target volume for fade-ins: 0.45 on build index 1, 0.4 in gameplay, and 0.5 for the spain
    /// location.
    /// </summary>
    public float defaultBgVolume;

    /// <summary>
    /// Each member's integer value is its slot in audioCollection, as the trailing numeric comments
    /// show.
    /// </summary>
    public enum AudioIndex
    {
        UserServiceShot,	//0
        AIServiceShot,		//1
        UserHit,			//2
        AIHit,				//3
        ServicePitchNearUser,//4
        ServicePitchNearAI, //5
        PitchNearUser,		//6
        PitchNearAI,		//7
        PitchOnGround,		//8
        HitTheNet,			//9
        NetTopHit,			//10
        BeginTimer,			//11
        OpponentWaiting,	//12
        WinPoint,			//13
        LosePoint,			//14
        ServeChange,		//15
        CardOpen,           //16


        XPGain,             //17
        SetWin,				//18
        SetLose,			//19
        MatchWin,			//20
        MatchLose,			//21
        TournamentWin,		//22
        TournamentLose,		//23
        HitTheTower,        //24
        TowerAppear,        //25
        TowerDisAppear,     //26

        RedRingCollect,     //27
        GreenRingCollect,   //28
        RingTimeUp,         //29
        RingAppear,         //30
        RingDisAppear,      //31


        MutatorAppear,      //32
        MutatorDisAppear,   //33
        MutatorCollect,     //34

        CoinAppear,         //35
        CoinDisAppear,      //36
        CoinCollect,        //37

        PackDisplay,        //38
        AfterPackOpen,        //39
        CoinsCounter,       //40
        LockOpening,        //41
        LockBreaking,       //42
        LockShaking,        //43

        TapOnLock,          //44

        CrowdCheerWinPoint, //45
        CrowdBooLosePoint,  //46
        LeaderBoardRankUp,  //47

        spinButtonClick,    //48
        spinItemHighLight,  //49

        ButtonClickZoom,    //50
        GeneralButtonClick,           //51
        Cancel_Or_Close_ButtonClick,  //52
        SettingsChange,     //53
        UseBoostCard,       //54

        /// <summary>
        /// Not a sound. Its value, 55, sizes audioCollection, so new sounds must be added before
        /// it.
        /// </summary>
        Length              //55
    }

    void Awake()
    {
        // With Length at 55, this gives slots 0 to 54, one per sound member.
        audioCollection = new AudioClip[(int)AudioIndex.Length];

        // Pack, coin counter, lock and button clips are loaded in every scene, before the
        // scene-specific branch.
        loadGeneralAudio();

        // On build index 1, the first clip of the main scene folder becomes the music and is faded
        // in.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 1)
        {
            AudioClip[] mainSceneSounds = Resources.LoadAll<AudioClip>("Sounds/MainSceneSounds");
            if (BGMusicAudioPlayer != null) { BGMusicAudioPlayer.clip = mainSceneSounds[0]; }
            defaultBgVolume = 0.45f;
            // false selects the fade-in branch, which waits two real-time seconds before starting
            // playback.
            StartCoroutine(MusicFadeInSound(false));
            LoadMainSceneAudio();
        }
        else if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 2)
        {
            // Gameplay clips are loaded inside this coroutine after its 0.2 s delay, so gameplay
            // slots are null until then.
            StartCoroutine(PlayGameLocationSFX());
        }
    }

    /// <summary>
    /// Fixed indices into each folder's loaded array pick the clips. Each folder must hold at least
    /// as many clips as its highest index used, and any change to a folder's clip order changes
    /// which sound each slot gets.
    /// </summary>
    void loadGeneralAudio ()
    {
        AudioClip[] packSounds = Resources.LoadAll<AudioClip>("Sounds/PackSounds");
        audioCollection[((int)AudioIndex.PackDisplay)] = packSounds[2];
        audioCollection[((int)AudioIndex.AfterPackOpen)] = packSounds[0];
        audioCollection[((int)AudioIndex.CardOpen)] = packSounds[1];

        AudioClip[] coinSounds = Resources.LoadAll<AudioClip>("Sounds/EntryCoins");
        audioCollection[((int)AudioIndex.CoinsCounter)] = coinSounds[0];

        AudioClip[] LockSounds = Resources.LoadAll<AudioClip>("Sounds/LockBreakingSounds");
        audioCollection[((int)AudioIndex.LockOpening)] = LockSounds[1];
        audioCollection[((int)AudioIndex.LockBreaking)] = LockSounds[2];
        audioCollection[((int)AudioIndex.LockShaking)] = LockSounds[3];

        AudioClip[] button_ClickSounds = Resources.LoadAll<AudioClip>("Sounds/Button_ClickSounds");
        audioCollection[((int)AudioIndex.ButtonClickZoom)] = button_ClickSounds[0];
        audioCollection[((int)AudioIndex.GeneralButtonClick)] = button_ClickSounds[2];
        audioCollection[((int)AudioIndex.Cancel_Or_Close_ButtonClick)] = button_ClickSounds[1];
        audioCollection[((int)AudioIndex.SettingsChange)] = button_ClickSounds[3];
    }

    /// <summary>
    /// Called only for build index 1; fills the lock tap slot and the two spin wheel slots.
    /// </summary>
    void LoadMainSceneAudio()
    {
        AudioClip[] tapOnLockSounds = Resources.LoadAll<AudioClip>("Sounds/TapOnLockSound");
        audioCollection[((int)AudioIndex.TapOnLock)] = tapOnLockSounds[0];

        AudioClip[] spinWheelSounds = Resources.LoadAll<AudioClip>("Sounds/SpinWheelSounds");
        audioCollection[((int)AudioIndex.spinButtonClick)] = spinWheelSounds[0];
        audioCollection[((int)AudioIndex.spinItemHighLight)] = spinWheelSounds[1];
    }

    /// <summary>
    /// Fills gameplay slots from folders under the general sounds root. The table pitch folder is
    /// chosen by the selected table's type, and tower, mutator and ring clips load only in their
    /// matching game mode. Slots this method never assigns, such as AIServiceShot and AIHit, are
    /// left as they were.
    /// </summary>
    void LoadGameAudio ()
    {
        string rootPath = "Sounds/GameplaySounds/GeneralSounds/";
        //Table
        AudioClip[] tablePitchSounds = new AudioClip[1];

        // If the table type matches none of the three branches, the one-element placeholder array
        // stays, so ServicePitchNearUser becomes null.
        if (CONTROLLER.tableType[GameManager.instance.TableIndex] == CONTROLLER.TableType.wood)
        {
            tablePitchSounds = Resources.LoadAll<AudioClip>(rootPath+"Wood/TablePitchSounds");
        }
        else if (CONTROLLER.tableType[GameManager.instance.TableIndex] == CONTROLLER.TableType.cardboard)
        {
            tablePitchSounds = Resources.LoadAll<AudioClip>(rootPath+"CartBoard/TablePitchSounds");
        }
        else if (CONTROLLER.tableType[GameManager.instance.TableIndex] == CONTROLLER.TableType.glass)
        {
            tablePitchSounds = Resources.LoadAll<AudioClip>(rootPath +"Glass");
        }
        // Only the first table clip is used. The pitch slots near the AI are not set here.
        audioCollection[((int)AudioIndex.ServicePitchNearUser)] = tablePitchSounds[0];
			
        //Racket
        AudioClip[] racketHitSounds = Resources.LoadAll<AudioClip>(rootPath +"RacketHitSounds");
        audioCollection[((int)AudioIndex.UserServiceShot)] = racketHitSounds[0];

        //Ball
        AudioClip[] ballMissingGroundSounds = Resources.LoadAll<AudioClip>(rootPath +"BallMissingGroundSounds");
        audioCollection[((int)AudioIndex.PitchOnGround)] = ballMissingGroundSounds[0];

        //InGame Audios
        AudioClip[] inGameSounds = Resources.LoadAll<AudioClip>(rootPath +"InGameSounds");
        audioCollection[((int)AudioIndex.HitTheNet)] = inGameSounds[0];
        // The net hit and net-top hit slots share the same clip.
        audioCollection[((int)AudioIndex.NetTopHit)] = inGameSounds[0];
        audioCollection[((int)AudioIndex.BeginTimer)] = inGameSounds[4];
        audioCollection[((int)AudioIndex.OpponentWaiting)] = inGameSounds[5];
        audioCollection[((int)AudioIndex.WinPoint)] = inGameSounds[1];
        audioCollection[((int)AudioIndex.LosePoint)] = inGameSounds[2];
        audioCollection[((int)AudioIndex.ServeChange)] = inGameSounds[3];
        audioCollection[((int)AudioIndex.XPGain)] = inGameSounds[6];
        audioCollection[((int)AudioIndex.SetWin)] = inGameSounds[7];
        audioCollection[((int)AudioIndex.SetLose)] = inGameSounds[8];
        audioCollection[((int)AudioIndex.UseBoostCard)] = inGameSounds[9];

        // Crowd clips are kept as whole arrays so playExtraAudio can pick one at random per point.
        // They are loaded only here, during gameplay.
        crowdCheerSounds = Resources.LoadAll<AudioClip>(rootPath +"CrowdSounds/CrowdCheer");
        crowdBooSounds = Resources.LoadAll<AudioClip>(rootPath +"CrowdSounds/CrowdBoo");

        //Mutator sounds
        if (GameManager.instance.gameMode == GameManager.GameMode.Mutators)
        {
            // Loaded only in Mutators mode. MutatorDisAppear is not filled.
            AudioClip[] mutatorSounds = Resources.LoadAll<AudioClip>(rootPath+"MutatorSounds");
            audioCollection[((int)AudioIndex.MutatorAppear)] = mutatorSounds[0];
            audioCollection[((int)AudioIndex.MutatorCollect)] = mutatorSounds[1];
        }

        if (GameManager.instance.gameMode == GameManager.GameMode.StreetTennis)
        {
            AudioClip[] towerSounds = Resources.LoadAll<AudioClip>(rootPath+"TowerSounds");
            audioCollection[((int)AudioIndex.TowerAppear)] = towerSounds[0];
            audioCollection[((int)AudioIndex.TowerDisAppear)] = towerSounds[1];
            audioCollection[((int)AudioIndex.HitTheTower)] = towerSounds[2];
        }

        if (GameManager.instance.gameMode == GameManager.GameMode.Rings)
        {
            // Loaded only in Rings mode. RingTimeUp, RingAppear and RingDisAppear are not filled.
            AudioClip[] ringSounds = Resources.LoadAll<AudioClip>(rootPath+"RingSounds");
            audioCollection[((int)AudioIndex.GreenRingCollect)] = ringSounds[0];
            audioCollection[((int)AudioIndex.RedRingCollect)] = ringSounds[1];
        }

        AudioClip[] coinSounds = Resources.LoadAll<AudioClip>(rootPath+ "CoinSounds");
        // Clip 0 goes to appear, clip 2 to disappear and clip 1 to collect.
        audioCollection[((int)AudioIndex.CoinAppear)] = coinSounds[0];
        audioCollection[((int)AudioIndex.CoinDisAppear)] = coinSounds[2];
        audioCollection[((int)AudioIndex.CoinCollect)] = coinSounds[1];

        AudioClip[] leaderSounds = Resources.LoadAll<AudioClip>(rootPath + "LeaderBoardRankUpSound");
        audioCollection[((int)AudioIndex.LeaderBoardRankUp)] = leaderSounds[0];
    }

    /// <summary>
    /// Waits 0.2 s of real time. Outside Tutorial mode, it then picks an ambience clip for the
    /// current location and ramps it from 0 up to defaultBgVolume. In every mode it finally loads
    /// the gameplay clips.
    /// </summary>
    IEnumerator PlayGameLocationSFX ()
    {
        yield return new WaitForSecondsRealtime(0.2f);

        if (GameManager.instance.gameMode != GameManager.GameMode.Tutorial)
        {
            defaultBgVolume = 0.4f;
            AudioClip[] roomAmbSounds = null;
            AudioClip bg_Sound = null;

            string path = "Sounds/GameplaySounds/LocationSounds/OtherSounds/";

            // room, egypt and USA_3 pick a random clip from the room ambience folder. Every other
            // location loads one named clip from the OtherSounds folder.
            switch (CONTROLLER.locationType[GameManager.instance.LocationIndex])
            {
                case CONTROLLER.LocationType.room:

                    roomAmbSounds = Resources.LoadAll<AudioClip>("Sounds/GameplaySounds/LocationSounds/RoomAmbienceSounds");
                    // Random.Range with integer bounds excludes the upper bound, so with 3 clips
                    // it returns 0, 1 or 2.
                    bg_Sound = roomAmbSounds[UnityEngine.Random.Range(0,roomAmbSounds.Length)];
                    break;

                case CONTROLLER.LocationType.brazil:

                    bg_Sound = Resources.Load<AudioClip>(path + "Brazil");
                    break;

                case CONTROLLER.LocationType.china:

                    bg_Sound = Resources.Load<AudioClip>(path + "China");
                    break;

                case CONTROLLER.LocationType.egypt:

                    roomAmbSounds = Resources.LoadAll<AudioClip>("Sounds/GameplaySounds/LocationSounds/RoomAmbienceSounds");
                    bg_Sound = roomAmbSounds[UnityEngine.Random.Range(0, roomAmbSounds.Length)];
                    break;

                case CONTROLLER.LocationType.japan:

                    bg_Sound = Resources.Load<AudioClip>(path + "Japan");
                    break;

                case CONTROLLER.LocationType.india:

                    bg_Sound = Resources.Load<AudioClip>(path + "India");
                    break;

                case CONTROLLER.LocationType.italy:

                    bg_Sound = Resources.Load<AudioClip>(path + "Rome");
                    break;

                case CONTROLLER.LocationType.jordon:

                    bg_Sound = Resources.Load<AudioClip>(path + "Jordan");
                    break;

                case CONTROLLER.LocationType.mexico:

                    bg_Sound = Resources.Load<AudioClip>(path + "Mexico");
                    break;

                case CONTROLLER.LocationType.spain:
                    
                    bg_Sound = Resources.Load<AudioClip>(path + "stadium crowd ambience");
                    // Overrides the 0.4 set above, so the fade-in below rises to 0.5 for this
                    // location.
                    defaultBgVolume = 0.5f;
                    break;

                case CONTROLLER.LocationType.thailand:

                    bg_Sound = Resources.Load<AudioClip>(path + "Zen Garden");
                    break;

                case CONTROLLER.LocationType.tunisia:

                    bg_Sound = Resources.Load<AudioClip>(path + "Outdoor Ambience sound");
                    break;

                case CONTROLLER.LocationType.united_kingdom:

                    bg_Sound = Resources.Load<AudioClip>(path + "peru");
                    break;

                case CONTROLLER.LocationType.USA:

                    bg_Sound = Resources.Load<AudioClip>(path + "Outdoor Ambience sound");
                    break;

                 case CONTROLLER.LocationType.USA_2:

                    bg_Sound = Resources.Load<AudioClip>(path + "Egypt");
                    break;

                case CONTROLLER.LocationType.USA_3:

                    roomAmbSounds = Resources.LoadAll<AudioClip>("Sounds/GameplaySounds/LocationSounds/RoomAmbienceSounds");
                    bg_Sound = roomAmbSounds[UnityEngine.Random.Range(0, roomAmbSounds.Length)];
                    break;
            }

            // Playback starts at the source's current volume. The coroutine started next resets t
            // to 0 and writes its first volume after one frame.
            BGMusicAudioPlayer.clip = bg_Sound;
            BGMusicAudioPlayer.Play();
            startOrEndLocationMusic(true);
        }
        LoadGameAudio();
    }

    void Start()
    {
        // A saved true means sound on, so each flag is inverted into a mute value.
        instance = this;
        MuteSFXAudio(!ProgressManager.instance.data.sfx);
        MuteBGMusicAudio(!ProgressManager.instance.data.music);
    }

    /// <summary>
    /// Finds the ball's source by the "Ball" tag if none is held, stops it, then plays the clip at
    /// the given volume. The range check rejects only Length or larger, since every sound member is
    /// below the array size.
    /// </summary>
    public void PlayBallFX(AudioIndex index,float volume = 1f)
    {
        FindBallAudioPlayer();
        ballAudioPlayer.Stop();
        if (index < (AudioIndex)audioCollection.Length)
        {
            ballAudioPlayer.PlayOneShot(audioCollection[(int)index], volume);
        }
    }

    public void PlayArcadeAudio(AudioIndex index)
    {
        // Despite the method's name, the source is taken from the object tagged "UserRacket".
        FindRacketAudioPlayer();
        ArcadeAudioPlayer.Stop();
        ArcadeAudioPlayer.PlayOneShot(audioCollection[(int)index], 1);
    }
	
    public void PlayAIRacketAudio(AudioIndex index)
    {
        FindAIRacketAudioPlayer();
        aiRacketAudioPlayer.Stop();
        aiRacketAudioPlayer.PlayOneShot(audioCollection[(int)index], 1);
    }

    /// <summary>
    /// Does nothing if no extra source is assigned. The crowd cheer and boo indices pick a random
    /// clip from the crowd arrays filled by LoadGameAudio instead of reading their own slots.
    /// CardOpen plays at half volume and everything else at full.
    /// </summary>
    public void playExtraAudio(AudioIndex index)
    {
        if (ExtraAudioPlayer != null)
        {
            ExtraAudioPlayer.Stop();
            AudioClip clip=null;
            if (index == AudioIndex.CrowdCheerWinPoint)
            {
                clip = crowdCheerSounds[UnityEngine.Random.Range(0, crowdCheerSounds.Length)];
            }
            else if (index == AudioIndex.CrowdBooLosePoint)
            {
                clip = crowdBooSounds[UnityEngine.Random.Range(0, crowdBooSounds.Length)];
            }
            else
            {
                clip = audioCollection[(int)index];
            }
            float vol = 1;
            if(index== AudioIndex.CardOpen)
            {
                vol = 0.5f;
            }
            ExtraAudioPlayer.PlayOneShot(clip, vol);
        }
    }

    /// <summary>
    /// Searches by tag only while no source is held. A found source is cached, and a failed search
    /// is retried on the next call.
    /// </summary>
    void FindBallAudioPlayer()
    {
        if (ballAudioPlayer == null)
        {
            ball = GameObject.FindGameObjectWithTag("Ball");
            if (ball != null)
            {
                ballAudioPlayer = ball.GetComponent<AudioSource>();
            }
        }
    }

    void FindRacketAudioPlayer()
    {
        if (ArcadeAudioPlayer == null)
        {
            GameObject racket = GameObject.FindGameObjectWithTag("UserRacket");
            if (racket != null)
            {
                ArcadeAudioPlayer = racket.GetComponent<AudioSource>();
            }
        }
    }
	
    void FindAIRacketAudioPlayer()
    {
        if (aiRacketAudioPlayer == null)
        {
            GameObject racket = GameObject.FindGameObjectWithTag("AIRacket");
            if (racket != null)
            {
                aiRacketAudioPlayer = racket.GetComponent<AudioSource>();
            }
        }
    }

    #region SFX & BGMusic

    /// <summary>
    /// Saves the flag in ProgressManager's data, then mutes with its inverse. For example,
    /// SFXAudioOn(false) mutes each of the four effect sources that is assigned.
    /// </summary>
    public void SFXAudioOn(bool status)
    {
        ProgressManager.instance.data.sfx = status;

        MuteSFXAudio(!status);
    }

    public void BGMusicAudio(bool status)
    {
        ProgressManager.instance.data.music = status;
        MuteBGMusicAudio(!status);
    }

    /// <summary>
    /// Only stores the flag. Nothing here triggers a vibration.
    /// </summary>
    public void Vibration(bool status)
    {
        ProgressManager.instance.data.vibration = status;
    }

    /// <summary>
    /// Background music is not touched here; it has its own mute.
    /// </summary>
    void MuteSFXAudio(bool mute)
    {
        if (ballAudioPlayer != null)
            ballAudioPlayer.mute = mute;
        if (ArcadeAudioPlayer != null)
            ArcadeAudioPlayer.mute = mute;
        if (ExtraAudioPlayer != null)
            ExtraAudioPlayer.mute = mute;
        if (aiRacketAudioPlayer != null)
            aiRacketAudioPlayer.mute = mute;

    }

    void MuteBGMusicAudio(bool mute)
    {
        if (BGMusicAudioPlayer != null)
            BGMusicAudioPlayer.mute = mute;

        if (BGMusicAudioPlayer != null)
            BGMusicAudioPlayer.mute = mute;
    }

    #endregion

    /// <summary>
    /// false fades in: after two real-time seconds, playback starts at volume 0. Each frame then
    /// adds Time.deltaTime to t and sets the volume to t / fadeTime until t reaches
    /// defaultBgVolume. At 60 fps with a target of 0.45, that takes about 27 frames. true fades out
    /// from the current volume to 0 at the same rate.
    /// </summary>
    public IEnumerator MusicFadeInSound(bool BgMusicState)
    {
        if (!BgMusicState)
        {
            t = 0f;
            yield return new WaitForSecondsRealtime(2f);

            BGMusicAudioPlayer.Play();
            BGMusicAudioPlayer.volume = 0f;
            while (t < defaultBgVolume)
            {
                yield return null;
                t += Time.deltaTime;

                BGMusicAudioPlayer.volume = t / fadeTime;
            }
        }
        else
        {
            t = BGMusicAudioPlayer.volume;
            while (t > 0f)
            {
                yield return null;
                t -= Time.deltaTime;

                BGMusicAudioPlayer.volume = t / fadeTime;
            }
        }
    }

    /// <summary>
    /// Starts the ramp coroutine on this component, so a caller can fade the music without hosting
    /// the coroutine itself.
    /// </summary>
    public void startOrEndLocationMusic(bool IncreaseVolume)
    {
        StartCoroutine(LocationMusicSlowlyIncreaseVolume(IncreaseVolume));
    }

    /// <summary>
    /// Same per-frame ramp as MusicFadeInSound, but with no delay and no Play call. Raising goes
    /// from 0 up to defaultBgVolume. Lowering stops once t falls to 0.1 or less, so the music stays
    /// at a low level instead of going silent. From a volume of 0.4, the fade-out takes about 0.3
    /// s.
    /// </summary>
    public IEnumerator LocationMusicSlowlyIncreaseVolume(bool IncreaseVolume)
    {
        if (IncreaseVolume)
        {
            t = 0f;
            while (t < defaultBgVolume)
            {
                yield return null;
                t += Time.deltaTime;

                BGMusicAudioPlayer.volume = t / fadeTime;
            }
        }
        else
        {
            t = BGMusicAudioPlayer.volume;
            while (t > 0.1f)
            {
                yield return null;
                t -= Time.deltaTime;

                BGMusicAudioPlayer.volume = t / fadeTime;
            }
        }
    }
}
