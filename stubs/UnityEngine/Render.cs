// Stands in for Unity's renderers, sprites, sound, Animator and Camera. Nothing is drawn or played:
// they only keep the values the scripts set.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        bool m_Enabled = true;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
    }

    public class SpriteRenderer : Renderer
    {
        Sprite m_Sprite;
        Color m_Color = Color.white;
        string m_SortingLayerName = "Default";
        int m_SortingLayerID, m_SortingOrder;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public Color color { get { return m_Color; } set { m_Color = value; } }
        public string sortingLayerName { get { return m_SortingLayerName; } set { m_SortingLayerName = value; } }
        public int sortingLayerID { get { return m_SortingLayerID; } set { m_SortingLayerID = value; } }
        public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
    }

    // A blank image; only its name tells sprites apart.
    public class Sprite : Object
    {
        public Sprite() { }
    }

    public class AudioSource : Behaviour
    {
        float m_Volume = 1;

        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Pause() { isPlaying = false; }
    }

    public class Animator : Behaviour
    {
        [System.NonSerialized] Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
    }

    // Screen and world coordinates are the same here: the camera maps (x, y, z) to itself.
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                Camera any = null;
                foreach (var cam in Engine.Find<Camera>())
                {
                    if (!cam.enabled || !cam.gameObject.activeInHierarchy) continue;
                    if (cam.tag == "MainCamera") return cam;
                    if (any == null) any = cam;
                }
                return any;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
        public Ray ScreenPointToRay(Vector3 position) { return new Ray(new Vector3(position.x, position.y, 0)); }
    }
}
