/*
 * Combines the meshes of child objects into one skinned mesh on this object so they draw through a
 * single renderer. A first pass collects the mesh filters and sizes the combined arrays. A second
 * pass copies vertices, normals, UVs and offset triangle indices, and makes each source object a
 * bone so its vertices keep following that object's transform. The original mesh renderers are
 * switched off, and the combined mesh uses one material.
 */
using UnityEngine;
/* 
 * Put this script as a parrent behind a modular object
 * to make all the children combind into one mesh for
 * higher performance. Make sure all the children are
 * activated and have meshfilters or else they won't
 * show up in the combined mesh.
 * 
 * Use this script optional, good to use when you need the 
 * performance. But in case you need a lot of unique 
 * materials this might not be a good solution.
 * 
 */

/// <summary>
/// This script is used for combining all child gameobjects that contains meshfileters
/// behind a parrent with one mesh. This script is optional, good to use 
/// in case you need better performance.    
/// </summary>
public class MeshMerger : MonoBehaviour
{
    /// <summary>
    /// The children mesh filters.
    /// </summary>
    public MeshFilter[] meshFilters;

    /// <summary>
    /// The combined mesh material.
    /// </summary>
    public Material material;

    // Use this for initialization
    void Start()
    {

        // An empty inspector array means every active MeshFilter under this object is used,
        // including one on this object itself.
        if (meshFilters.Length == 0)
        {
            Component[] filters = GetComponentsInChildren(typeof(MeshFilter));
            meshFilters = new MeshFilter[filters.Length];
            int i = 0;
            foreach (Component filter in filters)
            {
                meshFilters[i++] = (MeshFilter)filter;
            }
        }

        int vertSize = 0;
        int normalSize = 0;
        int triangleSize = 0;
        int uvSize = 0;
        foreach (MeshFilter meshFilter in meshFilters)
        {
            vertSize += meshFilter.mesh.vertices.Length;
            normalSize += meshFilter.mesh.normals.Length;
            triangleSize += meshFilter.mesh.triangles.Length;
            uvSize += meshFilter.mesh.uv.Length;

            // When no material is assigned, only the first mesh's material is taken, and all parts
            // render with it.
            if (material == null)
            {
                material = meshFilter.gameObject.GetComponent<Renderer>().material;
            }
        }

        Vector3[] verts = new Vector3[vertSize];
        Vector3[] normals = new Vector3[normalSize];
        Transform[] bones = new Transform[meshFilters.Length];
        Matrix4x4[] bindPoses = new Matrix4x4[meshFilters.Length];
        BoneWeight[] weights = new BoneWeight[vertSize];
        int[] tri = new int[triangleSize];
        Vector2[] uv = new Vector2[uvSize];



        int m = 0;
        int n = 0;
        int t = 0;
        int u = 0;
        int i2 = 0;

        foreach (MeshFilter meshFilter in meshFilters)
        {
            foreach (int triangle in meshFilter.mesh.triangles)
            {
                // Indices are shifted by the number of vertices already copied: if the first mesh
                // has 4 vertices, the second mesh's index 0 becomes 4. This loop runs before the
                // vertex loop so that m still holds that count.
                tri[t++] = triangle + m;
            }

            bones[i2] = meshFilter.transform;
            // With identity bind poses, vertices stay in their source object's local space, and
            // each bone's current transform places them, so moving a child moves its part.
            bindPoses[i2] = Matrix4x4.identity;

            foreach (Vector3 vertex in meshFilter.mesh.vertices)
            {
                // Each vertex is bound fully to the bone of the object it came from.
                weights[m].weight0 = 1.0f;
                weights[m].boneIndex0 = i2;
                verts[m++] = vertex;
            }

            foreach (Vector3 normal in meshFilter.mesh.normals)
            {
                normals[n++] = normal;
            }

            foreach (Vector2 uvCoordinate in meshFilter.mesh.uv)
            {
                uv[u++] = uvCoordinate;
            }

            i2++;

            MeshRenderer meshRenderer = meshFilter.gameObject.GetComponent(typeof(MeshRenderer)) as MeshRenderer;
            // Hides the original renderers so nothing draws twice.
            if (meshRenderer) meshRenderer.enabled = false;
        }

        Mesh skinnedMesh = new Mesh();
        skinnedMesh.name = this.gameObject.name;
        skinnedMesh.vertices = verts;
        skinnedMesh.normals = normals;
        skinnedMesh.boneWeights = weights;
        skinnedMesh.uv = uv;
        skinnedMesh.triangles = tri;
        skinnedMesh.bindposes = bindPoses;

        // An object holds one renderer, so a mesh renderer on this object gives way to the skinned one.
        if (GetComponent<MeshRenderer>()) DestroyImmediate(GetComponent<MeshRenderer>());
        SkinnedMeshRenderer skin = gameObject.AddComponent(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer;
        skin.sharedMesh = skinnedMesh;
        skin.bones = bones;

        this.GetComponent<Renderer>().material = material;
    }
}
