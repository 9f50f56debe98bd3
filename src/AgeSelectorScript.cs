/*
 * Drives the book-selection screen. On start it reads the stored language and user from DBManager
 * and localizes the labels. When a user is saved and the device is online, it signs that user in
 * again. Sign-in is a chain of form posts inside one coroutine: getUser returns an encrypted
 * customer id, getBooksBought lists purchases, and setDevice registers this device for each known
 * book that still has activation room. Signing out posts delDevice for every stored product before
 * clearing them, and Update keeps GameState.Instance.HasInternet and the demo buttons current
 * every frame.
 */
using UnityEngine;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Shape of the getUser reply. The reply arrives as a one-element JSON array, so iniciarSesion
/// strips the brackets before JsonUtility fills id_customer.
/// </summary>
[Serializable]
public class userIdClass{
	public string id_customer;
}


/// <summary>
/// Wrapper JsonUtility needs for the getBooksBought reply, which is a bare JSON array;
/// iniciarSesion wraps it in an items field before parsing.
/// </summary>
[Serializable]
public class ProductsData {
    public ProductItem[] items;
}
[Serializable]
public class ProductItem{
	public string id_order_detail;
	public string id_product;
	public string isbn;
	public string book;
	public string expiration;
	public string quantity;
	/// <summary>
	/// Identifiers of devices already registered for this order line. Fewer than four entries, or
	/// one equal to this device, lets iniciarSesion activate the book.
	/// </summary>
	public string[] devices;
}

public class AgeSelectorScript : MonoBehaviour {

    public List<Texture> selectedImages;

    private DBManager dBManager;
	public Text eligeVer;
    public Text userTxt;
	public Text idiomTxt2;
	public Text btnCancelar;
	public Text tituloLogin;
	public Text textoIniciarSesion;
	public Text textPanelState;
    public Text txtSalir;
     public Text txtversion;

    public GameObject spinner;
    public GameObject userPanel;
	public GameObject downloadPanel;
	public GameObject userPanelState;
	public GameObject spinnerPanelState;
    public GameObject btnElegirVersion;

    public InputField mail;
	public InputField password;
	/// <summary>
	/// Prepended to the input before every MD5 digest here, both for the password hash and for each
	/// request token, so all of them depend on it.
	/// </summary>
	private string salt = "SALT_PLACEHOLDER";
	
	/// <summary>
	/// Indexed by book number minus one, in step with IdentificadoresAppScript.getIsbns(). Update
	/// reads entries 0 to 5, so the list needs at least six.
	/// </summary>
	public List<GameObject> btnsDemo;

    public Texture imgVal;
    public Texture imgES;
    public RawImage marca;
    public RawImage preluidoImg;
    /// <summary>
    /// Counts calls to delete; the call that takes it above five wipes the data folder.
    /// </summary>
    private int deleteNum;

