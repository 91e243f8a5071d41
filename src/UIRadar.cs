/*
 * Draws a UI polygon with one corner per side, each corner's distance from the center scaled by
 * its own fraction, fills it, rims it with an outline and puts an Image dot on every corner.
 * DrawPolygon stores the side count and fractions, resets oldSides and marks the mesh dirty. Each
 * frame, Update clamps the outline, sizes VerticesDistances to sides + 1 entries and rebuilds the
 * dots if the side count changed. OnPopulateMesh builds the mesh from the same array and the same
 * angle formula, so the fill, the outline and the dots line up. Start and _checkMaterialKeyword
 * pick a plain or split-alpha material to match dotSprite.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

[AddComponentMenu("UI/Radar")]
public class UIRadar : Graphic
{
    //是否有上层贴图
    public bool bTop = false;

    /// <summary>
    /// The polygon's corner count; it is also used as the divisor for the angle between corners.
    /// </summary>
    [Range(3, 360)]
    public int sides = 3;                                                       // Number of sides

    /// <summary>
    /// Holds sides + 1 entries; the extra last entry copies entry 0 so that the final edge closes
    /// the shape.
    /// </summary>
    [Range(0f, 1f)]
    public float[] VerticesDistances = new float[3] { 0f, 0f, 0f };             // 各个点与中心点的距离，归一化为1，未设置时各个点的距离默认为1

    /// <summary>
    /// Update and OnPopulateMesh clamp this to between 0 and half the larger side of the rect.
    /// </summary>
    public float outLineThickness = 5f;                                         // Line width
    public Color outlineColor = Color.black;

    public Color dotColor = Color.green;
    public Sprite dotSprite;
    /// <summary>
    /// Dot Images owned by this graphic, one per corner, kept in corner order.
    /// </summary>
    private List<Image> dots = new List<Image>();

    /// <summary>
    /// Used as both width and height of each dot's sizeDelta, so it sets the dot's full size.
    /// </summary>
    [Range(0, 1000)]
    public float dotRadius;

    private int drawFrame = 0;
    private float size = 0f;

    //用六个参数设置边数及各点距离
    public void DrawPolygon(int sideCount,float f1, float f2, float f3, float f4, float f5, float f6)
    {
        this.sides = sideCount;
        // Sized to at least 6 so all six arguments can be written before trimming, even when sides
        // is below 5.
        VerticesDistances = new float[Mathf.Max(sides + 1, 6)];
        VerticesDistances[0] = f1;
        VerticesDistances[1] = f2;
        VerticesDistances[2] = f3;
        VerticesDistances[3] = f4;
        VerticesDistances[4] = f5;
        VerticesDistances[5] = f6;
        // Trims to sides + 1; for example, with sideCount 4 the array keeps f1 to f5, and
        // FillVertexDis then overwrites index 4 with f1, so f5 and f6 go unused.
        System.Array.Resize(ref VerticesDistances, sides + 1);
        drawFrame = Time.frameCount;
        // Zero never equals a valid side count, so the next CreateDot run always repositions the
        // dots.
        oldSides = 0;
        SetVerticesDirty();
    }

    //用数组参数告诉绘制系统需要的值
    public void DrawPolygon(int sideCount,float[] values)
    {
        this.sides = sideCount;
        // The last entry stays 0 here until FillVertexDis copies entry 0 into it.
        VerticesDistances = new float[sides + 1];
        // values must hold at least sideCount entries.
        for(int i = 0;i<sideCount;i++)
        {
            VerticesDistances[i] = values[i];
        }
        drawFrame = Time.frameCount;
        oldSides = 0;
        SetVerticesDirty();
    }

    private void Update()//刷新控制
    {
        // Repeats the size, clamp and array sizing from OnPopulateMesh so CreateDot reads current
        // values even on frames with no mesh rebuild.
        size = Mathf.Max(rectTransform.rect.width, rectTransform.rect.height);
        this.outLineThickness = Mathf.Clamp(outLineThickness, 0, size / 2);
        FillVertexDis();
        CreateDot();
    }

    //初始化各点距离，先分析
    void FillVertexDis()
    {
        int entryCount = this.sides + 1;
        // A length mismatch (for example, sides edited in the Inspector) discards all earlier
        // values and sets every corner to the full distance of 1.
        if (VerticesDistances.Length != entryCount)
        {
            VerticesDistances = new float[entryCount];
            for (int i = 0; i < entryCount - 1; i++)
            {
                VerticesDistances[i] = 1;
            }
        }
        // Closing entry: the loop index sides gives angle 360 - (360 + 90), the same direction as
        // index 0.
        VerticesDistances[entryCount - 1] = VerticesDistances[0];
    }

    //构建网格
    protected override void OnPopulateMesh(VertexHelper vh)
    {
        size = Mathf.Max(rectTransform.rect.width, rectTransform.rect.height);
        this.outLineThickness = Mathf.Clamp(outLineThickness, 0, size / 2);
        FillVertexDis();
        vh.Clear();
        // For example, sides 3 gives 120 degrees between corners.
        float degrees = 360f / sides;

        CreateInner(vh, VerticesDistances.Length, degrees);
        CreateOutLine(vh, VerticesDistances.Length, degrees);
    }

    //创建UI的内部三角形的颜色值（根据归一化的距离数组）
    protected void CreateInner(VertexHelper vh, int vertices, float degrees)
    {
        Vector2 pos0 = Vector2.zero;

        Vector2 GraphicUV0 = new Vector2(0, 1);  //左上
        Vector2 GraphicUV1 = new Vector2(1, 1);     //右上
        Vector2 GraphicUV2 = new Vector2(1, 0);     //右下
        Vector2 GraphicUV3 = new Vector2(0, 0);     //左下

        for (int i = 0; i < vertices; i++) //循环vertices次找到每一个三角形的三个顶点画出来。
        {
            // With pivot.x 0.5, size 100, distance 1 and thickness 5, width is -50 + 5 = -45. The
            // fill stops at the outline's inner edge, and the negative sign is undone by the angle
            // below.
            float width = -rectTransform.pivot.x * size * VerticesDistances[i] + outLineThickness;

            // At i = 0 the angle is 270 degrees, so (cos, sin) = (0, -1), and a width of -45 puts
            // the point at (0, 45), straight up. Larger i lowers the angle, so corners run
            // clockwise.
            float degreesInRad = Mathf.Deg2Rad * (360 - (i * degrees + 90));
            float cos = Mathf.Cos(degreesInRad);
            float sin = Mathf.Sin(degreesInRad);
             
            Vector2 temPos0 = pos0;
            Vector2 temPos1 = new Vector2(width * cos, width * sin);
             
            pos0 = temPos1;            
            // Two of the four corners are the center, so each quad is a triangle from the center
            // to the previous and current corners. At i = 0 the previous point is the center
            // itself, which gives zero area.
            vh.AddUIVertexQuad(SetVbo(new[] { temPos0, temPos1, Vector2.zero, Vector2.zero }, new[] { GraphicUV0, GraphicUV1, GraphicUV2, GraphicUV3 }, color));
        }
    }

    //创建UI的外轮廓的颜色值（根据归一化的距离数组）
    protected void CreateOutLine(VertexHelper vh, int vertices, float degrees)
    {
        Vector2 pos0 = Vector2.zero;
        Vector2 pos01 = Vector2.zero;

        Vector2 OutlineUV0 = new Vector2(0, 1);
        Vector2 OutlineUV1 = new Vector2(1, 1);
        Vector2 OutlineUV2 = new Vector2(1, 0);
        Vector2 OutlineUV3 = new Vector2(0, 0);

        for (int i = 0; i < vertices; i++)
        {
            // width0 is the outer rim at the full distance; width1 is the inner rim, moved inward
            // by the thickness, matching the fill's edge.
            float width0 = -rectTransform.pivot.x * size * VerticesDistances[i];
            float width1 = -rectTransform.pivot.x * size * VerticesDistances[i] + outLineThickness;
                                    
            float degreesInRad = Mathf.Deg2Rad * (360 - (i * degrees + 90));
            float cos = Mathf.Cos(degreesInRad);
            float sin = Mathf.Sin(degreesInRad);

            Vector2 temPos0 = pos0;
            Vector2 temPos01 = new Vector2(width0 * cos, width0 * sin);
            Vector2 temPos1 = new Vector2(width1 * cos, width1 * sin);
            Vector2 temPos11 = pos01;
            pos0 = temPos01;
            pos01 = temPos1;
            // Joins the previous and current outer points to the current and previous inner points
            // into one ring segment. At i = 0 the previous points are the center, so that quad
            // lies on a line and has no area.
            vh.AddUIVertexQuad(SetVbo(new[] { temPos0, temPos01, temPos1, temPos11 }, new[] { OutlineUV0, OutlineUV1, OutlineUV2, OutlineUV3 }, outlineColor));
        }
    }

    //创建每个角的节点（改变Image距离UIRadar锚点的距离）
    protected void CreateDot()
    {
        // Dots are rebuilt only when sides differs from the last value seen, which DrawPolygon
        // clears. Changes to colour, sprite or dotRadius alone do not reach the dots.
        if (oldSides == sides)
            return;

        oldSides = sides;

        // This runs only when sides is 0, since oldSides was just set to sides; every dot is then
        // destroyed.
        if(oldSides == 0)
        {
            for (int i = 0; i < dots.Count; ++i)
                DestroyImmediate(dots[i].gameObject);
            dots.Clear();
        }

        float degrees = 360f / sides;

        for (int i = 0; i < sides; ++i)
        {
            float width;
            // Same formula as the outline's outer rim, so each dot sits on its outer corner.
            width = -rectTransform.pivot.x * size * VerticesDistances[i];

            float degreesInRad = Mathf.Deg2Rad * (360 - (i * degrees + 90));
            float cos = Mathf.Cos(degreesInRad);
            float sin = Mathf.Sin(degreesInRad);

            Vector2 tempPos = new Vector2(width * cos, width * sin);

            // Existing dots are reused in order; an Image is created only for a corner index past
            // the end of the list.
            if (dots.Count <= i)
            {
                GameObject go = new GameObject("dot");
                go.transform.parent = this.transform;
                Image image = go.AddComponent<Image>();
                image.sprite = dotSprite;


                // When bTop is set, a new dot shares this graphic's assigned material instead of
                // the Image default.
                if (bTop)
                {
                    if (this.m_Material != null)
                    {
                        image.material = this.m_Material;
                    }
                }
                //位置
                image.rectTransform.anchoredPosition = tempPos;

                //大小
                image.rectTransform.sizeDelta = new Vector2(dotRadius, dotRadius);

                // Runs after sprite and material are set, because it reads both.
                _checkMaterialKeyword(image);

                //保存
                dots.Add(image);
            }

            //换图
            dots[i].sprite = dotSprite;

            //换颜色
            dots[i].color = dotColor;

            //位置
            dots[i].rectTransform.anchoredPosition = tempPos;
            
            //大小
            dots[i].rectTransform.sizeDelta = new Vector2(dotRadius, dotRadius);

        }

        // Works from the end so that RemoveAt does not shift indices that are still to be visited;
        // surplus dots are destroyed at once.
        for (int i = dots.Count - 1; i >= sides; --i)
        {
            Image image = dots[i];
            dots.RemoveAt(i);
            DestroyImmediate(image.gameObject);
        }
    }

    //设置网格
    protected UIVertex[] SetVbo(Vector2[] vertices, Vector2[] uvs,Color _color)
    {
        // Always four vertices: both callers pass four positions and four UVs, which map the quad
        // onto the texture's corners.
        UIVertex[] vbo = new UIVertex[4];
        for (int i = 0; i < vertices.Length; i++)
        {
            var vert = UIVertex.simpleVert;
            vert.color = _color;
            vert.position = vertices[i];
            vert.uv0 = uvs[i];
            vbo[i] = vert;
        }
        return vbo;
    }

    protected override void OnDestroy()
    {
        // Only drops the list's references; the dot objects are children of this transform.
        dots.Clear();
    }

    /// <summary>
    /// Side count used for the last dot rebuild; CreateDot compares it against sides.
    /// </summary>
    int oldSides = 0;

    protected override void Start()
    {
        base.Start();

        if(dotSprite != null)
        {
            if (this.m_Material != null)
            {
                // Materials are matched by name rather than by reference. A default or split-alpha
                // default material is swapped for whichever one suits dotSprite.
                if (m_Material.name == defaultMaterial.name)
                {
                    if (dotSprite.associatedAlphaSplitTexture != null)
                    {
                        material = Image.defaultETC1GraphicMaterial;
                    }
                    else
                    {
                        material = defaultMaterial;
                    }
                }
                else if (m_Material.name == Image.defaultETC1GraphicMaterial.name)
                {
                    if (dotSprite.associatedAlphaSplitTexture != null)
                    {
                        material = Image.defaultETC1GraphicMaterial;
                    }
                    else
                    {
                        material = defaultMaterial;
                    }
                }
                else
                {


                    // A custom material is not replaced. Its split-alpha keyword is switched on
                    // the material object itself, so every graphic sharing that material is
                    // affected.
                    if (dotSprite.associatedAlphaSplitTexture != null)
                    {
                        material.EnableKeyword(UIMaterialManager.instance.getETC1KeyWordStr());
                    }
                    else
                    {
                        material.DisableKeyword(UIMaterialManager.instance.getETC1KeyWordStr());
                    }
                }
            }
            else
            {
                if (dotSprite.associatedAlphaSplitTexture != null)
                {
                    material = Image.defaultETC1GraphicMaterial;
                }
                else
                {
                    material = defaultMaterial;
                }
            }
        }

    }


    /// <summary>
    /// Gives a dot Image the same material choice that Start makes for this graphic. It does
    /// nothing if the image, its sprite or its material is null.
    /// </summary>
    public void _checkMaterialKeyword(Image image)
    {
        if(image != null)
        {
            if(image.sprite != null)
            {
                if(image.material != null)
                {
                    if (image.material.name == image.defaultMaterial.name)
                    {
                        if (image.sprite.associatedAlphaSplitTexture != null)
                        {
                            image.material = Image.defaultETC1GraphicMaterial;
                        }
                        else
                        {
                            image.material = image.defaultMaterial;
                        }
                    }
                    else if (image.material.name == Image.defaultETC1GraphicMaterial.name)
                    {
                        if (image.sprite.associatedAlphaSplitTexture != null)
                        {
                            image.material = Image.defaultETC1GraphicMaterial;
                        }
                        else
                        {
                            image.material = image.defaultMaterial;
                        }
                    }
                    else
                    {


                        if (image.sprite.associatedAlphaSplitTexture != null)
                        {
                            image.material.EnableKeyword(UIMaterialManager.instance.getETC1KeyWordStr());
                        }
                        else
                        {
                            image.material.DisableKeyword(UIMaterialManager.instance.getETC1KeyWordStr());
                        }
                    }
                }
            }
        }
    }
}
