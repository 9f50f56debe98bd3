/*
 * Extends Element for a container, adding an id, a result, an order and a substitution image name
 * that defaults to empty.
 */
using UnityEngine;

public class ElementContainer : Element {
	string id;
	int result;
	int order;
	string imageSustitucionName =string.Empty;

	public string Id {
		get {
			return id;
		}
		set {
			id = value;
		}
	}

	public string ImageSustitucionName {
		get {
			return imageSustitucionName;
		}
		set {
			imageSustitucionName = value;
		}
	}

	public int Result {
		get {
			return result;
		}
		set {
			result = value;
		}
	}

	public int Order {
		get {
			return order;
		}
		set {
			order = value;
		}
	}


}
