// Stand-in for Unity's UI (UnityEngine.UI), its event system (UnityEngine.EventSystems) and the
// UnityEngine.SceneManagement namespace that some scripts import. Controls hold their values;
// nothing is drawn, and the host calls the handlers that the scene's buttons and triggers would.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    /// <summary>Imported by scripts that use nothing in it; the namespace needs a type.</summary>
    public static class SceneManager { }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
        /// <summary>Set by the host while the pointer is over a UI element.</summary>
        public bool pointerOverUI;
        public GameObject selected;
        void OnEnable() { current = this; }
        public bool IsPointerOverGameObject() { return pointerOverUI; }
        public void SetSelectedGameObject(GameObject selected) { this.selected = selected; }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.EventSystems;

    public class Graphic : UIBehaviour
    {
        Color _color = Color.white;
        public Color color { get { return _color; } set { _color = value; } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        float _fillAmount = 1f;
        public Sprite sprite { get; set; }
        public float fillAmount { get { return _fillAmount; } set { _fillAmount = Mathf.Clamp01(value); } }
    }

    public class Text : MaskableGraphic
    {
        public string text { get; set; }
    }

    public class Selectable : UIBehaviour
    {
        bool _interactable = true;
        public bool interactable { get { return _interactable; } set { _interactable = value; } }
        public virtual void Select()
        {
            if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject);
        }
    }

    public class Button : Selectable { }

    public class Slider : Selectable
    {
        public float value { get; set; }
    }

    public class Toggle : Selectable
    {
        public bool isOn { get; set; }
    }

    public class InputField : Selectable
    {
        string _text = "";
        public string text { get { return _text; } set { _text = value ?? ""; } }
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
            public string text { get; set; }
        }

        int _value;
        List<OptionData> _options = new List<OptionData>();
        public Text captionText { get; set; }
        public List<OptionData> options { get { return _options; } set { _options = value; Refresh(); } }

        // Kept within the options, and shown in the caption, as Unity's Dropdown does.
        public int value
        {
            get { return _value; }
            set { _value = value < 0 || _options.Count == 0 ? 0 : System.Math.Min(value, _options.Count - 1); Refresh(); }
        }

        public void AddOptions(List<string> options)
        {
            foreach (string s in options) _options.Add(new OptionData(s));
            Refresh();
        }

        public void ClearOptions() { _options.Clear(); _value = 0; Refresh(); }
        public void Hide() { }

        void Refresh()
        {
            if (captionText != null) captionText.text = _value < _options.Count ? _options[_value].text : "";
        }
    }
}
