// Stand-in for TextMesh Pro (TMPro): TMP_Text, TextMeshPro, TextMeshProUGUI (text state and SetText formatting).
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = string.Empty;

        public virtual string text
        {
            get { return m_text; }
            set { m_text = value ?? string.Empty; }
        }

        public float alpha
        {
            get { return color.a; }
            set
            {
                Color c = color;
                c.a = value;
                color = c;
            }
        }

        public void SetText(string sourceText) { text = sourceText; }
        public void SetText(string sourceText, bool syncTextInputBox) { text = sourceText; }
        /// <summary>
        /// TextMesh Pro also has SetText overloads that take two and three floats, but this stub
        /// has only this one, so {1} and {2} in the text always write 0.
        /// </summary>
        public void SetText(string sourceText, float arg0) { text = Format(sourceText, arg0, 0f, 0f); }

        // TMP's own formatting: {i} is replaced by argument i; {i:N} writes it with N decimals.
        // With no format a whole value has no decimals, any other is written as is.
        internal static string Format(string source, float arg0, float arg1, float arg2)
        {
            if (source == null)
            {
                return string.Empty;
            }
            var sb = new StringBuilder(source.Length + 16);
            int i = 0;
            while (i < source.Length)
            {
                char ch = source[i];
                int close = ch == '{' ? source.IndexOf('}', i + 1) : -1;
                if (close > i + 1 && source[i + 1] >= '0' && source[i + 1] <= '2')
                {
                    string inner = source.Substring(i + 1, close - i - 1);
                    int colon = inner.IndexOf(':');
                    string index = colon < 0 ? inner : inner.Substring(0, colon);
                    if (index.Length == 1)
                    {
                        float v = index[0] == '0' ? arg0 : index[0] == '1' ? arg1 : arg2;
                        sb.Append(FormatValue(v, colon < 0 ? null : inner.Substring(colon + 1)));
                        i = close + 1;
                        continue;
                    }
                }
                sb.Append(ch);
                i++;
            }
            return sb.ToString();
        }

        private static string FormatValue(float v, string format)
        {
            CultureInfo inv = CultureInfo.InvariantCulture;
            if (string.IsNullOrEmpty(format))
            {
                return v == Mathf.Floor(v) && System.Math.Abs(v) < 1e15f ? ((long)v).ToString(inv) : v.ToString(inv);
            }
            int decimals;
            if (!int.TryParse(format, NumberStyles.None, inv, out decimals))
            {
                return v.ToString(inv);
            }
            return v.ToString("F" + decimals, inv);
        }
    }

    public class TextMeshPro : TMP_Text
    {
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
