/// <summary>
/// Defines the string names used as event keys, as static fields of DortaviaEventEnum. Also defines
/// a DortaviaMonoBehaviour subclass whose public methods each turn a call into a DortaviaEvent and
/// pass it to the inherited sendAppEvent. EventDispatcher matches listeners by exact,
/// case-sensitive dictionary key, so a listener must register with the same string the sender uses.
/// Every relay method checks the static battle_enabled switch first; skill0end and skill1end also
/// wait until playModelAnim has run once.
/// </summary>
public class DortaviaEventEnum
{
    /// <summary>
    /// The three download fields are the only ones here whose value differs from the field name:
    /// the underscore is dropped and the next letter capitalised. Searching for the string by field
    /// name therefore misses them.
    /// </summary>
    public static string downloadFile_complete = "downloadFileComplete"; //下载完成
    public static string downloadFile_progress = "downloadFileProgress"; //下载进度
    public static string downloadFile_error = "downloadFileError";       //下载错误


    /// <summary>
    /// These fields are public static, but neither const nor readonly, so any code can reassign one
    /// at runtime. Listeners registered under the old value would then stop matching events sent
    /// under the new one.
    /// </summary>
    public static string onKeepMouseDownEvent = "onKeepMouseDownEvent";
    public static string onClickEvent = "onClickEvent";
    public static string onMouseDownEvent = "onMouseDownEvent";
    public static string onMouseUpEvent = "onMouseUpEvent";
    public static string onDragStart = "onDragStart";
    public static string onDragDropRelease = "onDragDropRelease";
    public static string onDragDropMove = "onDragDropMove";
    public static string onChangeEvent = "onChangeEvent";
    public static string onChangeCompleteEvent = "onChangeCompleteEvent";
    public static string onCompleteEvent = "onCompleteEvent";
    /// <summary>
    /// This holds a different string from downloadFile_complete, so a listener on one is never
    /// reached by events sent with the other.
    /// </summary>
    public static string OnDownloadCompleteEvent = "OnDownloadCompleteEvent";
    public static string onProgressEvent = "onProgressEvent";
    public static string onCheckCrcProgressEvent = "onCheckCrcProgressEvent";
    public static string onUpdateEvent = "onUpdateEvent";
    public static string onErrorEvent = "onErrorEvent";
    public static string loadChangeEvent1 = "loadChangeEvent1";
    /// <summary>
    /// Each name is an independent key; a listener for a completion name receives nothing
    /// dispatched under the progress or error names.
    /// </summary>
    public static string onAllCompleteEvent = "onAllCompleteEvent";

    public static string onReconnectEvent = "onReconnectEvent"; //断线重连
    public static string onDisconnectEvent = "onDisconnectEvent"; //断线
    public static string onSubmitEvent = "onSubmitEvent"; //输入回车

    /// <summary>
    /// Show and hide are separate keys, so code that reacts to both must register twice.
    /// </summary>
    public static string popupwinShowEvent = "popupwinShowEvent";
    public static string popupwinHideEvent = "popupwinHideEvent";

    public static string addScrollTxtEvent = "addScrollTxtEvent";
    public static string addFloatTipEvent = "addFloatTipEvent";

    public static string boxItemsRenderCompleteEvent = "boxItemsRenderCompleteEvent";

    /// <summary>
    /// The three touch names are separate keys; registering for one receives none of the others.
    /// </summary>
    public static string touchStartEvent = "touchStartEvent";
    public static string touchEndEvent = "touchEndEvent";
    public static string touchMoveEvent = "touchMoveEvent";

    public static string changeSceneEvent = "changeSceneEvent";

    public static string moveEnd = "moveEnd";

    public static string battle_addHeadbar = "battle_addHeadbar";
    public static string battle_addFloatTip = "battle_addFloatTip";

    public static string ApplicationPause = "ApplicationPause";
    public static string ApplicationFocus = "ApplicationFocus";

    public static string selectedEvent = "selectedEvent";

    /// <summary>
    /// The chat login and connect names differ from loginSucEvent, so each success path needs its
    /// own listener.
    /// </summary>
    public static string loginSucEvent = "loginSucEvent";
    public static string chatLoginSucEvent = "chatLoginSucEvent";
    public static string chatConnectSucEvent = "chatConnectSucEvent";


    public static string boxQueryNewDataEvent = "boxQueryNewDataEvent";

    /// <summary>
    /// Left-button down and up are distinct keys; stageRightMouseDownEvent further below is a
    /// third.
    /// </summary>
    public static string stageLeftMouseDownEvent = "stageLeftMouseDownEvent";
    public static string stageLeftMouseUpEvent = "stageLeftMouseUpEvent";


