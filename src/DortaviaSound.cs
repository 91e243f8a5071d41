/*
 * Plays one audio clip per component. load fetches the clip through a DortaviaLoader, plus an
 * optional lip-sync text through a second loader, and onLoadComplete assigns the clip and can
 * start it at once. From then on Update polls each frame for the end of playback and steps the
 * volume ramps. Playback end is judged against soundEndTime on Time.unscaledTime, which play,
 * loopToPlay and loopToStop set and which pause/unpause push back by the paused span. The
 * disPlayEndEvt flag arms that check, and stop and unLoad clear it. unLoad also zeroes every ramp
 * before stop runs and only then drops resData.
 */
using System;
using UnityEngine;

/// <summary>
/// Plays one clip per instance, loaded through a DortaviaLoader. It tracks the expected end time on
/// the unscaled clock, runs three volume ramps from Update, and drives LipSync on the targets in
/// resData.
/// </summary>
public class DortaviaSound : DortaviaComponent {
    /// <summary>
    /// Every method checks this for null before use; OnDestroy clears its clip and then the
    /// reference itself.
    /// </summary>
    public AudioSource audioSc;
    /// <summary>
    /// Created lazily by load with the error and complete handlers attached. It is recreated once
    /// it reports child_Dispose_b, and discarded by unLoad when delLd or delLoader is set.
    /// </summary>
    public DortaviaLoader loader;

    /// <summary>
    /// True from the moment load issues a request until the complete or error handler runs;
    /// isPlaying reports true for that whole span.
    /// </summary>
    public bool _isLoading;
    /// <summary>
    /// While set, Update does nothing, so no end check or ramp runs. onLoadComplete also reads it
    /// to decide between playing the clip and only assigning it.
    /// </summary>
    public bool isStop;
    /// <summary>
    /// Set only on the auto-play path of onLoadComplete; pause, stop and the error handler reset it
    /// to zero, which turns off the time-based test in isPlaying.
    /// </summary>
    public float startTime = 0f;
    /// <summary>
    /// Unscaled time of the first pause; the isStop guard in pause keeps repeated pauses from
    /// moving it forward.
    /// </summary>
    public float pauseTime = 0f;
    /// <summary>
    /// Seek offset in seconds, applied only when it is shorter than the clip and subtracted from
    /// the computed end time.
    /// </summary>
    public float playStartTime = 0f;

    /// <summary>
    /// PC only: remembers the last requested URL so that a repeated request for it is logged.
    /// </summary>
    private string cache_sound;


    /// <summary>
    /// Static switch for the second, app-level play-end event in _checkPlayEnd.
    /// </summary>
    public static bool dispatchAppEventEnabled = true;
    public static bool s_reuseCompleteEvt = true;
    public static bool s_reusePlayEndEvt = true;

    private DortaviaEvent completeEvt;

    public bool autoPlayAfterLoad = true;
    public bool loadAsync = true;

    /// <summary>
    /// Arms _checkPlayEnd. The play paths and loopToStop set it, and stop, unLoad and the end check
    /// itself clear it, so each arming yields at most one end event.
    /// </summary>
    private bool disPlayEndEvt;
    /// <summary>
    /// Unscaled time after which the clip counts as finished. For looping clips it still fires once
    /// per arming.
    /// </summary>
    float soundEndTime = 0;
    public float soundCurrTime = 0;

    DortaviaEvent playEndEvt;

    /// <summary>
    /// The ramp "Time" fields hold frame counts (seconds times targetFrameRate), and the "Step"
    /// fields hold the volume change per frame, computed on the first frame of a ramp.
    /// </summary>
    float loopToHideStep;
    float loopToHideTime;

    float loopToShowStep;
    float loopToShowTime;

    float fadeInVol;
    float fadeStep;
    float fadeTime;

    /// <summary>
    /// Static override: when set, even unLoad(false) from load discards both loaders instead of
    /// reusing them.
    /// </summary>
    public static bool delLoader = false;


    DortaviaEvent stopPlayEvent;
    DortaviaEvent startPlayEvent;

    string clipName = string.Empty;

    public bool isPlaying {
        get {
            // A pending load counts as playing so callers don't restart or release the sound
            // mid-request.
            if (_isLoading) return true;

            if (audioSc == null)
                return false;
            if (audioSc.clip == null)
                return false;

            //因为当使用pitch减速到0.1时，非常慢可能中途会放不出声音，所以用时间判断一下
            if (startTime > 0 && DortaviaTimeUtils.getTime() - startTime < audioSc.clip.length) {
                return true;
            }

            return audioSc.isPlaying;
        }
    }

