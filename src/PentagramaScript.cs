/*
 * Sets the title to an uppercased localized text at start, and atras loads a fixed scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PentagramaScript : MonoBehaviour {

    public Text titulo;

	void Start () {
	
	    titulo.text = Utilities.getLocalizedMessage("pentagramaTxt").ToUpper();
	}

    public void atras() {
        SceneManager.LoadScene("PrinvipalViewerScene");
    }
}