    public static string roleBaseBodyCompleteEvent = "roleBaseBodyCompleteEvent";


    public static string backgroundLoadEvent = "backgroundLoadEvent";

    /// <summary>
    /// The m_ and s_ prefixes are part of the key, so these two names never match each other.
    /// </summary>
    public static string m_playEndEvent = "m_playEndEvent";
    public static string s_playEndEvent = "s_playEndEvent";

    /// <summary>
    /// The four connNet names are separate keys; a listener must register for each outcome it
    /// handles.
    /// </summary>
    public static string connNetSucEvent = "connNetSucEvent";

    public static string connNetRetryEvent = "connNetRetryEvent";

    public static string connNetFaultEvent = "connNetFaultEvent";

    public static string connNetDisEvent = "connNetDisEvent";

    public static string passTodayEvent = "passTodayEvent";

    public static string showTipEvent = "showTipEvent";

    public static string hideTipEvent = "hideTipEvent";

    public static string showFullModelEvent = "showFullModelEvent";

    public static string hideFullModelEvent = "hideFullModelEvent";

    public static string retrySocketEvent = "retrySocketEvent";

    public static string city_addHeadbar = "city_addHeadbar";

    public static string enterTriggArea = "enterTriggArea";

    public static string showOrHideTouchEvent = "showOrHideTouchEvent";

    public static string afterCreateRoleEvent = "afterCreateRoleEvent";

    /// <summary>
    /// Start and stop are separate keys with the spelling shown, and must be matched exactly as
    /// written.
    /// </summary>
    public static string startAtarPathEvent = "startAtarPathEvent";
    public static string stopAtarPathEvent = "stopAtarPathEvent";

    public static string quitGameEvent = "quitGameEvent";

    public static string hideScrollTxtEvent = "hideScrollTxtEvent";

    public static string changeServerEvent = "changeServerEvent";

    public static string boxScrollReflashEvent = "boxScrollReflashEvent";

    public static string showConfirmEvent = "showConfirmEvent";

    public static string hideConfirmEvent = "hideConfirmEvent";

    public static string accordionEvent = "accordionEvent";
    public static string accordionShrinkEvent = "accordionShrinkEvent";

    public static string zoomBigEvent = "zoomBigEvent";

    public static string zoomSmallEvent = "zoomSmallEvent";

    public static string t_onEndEvent = "t_onEndEvent";

    public static string onTextLinkEvent = "onTextLinkEvent";

    public static string onGridPageMoveEndEvent = "onGridPageMoveEndEvent";


    public static string stageRightMouseDownEvent = "stageRightMouseDownEvent";

    public static string OnSelectImagePath = "OnSelectImagePath";


    /// <summary>
    /// The login success, failure and restart names below are each distinct keys, as is
    /// OnLoginSuccessWithoutTokenEvent further down.
    /// </summary>
    public static string OnLoginSuccessEvent = "OnLoginSuccessEvent";
    public static string OnLoginFailedEvent = "OnLoginFailedEvent";
    public static string RestartState = "RestartState";
    public static string OnShareCompleteEvent = "OnShareCompleteEvent";
    public static string OnCloseShare = "OnCloseShare";

    public static string OnUploadIconEvent = "OnUploadIconEvent";

    public static string OnTrailorEndEvent = "OnTrailorEndEvent";

    public static string OnOpenTailorEvent = "OnOpenTailorEvent";

    public static string OnSendTrailTextureEvent = "OnSendTrailTextureEvent";

    public static string continueMouseDownEvent = "continueMouseDownEvent";

    public static string ModelClientEvent = "ModelClientEvent";

    public static string OnSendFeedBackEvent = "OnSendFeedBackEvent";

    public static string SelectServerSceneLoadOKEvent = "SelectServerSceneLoadOKEvent";

    public static string NativeEditEvent = "NativeEditEvent";
    public static string onFillAmountEndEvent = "onFillAmountEndEvent";
    public static string SDKRestartState = "SDKRestartState";
    public static string VoiceRecordCallbackEvent = "VoiceRecordCallbackEvent";
    public static string VoiceRecordUploadedEndEvent = "VoiceRecordUploadedEndEvent";
    /// <summary>
    /// Matched only as spelled here, letter for letter, like every other key in this class.
    /// </summary>
    public static string VoideTanslateCallbackEvent = "VoideTanslateCallbackEvent";
    public static string VoidePlayCallbackEvent = "VoidePlayCallbackEvent";


    public static string OnMouseInEvent = "OnMouseInEvent";
    public static string OnMouseOutEvent = "OnMouseOutEvent";

