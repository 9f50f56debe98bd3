/*
 * Unity component that only stores two strings, exposed as ContainerIdReverso and
 * ImageNameReverso; its Start does nothing.
 */
using UnityEngine;

public class ElementMemory : MonoBehaviour {

	string containerIdReverso;
	string imageNameReverso;


	public string ContainerIdReverso {
		get {
			return containerIdReverso;
		}
		set {
			containerIdReverso = value;
		}
	}

	public string ImageNameReverso {
		get {
			return imageNameReverso;
		}
		set {
			imageNameReverso = value;
		}
	}

	// Use this for initialization
	void Start () {
	
	}
}
