/*
 * Extends Element with the ids of its touchables, fail and success image names, an order and a
 * list of orders, a value tag and a language-keyed solution table.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ElementObjective : Element {
	int valueTag;
	List<string> listTouchablesIds = new List<string>();
	string failImageName = string.Empty;
	string successImageName = string.Empty;
	int order;
	Dictionary<object,object>dictSolution = new Dictionary<object, object> ();

	List<int> listOrder = new List<int>();



	/// <summary>
	/// There is no setter, so only the list's contents can change.
	/// </summary>
	public List<string> ListTouchablesIds {
		get {
			return listTouchablesIds;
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

	public Dictionary<object, object> DictSolution {
		get {
			return dictSolution;
		}
		set {
			dictSolution = value;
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


	public List<int> ListOrder {
		get {
			return listOrder;
		}
		set {
			listOrder = value;
		}
	}
	
	/// <summary>
	/// Works like ElementButton.getLocalizedSolution: both the active language and the result are
	/// uppercased, so "es" with {"ES": "sol"} gives "SOL", and an absent key gives an empty string.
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

}
