/*
 * Maps a file path's extension to a MIME type using the MimeTypes table; a null, empty or
 * extensionless path gives an empty string.
 */
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// utils of detecting MimeType
/// </summary>
public class ContentTypeUtil
{
    public static Dictionary<string, string> MimeTypes = new Dictionary<string, string>
    {
        {"jpe", "image/jpeg"},
        {"jpeg", "image/jpeg"},
        {"jpg", "image/jpeg"},
        {"png", "image/png"},
    };

    public static string GetFileContentType(string path)
    {
        if (string.IsNullOrEmpty(path))
        {
            return "";
        }

        var fileInfo = new FileInfo(path);
        if (string.IsNullOrEmpty(fileInfo.Extension))
        {
            return "";
        }

        // Extension keeps its dot, so "photo.PNG" gives ".PNG", index 1 gives "PNG", and the
        // lookup uses "png".
        var ext = fileInfo.Extension.Split('.')[1];
        return MimeTypes[ext.ToLower()];
    }

}
