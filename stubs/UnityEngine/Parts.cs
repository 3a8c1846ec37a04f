// Stand-in for the engine's other parts (camera, meshes, renderers, audio, lines, text, UI,
// TextMesh Pro and ProBuilder): plain data holders with the behaviour the scripts use.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>
        /// Fixed constants here; in Unity fieldOfView and nearClipPlane are settable properties.
        /// </summary>
        const float fieldOfView = 60, nearClipPlane = 0.3f;
        public RenderTexture targetTexture;

        public static Camera main
        {
            get
            {
                foreach (GameObject g in Host.objects)
                    if (g.tag == "MainCamera" && g.Live && g.activeInHierarchy && g.GetComponent<Camera>() is Camera c && c.enabled) return c;
                return null;
            }
        }

        static float TanHalf => MathF.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
        static float Aspect => (float)Screen.width / Screen.height;

        public Ray ScreenPointToRay(Vector3 p)
        {
            Vector3 local = new Vector3((p.x / Screen.width * 2 - 1) * TanHalf * Aspect, (p.y / Screen.height * 2 - 1) * TanHalf, 1);
            return new Ray(transform.position + transform.rotation * (local * nearClipPlane), transform.rotation * local);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            return new Vector3((v.x / (v.z * TanHalf * Aspect) + 1) / 2 * Screen.width, (v.y / (v.z * TanHalf) + 1) / 2 * Screen.height, v.z);
        }
    }

    public class AudioListener : Behaviour { }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
            => new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, time;
        bool playing, paused;
        public bool isPlaying => playing && !paused;
        public void Play() { playing = clip != null; paused = false; time = 0; }
        public void Pause() => paused = true;
        public void UnPause() => paused = false;
        public void Stop() { playing = paused = false; time = 0; }

        internal void Advance(float dt)
        {
            if (!isPlaying) return;
            time += dt;
            if (time >= clip.length - 1e-5f) Stop();
        }
    }

    public class Mesh : Object
    {
        internal Vector3[] verts = new Vector3[0];
        public int[] triangles = new int[0];
        public Vector3[] vertices { get => (Vector3[])verts.Clone(); set => verts = (Vector3[])value.Clone(); }
        public int vertexCount => verts.Length;
        public void SetVertices(Vector3[] v) => vertices = v;
        /// <summary>
        /// Does nothing here; Unity computes the vertex normals from the triangles.
        /// </summary>
        public void RecalculateNormals() { }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Material : Object
    {
        public Color color = Color.white;
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public void SetTextureOffset(string name, Vector2 offset) => offsets[name] = offset;
        public Vector2 GetTextureOffset(string name) => offsets.TryGetValue(name, out Vector2 v) ? v : new Vector2(0, 0);
    }

    public class Texture2D : Object { }
    public class RenderTexture : Object { }

    public class Renderer : Component
    {
        public Material material;
        /// <summary>
        /// Returns the very same Material as material; in Unity, reading material makes a
        /// per-renderer copy, while sharedMaterial gives the shared asset.
        /// </summary>
        public Material sharedMaterial => material;
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class LineRenderer : Component
    {
        Vector3[] points = new Vector3[2];
        public bool useWorldSpace = true;
        public float startWidth, endWidth;
        public int numCornerVertices;

        public int positionCount
        {
            get => points.Length;
            set => Array.Resize(ref points, value);
        }

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= points.Length) Console.Error.WriteLine("LineRenderer.SetPosition: index " + index + " out of bounds");
            else points[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            if (index >= 0 && index < points.Length) return points[index];
            Console.Error.WriteLine("LineRenderer.GetPosition: index " + index + " out of bounds");
            return Vector3.zero;
        }
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> calls = new List<Action>();
        public void AddListener(Action call) => calls.Add(call);
        public void Invoke() { foreach (Action a in calls) a(); }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.MonoBehaviour
    {
        public string text = "";
        public UnityEngine.Color faceColor = UnityEngine.Color.white;
    }
}

namespace UnityEngine.ProBuilder
{
    public struct Vertex
    {
        public Vector3 position;
    }

    public class ProBuilderMesh : MonoBehaviour
    {
        public IList<Vector3> positions = new List<Vector3>();

        public Vertex[] GetVertices()
        {
            Vertex[] v = new Vertex[positions.Count];
            for (int i = 0; i < v.Length; i++) v[i].position = positions[i];
            return v;
        }

        public List<int> GetCoincidentVertices(IEnumerable<int> vertices)
        {
            List<int> found = new List<int>();
            foreach (int index in vertices)
                for (int i = 0; i < positions.Count; i++)
                    if (positions[i] == positions[index] && !found.Contains(i)) found.Add(i);
            return found;
        }
    }
}