    public bool mute {
        get { return audioSc.mute; }
        set { audioSc.mute = value; }
    }

    public float volume {
        get { return audioSc.volume; }
        set { audioSc.volume = value; }
    }

    public float time {
        get { return audioSc.time; }
        set { audioSc.time = value; }
    }

    /// <summary>
    /// f is a start delay in seconds. The end time includes the delay: a 10 s clip with f = 2 and
    /// playStartTime = 3 gives soundEndTime = now + 10 + 2 - 3 = now + 9. Unlike loopToPlay and
    /// auto-play, it does not start lip sync or set startTime.
    /// </summary>
    public void play(float f = 0) {
        isStop = false;
        if (this.audioSc == null)
            return;
        if (this.audioSc.clip == null) {
            return;
        }
        // Takes a resource reference on each play; loopToPlay does the same.
        this.addResRef();
        disPlayEndEvt = true;
        audioSc.enabled = true;
        if (audioSc.clip.length > playStartTime) {
            audioSc.time = playStartTime;
        }
        if (f == 0)
            this.audioSc.Play();
        else
            this.audioSc.PlayDelayed(f);

        this.dispachStartPlay();
        setSoundName();
        soundEndTime = Time.unscaledTime + audioSc.clip.length + f - playStartTime;
    }

    /// <summary>
    /// Freezes the end-time clock. startTime is zeroed, so isPlaying falls back to
    /// audioSc.isPlaying, which is false while paused.
    /// </summary>
    public void pause() {
        if (!isStop)
            pauseTime = Time.unscaledTime;

        this.isStop = true;
        if (this.audioSc != null) {
            audioSc.Pause();
        }
        startTime = 0;
        if (this.audioSc != null && this.audioSc.clip != null)
            setSoundName();
    }

    public void unpause() {
        this.isStop = false;
        if (this.audioSc != null) {
            audioSc.UnPause();
        }
        if (this.audioSc != null && this.audioSc.clip != null)
            setSoundName();

        // Pushes the end back by the paused span: paused at 100 s and resumed at 105 s moves
        // soundEndTime 5 s later. If pause was never called, pauseTime is zero and nothing shifts.
        if (pauseTime > 0)
            soundEndTime += (Time.unscaledTime - pauseTime);
        pauseTime = 0;
    }

    public void stop() {
        // This suppresses the play-end event that _checkPlayEnd would otherwise raise for this clip.
        this.disPlayEndEvt = false;
        this.isStop = true;
        if (this.audioSc != null) {
            audioSc.Stop();

            // Lip sync is stopped before the clip time is reset, so the LipSync targets let go of
            // this source first.
            stopLip();

            audioSc.time = 0;
            audioSc.enabled = false;
            this.setSoundName();
            // The stop event goes out with resData still set; unLoad relies on this by clearing
            // resData only after stop.
            this.dispachStopPlay();
        }
        startTime = 0;
    }

    /// <summary>
    /// Empty URLs unload the sound. A request for the URL already loaded replays rather than
    /// reloads. Anything else unloads the old resource, keeping the loader objects, and starts a
    /// new request; playback then begins in onLoadComplete.
    /// </summary>
    public void load(ResTempData d) {
        this._isLoading = false;
        if (string.IsNullOrEmpty(d.url)) {
            this.unLoad();
            return;
        }

        if (ToolUtils.isEditor()) DortaviaDebug.Log("load sound,", d.url,d.scene,this.GetInstanceID());

        string url = d.url;
        url = StringUtils.remove2Line(url);

        if (ToolUtils.isPC()) {
            if (cache_sound == url && !string.IsNullOrEmpty(url)) {
                DortaviaDebug.Log("load mult sound", cache_sound);
            }
            if (!string.IsNullOrEmpty(url))
                cache_sound = url;
        }

        if (this.resData != null && this.resData.url == url && this.audioSc != null && this.audioSc.clip != null) {
            // The current clip keeps playing unless the caller asks for a restart with
            // forcePlayFromStart. A clip that has stopped is replayed only if its resource has
            // finished loading.
            if (this.audioSc != null && !d.forcePlayFromStart && this.audioSc.isPlaying) {
                return;
            } else {
                this.isStop = false;
                if (ResManager.checkLoadComplete(resData)) {
                    this.play();
                }
                return;
            }
        }

        // Passing false keeps the loader instances so they can be reused below with unload2.
        this.unLoad(false);

        this._isLoading = true;
        // The fields set below are written on the object returned by createCopyData, not on d.
        this.resData = d.createCopyData();


        this.resData.url = StringUtils.remove2Line(this.resData.url);
        this.resData.type = U3dObjectEnum.AudioClip_t;
        this.resData.async = loadAsync;
        this.resData.userResourcesLoad = true;

        // Must follow the resData assignment, since loadLipRes reads url2 and scene from it.
        loadLipRes();

        if (loader != null) {
            // A loader that reports child_Dispose_b is replaced by a new one with both handlers
            // attached.
            if (loader.child_Dispose_b) {
                loader = null;
            }
        }

        if (loader == null) {
            this.loader = new DortaviaLoader();
            this.loader.addEventListener(DortaviaEventEnum.onErrorEvent, onErrorHandle);
            this.loader.addEventListener(DortaviaEventEnum.onCompleteEvent, onLoadComplete);
        } else
            loader.unload2();

        loader.load(this.resData);
    }

