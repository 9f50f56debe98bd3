/*
 * Extends Element for a grid cell, adding a row and a column, a container id, a substitution image
 * name, a result, and whether the cell holds a solution letter.
 */
using UnityEngine;

public class ElementCelda : Element {

	protected string containerId;
	protected string imageSustitucionName;
	protected int result;
	bool hasSolutionLetter;
	int row;
	int column;

	
	public bool HasSolutionLetter {
		get {
			return hasSolutionLetter;
		}
		set {
			hasSolutionLetter = value;
		}
	}
	
	// Row position of a Element. 
	public int Row {
		get {
			return row;
		}
		set {
			row = value;
		}
	}


	// Column position of a Element.
	public int Column {
		get {
			return column;
		}
		set {
			column = value;
		}
	}

	public string ContainterId {
		get {
			return containerId;
		}
		set {
			containerId = value;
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
}
