using System;
using System.Runtime.Serialization;

/// <summary>
/// 序列化，只有需要序列化的成员使用标记。
/// 使用 System.Runtime.Serialization.ISerializable 扩展方法重现 Deserialize 和 Serialize
/// </summary>
public class Serialize : Attribute
{
    /// <summary>
    /// 数据标签。
    /// </summary>
    public string name;

    /// <summary>
    /// 废弃标记。不需要对数据进行序列化，但是为了保证升级不出错而增加的。
    /// </summary>
    public bool deprecated;

    /// <summary>
    /// Initializes a new instance of the <see cref="Serialize"/> class.
    /// </summary>
    /// <param name="name">Name.</param>
    /// <param name="deprecated">If set to <c>true</c> deprecated.</param>
    public Serialize(string name, bool deprecated = false)
    {
        this.name = name;
        this.deprecated = deprecated;
    }

    public Serialize() { }

    /// <summary>The data label, as the named-argument form [Serialize(Key = "...")] gives it.</summary>
    public string Key { get { return name; } set { name = value; } }

    public bool IsProperty { get; set; }
}
