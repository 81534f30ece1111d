// Stand-in for I2 Localization's runtime (I2.Loc): LocalizationManager, Localize,
// LocalizationParamsManager and TermData, the parts the game's partial copy in src/I2/Loc lacks.
// No language source is loaded, so no term is known: GetTranslation and GetTermData answer null and
// a Localize leaves its text as it is. Localize keeps its term.
using UnityEngine;

namespace I2.Loc
{
    public class TermData
    {
    }

    public static class LocalizationManager
    {
        /// <summary>The translation of the term in the current language; null for a term no source holds.</summary>
        public static string GetTranslation(string Term)
        {
            return null;
        }

        public static TermData GetTermData(string term)
        {
            return null;
        }
    }

    public class Localize : MonoBehaviour
    {
        public string Term { get; private set; }

        public void SetTerm(string primary, string secondary)
        {
            Term = primary;
        }
    }

    public class LocalizationParamsManager : MonoBehaviour
    {
        /// <summary>With localize set, the Localize on this object would apply the term again; no term is known here.</summary>
        public void SetParameterValue(string ParamName, string ParamValue, bool localize = true)
        {
        }
    }
}
