using UnityEngine;

/// <summary>
/// Códigos de las apps en GoogleStore y AppleStore para poder acceder a contenido exclusivo.
/// </summary>
public class IdentificadoresAppScript : MonoBehaviour {
	/// <summary>
	/// Any language code containing "VAL" selects the Valencian list, and every other code gets the
	/// Castilian one. A new array is built on each call, so callers may change it freely.
	/// </summary>
	public static string[] getIsbns(){
		if(GameState.Instance.ActiveUserLanguaje.Contains("VAL")){ //LIBROS EN VALENCIANO
			string[] Valores = {"9788417588090",
				"9788417588106",
				"9788417588113",
				"9788417588120",
				"9788417588137",
				"9788417588144"};
			return Valores;
		}else{ //LIBROS EN CASTELLANO
			string[] Valores = {"9788417588151",
				"9788417588168",
				"9788417588175",
				"9788417588182",
				"9788417588199",
				"9788417588205"};
			return Valores;
		}
	}
}
