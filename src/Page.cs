using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Objects of the page being shown: its containers and its draggable pieces.
/// </summary>
public class Page {
	public List<GameObject> ListContainersPrefabs = new List<GameObject>();
	public List<GameObject> ListDraggablesPrefabs = new List<GameObject>();
}
