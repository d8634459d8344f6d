/*
 * Animates one board piece: color fades, movement toward a target, highlighting and hiding.
 * Callers request changes through MoveTo, ChangeColor, Highlight and Disable, and Update carries
 * them out frame by frame. Player pieces start moving at once, while Fill pieces wait until
 * something enters their trigger collider.
 */
using System.Collections;
using UnityEngine;

public class UnitController : MonoBehaviour {
	public Vector2 position;
	public Color32 color;
	public SpriteRenderer spriteRenderer;
	public SpriteRenderer childSpriteRenderer;
	Animator animator;
	public CellType type;
	bool highlighted;
	/// <summary>
	/// The movement step is scaled by the move distance, so any move takes about 1/10.5 seconds.
	/// </summary>
	float speed = 10.5f;
	float timeLeft = 0.2f;
	bool moving;
	bool movingTo;
	Vector2 movePosition;
	float movingDistance;
	bool changingColor;
	public Color32 targetColor;
	public Color32 subTargetColor;
	
	// Use this for initialization
	void Start () {
		spriteRenderer = GetComponent<SpriteRenderer>();
		if (transform.childCount > 0){
			childSpriteRenderer = transform.GetChild(0).GetComponent<SpriteRenderer>();
		}
		if (type == CellType.Player || type == CellType.Fill){
			gameObject.AddComponent<CircleCollider2D>().isTrigger = true;
		}
		if (type == CellType.Cell || type == CellType.Fill){
			animator = GetComponent<Animator>();
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		if (changingColor){
			// Each frame closes deltaTime/timeLeft of the remaining gap and snaps once the time
			// left fits in one frame. With 0.05 s frames, steps of 0.25, 0.33 and 0.5 are followed
			// by a snap on the fourth frame.
			if (timeLeft <= Time.deltaTime){
			spriteRenderer.color = targetColor;
			if (childSpriteRenderer != null){childSpriteRenderer.color = subTargetColor;}
			color = targetColor;
			changingColor = false;
			} else {
			spriteRenderer.color = Color32.Lerp(spriteRenderer.color,targetColor,Time.deltaTime /timeLeft);
			if (childSpriteRenderer != null){childSpriteRenderer.color = Color32.Lerp(childSpriteRenderer.color,subTargetColor,Time.deltaTime /timeLeft);}
			timeLeft -= Time.deltaTime;
			}
		}
		if (moving){
			if ((Vector2)transform.position != movePosition){
			transform.position = Vector2.MoveTowards(transform.position,movePosition , Time.deltaTime * speed * movingDistance);
			}
			if ((Vector2)transform.position == movePosition){
				moving = false;
				movingTo = false;
			}
		}
	}

	public void MoveTo(Vector2 position){
		movingDistance = Vector2.Distance(position, gameObject.transform.position);
		movingTo = true;
		movePosition = position;
		if (type == CellType.Player){
			moving = true;
		}
	}

	void OnTriggerEnter2D (Collider2D col) {
    	// A Fill piece starts its pending move only when something enters its trigger after
    	// MoveTo.
    	if (movingTo){
    		if (type == CellType.Fill){
    			moving = true;
    		}
    	}
	}
	public void Disable(){
		if (type == CellType.Fill){
			// Fill pieces play the Hide animation and are switched off 100 seconds later; other
			// pieces vanish at once.
			animator.Play("Hide");
			StartCoroutine(WaitForHide());
		}else{
		spriteRenderer.enabled = false;
		this.enabled = false;
		}
	}

	public void ChangeColor(Color32 frColor,Color32 subFrColor){
		targetColor = frColor;
		subTargetColor = subFrColor;
		timeLeft = 0.2f;
		changingColor = true;
	}

	public void ColorChanged(){

	}
	public void Highlight(){
		if (!highlighted){
			// Only lighter colors, with red above 0.5, are darkened, by 30 of 255 per channel and
			// 1 of alpha. The highlighted flag stops this from stacking, and UnHighlight adds the
			// same amount back.
			if (spriteRenderer.color.r > 0.5f){
				spriteRenderer.color -= new Color32(30,30,30,1);
				highlighted = true;
			}	
		}
	}
	IEnumerator WaitForHide(){
		yield return new WaitForSeconds(100);
		spriteRenderer.enabled = false;
		this.enabled = false;
	}
	public void UnHighlight(){
		if (highlighted){
			spriteRenderer.color += new Color32(30,30,30,1);
			highlighted = false;
		}

	}
}