    /// <summary>
    /// Returns an empty string once the resource is no longer registered with ResLoadScene, even if
    /// resData is still set.
    /// </summary>
    public string getURL() {
        if (this.resData != null) {
            if (ResLoadScene.getResLoad(this.resData) == null)
                return string.Empty;
            return this.resData.url;
        }
        return string.Empty;
    }

    public bool getSceneFlag() {
        if (this.resData != null) {
            return this.resData.sceneSound;
        }
        return false;
    }

    void dispachStartPlay() {
        if (this.resData == null)
            return;
        // Only sounds with a positive soundLevel announce start and stop. The event object is
        // created once and reused, with its data refreshed on every send.
        if (this.resData.soundLevel > 0) {
            if (startPlayEvent == null) {
                startPlayEvent = new DortaviaEvent(DortaviaEventEnum.startPlayEvent);
                startPlayEvent.target = this;
            }

            startPlayEvent.data = this.resData;
            startPlayEvent.data2 = this.resData.assetId;

            this.sendAppEvent(startPlayEvent);
        }
    }

    void dispachStopPlay() {
        if (this.resData == null)
            return;
        if (this.resData.soundLevel > 0) {
            if (stopPlayEvent == null) {
                stopPlayEvent = new DortaviaEvent(DortaviaEventEnum.stopPlayEvent);
                stopPlayEvent.target = this;
            }

            stopPlayEvent.data = this.resData;
            stopPlayEvent.data2 = this.resData.assetId;

            this.sendAppEvent(stopPlayEvent);
        }
    }

    /// <summary>
    /// Runs when the clip loader finishes. If the sound was stopped during loading, the clip is
    /// attached and named but not played. Otherwise the loop flag and volume come from resData, and
    /// the clip optionally starts with lip sync and a start event. Listeners are notified in every
    /// case.
    /// </summary>
    private void onLoadComplete(DortaviaEvent evt) {
        this._isLoading = false;
        if (this.audioSc != null) {
            if (!isStop) {
                audioSc.clip = this.getAudioClip();

                if (audioSc.clip == null) {
                    DortaviaDebug.LogWarning("not find audio", resData.url);
                } else {
                    clipName = audioSc.clip.name;

                    audioSc.loop = this.resData.soundLoop;
                    audioSc.volume = this.resData.volume;

                    this.audioSc.enabled = true;
                    setSoundName();

                    if (autoPlayAfterLoad) {
                        this.disPlayEndEvt = true;
                        if (audioSc.clip.length > playStartTime) {
                            audioSc.time = playStartTime;
                        }
                        this.audioSc.Play();

                        this.PlayLip();
                        this.dispachStartPlay();

                        soundEndTime = Time.unscaledTime + audioSc.clip.length - playStartTime;
                        // startTime is set only here, which turns on the time-based check in
                        // isPlaying for slow-pitch playback.
                        startTime = DortaviaTimeUtils.getTime();
                    }
                }
            } else {
                audioSc.clip = this.getAudioClip();
                if (audioSc.clip != null)
                {
                    clipName = audioSc.clip.name;
                    setSoundName();
                }
            }
        } else {
            DortaviaMonoBehaviour.LogWarning("sound no audio", resData.url);
        }

        // With s_reuseCompleteEvt the event object is reused across loads; without it, each load gets a fresh
        // one.
        if (s_reuseCompleteEvt)
        {
            if (completeEvt == null) completeEvt = new DortaviaEvent(DortaviaEventEnum.onCompleteEvent);
        }
        else
        {
            completeEvt = new DortaviaEvent(DortaviaEventEnum.onCompleteEvent);
        }
        
        completeEvt.target = this;
        dispatchEvent(completeEvt);
    }