	/// <summary>
	/// DBManager must be created first, because every later step reads the stored language and user
	/// from it. A stored language of undefined loads the version picker additively instead of
	/// filling in the labels.
	/// </summary>
	void Start () {

        dBManager = new DBManager();

        // A stored language may end in _DEMO. The suffix is dropped so that the ES check and the
        // downloaded-book keys use the bare language.
        GameState.Instance.ActiveUserLanguaje = dBManager.getLanguaje().Replace("_DEMO","");
        Debug.Log("verison languaje: "+GameState.Instance.ActiveUserLanguaje);

        spinner.SetActive(false);
        // Resets these shared GameState selections each time this screen starts.
        GameState.Instance.ActiveUserUnit = -1;
        GameState.Instance.CurrentBPM = -1;
        GameState.Instance.FromPopUp = false;
        if (dBManager.getLanguaje().Equals("undefined"))
        {
            SceneManager.LoadScene("VersionesScene", LoadSceneMode.Additive);
        }
        else
        {
            eligeVer.text = Utilities.getLocalizedMessage("Titulo_Escoje_Idioma");
            userTxt.text = Utilities.getLocalizedMessage("usuario");
            tituloLogin.text = textoIniciarSesion.text = Utilities.getLocalizedMessage("conectar");
            txtSalir.text = Utilities.getLocalizedMessage("salir");
            idiomTxt2.text = Utilities.getLocalizedMessage("idioma");
            btnCancelar.text = Utilities.getLocalizedMessage("cancelar");
            // Any language code containing ES gets the imgES splash; every other code gets imgVal.
            if (GameState.Instance.ActiveUserLanguaje.Contains("ES"))
            {
                preluidoImg.texture = imgES;
            }
            else
            {
                preluidoImg.texture = imgVal;
            }
            preluidoImg.SetNativeSize();
           
            if (dBManager.getCurrentUser() != null)
            {
                userTxt.text = dBManager.getCurrentUser().name;
                // The stored pass is already the salted hash, so passing true stops iniciarSesion
                // from hashing it a second time.
                if (GameState.Instance.HasInternet)
                {
                    StartCoroutine(iniciarSesion(dBManager.getCurrentUser().email, dBManager.getCurrentUser().pass, true));
                }
            }
            else
            {
                userTxt.text = Utilities.getLocalizedMessage("conectar");
            }
        }
	}
	
	/// <summary>
	/// Works as a toggle. With a user stored, it signs out locally at once and releases devices in
	/// a coroutine. With none, it hides the download panel and shows the login panel.
	/// </summary>
	public void goUser(){
		if(dBManager.getCurrentUser() != null){
			dBManager.quitUser();
			userTxt.text = Utilities.getLocalizedMessage("conectar");
            StartCoroutine(closeSession());
		}else{
			downloadPanel.SetActive(false);
			userPanel.SetActive( true );	
		}
		
	}

    /// <summary>
    /// When offline it stops before touching anything, so stored products are kept. When online it
    /// posts delDevice for each stored product and waits for each reply in turn. The replies are
    /// not read, and deleteAllProducts runs once the loop ends.
    /// </summary>
    private IEnumerator closeSession(){
     
        if (!GameState.Instance.HasInternet)
        {
            yield break;
        }

        textPanelState.text = string.Empty;
        spinnerPanelState.SetActive(true);

        foreach (var aux in dBManager.getProducts())
        {


            // The token is MD5(salt + order detail id + device id), written as 32 lower-case hex
            // characters with the dashes removed; for example, bytes 0A-1B become 0a1b.
            byte[] stringBytes = Encoding.ASCII.GetBytes(salt + aux.idDetail + SystemInfo.deviceUniqueIdentifier);
            byte[] hashedBytes = MD5.Create().ComputeHash(stringBytes);
            string hashedTokenAddDevide = BitConverter.ToString(hashedBytes).Replace("-", string.Empty).ToLower();

            WWWForm formAddDevice = new WWWForm();
            formAddDevice.AddField("id_order_detail",aux.idDetail);
            formAddDevice.AddField("function", "delDevice");
            formAddDevice.AddField("device", SystemInfo.deviceUniqueIdentifier);
            formAddDevice.AddField("token", hashedTokenAddDevide);

            WWW www = new WWW("https://seldelin.com/itbook/", formAddDevice);
            yield return www;


        }

        dBManager.deleteAllProducts();
        spinnerPanelState.SetActive(false);
        yield return 0;
    }
 
	
	public void closeUser(){
		userPanel.SetActive( false );
	}
	
	public void goInfo(){
		
	}
	public void goPutCalle(){
		Application.Quit();
	}
	
	public void goVersiones(){
        SceneManager.LoadScene("VersionesScene", LoadSceneMode.Additive);
    }
	
