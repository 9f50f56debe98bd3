using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Version (language) chooser shown while no language is stored yet.
/// </summary>
public class VersionesScript : MonoBehaviour
{
    /// <summary>
    /// version is "ES" or "VAL": it becomes the active language, is saved in the database and the
    /// age selector is opened.
    /// </summary>
    public void selectVersion(string version)
    {
        GameState.Instance.ActiveUserLanguaje = version;
        new DBManager().updateLanguaje();
        SceneManager.LoadScene("AgeSelectorScene");
    }
}
