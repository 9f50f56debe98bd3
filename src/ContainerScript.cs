using UnityEngine;

/// <summary>
/// Drop target on a page; sprSusticionImage (optional) shows the container's replacement image.
/// </summary>
public class ContainerScript : MonoBehaviour {
	ElementContainer container;
	public tk2dSprite sprSusticionImage;

	public ElementContainer Container {
		get {
			return container;
		}
		set {
			container = value;
		}
	}

	public void showSustitucionImage(){
		sprSusticionImage.SetSprite(UtilitiesViewers.stringWithoutExtension(Container.ImageSustitucionName));
		sprSusticionImage.gameObject.SetActive(true);
	}
}
