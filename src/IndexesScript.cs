/*
 * Maps the book's pages to units and back, and picks colours and answer counts, all keyed on
 * GameState.Instance.ActiveUserAge. getUnitForPage does not return its result: it writes
 * GameState.Instance.ActiveUserUnit, which numRespuestas then reads, so the age must be set first
 * and the unit lookup run before asking for an answer count. getPageForUnit gives the first page
 * of each range that getUnitForPage tests, in the same numbering shifted down by two. Ages 1 and 2
 * share one table, 3 and 4 another, and 5 and 6 a third; the colour methods return one colour per
 * age and black for any other value.
 */
using UnityEngine;

/// <summary>
/// Indexes script.
/// </summary>
public class IndexesScript : MonoBehaviour
{
  
    /// <summary>
    /// Métodos que calcula de una página la unidad a la que pertenece.
    /// Todas las edades tienen que tener las mismas unidades. Condición necesaria.
    /// </summary>
    /// <param name="page">Page.</param>

    public void getUnitForPage(int page)
	{
		
		// Shifts the page down by two so the first unit starts at 0; every range below and every
		// value from getPageForUnit use this shifted numbering. A page below 2 becomes negative,
		// matches no range, and leaves ActiveUserUnit at whatever it held before, as does any age
		// outside 1 to 6.
		page = page - 2;
		// For ages 1 and 2, the first unit covers six shifted pages (0–5), each later unit covers
		// four, and shifted page 58 or above is unit 14. Example: page 20 shifts to 18, which
		// falls in 18–21, so the unit becomes 4. The ifs are independent rather than else-if, but
		// the ranges do not overlap, so at most one assignment runs.
		if (GameState.Instance.ActiveUserAge == 1) {
			//Página2-6
			if (page >= 0 && page <= 5) {
				GameState.Instance.ActiveUserUnit = 0;
			}
			// Página 7-9
			if (page >= 6 && page <= 9) {
				GameState.Instance.ActiveUserUnit = 1;
			}
			//Página 10-13
			if (page >= 10 && page <= 13) {
				GameState.Instance.ActiveUserUnit = 2;
			}
			//Página 14-16/17
			if (page >= 14 && page <= 17) {
				GameState.Instance.ActiveUserUnit = 3;
			}
			//Página 18-21
			if (page >= 18 && page <= 21) {
				GameState.Instance.ActiveUserUnit = 4;
			}
			//Página 22-25
			if (page >= 22 && page <= 25) {
				GameState.Instance.ActiveUserUnit = 5;
			}
			//Página 26-29
			if (page >= 26 && page <= 29) {
				GameState.Instance.ActiveUserUnit = 6;
			}
			//Página 30-33
			if (page >= 30 && page <= 33) {
				GameState.Instance.ActiveUserUnit = 7;
			}
			//Página 34-37
			if (page >= 34 && page <= 37) {
				GameState.Instance.ActiveUserUnit = 8;
			}
			//Página 38-41
			if (page >= 38 && page <= 41) {
				GameState.Instance.ActiveUserUnit = 9;
			}
			//Página 42-45
			if (page >= 42 && page <= 45) {
				GameState.Instance.ActiveUserUnit = 10;
			}
			//Página 46-49
			if (page >= 46 && page <= 49) {
				GameState.Instance.ActiveUserUnit = 11;
			}
			//Página 50-53
			if (page >= 50 && page <= 53) {
				GameState.Instance.ActiveUserUnit = 12;
			}
			//Página 54-57
			if (page >= 54 && page <= 57) {
				GameState.Instance.ActiveUserUnit = 13;
			}
			//Página 58-61
			if (page >= 58) {
				GameState.Instance.ActiveUserUnit = 14;
			}
						
		} 
		
		// Identical to the age 1 ranges, so both ages give the same unit for any page.
		if (GameState.Instance.ActiveUserAge == 2) {
			//Página2-6
			if (page >= 0 && page <= 5) {
				GameState.Instance.ActiveUserUnit = 0;
			}
			// Página 7-9
			if (page >= 6 && page <= 9) {
				GameState.Instance.ActiveUserUnit = 1;
			}
			//Página 10-13
			if (page >= 10 && page <= 13) {
				GameState.Instance.ActiveUserUnit = 2;
			}
			//Página 14-16/17
			if (page >= 14 && page <= 17) {
				GameState.Instance.ActiveUserUnit = 3;
			}
			//Página 18-21
			if (page >= 18 && page <= 21) {
				GameState.Instance.ActiveUserUnit = 4;
			}
			//Página 22-25
			if (page >= 22 && page <= 25) {
				GameState.Instance.ActiveUserUnit = 5;
			}
			//Página 26-29
			if (page >= 26 && page <= 29) {
				GameState.Instance.ActiveUserUnit = 6;
			}
			//Página 30-33
			if (page >= 30 && page <= 33) {
				GameState.Instance.ActiveUserUnit = 7;
			}
			//Página 34-37
			if (page >= 34 && page <= 37) {
				GameState.Instance.ActiveUserUnit = 8;
			}
			//Página 38-41
			if (page >= 38 && page <= 41) {
				GameState.Instance.ActiveUserUnit = 9;
			}
			//Página 42-45
			if (page >= 42 && page <= 45) {
				GameState.Instance.ActiveUserUnit = 10;
			}
			//Página 46-49
			if (page >= 46 && page <= 49) {
				GameState.Instance.ActiveUserUnit = 11;
			}
			//Página 50-53
			if (page >= 50 && page <= 53) {
				GameState.Instance.ActiveUserUnit = 12;
			}
			//Página 54-57
			if (page >= 54 && page <= 57) {
				GameState.Instance.ActiveUserUnit = 13;
			}
			//Página 58-61
			if (page >= 58) {
				GameState.Instance.ActiveUserUnit = 14;
			}
			
		}
		
		// For ages 3 and 4, units after the first six pages span either four or six pages (10–15,
		// 16–19, 20–25 and so on), with 70 or above as unit 14. Example: page 38 shifts to 36,
		// inside 34–39, giving unit 7; page 42 shifts to 40 and gives unit 8.
		if (GameState.Instance.ActiveUserAge == 3) {
			//Página 0/2-6
			if (page >= 0 && page <= 5) {
				GameState.Instance.ActiveUserUnit = 0;
			}
			//Página 7-9
			if (page >= 6 && page <= 9) {
				GameState.Instance.ActiveUserUnit = 1;
			}
			//Página 10-15
			if (page >= 10 && page <= 15) {
				GameState.Instance.ActiveUserUnit = 2;
			}
			//Página 16-19
			if (page >= 16 && page <= 19) {
				GameState.Instance.ActiveUserUnit = 3;
			}
			//Página 20-25
			if (page >= 20 && page <= 25) {
				GameState.Instance.ActiveUserUnit = 4;
			}
			//Página 26-29
			if (page >= 26 && page <= 29) {
				GameState.Instance.ActiveUserUnit = 5;
			}
			//Página 30-33
			if (page >= 30 && page <= 33) {
				GameState.Instance.ActiveUserUnit = 6;
			}
			//Página 34-39
			if (page >= 34 && page <= 39) {
				GameState.Instance.ActiveUserUnit = 7;
			}
			//Página 40-43
			if (page >= 40 && page <= 43) {
				GameState.Instance.ActiveUserUnit = 8;
			}
			//Página 44-49
			if (page >= 44 && page <= 49) {
				GameState.Instance.ActiveUserUnit = 9;
			}
			//Página 50-53
			if (page >= 50 && page <= 53) {
				GameState.Instance.ActiveUserUnit = 10;
			}
			//Página 54-59
			if (page >= 54 && page <= 59) {
				GameState.Instance.ActiveUserUnit = 11;
			}
			//Página 60-63
			if (page >= 60 && page <= 63) {
				GameState.Instance.ActiveUserUnit = 12;
			}
			//Página 64-69
			if (page >= 64 && page <= 69) {
				GameState.Instance.ActiveUserUnit = 13;
			}
			//Página 70-71
			if (page >= 70) {
				GameState.Instance.ActiveUserUnit = 14;
			}
			
		}
		
		// Same ranges as age 3, so both ages give the same unit for any page.
		if (GameState.Instance.ActiveUserAge == 4) {
			//Página 0/2-6
			if (page >= 0 && page <= 5) {
				GameState.Instance.ActiveUserUnit = 0;
			}
			//Página 7-9
			if (page >= 6 && page <= 9) {
				GameState.Instance.ActiveUserUnit = 1;
			}
            //Página 10-15
            if (page >= 10 && page <= 15) {
                GameState.Instance.ActiveUserUnit = 2;
            }
            //Página 16-19
            if (page >= 16 && page <= 19) {
                GameState.Instance.ActiveUserUnit = 3;
            }
            //Página 20-25
            if (page >= 20 && page <= 25) {
                GameState.Instance.ActiveUserUnit = 4;
            }
            //Página 26-29
            if (page >= 26 && page <= 29) {
                GameState.Instance.ActiveUserUnit = 5;
            }
            //Página 30-33
            if (page >= 30 && page <= 33) {
                GameState.Instance.ActiveUserUnit = 6;
            }
            //Página 34-39
            if (page >= 34 && page <= 39) {
                GameState.Instance.ActiveUserUnit = 7;
            }
            //Página 40-43
            if (page >= 40 && page <= 43) {
                GameState.Instance.ActiveUserUnit = 8;
            }
            //Página 44-49
            if (page >= 44 && page <= 49) {
                GameState.Instance.ActiveUserUnit = 9;
            }
            //Página 50-53
            if (page >= 50 && page <= 53) {
                GameState.Instance.ActiveUserUnit = 10;
            }
            //Página 54-59
            if (page >= 54 && page <= 59) {
                GameState.Instance.ActiveUserUnit = 11;
            }
            //Página 60-63
            if (page >= 60 && page <= 63) {
                GameState.Instance.ActiveUserUnit = 12;
            }
            //Página 64-69
            if (page >= 64 && page <= 69) {
                GameState.Instance.ActiveUserUnit = 13;
            }
            //Página 70-71
            if (page >= 70) {
                GameState.Instance.ActiveUserUnit = 14;
            }
			
		}
	
		// Ages 5 and 6 use even six-page units, so only units 0–10 exist, and the unit equals the
		// shifted page divided by six with integer division, capped at 10. Example: page 40 shifts
		// to 38, and 38 / 6 = 6, matching the 36–41 range.
		if (GameState.Instance.ActiveUserAge == 5) {
			if (page >= 0 && page <= 5) {
				GameState.Instance.ActiveUserUnit = 0;
			}
			if (page >= 6 && page <= 11) {
				GameState.Instance.ActiveUserUnit = 1;
			}
			if (page >= 12 && page <= 17) {
				GameState.Instance.ActiveUserUnit = 2;
			}
			if (page >= 18 && page <= 23) {
				GameState.Instance.ActiveUserUnit = 3;
			}
			if (page >= 24 && page <= 29) {
				GameState.Instance.ActiveUserUnit = 4;
			}
			if (page >= 30 && page <= 35) {
				GameState.Instance.ActiveUserUnit = 5;
			}
			if (page >= 36 && page <= 41) {
				GameState.Instance.ActiveUserUnit = 6;
			}
			if (page >= 42 && page <= 47) {
				GameState.Instance.ActiveUserUnit = 7;
			}
			if (page >= 48 && page <= 53) {
				GameState.Instance.ActiveUserUnit = 8;
			}
			if (page >= 54 && page <= 59) {
				GameState.Instance.ActiveUserUnit = 9;
			}
			if (page >= 60) {
				GameState.Instance.ActiveUserUnit = 10;
			}
		
		}

		// Same ranges as age 5.
		if (GameState.Instance.ActiveUserAge == 6) {
			if (page >= 0 && page <= 5) {
				GameState.Instance.ActiveUserUnit = 0;
			}
			if (page >= 6 && page <= 11) {
				GameState.Instance.ActiveUserUnit = 1;
			}
			if (page >= 12 && page <= 17) {
				GameState.Instance.ActiveUserUnit = 2;
			}
			if (page >= 18 && page <= 23) {
				GameState.Instance.ActiveUserUnit = 3;
			}
			if (page >= 24 && page <= 29) {
				GameState.Instance.ActiveUserUnit = 4;
			}
			if (page >= 30 && page <= 35) {
				GameState.Instance.ActiveUserUnit = 5;
			}
			if (page >= 36 && page <= 41) {
				GameState.Instance.ActiveUserUnit = 6;
			}
			if (page >= 42 && page <= 47) {
				GameState.Instance.ActiveUserUnit = 7;
			}
			if (page >= 48 && page <= 53) {
				GameState.Instance.ActiveUserUnit = 8;
			}
			if (page >= 54 && page <= 59) {
				GameState.Instance.ActiveUserUnit = 9;
			}
			if (page >= 60) {
				GameState.Instance.ActiveUserUnit = 10;
			}
						
		}
		

		
	}
	
	
	/// <summary>
	/// Gets the page for unit.
	/// </summary>
	/// <returns>The page for unit.</returns>
	/// <param name="unit">Unit.</param>
	public int getPageForUnit(int unit)
	{
		// Returns the lower bound of the matching range in getUnitForPage, in the shifted
		// numbering, so for age 1 unit 1 gives 6, and getUnitForPage on page 8 (shifted to 6)
		// gives back unit 1. A unit with no case, such as 15 or -1, falls out of the switch to the
		// final return 0.
		if (GameState.Instance.ActiveUserAge == 1) {
			switch (unit) {
				case 0:
					return 0;
				case 1:
					return 6;
				case 2:
					return 10;
				case 3:
					return 14;
				case 4:
					return 18;
				case 5:
					return 22;
				case 6:
					return 26;
				case 7:
					return 30;
				case 8:
					return 34;
				case 9:
					return 38;
				case 10:
					return 42;
				case 11:
					return 46;
				case 12:
					return 50;
				case 13:
					return 54;
				case 14:
					return 58;
			}
		} 
		if (GameState.Instance.ActiveUserAge == 2) {
			switch (unit) {
				case 0:
					return 0;
				case 1:
					return 6;
				case 2:
					return 10;
				case 3:
					return 14;
				case 4:
					return 18;
				case 5:
					return 22;
				case 6:
					return 26;
				case 7:
					return 30;
				case 8:
					return 34;
				case 9:
					return 38;
				case 10:
					return 42;
				case 11:
					return 46;
				case 12:
					return 50;
				case 13:
					return 54;
				case 14:
					return 58;
			}
			
		}
		// Starts for ages 3 and 4 follow the uneven spans in getUnitForPage; for example, unit 7
		// starts at 34 and unit 8 at 40 because unit 7 spans six pages.
		if (GameState.Instance.ActiveUserAge == 3) {
			switch (unit){
				case 0:
					return 0;
				case 1:
					return 6;
				case 2:
					return 10;
                case 3:
                    return 16;
				case 4:
					return 20;
				case 5:
					return 26;
				case 6:
					return 30;
				case 7:
					return 34;
				case 8:
					return 40;
				case 9:
					return 44;
				case 10:
					return 50;
				case 11:
					return 54;
				case 12:
					return 60;
				case 13:
					return 64;
				case 14:
					return 70;
			}
		}
        if (GameState.Instance.ActiveUserAge == 4) {
            switch (unit) {
                case 0:
                    return 0;
                case 1:
                    return 6;
                case 2:
                    return 10;
                case 3:
                    return 16;
                case 4:
                    return 20;
                case 5:
                    return 26;
                case 6:
                    return 30;
                case 7:
                    return 34;
                case 8:
                    return 40;
                case 9:
                    return 44;
                case 10:
                    return 50;
                case 11:
                    return 54;
                case 12:
                    return 60;
                case 13:
                    return 64;
                case 14:
                    return 70;
            }
        }
		// Ages 5 and 6 have only units 0 to 10, each starting at six times the unit; asking for
		// units 11 to 14 returns 0 from the fallback at the end.
		if (GameState.Instance.ActiveUserAge == 5) {
			
			switch (unit){
				case 0:
					return 0;
				case 1:
					return 6;
				case 2:
					return 12;
				case 3:
					return 18;
				case 4:
					return 24;
				case 5:
					return 30;
				case 6:
					return 36;
				case 7:
					return 42;
				case 8:
					return 48;
				case 9:
					return 54;
				case 10:
					return 60;
			}
		}

		
		if (GameState.Instance.ActiveUserAge == 6) {
			switch (unit){
                case 0:
                    return 0;
                case 1:
                    return 6;
                case 2:
                    return 12;
                case 3:
                    return 18;
                case 4:
                    return 24;
                case 5:
                    return 30;
                case 6:
                    return 36;
                case 7:
                    return 42;
                case 8:
                    return 48;
                case 9:
                    return 54;
                case 10:
                    return 60;
			}
		}
		// Reached for any age outside 1 to 6 or any unit without a case; the result equals unit
		// 0's start, so callers cannot tell the two apart.
		return 0;
	}
	
