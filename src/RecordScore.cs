using UnityEngine;

/// <summary>
/// Stars obtained by a user in one sheet of a workbook, for one level.
/// </summary>
public class RecordScore {
	int userID;
	string workbook;
	string sheet;
	int stars;
	int level;

	public int UserID {
		get {
			return userID;
		}
		set {
			userID = value;
		}
	}

	public string Workbook {
		get {
			return workbook;
		}
		set {
			workbook = value;
		}
	}

	public string Sheet {
		get {
			return sheet;
		}
		set {
			sheet = value;
		}
	}

	public int Stars {
		get {
			return stars;
		}
		set {
			stars = value;
		}
	}

	public int Level {
		get {
			return level;
		}
		set {
			level = value;
		}
	}
}