	/// <summary>
	/// number is the 1-based book number. It builds the download key as number_language (3 and ES
	/// give 3_ES) and checks the ISBN at index number-1. Only a book that is both downloaded and
	/// purchased opens the viewer at unit 0, page 0; otherwise the age is recorded and the download
	/// panel is shown.
	/// </summary>
	public void goNivel(int number){

        if (dBManager.isDownloadedCuaderno( number + "_" + GameState.Instance.ActiveUserLanguaje) && dBManager.isPurchased(IdentificadoresAppScript.getIsbns()[number-1]))
		{
			GameState.Instance.ActiveUserAge = number;
			GameState.Instance.ActiveUserUnit = 0;
            GameState.Instance.CurrentPageBookSelected = 0;
			spinner.SetActive(true);
			SceneManager.LoadScene("PrinvipalViewerScene");
		}
		else 
		{
			GameState.Instance.ActiveUserAge = number;
			downloadPanel.SetActive(true);
		}
	}

    private IEnumerator closeLecturaAviso (){
        yield return new WaitForSeconds (0.45f);
    }
    
    /// <summary>
    /// Waits 5.45 s and then starts closeLecturaAviso, which only waits another 0.45 s.
    /// </summary>
    private IEnumerator timerCloseLecturaAviso (){
        
        yield return new WaitForSeconds(5.45f);
        StartCoroutine(closeLecturaAviso());
    }

    /// <summary>
    /// Calls action exactly once, after the request finishes: with false if the request reported an
    /// error, otherwise with true.
    /// </summary>
    private IEnumerator checkInternetConnection(System.Action<bool> action){
        WWW www = new WWW("https://google.com");
        yield return www;
        if (www.error != null)
        {
            action(false);
        }
        else
        {
            action(true);
        }
    }


