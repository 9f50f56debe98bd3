/*
 * Builds and plays a pentagram video activity. Start chooses the type badge and text colours by
 * user age. loadData reads a dictionary of title, subtitle, background and per-track paths and
 * creates one tab per track. With a single track its tab is hidden and the song is loaded
 * directly. Selecting a track runs loadSong, which plays the player muted for a moment so
 * loadImage can fit a placeholder and the video image into a 1970x1056 area. tooglePlay and
 * playAsync swap in the live video, and closeActivityLineat shrinks the panel and destroys it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UMP;
using UnityEngine;
using UnityEngine.UI;

public class VideoPentagramaScript : MonoBehaviour
{
    public Text tituloCancion;
    public Text subTitulo;
    public RawImage fondoImagen;
    public RawImage imgVideo;
    public RawImage placeholder;
    public Image batonPlay;
    public Image fondoTextura;
    public Image miniatura;
    public Image cartela;
    public GameObject audioTool;
    public GameObject pestanyaEfecto;
	public GameObject pestanyaPrefab;
    public GameObject videoTam;
   
    public Sprite btnPause;
    public Sprite btnPlay;

    public Sprite indicadorS2;
    public Sprite cartelaS2;

    public RawImage pestanyaImagen;

    public Sprite img1;
    public Sprite img2;
    public Sprite ampliar;
    public Sprite reducir;

    public Image tipo;

    private MovieTexture movie;
    public Button btnSize;
    public AudioSource audio;
    public UniversalMediaPlayer videoPlayer;
    /// <summary>
    /// The duration shared by every iTween scale here. closeActivity also waits on it.
    /// </summary>
    private float tiempoMov = 0.5f;
    /// <summary>
    /// Filled only by loadData. desselec needs loadData to have run first.
    /// </summary>
    private List<PestanyaVideoPentagramaScript> pestanyas;

    /// <summary>
    /// The panel starts at scale zero so loadData can grow it in.
    /// </summary>
    void Start()
    {
        this.audioTool.SetActive(false);
        pestanyaEfecto.transform.localScale = new Vector3(0, 0, 0);
       pestanyaImagen.color = IndexesScript.getPenstanyaColor();

        // Age 2 and above gets img2 with white text. Younger ages get img1 with text in RGB
        // 102,108,0 out of 255.
        if (GameState.Instance.ActiveUserAge >= 2)
        {
            tipo.sprite = img2;
            tituloCancion.color = Color.white;
            subTitulo.color = Color.white;
        } else {
            tipo.sprite = img1;
            tituloCancion.color = new Color(102f / 255f, 108f / 255f, 0f);
            subTitulo.color = new Color(102f / 255f, 108f / 255f, 0f);
        }
    }


    /// <summary>
    /// Scales above 0.9 count as full size and shrink to 0.5, showing ampliar. Any other scale
    /// grows back to 1 and shows reducir.
    /// </summary>
    public void toogleSize()
    {
		if (this.videoTam.transform.localScale.x > 0.9f){
			iTween.ScaleTo(videoTam, iTween.Hash("x", 0.5f, "y", 0.5f, "time", tiempoMov));
			btnSize.image.sprite = ampliar;
		}else{
			btnSize.image.sprite = reducir;
			iTween.ScaleTo(videoTam, iTween.Hash("x", 1f, "y", 1f, "time", tiempoMov));
		}
    }

    /// <summary>
    /// Paths resolve under persistentDataPath/&lt;ActiveUserAge&gt;_&lt;ActiveUserLanguaje&gt;/.
    /// The background is replaced only when its file exists, and then takes the image's pixel size.
    /// </summary>
    public IEnumerator loadData(IDictionary gameData)
    {
		this.imgVideo.gameObject.SetActive (false);
        pestanyas = new List<PestanyaVideoPentagramaScript>();
        tituloCancion.text = (string)gameData["titulo"];
        subTitulo.text = (string)gameData["subTitulo"];
        string filePath = Application.persistentDataPath + "/" + GameState.Instance.ActiveUserAge + "_" + GameState.Instance.ActiveUserLanguaje + "/" + (string)gameData["fondo"];
        Texture2D tex = null;
        if (System.IO.File.Exists(filePath))
        {
            byte[] fileData = System.IO.File.ReadAllBytes(filePath);
            tex = new Texture2D(2, 2);
            tex.LoadImage(fileData);
            fondoImagen.texture = tex;
            RectTransform rt = fondoImagen.GetComponent<RectTransform>();
            rt.sizeDelta = new Vector2(tex.width, tex.height);
        }

        // Each pistas key becomes a tab label, and its background path comes from the same key in
        // fondos.
        foreach (string pista in ((IDictionary)gameData["pistas"]).Keys)
        {
            string url = Application.persistentDataPath + "/" + GameState.Instance.ActiveUserAge + "_" + GameState.Instance.ActiveUserLanguaje + "/" + ((IDictionary)gameData["pistas"])[pista];
			string urlImg = Application.persistentDataPath + "/" + GameState.Instance.ActiveUserAge + "_" + GameState.Instance.ActiveUserLanguaje + "/" + ((IDictionary)gameData["fondos"])[pista];
            PestanyaVideoPentagramaScript pestanyaCreada = UnityEngine.Object.Instantiate(this.pestanyaPrefab.gameObject).GetComponent<PestanyaVideoPentagramaScript>();
			// Parenting with worldPositionStays false keeps the prefab's local layout for each
			// copy.
			pestanyaCreada.transform.SetParent(this.pestanyaPrefab.transform.parent, false);
			pestanyaCreada.gameObject.SetActive(true);
          
			pestanyaCreada.tituloPestanya.text = pista;
            pestanyaCreada.urlVideo = url;
            pestanyaCreada.urlImage = urlImg;
            pestanyas.Add(pestanyaCreada);
        }

        // With one track the tab is hidden, so the parent starts loadSong itself: a coroutine
        // cannot be started on an inactive GameObject. With no track, pestanyas[0] throws. With
        // two or more, the first tab goes through loadThisSong, which also highlights it.
        if (pestanyas.Count < 2) {
            pestanyas[0].gameObject.SetActive(false);
            StartCoroutine(loadSong(pestanyas[0].urlVideo, pestanyas[0].urlImage));
        } else {
            pestanyas[0].loadThisSong();
        }

        iTween.ScaleTo(pestanyaEfecto, iTween.Hash("x", 1f, "y", 1f, "time", tiempoMov));

        yield return 0;
    }

    public void desselec()
    {
        foreach (PestanyaVideoPentagramaScript p in pestanyas)
        {
            p.desselect();
        }
    }

    public IEnumerator loadSong(string url, string urlImage)
    {
        // Waits one frame, resets the controls and hides the audio tool until the image is fitted.
        yield return 0;
        revButton();
        this.audioTool.SetActive(false);

        // Every "ogv" in the path is replaced with "mp4", so an .ogv entry opens the .mp4 file
        // with the same name.
        videoPlayer.Path = url.Replace("ogv", "mp4");
        videoPlayer.Volume = 0;
        videoPlayer.Play();
        // Plays muted for 0.15 seconds before loadImage reads VideoSize. Volume is set back to 100
        // before stopping, so the next real play is audible.
        yield return new WaitForSeconds(0.15f);
        videoPlayer.Pause();
        videoPlayer.Volume = 100;
        videoPlayer.Stop();
        loadImage(urlImage);
        this.audioTool.SetActive(true);
    }
    
    /// <summary>
    /// Pausing keeps the video image on screen. Starting goes through playAsync, which hides the
    /// placeholder.
    /// </summary>
    public void tooglePlay()
    {
        if (videoPlayer.IsPlaying)
        {
            videoPlayer.Pause();
            batonPlay.sprite = btnPlay;
        }else
        {
            StartCoroutine(playAsync());
        }
    }

    IEnumerator playAsync()
    {
        Debug.Log("Play");
        batonPlay.sprite = btnPause;
        videoPlayer.Play();

        // When Time is below 1 the swap waits 0.05 seconds. Otherwise the placeholder is hidden in
        // the same frame.
        if (videoPlayer.Time < 1)
        {
            yield return new WaitForSeconds(0.05f);
        }
        this.placeholder.gameObject.SetActive(false);
        this.imgVideo.gameObject.SetActive(true);
    }
	

    /// <summary>
    /// Returns to the idle view: placeholder on, video image off, play sprite, time 0, paused.
    /// </summary>
    public void revButton(){
		this.imgVideo.gameObject.SetActive (false);
		this.placeholder.gameObject.SetActive (true);
        batonPlay.sprite = btnPlay;
        videoPlayer.Time = 0;
        videoPlayer.Pause();
		
    }

    public void closeActivityLineat()
    {
        if (this.movie != null && this.movie.isPlaying)
        {
            this.audio.Stop();
            this.movie.Stop();
        }

        StartCoroutine(closeActivity());
    }

    IEnumerator closeActivity()
    {
        iTween.ScaleTo(pestanyaEfecto, iTween.Hash("x", 0f, "y", 0f, "time", tiempoMov));
        // 0.5 + 0.2 = 0.7 seconds, so the 0.5 second shrink ends before Destroy runs.
        yield return new WaitForSeconds(tiempoMov + 0.2f);
        Destroy(gameObject);
    }

    /// <summary>
    /// Skips everything if the file is missing. Otherwise it fits the placeholder and video image
    /// using videoPlayer.VideoSize.
    /// </summary>
    public void loadImage(string filePath)
    {
        Texture2D tex = null;
        if (System.IO.File.Exists(filePath))
        {
            byte[] fileData = System.IO.File.ReadAllBytes(filePath);
            tex = new Texture2D(2, 2);
            tex.LoadImage(fileData);
            this.placeholder.texture = tex;
			// The target area the video is fitted into.
			Vector2 mascaraSize = new Vector2(1970, 1056);
			Vector2 scaleFinal;


            // The smaller ratio wins, so both sides fit. For a 1280x720 video, 1970/1280 = 1.54
            // and 1056/720 = 1.47, so 1.47 from the height is used.
            if (mascaraSize.x / videoPlayer.VideoSize.x < mascaraSize.y / videoPlayer.VideoSize.y) //Ancho la escala es mas chica
            {
                scaleFinal = new Vector2(mascaraSize.x / videoPlayer.VideoSize.x, mascaraSize.x / videoPlayer.VideoSize.x);
                Debug.Log("scaleFinal 1: " + scaleFinal.x + "," + scaleFinal.x);
            }
            else
            {

                scaleFinal = new Vector2(mascaraSize.y / videoPlayer.VideoSize.y, mascaraSize.y / videoPlayer.VideoSize.y);
                Debug.Log("scaleFinal 2: " + scaleFinal.y + "," + scaleFinal.y);
            }

            RectTransform rt = placeholder.GetComponent<RectTransform>();
            // In that example the placeholder becomes about 1877x1056 at scale 1.
            rt.sizeDelta = new Vector2((videoPlayer.VideoSize.x * scaleFinal.x), (videoPlayer.VideoSize.y * scaleFinal.y));
            rt.localScale = new Vector3(1, 1, 1);

            RectTransform rt1 = imgVideo.GetComponent<RectTransform>();
            rt1.sizeDelta = new Vector2(videoPlayer.VideoSize.x, videoPlayer.VideoSize.y);
            // The video image keeps its native size, and the shared factor scales it to the same
            // displayed size as the placeholder.
            rt1.localScale = new Vector3(scaleFinal.x, scaleFinal.x, 1);

        }
    }
}
