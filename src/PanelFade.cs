/*
 * Fades a full-screen image in and out. beginFade sets a direction and Update moves alpha each
 * frame until it reaches 0 or 1. After a level load it fades from opaque to clear, and goToScene
 * fades to opaque and then loads the named scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PanelFade : MonoBehaviour {

    public Image fadeImage;
    private bool canFade;
    /// <summary>
    /// Ranges from 0, fully transparent, to 1, opaque, and is clamped to that range in Update.
    /// </summary>
    private float alpha = 1f;
    private int fadeDir = 1;
    /// <summary>
    /// Seconds for a full fade, and also how long goToScene waits before loading.
    /// </summary>
    private float fadeTime = 0.5f;

    // Use this for initialization
    void Awake () {
       
        // Starts opaque white, so the scene opens fully covered.
        fadeImage.color = new Color(1f, 1f, 1f, 1f);
        fadeImage.gameObject.SetActive(true);
    }

    void OnLevelWasLoaded(int level){
        // Reset to opaque so the fade-in always starts from full cover.
        alpha = 1;
        beginFade(-1);
    }

    public void beginFade(int direction){
        fadeImage.gameObject.SetActive(true);
        fadeDir = direction;
        canFade = true;
    }
   

    public IEnumerator goToScene(string sceneName){
        // With fadeTime 0.5 and frames of 0.02 s, alpha rises 0.04 per frame and reaches 1 after
        // about 25 frames, near when the wait ends.
        alpha = 0;
        beginFade(1);
     
        yield return new WaitForSeconds(fadeTime);
        
        SceneManager.LoadScene(sceneName);
        
    }
    
    // Update is called once per frame
    void Update () {
        if(canFade){
            if (gameObject.GetComponentInChildren<RawImage>() != null)
            {
                gameObject.GetComponentInChildren<RawImage>().gameObject.SetActive(true);
            }
            // For example, with fadeDir -1 and deltaTime 0.1, alpha drops by 0.2.
            alpha += fadeDir * Time.deltaTime / fadeTime;
            alpha = Mathf.Clamp01(alpha);
            fadeImage.color = new Color(fadeImage.color.r, fadeImage.color.g, fadeImage.color.b, alpha);
            // Fading stops at either end, so later frames leave alpha unchanged until beginFade
            // runs again.
            if (fadeImage.color.a <= 0 || fadeImage.color.a >= 1)
            {
                canFade = false;
            }
            if (fadeImage.color.a <= 0){
                 // Once clear, the image is hidden, and beginFade shows it again.
                 fadeImage.gameObject.SetActive(false);
            }
        }
            
    }
}
