/*
 * Runs the startup screen: keeps the display awake, spins the spinner, creates the database, seeds
 * GameState with defaults and values read from the database, probes connectivity, then loads
 * AgeSelectorScene. The scene loads only inside the probe's callback, so it waits for the request
 * to finish, whether it succeeds or fails.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadingSceneScript : MonoBehaviour {
    public Text loadingTxt;
    public GameObject spinner;

    void Start() {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        iTween.RotateBy(spinner, iTween.Hash("z", -180f, "time", 300f, "easetype", "linear", "looptype", iTween.LoopType.loop));

        StartCoroutine(loadAll());
    }

    IEnumerator loadAll() {
        tk2dSystem.CurrentPlatform = "2x";
        DBManager managerDB = new DBManager();
        // The database must finish being created before getLanguaje and GetActiveUserFromBD read
        // from it below.
        yield return StartCoroutine(managerDB.CreateDatabase());

        GameState.Instance.ActiveUserUnit = -1;
        GameState.Instance.ActiveUserAge = 3;
        GameState.Instance.HasInternet = false;
        GameState.Instance.ActiveUserLanguaje=managerDB.getLanguaje();
        GameState.Instance.ActiveUserID = managerDB.GetActiveUserFromBD().identifier;
        GameState.Instance.SaveStars = true;
        GameState.Instance.ShowStars = true;
        Debug.Log("Consuktamos si hay internet "+GameState.Instance.ActiveUserLanguaje);
        loadingTxt.text = Utilities.getLocalizedMessage("loading");
        StartCoroutine(
                checkInternetConnection((bool isConnected) => {
                    if (isConnected)
                    {
                        GameState.Instance.HasInternet = true;
                    }
                    SceneManager.LoadScene("AgeSelectorScene");
                })
            );
    }

    IEnumerator checkInternetConnection(System.Action<bool> action)
    {
        WWW www = new WWW("https://google.com");
        yield return www;
        // Any request error reports false; the callback still loads the next scene, and
        // HasInternet keeps the false it was given earlier.
        if (www.error != null) {
            action.Invoke(false);
        } else {
            action.Invoke(true);
        }
    }
}
