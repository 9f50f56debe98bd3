using UnityEngine;

/// <summary>
/// Base of the card pieces: Prefab is the piece's object and MainController the activity's.
/// </summary>
public class ElementScript : MonoBehaviour {
	GameObject prefab;
	GameObject mainController;

	public GameObject Prefab {
		get {
			return prefab;
		}
		set {
			prefab = value;
		}
	}

	public GameObject MainController {
		get {
			return mainController;
		}
		set {
			mainController = value;
		}
	}

	/// <summary>
	/// Writes the element's label for the active language on the piece's text mesh; the text mesh
	/// is shown only when the label is not empty.
	/// </summary>
	public void showLabel(Element element){
		tk2dTextMesh textMesh = Prefab.GetComponentInChildren<tk2dTextMesh>();
		if(textMesh == null){
			return;
		}
		string label = element.getLabelForLanguage(GameState.Instance.ActiveUserLanguaje);
		textMesh.text = label;
		textMesh.gameObject.SetActive(label.Length > 0);
	}
}
