using UnityEngine;
using System;
using System.IO;
using System.IO.Compression;

/// <summary>
/// One pack being fetched with WWW. DownloadsManager checks it when polled and, once the WWW is
/// done, extracts the zip into persistentDataPath/Cuaderno/.
/// </summary>
public class Download
{
    public ItemDescargableScript pack;
    public bool downloadError;
    WWW www;

    public Download(ItemDescargableScript item)
    {
        pack = item;
        www = new WWW(item.Url);
    }

    /// <summary>
    /// 0..1 while downloading, -1 after a failed download or extraction.
    /// </summary>
    public float DownloadProgress
    {
        get
        {
            if (downloadError)
            {
                return -1f;
            }
            return www.progress;
        }
    }

    /// <summary>
    /// True once the pack has been downloaded and extracted; a failure sets downloadError.
    /// </summary>
    internal bool checkFinished()
    {
        if (downloadError || !www.isDone)
        {
            return false;
        }
        if (www.error != null)
        {
            Debug.Log("Error descargando " + pack.Url + ": " + www.error);
            downloadError = true;
            return false;
        }
        try
        {
            ZipFile.ExtractToDirectory(new MemoryStream(www.bytes), Application.persistentDataPath + "/" + pack.Cuaderno + "/", true);
        }
        catch (Exception e)
        {
            Debug.Log("Error descomprimiendo " + pack.Cuaderno + ": " + e.Message);
            downloadError = true;
            return false;
        }
        return true;
    }

    internal void stop()
    {
        www.Dispose();
    }
}