	/// <summary>
	/// Each channel is a 0–255 value divided by 255 into the 0–1 range Unity's Color expects, with
	/// alpha fixed at 1. Ages are tested in turn and the first match returns; any other age,
	/// including the field's default of 0, falls through to black.
	/// </summary>
	public static Color getPenstanyaColor(){
		if(GameState.Instance.ActiveUserAge == 1){
			return new Color(0,176f/255f,163f/255f,1);
		}
		if(GameState.Instance.ActiveUserAge == 2){
			return new Color(227f/255f,136f/255f,158f/255f,1);
		}
		if(GameState.Instance.ActiveUserAge == 3){
			return new Color(36f/255f,182f/255f,198f/255f,1);
		}
		if(GameState.Instance.ActiveUserAge == 4){
			return new Color(130f/255f,187f/255f,73f/255f,1);
		}
		if(GameState.Instance.ActiveUserAge == 5){
			return new Color(226f/255f,197f/255f,151f/255f,1);
		}
		if(GameState.Instance.ActiveUserAge == 6){
			return new Color(109f/255f,214f/255f,219f/255f,1);
		}
		
		return Color.black;
	}
	
	/// <summary>
	/// Per-age companion to getPenstanyaColor: for every age, each channel here is equal to or
	/// lower than the matching channel there, which gives a darker shade.
	/// </summary>
	public static Color getPenstanyaColor2(){
		if(GameState.Instance.ActiveUserAge == 1){
			return new Color(0,126f/255f,118f/255f,1);
		}
		if(GameState.Instance.ActiveUserAge == 2){
			return new Color(176f/255f,105f/255f,122f/255f,1);
		}
		if(GameState.Instance.ActiveUserAge == 3){
			return new Color(7f/255f,135f/255f,147f/255f,1);
		}
		if(GameState.Instance.ActiveUserAge == 4){
			return new Color(92f/255f,139f/255f,54f/255f,1);
		}
		if(GameState.Instance.ActiveUserAge == 5){
			return new Color(211f/255f,163f/255f,101f/255f,1);
		}
		if(GameState.Instance.ActiveUserAge == 6){
			return new Color(84f/255f,171f/255f,176f/255f,1);
		}
		return Color.black;
	}
	