	public IEnumerator iniciarSesion(string userString, string passwordString, bool passHashed = false){
        yield return 0;
        bool todoOk = false;

        userPanelState.SetActive(true);
		textPanelState.text = string.Empty;
		spinnerPanelState.SetActive( true );
		iTween.RotateBy(spinnerPanelState, iTween.Hash("z", -180f, "time", 300f,  "easetype", "linear", "looptype", iTween.LoopType.loop));

		// The hash is computed even when passHashed is true, but the choice below then discards
		// it.
		byte[] stringBytes = Encoding.ASCII.GetBytes(salt+passwordString);
		byte[] hashedBytes = MD5.Create().ComputeHash(stringBytes);

		// The password hash is MD5(salt + plain password) as 32 lower-case hex characters.
		string hashedString = passHashed ? passwordString : BitConverter.ToString(hashedBytes).Replace("-", string.Empty).ToLower();
		
		// The request token is MD5(salt + user + password hash), so it changes whenever the user
		// or the password hash changes.
		stringBytes = Encoding.ASCII.GetBytes(salt+userString+hashedString);
		hashedBytes = MD5.Create().ComputeHash(stringBytes);
		
		string hashedToken = BitConverter.ToString(hashedBytes).Replace("-", string.Empty).ToLower();
		
		WWWForm form = new WWWForm();
		form.AddField("user", userString);
		form.AddField("passwd", hashedString);
		form.AddField("function", "getUser");
		form.AddField("token", hashedToken);
		
		
		WWW www = new WWW("https://seldelin.com/itbook/", form);
		
		yield return www;
		
		if (www.error != null)
		{
			Debug.Log(www.error);
            spinnerPanelState.SetActive(false);
            textPanelState.text = www.error;
		} else {
			
			// Replies come back encrypted. A decrypted reply shorter than 5 characters is taken to
			// mean that the user does not exist.
			string response = Encoding.ASCII.GetString(AES_Decrypt(www.bytes));
            if (response.Length < 5)
            {
                spinnerPanelState.SetActive(false);
                textPanelState.text = Utilities.getLocalizedMessage("noExisteUsuario");
            }
            else
            {
			// Brackets become spaces, so JsonUtility reads the single object inside the array.
			userIdClass user = JsonUtility.FromJson<userIdClass>(response.Replace('[',' ').Replace(']',' '));
			
			stringBytes = Encoding.ASCII.GetBytes(salt+user.id_customer);
			hashedBytes = MD5.Create().ComputeHash(stringBytes);
			
			string hashedTokenCustomer = BitConverter.ToString(hashedBytes).Replace("-", string.Empty).ToLower();
			
			WWWForm form2 = new WWWForm();
			form2.AddField("id_customer", user.id_customer);
			form2.AddField("function", "getBooksBought");
			form2.AddField("token", hashedTokenCustomer);
			
			www = new WWW("https://seldelin.com/itbook/", form2);
			yield return www;
			
			if (www.error != null)
			{
                spinnerPanelState.SetActive(false);
                textPanelState.text = www.error;
			}
			else
			{
			response = Encoding.ASCII.GetString(AES_Decrypt(www.bytes));
			
			// An empty array parses to zero items and shows the no-purchases message.
			ProductsData loadedData = JsonUtility.FromJson<ProductsData>("{\"items\":"+response+"}");
			
			if(loadedData.items.Length < 1 ){
                textPanelState.text = Utilities.getLocalizedMessage("noCOmprasUsuario");
			}else{
				//comprado algo

                bool maxDevices = false;
                string titulos = string.Empty;

				// For each purchase, deviceSaved records whether this device is already among its
				// registered devices.
				foreach(ProductItem aux in loadedData.items){
					bool deviceSaved = false;
					foreach(string auxId in aux.devices){
						if(auxId.Equals(SystemInfo.deviceUniqueIdentifier)){
							deviceSaved = true;
						}
					}
                
                    //casos de activar el libro
                    if (aux.devices.Length < 4 || deviceSaved){
                        // A purchase is saved and this device registered only if its ISBN is one
                        // the app knows. For example, with three devices listed, or four that
                        // include this one, the book activates. The setDevice token here is
                        // MD5(salt + order detail id).
                        foreach (string isbn in IdentificadoresAppScript.getIsbns()){

                            //si el isbn de compra es alguno de los map guardados
                            if (isbn.Equals(aux.isbn))
                            {
                                
                                dBManager.saveLibroComprado(aux.isbn, aux.expiration, aux.id_order_detail);
                                stringBytes = Encoding.ASCII.GetBytes(salt + aux.id_order_detail);
                                hashedBytes = MD5.Create().ComputeHash(stringBytes);
                                string hashedTokenAddDevide = BitConverter.ToString(hashedBytes).Replace("-", string.Empty).ToLower();

                                WWWForm formAddDevice = new WWWForm();
                                formAddDevice.AddField("id_order_detail", aux.id_order_detail);
                                formAddDevice.AddField("function", "setDevice");
                                formAddDevice.AddField("device", SystemInfo.deviceUniqueIdentifier);
                                formAddDevice.AddField("token", hashedTokenAddDevide);
                          
                                www = new WWW("https://seldelin.com/itbook/", formAddDevice);
                                yield return www;                            
                            }
                        }
                    }else{
                        //Comprado, pero no se puede activar. Skiping....
                        foreach (string isbn in IdentificadoresAppScript.getIsbns()){
                            // With four or more other devices, the known book is removed from
                            // local storage and its title is added to the list shown below.
                            if (isbn.Equals(aux.isbn))
                            {
                                titulos = titulos + "\n"+aux.book;
                                maxDevices = true;
                                dBManager.deleteProduct(isbn);
                            }
                        }
                    }
				}


                spinnerPanelState.SetActive(false);
                if ( maxDevices)
                {
                    // This message is not localized and uses a smaller font so the title list
                    // fits.
                    textPanelState.text = "Número máximo de activaciones superado: \n"+titulos;
                    textPanelState.fontSize = 45;
                }else{
                    textPanelState.text = Utilities.getLocalizedMessage("siComprasUser");
                }
				
			}
            // This is also set when no purchases were found, so an account without books is still
            // saved.
            todoOk = true;
			}
            }
			
		}

        // The status panel stays up for 4 s on every outcome, errors included.
        yield return new WaitForSeconds(4);
        userPanelState.SetActive(false);

        if (todoOk)
        {
            CurrentUser usr = new CurrentUser();
            // The display name is the part of the address before @; for example, abc@def gives
            // abc.
            usr.name = userString.Split('@')[0];
            usr.email = userString;
            usr.pass = hashedString;
            usr.version = GameState.Instance.ActiveUserLanguaje;
            dBManager.saveUser(usr);
            this.userTxt.text = usr.name;
            userPanel.SetActive(false);
       }

	}

