/*
 * Builds one coloured strip mesh from caller-supplied vertices, with a left colour on even-indexed
 * vertices and a right colour on odd-indexed ones. Setup caches the transform and renderer, then
 * derives colours, UVs and triangle indices from the vertex array. It hands the finished mesh to
 * the MeshFilter and assigns the material. The mesh is kept in a field so OnDestroy can free it.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(MeshRenderer), typeof(MeshFilter))]
public class tk2dBiCurveBar : MonoBehaviour
{
    public Material material;

    Mesh mesh;
    Vector3[] meshVertices;
    Color[] meshColors;

    [HideInInspector]
    public Transform cachedTransform;

    [HideInInspector]
    public Renderer
        cachedRenderer;

    /// <summary>
    /// Vertices are read as alternating left and right edge points along the bar, and Setup must
    /// run before the mesh exists.
    /// </summary>
    public void Setup(Vector3[] vertexPoints, Color leftColour, Color rightColour)
    {
        cachedTransform = transform;
        cachedRenderer = renderer;
        meshVertices = vertexPoints;

        meshColors = new Color[GetNumVertices()];
        SetColors(meshColors);

        Mesh geometricMesh = new Mesh();
        geometricMesh.vertices = meshVertices;

        if (meshColors == null)
            meshColors = new Color[4];
        // In each group of four, vertices 0 and 2 take leftColour and 1 and 3 take rightColour, so
        // colour changes across the bar, not along it.
        for (int i = 0; i < meshColors.Length; i+=4)
        {
            meshColors[i] = meshColors[i + 2] = leftColour;
            meshColors[i + 1] = meshColors[i + 3] = rightColour;
        }
        geometricMesh.colors = meshColors;
        geometricMesh.uv = GenerateUVs();
        geometricMesh.triangles = GenerateIndices();

        GetComponent<MeshFilter>().mesh = geometricMesh;
        mesh = GetComponent<MeshFilter>().sharedMesh;

        cachedRenderer.sharedMaterial = material;
    }

    protected int GetNumVertices()
    {
        return meshVertices.Length;
    }

    protected int GetNumIndices()
    {
        // A strip of n vertices has n-2 triangles of three indices each, so 6 vertices give 12.
        return (GetNumVertices() - 2) * 3;
    }

    protected void SetColors(Color[] dest)
    {
        Color col = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        int numVertices = GetNumVertices();
        for (int i = 0; i < numVertices; ++i)
        {
            dest[i] = col;
        }
    }

    protected Vector2[] GenerateUVs()
    {
        Vector2[] uvs = new Vector2[meshVertices.Length];
        // Integer division means vertices past the last full group of four keep a (0,0) UV.
        for (int i = 0; i < uvs.Length / 4; i++)
        {
            uvs[i * 4] = Vector2.zero;
            uvs[i * 4 + 1] = new Vector2(1, 0);
            uvs[i * 4 + 2] = new Vector2(0, 1);
            uvs[i * 4 + 3] = new Vector2(1, 1);
        }
        return uvs;
    }

    protected int[] GenerateIndices()
    {
        int max = (meshVertices.Length - 2) * 3;
        int[] indexArray = new int[max];

        indexArray[0] = 0;
        indexArray[1] = 1;
        indexArray[2] = 2;
        indexArray[3] = 3;
        indexArray[4] = 2;
        indexArray[5] = 1;
        
        int indexValue = 4;
        int indexOffsetValue = 2;
        bool up = true;
        // Each new triangle reuses the previous triangle's last two vertices, and the winding
        // alternates. With 6 vertices, 0,1,2 and 3,2,1 are followed by 2,3,4 and 5,4,3.
        for (int i = 6; i < max; i++)
        {
            indexArray[i] = indexValue - indexOffsetValue;
            indexOffsetValue = (up) ? indexOffsetValue - 1 : indexOffsetValue + 1;
            if ((up && indexOffsetValue == -1)
             || (!up && indexOffsetValue == 3))
            {
                up = !up;
                indexValue++;
                indexOffsetValue = (up) ? 2 : 0;
            }
        }
        return indexArray;
    }

    protected void OnDestroy()
    {
        // A mesh created with new Mesh is not freed along with the component, so it is destroyed
        // here.
        if (mesh)
            UnityEngine.Object.Destroy(mesh);
    }
}
