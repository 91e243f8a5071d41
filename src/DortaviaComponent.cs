/*
 * Gives a uGUI object string-named pointer, drag, animation and completion events, and adds
 * helpers for size, rects, alpha and materials. Calling addEventListener with a pointer event name
 * puts that name in evt_caches and registers the component with DortaviaCompRenderQueue. Later,
 * callMouseEvent turns each queued name into an entry on one shared EventTrigger. Each entry calls
 * a virtual on*Handle method, which checks the DortaviaInputManager gates and isEnable and then
 * dispatches a DortaviaEvent. Drag entries also forward to the nearest parent item render and
 * scroll rects. They keep mouseDraged and saveMouseDownPos up to date, and a drag can swallow the
 * next click.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;


/// <summary>
/// The EventTrigger callbacks are delegates bound to virtual methods, so a subclass override of an
/// on*Handle, create* or *Impl method takes effect without re-registering. The empty load hooks and
/// needCheckLoad are meant to be supplied by subclasses.
/// </summary>
public class DortaviaComponent : DortaviaMonoBehaviour, IDortaviaRenderLoader, IDortaviaLoaderTarget {
    /// <summary>
    /// 检查拖动灵敏度
    /// </summary>
    public bool _EnableCheckDensitivity = false;
    public bool EnableCheckDensitivity {
        get { return _EnableCheckDensitivity; }
        set { _EnableCheckDensitivity = value; }
    }
    /// <summary>
    /// Set by checkSensitivity during a drag and cleared by clearSensitivity at drag begin and end.
    /// If a click arrives while it is set, onClickHandle swallows that click and resets the flag.
    /// </summary>
    protected bool mouseDraged = false;
    /// <summary>
    /// Input.mousePosition captured by clearSensitivity. It is the reference point for the per-axis
    /// threshold test.
    /// </summary>
    protected Vector3 saveMouseDownPos = new Vector3();
    /// <summary>
    /// Threshold in screen pixels, checked per axis. Example: start (100,100), move to (108,95)
    /// gives dx 8 and dy -5, so not dragged. A move to (111,100) gives dx 11 &gt; 10, so dragged.
    /// </summary>
    protected float c_sensitivity = 10f;

    public bool _IsMouseEventWithoutDelay = false;
    /// <summary>
    /// When false, the down, up, move, in and out handlers run only while
    /// DortaviaInputManager._buttonClick is true. onClickHandle does not check either flag.
    /// </summary>
    public bool IsMouseEventWithoutDelay {
        get { return _IsMouseEventWithoutDelay; }
        set { _IsMouseEventWithoutDelay = value; }
    }

    public bool IsFocus = true;
    public int sortingOrder = 0;
    public int depth = 0;
    public int childCount = 0;
    /// <summary>
    /// Starts false and is never read back from the Graphic. Assigning false before any true
    /// assignment therefore returns at the equality check and leaves the Graphic's own
    /// raycastTarget as it was.
    /// </summary>
    private bool _raycastTarget = false;
    private Graphic gameObjGrap = null;
    /// <summary>
    /// Returns false in this class. Subclasses that take part in queued loading override it.
    /// </summary>
    public virtual bool needCheckLoad() {
        return false;
    }
    /// <summary>
    /// Only a real change reaches the Graphic. The Graphic is looked up on the first change and
    /// cached. Without a Graphic, only the stored flag changes.
    /// </summary>
    public bool raycastTarget {
        set {
            if (_raycastTarget == value) {
                return;
            }
            _raycastTarget = value;
            // A failed lookup is not remembered, so the next change searches the object again.
            if (gameObjGrap == null) {
                gameObjGrap = this.getGameObject().GetComponent<Graphic>();
            }
            if (gameObjGrap != null) {
                gameObjGrap.raycastTarget = value;
            }
        }
        get { return _raycastTarget; }
    }


    /// <summary>
    /// Cached content transform of this object's own scroll component; see getGridContent.
    /// </summary>
    private Transform _gridCont = null;
    /// <summary>
    /// Takes content from the first of ScrollRect, DortaviaScrollRect and DortaviaScrollRectSimple found
    /// on this object. Only a non-null result is cached, so when none exists the lookup runs again
    /// on every call.
    /// </summary>
    protected Transform getGridContent() {
        if (_gridCont == null) {
            ScrollRect a = GetComponent<ScrollRect>();
            if (a) {
                _gridCont = a.content;
            } else {
                DortaviaScrollRect b = GetComponent<DortaviaScrollRect>();
                if (b) {
                    _gridCont = b.content;
                } else {
                    DortaviaScrollRectSimple c = GetComponent<DortaviaScrollRectSimple>();
                    if (c) {
                        _gridCont = c.content;
                    }
                }
            }
        }
        return _gridCont;
    }

    public string loadGroup = "";
    /// <summary>
    /// Empty in this class, as are stopLoadInQueue and removeLoadInQueue. They are hooks for
    /// subclasses that load content in queue groups.
    /// </summary>
    public virtual void startLoadInQueue() {

    }

    public virtual void stopLoadInQueue() {

    }

    public virtual void removeLoadInQueue() {

    }

    /// <summary>
    /// Makes this override run once even if Dispose is called again. It is set before the base
    /// isDispose check, so a second call returns here first.
    /// </summary>
    private bool _child_dispose = false;
    /// <summary>
    /// Order matters: the own flag is set, then the method returns if the base is already disposed.
    /// Otherwise base.Dispose runs first and the animation watcher is stopped afterwards. If the
    /// base was disposed by another path, animatCor is not stopped here.
    /// </summary>
    public override void Dispose() {
        if(_child_dispose){
            return;
        }
        _child_dispose = true;
        if (isDispose) {
            return;
        }
        base.Dispose();
        if (animatCor != null) {
            // Exceptions from StopCoroutine are swallowed, so the fields below are still cleared.
            try {
                StopCoroutine(animatCor);
            } catch (System.Exception) {
            }
        }
        animatCor = null;
        animat = null;
    }

    [HideInInspector]
    public string tips = "";
    private bool _isDragTarget = false;
    public bool isDragTarget {
        set { _isDragTarget = value; }
        get { return _isDragTarget; }
    }
   
    /// <summary>
    /// Has no effect in this class whether panel is set or not. Subclasses override it to apply the
    /// colour.
    /// </summary>
    public virtual void setColor(UnityEngine.Color32 c) {
        if (panel != null) {
            return;
        }
    }

    /// <summary>
    /// Forwards to panel. The getter returns -1 when there is no panel, and the setter then does
    /// nothing.
    /// </summary>
    public virtual float fillAmount {
        set { if (panel != null) { panel.fillAmount = value; } }
        get {
            if (panel != null) {
                return panel.fillAmount;
            }
            return -1;
        }
    }

    private float _keepMouseDownTime = 0;
    /// <summary>
    /// Values above 1 turn on long press by adding down and up listeners. Values of 1 or less
    /// remove them. Example: 1.5 adds them, 0.5 removes them. Because the overridden
    /// addEventListener is used, enabling also queues the pointer-down and pointer-up trigger
    /// entries.
    /// </summary>
    public float keepMouseDownTime {
        set {
            _keepMouseDownTime = value;
            if (value > 1) {
                addEventListener(DortaviaEventEnum.onMouseDownEvent, _onKeepMouseDown);
                addEventListener(DortaviaEventEnum.onMouseUpEvent, _onKeepMouseUp);
            } else {
                removeEventListener(DortaviaEventEnum.onMouseDownEvent, _onKeepMouseDown);
                removeEventListener(DortaviaEventEnum.onMouseUpEvent, _onKeepMouseUp);
            }
        }
        get { return _keepMouseDownTime; }
    }

    /// <summary>
    /// Real time of the most recent press, written on each press.
    /// </summary>
    private float keepMouseDownStartTime = 0;
    /// <summary>
    /// Id of the pending long-press timer. It is -1 until the first press and is passed to
    /// clearSetTimeout before every new timer.
    /// </summary>
    int keepMouseDownTimerId = -1;
    /// <summary>
    /// Each press cancels any pending timer and starts a new one for keepMouseDownTime. Rapid
    /// presses therefore restart the wait, and onKeepMouseDownEvent fires only if no release
    /// cancels it first.
    /// </summary>
    private void _onKeepMouseDown(DortaviaEvent evt) {
        keepMouseDownStartTime = DortaviaTimeUtils.getRealTime();
        clearSetTimeout(keepMouseDownTimerId);
        keepMouseDownTimerId = setTimeout(_keepMouseDownStartTimeTimeout, keepMouseDownTime, "keepMouseDownTime");
    }

    private void _keepMouseDownStartTimeTimeout(params object[] args) {
        dispatchEvent(DortaviaEventEnum.onKeepMouseDownEvent);
    }

    /// <summary>
    /// The release cancels the pending long press. onMouseUpHandle also cancels it directly, even
    /// when it dispatches to another component.
    /// </summary>
    private void _onKeepMouseUp(DortaviaEvent evt) {
        clearSetTimeout(keepMouseDownTimerId);
    }

    protected bool _myAwake = false;


    /// <summary>
    /// Runs at most once per instance. On PC, when not disposed, it logs an error if any local
    /// coordinate exceeds 20000. Only the positive side is checked: x = 25000 logs, x = -25000 does
    /// not.
    /// </summary>
    protected virtual void myAwake() {
        if (_myAwake == true) {
            return;
        }
        _myAwake = true;
        if (ToolUtils.isPC() && !isDispose) {
            try {
                if (transform.localPosition.x > 20000f ||
                   transform.localPosition.y > 20000f ||
                   transform.localPosition.z > 20000f) {
                    DortaviaDebug.LogError("component position is max ", UGUITools.GetHierarchy(this.gameObject));
                }
            } catch (System.Exception) {
            }
        }
    }

    /// <summary>
    /// Public entry to myAwake. After the first run, further calls do nothing.
    /// </summary>
    public void forceInit() {
        myAwake();
    }


    /// <summary>
    /// The single EventTrigger that holds every entry this class creates. addEventTrigger sets it
    /// and removeEventTrigger destroys it.
    /// </summary>
    protected UnityEngine.EventSystems.EventTrigger _eventTrigger = null;

    /// <summary>
    /// Animation state shared by playAnim, waitAnimEnd, stopAnim and Dispose. animatCor is the
    /// coroutine that waits for the clip to finish.
    /// </summary>
    Animation animat = null;
    Coroutine animatCor = null;
    bool animLoop = false;

    /// <summary>
    /// Nearest ancestors found through the find_parent* methods. The search starts at this object's
    /// own transform, so a component on this object counts.
    /// </summary>
    protected DortaviaItemRender _parentDortaviaItemRender = null;
    protected DortaviaScrollRect _parentDortaviaScrollRect = null;
    protected ScrollRect _parentScrollRect = null;
    protected DortaviaChatTextAreaScroll _parentDortaviaChatTextAreaScroll = null;

    /// <summary>
    /// Once a flag is true the lookup never runs again, so a null result stays cached even if the
    /// hierarchy changes later.
    /// </summary>
    private bool find_parentDortaviaItemRender_ed = false;
    private bool find_parentDortaviaScrollRect_ed = false;
    private bool find_parentScrollRect_ed = false;
    private bool find_parentDortaviaChatTextAreaScroll_ed = false;

    /// <summary>
    /// addDragEvent records only the entries it creates, so removeDragEvent removes exactly those.
    /// There is only one Drag entry: whichever of createMouseMoveHandle and addDragEvent runs first
    /// sets its callback, and the other reuses it without recording it.
    /// </summary>
    private UnityEngine.EventSystems.EventTrigger.Entry entryBeginDrag = null;
    private UnityEngine.EventSystems.EventTrigger.Entry entryEndDrag = null;
    private UnityEngine.EventSystems.EventTrigger.Entry entryDrag = null;
    /// <summary>
    /// 组件位置
    /// </summary>
    public UnityEngine.Vector2 getSize() {
        // Returns the laid-out rect size, or zero without a RectTransform. setSize writes
        // sizeDelta, so reading and writing match only when the anchors do not stretch. Example:
        // width stretched in a 200-wide parent with sizeDelta.x -20 reads 180. Setting height then
        // writes sizeDelta.x 180, making the width 380.
        UnityEngine.Vector2 r_v2 = UnityEngine.Vector2.zero;
        if (rectTransform != null) {
            r_v2.x = rectTransform.rect.size.x;
            r_v2.y = rectTransform.rect.size.y;
            return r_v2;
        }
        return r_v2;
    }

    /// <summary>
    /// The assert reports a missing RectTransform. The null check then skips the write instead of
    /// throwing.
    /// </summary>
    public void setSize(UnityEngine.Vector2 v) {
        DortaviaDebug.Assert(this.rectTransform != null, "RectTransform is null !!!");
        if (rectTransform != null) {
            rectTransform.sizeDelta = new UnityEngine.Vector2(v.x, v.y);
        }
    }

    public float height {
        get {
            return getSize().y;
        }

        // Keeps the current width and replaces only y. The width setter below does the reverse.
        set {
            UnityEngine.Vector2 v2 = this.getSize();
            v2.y = value;
            this.setSize(v2);
        }
    }
    public float width {
        get {
            return getSize().x;
        }

        set {
            UnityEngine.Vector2 v2 = this.getSize();
            v2.x = value;
            this.setSize(v2);
        }
    }

    /// <summary>
    /// World position of the rect centre. The centre is in local space, so it goes through
    /// TransformPoint.
    /// </summary>
    public UnityEngine.Vector3 localToGlobalPoint() {
        return rectTransform.TransformPoint(rectTransform.rect.center);
    }

    /// <summary>
    /// Vector2转换Vector3
    /// </summary>
    public UnityEngine.Vector3 PointVec2ToVec3() {
        // The local rect centre is divided by the screen size to form viewport coordinates, with z
        // 0 as the distance from the camera. Example: centre (50,25) on a 1000x500 screen gives
        // viewport (0.05,0.05,0) for battleMiddleCam. A centred pivot gives (0,0), the view's
        // bottom-left corner.
        Vector2 center = rectTransform.rect.center;
        Vector3 v3 = new UnityEngine.Vector3(center.x / Screen.width, center.y / Screen.height, 0);
        return DortaviaCore.battleMiddleCam.ViewportToWorldPoint(v3);
    }

    /// <summary>
    ///  填充
    /// </summary>
    public void addRectTransform() {
        // Writes the base _rectTransform field directly, so rectTransform returns the new
        // component from now on.
        if (rectTransform == null) {
            _rectTransform = this.getGameObject().AddComponent<UnityEngine.RectTransform>();
        }
    }
    /// <summary>
    /// Returns sizeDelta, not a sprite size. getOriginalSize returns the rect size instead, and the
    /// two differ under stretched anchors.
    /// </summary>
    public UnityEngine.Vector2 getSpriteSize() {
        return rectTransform.sizeDelta;
    }


    public UnityEngine.Vector2 getOriginalSize() {
        return this.getSize();
    }
    /// <summary>
    /// 按钮声音绑定
    /// </summary>

    [SerializeField]
    private string _bindSoundId = string.Empty;
    /// <summary>
    /// A non-empty id adds the mouse-down listener that reports the id to Lua, and an empty id
    /// removes it. Values loaded through the serialized field do not run this setter, so no
    /// listener exists until code assigns the property.
    /// </summary>
    public string bindSoundId {
        get {
            return _bindSoundId;
        }
        set {
            _bindSoundId = value;
            if (!string.IsNullOrEmpty(value)) {
                addEventListener(DortaviaEventEnum.onMouseDownEvent, onCompDownHandle);
            } else {
                removeEventListener(DortaviaEventEnum.onMouseDownEvent, onCompDownHandle);
            }
        }
    }

    void onCompDownHandle(DortaviaEvent e) {
        // Sends the bound id and SceneEnum.scene0 to the Lua function DortaviaCStoLua.buttonClick on
        // each press.
        DortaviaCallLuaTool.callLua("DortaviaCStoLua.buttonClick", _bindSoundId, SceneEnum.scene0);
    }
    /// <summary>
    /// 实现addEventListener
    /// </summary>
    public void removeEventTrigger() {
        // Clears and destroys the trigger. Pointer events stop until a pointer event name is
        // queued again through addEventListener and callMouseEvent runs, because listeners that
        // are already registered do not recreate entries.
        if (_eventTrigger != null) {
            _eventTrigger.triggers.RemoveRange(0, _eventTrigger.triggers.Count);
            UnityEngine.Object.Destroy(_eventTrigger);
            _eventTrigger = null;
        }
    }

    /// <summary>
    /// Only the first call, while _eventTrigger is null, finds or adds the EventTrigger. It then
    /// discards any entries the trigger already had, so only entries made by this class exist. If
    /// an exception occurs, _eventTrigger may stay null, and every caller checks for that.
    /// </summary>
    protected void addEventTrigger() {
        GameObject go = null;
        try {
            go = this.getGameObject();
        } catch (System.Exception) {
            return;
        }
        if (go == null) {
            return;
        }
        if (_eventTrigger == null) {
            try {
                _eventTrigger = this.getGameObject().GetComponent<UnityEngine.EventSystems.EventTrigger>();

                if (_eventTrigger == null) {
                    _eventTrigger = this.getGameObject().AddComponent<UnityEngine.EventSystems.EventTrigger>();
                }
                if (_eventTrigger.triggers != null) {
                    _eventTrigger.triggers.RemoveRange(0, _eventTrigger.triggers.Count);
                }
                _eventTrigger.triggers = new System.Collections.Generic.List<UnityEngine.EventSystems.EventTrigger.Entry>();
            } catch (System.Exception) {
            }
        }
    }

    /// <summary>
    /// Pointer event names waiting for trigger entries, without duplicates. Only callMouseEvent
    /// drains it.
    /// </summary>
    List<string> evt_caches = new List<string>();
    /// <summary>
    /// Returns without clearing when disposed or destroyed by the system, so the names stay queued.
    /// Otherwise each queued name gets its entry and the list is emptied.
    /// </summary>
    public void callMouseEvent() {
        if (isDispose || destroyFromSys) {
            return;
        }
        for (int i = 0; i < evt_caches.Count; i++) {
            _callMouseEvt(evt_caches[i]);
        }
        evt_caches.Clear();
    }

    /// <summary>
    /// The three drag names all call addDragEvent. It creates only missing entries, so calling it
    /// repeatedly adds nothing.
    /// </summary>
    protected virtual void _callMouseEvt(string evtName) {
        if (evtName == DortaviaEventEnum.onClickEvent) {
            this.createClickEvent();
        }
        if (evtName == DortaviaEventEnum.onMouseUpEvent) {
            this.createMouseUpHandle();
        }
        if (evtName == DortaviaEventEnum.onMouseDownEvent) {
            this.createMouseDownHandle();
        }
        if (evtName == DortaviaEventEnum.touchMoveEvent) {
            this.createMouseMoveHandle();
        }
        if (evtName == DortaviaEventEnum.onDragStart) {
            this.addDragEvent();
        }
        if (evtName == DortaviaEventEnum.onDragDropMove) {
            this.addDragEvent();
        }
        if (evtName == DortaviaEventEnum.onDragDropRelease) {
            this.addDragEvent();
        }
        if (evtName == DortaviaEventEnum.OnMouseInEvent) {
            this.createMouseInHandle();
        }
        if (evtName == DortaviaEventEnum.OnMouseOutEvent) {
            this.createMouseOutHandle();
        }
    }

    /// <summary>
    /// Each name is queued once. Only a newly queued name registers this component with
    /// DortaviaCompRenderQueue.
    /// </summary>
    void addMouseEvtCache(string s) {
        if (evt_caches.IndexOf(s) == -1) {
            evt_caches.Add(s);
            DortaviaCompRenderQueue.c_add(this);
        }
    }

    /// <summary>
    /// Queues the trigger entry before the base registers the listener. Names other than the nine
    /// pointer names pass straight through.
    /// </summary>
    public override void addEventListener(string evtName, DortaviaEvent.EventCallback callback, string sign = "") {
        _addMouseEvt(evtName);
        base.addEventListener(evtName, callback, sign);
    }

    /// <summary>
    /// Recognises the same nine names that _callMouseEvt handles. A name added here without a case
    /// there would stay queued without an entry.
    /// </summary>
    private void _addMouseEvt(string evtName) {
        if (evtName == DortaviaEventEnum.onClickEvent) {
            this.addMouseEvtCache(evtName);
        }
        if (evtName == DortaviaEventEnum.onMouseUpEvent) {
            this.addMouseEvtCache(evtName);
        }
        if (evtName == DortaviaEventEnum.onMouseDownEvent) {
            this.addMouseEvtCache(evtName);
        }
        if (evtName == DortaviaEventEnum.touchMoveEvent) {
            this.addMouseEvtCache(evtName);
        }
        if (evtName == DortaviaEventEnum.onDragStart) {
            this.addMouseEvtCache(evtName);
        }
        if (evtName == DortaviaEventEnum.onDragDropMove) {
            this.addMouseEvtCache(evtName);
        }
        if (evtName == DortaviaEventEnum.onDragDropRelease) {
            this.addMouseEvtCache(evtName);
        }
        if (evtName == DortaviaEventEnum.OnMouseInEvent) {
            this.addMouseEvtCache(evtName);
        }
        if (evtName == DortaviaEventEnum.OnMouseOutEvent) {
            this.addMouseEvtCache(evtName);
        }
    }

    /// <summary>
    /// The int-callback overload follows the same queueing path as the delegate overload.
    /// </summary>
    public override void addEventListener(string evtName, int callback, string sign = "") {
        _addMouseEvt(evtName);
        base.addEventListener(evtName, callback, sign);
    }

    //************************************事件添加功能********************************
    /***
     * 找指定Event参数
     */
    protected UnityEngine.EventSystems.EventTrigger.Entry findEventEntry(UnityEngine.EventSystems.EventTriggerType type) {
        if (_eventTrigger == null) {
            return null;
        }
        for (int i = 0; i < this._eventTrigger.triggers.Count; i++) {
            UnityEngine.EventSystems.EventTrigger.Entry e = _eventTrigger.triggers[i];
            if (e.eventID == type) {
                return e;
            }
        }
        return null;
    }

    /***
     * 添加触发
     * type:触发事件类型
     * callback:触发回调
     */
    protected void _addCallback(UnityEngine.EventSystems.EventTrigger.Entry entry, UnityEngine.EventSystems.EventTriggerType type, UnityEngine.Events.UnityAction<UnityEngine.EventSystems.BaseEventData> callback) {
        // Without a trigger or an entry, nothing is added. Otherwise the entry's type is
        // overwritten and it gets a fresh TriggerEvent holding only this callback before being
        // appended.
        if (_eventTrigger == null) {
            return;
        }
        if (entry == null) {
            return;
        }
        entry.eventID = type;
        entry.callback = new UnityEngine.EventSystems.EventTrigger.TriggerEvent();
        entry.callback.AddListener(callback);
        _eventTrigger.triggers.Add(entry);
    }

    /***
     * 移除触发
     */
    protected bool _removeCallback(UnityEngine.EventSystems.EventTrigger.Entry removeEntry) {
        // Matches by reference and removes the first match only. Returns false when the entry is
        // not in the list or there is no trigger.
        if (_eventTrigger == null) {
            return false;
        }
        for (int i = 0; i < this._eventTrigger.triggers.Count; i++) {
            UnityEngine.EventSystems.EventTrigger.Entry e = _eventTrigger.triggers[i];
            if (e == removeEntry) {
                _eventTrigger.triggers.RemoveAt(i);
                return true;
            }
        }
        return false;
    }


    protected virtual void createClickEvent() {
        this.addEventTrigger();
        if (_eventTrigger == null) {
            return;
        }
        // At most one PointerClick entry exists. If one is found, nothing is added, so the click
        // handler is never bound twice.
        UnityEngine.EventSystems.EventTrigger.Entry entry = this.findEventEntry(UnityEngine.EventSystems.EventTriggerType.PointerClick);
        if (entry == null) {
            entry = new UnityEngine.EventSystems.EventTrigger.Entry();
            UnityEngine.Events.UnityAction<UnityEngine.EventSystems.BaseEventData> call = new UnityEngine.Events.UnityAction<UnityEngine.EventSystems.BaseEventData>(onClickHandle);
            this._addCallback(entry, UnityEngine.EventSystems.EventTriggerType.PointerClick, call);
        }
    }

    /// <summary>
    /// Same pattern as createClickEvent for PointerDown, with an early return in place of the
    /// nested block.
    /// </summary>
    protected virtual void createMouseDownHandle() {
        this.addEventTrigger();
        if (_eventTrigger == null) {
            return;
        }
        UnityEngine.EventSystems.EventTrigger.Entry entry = this.findEventEntry(UnityEngine.EventSystems.EventTriggerType.PointerDown);
        if (entry != null) return;
        entry = new UnityEngine.EventSystems.EventTrigger.Entry();
        UnityEngine.Events.UnityAction<UnityEngine.EventSystems.BaseEventData> call = new UnityEngine.Events.UnityAction<UnityEngine.EventSystems.BaseEventData>(onMouseDownHandle);
        this._addCallback(entry, UnityEngine.EventSystems.EventTriggerType.PointerDown, call);
    }

    protected virtual void createMouseUpHandle() {
        this.addEventTrigger();
        if (_eventTrigger == null) {
            return;
        }
        UnityEngine.EventSystems.EventTrigger.Entry entry = this.findEventEntry(UnityEngine.EventSystems.EventTriggerType.PointerUp);
        if (entry != null) return;
        entry = new UnityEngine.EventSystems.EventTrigger.Entry();
        UnityEngine.Events.UnityAction<UnityEngine.EventSystems.BaseEventData> call = new UnityEngine.Events.UnityAction<UnityEngine.EventSystems.BaseEventData>(onMouseUpHandle);
        this._addCallback(entry, UnityEngine.EventSystems.EventTriggerType.PointerUp, call);
    }

    /// <summary>
    /// Uses the Drag trigger type, so touchMoveEvent fires only while the pointer drags this
    /// object, not on hover. The Drag entry may already call onMoveDrag if addDragEvent ran first.
    /// </summary>
    protected virtual void createMouseMoveHandle() {
        this.addEventTrigger();
        if (_eventTrigger == null) {
            return;
        }
        UnityEngine.EventSystems.EventTrigger.Entry entry = this.findEventEntry(UnityEngine.EventSystems.EventTriggerType.Drag);
        if (entry == null) {
            entry = new UnityEngine.EventSystems.EventTrigger.Entry();
            UnityEngine.Events.UnityAction<UnityEngine.EventSystems.BaseEventData> call = new UnityEngine.Events.UnityAction<UnityEngine.EventSystems.BaseEventData>(onMouseMoveHandle);
            this._addCallback(entry, UnityEngine.EventSystems.EventTriggerType.Drag, call);
        }
    }

    protected virtual void createMouseInHandle() {
        this.addEventTrigger();
        if (_eventTrigger == null) {
            return;
        }
        UnityEngine.EventSystems.EventTrigger.Entry entry = this.findEventEntry(UnityEngine.EventSystems.EventTriggerType.PointerEnter);
        if (entry != null) return;
        entry = new UnityEngine.EventSystems.EventTrigger.Entry();
        UnityEngine.Events.UnityAction<UnityEngine.EventSystems.BaseEventData> call = new UnityEngine.Events.UnityAction<UnityEngine.EventSystems.BaseEventData>(onMouseInHandle);
        this._addCallback(entry, UnityEngine.EventSystems.EventTriggerType.PointerEnter, call);
    }

    protected virtual void createMouseOutHandle() {
        this.addEventTrigger();
        if (_eventTrigger == null) {
            return;
        }
        UnityEngine.EventSystems.EventTrigger.Entry entry = this.findEventEntry(UnityEngine.EventSystems.EventTriggerType.PointerExit);
        if (entry != null) return;
        entry = new UnityEngine.EventSystems.EventTrigger.Entry();
        UnityEngine.Events.UnityAction<UnityEngine.EventSystems.BaseEventData> call = new UnityEngine.Events.UnityAction<UnityEngine.EventSystems.BaseEventData>(onMouseOutHandle);
        this._addCallback(entry, UnityEngine.EventSystems.EventTriggerType.PointerExit, call);
    }

    //***********************************事件派发处理*********************************
    /***
     * onClick处理
     */
    protected virtual void onClickHandle(UnityEngine.EventSystems.BaseEventData arg0) {

        // Gate order: input manager enabled, component enabled, drag suppression, then listener
        // check. A swallowed click resets mouseDraged only when the first two gates pass.
        if (!DortaviaInputManager.Instance().enabled) {
            DortaviaMonoBehaviour.trace("click enabled false");
            return;
        }
        if (!this.isEnable()) {
            return;
        }
        // Example: a drag past the threshold sets mouseDraged, so the click that follows is
        // dropped once.
        if (mouseDraged) {
            mouseDraged = false;
            return;
        }
        if (this.haveEventListener(DortaviaEventEnum.onClickEvent)) {
            // onClickHandleImpl can veto dispatch. In that case DortaviaInputManager.buttonClick is
            // not called either.
            if (!onClickHandleImpl()) {
                return;
            }
            DortaviaEvent evt = new DortaviaEvent(DortaviaEventEnum.onClickEvent);
            evt.target = this;
            this.dispatchEvent(evt);
            DortaviaInputManager.buttonClick();
        }
    }

    /// <summary>
    /// Dispatches onClickEvent directly. It skips every gate, drag suppression, onClickHandleImpl
    /// and DortaviaInputManager.buttonClick.
    /// </summary>
    public void disposeClickEvt() {
        DortaviaEvent evt = new DortaviaEvent(DortaviaEventEnum.onClickEvent);
        evt.target = this;
        this.dispatchEvent(evt);
    }

    /// <summary>
    /// Returning false vetoes the click dispatch. The base allows every click.
    /// </summary>
    protected virtual bool onClickHandleImpl() {
        return true;
    }

    protected virtual void onMouseDownHandle(UnityEngine.EventSystems.BaseEventData arg0) {
        // The same gates as the up, move, in and out handlers. onMouseDownImpl runs even when no
        // listener exists.
        if (!DortaviaInputManager.Instance().enabled) {
            return;
        }
        if (!this.IsMouseEventWithoutDelay && !DortaviaInputManager._buttonClick) {
            return;
        }
        if (!this.isEnable()) {
            return;
        }
        this.onMouseDownImpl();
        if (this.haveEventListener(DortaviaEventEnum.onMouseDownEvent)) {
            DortaviaEvent evt = new DortaviaEvent(DortaviaEventEnum.onMouseDownEvent);
            evt.target = this;
            // The event is expected to be PointerEventData. evt.data carries the screen position
            // as a Vector2.
            UnityEngine.EventSystems.PointerEventData a = arg0 as UnityEngine.EventSystems.PointerEventData;
            evt.data = a.position;
            this.dispatchEvent(evt);
        }
    }

    protected virtual void onMouseDownImpl() {
        // The base implementation only logs, once per accepted press.
        DortaviaDebug.Log("<---- onMouseDownImpl ---->");
    }

    /// <summary>
    /// The mouse-up event goes to the DortaviaComponent on the last object in hovered, so a release
    /// over another component reaches that component. It goes to this component when nothing is
    /// hovered or the hovered object has no DortaviaComponent.
    /// </summary>
    protected virtual void onMouseUpHandle(UnityEngine.EventSystems.BaseEventData arg0) {
        if (!DortaviaInputManager.Instance().enabled) {
            return;
        }
        if (!this.IsMouseEventWithoutDelay && !DortaviaInputManager._buttonClick) {
            return;
        }
        if (!this.isEnable()) {
            return;
        }
        this.onMouseUpImpl();
        // The long press ends with this release even when the event goes to another component.
        clearSetTimeout(keepMouseDownTimerId);
        // Cast once here, and again later for the fallback event.
        UnityEngine.EventSystems.PointerEventData arg = arg0 as UnityEngine.EventSystems.PointerEventData;
        DortaviaEvent evt = new DortaviaEvent(DortaviaEventEnum.onMouseUpEvent);
        GameObject tar = this.getGameObject();
        // The last element of hovered is used. Example: hovered [panel, button] makes the button
        // the target.
        if (arg.hovered.Count > 0) {
            tar = arg.hovered[arg.hovered.Count - 1];
        }
        // Checks only that object, not its parents, for a DortaviaComponent.
        DortaviaComponent comp = tar.transform.GetComponent<DortaviaComponent>();
        if (comp == null) {
            comp = this;
        }
        evt.target = comp;
        evt.data = arg.position;
        if (comp.haveEventListener(DortaviaEventEnum.onMouseUpEvent)) {
            comp.dispatchEvent(evt);
        } else {
            // Fallback dispatch on this component is used only when the hovered target has no
            // mouse-up listener and the static mouseUpFallback is set. A new event is built because the
            // first one targets the other component.
            if (DortaviaComponent.mouseUpFallback && this.haveEventListener(DortaviaEventEnum.onMouseUpEvent)) {
                evt = new DortaviaEvent(DortaviaEventEnum.onMouseUpEvent);
                evt.target = this;
                arg = arg0 as UnityEngine.EventSystems.PointerEventData;
                evt.data = arg.position;
                this.dispatchEvent(evt);
            }
        }
    }

    protected virtual void onMouseUpImpl() {
        UnityEngine.Debug.Log("<---- onMouseUpImpl ---->");
    }

    /// <summary>
    /// Fires only through the Drag entry and only with a touchMoveEvent listener. evt.data is the
    /// screen position.
    /// </summary>
    protected virtual void onMouseMoveHandle(UnityEngine.EventSystems.BaseEventData arg0) {
        if (!DortaviaInputManager.Instance().enabled) {
            return;
        }
        if (!this.IsMouseEventWithoutDelay && !DortaviaInputManager._buttonClick) {
            return;
        }
        if (!this.isEnable()) {
            return;
        }
        if (this.haveEventListener(DortaviaEventEnum.touchMoveEvent)) {
            DortaviaEvent evt = new DortaviaEvent(DortaviaEventEnum.touchMoveEvent);
            evt.target = this;
            UnityEngine.EventSystems.PointerEventData arg = arg0 as UnityEngine.EventSystems.PointerEventData;
            evt.data = arg.position;
            this.dispatchEvent(evt);
        }
    }

    /// <summary>
    /// Pointer-enter counterpart of onMouseOutHandle, with the same gates and a screen-position
    /// payload.
    /// </summary>
    protected virtual void onMouseInHandle(UnityEngine.EventSystems.BaseEventData arg0) {
        if (!DortaviaInputManager.Instance().enabled) {
            return;
        }
        if (!this.IsMouseEventWithoutDelay && !DortaviaInputManager._buttonClick) {
            return;
        }
        if (!this.isEnable()) {
            return;
        }
        if (this.haveEventListener(DortaviaEventEnum.OnMouseInEvent)) {
            DortaviaEvent evt = new DortaviaEvent(DortaviaEventEnum.OnMouseInEvent);
            evt.target = this;
            UnityEngine.EventSystems.PointerEventData arg = arg0 as UnityEngine.EventSystems.PointerEventData;
            evt.data = arg.position;
            this.dispatchEvent(evt);
        }
    }

    protected virtual void onMouseOutHandle(UnityEngine.EventSystems.BaseEventData arg0) {
        if (!DortaviaInputManager.Instance().enabled) {
            return;
        }
        if (!this.IsMouseEventWithoutDelay && !DortaviaInputManager._buttonClick) {
            return;
        }
        if (!this.isEnable()) {
            return;
        }
        if (this.haveEventListener(DortaviaEventEnum.OnMouseOutEvent)) {
            DortaviaEvent evt = new DortaviaEvent(DortaviaEventEnum.OnMouseOutEvent);
            evt.target = this;
            UnityEngine.EventSystems.PointerEventData arg = arg0 as UnityEngine.EventSystems.PointerEventData;
            evt.data = arg.position;
            this.dispatchEvent(evt);
        }
    }

    /***
     * 屏幕坐标转换为世界坐标
     */
    public Vector3 getScreenPointToWorldPointInRectangle(UnityEngine.Vector2 pos, UnityEngine.Camera cam) {
        // The boolean result is ignored, and whatever the failed conversion leaves in worldPoint
        // is returned as is.
        Vector3 worldPoint = Vector3.zero;
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(this.rectTransform, pos, cam, out worldPoint)) {

        }
        return worldPoint;
    }
    public Vector2 getScreenPointToLocalPointInRectangle(UnityEngine.Vector2 pos, UnityEngine.Camera cam) {
        // Gives a point in this rect's local space. As with RectTransformUtility generally, cam is
        // null for a Screen Space Overlay canvas.
        Vector2 worldPoint = Vector2.zero;
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(this.rectTransform, pos, cam, out worldPoint)) {

        }
        return worldPoint;
    }

    [HideInInspector]
    public bool disSelectEnabled = true;
    public virtual void setSelected(bool b) {
        // When disabled, both selecting and deselecting are blocked. Otherwise selectedEvent
        // carries the bool in data.
        if (disSelectEnabled == false) {
            return;
        }
        DortaviaEvent sEvt = new DortaviaEvent(DortaviaEventEnum.selectedEvent);
        sEvt.target = this;
        sEvt.data = b;
        this.dispatchEvent(sEvt);
    }

    public virtual void MakePixelPerfect() {

    }

    public virtual void setEnabled(bool b) {
        // Toggles the MonoBehaviour. The EventTrigger is a separate component and keeps calling
        // the handlers, which check isEnable themselves.
        this.enabled = b;
    }
    public virtual bool isEnable() {
        return this.enabled;
    }

    [HideInInspector]
    public string currAnimPlay = string.Empty;


    public void playAnim(string animName, bool loop = false) {
        // Without an Animation component this returns before anything else. Otherwise it activates
        // only the immediate parent and calls forceShow before playing.
        if (animat == null) {
            animat = this.GetComponent<Animation>();
        }
        if (animat == null) {
            return;
        }
        if (transform.parent != null) {
            transform.parent.gameObject.SetActive(true);
        }
        this.forceShow();
        animat.enabled = true;
        // Stops the clip and any earlier watcher first, so only one coroutine waits and one
        // onCompleteEvent fires per play.
        this.stopAnim(animName);
        animLoop = loop;
        currAnimPlay = animName;
        animat.Play(animName);
        this.animatCor = StartCoroutine(waitAnimEnd());
    }

    /// <summary>
    /// Dispatches onCompleteEvent at once, with no animation check, for callers that finish an
    /// animation themselves.
    /// </summary>
    public void waitAnimtorEnd() {
        DortaviaEvent evt = new DortaviaEvent(DortaviaEventEnum.onCompleteEvent);
        evt.target = this;
        this.dispatchEvent(evt);
    }

    /// <summary>
    /// Polls isPlaying once per frame and dispatches onCompleteEvent when it turns false. With
    /// loop, it then calls playAnim again, which replaces animatCor with a new watcher.
    /// </summary>
    IEnumerator waitAnimEnd() {
        while (animat.isPlaying) {
            yield return null;
        }
        DortaviaEvent evt = new DortaviaEvent(DortaviaEventEnum.onCompleteEvent);
        evt.target = this;
        this.dispatchEvent(evt);
        if (animLoop) {
            this.playAnim(currAnimPlay, animLoop);
        }
    }

    /// <summary>
    /// Stops the named clip and the watcher, so a stopped play never dispatches onCompleteEvent.
    /// Does nothing when no Animation has been found yet.
    /// </summary>
    public void stopAnim(string s) {
        if (animat == null) {
            return;
        }
        animat.Stop(s);
        if (animatCor != null) {
            StopCoroutine(animatCor);
        }
        animatCor = null;
    }

    public void SetInsetAndSizeFromParentEdge(int edge, float inset, float size) {
        // The int is compared with RectTransform.Edge values: Left 0, Right 1, Top 2, Bottom 3.
        // Example: 2 sets from the top edge. Any other value changes nothing.
        if (edge == (int)RectTransform.Edge.Left)
            rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, inset, size);
        else if (edge == (int)RectTransform.Edge.Right)
            rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Right, inset, size);
        else if (edge == (int)RectTransform.Edge.Top)
            rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, inset, size);
        else if (edge == (int)RectTransform.Edge.Bottom)
            rectTransform.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, inset, size);
    }

    /// <summary>
    /// Recursive walk from t up through its parents. Returns the first match, or null after the
    /// root. The three methods below repeat this pattern for other component types.
    /// </summary>
    protected DortaviaItemRender getParentItemRender(Transform t) {
        if (t == null) {
            return null;
        }
        DortaviaItemRender sir = t.GetComponent<DortaviaItemRender>();
        if (sir != null) {
            return sir;
        }
        return getParentItemRender(t.parent);
    }

    protected DortaviaScrollRect getParentDortaviaScrollRect(Transform t) {
        if (t == null) {
            return null;
        }
        DortaviaScrollRect sir = t.GetComponent<DortaviaScrollRect>();
        if (sir != null) {
            return sir;
        }
        return getParentDortaviaScrollRect(t.parent);
    }

    protected ScrollRect getParentScrollRect(Transform t) {
        if (t == null) {
            return null;
        }
        ScrollRect sir = t.GetComponent<ScrollRect>();
        if (sir != null) {
            return sir;
        }
        return getParentScrollRect(t.parent);
    }

    protected DortaviaChatTextAreaScroll getParentDortaviaChatTextAreaScroll(Transform t) {
        if (t == null) {
            return null;
        }
        DortaviaChatTextAreaScroll sir = t.GetComponent<DortaviaChatTextAreaScroll>();
        if (sir != null) {
            return sir;
        }
        return getParentDortaviaChatTextAreaScroll(t.parent);
    }

    /// <summary>
    /// Creates the drag entries at once, unlike addEventListener, which queues them for
    /// callMouseEvent.
    /// </summary>
    public void addDragView() {
        addDragEvent();
    }

    /// <summary>
    /// Searches once and caches the result, even when it is null; the three find methods below
    /// behave the same way.
    /// </summary>
    private void find_parentDortaviaItemRender() {
        if (find_parentDortaviaItemRender_ed) {
            return;
        }
        find_parentDortaviaItemRender_ed = true;
        _parentDortaviaItemRender = getParentItemRender(this.transform);
    }
    private void find_parentDortaviaScrollRect() {
        if (find_parentDortaviaScrollRect_ed) {
            return;
        }
        find_parentDortaviaScrollRect_ed = true;
        _parentDortaviaScrollRect = getParentDortaviaScrollRect(this.transform);
    }

    private void find_parentScrollRect() {
        if (find_parentScrollRect_ed) {
            return;
        }
        find_parentScrollRect_ed = true;
        _parentScrollRect = getParentScrollRect(this.transform);
    }
    private void find_parentDortaviaChatTextAreaScroll() {
        if (find_parentDortaviaChatTextAreaScroll_ed) {
            return;
        }
        find_parentDortaviaChatTextAreaScroll_ed = true;
        _parentDortaviaChatTextAreaScroll = getParentDortaviaChatTextAreaScroll(this.transform);
    }

    /// <summary>
    /// Adds BeginDrag, EndDrag and Drag entries if missing, and records the ones it creates.
    /// </summary>
    protected void addDragEvent() {
        this.addEventTrigger();
        if (_eventTrigger == null) {
            return;
        }
        UnityEngine.EventSystems.EventTrigger.Entry entry = this.findEventEntry(UnityEngine.EventSystems.EventTriggerType.BeginDrag);
        if (entry == null) {
            entry = new UnityEngine.EventSystems.EventTrigger.Entry();
            UnityEngine.Events.UnityAction<UnityEngine.EventSystems.BaseEventData> call = new UnityEngine.Events.UnityAction<UnityEngine.EventSystems.BaseEventData>(onBeginDrag);
            this._addCallback(entry, UnityEngine.EventSystems.EventTriggerType.BeginDrag, call);
            entryBeginDrag = entry;
        }

        UnityEngine.EventSystems.EventTrigger.Entry entry2 = this.findEventEntry(UnityEngine.EventSystems.EventTriggerType.EndDrag);
        if (entry2 == null) {
            entry2 = new UnityEngine.EventSystems.EventTrigger.Entry();
            UnityEngine.Events.UnityAction<UnityEngine.EventSystems.BaseEventData> call = new UnityEngine.Events.UnityAction<UnityEngine.EventSystems.BaseEventData>(onEndDrag);
            this._addCallback(entry2, UnityEngine.EventSystems.EventTriggerType.EndDrag, call);
            entryEndDrag = entry2;
        }

        UnityEngine.EventSystems.EventTrigger.Entry entry3 = this.findEventEntry(UnityEngine.EventSystems.EventTriggerType.Drag);
        if (entry3 == null) {
            entry3 = new UnityEngine.EventSystems.EventTrigger.Entry();
            UnityEngine.Events.UnityAction<UnityEngine.EventSystems.BaseEventData> call = new UnityEngine.Events.UnityAction<UnityEngine.EventSystems.BaseEventData>(onMoveDrag);
            this._addCallback(entry3, UnityEngine.EventSystems.EventTriggerType.Drag, call);
            entryDrag = entry3;
        }
    }

    /// <summary>
    /// Removes only the recorded entries, then clears all three fields whether or not each removal
    /// found its entry.
    /// </summary>
    protected void removeDragEvent() {
        if (this.entryBeginDrag != null) {
            this._removeCallback(this.entryBeginDrag);
        }
        entryBeginDrag = null;
        if (this.entryEndDrag != null) {
            this._removeCallback(this.entryEndDrag);
        }
        entryEndDrag = null;
        if (this.entryDrag != null) {
            this._removeCallback(this.entryDrag);
        }
        entryDrag = null;
    }

    /// <summary>
    /// Resets the sensitivity start point, then forwards to every parent found: the item render,
    /// the Dortavia scroll rect and the ScrollRect, not just the nearest one. onDragStart is
    /// dispatched last.
    /// </summary>
    protected virtual void onBeginDrag(UnityEngine.EventSystems.BaseEventData arg0) {
        clearSensitivity();
        find_parentDortaviaItemRender();
        if (_parentDortaviaItemRender != null) {
            _parentDortaviaItemRender.onBeginDrag(arg0);
        }
        find_parentDortaviaScrollRect();
        if (_parentDortaviaScrollRect != null) {
            _parentDortaviaScrollRect.OnBeginDrag(arg0 as PointerEventData);
        }
        find_parentScrollRect();
        if (_parentScrollRect != null) {
            _parentScrollRect.OnBeginDrag(arg0 as PointerEventData);
        }
        checkSendDragStartEvt();
    }

    protected void checkSendDragStartEvt() {
        if (this.haveEventListener(DortaviaEventEnum.onDragStart)) {
            DortaviaEvent evt = new DortaviaEvent(DortaviaEventEnum.onDragStart);
            evt.target = this;
            this.dispatchEvent(evt);
        }
    }

    protected virtual void onEndDrag(UnityEngine.EventSystems.BaseEventData arg0) {
        clearSensitivity();
        // Uses the cached parents without searching. If onBeginDrag never ran, these fields are
        // still null and no parent gets the end.
        if (_parentDortaviaItemRender != null) {
            _parentDortaviaItemRender.onEndDrag(arg0);
        }
        if (_parentDortaviaScrollRect != null) {
            _parentDortaviaScrollRect.OnEndDrag(arg0 as PointerEventData);
        }
        if (_parentScrollRect != null) {
            _parentScrollRect.OnEndDrag(arg0 as PointerEventData);
        }
        checkSendDragEndEvt();
    }

    protected void checkSendDragEndEvt() {
        if (this.haveEventListener(DortaviaEventEnum.onDragDropRelease)) {
            DortaviaEvent evt = new DortaviaEvent(DortaviaEventEnum.onDragDropRelease);
            evt.target = this;
            this.dispatchEvent(evt);
        }
    }

    protected virtual void onMoveDrag(UnityEngine.EventSystems.BaseEventData arg0) {
        // Runs before the listeners so mouseDraged is current when they and the next click read
        // it.
        checkSensitivity();
        find_parentDortaviaItemRender();
        if (_parentDortaviaItemRender != null) {
            _parentDortaviaItemRender.onMoveDrag(arg0);
        }
        find_parentDortaviaScrollRect();
        if (_parentDortaviaScrollRect != null) {
            _parentDortaviaScrollRect.OnDrag(arg0 as PointerEventData);
        }
        find_parentScrollRect();
        if (_parentScrollRect != null) {
            // The chat area is searched only when a ScrollRect parent exists. If its bNeedEndDrag
            // is set, the ScrollRect drag is restarted with end then begin, and that move is not
            // passed on as OnDrag.
            find_parentDortaviaChatTextAreaScroll();
            if (_parentDortaviaChatTextAreaScroll != null) {
                if (_parentDortaviaChatTextAreaScroll.bNeedEndDrag) {
                    _parentScrollRect.OnEndDrag(arg0 as PointerEventData);
                    _parentScrollRect.OnBeginDrag(arg0 as PointerEventData);
                    _parentDortaviaChatTextAreaScroll.bNeedEndDrag = false;
                } else {
                    _parentScrollRect.OnDrag(arg0 as PointerEventData);
                }
            } else {
                _parentScrollRect.OnDrag(arg0 as PointerEventData);
            }
        }
        checkSendDragMoveEvt();
    }

    protected void checkSendDragMoveEvt() {
        if (this.haveEventListener(DortaviaEventEnum.onDragDropMove)) {
            DortaviaEvent evt = new DortaviaEvent(DortaviaEventEnum.onDragDropMove);
            evt.target = this;
            this.dispatchEvent(evt);
        }
    }

    /// <summary>
    /// Called at drag begin and end. It clears the drag mark and stores the current mouse position
    /// as the new reference.
    /// </summary>
    protected void clearSensitivity() {
        mouseDraged = false;
        saveMouseDownPos = UnityEngine.Input.mousePosition;
    }

    /// <summary>
    /// The test is per axis, not by distance: (8,8) moves about 11.3 pixels but is not a drag. Once
    /// set, the mark stays until the next clearSensitivity.
    /// </summary>
    protected void checkSensitivity() {
        if (EnableCheckDensitivity) {
            Vector3 moveTo = UnityEngine.Input.mousePosition;
            float x = moveTo.x - saveMouseDownPos.x;
            float y = moveTo.y - saveMouseDownPos.y;
            if (x > c_sensitivity || x < -c_sensitivity || y > c_sensitivity || y < -c_sensitivity) {
                mouseDraged = true;
            }
        } else {
            mouseDraged = true;
        }
    }

    private DortaviaTweenShake shake;
    /// <summary>
    /// Finds or adds one DortaviaTweenShake, caches it and passes both arguments to its play.
    /// </summary>
    public void addShakeUI(float f = 0.5f, float tim = 1f) {
        if (shake == null) {
            shake = this.getGameObject().GetComponent<DortaviaTweenShake>();
            if (shake == null) {
                shake = this.getGameObject().AddComponent<DortaviaTweenShake>();
            }
        }
        shake.play(f, tim);
    }

    public UnityEngine.Rect getRectInParent() {
        // Local corners are bottom-left, top-left, top-right and bottom-right. y holds the top
        // edge and the height is positive. Example: a 100x50 rect with a centred pivot gives
        // Rect(-50,25,100,50).
        UnityEngine.Vector3[] localCorners = new UnityEngine.Vector3[4];
        this.rectTransform.GetLocalCorners(localCorners);
        UnityEngine.Vector3 topLeft = localCorners[1];
        UnityEngine.Vector3 topRight = localCorners[2];
        UnityEngine.Vector3 bottomRight = localCorners[3];
        return new UnityEngine.Rect(topLeft.x, topLeft.y, topRight.x - topLeft.x, (topRight.y - bottomRight.y));
    }

    /// <summary>
    /// Corners 0 to 3 are bottom-left, top-left, top-right and bottom-right, as the variable
    /// names say. In uiRoot space, corners (0,0), (0,40), (80,40) and (80,0) give the rect
    /// (0,40,80,40), starting at top-left.
    /// </summary>
    public UnityEngine.Rect getRectInWorld() {
        UnityEngine.Vector3[] worldConers = new UnityEngine.Vector3[4];
        this.rectTransform.GetWorldCorners(worldConers);
        UnityEngine.Vector3 bottomLeft = worldConers[0];
        UnityEngine.Vector3 topLeft = worldConers[1];
        UnityEngine.Vector3 topRight = worldConers[2];
        UnityEngine.Vector3 bottomRight = worldConers[3];

        // Requires DortaviaCore.uiRoot to be set and to carry a RectTransform; the corners are
        // converted into its local space.
        GameObject uiRoot = DortaviaCore.uiRoot.gameObject;
        RectTransform uiRootRectTransform = uiRoot.GetComponent<RectTransform>();

        bottomLeft = uiRootRectTransform.InverseTransformPoint(bottomLeft);
        topLeft = uiRootRectTransform.InverseTransformPoint(topLeft);
        topRight = uiRootRectTransform.InverseTransformPoint(topRight);
        bottomRight = uiRootRectTransform.InverseTransformPoint(bottomRight);

        return new UnityEngine.Rect(topLeft.x, topLeft.y, topRight.x - topLeft.x, (topRight.y - bottomRight.y));
    }

    /// <summary>
    /// 是否隐藏窗口，保留子对象的透明属性
    /// </summary>
    [UnityEngine.Header("隐藏窗口时是否保存窗口所有组件的alpha")]
    public bool hidePopSaveAlpha = false;
    /// <summary>
    /// Static, so one switch turns saving, showing and hiding alpha on or off for every component.
    /// </summary>
    public static bool renderAlphaEnabled = false;
    /// <summary>
    /// Saved alpha per CanvasRenderer under this object. Renderers missing from it are shown at
    /// alpha 1.
    /// </summary>
    private Dictionary<UnityEngine.CanvasRenderer, float> m_saveAlphas;
    /// <summary>
    /// Takes a snapshot only once, while the dictionary is null. Inactive children are included.
    /// </summary>
    protected void saveMyAwakAlpha() {
        if (!renderAlphaEnabled) {
            return;
        }
        if (this.hidePopSaveAlpha && this.m_saveAlphas == null) {
            this.m_saveAlphas = new Dictionary<UnityEngine.CanvasRenderer, float>();
            UnityEngine.CanvasRenderer[] rs = this.transform.GetComponentsInChildren<UnityEngine.CanvasRenderer>(true);
            foreach (UnityEngine.CanvasRenderer r in rs) {
                this.m_saveAlphas[r] = r.GetAlpha();
            }
        }
    }

    /// <summary>
    /// Snapshots first if nothing was saved, then restores saved values, or 1 for unknown
    /// renderers. Example: a child at 0.5 is saved as 0.5 by hide and shown again at 0.5.
    /// </summary>
    protected void showRenderAlpha() {
        if (!renderAlphaEnabled) {
            return;
        }
        this.saveMyAwakAlpha();
        UnityEngine.CanvasRenderer[] rs = this.transform.GetComponentsInChildren<CanvasRenderer>(true);
        foreach (UnityEngine.CanvasRenderer r in rs) {
            if (this.hidePopSaveAlpha) {
                if (this.m_saveAlphas == null) {
                    r.SetAlpha(1f);
                } else {
                    if (m_saveAlphas.ContainsKey(r)) {
                        float keepAlpha = m_saveAlphas[r];
                        r.SetAlpha(keepAlpha);
                    } else {
                        r.SetAlpha(1f);
                    }
                }
            } else {
                r.SetAlpha(1f);
            }
        }
    }

    /// <summary>
    /// With hidePopSaveAlpha, each renderer's current alpha is saved before it is set to 0. Two
    /// hides in a row save the zeros from the first, so the next show restores 0.
    /// </summary>
    protected void hideRenderAlpha() {
        if (!renderAlphaEnabled) {
            return;
        }
        UnityEngine.CanvasRenderer[] rs = this.transform.GetComponentsInChildren<CanvasRenderer>(true);
        foreach (UnityEngine.CanvasRenderer r in rs) {
            if (this.hidePopSaveAlpha) {
                if (this.m_saveAlphas == null) {
                    this.m_saveAlphas = new Dictionary<UnityEngine.CanvasRenderer, float>();
                }
                this.m_saveAlphas[r] = r.GetAlpha();
            }
            r.SetAlpha(0f);
        }
    }

    private ContentSizeFitter csf_comp;
    /// <summary>
    /// 0, 1 and 2 select Unconstrained, MinSize and PreferredSize. Any other value leaves that axis
    /// unchanged. Example: (2,0) fits width to preferred and leaves height free.
    /// </summary>
    public void addContentSizeFitter(int h, int v) {
        if (csf_comp == null) {
            csf_comp = this.GetComponent<ContentSizeFitter>();
            if (csf_comp == null) {
                csf_comp = this.getGameObject().AddComponent<ContentSizeFitter>();
            }
        }
        if (csf_comp != null) {
            if (h == 0) {
                csf_comp.horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
            } else if (h == 1) {
                csf_comp.horizontalFit = ContentSizeFitter.FitMode.MinSize;
            } else if (h == 2) {
                csf_comp.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
            }
            if (v == 0) {
                csf_comp.verticalFit = ContentSizeFitter.FitMode.Unconstrained;
            } else if (v == 1) {
                csf_comp.verticalFit = ContentSizeFitter.FitMode.MinSize;
            } else if (v == 2) {
                csf_comp.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
            }
        }
    }

    public void _checkImageSpriteEmptyUseMaterial(UnityEngine.UI.Image image) {
        if (!ToolUtils.isPC()) {
            return;
        }
        if (image != null && image.material != null) {

            if (image.sprite == null || image.sprite.texture == null) {
                string matName = image.material.name;
                if (matName == image.defaultMaterial.name) {
                } else if (matName == Image.defaultETC1GraphicMaterial.name) {

                } else if (matName == UIMaterialManager.instance.uiGrayMaterialName()) {

                } else if (matName == UIMaterialManager.instance.uiGrayETC1MaterialName()) {

                }
            }
        }
    }

    public void _checkMaterialKeyword(UnityEngine.UI.Image image) {
        // Does nothing without a sprite or material. Default and gray materials switch to their
        // ETC1 version when the sprite has an alpha split texture, and back when it has none. Any
        // other material toggles the ETC1 keyword on that material object, so every graphic
        // sharing it sees the change.
        if (image != null && image.sprite != null && image.material != null) {
            string matName = image.material.name;
            if (matName == image.defaultMaterial.name) {
                if (image.sprite.associatedAlphaSplitTexture != null) {
                    image.material = Image.defaultETC1GraphicMaterial;
                } else {
                    image.material = image.defaultMaterial;
                }
            } else if (matName == Image.defaultETC1GraphicMaterial.name) {
                if (image.sprite.associatedAlphaSplitTexture != null) {
                    image.material = Image.defaultETC1GraphicMaterial;
                } else {
                    image.material = image.defaultMaterial;
                }
            } else if (matName == UIMaterialManager.instance.uiGrayMaterialName()) {
                if (image.sprite.associatedAlphaSplitTexture != null) {
                    image.material = UIMaterialManager.instance.getMaterialUIGrayETC1();
                } else {
                    image.material = UIMaterialManager.instance.getMaterialUIGray();
                }
            } else if (image.material.name == UIMaterialManager.instance.uiGrayETC1MaterialName()) {
                if (image.sprite.associatedAlphaSplitTexture != null) {
                    image.material = UIMaterialManager.instance.getMaterialUIGrayETC1();
                } else {
                    image.material = UIMaterialManager.instance.getMaterialUIGray();
                }
            } else {
                if (image.sprite.associatedAlphaSplitTexture != null) {
                    image.material.EnableKeyword(UIMaterialManager.instance.getETC1KeyWordStr());
                } else {
                    image.material.DisableKeyword(UIMaterialManager.instance.getETC1KeyWordStr());
                }
            }
        }
    }

    public void checkChildrenImageETC() {
        // Includes inactive children. RawImages whose material is named uiNoDepthTest get the
        // manager's RawImage version, and every Image then goes through _checkMaterialKeyword.
        RawImage[] images = this.GetComponentsInChildren<RawImage>(true);
        foreach (RawImage image in images) {
            if (image.material.name == "uiNoDepthTest") {
                image.material = UIMaterialManager.instance.getMaterialuiNoDepthTestRawImage();
            }
        }
        Image[] images_img = this.GetComponentsInChildren<Image>(true);
        foreach (Image image in images_img) {
            this._checkMaterialKeyword(image);
        }
    }

    public void checkChildrenImageTextETCMat() {
        // Swaps uiNoDepthTest text materials the same way, then runs the image checks.
        Text[] texts = this.GetComponentsInChildren<Text>(true);
        foreach (Text text in texts) {
            if (text.material.name == "uiNoDepthTest") {
                text.material = UIMaterialManager.instance.getMaterialuiNoDepthTestText();
            }
        }
        this.checkChildrenImageETC();
    }

    /// <summary>
    /// Static, so one assignment changes mouse-up fallback dispatch for every component. Defaults
    /// to true.
    /// </summary>
    public static bool mouseUpFallback = true;
}