    public void login()
    {
        StartCoroutine(iniciarSesion(mail.text,password.text));
        
    }
    public void salir()
    {
        Application.Quit();
    }

	// Update is called once per frame
	void Update () {
		// Refreshed every frame, so Start, closeSession and callers of iniciarSesion see current
		// reachability.
		if (Application.internetReachability == NetworkReachability.NotReachable) {	
			GameState.Instance.HasInternet = false;					
		}else{				
			GameState.Instance.HasInternet = true;	
		}
		
		// Shows the demo button for each of the first six ISBNs only while that book is not
		// purchased.
		for(int i=0; i<6; i++)
		{
            if (dBManager.isPurchased(IdentificadoresAppScript.getIsbns()[i]))
            {
                btnsDemo[i].SetActive(false);
            }
            else
            {
                btnsDemo[i].SetActive(true);
            }
		}
	}

    /// <summary>
    /// From the sixth call on, it deletes the whole persistent data folder and quits. If the folder
    /// is missing, it shows the folder's path for manual removal instead.
    /// </summary>
    public void delete()
    {
        deleteNum++;
        if (deleteNum > 5)
        {
            if (Directory.Exists(Application.persistentDataPath))
            {
                txtversion.text = "Borrado, cerrar y abrir";
                Directory.Delete(Application.persistentDataPath, true);

                Application.Quit();
            }
            else
            {
                txtversion.text = "Error, borrar a mano: " + Application.persistentDataPath;
            }
        }
    }
    

/// <summary>
/// Treats the text as ASCII ciphertext bytes and returns the decrypted bytes as ASCII text.
/// </summary>
public string DecryptFile (string textToDecript) 
    { 
        // decrypt
        byte[] bytesToBeDecrypted = Encoding.ASCII.GetBytes(textToDecript);
        return Encoding.ASCII.GetString(AES_Decrypt(bytesToBeDecrypted));
    }


    /// <summary>
    /// Decrypts with AES in CBC mode using the fixed key and IV below. The CryptoStream writes
    /// plaintext into ms, and closing it flushes the last block and strips padding. ms.ToArray must
    /// therefore come after the close. Input that does not decrypt cleanly throws when the stream
    /// closes.
    /// </summary>
    public byte[] AES_Decrypt(byte[] bytesToBeDecrypted)
	{
	    byte[] decryptedBytes = null;
	
		using (MemoryStream ms = new MemoryStream())
	    {
	        using (RijndaelManaged AES = new RijndaelManaged())
	        {
	            AES.KeySize = 256;
	            AES.BlockSize = 128;
	           	AES.Key = Encoding.ASCII.GetBytes("AES_KEY_16_BYTES");
				AES.IV = Encoding.ASCII.GetBytes("AES_IV_16_BYTES_"); 
				AES.Mode = CipherMode.CBC;
	            
	            using (var cs = new CryptoStream(ms, AES.CreateDecryptor(), CryptoStreamMode.Write))
	            {
	                cs.Write(bytesToBeDecrypted, 0, bytesToBeDecrypted.Length);
	                cs.Close();
	            }
	            decryptedBytes = ms.ToArray();
	        }
	    }
	
	    return decryptedBytes; 
	}
}
