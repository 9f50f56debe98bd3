/*
 * Holds the data shared by the card element types: image names, initial and final positions, label
 * layout, and language-keyed label and sound tables. Each lookup returns an empty string when its
 * key is absent, and callers such as DraggableScript check for that with Length.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Element {	
	
	protected string imageName;
	protected string imageSustitucion;
	protected float posInitialX;
	protected float posInitialY;
	protected int posInitialZ;

	
	float posFinalX;
	float posFinalY;
	int posFinalZ;


	string labelAlign=string.Empty;
	string labelPosition = string.Empty;
	
	/// <summary>
	/// Tables keyed by uppercase language code; getLabelForLanguage uppercases its argument to
	/// match.
	/// </summary>
	Dictionary<object,object>dictLabel = new Dictionary<object, object> ();
	Dictionary<object,object>dictSound = new Dictionary<object, object> ();
	Dictionary<object,object>autoSound = new Dictionary<object, object> ();
	Dictionary<object,object>successSound = new Dictionary<object, object> ();

	public string ImageName {
		get {
			return imageName;
		}
		set {
			imageName = value;
		}
	}
	public string ImageSustitucionName {
		get {
			return imageSustitucion;
		}
		set {
			imageSustitucion = value;
		}
	}
	public float PosInitialX {
		get {
			return posInitialX;
		}
		set {
			posInitialX = value;
		}
	}
	public float PosInitialY {
		get {
			return posInitialY;
		}
		set {
			posInitialY = value;
		}
	}
	public int PosInitialZ {
		get {
			return posInitialZ;
		}
		set {
			posInitialZ = value;
		}
	}
	public float PosFinalX {
		get {
			return posFinalX;
		}
		set {
			posFinalX = value;
		}
	}
	public float PosFinalY {
		get {
			return posFinalY;
		}
		set {
			posFinalY = value;
		}
	}
	public int PosFinalZ {
		get {
			return posFinalZ;
		}
		set {
			posFinalZ = value;
		}
	}

	public Dictionary<object, object> Label {
		get {
			return dictLabel;
		}
		set {
			dictLabel = value;
		}
	}

	/// <summary>
	/// Example: "es" looks up the key "ES". A value that is not a string makes the cast throw.
	/// </summary>
	public string getLabelForLanguage(string language){

		if (dictLabel.ContainsKey (language.ToUpper())) {
			return (string)dictLabel[language.ToUpper()]; 
		}else{
			return string.Empty;
		}
	}

	public string LabelAlign {
		get {
			return labelAlign;
		}
		set {
			labelAlign = value;
		}
	}

	public string LabelPosition {
		get {
			return labelPosition;
		}
		set {
			labelPosition = value;
		}
	}

	public Dictionary<object, object> DictSound {
		get{
			return dictSound;
		}
		set{
			dictSound = value;
		}
	}

	public Dictionary<object, object> SuccessSound {
		get{
			return successSound;
		}
		set{
			successSound = value;
		}
	}

	public Dictionary<object, object> AutoSound {
		get{
			return autoSound;
		}
		set{
			autoSound = value;
		}
	}

	/// <summary>
	/// The key is set to "ES" before the lookup, so every language passed gets the ES entry. A null
	/// table returns an empty string.
	/// </summary>
	public string getSoundForLanguage(string language){
		language = "ES";

		if(dictSound!=null && dictSound.ContainsKey(language.ToUpper())){
			return (string)dictSound[language.ToUpper()]; 
		}else{
			return string.Empty;
		}
	}

	/// <summary>
	/// Reads the "ES" entry from a given table, such as SuccessSound or AutoSound. Unlike
	/// getSoundForLanguage, it has no check for a null table.
	/// </summary>
	public string getSoundForAudioType(Dictionary<object,object> dict){
		string language = "ES";
		
		if(dict.ContainsKey(language.ToUpper())){
			return (string)dict[language.ToUpper()]; 
		}else{
			return string.Empty;
		}
	}

	/// <summary>
	/// Reads autoSound with the same fixed "ES" key.
	/// </summary>
	public string getAutoSoundForLanguage(string language){
		language = "ES";
		
		if(autoSound.ContainsKey(language.ToUpper())){
			return (string)autoSound[language.ToUpper()]; 
		}else{
			return string.Empty;
		}
	}
}