    /// <summary>
    /// The end check runs before the ramps, so a ramp that reaches zero and calls stop takes effect
    /// from the next frame onward.
    /// </summary>
    void Update() {
        if (isStop)
            return;

        _checkPlayEnd();
        _updateFadeOut();
        _updateFadeIn();
        _updateFadeInOut();


        if (this.audioSc != null && this.audioSc.clip != null)
            this.soundCurrTime = this.audioSc.time;
    }

    /// <summary>
    /// Fires once per arming after soundEndTime has passed. A non-looping clip is rewound and
    /// disabled, then a play-end event goes to this component's listeners and, optionally, an app
    /// event carrying the asset id and URL.
    /// </summary>
    void _checkPlayEnd() {
        if (this.audioSc == null || this.resData == null)
            return;

        //需要页面停止声音标记
        if (disPlayEndEvt && Time.unscaledTime > this.soundEndTime) {
            if (stopLipOnPlayEnd)
            {
                stopLip();
            }
           
            this.disPlayEndEvt = false;
            //播放完毕后stop音效，因为当前页面停止时，32位手机会播放不了，而64位手机会从头开始播放，添加此判断解决该问题
            if (this.audioSc.clip != null && !this.audioSc.loop) {
                this.setSoundName();
                audioSc.enabled = false;
                this.audioSc.time = 0;
            }

            if (s_reusePlayEndEvt)
            {
                if (playEndEvt == null) playEndEvt = new DortaviaEvent(DortaviaEventEnum.s_playEndEvent);
            }
            else
            {
                playEndEvt = new DortaviaEvent(DortaviaEventEnum.s_playEndEvent);
            }
            playEndEvt.data = this.resData;
            playEndEvt.target = this;
            dispatchEvent(playEndEvt);

            if (this.audioSc == null || this.resData == null)  //抛出事件后检测 可能外部会掉unload接口
                return;

            // The same playEndEvt object is sent again with data replaced by the URL. When s_reusePlayEndEvt
            // is set, a listener that kept the first event sees that change. getURL gives an empty
            // string once the resource is no longer registered.
            if (dispatchAppEventEnabled) {
                if (s_reusePlayEndEvt)
                {
                    if (playEndEvt == null) playEndEvt = new DortaviaEvent(DortaviaEventEnum.s_playEndEvent);
                }
                else
                {
                    playEndEvt = new DortaviaEvent(DortaviaEventEnum.s_playEndEvent);
                }
                playEndEvt.target = this;
                playEndEvt.data2 = this.resData.assetId;
                playEndEvt.data = this.getURL();
                this.sendAppEvent(playEndEvt);
            }
        }
    }

    /// <summary>
    /// Each frame subtracts resData.volume / frames from the current volume. With resData.volume 1
    /// and loopToStop(0.5) at 30 fps, the ramp lasts 15 frames at about 0.067 per frame, and the
    /// frame that finds volume at zero or below calls stop. loopToHideTime is not counted down;
    /// only the volume ends the ramp.
    /// </summary>
    void _updateFadeOut() {
        if (this.resData == null)
            return;

        /*从该处开始 当前帧率 0-正常   其他非正常 以下都是根据秒所有也会受帧率影响*/
        if (loopToHideTime > 0) {
            if (this.audioSc != null) {
                if (audioSc.clip != null) {
                    // Clamps to zero, since the last step can overshoot below it.
                    if (audioSc.volume <= 0) {
                        this.audioSc.volume = 0;
                        loopToHideTime = 0;
                        loopToHideStep = 0;
                        this.setSoundName();
                        stop();
                        return;
                    } else {
                        if (loopToHideStep == 0)
                        {
                            loopToHideStep = this.resData.volume / loopToHideTime;
                        }
                        audioSc.volume -= loopToHideStep;
                        this.setSoundName();
                    }

                } else {
                    loopToHideTime = 0;
                    loopToHideStep = 0;
                }
            } else {
                loopToHideTime = 0;
                loopToHideStep = 0;
            }
        }
    }