	/// <summary>
	/// For ages 2 and 3 these values repeat getPenstanyaColor2 and getPenstanyaColor respectively,
	/// but they are separate literals, so editing one method does not change the other.
	/// </summary>
	public static Color getColorJuego1(){
		if(GameState.Instance.ActiveUserAge == 1){
			return new Color(115f/255f,178f/255f,173f/255f,1);
		}
		if(GameState.Instance.ActiveUserAge == 2){
			return new Color(176f/255f,105f/255f,122f/255f,1);
		}
		if(GameState.Instance.ActiveUserAge == 3){
			return new Color(36f/255f,182f/255f,198f/255f,1);
		}
		if(GameState.Instance.ActiveUserAge == 4){
			return new Color(125f/255f,162f/255f,94f/255f,1);
		}
		if(GameState.Instance.ActiveUserAge == 5){
			return new Color(220f/255f,181f/255f,132f/255f,1);
		}
		if(GameState.Instance.ActiveUserAge == 6){
			return new Color(118f/255f,188f/255f,192f/255f,1);
		}
		return Color.black;
	}
	
	/// <summary>
	/// For every age, each channel here is higher than the matching channel from getColorJuego1,
	/// which makes this a pale counterpart to that colour.
	/// </summary>
	public static Color getColorJuego2(){
		if(GameState.Instance.ActiveUserAge == 1){
			return new Color(209f/255f,236f/255f,235f/255f,1);
		}
		if(GameState.Instance.ActiveUserAge == 2){
			return new Color(239f/255f,225f/255f,228f/255f,1);
		}
		if(GameState.Instance.ActiveUserAge == 3){
			return new Color(211f/255f,240f/255f,244f/255f,1);
		}
		if(GameState.Instance.ActiveUserAge == 4){
			// 222/255f divides an int by a float, so C# promotes the int and the result is the
			// same float division used for the other channels.
			return new Color(222/255f,232f/255f,215f/255f,1);
		}
		if(GameState.Instance.ActiveUserAge == 5){
			return new Color(246f/255f,237f/255f,224f/255f,1);
		}
		if(GameState.Instance.ActiveUserAge == 6){
			return new Color(200f/255f,228f/255f,230f/255f,1);
		}
		return Color.black;
	}

