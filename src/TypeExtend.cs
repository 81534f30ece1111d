/*
 * Reflection helpers that find types, and the fields, properties and methods that carry a given
 * attribute. A static constructor caches the executing assembly and its types once. GetSubTypes
 * and GetTypeByName search only that cache, while GetTypesIsDefined searches the assembly that
 * declares the attribute. Each attribute lookup keeps the members on which T is declared directly
 * and maps each one to every attached attribute that is a T, including subclasses of T. The
 * recursive variants repeat the scan on each base class while the next base still derives from Y.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

public static class TypeExtend 
{
    /// <summary>
    /// Runs once, before any member is first used, so types from other assemblies are never seen by
    /// GetSubTypes or GetTypeByName.
    /// </summary>
    static TypeExtend()
    {
        assembly = Assembly.GetExecutingAssembly();
        types = assembly.GetTypes();
    }

    public static Assembly assembly { get; private set; }

    public static Type[] types { get; private set; }


    /// <summary>
    /// 获取他的所有子类
    /// </summary>
    /// <param name="basetype"></param>
    /// <returns></returns>
    public static List<Type> GetSubTypes(this Type basetype)
    {
        List<Type> subtypes = new List<Type>();
        
        foreach (var type in types)
        {
            // Interfaces and abstract types count when assignable, so an interface base returns
            // every implementer and derived interface; the base itself is left out, and no match
            // gives an empty list.
            if (type != basetype && basetype.IsAssignableFrom(type))
            {
                subtypes.Add(type);
            }
        }

        return subtypes;

    }

    /// <summary>
    /// Inherit is true, so a class whose base class carries the attribute also matches.
    /// </summary>
    public static Type[] GetTypesIsDefined(this Type attr)
    {
        return attr.Assembly.GetTypes().Where(t => t.IsDefined(attr, true)).ToArray();
    }

    /// <summary>
    /// Needs the namespace-qualified name, for example "Game.Player" rather than "Player"; it
    /// returns null when the cached assembly has no such type.
    /// </summary>
    public static Type GetTypeByName(this string name)
    {
        return assembly.GetType(name);
    }

    /// <summary>
    /// Copies field values across unrelated classes by name and exact field type. The flags must
    /// include Instance or Static together with Public or NonPublic, or GetFields finds nothing to
    /// copy.
    /// </summary>
    public static void OverrideValue(this object oldObj,object newObj,BindingFlags flags)
    {
        Type oldType = oldObj.GetType();
        Type newType = newObj.GetType();

        var list_NewFields = newType.GetFields(flags).ToList();

        var list_OldFields = oldType.GetFields(flags).ToList();

        foreach (var item in list_NewFields)
        {
            FieldInfo sameField = list_OldFields.Find(f1 => f1.Name == item.Name && f1.FieldType == item.FieldType);
            if (sameField != null)
            {
                var value = sameField.GetValue(oldObj);
                // Null is skipped, so old {name=null, hp=5} onto new {name="a", hp=1} leaves new
                // as {name="a", hp=5}.
                if (value != null)
                    item.SetValue(newObj, value);
           
            }
        }

    }


    /// <summary>
    /// 递归获取字段和自定义特性，直到Y
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <typeparam name="Y"></typeparam>
    /// <param name="type"></param>
    /// <param name="flags"></param>
    /// <returns></returns>
    public static Dictionary<FieldInfo, List<T>> GetFieldsIsDefinedRecursive<T,Y>(this Type type ,BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public) where T : Attribute
    {
        Type attrType = typeof(T);

        Dictionary<FieldInfo, List<T>> pair = new Dictionary<FieldInfo, List<T>>();

        Type baseType = null;

        // Trace with C : B : A and Y = A: the body scans C, then B because B derives from A, then
        // A, then stops because object does not derive from A. The body always runs once, on type
        // itself.
        do
        {

            if(baseType == null)
            {
                baseType = type;
            }
            else
            {
                baseType = baseType.BaseType;
            }
            

            FieldInfo[] fileds = baseType.GetFields(flags | BindingFlags.DeclaredOnly);

            foreach (var filed in fileds)
            {
                //存在自定义特性
                if (filed.IsDefined(attrType, false))
                {
                    // Inherit false ignores attributes on overridden base members, and every
                    // attached T instance is kept, so a field with two T attributes maps to both.
                    pair.Add(filed, new List<T>());
                    //显示自定义特性
                    var data = filed.GetCustomAttributes(false);
                    foreach (var attr in data)
                    {
                        if (attr is T)
                        {
                            pair[filed].Add(attr as T);
                        }

                    }
                }
            }

        }
        while (typeof(Y).IsAssignableFrom(baseType.BaseType)) ;


        return pair;
    }



    /// <summary>
    /// 获取存在自定义特性的字段
    /// </summary>
    /// <typeparam name="T">自定义特性</typeparam>
    /// <param name="type">类名</param>
    /// <returns></returns>
    public static Dictionary<FieldInfo, List<T>> GetFieldsIsDefined<T>(this Type type, BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public)where T : Attribute
    {

        Type attrType = typeof(T);

        Dictionary<FieldInfo, List<T>> pair = new Dictionary<FieldInfo, List<T>>();

        FieldInfo[] fileds = type.GetFields(flags);

        foreach (var filed in fileds)
        {
            //存在自定义特性
            if (filed.IsDefined(attrType, false))
            {
                // Without recursion, the default Instance flags still return public fields
                // declared by base classes, but not their private ones.
                pair.Add(filed, new List<T>());
                //显示自定义特性
                var data = filed.GetCustomAttributes(false);
                foreach (var attr in data)
                {
                    if(attr is T)
                    {
                        pair[filed].Add(attr as T);
                    }
                    
                }
            }
        }
     
        return pair;
    }


    /// <summary>
    /// 递归获取属性和自定义特性，直到Y
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <typeparam name="Y"></typeparam>
    /// <param name="type"></param>
    /// <param name="flags"></param>
    /// <returns></returns>
    public static Dictionary<PropertyInfo, List<T>> GetPropertiesDefinedRecursive<T, Y>(this Type type, BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public) where T : Attribute
    {
        Type attrType = typeof(T);

        Dictionary<PropertyInfo, List<T>> pair = new Dictionary<PropertyInfo, List<T>>();

        Type baseType = null;

        do
        {

            // Walks base classes by the same rule as the field version.
            if (baseType == null)
            {
                baseType = type;
            }
            else
            {
                baseType = baseType.BaseType;
            }


            PropertyInfo[] properties = baseType.GetProperties(flags | BindingFlags.DeclaredOnly);

            foreach (var property in properties)
            {
                //存在自定义特性
                if (property.IsDefined(attrType, false))
                {
                    pair.Add(property, new List<T>());
                    //显示自定义特性
                    var data = property.GetCustomAttributes(false);
                    foreach (var attr in data)
                    {
                        if (attr is T)
                        {
                            pair[property].Add(attr as T);
                        }

                    }
                }
            }

        }
        while (typeof(Y).IsAssignableFrom(baseType.BaseType));


        return pair;
    }


    /// <summary>
    /// 获取存在自定义特性的属性
    /// </summary>
    /// <typeparam name="T">自定义特性</typeparam>
    /// <param name="type">类名</param>
    /// <returns></returns>
    public static Dictionary<PropertyInfo, List<T>> GetPropertiesDefined<T>(this Type type, BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public) where T : Attribute
    {

        Type attrType = typeof(T);

        Dictionary<PropertyInfo, List<T>> pair = new Dictionary<PropertyInfo, List<T>>();

        PropertyInfo[] properties = type.GetProperties(flags);

        foreach (var property in properties)
        {
            //存在自定义特性
            if (property.IsDefined(attrType, false))
            {
                pair.Add(property, new List<T>());
                //显示自定义特性
                var data = property.GetCustomAttributes(false);
                foreach (var attr in data)
                {
                    if (attr is T)
                    {
                        pair[property].Add(attr as T);
                    }

                }
            }
        }

        return pair;
    }


    /// <summary>
    /// 获取存在自定义特性的函数
    /// </summary>
    /// <typeparam name="T">自定义特性</typeparam>
    /// <param name="type">类名</param>
    /// <returns></returns>
    public static Dictionary<MethodInfo, List<T>> GetMethodsIsDefined<T>(this Type type, BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public) where T : Attribute
    {

        Type attrType = typeof(T);

        Dictionary<MethodInfo, List<T>> pair = new Dictionary<MethodInfo, List<T>>();

        // Inherited public methods are included, but an override matches only when it carries T
        // itself.
        MethodInfo[] methods = type.GetMethods(flags);

        foreach (var method in methods)
        {
            //存在自定义特性
            if (method.IsDefined(attrType, false))
            {
                pair.Add(method, new List<T>());
                //显示自定义特性
                var data = method.GetCustomAttributes(false);
                foreach (var attr in data)
                {
                    if (attr is T)
                    {
                        pair[method].Add(attr as T);
                    }

                }
            }
        }

        return pair;
    }



}
