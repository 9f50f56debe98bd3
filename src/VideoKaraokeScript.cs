/*
 * Builds and plays a karaoke activity. loadData reads a dictionary holding title, subtitle,
 * background, type and per-track paths, creates one tab per track from a prefab, and selects the
 * first tab. Selecting a tab runs loadSong, which points the UniversalMediaPlayer at the track,
 * lets it play muted for a moment, stops it, and then uses VideoSize to fit a still placeholder
 * image and the video image into a 1972x1000 area. tooglePlay and playAsync swap the placeholder
 * for the live video. closeActivityLineat scales the panel away and destroys it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UMP;
using UnityEngine;
using UnityEngine.UI;

public class VideoKaraokeScript : MonoBehaviour
{
    public Text tituloCancion;
    public Text subTitulo;
    public RawImage fondoImagen;
    public RawImage imgVideo;
    public RawImage placeholder;
    public RawImage pestanya;
    public Image batonPlay;
    public GameObject audioTool;
    public GameObject pestanyaEfecto;
	public GameObject pestanyaPrefab;
    public GameObject videoTam;
   
    public Sprite btnPause;
    public Sprite btnPlay;

    public Sprite ampliar;
    public Sprite reducir;
    public Button btnSize;

    private MovieTexture movie;
    public AudioSource audio;
    /// <summary>
    /// The duration shared by every iTween scale in this class. closeActivity also waits on it.
    /// </summary>
    private float tiempoMov = 0.5f;
    private int type;

    /// <summary>
    /// Created only in loadData, so desselec must not run before loadData has filled it.
    /// </summary>
    private List<PestanyaVideoKaraokeScript> pestanyas;

    public Sprite img1;
    public Sprite img2;
    public Image tipo;

    public UniversalMediaPlayer videoPlayer;

    /// <summary>
    /// The panel starts at scale zero, and loadData grows it to full size.
    /// </summary>
    void Start()
    {
        this.audioTool.SetActive(false);
        pestanyaEfecto.transform.localScale = new Vector3(0, 0, 0);
        pestanya.color = IndexesScript.getPenstanyaColor();
    }



    /// <summary>
    /// The 0.9 threshold tells the full size (1) from the half size (0.5). At full size it shrinks
    /// and shows the ampliar sprite; at any other scale it grows back and shows reducir.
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
    /// Files resolve under persistentDataPath/&lt;ActiveUserAge&gt;_&lt;ActiveUserLanguaje&gt;/.
    /// The background only changes if its file exists, and then takes the image's own pixel size.
    /// </summary>
    public IEnumerator loadData(IDictionary gameData)
    {
		this.imgVideo.gameObject.SetActive (false);
        pestanyas = new List<PestanyaVideoKaraokeScript>();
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
        // int.Parse throws on text that is not an integer, which stops the coroutine before any
        // tab is built.
        type = int.Parse((string)gameData["tipo"]);
        // Each key of pistas becomes a tab label. The matching background is looked up under the
        // same key in fondos.
        foreach (string pista in ((IDictionary)gameData["pistas"]).Keys)
        {
            string url = Application.persistentDataPath + "/" + GameState.Instance.ActiveUserAge + "_" + GameState.Instance.ActiveUserLanguaje+ "/" + ((IDictionary) gameData["pistas"])[pista];
			string urlImg = Application.persistentDataPath + "/" + GameState.Instance.ActiveUserAge + "_" + GameState.Instance.ActiveUserLanguaje + "/"  + ((IDictionary) gameData["fondos"]) [pista];
            // Every copy is parented next to the prefab with worldPositionStays false, so it keeps
            // the prefab's local layout. It is activated because the copies are shown with
            // SetActive(true).
            PestanyaVideoKaraokeScript pestanyaCreada = UnityEngine.Object.Instantiate(this.pestanyaPrefab.gameObject).GetComponent<PestanyaVideoKaraokeScript>();
			pestanyaCreada.transform.SetParent(this.pestanyaPrefab.transform.parent, false);
			pestanyaCreada.gameObject.SetActive(true);
			pestanyaCreada.tituloPestanya.text = pista;
            pestanyaCreada.urlVideo = url;
            pestanyaCreada.urlImage = urlImg;
            pestanyas.Add(pestanyaCreada);
        }
        // pistas needs at least one entry; with none, indexing the empty list throws.
        pestanyas[0].loadThisSong();
        iTween.ScaleTo(pestanyaEfecto, iTween.Hash("x", 1f, "y", 1f, "time", tiempoMov));
        
        yield return 0;
    }

    public void desselec()
    {
        foreach(PestanyaVideoKaraokeScript p in pestanyas)
        {
            p.desselect();
        }
    }

    /// <summary>
    /// The first yield puts off the work by one frame. The audio tool stays hidden until the image
    /// is fitted.
    /// </summary>
    public IEnumerator loadSong(string url, string urlImage){
        yield return 0;
        revButton();
        this.audioTool.SetActive(false);

        // Every "ogv" in the path becomes "mp4", so an .ogv entry is opened as the .mp4 file with
        // the same name.
        videoPlayer.Path = url.Replace("ogv", "mp4");
        videoPlayer.Volume = 0;
        videoPlayer.Play();
        // The muted 0.15 second play comes before loadImage, which reads videoPlayer.VideoSize.
        // Volume goes back to 100 before the player is stopped.
        yield return new WaitForSeconds(0.15f);
        videoPlayer.Pause();
        videoPlayer.Volume = 100;
        videoPlayer.Stop();

        loadImage(urlImage);
        this.audioTool.SetActive(true);
    }

    /// <summary>
    /// While playing it only pauses, and the placeholder stays hidden. Otherwise playAsync starts
    /// playback and shows the video image.
    /// </summary>
    public void tooglePlay()
    {
        if (videoPlayer.IsPlaying)
        {
            videoPlayer.Pause();
            batonPlay.sprite = btnPlay;
        }

        else
        {
            StartCoroutine(playAsync());
        }
    }

    IEnumerator playAsync()
    {
        Debug.Log("Play");
        batonPlay.sprite = btnPause;
        videoPlayer.Play();

        // Near the start of the clip (Time below 1) it waits 0.05 seconds before swapping in the
        // video image. Otherwise the swap happens in the same frame.
        if(videoPlayer.Time < 1)
        {
            yield return new WaitForSeconds(0.05f);
        }

        this.placeholder.gameObject.SetActive(false);
        this.imgVideo.gameObject.SetActive(true);
    }
	
    /// <summary>
    /// Puts the view back to its idle state: placeholder shown, play sprite shown, time 0, player
    /// paused.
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
        // The wait is 0.5 + 0.2 = 0.7 seconds, so the 0.5 second shrink finishes before the object
        // is destroyed.
        yield return new WaitForSeconds(tiempoMov + 0.2f);
        Destroy(gameObject);
    }

    /// <summary>
    /// Does nothing if the file is missing. The scale math divides by videoPlayer.VideoSize, which
    /// loadSong prepares by playing first.
    /// </summary>
    public void loadImage(string filePath)
    {
        Texture2D tex = null;
        Debug.Log("filePath: " + filePath);
        if (System.IO.File.Exists(filePath))
        {
            Debug.Log("Existe!");
            byte[] fileData = System.IO.File.ReadAllBytes(filePath);
            // LoadImage replaces the texture's size with the decoded image's own size, so
            // 1972x1000 is only the starting size.
            tex = new Texture2D(1972, 1000);
            tex.LoadImage(fileData);
            this.placeholder.texture = tex;
            Debug.Log("type: " + this.type);
			Vector2 mascaraSize = new Vector2(1972, 1000);
			Vector2 scaleFinal;

          

			// The smaller of the two ratios is picked, so both sides fit in the area. For a
			// 1280x720 video, 1972/1280 = 1.54 and 1000/720 = 1.39, so the height ratio 1.39 is
			// used.
			if(mascaraSize.x/videoPlayer.VideoSize.x < mascaraSize.y/videoPlayer.VideoSize.y ) //Ancho la escala es mas chica
			{
                scaleFinal = new Vector2(mascaraSize.x/videoPlayer.VideoSize.x, mascaraSize.x/videoPlayer.VideoSize.x);
                Debug.Log("scaleFinal 1: " + scaleFinal.x + "," + scaleFinal.x);
            } else {
				
                scaleFinal = new Vector2(mascaraSize.y/videoPlayer.VideoSize.y, mascaraSize.y/videoPlayer.VideoSize.y);
                Debug.Log("scaleFinal 2: " + scaleFinal.y + "," + scaleFinal.y);
            }

            RectTransform rt = placeholder.GetComponent<RectTransform>();
            // With the example scale of 1.39, the placeholder becomes about 1778x1000 at scale 1.
            rt.sizeDelta = new Vector2((videoPlayer.VideoSize.x * scaleFinal.x), (videoPlayer.VideoSize.y * scaleFinal.y));
            rt.localScale = new Vector3(1,1,1);

			RectTransform rt1 = imgVideo.GetComponent<RectTransform> ();
			rt1.sizeDelta = new Vector2(videoPlayer.VideoSize.x, videoPlayer.VideoSize.y);
			// The video image keeps its native size and is scaled by the same factor, so it covers
			// the same area as the placeholder.
			rt1.localScale = new Vector3 (scaleFinal.x,scaleFinal.x,1);

        }
    }
}
