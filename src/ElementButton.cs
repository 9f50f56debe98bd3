/*
 * Extends Element with the data of a button: an id, a result value and position, a color, a value
 * tag, fail, success and substitution image names, an action with its value, and a language-keyed
 * solution table.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ElementButton : Element {
	int result;
	string resultPosition;
	string id;
	Color color;
	int valueTag;
	/// <summary>
	/// The image and action strings default to empty rather than null.
	/// </summary>
	string failImageName=string.Empty;
	string successImageName=string.Empty;
	string imageSustitucionName=string.Empty;
	string action=string.Empty;
	string actionValue=string.Empty;


	Dictionary<object,object>dictSolution = new Dictionary<object, object> ();
	

	public string Id {
		get {
			return id;
		}
		set {
			id = value;
		}
	}

	public Dictionary<object, object> DictSolution {
		get {
			return dictSolution;
		}
		set {
			dictSolution = value;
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

	public string ResultPosition {
		get {
			return resultPosition;
		}
		set {
			resultPosition = value;
		}
	}

	/// <summary>
	/// Looks up the active user's language, uppercased, and returns the value's text in uppercase:
	/// language "es" with {"ES": "casa"} returns "CASA". It returns an empty string when the key is
	/// absent.
	/// </summary>
	public string getLocalizedSolution(){	
		if (dictSolution.ContainsKey (GameState.Instance.ActiveUserLanguaje.ToUpper())) {
			return dictSolution[GameState.Instance.ActiveUserLanguaje.ToUpper()].ToString().ToUpper(); 
		}else{
			return string.Empty;
		}
	}

	public int ValueTag {
		get {
			return valueTag;
		}
		set {
			valueTag = value;
		}
	}

	public string FailImageName {
		get {
			return failImageName;
		}
		set {
			failImageName = value;
		}
	}

	public string SuccessImageName {
		get {
			return successImageName;
		}
		set {
			successImageName = value;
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

	public string Action {
		get {
			return action;
		}
		set {
			action = value;
		}
	}

	public string ActionValue {
		get {
			return actionValue;
		}
		set {
			actionValue = value;
		}
	}



	public Color Color {
		get {
			return color;
		}
		set {
			color = value;
		}
	}
}
