/*
 * Checks that saved-field discovery walks up to base types. A single reflection call with
 * DeclaredOnly would never reach a private field declared on the base class.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Xunit;

public class SaveRulesTests
{
    class SavedBase : ISerializable
    {
        [Serialize("baseValue")] private int baseValue;
        public void GetObjectData(SerializationInfo info, StreamingContext context) { }
    }

    class SavedChild : SavedBase
    {
        [Serialize("childValue")] private int childValue;
        private int notSaved;
    }

    [Fact]
    public void SavedFieldsAreFoundOnEveryBaseThatIsSaved()
    {
        // The unsaved field is left out, and the names are sorted so their order does not matter.
        var fields = typeof(SavedChild).GetFieldsIsDefinedRecursive<Serialize, ISerializable>(
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);

        Assert.Equal(new[] { "baseValue", "childValue" }, fields.Values.Select(v => v[0].name).OrderBy(n => n));
    }
}
