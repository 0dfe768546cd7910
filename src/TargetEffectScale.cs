/*
 * Draws two overlapping diamond quads under a parent transform. They spin in opposite directions
 * while the linked DrawCircle's Score is at least 281 and are hidden otherwise. Create builds the
 * object, its two children and their mesh components and links the DrawCircle; Start then builds
 * one mesh per child from shared vertex data. SetEffect picks the material by effect id, loading
 * each id once into a dictionary shared by all instances.
 */
using UnityEngine;
using System.Collections.Generic;

public class TargetEffectScale : MonoBehaviour
{
    MeshFilter meshFilter1;
    MeshRenderer meshRenderer1;
    Mesh mesh1;

    MeshFilter meshFilter2;
    MeshRenderer meshRenderer2;
    Mesh mesh2;

    Transform Parent;
    DrawCircle selfDraw;
    public Transform[] Children = new Transform[2];
    Vector3[] curVertices;
    Vector2[] uv;
    int[] triangles;

    /// <summary>
    /// Static, so a material loaded for an id is reused by every instance and stays cached for the
    /// rest of the run.
    /// </summary>
    static Dictionary<int, Material> MatDic = new Dictionary<int, Material>();

    /// <summary>
    /// Use this instead of AddComponent: LateUpdate reads selfDraw and both renderers, which only
    /// Create assigns.
    /// </summary>
    public static TargetEffectScale Create(Transform Parent, DrawCircle dc)
    {
        GameObject go = new GameObject("TargetEffect");
        go.transform.parent = Parent;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        TargetEffectScale ts = go.AddComponent<TargetEffectScale>();

        ts.Children[0] = new GameObject("TargetEffectc1").GetComponent<Transform>();
        ts.Children[0].parent = ts.transform;
        ts.Children[0].localPosition = Vector3.zero;
        ts.Children[0].localScale = Vector3.one;

        ts.Children[1] = new GameObject("TargetEffectc2").GetComponent<Transform>();
        ts.Children[1].parent = ts.transform;
        ts.Children[1].localPosition = Vector3.zero;
        ts.Children[1].localScale = Vector3.one;

        ts.meshFilter1 = ts.Children[0].gameObject.AddComponent<MeshFilter>();
        ts.meshRenderer1 = ts.Children[0].gameObject.AddComponent<MeshRenderer>() as MeshRenderer;

        ts.meshFilter2 = ts.Children[1].gameObject.AddComponent<MeshFilter>();
        ts.meshRenderer2 = ts.Children[1].gameObject.AddComponent<MeshRenderer>() as MeshRenderer;
        ts.Parent = Parent;
        ts.selfDraw = dc;

        return ts;
    }

    void Start()
    {
        DrawMesh();
    }

    public void DrawMesh()
    {
        // Four points 2.4 units out along the axes form a diamond; triangles 2,0,1 and 2,3,0 split
        // it along the vertical diagonal.
        curVertices = new Vector3[]{
            Vector3.up * 2.4f ,
            Vector3.right * 2.4f, 
            -Vector3.up* 2.4f ,
            -Vector3.right * 2.4f };
        // The UVs are rotated against the vertices: top gets (0,0), right (0,1), bottom (1,1) and
        // left (1,0).
        uv = new Vector2[]{
            Vector2.zero ,
            Vector2.up ,
            Vector2.up + Vector2.right,
            Vector2.right};
        triangles = new int[] { 2, 0, 1, 2, 3, 0 };
        setMesh(ref mesh1, ref meshFilter1);
        setMesh(ref mesh2, ref meshFilter2);
    }

    /// <summary>
    /// The ref parameters let the method replace the field itself; the old mesh is destroyed first
    /// so that redrawing does not leave unused meshes behind.
    /// </summary>
    void setMesh(ref Mesh mesh, ref MeshFilter meshFilter)
    {
        if (mesh != null)
        {
            Destroy(mesh);
        }
        mesh = null;
        mesh = new Mesh();
        mesh.vertices = curVertices;
        mesh.uv = uv;
        mesh.triangles = triangles;
        mesh.RecalculateNormals();
        meshFilter.mesh = mesh;
    }

    // The two meshes are this object's own, so they go with it.
    void OnDestroy()
    {
        Destroy(mesh1);
        Destroy(mesh2);
    }

    public void SetEffect(int id)
    {
        if (!MatDic.ContainsKey(id))
            MatDic.Add(id, AbResMgr.GetResouse<Material>(UICenter.instance.abRes, Config.ConfigObj.ShopConfig.getEffect(id).Icon));
        // sharedMaterial assigns the cached material directly instead of creating a copy for each
        // renderer.
        meshRenderer1.sharedMaterial = MatDic[id];
        meshRenderer2.sharedMaterial = MatDic[id];
    }

    void LateUpdate()
    {
        if (selfDraw.Score >= 281)
        {
            // The renderers are toggled together, so the first one's state stands for both and the
            // flags are written only on a change.
            if (!meshRenderer1.enabled)
            {
                meshRenderer1.enabled = true;
                meshRenderer2.enabled = true;
            }
            // Turns at 15 degrees per second about z, in opposite directions for the two children.
            Children[0].Rotate(Vector3.forward, 15 * Time.deltaTime);
            Children[1].Rotate(Vector3.forward, -15 * Time.deltaTime);
        }
        else
        {
            if (meshRenderer1.enabled)
            {
                meshRenderer1.enabled = false;
                meshRenderer2.enabled = false;
            }
        }
    }
}
