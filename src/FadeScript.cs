/*
 * Fades a full-screen tk2d sprite by changing its alpha: up to opaque before a scene loads, and
 * back down to clear after the new scene loads. The goToScene coroutines set alpha to 0, fade up
 * over fadeTime, and request the load. OnLevelWasLoaded then resets alpha to 1 and fades down. The
 * moving flag blocks another transition until a scene has loaded.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class FadeScript : MonoBehaviour
{
    public tk2dTiledSprite fadeSprite;

    bool canFade = false;
    bool moving = false;
    int zOrder = -1000;
    float alpha = 1.0f;
    int fadeDir = 1;
    float fadeTime = 0.5f;

    // Use this for initialization
    void Start()
    {
        // Only Start enables this collider; Update disables it when any fade finishes.
        gameObject.GetComponent<BoxCollider>().enabled = true;
        fadeSprite.color = new Color(fadeSprite.color.r, fadeSprite.color.g, fadeSprite.color.b, 1.0f);
        gameObject.GetComponent<tk2dCameraAnchor>().AnchorCamera = GameObject.Find("MainCamera").GetComponent<Camera>();
    }

    void Update()
    {
        if (canFade)
        {
            // Each frame moves alpha by deltaTime / fadeTime, so a full sweep takes fadeTime
            // seconds. At 60 fps with fadeTime 0.5, each frame adds about 0.033.
            alpha += fadeDir * Time.deltaTime / (fadeTime);
            alpha = Mathf.Clamp01(alpha);
            fadeSprite.color = new Color(fadeSprite.color.r, fadeSprite.color.g, fadeSprite.color.b, alpha);

            if ((fadeSprite.color.a <= 0) || (fadeSprite.color.a >= 1))
            {
                canFade = false;
                gameObject.GetComponent<BoxCollider>().enabled = false;
            }
        }
    }

    public void beginFade(int direction)
    {
        fadeDir = direction;
        canFade = true;
    }

    public IEnumerator goToScene(string sceneName)
    {
        if (moving) yield break;
        moving = true;
        alpha = 0f;
        beginFade(1);

        // Wait for fade to finish
        yield return new WaitForSeconds(fadeTime);

        SceneManager.LoadSceneAsync(sceneName);
    }

    public IEnumerator goToSceneGame(string sceneName)
    {
        if (moving) yield break;

        // Requests the load before fading, so the scene can switch before the fade to opaque
        // finishes.
        SceneManager.LoadSceneAsync(sceneName);
        moving = true;
        alpha = 0f;
        beginFade(1);

        // Wait for fade to finish
        yield return new WaitForSeconds(fadeTime);

    }

    public IEnumerator goToScene(string sceneName, AudioSource sonido)
    {
        if (moving) yield break;
        moving = true;

        alpha = 0f;
        beginFade(1);

        // Wait for fade to finish
        yield return new WaitForSeconds(fadeTime);
        SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Single);
    }

    void OnLevelWasLoaded()
    {
        // Clears moving so another transition can start, then fades in from fully opaque.
        moving = false;
        alpha = 1.0f;
        beginFade(-1);
    }
}