    /// <summary>
    /// Reads ActiveUserUnit and ActiveUserAge from GameState, so getUnitForPage must have set the
    /// unit first. Units 0–4 give 5 for every age; units 5–6 give 8 below age 2 and 10 otherwise;
    /// units 7–14 give 10 and 11 respectively. Example: age 3, unit 6 returns 10. A unit with no
    /// case, such as the -1 the loading scene stores, keeps the starting value 5.
    /// </summary>
    public static int numRespuestas() {
        int results=5;
        // Only age 1, or an unset 0, takes this branch; ages 2 and above, including ages 5 and 6
        // whose units stop at 10, use the else table.
        if (GameState.Instance.ActiveUserAge < 2) {
            switch (GameState.Instance.ActiveUserUnit) {
                case 0:
                case 1:
                case 2:
                case 3:
                case 4:
                    results = 5;
                    break;
                case 5:
                case 6:
                    results = 8;
                    break;
                case 7:
                case 8:
                case 9:
                case 10:
                case 11:
                case 12:
                case 13:
                case 14:
                    results = 10;
                    break;

            }
        } else {
            switch (GameState.Instance.ActiveUserUnit) {
                case 0:
                case 1:
                case 2:
                case 3:
                case 4:
                    results = 5;
                    break;
                case 5:
                case 6:
                    results = 10;
                    break;
                case 7:
                case 8:
                case 9:
                case 10:
                case 11:
                case 12:
                case 13:
                case 14:
                    results = 11;
                    break;

            }
        }
        return results;
    }
}
