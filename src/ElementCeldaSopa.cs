using UnityEngine;

/// <summary>
/// Word search cell; its own row, column and solution flag hide those of ElementCelda.
/// </summary>
public class ElementCeldaSopa : ElementCelda {
	
	bool hasSolutionLetter;
	int row;
	int column;

	void Start () {
	
	}

	void Update () {
	
	}

	/// <summary>
	/// Members declared here hide the base ones, so a cell typed as ElementCelda reads other
	/// fields.
	/// </summary>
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
}
