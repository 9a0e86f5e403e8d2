// Stands in for Unity's UnityEngine.UI components. Nothing is drawn: they keep the values the scripts set.
namespace UnityEngine.UI
{
    /// <summary>
    /// Holds UI component state without drawing anything; fill amount and scrollbar value are
    /// clamped to 0..1, and null text is stored as empty.
    /// </summary>
    public class Graphic : Behaviour
    {
        Color m_Color = Color.white;
        public Color color { get { return m_Color; } set { m_Color = value; } }
    }

    public class Text : Graphic
    {
        string m_Text = "";
        int m_FontSize = 14;

        public Text() { color = new Color(0.19607843f, 0.19607843f, 0.19607843f, 1); }

        public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
    }

    public class Image : Graphic
    {
        Sprite m_Sprite;
        float m_FillAmount = 1;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
    }

    public class Selectable : Behaviour
    {
        bool m_Interactable = true;

        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }

        // The target graphic: the Image on the same object (as Unity picks it when none was set).
        public Image image { get { return GetComponent<Image>(); } }
    }

    public class Button : Selectable { }

    public class Scrollbar : Selectable
    {
        float m_Value;
        public float value { get { return m_Value; } set { m_Value = Mathf.Clamp01(value); } }
    }

    public class InputField : Selectable
    {
        string m_Text = "";
        public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }

    public class Outline : Behaviour
    {
        Color m_EffectColor = new Color(0, 0, 0, 0.5f);
        public Color effectColor { get { return m_EffectColor; } set { m_EffectColor = value; } }
    }
}
