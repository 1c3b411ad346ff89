using SimpleJSON;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// File cache under persistentDataPath/HttpCache. Each key maps to an expiry Unix timestamp in
/// seconds, kept in memory and persisted as JSON under "caches" in the "dic" file.
/// </summary>
public class SimpleCache
{
    /// <summary>
    /// default cache time 30 days
    /// </summary>
    public const int DEFAULT_CACHE_TIME = 2592000;

    public const string DIR = "HttpCache";
    public const string CACHE_FILE_DIC = "dic"; // cache file expired time dictionary
    public const int MAX_CACHE_FILE = 1000;

    private static SimpleCache instance;
    public static SimpleCache Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new SimpleCache();
            }
            return instance;
        }
    }

    Dictionary<string, int> cacheFileDic = new Dictionary<string, int>();
    private bool isSaved = false;

    /// <summary>
    /// A missing dic file leaves the map empty, so every key reads as expired.
    /// </summary>
    private SimpleCache()
    {
        var fileInfo = new FileInfo(GetDicFile());
        if (fileInfo.Exists)
        {
            var serializedData = JSONObject.LoadFromFile(fileInfo.FullName);
            var json = serializedData["caches"];
            if (json != null)
            {
                foreach (var pair in json.AsObject)
                {
                    cacheFileDic.Add(pair.Key, pair.Value);
                }
            }
        }
    }

    static string GetDicFile()
    {
        return Application.persistentDataPath + "/" + DIR + "/" + CACHE_FILE_DIC;
    }

    public static string GetCacheFile(string key)
    {
        return Application.persistentDataPath + "/" + DIR + "/" + GetCacheFileName(key);
    }

    /// <summary>
    /// Base64 of the UTF-8 key, so the same key always maps to the same file. For example, "a"
    /// gives "YQ==". A '/' of the Base64 becomes '_', so the name stays one file in the folder.
    /// </summary>
    public static string GetCacheFileName(string key)
    {
        return Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(key)).Replace('/', '_');
    }

    /// <summary>
    /// Empty data writes no file and deletes an older one, but the expiry is still recorded. The
    /// whole expiry map is rewritten on every save.
    /// </summary>
    void Save(string key, string data)
    {
        if (!string.IsNullOrEmpty(data))
        {
            WriteString(GetCacheFile(key), data);
        }
        else if (File.Exists(GetCacheFile(key)))
        {
            File.Delete(GetCacheFile(key));
        }

        //save dics
        JSONNode jsonObj = new JSONObject();
        JSONNode jsonCaches = new JSONObject();
        foreach (var pair in cacheFileDic)
        {
            jsonCaches.Add(pair.Key, pair.Value);
        }
        jsonObj["caches"] = jsonCaches;
        jsonObj.SaveToFile(GetDicFile());
    }

    /// <summary>
    /// save cache
    /// </summary>
    public void SaveCache(string key, string data)
    {
        SaveCache(key, data, DEFAULT_CACHE_TIME);
    }

    /// <summary>
    /// save cache
    /// </summary>
    public void SaveCache(string key, string data, int expired)
    {
        isSaved = false;
        // Runs before the insert and evicts at most one entry, only once the count exceeds 1000.
        // The entry chosen is the one with the earliest expiry, not the least recently read.
        LruClear();
        if (cacheFileDic.ContainsKey(key))
        {
            cacheFileDic.Remove(key);
        }
        // Expiry is now plus expired seconds. For example, 1,700,000,000 + 2,592,000 =
        // 1,702,592,000.
        cacheFileDic.Add(key, Foundation.TimeUtil.GetCurrentUnixTimeStamp() + expired);
        Save(key, data);
        isSaved = true;
    }

    /// <summary>
    /// read cache
    /// </summary>
    public string ReadCache(string key)
    {
        // Expired files are not deleted here; the caller just gets null.
        if (isCacheExpiredOrNotExist(key))
        {
            Debug.Log("Cache is expired or not exit!");
            return null;
        }
        return ReadString(GetCacheFile(key));
    }

    /// <summary>
    /// cache is expired or not cache
    /// </summary>
    public bool isCacheExpiredOrNotExist(string key)
    {
        if (!cacheFileDic.ContainsKey(key))
        {
            return true;
        }

        var expiredTime = cacheFileDic[key];
        // Strict comparison: a key still counts as valid during its exact expiry second.
        return Foundation.TimeUtil.GetCurrentUnixTimeStamp() > expiredTime;
    }

    /// <summary>
    /// clear cache
    /// </summary>
    /// <param name="key"></param>
    public bool ClearCache(string key)
    {
        // A missing key is no error. The dic file is not rewritten here, so the removal is
        // persisted only at the next SaveCache.
        cacheFileDic.Remove(key);
        var fileInfo = new FileInfo(GetCacheFile(key));
        if (fileInfo.Exists)
        {
            fileInfo.Delete();
        }
        return true;
    }

    /// <summary>
    /// lru
    /// </summary>
    void LruClear()
    {
        if (cacheFileDic.Count > MAX_CACHE_FILE)
        {
            var key = cacheFileDic.OrderBy(x => x.Value).First().Key;
            cacheFileDic.Remove(key);
            new FileInfo(GetCacheFile(key)).Delete();
        }
    }

    private void WriteString(string path, string data)
    {
        DirectoryInfo directoryInfo = new DirectoryInfo(Application.persistentDataPath + "/" + DIR);
        if (!directoryInfo.Exists)
        {
            directoryInfo.Create();
        }

        StreamWriter sw = new StreamWriter(path, false);
        sw.Write(data);
        sw.Close();
    }

    private string ReadString(string path)
    {
        if (!new FileInfo(path).Exists)
        {
            return null;
        }
        StreamReader sr = new StreamReader(path);
        var data = sr.ReadToEnd();
        sr.Close();
        Debug.Log(data);
        return data;
    }
}
