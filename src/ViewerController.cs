using UnityEngine;

/// <summary>
/// Base of the activity controllers: the card being played and its current page.
/// </summary>
public class ViewerController : MonoBehaviour {
	Card card;
	public Page currentPage = new Page();

	public Card Card {
		get {
			return card;
		}
		set {
			card = value;
		}
	}
}
