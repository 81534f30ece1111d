// Stand-in for the LivelyTextGlyphs asset's LTSpeak: a typewriter. When enabled it types its Text into
// the UI Text on its object, charactersPerSecond at a time, and disables itself once all is typed.
using UnityEngine;

namespace LivelyTextGlyphs
{
    public class LTSpeak : MonoBehaviour
    {
        public float charactersPerSecond = 30;

        public string Text { get; set; } = "";

        float typed;

        void OnEnable()
        {
            typed = 0;
            Show(0);
        }

        void Update()
        {
            typed += Time.deltaTime * charactersPerSecond;
            int count = Mathf.Min((int)typed, Text.Length);
            Show(count);
            if (count >= Text.Length) enabled = false;
        }

        void Show(int count)
        {
            var label = GetComponent<UnityEngine.UI.Text>();
            if (label) label.text = Text.Substring(0, count);
        }
    }
}
