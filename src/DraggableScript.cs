/*
 * Drives one draggable game piece. A press raises it to the front, enlarges it and plays its
 * sound. A release tests its position against the page's containers, changes its sprite for a
 * right or wrong drop, and passes the result to the SeleccionArrastreScript on MainController.
 * Layout and scale come from the ElementDraggable held in draggable, which must be assigned before
 * showDraggable or any release runs. Sounds load from the card's folder through WWW coroutines,
 * and placement effects are iTween tweens whose completion callback is found by method name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DraggableScript : ElementScript {
	/// <summary>
	/// Set on press by onDown and cleared by onRelease.
	/// </summary>
	public bool selected;
	public bool stiked;
	/// <summary>
	/// Sorting order given to the piece while it is held; higher than the orders 3 and 6 set after
	/// a drop.
	/// </summary>
	const int kZMax = 10;

	public AudioSource audioSourceSound;
	public Vector2 stikedPosition;
	
	private ElementDraggable draggable;
	GameObject placeHolderPrefab;

	/// <summary>
	/// Set in Start from the scene controller and replaced in movedToRightContainer by the one on
	/// MainController. It supplies the card folder for sounds and the current page's containers and
	/// draggables.
	/// </summary>
	ViewerController viewerController;
	/// <summary>
	/// Overwritten by showDraggable with the sprite's sorting order.
	/// </summary>
	int kZStandard=8;
	/// <summary>
	/// Rest, held and initial display scales; showDraggable replaces them according to the card
	/// type.
	/// </summary>
	float kOriginalScale=1.0f;
	float kBigScale = 1.5f;
	float kSmallScale= 0.5f;
	/// <summary>
	/// Last container that accepted a drop, exposed through ContainerWhereDragged.
	/// </summary>
	GameObject containerWhereDragged;
	/// <summary>
	/// Set by checkForRightContainer when a matching container is consumed.
	/// </summary>
	bool isPlacedOnContainer = false;

	/// <summary>
	/// Lays the piece out from its data. The sorting order is the negated initial Z, so PosInitialZ
	/// 3 gives order -3, and the position's Z is 0. A Puzzle card raises the held scale to 2.0. An
	/// Arrastre card sets all three scales to 1.0, so the piece does not grow when picked up. The
	/// object starts at the small scale.
	/// </summary>
	public void showDraggable(){
		tk2dSprite sprite= Prefab.GetComponent<tk2dSprite>();
		sprite.scale=new Vector2(1,1);
		sprite.SortingOrder = draggable.PosInitialZ * -1;
		kZStandard = sprite.SortingOrder;
		
		Prefab.transform.localPosition= new Vector3(draggable.PosInitialX,draggable.PosInitialY,0);

		if(MainController.GetComponent<ViewerController>().Card.Type.Equals("Puzzle")){
			kBigScale=2.0f;
			kSmallScale=0.5f;
			kOriginalScale=1.0f;
		}
		
		if(MainController.GetComponent<ViewerController>().Card.Type.Equals("Arrastre")){
			kBigScale=1.0f;kSmallScale=1.0f;kOriginalScale=1.0f;
		}
		gameObject.transform.localScale=new Vector2(kSmallScale,kSmallScale);
	}

	/// <summary>
	/// Places the piece at a given point and records that point as its new initial X and Y, so a
	/// later return to the initial position comes back here. Unlike showDraggable, Z is the negated
	/// initial Z and the scales are left as they are.
	/// </summary>
	public void showDraggableAtPosition(Vector3 position){
		tk2dSprite sprite= Prefab.GetComponent<tk2dSprite>();
		sprite.SortingOrder = draggable.PosInitialZ * -1;
		sprite.scale=new Vector2(1,1);
		
		Prefab.transform.localPosition= new Vector3(position.x,position.y,draggable.PosInitialZ*-1);
		draggable.PosInitialX = position.x;
		draggable.PosInitialY = position.y;
	}

	
	/// <summary>
	/// Tweens back to the stored initial position with an elastic ease; Z here is PosInitialZ as
	/// stored, not negated.
	/// </summary>
	public void effectMoveToInitialPosition(float time){
		float x = draggable.PosInitialX;
		float y = draggable.PosInitialY;
		float z = draggable.PosInitialZ;
		iTween.MoveTo(gameObject,iTween.Hash("x",x,"y",y,"z",z,"time",time,"easeType",iTween.EaseType.easeOutElastic) );
	}

	public void effectMoveToPositionWithSine(Vector3 position, float time){
		iTween.MoveTo(gameObject,iTween.Hash("x",position.x,"y",position.y,"z",position.z,"time",time,"easeType",iTween.EaseType.easeInSine) );
	}

	/// <summary>
	/// Looks up the scene controller by name, falling back to LibreController. One of the two must
	/// exist, or the GetComponent call throws. loadSound then starts.
	/// </summary>
	void Start () {
		selected=false;
		stiked = false;
		GameObject controller = GameObject.Find ("SeleccionArrastreController");
		if(controller == null){
			controller = GameObject.Find("LibreController");
		}
		viewerController = controller.GetComponent<ViewerController>();
		StartCoroutine(loadSound());
	}
	void Update () {

	}
	
	/// <summary>
	/// Press handler: raises the piece to kZMax, scales it to kBigScale, and plays its sound when
	/// the draggable has a sound entry.
	/// </summary>
	public void onDown(){
		selected=true;
		gameObject.GetComponent<tk2dSprite>().SortingOrder=kZMax;
		gameObject.GetComponent<tk2dSprite>().scale=new Vector2(kBigScale,kBigScale);

		string strAudio = Draggable.getSoundForLanguage(GameState.Instance.ActiveUserLanguaje);
		if(strAudio.Length>0){
			playSound();
		}
	}
	/// <summary>
	/// Release handler, ignored while the game is paused or over. The drag item is re-enabled first
	/// because releaseOnDraggable only evaluates when it is enabled.
	/// </summary>
	public void onRelease(){
		if(GameState.Instance.getGamePaused() || GameState.Instance.getGameOver()){
			return;
		}

		selected = false;
		stiked = false;
		gameObject.GetComponent<tk2dUIDragItem>().enabled = true;
		releaseOnDraggable();
	}

	/// <summary>
	/// Decides the drop. With ErrorEnabled on the card, the first container the piece overlaps
	/// accepts it whether right or wrong, and correctness comes from the ID match. Without
	/// ErrorEnabled, only a matching container accepts; overlapping a wrong one just sets already.
	/// Example: over a wrong container with ErrorEnabled, correct is false and already is true, so
	/// the fail sprite and order 3 are applied.
	/// </summary>
	void releaseOnDraggable(){
		if(Prefab.GetComponent<tk2dUIDragItem>().enabled){
			bool correct = false;
			bool already = false;
			
			foreach(GameObject containerPrefab in viewerController.currentPage.ListContainersPrefabs){
				if(MainController.GetComponent<SeleccionArrastreScript>().Card.ErrorEnabled){
					if(checkForContainer(containerPrefab)){
						containerWhereDragged = containerPrefab;
						StartCoroutine(movedToRightContainer(containerPrefab));
						already=true;
						// checkForRightContainer repeats the overlap test, which rejects used
						// containers, so the container is added to the used list only after this
						// check.
						if(checkForRightContainer(containerPrefab)){
							correct = true;
							MainController.GetComponent<SeleccionArrastreScript>().getListContainersUsed().Add(containerPrefab);
						}else{
							correct = false;
						}
						break;
					}
				}else{						
					if(checkForRightContainer(containerPrefab)) {
						StartCoroutine(movedToRightContainer(containerPrefab));
						// Only this branch shows the container's substitution image.
						if(containerPrefab.GetComponent<ContainerScript>().sprSusticionImage!=null){
							containerPrefab.GetComponent<ContainerScript>().showSustitucionImage();
						}
						containerWhereDragged = containerPrefab;
						already = true;
						correct = true;
						break;
					}else{
						if(checkForContainer(containerPrefab)){
							already=true;
						}
					}
				}
			}//foreach
			
			// A wrong drop (already without correct) gets order 3 and the fail image, when one is
			// named.
			if(!correct && already){
				gameObject.GetComponent<tk2dSprite>().SortingOrder=3;
				if(Draggable.FailImageName.Length>0){
					gameObject.GetComponent<tk2dSprite>().SetSprite(UtilitiesViewers.stringWithoutExtension(Draggable.FailImageName));
				}
			}
			
			// A right drop gets order 6 and the success image, when one is named.
			if(correct && already ){
				gameObject.GetComponent<tk2dSprite>().SortingOrder=6;
				if(Draggable.SuccessImageName.Length>0){
					gameObject.GetComponent<tk2dSprite>().SetSprite(UtilitiesViewers.stringWithoutExtension(Draggable.SuccessImageName));
				}				
			}
			
			// Any drop that is not right, including one that missed every container, shrinks the
			// piece back from the held scale.
			if(!correct){
				gameObject.GetComponent<tk2dSprite>().scale = new Vector2(kOriginalScale,kOriginalScale);
			}

			// The result, the piece and whether it landed on any container go to
			// SeleccionArrastreScript.selectedIsCorrect.
			if(MainController.GetComponent<SeleccionArrastreScript>() == null){
				gameObject.GetComponent<tk2dSprite>().scale = new Vector2(kOriginalScale,kOriginalScale);
			}else{
				StartCoroutine( MainController.GetComponent<SeleccionArrastreScript>().selectedIsCorrect(correct,Prefab,already) );
			}
		}
	}
	
	/// <summary>
	/// Places a piece after an accepted drop. Puzzle cards wait one frame first; for other cards
	/// the moves below run at once inside StartCoroutine. With DisapearDraggableElement the piece
	/// shrinks to nothing and can no longer be dragged. Otherwise it moves to its final position,
	/// or to the container's local position when no final position is set. If draggables are not
	/// consumable, a copy stays there and the original goes back to its image and initial position
	/// to be dragged again.
	/// </summary>
	IEnumerator movedToRightContainer(GameObject container){
		viewerController = MainController.GetComponent<ViewerController>();
		if(viewerController.Card.Type.Equals("Puzzle")){
			yield return 0;
		}
		if(MainController.GetComponent<SeleccionArrastreScript>().Card.DisapearDraggableElement){
			effectScaleDownAndDissapear(0.5f);
			gameObject.GetComponent<tk2dUIDragItem>().enabled = false;			
		}else{
			if(hasFinalPosition()){		
				moveToFinalPosition();
			}else{
				moveToPosition(container.transform.localPosition);
			}

			if(!MainController.GetComponent<SeleccionArrastreScript>().Card.DraggablesConsumibles){
				// The copy keeps the dropped spot at small scale and order 6, with its UI item
				// disabled so it cannot be dragged.
				GameObject draggInstance = GameObject.Instantiate(gameObject);
				draggInstance.transform.localPosition = gameObject.transform.localPosition;
				draggInstance.transform.localScale = new Vector2(kSmallScale,kSmallScale);
				draggInstance.GetComponent<tk2dSprite>().SortingOrder=6;
				draggInstance.GetComponent<tk2dUIItem>().enabled = false;
				draggInstance.transform.parent=gameObject.transform.parent;
				
				gameObject.transform.parent=gameObject.transform.parent;
				gameObject.GetComponent<tk2dSprite>().SetSprite(UtilitiesViewers.stringWithoutExtension(gameObject.GetComponent<DraggableScript>().Draggable.ImageName));
				
				Vector3 currentPosition = new Vector3(gameObject.GetComponent<DraggableScript>().Draggable.PosInitialX,
				                                      gameObject.GetComponent<DraggableScript>().Draggable.PosInitialY,
				                                      0.0f);
				gameObject.transform.position = currentPosition;
			}
		}
		// Waits the same 0.5 seconds as the shrink tween started above.
		yield return new WaitForSeconds(0.5f);
	}
	
	/// <summary>
	/// Combines the final X and Y with the initial Z.
	/// </summary>
	void moveToFinalPosition(){
		Prefab.transform.localPosition = new Vector3(draggable.PosFinalX,draggable.PosFinalY,draggable.PosInitialZ);
	}

	public ElementDraggable Draggable {
		get{
			return draggable;
		}
		set{
			draggable = value;
		}
	}

	/// <summary>
	/// Waits one frame before reading draggable. When a sound entry exists, it loads that file from
	/// the card folder through a file URL and polls each frame until the request is done.
	/// </summary>
	public IEnumerator loadSound(){
		yield return 0;
		if(audioSourceSound.clip){
			yield return null;
		}
		if(draggable != null){
			string strAudio = Draggable.getSoundForLanguage(GameState.Instance.ActiveUserLanguaje);
			if(strAudio.Length>0){
				WWW www = new WWW("file:///"+viewerController.Card.FolderLocation+"/"+strAudio);

				Debug.Log("file:///"+viewerController.Card.FolderLocation+"/"+strAudio);
				while(!www.isDone){
					yield return null;
				}	
				audioSourceSound.clip = www.GetAudioClip(false);
			}
		}
	}

	/// <summary>
	/// Same load as loadSound, but it needs Draggable to be set and plays the clip once it is
	/// loaded.
	/// </summary>
	public IEnumerator loadSoundAndPlay(){		
		if(audioSourceSound.clip){
			yield return null;
		}
		string strAudio = Draggable.getSoundForLanguage(GameState.Instance.ActiveUserLanguaje);
		if(strAudio.Length>0){
			WWW www = new WWW("file:///"+viewerController.Card.FolderLocation+"/"+strAudio);		
			while(!www.isDone){
				yield return null;
			}
			audioSourceSound.clip = www.GetAudioClip(false);
			audioSourceSound.Play();
		}
	}

	/// <summary>
	/// Does nothing when there is no sound entry. Otherwise it stops the sound of every draggable
	/// on the current page, this one included, so pieces do not play over each other. It then plays
	/// this clip, first starting a load when no clip is loaded yet.
	/// </summary>
	public void playSound(){
		Debug.Log("REPORODUCE EL SONIDO");
		
		if(Draggable.getSoundForLanguage(GameState.Instance.ActiveUserLanguaje).Length==0){
			return;
		}
		
		foreach(GameObject draggablePrefab in viewerController.currentPage.ListDraggablesPrefabs){
			draggablePrefab.GetComponent<DraggableScript>().audioSourceSound.Stop();
		}
		if(audioSourceSound.isPlaying){
			return;
		}

		if(!audioSourceSound.clip){
			StartCoroutine(loadSoundAndPlay());
			return;
		}
		audioSourceSound.Play();
	}

	/// <summary>
	/// Plays after the delay only if a clip is already loaded; it never starts a load.
	/// </summary>
	public IEnumerator playSoundWithDelay(float delay){
		yield return new WaitForSeconds(delay);
		if(audioSourceSound.clip){
			if(!audioSourceSound.isPlaying){
				audioSourceSound.Play();
			}
		}
	}

	public void stopSound(){
		if(audioSourceSound.isPlaying){
			audioSourceSound.Stop();
		}
	}

	/// <summary>
	/// An all-zero final position counts as unset: final (0,0,0) returns false, while (0,0,5)
	/// returns true.
	/// </summary>
	bool hasFinalPosition(){
		if(draggable.PosFinalX==0 && draggable.PosFinalY == 0 && draggable.PosFinalZ == 0){
			return false;
		}
		return true;
	}
	
	void moveToInitialPosition(){
		Prefab.transform.localPosition=new Vector3(draggable.PosInitialX,draggable.PosInitialY,draggable.PosInitialZ);
	}
	
	void moveToPosition(Vector3 pos){
		Prefab.transform.localPosition=pos;
	}
	
	/// <summary>
	/// Tests the piece's world pivot against the container's untrimmed sprite bounds, centred on
	/// the container's position, with inclusive edges. Example: a container at x 2 with width 4
	/// spans 0 to 4, so a piece at x 4 is inside. A container already in the used list returns
	/// false.
	/// </summary>
	bool checkForContainer(GameObject containerPrefab){
		tk2dSprite sprite = containerPrefab.GetComponent<tk2dSprite>();
		string containerId = containerPrefab.GetComponent<ContainerScript>().Container.Id;
		
		float right, left, top, bottom;
		right = containerPrefab.transform.position.x + sprite.GetUntrimmedBounds().size.x * 0.5f;
		left = containerPrefab.transform.position.x - sprite.GetUntrimmedBounds().size.x * 0.5f;
		top = containerPrefab.transform.position.y + sprite.GetUntrimmedBounds().size.y * 0.5f;
		bottom = containerPrefab.transform.position.y - sprite.GetUntrimmedBounds().size.y * 0.5f;
		
		if( Prefab.transform.position.x <= right && Prefab.transform.position.x >= left && 
		    Prefab.transform.position.y <= top && Prefab.transform.position.y >= bottom  ){
			foreach (GameObject container in MainController.GetComponent<SeleccionArrastreScript>().getListContainersUsed()){
				if(container == containerPrefab){
					return false;
				}
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// A right container is one the piece overlaps and whose Id is in the draggable's
	/// ListContainersIds. With ContainerConsumibles, a match disables the container's collider and
	/// blanks its Id so no later draggable can match it, and marks this piece as placed.
	/// </summary>
	bool checkForRightContainer(GameObject containerPrefab){
		if(checkForContainer(containerPrefab)){//si están en el mismo sitioevalúa
			foreach (string containerId in draggable.ListContainersIds) {
				if(containerId.Equals(containerPrefab.GetComponent<ContainerScript>().Container.Id)){//si el draggable esta en el contendor
					if(MainController.GetComponent<SeleccionArrastreScript>().Card.ContainerConsumibles){
						containerPrefab.GetComponent<BoxCollider>().enabled=false;
						containerPrefab.GetComponent<ContainerScript>().Container.Id=string.Empty;
						IsPlacedOnContainer=true;
					}
					return true;
				}
			}
			return false;
		}else{ ////si no están en el mismo sitio, no evalúa
			return false;
		}
	}

	public void showLabel(){
		showLabel(Draggable );
	}

	public GameObject ContainerWhereDragged {
		get {
			return containerWhereDragged;
		}
		set {
			containerWhereDragged = value;
		}
	}

	public GameObject PlaceHolderPrefab {
		get {
			return placeHolderPrefab;
		}
		set {
			placeHolderPrefab = value;
		}
	}

	public bool IsPlacedOnContainer {
		get {
			return isPlacedOnContainer;
		}
		set {
			isPlacedOnContainer = value;
		}
	}

	/// <summary>
	/// Shrinks the piece to zero scale. iTween calls onCompleteEffectScaleDownAndDissapear by its
	/// name when done, so that method's name must stay the same as this string.
	/// </summary>
	public void effectScaleDownAndDissapear(float time){
		iTween.ScaleTo(gameObject,iTween.Hash("x",0f,"y",0f,"time",time,"oncompletetarget",gameObject,"oncomplete","onCompleteEffectScaleDownAndDissapear") );
	}

	/// <summary>
	/// When draggables are not consumable, restores the image, initial position, unit scale and
	/// dragging, so the piece reappears at its start.
	/// </summary>
	public void onCompleteEffectScaleDownAndDissapear(){
		Debug.Log("onCompleteEffectScaleDownAndDissapear ");
		if(!MainController.GetComponent<SeleccionArrastreScript>().Card.DraggablesConsumibles){

			gameObject.transform.parent=gameObject.transform.parent;
			gameObject.GetComponent<tk2dSprite>().SetSprite(UtilitiesViewers.stringWithoutExtension(gameObject.GetComponent<DraggableScript>().Draggable.ImageName));
			
			Vector3 currentPosition = new Vector3(gameObject.GetComponent<DraggableScript>().Draggable.PosInitialX,
			                                      gameObject.GetComponent<DraggableScript>().Draggable.PosInitialY,
			                                      0.0f);
			gameObject.transform.position = currentPosition;
			gameObject.transform.localScale= new Vector3(1,1,1);
			gameObject.GetComponent<tk2dUIDragItem>().enabled = true;	
		}
	}

}
