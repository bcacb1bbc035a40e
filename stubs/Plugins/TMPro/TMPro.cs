// Stand-in for TextMesh Pro (TMPro): TMP_Text, TextMeshProUGUI, TextMeshPro, TMP_InputField, TMP_Dropdown. Outside code, not rebuilt; keeps state only.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = string.Empty;
        [SerializeField] protected float m_fontSize = 36f;
        [SerializeField] protected int m_maxVisibleCharacters = 99999;
        [SerializeField] protected Material m_fontMaterial;

        public virtual string text { get { return m_text; } set { m_text = value; } }
        public float fontSize { get { return m_fontSize; } set { m_fontSize = value; } }
        public int maxVisibleCharacters { get { return m_maxVisibleCharacters; } set { m_maxVisibleCharacters = value; } }
        public virtual Material fontMaterial { get { return m_fontMaterial; } set { m_fontMaterial = value; } }
        public override Color color { get { return base.color; } set { base.color = value; } }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TextMeshPro : TMP_Text
    {
    }

    public class TMP_InputField : Selectable
    {
        [SerializeField] protected string m_Text = string.Empty;
        private bool m_Focused;

        public string text { get { return m_Text; } set { m_Text = value ?? string.Empty; } }

        /// <summary>
        /// This only sets a flag. TMP_InputField's ActivateInputField also gives the field focus
        /// for typing.
        /// </summary>
        public void ActivateInputField()
        {
            m_Focused = true;
        }
    }

    public class TMP_Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            [SerializeField] private string m_Text;

            public OptionData(string text)
            {
                m_Text = text;
            }

            public string text { get { return m_Text; } set { m_Text = value; } }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int>
        {
        }

        // Concrete type, so a blank placeholder dropdown gets a caption too.
        [SerializeField] private TextMeshProUGUI m_CaptionText;
        [SerializeField] private List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] private int m_Value;
        [SerializeField] private DropdownEvent m_OnValueChanged = new DropdownEvent();
        private bool m_Shown;

        public TMP_Text captionText { get { return m_CaptionText; } }
        public List<OptionData> options { get { return m_Options; } }
        public DropdownEvent onValueChanged { get { return m_OnValueChanged; } }

        // Setting a new index refreshes the caption and fires onValueChanged.
        public int value
        {
            get { return m_Value; }
            set
            {
                int v = Math.Max(0, Math.Min(value, m_Options.Count - 1));
                if (v == m_Value) return;
                m_Value = v;
                RefreshShownValue();
                m_OnValueChanged.Invoke(m_Value);
            }
        }

        public void RefreshShownValue()
        {
            if (m_CaptionText != null)
                m_CaptionText.text = m_Options.Count > 0 && m_Value < m_Options.Count ? m_Options[m_Value].text ?? "" : "";
        }

        public void ClearOptions()
        {
            m_Options.Clear();
            m_Value = 0;
            RefreshShownValue();
        }

        /// <summary>
        /// This only records the flag. TMP_Dropdown's Show also builds and opens the option list.
        /// </summary>
        public void Show()
        {
            m_Shown = true;
        }

        public void Hide()
        {
            m_Shown = false;
        }
    }
}
