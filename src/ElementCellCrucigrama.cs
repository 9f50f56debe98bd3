/*
 * Cell type with no data beyond what ElementCelda holds.
 */
using UnityEngine;

public class ElementCellCrucigrama : ElementCelda {

	void Start () {
	
	}

	void Update () {
	
	}
}
