/*
 * Holds an activity card's settings as plain properties with no checks: each setter stores what it
 * is given, and the two strings start empty rather than null. The drag and drop activity reads
 * ErrorEnabled to decide whether a wrong drop onto a container stays where it landed.
 */
using UnityEngine;

/// <summary>
/// Activity card: its type ("Puzzle", "Arrastre", ...), the folder with its files and the
/// drag and drop rules.
/// </summary>
public class Card {
	string type = string.Empty;
	string folderLocation = string.Empty;
	/// <summary>
	/// All four flags start false until a setter is called.
	/// </summary>
	bool errorEnabled;
	bool disapearDraggableElement;
	bool draggablesConsumibles;
	bool containerConsumibles;

	public string Type {
		get {
			return type;
		}
		set {
			type = value;
		}
	}

	public string FolderLocation {
		get {
			return folderLocation;
		}
		set {
			folderLocation = value;
		}
	}

	public bool ErrorEnabled {
		get {
			return errorEnabled;
		}
		set {
			errorEnabled = value;
		}
	}

	public bool DisapearDraggableElement {
		get {
			return disapearDraggableElement;
		}
		set {
			disapearDraggableElement = value;
		}
	}

	public bool DraggablesConsumibles {
		get {
			return draggablesConsumibles;
		}
		set {
			draggablesConsumibles = value;
		}
	}

	public bool ContainerConsumibles {
		get {
			return containerConsumibles;
		}
		set {
			containerConsumibles = value;
		}
	}
}
