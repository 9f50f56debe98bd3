using UnityEngine;

/// <summary>
/// A workbook pack to download: Cuaderno is also the folder it is extracted to under
/// persistentDataPath.
/// </summary>
public class ItemDescargableScript {
	string cuaderno;
	int estado;
	float progreso;
	string url;

	public string Cuaderno {
		get {
			return cuaderno;
		}
		set {
			cuaderno = value;
		}
	}

	public int Estado {
		get {
			return estado;
		}
		set {
			estado = value;
		}
	}

	public float Progreso {
		get {
			return progreso;
		}
		set {
			progreso = value;
		}
	}

	public string Url {
		get {
			return url;
		}
		set {
			url = value;
		}
	}
}