    /// <summary>
    /// Mirror of the fade-out: it adds resData.volume / frames per frame until the volume reaches
    /// resData.volume, then clamps to that value and ends without stopping playback.
    /// </summary>
    void _updateFadeIn() {
        if (this.resData == null)
            return;

        if (loopToShowTime > 0) {
            if (this.audioSc != null) {
                if (audioSc.clip != null) {

                    if (audioSc.volume >= resData.volume) {
                        this.audioSc.volume = resData.volume;
                        loopToShowTime = 0;
                        loopToShowStep = 0;

                        this.setSoundName();
                        return;
                    } else {
                        if (loopToShowStep == 0)
                        {
                            loopToShowStep = this.resData.volume / loopToShowTime;
                        }
                        audioSc.volume += loopToShowStep;
                        this.setSoundName();
                    }

                } else {
                    loopToShowTime = 0;
                    loopToShowStep = 0;
                }
            } else {
                loopToShowTime = 0;
                loopToShowStep = 0;
            }
        }
    }

    /// <summary>
    /// Steps the volume by fadeStep toward fadeInVol and stops once the target is reached or
    /// passed. A fadeInVol of zero marks no fade as active.
    /// </summary>
    void _updateFadeInOut() {
        if (fadeInVol > 0 && this.audioSc != null && audioSc.clip != null) {
            if (fadeStep > 0) {
                if (audioSc.volume >= fadeInVol) {
                    fadeInVol = 0;
                    return;
                } else {
                    audioSc.volume += fadeStep;
                    this.setSoundName();
                }
            }
            if (fadeStep < 0) {
                if (audioSc.volume <= fadeInVol) {
                    fadeInVol = 0;
                    return;
                } else {
                    audioSc.volume += fadeStep;
                    this.setSoundName();
                }

            }
        }
    }

    /// <summary>
    /// Sets up a fade to volume v over tim seconds. For example, from 0.8 to 0.2 over 2 s at 30 fps
    /// gives (0.2 - 0.8) / 60 = -0.01 per frame. It returns early when the current volume is zero,
    /// the target equals the current volume or the active target, or tim is not positive.
    /// </summary>
    public void fadeInOut(float v, float tim) {
        float re = float.Parse(v.ToString("F4"));     //最终音量
        if (fadeInVol == re)
            return;

        if (volume <= 0)                 //当前音量
            return;
        if (re == volume)
            return;
 
        if (tim <= 0)                   //时间
            return;

        fadeTime = this.time;
        fadeInVol = re;           

        float value = (re - volume) / (tim * DortaviaEngConfig.targetFrameRate);

        // Step and target are rounded to four decimals. A very small difference can round the step
        // to zero (0.001 over 10 s at 30 fps gives 0.0000033), and the fade is then cancelled.
        fadeStep = float.Parse(value.ToString("F4"));         //步长

        if (fadeStep == 0) {
            fadeInVol = 0;
            return;
        }

        if (ToolUtils.isEditor()) trace("sound fade",resData.resId, fadeInVol, fadeStep);
    }

    /*按照时间音效慢慢播放*/
    public void loopToPlay(float tim) {
        this.loopToHideTime = 0;
        if (this.loopToShowTime > 0)                 //进行中直接retrun
            return;
        if (this.audioSc == null || this.audioSc.clip == null)
            return;

        if (this.audioSc != null) {
            this.audioSc.volume = 0;
        }
        this.addResRef();
        this.disPlayEndEvt = true;
        this.loopToShowStep = 0;
        this.fadeTime = 0;
        // Seconds become a frame count, matching the per-frame step in _updateFadeIn.
        this.loopToShowTime = tim * DortaviaEngConfig.targetFrameRate;
        this.audioSc.enabled = true;
        if (audioSc.clip.length > playStartTime)
        {
            audioSc.time = playStartTime;
        }
        this.audioSc.Play();
        this.PlayLip();
        this.isStop = false;
        this.dispachStartPlay();
        setSoundName();
        soundEndTime = Time.unscaledTime + audioSc.clip.length - playStartTime;

        trace("sound loopToPlay", resData.resId, tim);
    }

