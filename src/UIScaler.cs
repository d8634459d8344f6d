/*
 * Fits menu decorations to the canvas size and recolors the background and related UI. Layout runs
 * one frame after Start. ChangeColor runs when SceneController initializes and when each loaded
 * scene's Canvas is found.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIScaler : MonoBehaviour {

	RectTransform rectTransform;
	public RectTransform lineMenu;
	public RectTransform topLeftLine;
	public RectTransform topRightLine;
	public RectTransform levelPlace;
	public RectTransform pageButtons;
	public RectTransform backButton;
	public LevelsBuilder levelsBuilder;
	public SpriteRenderer fadingSpriteRenderer;

	public Image fadingImage;


	// Use this for initialization
	void Start () {
		rectTransform = GetComponent<RectTransform>();

		StartCoroutine(LateStart());
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	public void SetPositionPageButtons(float position){
		// Places the page buttons halfway between the given y and the back button's y plus half
		// its height. Position -400 with the back button at -800 and 100 high gives -575.
		pageButtons.localPosition = new Vector2(0,(position + backButton.localPosition.y + backButton.sizeDelta.y/2)/2);
	}
	IEnumerator LateStart(){
		// Waits one frame before reading the canvas size.
		yield return null;
		if (lineMenu != null){lineMenu.sizeDelta = new Vector2(rectTransform.sizeDelta.x,lineMenu.sizeDelta.y);}
		// When levelPlace is assigned, both top lines must be as well. Each line is as wide as the
		// canvas and shifted so its inner end meets the edge of levelPlace.
		if (levelPlace != null){
			topLeftLine.sizeDelta = new Vector2(rectTransform.sizeDelta.x,topLeftLine.sizeDelta.y);
			topLeftLine.localPosition = new Vector3(-topLeftLine.sizeDelta.x/2 - levelPlace.sizeDelta.x/2,0,0);
			topRightLine.sizeDelta = new Vector2(rectTransform.sizeDelta.x,topRightLine.sizeDelta.y);
			topRightLine.localPosition = new Vector3(topRightLine.sizeDelta.x/2 + levelPlace.sizeDelta.x/2,0,0);
		}
	}
	public void ChangeColor(Color32 color){
		// The BG-tagged object must exist; the other targets are optional and skipped when absent.
		GameObject.FindGameObjectWithTag("BG").GetComponent<Image>().color = color;
		
		
		
		GameObject levelIndexObject = GameObject.FindGameObjectWithTag("LevelIndexText");
		if (levelIndexObject != null){levelIndexObject.GetComponent<TMPro.TextMeshProUGUI>().color = color;}
		if (levelsBuilder != null){levelsBuilder.BGColor = color;}
		if (fadingSpriteRenderer != null){fadingSpriteRenderer.color = color;}
		if (fadingImage != null){fadingImage.color = color;}
	}
}
