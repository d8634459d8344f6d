using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Builds a 5 by 5 grid of level buttons for one page and restyles that grid in place when the page
/// changes.
/// </summary>
public class LevelsBuilder : MonoBehaviour
{
    /*
     * Variables related to UI.
     */

    //The level buttons on screen. 
    public RectTransform[,] levelButtons = new RectTransform[5, 5];

    //The last level a player has access to.
    private int lastOpenedLevel = 25;

    public int openLevelsCount;

    public Animator fadingGameObject;

    [HideInInspector]
    public int page;

    public Sprite pageButtonSprite;
    public Sprite pageButtonSpriteCurrent;

    public Image[] pageButtons;

    //Level button sprites used to represent their state.
    public Sprite hasStarSprite;
    public Sprite levelDoneSprite;
    public Sprite levelClosedSprite;
    public Sprite levelOpenSprite;

    //Color of the number text on the button.
    public Color32 friendlyColor;
    public Color32 BGColor;

    //Level button game object.
    public GameObject levelButtonPrefab;

    //The canvas the level buttons are on.
    public RectTransform canvas;

    /*
    * Variables related to level progression.
    */

    [HideInInspector]
    public SceneController sceneController;

    [HideInInspector]
    public Level[] levels;

    [HideInInspector]
    public bool[] hasStar;

    [HideInInspector]
    public bool[] levelDone;

    private float buttonSize, buttonSizeY, startPosX, startPosY;

    //Distances between level buttons and from display edges.
    public float buttonDistance, screenDistanceX, screenDistanceY;

    //If the level builder is in the middle of rebuilding the level screen. 
    private bool isRebuilding;

    // Start is called before the first frame update
    private void Start() {
                
    }

    //This is what is called when we start to build the UI.
    public void BuildLevels(int page) {

        //Default values for level button size and distance.
        buttonSize = ((canvas.sizeDelta.x - screenDistanceX * 2) / 5);
        buttonSizeY = ((canvas.sizeDelta.y - screenDistanceY * 2) / 5);
        // On entry buttonDistance is read as a fraction of the column width, and from here on it
        // holds a pixel gap.
        buttonDistance = buttonSize * buttonDistance;

        buttonSizeY -= buttonDistance;
        buttonSize -= buttonDistance;

        //Make sure level buttons don't start to get too big if there's a lot of them.
        buttonSize = Mathf.Min(buttonSize, Mathf.Min(buttonSizeY, 100));

        //Values used to center the whole UI.
        startPosX = -(((buttonSize * 5) + (buttonDistance * 5)) / 2) + (buttonSize / 2) + (buttonDistance / 2);
        // This comes to -2 * (buttonSize + buttonDistance). With a size of 100 and a gap of 10,
        // the columns sit at -220, -110, 0, 110 and 220.
        startPosY = -(((buttonSize * 5) + (buttonDistance * 5)) / 2) + (buttonSize / 2) + (buttonDistance / 2);

        // The fading panel covers the full grid, gaps included.
        fadingGameObject.GetComponent<RectTransform>().sizeDelta = new Vector2((buttonSize * 5) + (buttonDistance * 5), (buttonSize * 5) + (buttonDistance * 5));

        /*
        * Decide what the last level is.
        */
        openLevelsCount = 3;

        // lastOpenedLevel ends on the third unfinished level. For example, with not-done indices
        // 1, 3 and 4 it becomes 4. With fewer than three it keeps the last one found, and with
        // none it keeps its previous value.
        for (int i = 0; i < levelDone.Length; i++) {
            if (!levelDone[i]) {
                lastOpenedLevel = i;

                openLevelsCount--;
                if (openLevelsCount <= 0)
                    break;
            }
        }

        ChangePageButtonSprite(page);

        // The first page index, 25 * page, needs levels, hasStar and levelDone to hold at least 25
        // * (page + 1) entries.
        this.page = page;

        int num = 25 * page;

        //Build rows.
        for (int h = 4; h >= 0; h--) {

            //Build one level button.
            for (int i = 0; i < 5; i++) {
                levelButtons[i, h] = BuildLevelButton(num + 1, new Vector2(i, h), hasStar[num], levelDone[num]);
                num++;
            }
        }

        // The offset is half the grid width without its trailing gap.
        canvas.GetComponent<UIScaler>().SetPositionPageButtons(-(5 * buttonSize + 5 * buttonDistance - buttonDistance) / 2);

        // The grid is built behind the fade, which is then revealed.
        fadingGameObject.Play("FadeOut");

    }

