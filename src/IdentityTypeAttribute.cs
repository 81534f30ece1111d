/*
 * Carries no data; its presence alone marks what it decorates.
 */
using System;


/// <summary>
/// 标记为类型
/// </summary>
public class IdentityTypeAttribute : Attribute
{
    public IdentityTypeAttribute() : base()
    {

    }
}
