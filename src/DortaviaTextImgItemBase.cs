/*
 * Lays out one chat message inside this object. Tokens such as "[12_3]" become animated face
 * images, and the text between them becomes Text labels placed left to right from offPositionX,
 * wrapped by hand at maxWidth for up to maxLine lines. setMsg drives the whole run: clear_s resets
 * tag tracking, resetUI returns shown labels and faces to their pools, parseSymbol splits the
 * string into listData, and showSymbol builds each piece through createTextLabel or createFace,
 * which advance the shared positionX/positionY cursor. Overflowing text is split with delColor and
 * calcTextByLength so rich-text tags stay balanced, and the rest recurses onto a new line.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class DortaviaTextImgItemBase : DortaviaComponent
{
    /// <summary>
    /// One parsed piece of a message: info holds the raw text or the face token, and type says
    /// which of the two it is.
    /// </summary>
    public class LabelType
    {
        public string info = null;
        public InfoType type;
        public LabelType(string text, InfoType tp)
        {
            info = text;
            type = tp;
        }
    }
    public enum InfoType
    {
        Text,
        Face
    }
    #region varSet

    /// <summary>
    /// One run of a line. realText keeps its color tags, delColorText is the same run with those
    /// tags removed, and firstColor/endColor are the opening and closing tags used to rewrap a
    /// split part. Both tags are empty for plain runs.
    /// </summary>
    struct ColorTextStruct
    {  
        public string realText;
        public string delColorText;
        public string firstColor;
        public string endColor;
    };

    protected List<LabelType> listData = new List<LabelType>();

    /// <summary>
    /// Label pools: labelCur holds the labels shown for the current message, and labelCaches holds
    /// hidden ones ready for reuse. prefabCeches and prefabCur play the same roles for face
    /// objects.
    /// </summary>
    protected List<Text> labelCaches = new List<Text>();
    protected List<Text> labelCur = new List<Text>();
    public int get_labelCaches_num()
    {
        return labelCaches.Count;
    }
    public Text get_labelCaches(int i)
    {
        // An out-of-range index returns null instead of throwing; the other three indexed getters
        // behave the same way.
        if (i < 0 || i >= labelCaches.Count)
        {
            return null;
        }
        return labelCaches[i];
    }
    public int get_labelCur_num()
    {
        return labelCur.Count;
    }
    public Text get_labelCur(int i)
    {
        if (i < 0 || i >= labelCur.Count)
        {
            return null;
        }
        return labelCur[i];
    }

    protected List<GameObject> prefabCeches = new List<GameObject>();
    protected List<GameObject> prefabCur = new List<GameObject>();
    public int get_prefabCeches_num()
    {
        return prefabCeches.Count;
    }
    public GameObject get_prefabCeches(int i)
    {
        if (i < 0 || i >= prefabCeches.Count)
        {
            return null;
        }
        return prefabCeches[i];
    }
    public int get_prefabCur_num()
    {
        return prefabCur.Count;
    }
    public GameObject get_prefabCur(int i)
    {
        if (i < 0 || i >= prefabCur.Count)
        {
            return null;
        }
        return prefabCur[i];
    }

    /// <summary>
    /// When true, a run that fits the width but contains "\n" is still split, so its remainder
    /// moves to a new line.
    /// </summary>
    public bool bLineFeed;
    /// <summary>
    /// Wrapping stops once currLine reaches this count; a value of 0 removes the limit.
    /// </summary>
    public int maxLine = 2;
    public string chatLabel = "component/chat/chatLabel";

    /// <summary>
    /// createTextLabel replaces each occurrence with a real space after trimming. This lets a piece
    /// keep spaces at its ends that Trim would otherwise remove.
    /// </summary>
    public string space = "`";

    /// <summary>
    /// Layout cursor. X grows rightward by each placed width. Y starts at -offPositionY and goes
    /// further negative with each new line.
    /// </summary>
    protected int positionX = 0;
    protected int positionY = 0;

    public int offPositionY = 10;
    public int offPositionX = 10;

    protected int maxWidth = 10;
    protected int currLine = 0;

    /// <summary>
    /// cellHeight is used to center content while the message fits on one line; once isMultLine is
    /// set, lineHeight is used instead.
    /// </summary>
    protected int cellHeight = 30;
    protected int lineHeight = 30;

    /// <summary>
    /// When faceWidth is -1, the first newly loaded face adopts its prefab's own size, and that
    /// size is then kept for later faces.
    /// </summary>
    protected int faceWidth = 40;
    protected int faceHeight = 40;
    protected string chatFace = "component/chat/chatFace";

    private bool isMultLine = false;

    private List<string> cacheColor = new List<string>();

    private List<ColorTextStruct> textColorArray = new List<ColorTextStruct>();

    /// <summary>
    /// Labels receive textColor only after the setter has run; otherwise they keep the prefab's
    /// color.
    /// </summary>
    protected bool set_textColor_b = false;
    protected Color32 _textColor;

    public bool enabledTextLink = false;
    #endregion;

    #region Start()
    public virtual void Start()
    {
        base.startMono();
    }
    #endregion

    #region get/set

    public Color32 textColor
    {
        get
        {
            return _textColor;
        }
        set
        {
            set_textColor_b = true;
            _textColor = value;
        }
    }

    #endregion

    #region 外部方式

    public void setMsg(string strMsg)
    {
        // Tag tracking from the previous message is dropped first, so a tag left open there cannot
        // leak into this layout.
        clear_s();

        resetUI();

        parseSymbol(strMsg);
        showSymbol(this.listData);

        // A single-line message shrinks to its content: with offPositionX 10 and 80 pixels placed,
        // the width becomes 90. A wrapped message takes the full maxWidth.
        if (!isMultLine)
        {
            this.width = positionX;
        }
        else
        {
            this.width = maxWidth;
        }
    }

    // 初始化
    public void resetUI()
    {
        currLine = 0;
        isMultLine = false;

        positionX = offPositionX;
        positionY = -offPositionY;

        // Height restarts at one cellHeight row; each wrap adds to it again.
        setSize(new Vector2(maxWidth, cellHeight));

        listData.Clear();

        // 删除text
        while (labelCur.Count > 0)
        {
            // Each shown label goes back to the pool hidden and at the origin, so a reused label
            // starts clean.
            Text text = labelCur[0];
            labelCur.Remove(text);
            labelCaches.Add(text);

            RectTransform rectTran = text.GetComponent<RectTransform>();
            if (rectTran)
            {
                rectTran.anchoredPosition = Vector2.zero;
            }
            text.gameObject.SetActive(false);
        }

        //删除图片
        for (int i = 0; i < prefabCeches.Count; ++i)
        {
            // Faces already in the pool are stopped and hidden again before prefabCur is drained
            // into the pool.
            GameObject node = prefabCeches[i];

            RectTransform rectTran = node.GetComponent<RectTransform>();
            if (rectTran)
            {
                rectTran.anchoredPosition = Vector2.zero;
            }

            DortaviaMotion motion = node.GetComponent<DortaviaMotion>();
            if (motion != null)
                motion.stop();

            node.SetActive(false);
        }

        while (prefabCur.Count > 0)
        {
            GameObject node = prefabCur[0];
            prefabCur.Remove(node);
            prefabCeches.Add(node);

            RectTransform rectTran = node.GetComponent<RectTransform>();
            if (rectTran)
            {
                rectTran.anchoredPosition = Vector2.zero;
            }

            DortaviaMotion motion = node.GetComponent<DortaviaMotion>();
            if (motion != null)
                motion.stop();

            node.SetActive(false);
        }

        // Finally hides every child of this object, whether pooled or not.
        this.setAllChildVisible(false);
    }
    #endregion

    #region 核心方式
    /// <summary>
    /// Returns the last color-opening tag when it comes after the last "&lt;/color&gt;", meaning it
    /// is still open at the end of value; otherwise returns empty. The pattern accepts any six
    /// letters or digits after '#'.
    /// </summary>
    private string findColorLast(string value)
    {
        string colorPattern = @"\<color=#[0-9A-Za-z]{6}\>";
        MatchCollection mc = Regex.Matches(value, colorPattern);
        if (mc.Count == 0)
        {
            return string.Empty;
        }
        Match m = mc[mc.Count - 1];
        int color_last = value.LastIndexOf(m.Value);
        int endColor_last = value.LastIndexOf("</color>");
        if (color_last > endColor_last)
        {
            return m.Value;
        }
        return string.Empty;
    }

    /// <summary>
    /// Returns 1 when value contains a "&lt;/color&gt;" that comes before its first opening color
    /// tag, or a closer with no opening tag at all. Returns 0 otherwise, including when there is no
    /// closer.
    /// </summary>
    private int findUnColorFirst(string value)
    {
        int endColorFirst = value.IndexOf("</color>");
        if (endColorFirst == -1)
        {
            return 0;
        }
        string colorPattern = @"\<color=#[0-9A-Za-z]{6}\>";
        MatchCollection mc = Regex.Matches(value, colorPattern);
        if (mc.Count == 0)
        {
            return 1;
        }

        Match m = mc[0];
        int colorFirst = value.IndexOf(m.Value);

        if (endColorFirst < colorFirst)
        {
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// Splits the message around bracketed digit_digit tokens: "hi[1_2]yo" yields Text "hi", Face
    /// "[1_2]", Text "yo". Each match is searched for in what remains after the previous cut, so
    /// repeated tokens are consumed in order. Null or empty input adds nothing, and a string with
    /// no tokens becomes a single Text piece.
    /// </summary>
    private void parseSymbol(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return;
        }

        int i = 0, j = 0;
        string temp = null;
        string tempStr = value;
        string pattern = @"\[\d+_\d+\]";
        MatchCollection mc = Regex.Matches(value, pattern);

        if (mc.Count > 0)
        { 
            string str;
            Match m = null;
            for (int k = 0; k < mc.Count; ++k)
            {
                m = mc[k];
                str = m.Value;
                i = tempStr.IndexOf(str);
                j = i + str.Length;
                if (i > -1)
                {
                    temp = tempStr.Substring(0, i);
                    if (!string.IsNullOrEmpty(temp))
                    {
                        listData.Add(new LabelType(temp, InfoType.Text));
                    }
                    if (!string.IsNullOrEmpty(str))
                    {
                        listData.Add(new LabelType(str, InfoType.Face));
                    }
                    tempStr = tempStr.Substring(j);
                }
            }

            if (!string.IsNullOrEmpty(tempStr))
            {
                listData.Add(new LabelType(tempStr, InfoType.Text));
            }
        }
        else
        {
            listData.Add(new LabelType(tempStr, InfoType.Text));
        }
    }

    private void showSymbol(List<LabelType> list)
    {
        cacheColor.Clear();
        LabelType a;
        for (int i = 0; i < list.Count; i++)
        {
            a = list[i];
            // Each piece is trimmed before layout, so outer whitespace between a face and its
            // neighbouring text is dropped.
            switch (a.type)
            {
                case InfoType.Text:
                    this.createTextLabel(a.info.Trim());
                    break;
                case InfoType.Face:
                    this.createFace(a.info.Trim());
                    break;
            }
        }
    }

    /// <summary>
    /// Relays a link click from a child DortaviaText as a new onTextLinkEvent dispatched by this
    /// item, carrying the child's target and all three data fields.
    /// </summary>
    private void _textItemTextLinkHandle(DortaviaEvent e)
    {
        DortaviaEvent evt = new DortaviaEvent(DortaviaEventEnum.onTextLinkEvent);
        evt.target = e.target;
        evt.data = e.data;
        evt.data2 = e.data2;
        evt.data3 = e.data3;
        dispatchEvent(evt);
    }

    // 创建标签
    private void createTextLabel(string value)
    {
        // Pieces that are only whitespace produce no label and leave the cursor where it was.
        if (string.IsNullOrEmpty(value.Trim()))
        {
            return;
        }

        // This check also ends the wrapping recursion below once the line limit has been reached.
        if (currLine >= maxLine && maxLine != 0)
            return;

        RectTransform rectTran = null;
        Text textComponent;

        // A pooled label is reused when one exists; it is emptied and moved to the origin before
        // layout.
        if (labelCaches.Count > 0)
        {
            textComponent = this.labelCaches[0];
            this.labelCaches.Remove(textComponent);
            textComponent.gameObject.SetActive(true);
            textComponent.text = string.Empty;

            rectTran = textComponent.GetComponent<RectTransform>();
            rectTran.anchoredPosition = Vector2.zero;
        }
        else
        {
            DortaviaLoader loader = new DortaviaLoader();
            GameObject node = loader.getGameObjectFromAssetBundle(chatLabel);
            node.transform.SetParent(this.transform);
            textComponent = node.GetComponent<Text>();
            node.transform.localScale = Vector3.one;

            rectTran = textComponent.GetComponent<RectTransform>();
            rectTran.anchoredPosition = Vector2.zero;

            // The link listener is attached only when a label is first created, so a pooled label
            // keeps it across messages.
            if (enabledTextLink)
            {
                DortaviaText text = textComponent.GetComponent<DortaviaText>();
                if (text != null)
                {
                    text.forceInit();
                    text.addEventListener(DortaviaEventEnum.onTextLinkEvent, _textItemTextLinkHandle);
                }
            }
        }

        // 设置颜色
        if(set_textColor_b)
        {
            textComponent.color = textColor;
        }

        // Unity's own wrapping is turned off because the width is measured and split by hand
        // below.
        textComponent.horizontalOverflow = HorizontalWrapMode.Overflow;

        //计算剩余宽度，换行处理
        int remainingWidth = this.maxWidth - this.positionX;
        string temp_s = value.Replace(space, " ");

        textColorArray.Clear(); // 保存颜色值
        // Fills textColorArray with the runs of temp_s in left-to-right order.
        delColor(temp_s);

        #region 截取
        string _colorBes_str = string.Empty;          // 换行符里面基础颜色
        string _line_str = string.Empty;             //换行合并之后内容
        string _rest_str = string.Empty;             //换行内容
        string _deleteColor_str = string.Empty;       // 如果换行不需要颜色
        ColorTextStruct struct_i;               // 单个结构体

        // Adds runs while their tag-free text still fits remainingWidth. At the first run that
        // does not fit, its fitting part is rewrapped in its color tags to close this line, and
        // its overflow plus the realText of every later run forms _rest_str. Example: "ab" already
        // fits, then run "cdef" arrives and only "abcd" fits. useLastStr becomes "ef" and
        // sameString becomes "cd", so this line ends with tag+"cd"+closer and the rest starts with
        // tag+"ef"+closer.
        for (int i = 0; i < textColorArray.Count; i++)
        {
            struct_i = textColorArray[i];
            _deleteColor_str += struct_i.delColorText;

            string calcStr = calcTextByLength(textComponent, _deleteColor_str, remainingWidth);

            // 用于测试是否是换行
            if (calcStr == _deleteColor_str) // 这个不是换行符
            {
                if (!bLineFeed || (bLineFeed && !calcStr.Contains("\n")))
                {
                    _line_str += struct_i.realText;
                    _colorBes_str += struct_i.delColorText;
                    continue;
                }
            }

            // 需要截取
            string tempStr = _deleteColor_str;
            // Overflow is the part of the accumulated text beyond what calcTextByLength returned.
            string useLastStr = tempStr.Substring(calcStr.Length);
            // sameString first becomes this run's text (the accumulation minus what earlier runs
            // placed), then drops the overflow, leaving the part of this run that fits.
            string sameString = tempStr.Substring(_colorBes_str.Length);
            sameString = sameString.Substring(0, sameString.Length - useLastStr.Length);

            // 第一行显示    前色彩 + 相同字符串 + 后色彩
            string firstLineStr = struct_i.firstColor + sameString + struct_i.endColor;
            _line_str += firstLineStr;

            // 下一行 先测试color值
            string lineColorStr = struct_i.firstColor + useLastStr + struct_i.endColor;
            _rest_str += lineColorStr;

            // 剩余的计算大小了
            for (int k = i + 1; k < textColorArray.Count; ++k)
            {
                struct_i = textColorArray[k];

                _rest_str += struct_i.realText;
            }

            break;
        }

        #endregion

        //对齐
        textComponent.text = s_add_s + _line_str + e_add_s;

        // Before this, the line was wrapped in s_add_s and e_add_s, as left by the last
        // calcTextByLength call, so tags open at a cut are balanced.
        int _myCellHeight = cellHeight;
        if (isMultLine)
        {
            _myCellHeight = lineHeight;
        }
        // Centers the label in its row: with a row of 30 and a preferredHeight of 20, it sits 5
        // below positionY. The cursor then moves right by the label's width.
        rectTran.anchoredPosition = new Vector2(positionX, positionY - (_myCellHeight - textComponent.preferredHeight) / 2);
        positionX += (int)textComponent.preferredWidth;
        this.labelCur.Add(textComponent);

        //换行提示
        if (string.IsNullOrEmpty(_rest_str.Trim()))
        {
            return;
        }
 
        // When the split placed nothing and the remainder equals the input, the method logs and
        // stops instead of recursing on the same text.
        if (_rest_str == value)
        {
            DortaviaDebug.Log("errrrrrrrr,", _rest_str, value, maxWidth);
            return;
        }
        if (_rest_str.Length > 0)
        {
            positionX = offPositionX;
            // The first wrap drops a full lineHeight and later wraps drop lineHeight minus 8; with
            // lineHeight 30 that is 30, then 22 per line. The control's height grows by lineHeight
            // minus 8 on each wrap.
            if (currLine >= 1)
            {
                positionY -= (lineHeight - 8);
            }
            else
            {
                positionY -= lineHeight;
            }

            Vector2 size = getSize();
            size.y = (size.y + (lineHeight - 8));
            this.setSize(size);
            isMultLine = true;
            currLine++;

            // Recursion lays out the remainder on the new line, where it may split again until it
            // fits or maxLine is reached.
            createTextLabel(_rest_str.Trim());
        }
    }

    // 创建小画
    private void createFace(string value)
    {
        // Faces stop at the line limit in the same way labels do.
        if (currLine >= maxLine && maxLine != 0)
            return;

        GameObject node = null;
        RectTransform rectTran = null;

        if (prefabCeches.Count > 0)
        {
            node = prefabCeches[0];
            prefabCeches.Remove(node);
            node.SetActive(true);
            rectTran = node.GetComponent<RectTransform>();
            rectTran.anchoredPosition = Vector2.zero;
        }
        else
        {
            DortaviaLoader loader = new DortaviaLoader();
            //特效图
            node = loader.getGameObjectFromAssetBundle(chatFace);
            node.transform.SetParent(this.gameObject.transform);
            node.transform.localScale = Vector3.one;
            rectTran = node.GetComponent<RectTransform>();

            if (faceWidth == -1)
            {
                //小画图片自身大小适应
                faceWidth = (int)rectTran.rect.size.x;
                faceHeight = (int)rectTran.rect.size.y;
            }

            rectTran.anchoredPosition = Vector2.zero;
        }

        rectTran.sizeDelta = new Vector2(faceWidth, faceHeight);

        DortaviaMotion motion = node.GetComponent<DortaviaMotion>();

        // The face token is resolved to an atlas path, atlas name and frame name, which the motion
        // loads and then plays at 15 frames per second.
        ChatFaceData cf = ChatFaceManager.getFacePath(value);

        string url = cf.faceAtlasPath;
        string sign = cf.faceAtlasName;
        string frame = cf.faceName;

        ResTempData resTD = new ResTempData();
        resTD.scene = DortaviaSceneEnum.scene50;
        resTD.url = url;
        resTD.atlas = sign;
        motion.animSign = frame;
        motion.loadFromChat(resTD);

        motion.setFps(15);
        motion.play();

        //超宽换行
        if (maxWidth < positionX + rectTran.rect.size.x)
        {
            // A face that would cross maxWidth starts a new line first; unlike text wrapping, this
            // step is a full lineHeight.
            positionX = offPositionX;
            positionY -= lineHeight;

            Vector2 size = getSize();
            size.y = (size.y + lineHeight);
            this.setSize(size);
            isMultLine = true;
            currLine++;
        }

        // If that wrap passed the limit, the face is still kept in prefabCur but hidden, so
        // resetUI returns it to the pool.
        if (currLine >= maxLine && maxLine != 0)
        {
            this.prefabCur.Add(node);
            node.SetActive(false);
            return;
        }

        int _myCellHeight = cellHeight;
        if (isMultLine)
        {
            _myCellHeight = lineHeight;
        }

        // Faces are centered in the row like labels, then raised by 3 more.
        rectTran.anchoredPosition = new Vector2(positionX, positionY + 3 - (_myCellHeight - rectTran.rect.size.y) / 2);
        positionX += (int)rectTran.rect.size.x;
        this.prefabCur.Add(node);
    }

    // 删除颜色
    private void delColor(string value)
    {
        //end_s。结束“</color>”
        //begin_s开始“<color=#f99e4c>”

        string temp = value;
        // Splits value into runs stored in textColorArray in reading order. For example,
        // "a<color=#ff0000>bc</color>d<color=#00ff00>e</color>f" gives plain "a", colored "bc",
        // plain "d", colored "e" and plain "f". A string with no color tag becomes one plain run.
        string colorPattern = @"\<color=#[0-9A-Za-z]{6}\>";
        MatchCollection mc = Regex.Matches(value, colorPattern);
        if (mc.Count == 0)
        {
            ColorTextStruct struct_s;
            struct_s = new ColorTextStruct();
            struct_s.realText = value;
            struct_s.delColorText = value;
            struct_s.firstColor = string.Empty;
            struct_s.endColor = string.Empty;

            textColorArray.Insert(0, struct_s);

            return;
        }

        ColorTextStruct struct_front;
        struct_front = new ColorTextStruct();
        // Text before the first opening tag becomes a leading plain run, which is inserted at the
        // front last of all.
        int unColorFirst = value.IndexOf(mc[0].Value);
        if (unColorFirst > 0)
        {
            string unColorString = value.Substring(0, unColorFirst);
              
            struct_front.realText = unColorString;
            struct_front.delColorText = unColorString;
            struct_front.firstColor = string.Empty;
            struct_front.endColor = string.Empty;
        }


        ColorTextStruct struct_end;
        struct_end = new ColorTextStruct();
        // Text after the last "</color>" becomes a trailing plain run; 8 is the length of
        // "</color>".
        int unColorEnd = value.LastIndexOf("</color>");
        if (unColorEnd > 0)
        {
            string unColorString = value.Substring(unColorEnd + 8);

            struct_end.realText = unColorString;
            struct_end.delColorText = unColorString;
            struct_end.firstColor = string.Empty;
            struct_end.endColor = string.Empty;
        }

        int mv_start = value.Length;
        int next = unColorEnd + 8;
        // Walks the opening tags from last to first, each time searching only before the previous
        // one and pairing it with the first "</color>" that follows. Inserting at index 0 leaves
        // the list in reading order.
        for (int i = mc.Count; i > 0; --i)
        {
            Match m = mc[i - 1];
            //删除的颜色
            int colorString_first = value.LastIndexOf(m.Value, mv_start);

            if (colorString_first < 0)
            {
                continue;
            }

            //是否存在
            int endColorFirst = value.IndexOf("</color>", colorString_first);

            mv_start = colorString_first;
            if (endColorFirst != -1)
            {
                ColorTextStruct struct_s;
                struct_s = new ColorTextStruct();
                struct_s.realText = temp.Substring(colorString_first, endColorFirst - colorString_first + 8);
                // 15 is the length of "<color=#" plus six characters and ">", and 8 is the length
                // of "</color>", so delColorText is just the inner text.
                struct_s.delColorText = struct_s.realText.Substring(15, struct_s.realText.Length - 8 - 15);
                struct_s.firstColor = m.Value; //提取颜色
                struct_s.endColor = "</color>";

                // Text between this span's end and the start of the span found before it (next) is
                // kept as a plain run.
                if (next > endColorFirst + 8)
                {
                    string gap = temp.Substring(endColorFirst + 8, next - endColorFirst - 8);
                    textColorArray.Insert(0, new ColorTextStruct { realText = gap, delColorText = gap, firstColor = string.Empty, endColor = string.Empty });
                }
                next = colorString_first;
                textColorArray.Insert(0, struct_s);

                // Tags are removed from value only at or after this span's start, so the positions
                // of earlier tags stay valid for the next search, while temp keeps the untouched
                // string for substrings. An opening tag with no later closer yields no run.
                value = value.Remove(endColorFirst, 8);
                value = value.Remove(colorString_first, m.Value.Length);
            }
        }

        if (!string.IsNullOrEmpty(struct_front.realText))
        {
            textColorArray.Insert(0, struct_front);
        }

        if (!string.IsNullOrEmpty(struct_end.realText))
        {
            textColorArray.Add(struct_end);
        }
    }

    // 计算文字宽度
    private int calcTextWidth(Text textComp, string str)
    {
        return UGUITools.calcTextWidth(textComp, str);
    }
    #endregion

    #region calcTextByLength  截取字符串
    /// <summary>
    /// Rich-text tags currently open while scanning. Each field holds the last opening tag of its
    /// kind, or empty once that tag is closed. They persist across calls and are reset only by
    /// clear_s.
    /// </summary>
    string color_s = string.Empty;
    string b_s = string.Empty;
    string i_s = string.Empty;
    string size_s = string.Empty;
    string a_s = string.Empty;
    void clear_s()
    {
        color_s = string.Empty;
        b_s = string.Empty;
        i_s = string.Empty;
        size_s = string.Empty;
        a_s = string.Empty;
    }
    /// <summary>
    /// Returns the longest prefix of _str whose visible glyph advances add up to at most length,
    /// with tags copied through at no width. Example: with every character 12 wide and a length of
    /// 50, "abcde" yields "abcd", because adding e would make 60.
    /// </summary>
    private string calcTextByLength(Text textComp, string _str, int length)
    {
        string calcStr = string.Empty;
        if (string.IsNullOrEmpty(_str))
        {
            return calcStr;
        }
        Font font = textComp.font;
        int fontSize = textComp.fontSize;
        FontStyle fontStyle = textComp.fontStyle;
        // Loads glyph data for these characters so GetCharacterInfo can return their advances.
        font.RequestCharactersInTexture(_str, fontSize, fontStyle);
        CharacterInfo ch;

        int width = 0;
        int charstart = -1;
        // checkStart turns the closers left by the previous call into opening tags in s_add_s; the
        // string itself comes back unchanged.
        string newStr = checkStart(_str);

        for (int i = 0; i < newStr.Length; ++i)
        {
            char c = newStr[i];
            if (c == '<')
            {
                charstart = i;
                calcStr += c;
                // Reads the whole tag so checkNext can record it as opened or closed.
                string next_str = getNext(newStr, i);
                checkNext(next_str);
            }
            else if (c == '>')
            {
                charstart = -1;
                calcStr += c;
            }
            else if (charstart >= 0)
            {
                calcStr += c;
            }
            else
            {
                font.GetCharacterInfo(c, out ch, fontSize, fontStyle);

                if (width + ch.advance > length)
                {
                    // At the cut, checkEnd records in e_add_s a closer for every tag that is still
                    // open.
                    return checkEnd(calcStr);
                }
                else
                {
                    width += ch.advance;
                    calcStr += c;
                }
            }
        }

        return calcStr;
    }

    /// <summary>
    /// Tag strings that createTextLabel uses to wrap a line: e_add_s closes tags that were open at
    /// a cut, and s_add_s reopens them at the start of the next measurement.
    /// </summary>
    string e_add_s = string.Empty;
    string s_add_s = string.Empty;
    private string checkEnd(string str)
    {
        e_add_s = string.Empty;
        if (!string.IsNullOrEmpty(color_s))
        {
            e_add_s += ("</color>");
        }
        if (!string.IsNullOrEmpty(b_s))
        {
            e_add_s += ("</b>");
        }
        if (!string.IsNullOrEmpty(i_s))
        {
            e_add_s += ("</i>");
        }
        if (!string.IsNullOrEmpty(a_s))
        {
            e_add_s += ("</a>");
        }
        if (!string.IsNullOrEmpty(size_s))
        {
            e_add_s += ("</size>");
        }

        return str;
    }
    /// <summary>
    /// For each closer in e_add_s, adds the saved opening tag of that kind. Reversing the list
    /// makes the opening tags mirror the closers' order, and e_add_s is then cleared.
    /// </summary>
    private string checkStart(string str)
    {
        s_add_s = string.Empty;
        List<string> list = new List<string>();
        for (int i = 0; i < e_add_s.Length; ++i)
        {
            char c = e_add_s[i];
            if (c == '<')
            {
                string next_str = getNext(e_add_s, i);
                if (!string.IsNullOrEmpty(color_s) && next_str.IndexOf("</color") != -1)
                {
                    list.Add(color_s);
                }
                if (!string.IsNullOrEmpty(b_s) && next_str.IndexOf("</b") != -1)
                {
                    list.Add(b_s);
                }
                if (!string.IsNullOrEmpty(i_s) && next_str.IndexOf("</i") != -1)
                {
                    list.Add(i_s);
                }
                if (!string.IsNullOrEmpty(a_s) && next_str.IndexOf("</a") != -1)
                {
                    list.Add(a_s);
                }
                if (!string.IsNullOrEmpty(size_s) && next_str.IndexOf("</size") != -1)
                {
                    list.Add(size_s);
                }
            }
        }

        list.Reverse();

        for (int i = 0; i < list.Count; ++i)
        {
            s_add_s += list[i];
        }

        e_add_s = string.Empty;

        return str;
    }
    /// <summary>
    /// Returns str from ind through the first '&gt;', or to the end of str when no '&gt;' follows.
    /// </summary>
    private string getNext(string str, int ind)
    {
        int charstart = -1;
        string tempNext_s = string.Empty;

        for (int i = ind; i < str.Length; ++i)
        {
            char c = str[i];

            if (c == '<')
            {
                charstart = i;
                tempNext_s += c;
            }
            else if (charstart >= 0)
            {
                tempNext_s += c;
            }

            if (c == '>')
            {
                break;
            }
        }

        return tempNext_s;
    }
    /// <summary>
    /// Uses substring tests: an opening match saves the tag and a closing match clears it.
    /// </summary>
    private void checkNext(string str)
    {
        if (str.IndexOf("<color") != -1)
        {
            color_s = str;
        }
        if (str.IndexOf("</color") != -1)
        {
            color_s = string.Empty;
        }

        if (str.IndexOf("<b") != -1)
        {
            b_s = str;
        }
        if (str.IndexOf("</b") != -1)
        {
            b_s = string.Empty;
        }

        if (str.IndexOf("<i") != -1)
        {
            i_s = str;
        }
        if (str.IndexOf("</i") != -1)
        {
            i_s = string.Empty;
        }

        if (str.IndexOf("<a") != -1)
        {
            a_s = str;
        }
        if (str.IndexOf("</a") != -1)
        {
            a_s = string.Empty;
        }

        if (str.IndexOf("<size") != -1)
        {
            size_s = str;
        }
        if (str.IndexOf("</size") != -1)
        {
            size_s = string.Empty;
        }
    }
    #endregion
}