    public void ChangePageButtonSprite(int page) { 
        for(int i = 0; i < pageButtons.Length; i++) {
            if(i == page) pageButtons[i].sprite = pageButtonSpriteCurrent;
            else pageButtons[i].sprite = pageButtonSprite;
        }
    }


    /// <summary>
    /// Restyles the existing buttons in place, so BuildLevels must have run first.
    /// </summary>
    public void ReBuildlevels(int page) {

        if (page >= 0 && page < pageButtons.Length) { //Guards against an out-of-range page reaching this during a level transition.

            this.page = page;

            int num = 25 * page;

            //Build rows.
            for (int h = 4; h >= 0; h--) {

                //Build one level button.
                for (int i = 0; i < 5; i++) {
                    ReBuildLevelButton(num + 1, new Vector2(i, h), hasStar[num], levelDone[num]);
                    num++;
                }
            }

        }

        // Fading out and clearing isRebuilding happen even when the page is out of range, so a
        // click always releases the lock.
        ChangePageButtonSprite(page);

        fadingGameObject.Play("FadeOut");
        isRebuilding = false;
    }


    //Changes local variables of the given level button.
    private void ReBuildLevelButton(int levelIndex, Vector2 coordinates, bool hasStar, bool levelDone) {

        // Child 0 of each button must carry the number text.
        TextMeshProUGUI levelNumber = levelButtons[(int) coordinates.x, (int) coordinates.y].transform.GetChild(0).GetComponent<TextMeshProUGUI>();

        Sprite graphics = levelOpenSprite;

        if (levelDone) {
            levelNumber.color = friendlyColor;
            graphics = levelDoneSprite;
            if (hasStar) {
                graphics = hasStarSprite;
            }
        } else {
            levelNumber.color = BGColor;
        }

        //The level isn't active or it has no reference or neighbour hasn't been cleared yet.
        if (levels[levelIndex - 1] == null || (levelIndex - 1 > lastOpenedLevel && !levelDone)) {
            levelButtons[(int) coordinates.x, (int) coordinates.y].GetComponent<Button>().interactable = false;
        } else {
            levelButtons[(int) coordinates.x, (int) coordinates.y].GetComponent<Button>().interactable = true;
        }

        levelNumber.text = levelIndex.ToString();
        levelButtons[(int) coordinates.x, (int) coordinates.y].GetComponent<Image>().sprite = graphics;

    }


    //Spawns a level button at the given world pos in the UI.
    private RectTransform BuildLevelButton(int levelIndex, Vector2 coordinates, bool hasStar, bool levelDone) {

        Sprite graphics = levelOpenSprite;

        RectTransform newObject = Instantiate(levelButtonPrefab).GetComponent<RectTransform>();
        newObject.SetParent(GetComponent<RectTransform>());
        newObject.localScale = Vector3.one;

        TextMeshProUGUI levelNumber = newObject.transform.GetChild(0).GetComponent<TextMeshProUGUI>();

        if(levelDone) {
            levelNumber.color = friendlyColor;
            graphics = levelDoneSprite;
            if(hasStar) {
                graphics = hasStarSprite;
            }
        } else {
            levelNumber.color = BGColor;
        }

        //The level isn't active or it has no neighbour level that's been cleared yet.
        if (levels[levelIndex - 1] == null || (levelIndex - 1 > lastOpenedLevel && !levelDone)) {
            newObject.GetComponent<Button>().interactable = false;
        } else {
            newObject.GetComponent<Button>().interactable = true;
        }

        newObject.GetComponent<Image>().sprite = graphics;
        levelNumber.text = levelIndex.ToString();

        newObject.sizeDelta = new Vector2(buttonSize, buttonSize);
        
        newObject.localPosition = new Vector2(startPosX + coordinates.x * (buttonSize + buttonDistance), startPosY + coordinates.y * (buttonSize + buttonDistance));
        
        return newObject;
    }

    /// <summary>
    /// Fades in, waits, then restyles the buttons so the swap happens while the grid is covered.
    /// </summary>
    public IEnumerator WaitForFading(int page, bool rebuild = false) {

        // Out-of-range pages and clicks during a rebuild are ignored. isRebuilding stays set until
        // ReBuildlevels clears it.
        if (!isRebuilding && page >= 0 && page < pageButtons.Length) {
            isRebuilding = true;

            fadingGameObject.Play("FadeIn");
            yield return new WaitForSeconds(0.433f);
            ReBuildlevels(page);
        }

    }

}