    public static string OnRealNameCompleteEvent = "OnRealNameCompleteEvent";

    /// <summary>
    /// The room names and OnMemberVoice are separate keys; nothing in this class ties them
    /// together.
    /// </summary>
    public static string OnJoinRoomComplete = "OnJoinRoomComplete";
    public static string OnQuitRoomComplete = "OnQuitRoomComplete";
    public static string OnChangeRoomComplete = "OnChangeRoomComplete";
    public static string OnMemberVoice = "OnMemberVoice";


    public static string OnAndroidKeyBoardHightEvent = "OnAndroidKeyBoardHightEvent";

    public static string loadServerListErrorEvent = "loadServerListErrorEvent";

    public static string loadMultiPickerEvent = "loadMultiPickerEvent";

    public static string uploadIconServerErrorEvent = "uploadIconServerErrorEvent";

    public static string uploadIconServerSucceedEvent = "uploadIconServerSucceedEvent";

    public static string choiceUploadIconErrorEvent = "choiceUploadIconErrorEvent";

    public static string onScrollEvent = "onScrollEvent";

    public static string shakePhoneEvent = "shakePhoneEvent";


    public static string doSendServerInfo = "doSendServerInfo";

    public static string doGameAssistantLogin = "doGameAssistantLogin";

    public static string doTouristsTurn = "doTouristsTurn";

    public static string onBackBtnClickEvent = "onBackBtnClickEvent";

    public static string OnInitFailedFromSDK = "OnInitFailedFromSDK";



    /// <summary>
    /// These three award names are distinct keys, dispatched and listened to independently.
    /// </summary>
    public static string doAwardInviteInfoEvent = "doAwardInviteInfoEvent"; //拉取好友信息事件

    public static string doAwardInviteActiveEvent = "doAwardInviteActiveEvent"; //领取激活奖励事件

    public static string doAwardInviteRoleEvent = "doAwardInviteRoleEvent";//领取格式化奖励事件


    public static string OnTranslateComplete = "OnTranslateComplete"; //翻译完成

    public static string OnSaveImageFail = "OnSaveImageFail";
    public static string OnSaveImageSucc = "OnSaveImageSucc";

    public static string OnLoginSuccessWithoutTokenEvent = "OnLoginSuccessWithoutTokenEvent";
    public static string OnLoginServerSuccessEvent = "OnLoginServerSuccessEvent";
    public static string OnQueryNaverBindStatusEvent = "OnQueryNaverBindStatusEvent";
    public static string OnNaverBindSuccessEvent = "OnNaverBindSuccessEvent";
    public static string OnOpenCafeForumEvent = "OnOpenCafeForumEvent";
    public static string OnNaverScreenshotsEvent = "OnNaverScreenshotsEvent";



    public static string getScreenShotBackEvent = "getScreenShotBackEvent"; // 替换图片
    public static string changeLangEvent = "changeLangEvent"; // 切换语言

    public static string startCrcCheckEvent = "startCrcCheckEvent";
    public static string gameErrorEvent = "gameErrorEvent";

    public static string stopPlayEvent = "stopPlayEvent";
    public static string startPlayEvent = "startPlayEvent";


    // ---------UIJoystickCamera
    public static string Joystick_OnBeginDrag = "Joystick_OnBeginDrag"; // Joystick_OnBeginDrag
    /// <summary>
    /// Each field's trailing comment repeats its own value.
    /// </summary>
    public static string Joystick_OnDrag = "Joystick_OnDrag"; // Joystick_OnDrag
    public static string Joystick_OnEndDrag = "Joystick_OnEndDrag"; // Joystick_OnEndDrag


    /// <summary>
    /// These strings match the names of Unity's physics messages, but here they are only dispatcher
    /// keys. Nothing in this file connects them to Unity callbacks.
    /// </summary>
    public static string OnCollisionEnter = "OnCollisionEnter";
    public static string OnCollisionStay = "OnCollisionStay";
    public static string OnCollisionExit = "OnCollisionExit";
    public static string OnTriggerEnter = "OnTriggerEnter";
    public static string OnTriggerStay = "OnTriggerStay";
    public static string OnTriggerExit = "OnTriggerExit";
    public static string twoTouchMoveEvent = "twoTouchMoveEvent";


    //AR
    public static string doCloseDataStationEvent = "doCloseDataStationEvent";

    /// <summary>
    /// Success and failure are separate keys, so a listener that needs both outcomes must register
    /// for each.
    /// </summary>
    public static string arFind_suc_event = "arFind_suc_event";
    public static string arFind_fal_event = "arFind_fal_event";

}

