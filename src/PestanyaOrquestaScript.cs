/*
 * Runs one tab of an orchestra view. updateImage fills the title and instrument picture from the
 * user's folder, then loads the tab's audio from urlVideo into audioSrc. toggleSong starts or
 * stops that clip, and Update keeps the play/pause sprite, taken from the parent OrquestaScript,
 * in step with playback.
 */
using System.Collections;
using System.Collections.Generic;
using UMP;
using UnityEngine;
using System.IO;
using UnityEngine.UI;
using System.Xml.Serialization;

public class PestanyaOrquestaScript : MonoBehaviour
{
    public Text tituloPestanya;
    public Image pestanyaImg;
	public Image btnPlay;
    public RawImage imanInstrumento;
    public OrquestaScript parent;
    
    public string urlVideo;
    public AudioSource audioSrc;

    /// <summary>
    /// The path is persistentDataPath/&lt;ActiveUserAge&gt;_&lt;ActiveUserLanguaje&gt;/imageName;
    /// for example, age 3 and language es give .../3_es/imageName. The title object is only ever
    /// switched on here, never off, and the tab image appears only when the file exists.
    /// </summary>
    public IEnumerator updateImage(string imageName, string nombre)
    {        
     	string filePath = Application.persistentDataPath + "/" + GameState.Instance.ActiveUserAge + "_" + GameState.Instance.ActiveUserLanguaje + "/" + imageName;
        Texture2D tex = null;
        tituloPestanya.text = nombre;        
        if (tituloPestanya.text.Length > 0) {
            tituloPestanya.gameObject.SetActive(true);
        }
        if (System.IO.File.Exists(filePath))
        {
            byte[] fileData = System.IO.File.ReadAllBytes(filePath);
            tex = new Texture2D(2, 2);
            tex.LoadImage(fileData);
            imanInstrumento.texture = tex;
			RectTransform rt = imanInstrumento.GetComponent<RectTransform>();
            rt.sizeDelta = new Vector2(tex.width, tex.height);
            pestanyaImg.gameObject.SetActive(true);
        }
        
        // A urlVideo shorter than two characters, empty included, ends the coroutine without
        // loading a clip.
        if (urlVideo.Length < 2) {
            yield break;
        }
		WWW www = new WWW (urlVideo);
		yield return www;
		while (!www.isDone)
			yield return 0;
		// On a load error the coroutine ends and audioSrc keeps whatever clip it held before.
		if (www.error != null) {
			Debug.Log ("Error: Can't laod movie! - " + www.error);
			yield break;
		}
        
        audioSrc.clip = www.audioClip;
    }
    
    /// <summary>
    /// This runs every frame the clip is not playing, so the play sprite also comes back when a
    /// clip finishes on its own.
    /// </summary>
    void Update() {
        if (!audioSrc.isPlaying) {
			btnPlay.sprite = parent.btnPlay;    
		}
    }

    public void toggleSong() {
        if (audioSrc.isPlaying) {
        	parent.desselec();
            audioSrc.Stop();
            btnPlay.sprite = parent.btnPlay;
        }
        else {
        	parent.desselec();
            audioSrc.Play();
            btnPlay.sprite = parent.btnPause;
        }
    }
}
