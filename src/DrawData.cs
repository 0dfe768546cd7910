/*
 * Lazily created singleton holding 720 precomputed unit-circle points (sin, cos), starting at (0,
 * 1), that the DrawCircle builders sample; New replaces the instance with a fresh one. MeshInfo
 * pairs a vertex array with its triangle indices for the mesh caches.
 */
using UnityEngine;

public class DrawData
{

    private static DrawData minstance;
    private Vector3[] Vectors;

    public int MaxSideCount = 720;
    public static DrawData instance
    {
        get
        {
            if (minstance == null)
            {
                minstance = new DrawData();
            }
            return minstance;
        }
    }
    public static DrawData New()
    {
        minstance = new DrawData();
        return instance;
    }

    private DrawData()
    {
        DataInit();
    }
    private void DataInit()
    {
        Vectors = new Vector3[MaxSideCount];
        float temp=Mathf.PI *2/ MaxSideCount;
        float temp2 = 0;
        for (int i = 0; i < MaxSideCount; i++)
        {
            temp2 = temp * i;
            Vectors[i] = new Vector3(Mathf.Sin(temp2), Mathf.Cos(temp2) , 0);
        }
    }

    /// <summary>
    /// Maps step curside of maxside to table index curside/maxside*720, truncated; step 1 of 6
    /// gives index 120, the point 60 degrees from (0, 1).
    /// </summary>
    public static Vector3 GetDrawVector(int curside , int maxside)
    {
        return instance.Vectors[(int)(1.0f * curside / maxside * (instance.MaxSideCount ))];
    }
}


public class MeshInfo
{
    public Vector3[] Vertices;
    public int[] Triangles;
    public MeshInfo(Vector3[] vertices, int[] triangles)
    {
        this.Vertices = vertices;
        this.Triangles = triangles;
    }
}
