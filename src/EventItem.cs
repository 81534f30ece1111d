/*
 * Inspector-editable event reference: a type name and a member name resolved on first use to the
 * Type and its enum value, then cached.
 */
using System;
using UnityEngine;

[Serializable]
public class EventItem
{
    [SerializeField]
    string type;

    [SerializeField]
    string value;

    private Type _type;

    public Type Type
    {
        get 
        {
            if (_type == null)
                _type = TypeExtend.GetTypeByName(type);
            return _type;
        }
    }

    private object _value;

    public object Value
    {
        get 
        {
            if (_value == null )
                _value = Enum.Parse(Type,value);
            return _value;
        }
    }
}
