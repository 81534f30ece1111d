using UnityEngine;
using System.IO;
using UnityEngine.Networking;
using System;
using UnityEngine.Events;
using UnityEngine.Serialization;
using Object = UnityEngine.Object;

public class Asset
{
    public string path;

    /// <summary>
    /// 没值是从本地加载
    /// </summary>
    Object loadedRes;

    /// <summary>
    /// 图片类型资源pixel per unit
    /// </summary>
    public int pixelsPerUnit = 100;


    private Asset(string path)
    {
        this.path = path;
    }

    /// <summary>
    /// 后缀名
    /// </summary>
    public string ext { get { return Path.GetExtension(path); } }

    /// <summary>
    /// 不带后缀的路径
    /// </summary>
    public string pathNoExt { get { return Path.ChangeExtension(path, null); } }

    /// <summary>
    /// 路径
    /// </summary>
    public string url { get { return GetUrl(); } }

    /// <summary>
    /// 文件名
    /// </summary>
    public string name { get { return Path.GetFileNameWithoutExtension(path); } }

    /// <summary>
    /// 带后缀文件名
    /// </summary>
    public string nameWithExt { get { return Path.GetFileName(path); } }


    /// <summary>
    /// 是否本地文件
    /// </summary>
    public bool isLocalFile { get; private set; }

    /// <summary>
    /// Unity内自带
    /// </summary>
    public bool isUnityAsset { get; private set; }

    public bool isNetworkAsset { get; private set; }

    #region 获取数据相关

    /// <summary>
    /// 获取可用的路径
    /// </summary>
    /// <returns></returns>
    string GetUrl()
    {
        if (isLocalFile && !path.Contains("file://"))
        {
            return "file://" + path;
        }

        return path;
    }

    #region Create

    /// <summary>
    /// 文件内部路径
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public static Asset CreateForLocalFile(string path)
    {
        return new Asset(path) { isLocalFile = true };
    }

    /// <summary>
    /// Unity资源文件
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public static Asset CreateForUnityAsset(string path)
    {
        return new Asset(path) { isUnityAsset = true };
    }

    /// <summary>
    /// Unity加载的源文件
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public static Asset CreateForUnityAsset(Object loadedRes)
    {
        return new Asset(null) { isUnityAsset = true, loadedRes = loadedRes };
    }

    #endregion

    #region 获取数据

    /// <summary>
    /// 获取预制体 
    /// 暂时仅限Unity资源中的预制体获取,动态的只能生成:2d动画related
    /// </summary>
    public Transform LoadOrCreateRuntimePrefab(Transform parent = null) // 获得源prefab，而不创建实例；
    {
        // Returns the Resources object itself, not an instance.
        if (isUnityAsset)
        {
            //不知道怎么自动判断类型
            return Resources.Load<Transform>(pathNoExt);
        }

        Transform prefab = null;

        byte[] data = LoadBytes();
        if (data != null)
        {
            switch (ext)
            {
            case ".ase":
                
                
                break;
            }
        }

        return prefab;
    }

    static T InstantiatePrefab<T>(T obj, Transform parent) where T : Component
    {
        return GameObject.Instantiate(obj, parent);
    }


    public static string[] prefabExts = { ".ase" };

