/*
 * Holds a single registered AssetsManager and loads an AssetBundle from a file path inside a
 * coroutine. It waits one frame, then passes the result, which may be null, to the caller's
 * callback.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Clase que se encarga de cargar los AssetBundles de la aplicación
/// </summary>
public class AssetsManager : MonoBehaviour
{

    /// Instance to the AssetManager Singleton class
    private static AssetsManager instance;

    /// Class constructor
    public AssetsManager()
    {
        // A second construction only logs an error and returns, so the first object stays
        // registered as the instance.
        if (instance != null)
        {
            Debug.LogError("Cannot have two instances of singleton. Self destruction in 3...");
            return;
        }
        instance = this;
    }

    /// Get the instance to the AssetManager Singleton class
    public static AssetsManager Instance
    {
        get
        {
            if (instance == null)
            {
                new AssetsManager();
            }
            return instance;
        }
    }

    public IEnumerator loadAssetBundle(string path, System.Action<AssetBundle> assetBundle)
    {
        AssetBundle resultBundle = AssetBundle.LoadFromFile(path);
        yield return null;
        if (resultBundle == null)
        {
            Debug.Log("***ATENCION!!! Error cargando el AssetBundle. Ruta: " + path);
        }
        // The callback runs even when loading failed, so callers must handle a null bundle.
        assetBundle.Invoke(resultBundle);
        yield break;
    }
}
