/*
 * Localization contracts and flags: parameter lookup, asset loading from bundles, translation
 * flags, language data flags, plural categories and spreadsheet update modes.
 */
using System;

namespace I2.Loc
{
    public interface ILocalizationParamsManager
    {
        string GetParameterValue(string Param);
    }

    public interface IResourceManager_Bundles
    {
        UnityEngine.Object LoadFromBundle(string path, Type assetType);
    }

    /// <summary>
    /// Byte-backed, so each value fits in one byte.
    /// </summary>
    public enum TranslationFlag : byte
    {
        Normal = 1,
        AutoTranslated = 2,
    }

    /// <summary>
    /// Values are distinct powers of two, so they can be combined bitwise; for example, DISABLED |
    /// KEEP_LOADED gives 3. There is no Flags attribute, so 3 prints as "3".
    /// </summary>
    public enum eLanguageDataFlags
    {
        DISABLED = 1,
        KEEP_LOADED = 2,
        NOT_LOADED = 4,
    }

    /// <summary>
    /// Ordered plural categories from Zero up to the general Plural form.
    /// </summary>
    public enum ePluralType
    {
        Zero = 0,
        One = 1,
        Two = 2,
        Few = 3,
        Many = 4,
        Plural = 5,
    }

    public enum eSpreadsheetUpdateMode
    {
        None = 0,
        Replace = 1,
        Merge = 2,
        AddNewTerms = 3,
    }
}
