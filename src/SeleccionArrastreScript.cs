using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Drag and drop activity: counts the right drops and ends the game when every container of the
/// page has got one.
/// </summary>
public class SeleccionArrastreScript : ViewerController {
	List<GameObject> listContainersUsed = new List<GameObject>();
	int rightDrops;

	public List<GameObject> getListContainersUsed(){
		return listContainersUsed;
	}

	/// <summary>
	/// A drop that is not right sends the piece back to its start, except with errors enabled
	/// when it landed on a container (it has already been moved into it).
	/// </summary>
	public IEnumerator selectedIsCorrect(bool correct, GameObject piece, bool landedOnContainer){
		if(correct){
			rightDrops++;
			if(rightDrops >= currentPage.ListContainersPrefabs.Count){
				GameState.Instance.setGameOver(true);
			}
		}else if(!(Card.ErrorEnabled && landedOnContainer)){
			piece.GetComponent<DraggableScript>().effectMoveToInitialPosition(0.5f);
		}
		yield return null;
	}
}
