/*
 * Extends Element for a draggable piece: the ids of the containers it matches, fail and success
 * image names that stay empty when unset, an order and a list of orders.
 */
using UnityEngine;
using System.Collections.Generic;

public class ElementDraggable : Element {
	int order;

	List<string> listContainersIds = new List<string>();
	string failImageName = string.Empty;
	string successImageName = string.Empty;
	List<int> listOrder = new List<int>();


	/// <summary>
	/// There is no setter, so the list can only be changed through its contents.
	/// </summary>
	public List<string> ListContainersIds {
		get {
			return listContainersIds;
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
}
