/*
 * Turns a swipe into one of four move directions and forwards it to GameController, at most once
 * every 0.2 seconds. The start point is recorded on begin drag and the whole swipe is judged at
 * end drag. No moves are sent once the level is complete.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

public class TouchController : MonoBehaviour, IDragHandler, IEndDragHandler, IBeginDragHandler {

	/// <summary>
	/// Minimum swipe length, 7% of the canvas width; on a canvas 1080 wide that is 75.6.
	/// </summary>
	float dragPower;
	[HideInInspector]
	public UnitController player; 
	public float powerDifference;
	bool canMove = true;
	RectTransform canvas;

	public GameController gameController;

	float deltaDragX;
	float deltaDragY;
	float startDragX;
	float startDragY;
	// Use this for initialization
	void Start () {	
		canvas = GameObject.FindGameObjectWithTag("Canvas").GetComponent<RectTransform>();
		dragPower = canvas.sizeDelta.x*0.07f;
		Debug.Log(dragPower);
	}
	
	// Update is called once per frame

	void Update() {
	}
	public void OnBeginDrag(PointerEventData eventData)
    {
        startDragX = eventData.position.x;
		startDragY = eventData.position.y;
		deltaDragX = startDragX;
		deltaDragY = startDragY;
    }
	/// <summary>
	/// Left empty, but Unity's event system delivers begin and end drag only to objects that also
	/// implement IDragHandler.
	/// </summary>
	public void OnDrag(PointerEventData eventData)
    {
    }
	public void OnEndDrag(PointerEventData eventData){
		if (!gameController.levelComplete){
			deltaDragX = eventData.position.x - startDragX;
			deltaDragY = eventData.position.y - startDragY;
			Direction direction = getDirection(deltaDragX,deltaDragY);
			if (direction != Direction.None && canMove){
				gameController.PlayerMovingRequest(direction);
				canMove = false;
				StartCoroutine(WaitForNextMove());
			}
		}
	}

	Direction getDirection(float deltaDragX, float deltaDragY){
		Direction direction = Direction.None;
		// The longer axis must exceed the shorter by more than powerDifference times. With 2, a
		// swipe of (200, 50) gives 4 and counts as Right, while (200, 150) gives 1.33 and returns
		// None. A zero on one axis makes the ratio infinite, so a straight swipe passes.
		if (Mathf.Max(Mathf.Abs(deltaDragX),Mathf.Abs(deltaDragY)) / Mathf.Min(Mathf.Abs(deltaDragX),Mathf.Abs(deltaDragY)) > powerDifference){
			if (Mathf.Abs(deltaDragX) > Mathf.Abs(deltaDragY) ){
				if (Mathf.Abs(deltaDragX) >= dragPower){
					if (deltaDragX > 0){
						direction = Direction.Right;
					}else {
						direction = Direction.Left;
					}
				}
			}else if (Mathf.Abs(deltaDragX) < Mathf.Abs(deltaDragY) && Mathf.Abs(deltaDragY) >= dragPower) {
				if (deltaDragY > 0){
					direction = Direction.Up;
				}else {
					direction = Direction.Down;
				}		
			}
		}
		return direction;
	}
	/// <summary>
	/// Unlocks input 0.2 seconds after a move request.
	/// </summary>
	IEnumerator WaitForNextMove(){
		yield return new WaitForSeconds(0.2f);
		canMove = true;
	}
}