    /// <summary>
    /// In the editor the object name shows the clip name, 1 or 0 for playing, and the volume, so
    /// ramps are visible live. Elsewhere only the clip name is used. Exceptions are swallowed so
    /// naming never interrupts playback.
    /// </summary>
    void setSoundName() {
        try
        {
            if (ToolUtils.isEditor())
            {
                if (isPlaying)
                {
                    this.gameObject.name = append(new string[] { clipName, "_1_", volume.ToString("f2") });
                }
                else
                {
                    this.gameObject.name = append(new string[] { clipName, "_0_", volume.ToString("f2") });
                }
            }
            else
            {
                this.gameObject.name = clipName;
            }
        }
        catch (Exception)
        {

        }
    }

    /*按照时间音效慢慢停止*/
    public void loopToStop(float tim) {
        // Starts a fade-out over tim seconds and sets the end time to now + tim, which arms a
        // play-end event for when the ramp should finish. If the ramp hits zero first, its stop
        // call clears the flag and the event is skipped.
        this.loopToShowTime = 0;		//显示中进行中直接掉其他的

        if (loopToHideTime > 0)
            return;

        this.disPlayEndEvt = true;
        this.loopToHideStep = 0;
        this.fadeTime = 0;
        this.loopToHideTime = tim * DortaviaEngConfig.targetFrameRate;
        soundEndTime = Time.unscaledTime + tim;

        if (resData != null)
            trace("sound loopToStop",resData.resId, tim);
    }

    /// <summary>
    /// Null until a loader exists; otherwise whatever clip the loader holds.
    /// </summary>
    public AudioClip getAudioClip() {
        if (loader == null)
            return null;

        return loader.getAudio();
    }

    /// <summary>
    /// Unlike the complete event, the error event is a new object on every failure.
    /// </summary>
    void onErrorHandle(DortaviaEvent evt) {
        this._isLoading = false;
        startTime = 0;
        var evt2 = new DortaviaEvent(DortaviaEventEnum.onErrorEvent);
        evt2.target = this;
        this.dispatchEvent(evt2);
    }

    public override void OnDestroy() {
        
        if (this.audioSc != null)
            this.audioSc.clip = null;
        this.audioSc = null;
        base.OnDestroy();
    }

    /// <summary>
    /// Resets all ramps before calling stop so that no ramp acts on the cleared state. isStop is
    /// cleared afterwards, so Update runs again, but with resData null the end and ramp checks do
    /// nothing. Loaders are kept only when delLd is false and delLoader is not set.
    /// </summary>
    public void unLoad(bool delLd = true) {
        fadeInVol = 0;
        fadeTime = 0;
        loopToHideTime = 0;
        loopToHideStep = 0;

        loopToShowStep = 0;
        loopToShowTime = 0;
        stop();
        this._isLoading = false;
        isStop = false;


        resData = null;

        if (delLd || delLoader)
        {
            if (loader != null)
            {
                loader.removeAllEventListener();
                loader.unload();
            }
            
            loader = null;

            if (lip_loader != null)
            {
                lip_loader.removeAllEventListener();
                lip_loader.unload();
            }
            lip_loader = null;
        }

        try
        {
            if (this.gameObject != null && ToolUtils.isEditor())
            {
                this.gameObject.name = "null";
            }
        }
        catch (Exception)
        {
            
        }
        

        if (this.audioSc != null)
        {
             this.audioSc.clip = null;
             this.audioSc.enabled = false;
        }

           
    }


    /// <summary>
    /// Caches a recording as an .amr file named after the URL. A cached file under 10 bytes is
    /// deleted and downloaded again. A valid cached file is loaded directly by passing an empty
    /// remote URL, and a missing file is downloaded to the cache path. Repeating the URL already
    /// held does nothing.
    /// </summary>
    public void playRecord(string url, string sc) {
        if (this.resData != null && this.resData.url == url)
            return;

        string n = StringUtils.getNameByURL(url);

        string localURL = DortaviaLuaUtil.getCachePath() + "/img/audio/" + n + ".amr";
        if (DortaviaIO.exitFile(localURL)) {
            bool isInvalid = false;
            try
            {
                if (DortaviaIO.getFileSize(localURL) < 10)
                {
                    DortaviaIO.DeleteFile(localURL);
                    isInvalid = true;
                }
            }
            catch (Exception){ }

            DortaviaDebug.loadLog("download sound111", url, localURL,isInvalid);
            if (isInvalid)
            {
                DortaviaIO.DeleteFile(localURL);
                _loadSound(url, localURL, sc);
                return;
            }
            _loadSound(string.Empty, localURL, sc);
        } else {

            DortaviaDebug.loadLog("download sound2222", url, localURL);
            DortaviaIO.DeleteFile(localURL);
            _loadSound(url, localURL, sc);
        }
    }

