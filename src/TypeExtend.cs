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
    /// <param name="baseType"></param>
    /// <returns></returns>
    public static List<Type> GetSubTypes(this Type baseType)
    {
        List<Type> subtypes = new List<Type>();
        
        foreach (var type in types)
        {
            // Interfaces and abstract types count when assignable, so an interface base returns
            // every implementer and derived interface; the base itself is left out, and no match
            // gives an empty list.
            if (type != baseType && baseType.IsAssignableFrom(type))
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

        var newFields = newType.GetFields(flags).ToList();

        var oldFields = oldType.GetFields(flags).ToList();

        foreach (var newField in newFields)
        {
            FieldInfo sameField = oldFields.Find(f1 => f1.Name == newField.Name && f1.FieldType == newField.FieldType);
            if (sameField != null)
            {
                var value = sameField.GetValue(oldObj);
                // Null is skipped, so old {name=null, hp=5} onto new {name="a", hp=1} leaves new
                // as {name="a", hp=5}.
                if (value != null)
                    newField.SetValue(newObj, value);
           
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

        Dictionary<FieldInfo, List<T>> result = new Dictionary<FieldInfo, List<T>>();

        Type current = null;

        // Trace with C : B : A and Y = A: the body scans C, then B because B derives from A, then
        // A, then stops because object does not derive from A. The body always runs once, on type
        // itself.
        do
        {

            if(current == null)
            {
                current = type;
            }
            else
            {
                current = current.BaseType;
            }
            

            FieldInfo[] fields = current.GetFields(flags | BindingFlags.DeclaredOnly);

            foreach (var field in fields)
            {
                //存在自定义特性
                if (field.IsDefined(attrType, false))
                {
                    // Inherit false ignores attributes on overridden base members, and every
                    // attached T instance is kept, so a field with two T attributes maps to both.
                    result.Add(field, new List<T>());
                    //显示自定义特性
                    var attributes = field.GetCustomAttributes(false);
                    foreach (var attr in attributes)
                    {
                        if (attr is T)
                        {
                            result[field].Add(attr as T);
                        }

                    }
                }
            }

        }
        while (typeof(Y).IsAssignableFrom(current.BaseType)) ;


        return result;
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

        Dictionary<FieldInfo, List<T>> result = new Dictionary<FieldInfo, List<T>>();

        FieldInfo[] fields = type.GetFields(flags);

        foreach (var field in fields)
        {
            //存在自定义特性
            if (field.IsDefined(attrType, false))
            {
                // Without recursion, the default Instance flags still return public fields
                // declared by base classes, but not their private ones.
                result.Add(field, new List<T>());
                //显示自定义特性
                var attributes = field.GetCustomAttributes(false);
                foreach (var attr in attributes)
                {
                    if(attr is T)
                    {
                        result[field].Add(attr as T);
                    }
                    
                }
            }
        }
     
        return result;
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

        Dictionary<PropertyInfo, List<T>> result = new Dictionary<PropertyInfo, List<T>>();

        Type current = null;

        do
        {

            // Walks base classes by the same rule as the field version.
            if (current == null)
            {
                current = type;
            }
            else
            {
                current = current.BaseType;
            }


            PropertyInfo[] properties = current.GetProperties(flags | BindingFlags.DeclaredOnly);

            foreach (var property in properties)
            {
                //存在自定义特性
                if (property.IsDefined(attrType, false))
                {
                    result.Add(property, new List<T>());
                    //显示自定义特性
                    var attributes = property.GetCustomAttributes(false);
                    foreach (var attr in attributes)
                    {
                        if (attr is T)
                        {
                            result[property].Add(attr as T);
                        }

                    }
                }
            }

        }
        while (typeof(Y).IsAssignableFrom(current.BaseType));


        return result;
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

        Dictionary<PropertyInfo, List<T>> result = new Dictionary<PropertyInfo, List<T>>();

        PropertyInfo[] properties = type.GetProperties(flags);

        foreach (var property in properties)
        {
            //存在自定义特性
            if (property.IsDefined(attrType, false))
            {
                result.Add(property, new List<T>());
                //显示自定义特性
                var attributes = property.GetCustomAttributes(false);
                foreach (var attr in attributes)
                {
                    if (attr is T)
                    {
                        result[property].Add(attr as T);
                    }

                }
            }
        }

        return result;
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

        Dictionary<MethodInfo, List<T>> result = new Dictionary<MethodInfo, List<T>>();

        // Inherited public methods are included, but an override matches only when it carries T
        // itself.
        MethodInfo[] methods = type.GetMethods(flags);

        foreach (var method in methods)
        {
            //存在自定义特性
            if (method.IsDefined(attrType, false))
            {
                result.Add(method, new List<T>());
                //显示自定义特性
                var attributes = method.GetCustomAttributes(false);
                foreach (var attr in attributes)
                {
                    if (attr is T)
                    {
                        result[method].Add(attr as T);
                    }

                }
            }
        }

        return result;
    }



}
