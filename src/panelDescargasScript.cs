/*
 * Drives the Unity panel that offers the active user's age notebook in its full and demo forms.
 * OnEnable sets labels from whether a user is stored, whether the ISBN for that age is purchased
 * and whether the demo is already downloaded. descargar and descargarDemo either load the viewer
 * scene, show the offline panel, open the shop page or hand an ItemDescargableScript to
 * DownloadsManager. Update polls reachability into GameState every frame, shows the progress of
 * that item and relabels the buttons once the database lists the notebook. itemDescarga and demo
 * carry the started download from the button handlers to Update and close.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class panelDescargasScript : MonoBehaviour
{
    public Text descrpLogin, loginBtn, descrpComprar, comprarBtn, descrpDemo,
        demoBtn, title, btnCancelar, percentTxt, panelNoIternetTxt;
    public Button demoBtnImg;
    public GameObject gameObjectLogin, gameObjectDemo, panelDescargando, descarga, panelNoIternet;
    public Sprite btnImgDescarga, btnImgNormal;
    public RawImage imgSiringa;
    /// <summary>
    /// Created afresh in each OnEnable; the button handlers and Update use it, so they depend on
    /// OnEnable having run first.
    /// </summary>
    DBManager dBManager;
    /// <summary>
    /// The download this panel started, or null if none has been started; Update and close look it
    /// up in DownloadsManager, and OnEnable does not clear it.
    /// </summary>
    ItemDescargableScript itemDescarga;
    /// <summary>
    /// Either "_DEMO" or empty; Update appends it to the notebook key to know which download it is
    /// waiting for.
    /// </summary>
    string demo;
    public AgeSelectorScript forImages;


    void OnEnable()
    {
        Debug.Log("OnEnable panelDescargasScript");
        // Cleared so that Update checks the full notebook key until a demo download is started.
        demo = string.Empty;
        panelDescargando.SetActive(false);
        // The language is matched by substring, so "ES" and "ES_DEMO" both pick the Spanish title,
        // for example "Preludio 3" for age 3.
        if (GameState.Instance.ActiveUserLanguaje.Contains("ES"))
        {
            title.text = "Preludio " + GameState.Instance.ActiveUserAge;
        }
        else
        {
            title.text = "Preludi " + GameState.Instance.ActiveUserAge;
        }
        btnCancelar.text = Utilities.getLocalizedMessage("cancelar");
        dBManager = new DBManager();
        // The age is 1-based: age 3 reads index 2, and an age of 0 would fall outside the array.
        imgSiringa.texture = forImages.selectedImages[GameState.Instance.ActiveUserAge - 1];
        if (dBManager.getCurrentUser() != null)
        {
            gameObjectLogin.SetActive(false);
            // The ISBN list is indexed the same way as the images, at age minus 1.
            bool comprado = dBManager.isPurchased(IdentificadoresAppScript.getIsbns()[GameState.Instance.ActiveUserAge - 1]);
            if (comprado)
            {
                descrpComprar.text = Utilities.getLocalizedMessage("descargar");
                comprarBtn.text = Utilities.getLocalizedMessage("descargar");
                // A purchased notebook needs no demo, so the demo block is hidden and the buy
                // button becomes a download button.
                gameObjectDemo.SetActive(false);
            }
            else
            {
                gameObjectDemo.SetActive(true);
                descrpComprar.text = "Hay que comprar";
                comprarBtn.text = Utilities.getLocalizedMessage("comprarBtn");
                // The demo key joins age, language and suffix; age 3 with "ES" gives "3_ES_DEMO".
                // A downloaded demo shows the view label with the normal sprite, otherwise the
                // download sprite.
                if (dBManager.isDownloadedCuaderno(GameState.Instance.ActiveUserAge + "_" + GameState.Instance.ActiveUserLanguaje + "_DEMO"))
                {
                    demoBtn.text = Utilities.getLocalizedMessage("ver_demo");
                    demoBtnImg.image.sprite = btnImgNormal;
                }
                else
                {
                    demoBtn.text = Utilities.getLocalizedMessage("descargar_demo");
                    demoBtnImg.image.sprite = btnImgDescarga;
                }
            }
        }
        else
        {
            // With no stored user the login block is shown, buying is offered, and the demo gets
            // the same downloaded check as above.
            loginBtn.text = Utilities.getLocalizedMessage("conectar");
            descrpLogin.text = Utilities.getLocalizedMessage("conectarDescr");
            gameObjectLogin.SetActive(true);
            descrpComprar.text = "Hay que comprar";
            comprarBtn.text = Utilities.getLocalizedMessage("comprarBtn");
            gameObjectDemo.SetActive(true);
            descrpDemo.text = Utilities.getLocalizedMessage("probar");

            if (dBManager.isDownloadedCuaderno(GameState.Instance.ActiveUserAge + "_" + GameState.Instance.ActiveUserLanguaje + "_DEMO"))
            {
                demoBtn.text = Utilities.getLocalizedMessage("ver_demo");
                demoBtnImg.image.sprite = btnImgNormal;
            }
            else
            {
                demoBtn.text = Utilities.getLocalizedMessage("descargar_demo");
                demoBtnImg.image.sprite = btnImgDescarga;
            }
        }
        // Both branches end with the offline and progress widgets hidden and the percentage blank.
        panelNoIternet.SetActive(false);
        panelNoIternetTxt.text = Utilities.getLocalizedMessage("no_internet");
        descarga.SetActive(false);
        percentTxt.text = string.Empty;
    }

    public void close()
    {
        // Removes the manager's entry that matches itemDescarga before hiding the panel;
        // itemDescarga itself stays set.
        if (itemDescarga != null)
        {
            DownloadsManager.Instance.RemoveItem(DownloadsManager.Instance
                    .isDownloadingPack(itemDescarga));
        }
        gameObject.SetActive(false);
    }
	
	public void descargarDemo()
	{
		if(dBManager.isDownloadedCuaderno(GameState.Instance.ActiveUserAge + "_" + GameState.Instance.ActiveUserLanguaje + "_DEMO"))
		{
			// The viewer reads the language with the suffix, so "ES" becomes "ES_DEMO"; GameState
			// keeps that suffixed value after this call.
			GameState.Instance.ActiveUserLanguaje = GameState.Instance.ActiveUserLanguaje + "_DEMO";
            GameState.Instance.ActiveUserUnit = 0;
            GameState.Instance.CurrentPageBookSelected = 0;
            SceneManager.LoadScene("PrinvipalViewerScene");
		}
		else
		{
            // HasInternet is the value Update wrote from reachability on the latest frame.
            if(!GameState.Instance.HasInternet)
            {
                panelNoIternet.SetActive(true);
            }
            else
            {
                panelNoIternet.SetActive(false);
                panelDescargando.SetActive(true);
                // Starts the item at state 0 and progress 0, with a URL built from the same key
                // plus ".zip"; demo is set so that Update waits for "3_ES_DEMO" and not "3_ES".
                itemDescarga = new ItemDescargableScript();
                itemDescarga.Cuaderno = GameState.Instance.ActiveUserAge + "_" + GameState.Instance.ActiveUserLanguaje + "_DEMO";
                itemDescarga.Estado = 0;
                itemDescarga.Progreso = 0;
                itemDescarga.Url = "https://cdn.example/preludi/" + GameState.Instance.ActiveUserAge + "_" + GameState.Instance.ActiveUserLanguaje + "_DEMO.zip";
                demo = "_DEMO";
                DownloadsManager.Instance.StartNewDownload(itemDescarga);
            }
		}
	}



    public void descargar()
    {
        // The viewer opens only when the full notebook is both downloaded and purchased; otherwise
        // this shows the offline panel, opens the shop with no stored user, or starts the
        // download.
        if (dBManager.isDownloadedCuaderno(GameState.Instance.ActiveUserAge + "_" + GameState.Instance.ActiveUserLanguaje) && dBManager.isPurchased(IdentificadoresAppScript.getIsbns()[GameState.Instance.ActiveUserAge - 1]))
        {
            GameState.Instance.ActiveUserUnit = 0;
            GameState.Instance.CurrentPageBookSelected = 0;
            SceneManager.LoadScene("PrinvipalViewerScene");
        }
        else
        {
            if (!GameState.Instance.HasInternet)
            {
                panelNoIternet.SetActive(true);
            }
            else
            {
                panelNoIternet.SetActive(false);
                if (dBManager.getCurrentUser() == null)
                {
                    Application.OpenURL("https://shop.example/app/");
                }
                else
                {
                    panelDescargando.SetActive(true);
                    itemDescarga = new ItemDescargableScript();
                    itemDescarga.Cuaderno = GameState.Instance.ActiveUserAge + "_" + GameState.Instance.ActiveUserLanguaje;
                    itemDescarga.Estado = 0;
                    itemDescarga.Progreso = 0f;
                    itemDescarga.Url = "https://cdn.example/preludi/" + GameState.Instance.ActiveUserAge + "_" + GameState.Instance.ActiveUserLanguaje + ".zip";
                    // Clearing demo makes Update wait for the full key, for example "3_ES".
                    demo = string.Empty;
                    DownloadsManager.Instance.StartNewDownload(itemDescarga);
                }
            }
        }
    }

	void Update()
    {
        // Runs every frame, so HasInternet follows the device's reachability for both download
        // handlers.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            GameState.Instance.HasInternet = false;
        }
        else
        {
            GameState.Instance.HasInternet = true;
        }

        Download dwn = null;
        if (itemDescarga != null)
        {
            // dwn stays null when nothing was started or the manager returns no match, and the
            // code then falls through to the database check.
            dwn = DownloadsManager.Instance.isDownloadingPack(itemDescarga);
        }
        if (dwn != null)
        {
            // A negative progress such as -1 fails the floor test. Losing reachability
            // mid-download shows the error panel without removing the download.
            if (dwn.pack.Cuaderno == itemDescarga.Cuaderno && Mathf.Floor(dwn.DownloadProgress) >= 0f)
            {
                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    descarga.SetActive(false);
                    panelNoIternet.SetActive(true);
                    panelNoIternetTxt.text = Utilities.getLocalizedMessage("err_descarga");
                    percentTxt.text = "Error";
                    panelDescargando.SetActive(false);
                }
                else
                {
                    panelNoIternet.SetActive(false);
                    descarga.SetActive(true);
                    // Progress is a fraction; 0.456 becomes 45.6, is floored to 45 and is shown as
                    // "45 %".
                    percentTxt.text = Mathf.Floor((dwn.DownloadProgress * 100.0f)) + " %";
                    percentTxt.gameObject.SetActive(true);
                    panelDescargando.SetActive(true);
                }
            }
            else if(dwn.DownloadProgress == -1f || dwn.downloadError)
            {
                descarga.SetActive(false);
                panelNoIternet.SetActive(true);
                panelNoIternetTxt.text = Utilities.getLocalizedMessage("err_descarga");
                percentTxt.text = "Error";
                panelDescargando.SetActive(false);
            }
            else
            {
                descarga.SetActive(false);
            }
        }
        else if (dBManager.isDownloadedCuaderno(GameState.Instance.ActiveUserAge + "_" + GameState.Instance.ActiveUserLanguaje + demo))
        {
            descarga.SetActive(false);
            panelDescargando.SetActive(false);
            percentTxt.gameObject.SetActive(false);

            // Only a full, purchased notebook relabels the buy button; every other match,
            // including a full notebook not purchased, relabels the demo button as viewable.
            if (demo.Equals(string.Empty) && dBManager.isPurchased(IdentificadoresAppScript.getIsbns()[GameState.Instance.ActiveUserAge-1]))
            {
                comprarBtn.text = Utilities.getLocalizedMessage("ir");
            }
            else
            {
                demoBtn.text = Utilities.getLocalizedMessage("ver_demo");
                demoBtnImg.image.sprite = btnImgNormal;
            }
        }
    }


}
