/*
 * Keeps one persistent audio object that owns a listener, one music source and a fixed pool of
 * effect sources, all added in Init. Init must run first. It sizes the per-clip timestamp array
 * and starts a coroutine that loads one clip per AudioName member from Resources, in declaration
 * order, so a member's integer value indexes both the clip list and the timestamps. Effects play
 * only after that load finishes. Music fades out and in through coroutines that share the
 * isMusicTransfer flag, and a new fade may stop every coroutine on this component first. Mute
 * flags come from the PlayerPrefs keys Music and Audio.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Each member's name is the file name loaded from Resources under Audio, and its position is
    /// the index used by SFXClipList and LastPlayTime. Adding, removing or reordering members
    /// changes which clip each value plays, and every member needs a matching asset.
    /// </summary>
    public enum AudioName
    {
        /// <summary>飞机发动机启动</summary>
        se_aircraft,
        /// <summary>加速竖条每个发亮间隔0秒</summary>
        se_accelerating_ribbon,
        /// <summary>飞机背景音乐</summary>
        se_aerocraft_bg,
        /// <summary>少女恐高尖叫音</summary>
        se_afraidofheight,
        /// <summary>飞机动力装置消失</summary>
        se_aircraft_end,
        /// <summary>炸弹爆炸</summary>
        se_bomb,
        /// <summary>拍桌子1</summary>
        se_bopai,
        /// <summary>点击按钮</summary>
        se_button,
        /// <summary>切换角色</summary>
        se_change_player,
        /// <summary>关门声音</summary>
        se_closedoor,
        /// <summary>三秒倒计时</summary>
        se_countdown,
        /// <summary>收集货币</summary>
        se_currency,
        /// <summary>倒下1</summary>
        se_dead01,
        /// <summary>倒下2</summary>
        se_dead02,
        /// <summary>倒下3</summary>
        se_dead03,
        /// <summary>吸尘器启动后摔倒</summary>
        se_down,
        /// <summary>吃到水晶</summary>
        se_eat_crystal,
        /// <summary>吃到磁石</summary>
        se_eat_magnet,
        /// <summary>吃到磁石后持续的音效</summary>
        se_eat_magnet_bg,
        /// <summary>吃道具</summary>
        se_eat_props,
        /// <summary>吃到红包</summary>
        se_eat_redpacket,
        /// <summary>吃到菠菜</summary>
        se_eat_spinach,
        /// <summary>吃到菠菜持续的音效</summary>
        se_eat_spinach_bg,
        /// <summary>任务失败的音效</summary>
        se_fail,
        /// <summary>脚步声</summary>
        se_footsteps,
        /// <summary>收集碎片</summary>
        se_fragment_collection,
        /// <summary>免费抽道具音效</summary>
        se_gift,
        /// <summary>撞到鱼男音效</summary>
        se_hit_bikini,
        /// <summary>打爆bossus</summary>
        se_hit_boss01,
        /// <summary>打到拳师</summary>
        se_hit_boss02,
        /// <summary>打到格鲁帕菇</summary>
        se_hit_boss03,
        /// <summary>打到格拉赛</summary>
        se_hit_bumbersoll,
        /// <summary>被食人花击打到</summary>
        se_hit_huntress,
        /// <summary>打到长爪怪</summary>
        se_hit_robber,
        /// <summary>被boss撞到，受伤音效</summary>
        se_hurting,
        /// <summary>点击跳跃</summary>
        se_jump,
        /// <summary>落地尖叫</summary>
        se_jump_land,
        /// <summary>弹射装置</summary>
        se_jump_play,
        /// <summary>结算窗口计时器结束时</summary>
        se_mission_settle_gold,
        /// <summary>打到猴子</summary>
        se_monkey,
        /// <summary>左右移动全程</summary>
        se_move,
        /// <summary>障碍物击中</summary>
        se_npc_hit,
        /// <summary>钻石</summary>
        se_obstacle_broken,
        /// <summary>宠物</summary>
        se_pet,
        se_player_01,
        se_player_02,
        se_player_03,
        se_player_04,
        se_player_05,
        se_player_06,
        /// <summary>角色升级</summary>
        se_player_upgrade,
        /// <summary>吃到小礼物</summary>
        se_props_collection,
        /// <summary>拾取后提示音</summary>
        se_props_upgrade,
        /// <summary>吃到保护伞</summary>
        se_protectivecap,
        /// <summary>关掉报警器，救OLIVER</summary>
        se_saveoliver,
        /// <summary>结算界面</summary>
        se_settle,
        /// <summary>反派格拉赛出场音效</summary>
        se_sneer,
        /// <summary>格鲁帕菇技能的喷射状态</summary>
        se_sprayingsteam,
        /// <summary>弹簧床的弹跳音效</summary>
        se_springboard,
        /// <summary>玩家宠物</summary>
        se_squirrel,
        /// <summary>boss召唤出的小怪音效</summary>
        se_star,
        /// <summary>开始游戏</summary>
        se_start_game,
        se_start_saveoliver,
        /// <summary>任务胜利的音效</summary>
        se_success,
        /// <summary>任务胜利的持续音效</summary>
        se_success_bg,
        /// <summary>侍者</summary>
        se_waiter,
        /// <summary>摔倒下降上升的音效</summary>
        se_whale_down,
        se_whale_up,
        /// <summary>格鲁帕菇技能</summary>
        se_witch_hit01,
        se_witch_hit02,
        se_witch_hit03,
        /// <summary>
        /// 救的时候的
        /// </summary>
        se_youhuo,
        /// <summary>飞机后边播放的音效</summary>
        se_bomb_bg01,
        /// <summary>第二段地图后半段的音效</summary>
        se_bomb_bg02,
        /// <summary>boss刚出场的声音</summary>
        se_catchup_witch,
        /// <summary>出场音效</summary>
        se_catchup_pluto,
        /// <summary>按复活按钮时候的音效</summary>
        se_revive,
        se_savechild_end,
        se_saveoliver_end,
        /// <summary>
        /// 结算界面 连击数量特效--数字拼接
        /// </summary>
        se_number,
        se_seal,
    }

    /// <summary>
    /// Size of the effect pool. At most ten effects sound at once, and a request made while all ten
    /// are busy is dropped silently.
    /// </summary>
    private const int SoundEffectCount = 10;
    /// <summary>
    /// Volume step applied once per frame during fades. A full fade from 1 to 0 takes 25 steps (1 /
    /// 0.04), about half a second at 50 frames per second.
    /// </summary>
    private const float MusicTransferTime = 0.04f;
    private const string audioVolumeKey = "AudioVolume";
    private const string audioStateKey = "AudioState";

    private AudioListener MusicListener;
    private AudioSource BGMAudioSource;
    private List<AudioSource> SFXAudioSource;
    private List<AudioClip> SFXClipList = new List<AudioClip>();
    /// <summary>
    /// One entry per AudioName member, indexed by its integer value. All entries start at zero, so
    /// a clip's first request passes the gap check once Time.time exceeds the requested wait.
    /// </summary>
    private float[] LastPlayTime;   //last time the audio played

    private bool isCloseAudio = false;
    private bool isCloseMusic = false;
    /// <summary>
    /// Set only after every clip has loaded. PlaySound ignores requests until then.
    /// </summary>
    private bool isLoaded = false;

    /// <summary>
    /// True while a fade coroutine runs. PlayMusic, StopMusic and PauseMusic read it to decide
    /// whether to stop the running fade before starting their own.
    /// </summary>
    private bool isMusicTransfer = false;

    public AudioManager()
    {

    }

    private static AudioManager _instance = null;

    public static AudioManager Instance
    {
        get
        {
            if (_instance == null)
            {
                // Creates a GameObject named after the type with this component attached, then
                // parents it under the scene object named Boot. That object must exist the first
                // time Instance is read.
                _instance = new GameObject(typeof(AudioManager).ToString(), new System.Type[] { typeof(AudioManager) }).GetComponent<AudioManager>();
                _instance.transform.parent = GameObject.Find("Boot").transform;
                DontDestroyOnLoad(_instance);
            }
            return _instance;
        }
    }

    /// <summary>
    /// Adds all audio components to this object, then starts the clip load as a coroutine.
    /// eventHandler is called with a success result only after the last clip is in, so callers
    /// should wait for it before expecting effects to sound.
    /// </summary>
    public void Init(PelroLix.TWEventHandler<PelroLix.ResultEventArgs> eventHandler)
    {
        MusicListener = gameObject.AddComponent<AudioListener>();
        BGMAudioSource = gameObject.AddComponent<AudioSource>();
        SFXAudioSource = new List<AudioSource>();
        for (int i = 0; i < SoundEffectCount; i++)
        {
            SFXAudioSource.Add(gameObject.AddComponent<AudioSource>());
        }
        // Sized by the member count, so every AudioName value is a valid index.
        LastPlayTime = new float[System.Enum.GetValues(typeof(AudioName)).Length];

        StartCoroutine(LoadSFXList(eventHandler));
    }

    private IEnumerator LoadSFXList(PelroLix.TWEventHandler<PelroLix.ResultEventArgs> eventHandler)
    {
        // Waits for one frame end, then loads one clip per frame. Loading n clips is spread over
        // about n frames instead of blocking one.
        yield return new WaitForEndOfFrame();
        string[] SoundList = System.Enum.GetNames(typeof(AudioName));

        for (int i = 0; i < SoundList.Length; i++)
        {
            yield return null;
            AudioClip ac = Resources.Load("Audio/" + SoundList[i], typeof(AudioClip)) as AudioClip;
            ac.name = SoundList[i].ToString();
            // Appended in enum order. This is what makes SFXClipList[(int)name] return the
            // matching clip.
            SFXClipList.Add(ac);
        }
        isLoaded = true;

        eventHandler(new PelroLix.ResultEventArgs(true), null);
    }

    // Get the first audio source that is not being used
    private AudioSource GetUnusedAudioSource()
    {
        // Scans the pool in order and returns the first idle source, so low-index sources are
        // reused first. Null means all ten are busy.
        foreach (AudioSource audioSource in SFXAudioSource)
        {
            if (audioSource.isPlaying == false)
            {
                return audioSource;
            }
        }
        return null;
    }

    /// <summary>
    /// Avoid to play the sound at the same time. Using the last played time 
    /// to compare to another (prevent the random noise).
    /// </summary>
    /// <param name="audioName"></param>
    /// <param name="waitTime"></param>
    /// <returns></returns>
    private bool CheckLastPlayTime(AudioName audioName, float waitTime)
    {
        // Accepts a request only when more than waitTime seconds have passed since this clip's
        // last accepted play, and then records the current time. With waitTime 0.5 and a play at
        // 3.0, a request at 3.4 is refused, while one at 3.6 is accepted and stamps 3.6. A refused
        // request leaves the stamp where it was.
        int soundIndex = (int)audioName;
        if (Time.time - LastPlayTime[soundIndex] > waitTime)
        {
            LastPlayTime[soundIndex] = Time.time;
            return true;
        }
        return false;
    }

    /// <summary>
    /// 判断在某个间隔时间后有没有调用
    /// </summary>
    /// <param name="audioName"></param>
    /// <param name="waitTime"></param>
    /// <returns></returns>
    public bool IsPlaySound(AudioName audioName, float waitTime)
    {
        // Same test as CheckLastPlayTime but read-only. It never updates the timestamp, so polling
        // it does not use up the gap.
        int soundIndex = (int)audioName;
    
        //Avoid to play the sound at the same time. Using the last played time 
        //to compare to another (prevent the random noise).
        
        if (Time.time - LastPlayTime[soundIndex] > waitTime)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// MM SDK
    /// </summary>
    /// <param name="isMM"></param>
    public void SetMusic(string isMM)
    {
        // Acts only on the Android_MM pay platform, and any value other than "0" turns both
        // settings on. It writes PlayerPrefs only, so the live mute flags change at the next
        // InitMusic.
        if (SDKManager.Instance.payPlatform == PayPlatform.Android_MM)
        {
            if (isMM.Equals("0"))//MM关闭音乐
            {
                PlayerPrefs.SetInt("Music", 0);
                PlayerPrefs.SetInt("Audio", 0);
            }
            else
            {
                PlayerPrefs.SetInt("Music", 1);
                PlayerPrefs.SetInt("Audio", 1);
            }
        }
    }

    public void PlayLoginBGM()
    {
        InitMusic();
    }

    private delegate void VolumeChangeEvent();
    
    // Play the music
    private void InitMusic()
    {
        // Missing keys default to 1, so music and effects start enabled on a fresh install.
        isCloseMusic = (PlayerPrefs.GetInt("Music", 1)==1)?false:true;
        isCloseAudio = (PlayerPrefs.GetInt("Audio", 1) == 1) ? false : true;
        if (isCloseMusic == false)
        {
            PlayMusic("bgm_mainmenu");
        }
    }

    /// <summary>
    /// 播放背景音乐
    /// 有淡入特效
    /// </summary>
    /// <param name="audioName">背景音乐名</param>
    public void PlayMusic(string audioName)
    {
        // While music is muted the request is dropped, not remembered. Unmuting later does not
        // start this track.
        if (isCloseMusic == true)
            return;

        if (isMusicTransfer == true)
        {
            // StopAllCoroutines halts every coroutine started on this component. That includes a
            // fade that was about to run its completion delegate.
            StopAllCoroutines();
            isMusicTransfer = false;
        }
        StartCoroutine(MusicTransfer(audioName));
    }

    /// <summary>
    /// 背景音乐淡入淡出
    /// </summary>
    /// <param name="audioName">背景音乐名</param>
    /// <returns></returns>
    private IEnumerator MusicTransfer(string audioName)
    {
        // Fades the current track out, swaps in the named clip from ResourceLoader, then fades it
        // in, moving one step per frame.
        isMusicTransfer = true;

        //淡出
        while (BGMAudioSource.volume > 0)
        {
            // Starting from full volume this loop runs 25 frames.
            BGMAudioSource.volume -= MusicTransferTime;
            yield return new WaitForEndOfFrame();
        }

        //当前音乐停止
        if (BGMAudioSource != null)
        {
            BGMAudioSource.Stop();
        }
        yield return new WaitForEndOfFrame();


        // When the lookup returns null, the previous clip stays assigned and stopped. The fade-in
        // then raises volume on a silent source, and the isPlaying check below plays that previous
        // clip.
        AudioClip clip = ResourceLoader.Instance.GetResource("Audio/" + audioName, true) as AudioClip;

        if (clip != null)
        {
            BGMAudioSource.clip = clip;
            // Starts at zero so the fade-in begins from silence. Loop keeps the track repeating
            // until a later stop or swap.
            BGMAudioSource.volume = 0;
            BGMAudioSource.loop = true;
            BGMAudioSource.Play();
        }

        //淡入
        while (BGMAudioSource.volume < 1)
        {
            BGMAudioSource.volume += MusicTransferTime;
            // Caps the volume at exactly 1 so the loop ends after the float steps overshoot.
            if (BGMAudioSource.volume >= 1)
            {
                BGMAudioSource.volume = 1;
            }
            yield return new WaitForEndOfFrame();
        }

        if (BGMAudioSource.isPlaying == false)
        {
            StartCoroutine(BGMVolumeTransfer(1, delegate
              {
                  BGMAudioSource.Play();
              }));
        }

        isMusicTransfer = false;
    }

    /// <summary>
    /// 播放效果音乐
    /// </summary>
    /// <param name="audioName">效果音乐名</param>
    /// <param name="isLoop">是否循环</param>
    /// <param name="waitTime">等待时间</param>
    public void PlaySound(AudioName audioName, bool isLoop = false, float waitTime = 0f)
    {
        // Requests are dropped while effects are muted or before the clip load has finished.
        if (isCloseAudio || isLoaded == false)
            return;

        // With the default waitTime of 0, the same clip asked for twice in one frame plays once,
        // because Time.time does not change within a frame.
        if (CheckLastPlayTime(audioName, waitTime))
        {
            PlaySound(System.Convert.ToInt32(audioName), isLoop);
        }
    }

    //停止播放指定声音
    public void StopSound(AudioName audioName)
    {
        // Compares clip references and stops only the first playing source that matches, then
        // breaks. If a clip sounds on two sources, one call stops one of them.
        int soundIndex = System.Convert.ToInt32(audioName);
        for (int i = 0; i < SFXAudioSource.Count; i++)
        {
            if (SFXAudioSource[i].isPlaying && SFXAudioSource[i].clip == GetAudioClip(soundIndex))
            {
                SFXAudioSource[i].Stop();
                break;
            }
        }
    }

    /// <summary>
    /// 设置播放发送音效
    /// </summary>
    /// <param name="audioIndex">音效编号</param>
    /// <param name="isLoop">是否循环</param>
    private void PlaySound(int audioIndex, bool isLooping)
    {
        // No free source means the effect is skipped, not queued.
        AudioSource audioSource = GetUnusedAudioSource();
        if (audioSource != null)
        {
            audioSource.loop = isLooping;
            audioSource.clip = GetAudioClip(audioIndex);
            audioSource.Play();
        }
    }


    // Get the audio clip from AudioLibrary
    private AudioClip GetAudioClip(int audioIndex)
    {
        // An out-of-range index yields null instead of throwing.
        try
        {
            return SFXClipList[audioIndex];
        }
        catch (System.Exception)
        {
            return null;
        }
    }

    /// <summary>
    /// 背景音乐的音量改变
    /// </summary>
    /// <param name="targetVolume">目标音量大小</param>
    /// <param name="eventType">音量改变之后执行的方法</param>
    /// <returns></returns>
    private IEnumerator BGMVolumeTransfer(float targetVolume, VolumeChangeEvent eventType = null)
    {
        // Steps the volume toward targetVolume by 0.04 per frame, snaps to the exact target, waits
        // one more frame, then runs the optional callback. Stop, Pause and Resume rely on that
        // callback to act only after the fade. For example, going from 1 down to 0.5 takes 13
        // steps, the last reaching about 0.48 before the snap to 0.5.
        isMusicTransfer = true;
        //判定淡入淡出
        if (BGMAudioSource.volume > targetVolume)
        {
            //淡出
            while (BGMAudioSource.volume > targetVolume)
            {
                BGMAudioSource.volume -= MusicTransferTime;
                yield return new WaitForEndOfFrame();
            }
        }
        else
        {
            //淡入
            while (BGMAudioSource.volume < targetVolume)
            {
                BGMAudioSource.volume += MusicTransferTime;
                yield return new WaitForEndOfFrame();
            }
        }

        //设置大小
        BGMAudioSource.volume = targetVolume;
        yield return new WaitForEndOfFrame();

        //变换背景音
        if (eventType != null)
        {
            eventType();
        }

        isMusicTransfer = false;
    }

    /// <summary>
    /// 改变背景音乐声音大小
    /// </summary>
    /// <param name="volume">声音大小</param>
    public void ChangeBgmVolume(float volume)
    {
        // Fades with no callback, so the source keeps playing at the new level. A running fade is
        // stopped first, as in StopMusic, so the two do not step the volume against each other.
        if (isMusicTransfer == true)
        {
            StopAllCoroutines();
            isMusicTransfer = false;
        }
        StartCoroutine(BGMVolumeTransfer(volume));
    }

    /// <summary>
    /// 停止背景音乐
    /// </summary>
    public void StopMusic()
    { 
        // Does nothing when music is not playing, so a paused track stays paused.
        if (BGMAudioSource.isPlaying)
        {
            if (isMusicTransfer == true)
            {
                StopAllCoroutines();
                isMusicTransfer = false;
            }
            // The Stop call is deferred to the callback, so the track is cut only after it reaches
            // silence.
            StartCoroutine(BGMVolumeTransfer(0, delegate
          {
              BGMAudioSource.Stop();
          }));
        }
    }

    /// <summary>
    /// 暂停背景音乐
    /// </summary>
    public void PauseMusic()
    {
        if (BGMAudioSource.isPlaying)
        {
            if (isMusicTransfer == true)
            {
                StopAllCoroutines();
                isMusicTransfer = false;
            }
            // The Pause call runs only once the volume has reached zero.
            StartCoroutine(BGMVolumeTransfer(0, delegate
          {
              BGMAudioSource.Pause();
          }));
        }
    }

    /// <summary>
    /// 恢复背景音乐
    /// </summary>
    public void ResumeMusic()
    {
        // Fades the volume up to 1 while the source is still not playing, then calls Play in the
        // callback. The sound therefore starts at full volume.
        if (isCloseMusic == true)
            return;

        if (!BGMAudioSource.isPlaying)
        {
            StartCoroutine(BGMVolumeTransfer(1, delegate
          {
              BGMAudioSource.Play();
          }));
        }
    }

    /// <summary>
    /// 销毁
    /// </summary>
    public void OnDestroy()
    {
        // Destroys only the music source component. The effect sources stay on the GameObject, and
        // the lists just drop their references.
        Destroy(BGMAudioSource);
        BGMAudioSource = null;
        SFXAudioSource.Clear();
        SFXClipList.Clear();
    }

    /// <summary>
    /// 设置是否关闭声音
    /// </summary>
    /// <param name="closeAudio">音效</param>
    public void SetCloseAudio(bool closeAudio)
    {
        // Changes only the in-memory flag and does not write PlayerPrefs, so the next InitMusic
        // reloads the stored value.
        isCloseAudio = closeAudio;
    }

    /// <summary>
    /// 设置是否关闭音乐
    /// </summary>
    /// <param name="closeMusic">音乐</param>
    public void SetCloseMusic(bool closeMusic)
    {
        // Does not stop a track already playing. It only blocks later PlayMusic and ResumeMusic
        // calls, and like SetCloseAudio it is not saved to PlayerPrefs.
        isCloseMusic = closeMusic;
    }
}
