using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the running downloads (singleton). Nothing updates them by itself: each call to
/// isDownloadingPack checks the pack's download and extracts it once it is done.
/// </summary>
public class DownloadsManager
{
    private static DownloadsManager instance;

    private List<Download> downloads = new List<Download>();

    public DownloadsManager()
    {
        if (instance != null)
        {
            Debug.LogError("Cannot have two instances of singleton. Self destruction in 3...");
            return;
        }
        instance = this;
    }

    public static DownloadsManager Instance
    {
        get
        {
            if (instance == null)
            {
                new DownloadsManager();
            }
            return instance;
        }
    }

    /// <summary>
    /// Starts fetching item.Url; an earlier download of the same Cuaderno (e.g. a failed one) is
    /// dropped first.
    /// </summary>
    public void StartNewDownload(ItemDescargableScript item)
    {
        RemoveItem(downloads.Find(d => d.pack.Cuaderno == item.Cuaderno));
        downloads.Add(new Download(item));
    }

    /// <summary>
    /// The download of item's Cuaderno while it runs or after it failed; null when there is none
    /// or it has just been extracted.
    /// </summary>
    public Download isDownloadingPack(ItemDescargableScript item)
    {
        Download dwn = downloads.Find(d => d.pack.Cuaderno == item.Cuaderno);
        if (dwn != null && dwn.checkFinished())
        {
            downloads.Remove(dwn);
            dwn.stop();
            return null;
        }
        return dwn;
    }

    /// <summary>
    /// Stops and forgets the download; null is ignored.
    /// </summary>
    public void RemoveItem(Download dwn)
    {
        if (dwn == null)
        {
            return;
        }
        dwn.stop();
        downloads.Remove(dwn);
    }
}
