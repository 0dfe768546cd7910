/*
 * Builds the polygon mesh, scale and material of one ball. Set and SetScore turn a score into a
 * radius. SetRadius rescales the transform, animated or at once, puts z at minus the radius and
 * rebuilds the mesh through one of four builders chosen by curDrawType and the icon IDs. Each
 * builder makes a fan around a centre vertex and caches vertex and triangle arrays per side count
 * in static dictionaries shared by all balls, while uvs are filled per instance from Color.
 * CurSide holds the side count of the current mesh, and a build with the same count is skipped, so
 * setting it to 0 forces a rebuild.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;




public class DrawCircle : MonoBehaviour
{

    /// <summary>
    /// NormalMove draws like Player in SetRadius; Normal and Protect get a fixed mesh.
    /// </summary>
    public enum DrawType
    {
        Player  = 1,
        Normal = 2,
        Protect  = 3,
        NormalMove = 4,
    }
 
    private MeshFilter meshFilter;
    private MeshRenderer meshRenderer;
    private Mesh mesh;

    /// <summary>
    /// Static: taken from the first DrawCircle to wake, and used by all balls as the default
    /// material.
    /// </summary>
    private static Material Oldmaterial = null;
    public DrawType curDrawType = DrawType.Normal;



    /// <summary>
    /// Side count of the mesh currently built, compared by every builder; for Protect it holds 42,
    /// not the 168 points actually drawn.
    /// </summary>
    public int CurSide = 0;
    public float Radius = 0;
    public float SqrRadius = 0;
    public int IconID = 0, FoodIconID = 0;
    /// <summary>
    /// Setting the score also derives the thresholds, e.g. score 10 gives EatScore 13 and
    /// EatProtectScore 11.5.
    /// </summary>
    public float Score
    {
        get{return mScore; }
        set {
            curScore = value;
            mScore = value;
            EatScore = value * 1.3f;
            EatProtectScore = value * 1.15f;
        }
    }

    public float EatScore { get; private set; }

    public float EatProtectScore { get; private set; }

    public float curScore;
    private float mScore;
    public float Color = 0;
    /// <summary>
    /// Reading meshFilter.mesh gives this renderer its own mesh instance, which each later build
    /// destroys before assigning a new one.
    /// </summary>
    private void Awake()
    {
        selfTF=transform;
        meshFilter = GetComponent<MeshFilter>();
        meshRenderer = GetComponent<MeshRenderer>();
        mesh = meshFilter.mesh;
        if (Oldmaterial == null)
        {
            Oldmaterial = meshRenderer.sharedMaterial;
        }
    }
    /// <summary>
    /// Resets every drawing field so a re-enabled object starts fresh; Radius 0 makes the next
    /// SetRadius differ, and the Score setter also zeros the eat thresholds.
    /// </summary>
    private void OnDisable()
    {
        FoodIconID = 0;
        IconID = 0;
        Color = 0;
        CurSide = 0;
        Radius = 0;
        Score = 0;
        meshRenderer.sharedMaterial = Oldmaterial;
    }
    // The last mesh built is this ball's own, so it goes with it.
    private void OnDestroy()
    {
        Destroy(mesh);
    }
    /// <summary>
    /// Depth is minus the radius, so a larger ball sits at a more negative z than a smaller one.
    /// </summary>
    private void Start()
    {
        pos = transform.position;
        pos.z = -Radius;
        transform.position = pos;
    }
    /// <summary>
    /// Static material cache shared by all balls, keyed by icon ID as text or by a skin's Icon
    /// name.
    /// </summary>
    private static Dictionary<string, Material> MatDic = new Dictionary<string, Material>();
    public void SetIconID(int id ,int foodid = 0)
    {
        IconID = id;
        FoodIconID = foodid;
        // The mesh with or without icon uv must follow the material, so the next draw rebuilds.
        CurSide = 0;
        // IconID wins over FoodIconID; with both at 0 the default material returns.
        if (IconID > 0)
        {
            if (!MatDic.ContainsKey(IconID.ToString()))
            {
                MatDic.Add(IconID.ToString(), AbResMgr.GetResouse<Material>(UICenter.instance.abRes, IconID.ToString()));
            }
                meshRenderer.sharedMaterial = MatDic[IconID.ToString()];
                
        }
        else
        {
            if (FoodIconID > 0)
            {
                if (!MatDic.ContainsKey(Config.ConfigObj.ShopConfig.getSkin(FoodIconID).Icon))
                {
                    MatDic.Add(Config.ConfigObj.ShopConfig.getSkin(FoodIconID).Icon, AbResMgr.GetResouse<Material>(UICenter.instance.abRes, Config.ConfigObj.ShopConfig.getSkin(FoodIconID).Icon));
                }
                meshRenderer.sharedMaterial = MatDic[Config.ConfigObj.ShopConfig.getSkin(FoodIconID).Icon];
            }
            else
            {
                meshRenderer.sharedMaterial = Oldmaterial;
            }
        }
    }
    public ControlBase target;
    public void SoftUpdate()
    {
        if (target == null)
        {
            return;
        }

        Mesh m = meshFilter.mesh;
        Vector3[] vertices = m.vertices;
        for (i = 0; i < vertices.Length - 1; i++)
        {
        }
        m.vertices = vertices;
        meshFilter.mesh = m;
    }
    /// <summary>
    /// Fan geometry per side count, shared by DrawFood and DrawIcon; cached arrays are reused as
    /// they are, since neither depends on the ball.
    /// </summary>
    public static Dictionary<int, MeshInfo> MeshDic = new Dictionary<int, MeshInfo>();
    /// <summary>
    /// Called with the player side count before a Player or NormalMove rebuild;
    /// ControlBase.ShowEffect clears it.
    /// </summary>
    public System.Action<int> DrawEvent;
    /// <summary>
    /// Fan of side rim vertices and a centre at index side, with triangles (i, next i wrapping,
    /// centre); for side 6 that is 7 vertices, 18 indices and a last triangle (5, 0, 6). Rim uv x
    /// is y/3 + 0.4, so a unit rim spans about 0.067 to 0.733, and v is Color.
    /// </summary>
    private bool DrawFood(int side)
    {
        // Returns false, leaving the mesh alone, when the count is unchanged or a build is under
        // way.
        if (side == CurSide || isDrawing) return false;
        CurSide = side;
        isDrawing = true;
        uv = new Vector2[side + 1];
        uv[side] = new Vector2(0.4f, Color);
        if (MeshDic.ContainsKey(side))
        {
            triangles = MeshDic[side].Triangles;
            curVertices=MeshDic[side].Vertices;
            for (int i = 0; i < side; i++)
            {
                uv[i] = new Vector2(curVertices[i].y / 3f + uv[side].x, Color);
            }
        }
        else
        {
            triangles = new int[side * 3];

            curVertices = new Vector3[side + 1];
            curVertices[side] = Vector3.zero;
            for (int i = 0; i < side; i++)
            {
                curVertices[i] = DrawData.GetDrawVector(i, side);
                uv[i] = new Vector2(curVertices[i].y / 3f + uv[side].x, Color);
                triangles[i * 3] = i;
                triangles[i * 3 + 1] = (i + 1) % side;
                triangles[i * 3 + 2] = side;
            }
            lock (MeshDic)
            {
                MeshDic.Add(side, new MeshInfo(curVertices, triangles));
            }
        }
        // The old mesh is destroyed before the new one replaces it on the filter.
        Destroy(mesh);
        mesh = null;
        mesh = new Mesh();
        mesh.vertices = curVertices;
        mesh.uv = uv;
        mesh.triangles = triangles;
        meshFilter.mesh = mesh;
        isDrawing = false;
        return true;

    }
    /// <summary>
    /// Same fan as DrawFood, but uvs map the unit rim into the texture square by x*0.5+0.5 and
    /// y*0.5+0.5, so rim point (0, 1) lands at (0.5, 1) and the centre at (0.5, 0.5); it also
    /// recalculates normals.
    /// </summary>
    private bool DrawIcon(int side)
    {
        if (side == CurSide || isDrawing) return false;
        CurSide = side;
        isDrawing = true;
        uv = new Vector2[side + 1];
        uv[side] = new Vector2(0.5f, 0.5f);
        if (MeshDic.ContainsKey(side))
        {
            triangles = MeshDic[side].Triangles;
            curVertices = MeshDic[side].Vertices;
            for (int i = 0; i < side; i++)
            {
                uv[i] = new Vector2(curVertices[i].x * 0.5f + 0.5f, curVertices[i].y * 0.5f + 0.5f);
            }
        }
        else
        {
            triangles = new int[side * 3];
            curVertices = new Vector3[side + 1];
            curVertices[side] = Vector3.zero;
            for (int i = 0; i < side; i++)
            {
                curVertices[i] = DrawData.GetDrawVector(i, side);
                uv[i] = new Vector2(curVertices[i].x * 0.5f + 0.5f, curVertices[i].y * 0.5f + 0.5f);
                triangles[i * 3] = i;
                triangles[i * 3 + 1] = (i + 1) % side;
                triangles[i * 3 + 2] = side;
            }
            lock (MeshDic)
            {
                MeshDic.Add(side, new MeshInfo(curVertices, triangles));
            }
        }
        Destroy(mesh);
        mesh = null;
        mesh = new Mesh();
        mesh.vertices = curVertices;
        mesh.uv = uv;
        mesh.triangles = triangles;
        mesh.RecalculateNormals();
        meshFilter.mesh = mesh;
        isDrawing = false;
        return true;

    }

    private static Dictionary<int, MeshInfo> MeshLineDic = new Dictionary<int, MeshInfo>();

    /// <summary>
    /// Three rings plus a centre at index 3*side: ring 0 forms the filled fan, ring 1 repeats it,
    /// and ring 2 is scaled by 1 + 0.07/Radius. Rings 1 and 2 are joined by two triangles per
    /// segment into a band, 9*side indices in all. As the transform is scaled by Radius, the band
    /// is 0.07 world units wide; Radius 0.5 gives factor 1.14. SetRadius stores Radius before
    /// calling this.
    /// </summary>
    private bool DrawNoIcon(int side)
    {
        if (side == CurSide || isDrawing) return false;
        CurSide = side;
        isDrawing = true;
        uv = new Vector2[side * 3 + 1];
        uv[side * 3] = new Vector2(0.7f, Color);
        if (MeshLineDic.ContainsKey(side))
        {
            triangles = MeshLineDic[side].Triangles;
            // A copy, since the outer ring follows this ball's Radius.
            curVertices = (Vector3[])MeshLineDic[side].Vertices.Clone();
            for (int i = 0; i < side; i++)
            {
                curVertices[i + side * 2] = curVertices[i] * (1 + 0.07f / Radius);
                uv[i] = new Vector2(curVertices[i].y / 4f + uv[side * 3].x, Color - curVertices[i].y / 50f);
                uv[i + side] = new Vector2(0.3f, Color);
                uv[i + side * 2] = new Vector2(0.3f, Color);
            }
        }
        else
        {
            triangles = new int[side * 3 * 3];

            curVertices = new Vector3[side * 3 + 1];
            curVertices[side * 3] = Vector3.zero;
            for (int i = 0; i < side; i++)
            {
                curVertices[i] = DrawData.GetDrawVector(i, side);
                curVertices[i + side] = curVertices[i];
                curVertices[i + side * 2] = curVertices[i] * (1 + 0.07f / Radius);
                // Fan uv x is y/4 + 0.7 and v is Color - y/50, so rim point (0, 1) maps to (0.95,
                // Color - 0.02); both band rings use fixed x 0.3.
                uv[i] = new Vector2(curVertices[i].y / 4f + uv[side * 3].x, Color - curVertices[i].y / 50f);
                uv[i + side] = new Vector2(0.3f, Color);
                uv[i + side * 2] = new Vector2(0.3f, Color);

                triangles[i * 3] = i;
                triangles[i * 3 + 1] = (i + 1) % side;
                triangles[i * 3 + 2] = side * 3;

                triangles[i * 3 + side * 3] = side + i;
                triangles[i * 3 + side * 3 + 1] = side * 2 + i;
                triangles[i * 3 + side * 3 + 2] = side + (i + 1) % side;

                triangles[i * 3 + side * 6] = side + (i + 1) % side;
                triangles[i * 3 + side * 6 + 1] = side * 2 + i;
                triangles[i * 3 + side * 6 + 2] = side * 2 + (i + 1) % side;


            }
            lock (MeshLineDic)
            {
                MeshLineDic.Add(side, new MeshInfo(curVertices, triangles));
            }
        }
        Destroy(mesh);
        mesh = null;
        mesh = new Mesh();
        mesh.vertices = curVertices;
        mesh.uv = uv;
        mesh.triangles = triangles;
        meshFilter.mesh = mesh;
        isDrawing = false;
        return true;
    }
    private static Dictionary<int, MeshInfo> MeshProtectDic = new Dictionary<int, MeshInfo>();
    /// <summary>
    /// Side count times four rim points; in each group of four the last two are pushed out by 1.17,
    /// giving 42 teeth for the 42 passed by SetRadius. The cache key is the multiplied count, 168,
    /// and cached vertices already hold the pushed points, so the cached branch only recomputes uvs
    /// (x = y/4 + 0.5, v = 0.3).
    /// </summary>
    private bool DrawProtect(int side)
    {
        if (side == CurSide || isDrawing) return false;
        CurSide = side;
        isDrawing = true;
        side *= 4;
        uv = new Vector2[side + 1];
        uv[side] = new Vector2(0.5f, 0.3f);
        if (MeshProtectDic.ContainsKey(side))
        {
            triangles = MeshProtectDic[side].Triangles;
            curVertices = MeshProtectDic[side].Vertices;
            for (int i = 0; i < side; i++)
            {
                uv[i] = new Vector2(curVertices[i].y / 4f + uv[side].x, 0.3f);
            }
        }
        else
        {
            triangles = new int[side * 3];
            curVertices = new Vector3[side + 1];
            curVertices[side] = Vector3.zero;
            for (int i = 0; i < side; i++)
            {
                curVertices[i] = DrawData.GetDrawVector(i, side);
                uv[i] = new Vector2(curVertices[i].y / 4f + uv[side].x, 0.3f);
                triangles[i * 3] = i;
                triangles[i * 3 + 1] = (i + 1) % side;
                triangles[i * 3 + 2] = side;
            }
            for (int i = 0; i < side; i += 4)
            {
                curVertices[i + 2] *= 1.17f;
                curVertices[i + 3] *= 1.17f;
                uv[i + 2] = new Vector2(curVertices[i + 2].y / 4f + uv[side].x, 0.3f);
                uv[i + 3] = new Vector2(curVertices[i + 3].y / 4f + uv[side].x, 0.3f);
            }
            lock (MeshProtectDic)
            {
                MeshProtectDic.Add(side, new MeshInfo(curVertices, triangles));
            }
        }
        Destroy(mesh);
        mesh = null;
        mesh = new Mesh();
        mesh.vertices = curVertices;
        mesh.uv = uv;
        mesh.triangles = triangles;
        meshFilter.mesh = mesh;
        isDrawing = false;
        return true;
    }

    /// <summary>
    /// Waits to end of frame, then for up to 1.5 seconds lerps the scale toward the target with
    /// factor 1 - time/1.5, which starts at 0 and reaches 0.5 after 0.75 s; each step starts from
    /// the last scale, and once x is within 0.001 the target is set exactly.
    /// </summary>
    private IEnumerator setRadius(float radius)
    {
        yield return new WaitForEndOfFrame();
        float time = 1.5f;
        targetScale = Vector3.one * radius;
        curScale = selfTF.localScale;
        while (time > 0)
        {
            curScale = Vector3.Lerp(curScale, targetScale, 1 - time / 1.5f);
            selfTF.localScale = curScale;
            if (Mathf.Abs(curScale.x - targetScale.x) < 0.001f)
            {
                selfTF.localScale = targetScale;
                break;
            }
            yield return new WaitForEndOfFrame();
            time -= Time.deltaTime;
        }
    }
    /// <summary>
    /// Color is stored before the score so any rebuild it triggers uses the new colour; Normal and
    /// Protect animate the resize, other types snap.
    /// </summary>
    public void Set(float score, float color)
    {
        Color = color;
        switch (curDrawType)
        {
            case DrawType.Normal:
            case DrawType.Protect: SetScore(score, true); break;
            default: SetScore(score); break;
        }
    }
    private Vector3 targetScale, curScale, pos;
    /// <summary>
    /// Returns true only when a mesh was rebuilt; an unchanged radius does nothing. Normal balls
    /// always end at radius 0.3, though the check above compares the requested value.
    /// </summary>
    public bool SetRadius(float radius, bool anima = false)
    {
        if (radius != Radius)
        {
            if (curDrawType == DrawType.Normal) radius = 0.3f;
            // StopAllCoroutines ends any earlier resize, also before a snap. The coroutine starts
            // only while the object is active, since Unity cannot start one on an inactive object;
            // an inactive object snaps.
            if (anima && Mathf.Abs( selfTF.localScale.x - radius  )>0.01f )
            {
                if (base.gameObject.activeInHierarchy)
                {
                    base.StopAllCoroutines();
                    StartCoroutine(setRadius(radius));
                }
                else
                {
                    selfTF.localScale = radius * Vector3.one;
                }
            }
            else
            {
                base.StopAllCoroutines();
                selfTF.localScale = radius * Vector3.one;
            }
            SqrRadius = radius * radius;
            Radius = radius;
            pos= transform.position;
            pos.z = -Radius;
            transform.position = pos;
            switch (curDrawType)
            {
                case DrawType.Normal:
                    
                    return DrawFood(6);
                case DrawType.Player :
                    if (DrawEvent != null)
                    {
                        DrawEvent(GetDrawPlayerSide(radius));
                    }
                    if (IconID > 0 || FoodIconID > 0 )
                        return DrawIcon(GetDrawPlayerSide(radius));
                    else
                        return DrawNoIcon(GetDrawPlayerSide(radius));
                case DrawType.NormalMove:
                    if (DrawEvent != null)
                    {
                        DrawEvent(GetDrawPlayerSide(radius));
                    }
                    if (IconID > 0 || FoodIconID > 0)
                        return DrawIcon(GetDrawPlayerSide(radius));
                    else
                        return DrawNoIcon(GetDrawPlayerSide(radius));
                case DrawType.Protect:
                    return DrawProtect(42);

                default: return DrawFood(6);
            }
        }
        return false;
    }
    /// <summary>
    /// Acts only on a changed score; the radius comes from Score2Radius.
    /// </summary>
    public bool SetScore(float score , bool anima = false)
    {
        if (score != Score)
        {
            Score = score;
           
            return SetRadius(Score2Radius(Score), anima);
        }
        return false;
    }
    /// <summary>
    /// Inverse of Score2Radius taking the squared radius: r = sqrt(0.165s + 0.6)/2 gives s = (4r² -
    /// 0.6)/0.165. For r = 2.06, from score 100, it returns about 99.2, the gap coming from
    /// truncation in Score2Radius.
    /// </summary>
    public static float Radius2Score(float rad2)
    {
        return (rad2 * 4 - 0.6f) / 0.165f;
    }
    /// <summary>
    /// Half the square root of 0.165*score + 0.6, truncated down to 0.01: score 0 gives 0.38 and
    /// score 100 gives 2.06.
    /// </summary>
    public static float Score2Radius(float score)
    {
        return (int)(Mathf.Sqrt(score * 0.165f + 0.6f) * 50) * 0.01f;
    }
    /// <summary>
    /// Side count grows with radius and with BallQuality (policy is quality times 4): quality 0 at
    /// radius 2 gives 24 sides, quality 1 gives 36. Truncation to int keeps the count steady over
    /// small radius changes, so the CurSide check skips those rebuilds.
    /// </summary>
    private int GetDrawPlayerSide(float radius)
    {
        int policy = LocalDataManager.BallQuality << 2;
        return (int)(16 + policy * 2 + radius * (policy * 0.5f + 4));
    }

    private Transform selfTF;
    /// <summary>
    /// Created and filled by ControlBase.ShowName; kept here so it survives between enables.
    /// </summary>
    public UILabel NameLabel;

    
    private int i;
    private Vector3[] curVertices;
    private Vector2[] uv;
    private int[] triangles;

    /// <summary>
    /// Set for the length of a build; builders refuse to start while it is set.
    /// </summary>
    private bool isDrawing;
    
}
