/*
 * One cell of a matrix built from a dictionary, holding its position, cell index, type and a
 * tapped flag.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class ElementMatrixCell
{
	float posX;
	float posY;
	bool tapped;
	int numCell;
	string type;

	/// <summary>
	/// Reads posX, posY, matrixElementType and index, and a missing key throws. Commas become dots
	/// before invariant parsing, so "1,5" and "1.5" both give 1.5. Tapped starts false.
	/// </summary>
	public ElementMatrixCell(Dictionary<object, object> dictionary)
	{
		posX = float.Parse(dictionary["posX"].ToString().Replace(",", "."), CultureInfo.InvariantCulture);
		posY = float.Parse(dictionary["posY"].ToString().Replace(",", "."), CultureInfo.InvariantCulture);
		type = dictionary["matrixElementType"].ToString();
		numCell = int.Parse(dictionary["index"].ToString());
	}

	public int NumCell {
		get {
			return numCell;
		}
		set {
			numCell = value;
		}
	}

	public float PosX {
		get {
			return posX;
		}
		set {
			posX = value;
		}
	}

	public float PosY {
		get {
			return posY;
		}
		set {
			posY = value;
		}
	}

	public bool Tapped {
		get {
			return tapped;
		}
		set {
			tapped = value;
		}
	}

	public string Type {
		get {
			return type;
		}
		set {
			type = value;
		}
	}
}