    public static string[] spriteExts = { ".ase", ".png", ".jpg" };
    /// <summary>
    /// 获取2D可用精灵
    /// </summary>
    /// <returns></returns>
    public Sprite LoadSprite()
    {
        if (isUnityAsset)
        {
            if (path == null)
            {
                return loadedRes as Sprite;
            }
            return Resources.Load<Sprite>(pathNoExt);
        }

        switch (ext)
        {
            case ".ase":
                var prefab = LoadOrCreateRuntimePrefab();
                // Null if the object has no SpriteRenderer.
                return prefab?.GetComponent<SpriteRenderer>()?.sprite;
        }

        Texture2D tex = LoadTexture2D();
        if (!tex)
            return null;

        // Uses the whole texture with a centered pivot.
        return Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));

    }



    public static string[] textureExts = { ".ase",".png", ".jpg" };

    public Texture2D LoadTexture2D()
    {
        if (isUnityAsset)
        {

            if (path == null)
            {
                return loadedRes as Texture2D;
            }

            return Resources.Load<Texture2D>(pathNoExt);            
        }


        byte[] data = LoadBytes();
        if (data == null)
        {
            return null;
        }

        // LoadImage replaces the 1×1 placeholder with the decoded image's size. Each call makes a
        // new texture.
        Texture2D tex = new Texture2D(1, 1, TextureFormat.RGBA32, false);
        tex.LoadImage(data);
        // Point filtering keeps pixels sharp when scaled.
        tex.filterMode = FilterMode.Point;
        tex.mipMapBias = 0;

        return tex;
    }




    public static string[] audioClipExts = new string[] { ".wav", ".ogg", ".mp3" };
    public AudioClip LoadAudioClip()
    {
        if (isUnityAsset)
        {
            if (path == null)
            {
                return loadedRes as AudioClip;
            }

            return Resources.Load<AudioClip>(pathNoExt);
        }

        AudioType type = AudioType.WAV;
        // The switch is case-sensitive, so ".OGG" or an unknown extension falls back to the WAV
        // type.
        switch (ext)
        {
            case ".wav":
                type = AudioType.WAV;
                break;
            case ".ogg":
                type = AudioType.OGGVORBIS;
                break;
            case ".mp3":
                type = AudioType.MPEG;
                break;
        }

        using (UnityWebRequest request = SendAndWait(() => { return UnityWebRequestMultimedia.GetAudioClip(url, type); }))
        {
            DownloadHandlerAudioClip downloadHandler = request?.downloadHandler as DownloadHandlerAudioClip;
            return downloadHandler?.audioClip;
        }
    }

    public static string[] textExts = new string[] { ".txt",".lua",".csv", ".alivescript", // AliveScript 脚本
        ".json", // Json
        ".ason",
    };


    public string LoadText()
    {
        if (isUnityAsset)
        {
            // A loaded TextAsset held with a null path is not read here, so this gives null.
            if (path == null)
            {
                return null;
            }

            // The asset must exist at pathNoExt, because the result is used without a null check.
            TextAsset textAsset = Resources.Load<TextAsset>(pathNoExt);
            return textAsset.text;
        }

        using (UnityWebRequest request = SendAndWait(() => { return UnityWebRequest.Get(url); }))
        {
            return request?.downloadHandler.text;
        }
    }

    public byte[] LoadBytes()
    {

        if (isUnityAsset)

        {
            if (path == null)
            {
                // Only a TextAsset yields bytes; other loaded objects give null.
                return (loadedRes as TextAsset)?.bytes;
            }

            TextAsset textAsset = Resources.Load<TextAsset>(pathNoExt);
            return textAsset.bytes;
        }

        using (UnityWebRequest request = SendAndWait(() => { return UnityWebRequest.Get(url); }))
        {
            return request?.downloadHandler.data;
        }

    }

    UnityWebRequest SendAndWait(Func<UnityWebRequest> method)
    {
        // Blocks the calling thread by spinning until the request is done, so every non-Unity load
        // is synchronous.
        var request = method();
        request.SendWebRequest();

        while (!request.isDone)
        {

        }

        // A non-empty error releases the request and makes this return null, which callers handle
        // with null-conditional access.
        if (!request.error.IsNullOrEmpty())
        {
            request.Dispose();
            return null;
        }

        return request;
    }
    #endregion
    #endregion


    /// <summary>
    /// 保存成文本到该路径
    /// </summary>
    /// <param name="text"></param>
    public void WriteAllText(string text)
    {

        var dir = Path.GetDirectoryName(path);

        // Missing parent folders are created, so "save/a/b.txt" works on first write.
        if (!Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }

        File.WriteAllText(path, text);
    }

    /// <summary>
    /// / 保存成字节数组到该路径
    /// </summary>
    /// <param name="bytes"></param>
    public void WriteAllBytes(byte[] bytes)
    {
        // Unlike WriteAllText, the directory must already exist.
        File.WriteAllBytes(path, bytes);
    }

    /// <summary>
    /// 删除文件
    /// </summary>
    public void DeleteFile()
    {
        // A missing file is a no-op.
        if (File.Exists(path))
        {
            File.Delete(path);
        }
    }
}
