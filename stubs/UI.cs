// Stand-in for Unity (not Unity): UnityEngine.UI and TextMeshPro value holders (nothing is drawn).
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Slider : Behaviour
    {
        public float minValue, maxValue = 1f;
        [SerializeField] float current;
        /// <summary>
        /// Unlike Unity's Slider, setting the value raises no onValueChanged.
        /// </summary>
        public float value { get => current; set => current = Mathf.Clamp(value, minValue, maxValue); }
    }

}

namespace TMPro
{
    public class TMP_Text : UnityEngine.UI.Graphic
    {
        public string text = "";
        public float alpha { get => color.a; set => color = new Color(color.r, color.g, color.b, value); }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_Dropdown : Behaviour
    {
        [System.Serializable]
        public class OptionData
        {
            public string text;
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
        }

        public List<OptionData> options = new List<OptionData>();
        [SerializeField] int current;
        /// <summary>
        /// Unlike TextMeshPro's dropdown, setting the value raises no onValueChanged.
        /// </summary>
        public int value { get => current; set => current = options.Count == 0 ? 0 : Mathf.Clamp(value, 0, options.Count - 1); }
        public void ClearOptions() { options.Clear(); current = 0; }
    }
}
