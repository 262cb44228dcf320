/*
 * Draws a flat strip mesh through a series of points. DrawMesh rebuilds the vertices, UVs and
 * triangles of one mesh owned by a GameObject created in the constructor, and Reset empties it.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlaneMesh
{
    private Mesh m;

    public PlaneMesh(Material mat)
    {
        GameObject gameObject = new GameObject("PredictionTrail", new System.Type[]
        {
            typeof(MeshFilter),
            typeof(MeshRenderer)
        });
        gameObject.transform.position = Vector3.zero;
        gameObject.GetComponent<Renderer>().material = mat;
        m = gameObject.GetComponent<MeshFilter>().mesh;
    }

    /// <summary>
    /// Each point yields two vertices offset by plus and minus width along world x, so the strip
    /// spans 2*width in x whatever the path direction.
    /// </summary>
    private Vector3[] CreateVerts(Vector3[] verts, float width)
    {
        Vector3[] array = new Vector3[verts.Length * 2];
        Vector3 b = new Vector3(width, 0f, 0f);
        for (int i = 0; i < verts.Length; i++)
        {
            array[i * 2] = verts[i] + b;
            array[i * 2 + 1] = verts[i] - b;
        }
        return array;
    }

    /// <summary>
    /// u rises with the pair's position over the vertex count, so with 6 vertices the pairs get u
    /// 0, 1/3 and 2/3; v is 0 on one edge and 1 on the other.
    /// </summary>
    private Vector2[] CreateUV(int vertCount)
    {
        Vector2[] array = new Vector2[vertCount];
        for (int i = 0; i < vertCount - 1; i += 2)
        {
            array[i] = new Vector2((float)i / vertCount, 0f);
            array[i + 1] = new Vector2((float)i / vertCount, 1f);
        }
        return array;
    }

    /// <summary>
    /// Two triangles per consecutive point pair: n points give 2n vertices and 2(n-1) triangles,
    /// and one point gives none.
    /// </summary>
    private int[] CreateTris(int vertsLength)
    {
        List<int> list = new List<int>();
        for (int i = 0; i < vertsLength - 2; i += 2)
        {
            list.Add(i);
            list.Add(i + 2);
            list.Add(i + 1);
            list.Add(i + 2);
            list.Add(i + 3);
            list.Add(i + 1);
        }
        int[] array = new int[list.Count];
        for (int j = 0; j < list.Count; j++)
        {
            array[j] = list[j];
        }
        return array;
    }

    public void DrawMesh(Vector3[] verts, float width)
    {
        // Clearing first lets a shorter vertex array be assigned without the old triangles
        // indexing past it.
        m.Clear();
        m.vertices = CreateVerts(verts, width);
        m.uv = CreateUV(m.vertexCount);
        m.triangles = CreateTris(m.vertexCount);
        m.RecalculateNormals();
    }

    public void Reset()
    {
        m.Clear();
    }
}