    /// <summary>
    /// With an empty url the local path becomes the load URL. Otherwise the remote URL is loaded
    /// and clientURL points at the local path.
    /// </summary>
    void _loadSound(string url, string localurl, string sc) {
        var d = new ResTempData();
        if (string.IsNullOrEmpty(url)) {
            d.url = localurl;
        } else {
            d.url = url;
            d.clientURL = localurl;
        }
        d.scene = sc;
        this.load(d);
    }

    ResTempData lip_resData;
    DortaviaLoader lip_loader;
    /// <summary>
    /// url2 is optional. Without it any pending lip request is released. With it a text asset is
    /// loaded in the same scene and mode as the clip.
    /// </summary>
    void loadLipRes() {
        if (string.IsNullOrEmpty(resData.url2)) {
            if (lip_loader != null)
                lip_loader.unload2();
            return;
        }
        lip_resData = new ResTempData();
        lip_resData.url = StringUtils.remove2Line(resData.url2);
        lip_resData.type = U3dObjectEnum.TextAsset_t;
        lip_resData.async = loadAsync;
        lip_resData.scene = resData.scene;

        if (lip_loader == null) {
            lip_loader = new DortaviaLoader();
            lip_loader.addEventListener(DortaviaEventEnum.onErrorEvent, lip_onErrorHandle);
            lip_loader.addEventListener(DortaviaEventEnum.onCompleteEvent, lip_onLoadComplete);
        } else
            lip_loader.unload2();
        lip_loader.load(lip_resData);
    }

    void lip_onErrorHandle(DortaviaEvent evt) {
        DortaviaDebug.loadLog("sound load error", resData.url2);
    }

    /// <summary>
    /// Stores the lip data on resData and disposes the loader, so the next load creates a fresh
    /// one. Because PlayLip needs both the clip and the text, it runs here and in onLoadComplete,
    /// and lip sync starts on whichever finishes last.
    /// </summary>
    void lip_onLoadComplete(DortaviaEvent evt) {
        resData.lip_s = lip_loader.getText();
        lip_loader.disposeAndDelCache();
        lip_loader = null;

        PlayLip();
    }

    public static bool stopLipOnPlayEnd = true;

    /// <summary>
    /// For each target of type ModelInfoEditor, it looks up the LipSync on the child named "body"
    /// once and caches it. It then binds this AudioSource and plays the lip data from time 0. The
    /// threshold is a static set on every call: the resData value if positive, otherwise 0.008.
    /// </summary>
    public void PlayLip() {
        if (string.IsNullOrEmpty(resData.lip_s)) {
            return;
        }
        if (audioSc.clip == null)
            return;

        if (this.resData.targets != null) {
            for (int i = 0; i < this.resData.targets.Count; i++) {
                ModelInfoEditor model = this.resData.targets[i] as ModelInfoEditor;
                if (model == null)
                    continue;
                if (model.lip == null) {
                    Transform child = model.transform.Find("body");
                    if (child != null) {
                        model.lip = child.gameObject.GetComponent<RogoDigital.Lipsync.LipSync>();
                    }
                }
                if (model.lip != null) {
                    model.lip.audioSource = audioSc;
                    model.lip.enabled = true;
                    if (resData.lip_minThresold > 0)
                    {
                        RogoDigital.Lipsync.TransformAnimationCurve.minThresold = resData.lip_minThresold;
                    }
                    else
                    {
                        RogoDigital.Lipsync.TransformAnimationCurve.minThresold = 0.008f;
                    }
                   
                    model.lip.Play(resData.lip_s, audioSc.clip, 0);
                }

            }
        }
    }

    /// <summary>
    /// Stops and disables every cached LipSync on the targets; targets never bound by PlayLip are
    /// skipped.
    /// </summary>
    public void stopLip() {
        if (this.resData != null && this.resData.targets != null) {
            for (int i = 0; i < this.resData.targets.Count; i++) {
                ModelInfoEditor model = this.resData.targets[i] as ModelInfoEditor;
                if (model != null && model.lip != null) {
                    model.lip.Stop(false);
                    model.lip.enabled = false;
                }
            }
        }
    }

    void unload_lip() {
    }

}
