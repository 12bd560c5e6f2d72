// Plain stand-in for the engine: cameras, rays against box colliders, renderers, meshes, art
// placeholders, sound, animation, physics bodies, terrain, settings and the immediate-mode GUI.
// Nothing is drawn; sounds print the clip's name.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RenderingPath { UsePlayerSettings, VertexLit, Forward, DeferredShading }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float farClipPlane = 1000f;
        public RenderingPath renderingPath;

        // The active camera tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera c = go.GetComponent<Camera>();
                    if (c && c.enabled)
                        return c;
                }
                return null;
            }
        }

        /// <summary>
        /// The ray starts at the camera's position, where Unity starts it on the near clip plane.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            float tan = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            float aspect = (float)Screen.width / Screen.height;
            Vector3 local = new Vector3((2 * position.x / Screen.width - 1) * tan * aspect, (2 * position.y / Screen.height - 1) * tan, 1);
            return new Ray(transform.position, transform.rotation * local);
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider ? collider.transform : null; } }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public static class Physics
    {
        // Hits the world bounds of active box colliders, nearest first.
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = new RaycastHit();
            float best = maxDistance;
            foreach (GameObject go in Host.objects)
            {
                BoxCollider box = go.GetComponent<BoxCollider>();
                if (!box || !box.enabled || !go.activeInHierarchy)
                    continue;
                // Rotation is ignored, so each box is axis-aligned in world space. Unity's box
                // colliders turn with their transform, and Unity's Raycast also tests every
                // collider type and honours layers.
                Vector3 scale = go.transform.lossyScale;
                Vector3 center = go.transform.position + Vector3.Scale(scale, box.center);
                Vector3 half = Vector3.Scale(scale, box.size) / 2;
                // Because near starts at 0, a ray that begins inside a box hits it at distance 0,
                // while Unity's Raycast does not report colliders the ray starts inside.
                float near = 0, far = float.MaxValue;
                if (Slab(ray.origin.x, ray.direction.x, center.x, Math.Abs(half.x), ref near, ref far)
                    && Slab(ray.origin.y, ray.direction.y, center.y, Math.Abs(half.y), ref near, ref far)
                    && Slab(ray.origin.z, ray.direction.z, center.z, Math.Abs(half.z), ref near, ref far)
                    && near <= best)
                {
                    best = near;
                    hit.distance = near;
                    hit.point = ray.origin + ray.direction * near;
                    hit.collider = box;
                }
            }
            return hit.collider;
        }

        static bool Slab(float origin, float dir, float center, float half, ref float near, ref float far)
        {
            if (Math.Abs(dir) < 1e-8f)
                return origin >= center - half && origin <= center + half;
            float a = (center - half - origin) / dir, b = (center + half - origin) / dir;
            near = Math.Max(near, Math.Min(a, b));
            far = Math.Min(far, Math.Max(a, b));
            return near <= far;
        }
    }

    public class Light : Behaviour { }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public class Texture : Object { }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public void SetTexture(string name, Texture texture) { textures[name] = texture; }
        public Texture GetTexture(string name)
        {
            Texture texture;
            return textures.TryGetValue(name, out texture) ? texture : null;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
        public Transform[] bones;
    }

    public struct BoneWeight
    {
        public float weight0;
        public int boneIndex0;
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Vector3[] normals = new Vector3[0];
        public int[] triangles = new int[0];
        public Vector2[] uv = new Vector2[0];
        public BoneWeight[] boneWeights = new BoneWeight[0];
        public Matrix4x4[] bindposes = new Matrix4x4[0];
    }

    public class MeshFilter : Component
    {
        Mesh ownMesh;

        public Mesh mesh { get { return ownMesh ? ownMesh : (ownMesh = new Mesh()); } set { ownMesh = value; } }
    }

    public class GUITexture : Behaviour
    {
        public Rect pixelInset;
    }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public bool isKinematic;
        public bool freezeRotation;
    }

    public class CharacterController : Collider
    {
        // Moves by the velocity for one frame; there is no ground to fall to.
        public bool SimpleMove(Vector3 speed)
        {
            // The y part of speed is applied too, with no gravity and no collision, while Unity's
            // SimpleMove ignores y speed and applies gravity.
            transform.position = transform.position + speed * Time.deltaTime;
            return true;
        }
    }

    public class AnimationState
    {
        public string name;
        public float speed = 1f;
    }

    public class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> states = new List<AnimationState> { new AnimationState { name = "Default" } };

        public bool isPlaying;
        public string playing;

        public bool Play() { return Play(states[0].name); }
        public bool Play(string name)
        {
            // An unknown name adds a new state and returns true, where Unity logs an error and
            // returns false.
            if (!states.Exists(s => s.name == name))
                states.Add(new AnimationState { name = name });
            playing = name;
            isPlaying = true;
            return true;
        }
        public void Stop() { isPlaying = false; }
        public IEnumerator GetEnumerator() { return states.GetEnumerator(); }
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        public string playing;

        public void Play(string stateName) { playing = stateName; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool isPlaying;

        public void Play()
        {
            // isPlaying stays true until Stop, where Unity clears it when the clip ends.
            isPlaying = true;
            Host.Print("Sound: " + (clip ? clip.name : "none"));
        }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip shot) { PlayOneShot(shot, 1f); }
        public void PlayOneShot(AudioClip shot, float volumeScale) { Host.Print("Sound: " + (shot ? shot.name : "none")); }
    }

    public class AudioListener : Behaviour
    {
        public static bool pause;
    }

    public static class QualitySettings
    {
        internal static int level;

        public static int GetQualityLevel() { return level; }
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = index; }
    }

    public static class RenderSettings
    {
        public static Material skybox;
        public static bool fog;
        public static Color fogColor;
        public static float fogEndDistance;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Resources
    {
        public static void UnloadUnusedAssets() { }
    }

    public class TerrainData : Object
    {
        int resolution, alphamapSize;
        float[,] heights = new float[0, 0];
        float[,,] alphamaps = new float[0, 0, 0];

        public Vector3 size = new Vector3(500, 600, 500);
        public int alphamapLayers = 2;

        public int heightmapResolution
        {
            get { return resolution; }
            set
            {
                resolution = value;
                heights = new float[value, value];
            }
        }
        public int alphamapResolution
        {
            get { return alphamapSize; }
            set
            {
                alphamapSize = value;
                alphamaps = new float[value, value, alphamapLayers];
            }
        }
        public int heightmapWidth { get { return resolution; } }
        public int heightmapHeight { get { return resolution; } }
        public int alphamapWidth { get { return alphamapSize; } }
        public int alphamapHeight { get { return alphamapSize; } }

        public float[,] GetHeights(int xBase, int yBase, int width, int height)
        {
            float[,] result = new float[height, width];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                    result[y, x] = heights[yBase + y, xBase + x];
            return result;
        }
        public void SetHeights(int xBase, int yBase, float[,] values)
        {
            for (int y = 0; y < values.GetLength(0); y++)
                for (int x = 0; x < values.GetLength(1); x++)
                    heights[yBase + y, xBase + x] = values[y, x];
        }
        /// <summary>
        /// Both ignore the region. GetAlphamaps returns a copy of the whole map and SetAlphamaps
        /// replaces it, where Unity reads and writes only the patch at the given x and y.
        /// </summary>
        public float[,,] GetAlphamaps(int x, int y, int width, int height) { return (float[,,])alphamaps.Clone(); }
        public void SetAlphamaps(int x, int y, float[,,] map) { alphamaps = (float[,,])map.Clone(); }
    }

    public class Terrain : Behaviour
    {
        public TerrainData terrainData;
        public float basemapDistance;
        public float treeDistance;

        public static Terrain activeTerrain
        {
            get
            {
                foreach (GameObject go in Host.objects)
                    if (go.activeInHierarchy && go.GetComponent<Terrain>())
                        return go.GetComponent<Terrain>();
                return null;
            }
        }
    }

    public class GUIStyle
    {
        public int fontSize;
    }

    public class GUISkin : Object
    {
        public GUIStyle button = new GUIStyle();
        public GUIStyle box = new GUIStyle();
        public GUIStyle textArea = new GUIStyle();
    }

    public static class GUI
    {
        public static GUISkin skin;

        // True when the click the host sends this frame falls in the rect (screen y runs down).
        public static bool Button(Rect position, Texture image) { return Clicked(position); }
        public static bool Button(Rect position, string text) { return Clicked(position); }

        static bool Clicked(Rect position)
        {
            // The click counts on the frame the button goes down, where Unity's GUI.Button returns
            // true when the mouse is released over it.
            return Input.mouseDown[0] && position.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
        }
    }

    public static class GUILayout
    {
        // The choice the host sends for the next toolbar drawn.
        public static int? NextToolbarChoice;

        public static void BeginHorizontal() { }
        public static void EndHorizontal() { }
        public static void Label(string text) { }
        public static int Toolbar(int selected, string[] texts)
        {
            int choice = NextToolbarChoice ?? selected;
            NextToolbarChoice = null;
            return choice;
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    // Empty: the score screen names the namespace and uses nothing of it.
    class Empty { }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    class Empty { }
}