/// <summary>
/// gameobject的方法发送到Csharp处理事件
/// </summary>
public class DortaviaEventGameobject : DortaviaMonoBehaviour
{
    /// <summary>
    /// Static, so the switch covers every instance at once. While it is false, each relay returns
    /// before building an event.
    /// </summary>
    public static bool battle_enabled = false;
    /// <summary>
    /// Set by playModelAnim; nothing in this class clears it. After one playModelAnim call while
    /// enabled, skill0end and skill1end pass their second gate from then on.
    /// </summary>
    public static bool _playModelAnimed = false;

    /// <summary>
    /// The flag is set only after the battle_enabled check passes, so calls made while disabled
    /// leave it unchanged.
    /// </summary>
    public void playModelAnim(string s)
    {
        if (!battle_enabled) return;
        _playModelAnimed = true;
        // Each relay sends an event named after its method, with the string argument as data when
        // it takes one. These names are literals, not taken from DortaviaEventEnum.
        DortaviaEvent evt = new DortaviaEvent("playModelAnim");
        evt.data = s;
        sendAppEvent(evt);
    }

    /// <summary>
    /// Needs both battle_enabled and an earlier playModelAnim call; otherwise it returns without
    /// sending.
    /// </summary>
    public void skill0end()
    {
        if (!battle_enabled) return;
        if (!_playModelAnimed) return;
        DortaviaEvent evt = new DortaviaEvent("skill0end");
        sendAppEvent(evt);
    }

    /// <summary>
    /// Same two gates as skill0end.
    /// </summary>
    public void skill1end()
    {
        if (!battle_enabled) return;
        if (!_playModelAnimed) return;
        DortaviaEvent evt = new DortaviaEvent("skill1end");
        sendAppEvent(evt);
    }


    /// <summary>
    /// Checks only battle_enabled, so it can fire before any playModelAnim call.
    /// </summary>
    public void skill1hit()
    {
        if (!battle_enabled) return;
        DortaviaEvent evt = new DortaviaEvent("skill1hit");
        sendAppEvent(evt);
    }

    /// <summary>
    /// Passes s through unchanged as data, including null.
    /// </summary>
    public void camInter(string s)
    {

        if (!battle_enabled) return;
        DortaviaEvent evt = new DortaviaEvent("camInter");
        evt.data = s;
        sendAppEvent(evt);
    }


    /// <summary>
    /// Passes s through unchanged as data, like camInter, under a different key.
    /// </summary>
    public void camOut(string s)
    {


        if (!battle_enabled) return;
        DortaviaEvent evt = new DortaviaEvent("camOut");
        evt.data = s;
        sendAppEvent(evt);
    }

    /// <summary>
    /// Takes no argument, so data keeps the null set by the constructor default.
    /// </summary>
    public void camZero()
    {

        if (!battle_enabled) return;
        DortaviaEvent evt = new DortaviaEvent("camZero");
        sendAppEvent(evt);
    }

    /// <summary>
    /// The payload is the raw string s; this relay does not parse or check it.
    /// </summary>
    public void playFlyEffect(string s)
    {
        if (!battle_enabled) return;
        DortaviaEvent evt = new DortaviaEvent("playFlyEffect");
        evt.data = s;
        sendAppEvent(evt);
    }


    /// <summary>
    /// Checks only battle_enabled, like the other single-argument relays.
    /// </summary>
    public void fullScreen(string s)
    {
        if (!battle_enabled) return;
        DortaviaEvent evt = new DortaviaEvent("fullScreen");
        evt.data = s;
        sendAppEvent(evt);
    }

    /// <summary>
    /// Sends under the key "enterQTE" with s as data.
    /// </summary>
    public void enterQTE(string s)
    {
        if (!battle_enabled) return;
        DortaviaEvent evt = new DortaviaEvent("enterQTE");
        evt.data = s;
        sendAppEvent(evt);
    }

    /// <summary>
    /// Sends under the key "replayQTE" with s as data; it has no link to enterQTE in this class.
    /// </summary>
    public void replayQTE(string s)
    {
        if (!battle_enabled) return;
        DortaviaEvent evt = new DortaviaEvent("replayQTE");
        evt.data = s;
        sendAppEvent(evt);
    }

    /// <summary>
    /// Passes s unchanged as data; the string is not converted to any rotation value here.
    /// </summary>
    public void rotation(string s)
    {
        if (!battle_enabled) return;
        DortaviaEvent evt = new DortaviaEvent("rotation");
        evt.data = s;
        sendAppEvent(evt);
    }

}
