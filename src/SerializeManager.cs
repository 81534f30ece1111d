/*
 * Saves and loads object graphs with BinaryFormatter, to byte arrays, to files, or to PlayerPrefs
 * as Base64 strings. Failures are logged and reported to Crashlytics instead of being thrown.
 * Every formatter shares a binder that resolves saved type names against the running assembly.
 * Async variants run the same synchronous bodies on thread-pool tasks. The static Serialize and
 * Deserialize helpers let ISerializable types write and read members marked with the Serialize
 * attribute by name, and a failed file read rotates the save into numbered backups.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using System.Collections.Generic;
using System.Text;
//大部分版本都能够适用的序列化管理器
//主要的需求
//1.保证兼容性

public class SerializeManager : Singleton<SerializeManager>
{
    /// <summary>
    /// When false, LoadData and LoadFromPlayerPrefs return null without touching storage.
    /// </summary>
    public bool Enable = true;
    /// <summary>
    /// Number of save slots: the base path plus the suffixes 1 and 2.
    /// </summary>
    int maxCount = 3;
    /// <summary>
    /// Objects registered through AddObject; OnDeSerialized notifies them in registration order.
    /// </summary>
    List<SerializableObject> allObjects = new List<SerializableObject>();
    VersionDeserializationBinder Binder = new VersionDeserializationBinder();

    public void AddObject(SerializableObject obj)
    {
        allObjects.Add(obj);
    }

    public void OnDeSerialized()
    {
        foreach (var obj in allObjects)
        {
            obj.OnDeSerialized();
        }
    }

    void MoveIndex(string dataPath)
    {
        // Walks from the highest slot down so each destination is emptied before a file moves into
        // it, since File.Move throws when the target exists. With maxCount 3, path2 is deleted,
        // path1 becomes path2 and path becomes path1, which leaves the base path free.
        for (int i = maxCount - 1; i >= 0; i--)
        {
            string oldPath = i == 0 ? dataPath : dataPath + i;
            string newPath = dataPath + (i + 1);
            if (File.Exists(oldPath))
            {
                if (i == maxCount - 1)
                {
                    File.Delete(oldPath);
                }
                else
                {
                    File.Move(oldPath, newPath);
                }
            }
        }
    }

    string GetSavePath(string savePath)
    {
        // Returns the first existing slot in the order path, path1, path2, or null if none exists.
        for (int i = 0; i < maxCount; i++)
        {
            string oldPath = i == 0 ? savePath : savePath + i;
            if (File.Exists(oldPath))
            {
                return oldPath;
            }
        }
        return null;
    }
    #region 存储读取文件/Playerpref

    public async Task<byte[]> SerializeToBytesAsync(object obj)
    {
        // Task.Start queues the body on the default scheduler, so serialization runs off the
        // calling thread. Failures still come back as a null result, not as a faulted task.
        Task<byte[]> task = new Task<byte[]>(SerializeTaskBody, obj);
        task.Start();
        return await task;
    }

    public byte[] SerializeToBytes(object obj)
    {
        byte[] bytes = null;
        // Any exception is logged and reported and yields null, so callers must check the result.
        try
        {
            using (MemoryStream stream = new MemoryStream())
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Binder = Binder;
                formatter.Serialize(stream, obj);
                bytes = stream.ToArray();
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e);
            Firebase.Crashlytics.Crashlytics.LogException(e);
            Debug.Log(string.Format("数据序列化异常！错误：{0}", e));
            return null;
        }
        return bytes;
    }

    public async Task<object> DeSerializeFromBytesAsync(byte[] bytes)
    {
        Task<object> task = new Task<object>(DeSerializeTaskBody, bytes);
        task.Start();
        return await task;
    }

    public object DeSerializeFromBytes(byte[] bytes)
    {
        try
        {
            // Any failure returns null, including a null array, because the MemoryStream
            // constructor throws inside the try.
            using (MemoryStream stream = new MemoryStream(bytes))
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Binder = Binder;
                return formatter.Deserialize(stream);
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e);
            Firebase.Crashlytics.Crashlytics.LogException(e);
            Debug.Log(string.Format("数据反序列化异常！错误：{0}", e));
            return null;
        }
    }

    public bool SaveToFile(object obj, string path)
    {
        // Serializing into memory first means a failed serialization returns false before the file
        // is opened, so an existing save is not overwritten.
        byte[] bytes = null;
        try
        {
            using (MemoryStream stream = new MemoryStream())
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Binder = Binder;
                formatter.Serialize(stream, obj);
                bytes = stream.ToArray();
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e);
            Firebase.Crashlytics.Crashlytics.LogException(e);
            Debug.Log(string.Format("数据序列化异常！错误：{0}", e));
            return false;
        }

        try
        {
            File.WriteAllBytes(path, bytes);
            return true;
        }
        catch (Exception e)
        {
            Debug.LogError(e);
            Firebase.Crashlytics.Crashlytics.LogException(e);
            return false;
        }
    }

    public bool SaveToPlayerPrefs(object obj, string path)
    {
        byte[] bytes = null;
        try
        {
            using (MemoryStream stream = new MemoryStream())
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Binder = Binder;
                formatter.Serialize(stream, obj);
                bytes = stream.ToArray();
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e);
            Firebase.Crashlytics.Crashlytics.LogException(e);
            Debug.Log(string.Format("数据序列化异常！错误：{0}", e));
            return false;
        }

        // PlayerPrefs stores only strings, so the bytes are kept as Base64.
        PlayerPrefs.SetString(path, Convert.ToBase64String(bytes));
        return true;
    }

    public Task<object> LoadDataAsync(string path)
    {
        // The path travels as the task state and is turned back with ToString; LoadData then runs
        // on a pool thread.
        Task<object> task = new Task<object>((state) =>
        {
            return LoadData(state.ToString());
        }, path);
        task.Start();
        return task;
    }

    public object LoadData(string path)
    {
        if (!Enable) {
            return null;
        }
        else
        {
            return LoadFromFile(path);
        }
    }

    public async Task<object> LoadFromPlayerPrefs(string key)
    {
        if (!Enable) {
            return null;
        }

        // A missing key and an empty value both return null.
        string base64 = PlayerPrefs.GetString(key, string.Empty);
        if (string.IsNullOrEmpty(base64))
        {
            return null;
        }

        // Decoding happens on the calling thread; only deserialization runs on a task.
        byte[] bytes = Convert.FromBase64String(base64);
        return await DeSerializeFromBytesAsync(bytes);
    }

    object LoadFromFile(string path)
    {
        if (string.IsNullOrEmpty(path) || !File.Exists(path))
        {
            Debug.Log("未找到可用存档！！！");
            return null;
        }
        try
        {
            IFormatter formatter = new BinaryFormatter();
            formatter.Binder = Binder;
            // FileShare.None opens the save exclusively, so another open of the same file fails
            // while it is being read.
            using (Stream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.None))
            {
                return formatter.Deserialize(stream);
            }
        }
        catch (Exception e)
        {
            // The unreadable file is rotated into path1, which frees the base path for the next
            // save. The boxed false returned here lets callers tell a failed read apart from a
            // missing file, which gives null.
            MoveIndex(path);
            Firebase.Crashlytics.Crashlytics.LogException(e);
            Debug.LogError(string.Format("存档异常，读取失败。 错误：{0}", e));
            return false;
        }
    }

    #endregion

    /// <summary>
    /// Matches each stored entry to a member by the name in its first Serialize attribute. Fields
    /// are checked before properties and the first match wins. Entries with no matching member are
    /// skipped, so data holding removed members still loads. Deprecated members are still filled
    /// and the read is logged, and a matched property without a setter logs an error instead.
    /// </summary>
    public static void Deserialize(ISerializable obj, SerializationInfo info)
    {
        Type objType = null;
        if (objType == null)
            objType = obj.GetType();
        else
            objType = objType.BaseType;
        Dictionary<FieldInfo, List<Serialize>> fields = objType.GetFieldsIsDefinedRecursive<Serialize, ISerializable>(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic
                                                                        | BindingFlags.DeclaredOnly);
        Dictionary<PropertyInfo, List<Serialize>> properties = objType.GetPropertiesDefinedRecursive<Serialize, ISerializable>(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic
                                                                                | BindingFlags.DeclaredOnly);
        SerializationInfoEnumerator entries = info.GetEnumerator();
        while (entries.MoveNext())
        {
            if (fields.Count > 0)
            {
                List<KeyValuePair<FieldInfo, List<Serialize>>> matchingFields = fields.Where(f => f.Value[0].name == entries.Current.Name).ToList();
                if (matchingFields.Count > 0)
                {
                    KeyValuePair<FieldInfo, List<Serialize>> field = matchingFields.First();
                    field.Key.SetValue(obj, entries.Value);
                    if (field.Value[0].deprecated)
                    {
                        Debug.Log(string.Format("读取旧数据 , {0}.{1} ", objType.Name, entries.Current.Name));
                    }
                    continue;
                }
            }
            if (properties.Count > 0)
            {
                List<KeyValuePair<PropertyInfo, List<Serialize>>> matchingProperties = properties.Where(f => f.Value[0].name == entries.Current.Name).ToList();
                if (matchingProperties.Count > 0)
                {
                    KeyValuePair<PropertyInfo, List<Serialize>> property = matchingProperties.First();
                    if (property.Key.CanWrite)
                    {
                        property.Key.SetValue(obj, entries.Value, null);
                        if (property.Value[0].deprecated)
                        {
                            Debug.Log(string.Format("读取旧数据 , {0}.{1} ", objType.Name, entries.Current.Name));
                        }
                    }
                    else
                    {
                        Debug.LogError("Can't set value to " + property.Key.Name + " of:" + obj.GetType().Name);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Writes only members that are neither deprecated nor null. A null member writes no entry, so
    /// on load it keeps whatever the deserialization constructor leaves in it. Two members with the
    /// same name make AddValue throw.
    /// </summary>
    public static void Serialize(ISerializable obj, SerializationInfo info)
    {
        Type objType = obj.GetType();
        Dictionary<FieldInfo, List<Serialize>> fields = objType.GetFieldsIsDefinedRecursive<Serialize, ISerializable>(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic
                                                                   | BindingFlags.DeclaredOnly);
        foreach (KeyValuePair<FieldInfo, List<Serialize>> field in fields)
        {
            if (field.Value[0].deprecated)
            {
                continue;
            }

            object value = field.Key.GetValue(obj);
            if (value != null)
            {
                info.AddValue(field.Value[0].name, value);
            }
        }

        Dictionary<PropertyInfo, List<Serialize>> properties = objType.GetPropertiesDefinedRecursive<Serialize, ISerializable>(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic
                                                                   | BindingFlags.DeclaredOnly);
        foreach (KeyValuePair<PropertyInfo, List<Serialize>> property in properties)
        {
            if (property.Value[0].deprecated)
            {
                continue;
            }

            object value = property.Key.GetValue(obj, null);
            if (value != null)
            {
                info.AddValue(property.Value[0].name, value);
            }
        }
    }

    /// <summary>
    /// The body takes its argument as object state, as the Task constructor requires.
    /// </summary>
    private byte[] SerializeTaskBody(object state)
    {
        return SerializeToBytes(state);
    }

    private object DeSerializeTaskBody(object state)
    {
        return DeSerializeFromBytes(state as byte[]);
    }
}


/// <summary>
/// Ignores the assembly name stored in the data and looks every type up in the executing assembly,
/// so data written under another assembly identity still binds. A type not found there gives null,
/// and empty names also give null.
/// </summary>
public sealed class VersionDeserializationBinder : SerializationBinder
{
    public override Type BindToType(string assemblyName, string typeName)
    {
        if (!string.IsNullOrEmpty(assemblyName) && !string.IsNullOrEmpty(typeName))
        {
            assemblyName = Assembly.GetExecutingAssembly().FullName;
            // The following line of code returns the type.
            return Type.GetType(String.Format("{0}, {1}", typeName, assemblyName));
        }
        return null;
    }
}
