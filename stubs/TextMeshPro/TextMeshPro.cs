// Stand-in for TextMeshPro (TMPro): the 3D TextMeshPro and the UI TextMeshProUGUI components. They
// hold their text (serialized as TMP's m_text) and are switched on and off; nothing is drawn.
using UnityEngine;

namespace TMPro
{
    public abstract class TMP_Text : MonoBehaviour
    {
        [SerializeField] protected string m_text = "";

        public string text
        {
            get { return m_text; }
            set { m_text = value; }
        }
    }

    public class TextMeshPro : TMP_Text
    {
    }

    [RequireComponent(typeof(RectTransform))]
    public class TextMeshProUGUI : TMP_Text
    {
    }
}
