using System.IO;

/// <summary>
/// Helpers shared by the card viewers.
/// </summary>
public static class UtilitiesViewers {
	/// <summary>
	/// "nota.png" gives "nota"; a name without extension is returned as it is.
	/// </summary>
	public static string stringWithoutExtension(string name){
		return Path.ChangeExtension(name, null);
	}
}
