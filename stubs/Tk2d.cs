// Stand-in for the tk2d plug-in's sprites, camera and UI items: plain holders of state.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
    public Vector3 scale = Vector3.one;
    public int SortingOrder;
    public Color color = Color.white;
    /// <summary>The sprite's name, as SetSprite was last given it.</summary>
    public string spriteName;
    /// <summary>The sprite's untrimmed size, given by the scene.</summary>
    public Vector2 untrimmedSize;

    public void SetSprite(string name)
    {
        spriteName = name;
    }

    public Bounds GetUntrimmedBounds()
    {
        return new Bounds(Vector3.zero, untrimmedSize);
    }
}

public class tk2dTiledSprite : MonoBehaviour
{
    public Color color = Color.white;
}

public class tk2dTextMesh : MonoBehaviour
{
    public string text = string.Empty;
}

public class tk2dCamera : MonoBehaviour
{
    /// <summary>The first tk2dCamera in the scene.</summary>
    public static tk2dCamera Instance
    {
        get
        {
            foreach (GameObject go in EngineHost.Objects)
            {
                if (go.GetComponent<tk2dCamera>() != null)
                {
                    return go.GetComponent<tk2dCamera>();
                }
            }
            return null;
        }
    }
}

public class tk2dCameraAnchor : MonoBehaviour
{
    public Camera AnchorCamera;
}

public class tk2dUIDragItem : MonoBehaviour
{
}

public class tk2dUIItem : MonoBehaviour
{
}

public static class tk2dSystem
{
    public static string CurrentPlatform;
}
