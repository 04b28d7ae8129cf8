/*
 * Builds a flat quad from width and height on Start and assigns it to the MeshFilter.
 */
using UnityEngine;

public class QuadMesh : MonoBehaviour
{
    public float width;
    public float height;
    // Start is called before the first frame update
    void Start()
    {
       GetComponent<MeshFilter>().mesh = CreateMesh(width, height);
    }

    Mesh CreateMesh(float w, float h)
    {
        var m = new Mesh();
        m.name = "ScriptedMesh";
        // The corners span -w to w and -h to h, so the quad is twice the given size; a width of 1
        // gives a quad 2 units wide.
        m.vertices = new Vector3[]
        {
            new Vector3(-w, -h, 0),
            new Vector3(w, -h, 0),
            new Vector3(w, h, 0),
            new Vector3(-w, h, 0)
        };
        m.uv = new Vector2[]
        {
            new Vector2(0,0),
            new Vector2(1,0),
            new Vector2(1,1),
            new Vector2(0,1)
        };
        // Two triangles, 0-1-2 and 0-2-3, share the diagonal between corners 0 and 2.
        m.triangles = new int[] { 0, 1, 2, 0, 2, 3 };
        m.RecalculateNormals();

        return m;
    }
}
