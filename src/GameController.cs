/*
 * Runs a grid puzzle in which each request moves a player piece one square and pushes the unbroken
 * line of fill pieces ahead of it. A fill pushed onto a cell of contrariColor is consumed, and
 * that cell is repainted friendly. The board lives in two arrays indexed [x, y], cells for squares
 * and fills for movable pieces, while player and target are tracked by their position vectors.
 * Loading a level runs a fade coroutine that destroys the old board and has SceneBuilder build the
 * next one from a texture. Reaching the target saves progress through SceneController, may award a
 * star, and advances to the next level.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class GameController : MonoBehaviour
{
    private string movesString = "MOVES: ";
    /// <summary>
    /// Created only when level 0 loads, and destroyed when a completed level advances.
    /// </summary>
    private GameObject tutorial;
    public GameObject tutorialPrefab;
    public Transform canvas;
    public RectTransform movesTextPlaceTransform;
    public GameObject gameDoneObject, starGameObject;
    public Animator fadingGameObject;
    /// <summary>
    /// Zero-based index into sceneBuilder.levels and the SceneController progress arrays; the level
    /// label shows this value plus one.
    /// </summary>
    public int levelIndex;
    public TextMeshProUGUI movesText, levelText;
    private int movesCount;
    public TouchController touchController;
    public SceneBuilder sceneBuilder;

    /// <summary>
    /// friendlyColor and subFriendlyColor are the pair a cell is repainted with when a fill is
    /// consumed on it. contrariColor marks cells that block the player and that consume pushed
    /// fills.
    /// </summary>
    [HideInInspector]
    public Color32 friendlyColor;
    [HideInInspector]
    public Color32 contrariColor;
    [HideInInspector]
    public Color32 subFriendlyColor;
    [HideInInspector]
    public Color32 subContrariColor;

    /// <summary>
    /// Both grids are indexed [x, y], and movement takes its bounds from levelScale, so they must
    /// be at least that large. A null in fills means no movable piece stands on that square.
    /// </summary>
    public UnitController[,] cells;
    public UnitController[,] fills;

    [HideInInspector]
    public UnitController player;
    [HideInInspector]
    public UnitController target;

    /// <summary>
    /// Grid width in x and height in y; valid indices run from 0 to each value minus one.
    /// </summary>
    [HideInInspector]
    public Vector2 levelScale;

    /// <summary>
    /// Set when the player reaches the target, and cleared only when a completed level advances.
    /// </summary>
    [HideInInspector]
    public bool levelComplete;

    [HideInInspector]
    public bool levelStarted;

    public SceneController sceneController;

    void Start()
    {

    }

    /// <summary>
    /// Every direction runs the same steps. First the neighbouring cell must pass the blocking
    /// test. Then the unbroken run of fills in front of the player is collected up to the first
    /// empty square. The square beyond the last piece must lie inside the grid, and fills may not
    /// be pushed onto the target's square. Only then is the move counted and every piece shifted
    /// one square. A request that fails any step leaves the board unchanged.
    /// </summary>
    public void PlayerMovingRequest(Direction direction)
    {
        List<UnitController> units = new List<UnitController>();
        UnitController cell;
        units.Add(player);
        if (player != null)
        {
            switch (direction)
            {
                case Direction.Up:
                    // The move is blocked when the neighbouring cell is of the contrary colour (a
                    // hole); the edge case goes on to the bounds check.
                    if ((int)player.position.y + 1 >= levelScale.y || !(cells[(int)player.position.x, (int)player.position.y + 1].type == CellType.Cell && cells[(int)player.position.x, (int)player.position.y + 1].color.ToString() == contrariColor.ToString()))
                    {
                        // The first empty slot ends the run, and so does the grid edge.
                        for (int i = (int)player.position.y + 1; i < levelScale.y; i++)
                        {
                            if (fills[(int)player.position.x, i] == null)
                            {
                                break;
                            }
                            units.Add(fills[(int)player.position.x, i]);
                        }
                        // Example: player at (2,1), fills at (2,2) and (2,3), (2,4) empty,
                        // levelScale.y 5. Then units holds the player, (2,2) and (2,3), and the
                        // next square after the last piece, y 4, lies inside the grid.
                        if (units[units.Count - 1].position.y + 1 < levelScale.y)
                        {
                            // A lone player may step onto the target, but a run of fills may not
                            // be pushed onto the target's square.
                            if ((units.Count > 1 && target.position != new Vector2(units[units.Count - 1].position.x, units[units.Count - 1].position.y + 1)) || units.Count == 1)
                            {
                                movesCount++;

                                // The farthest piece moves first, so each square is free before
                                // the piece behind enters it. In the example, (2,3) goes to (2,4),
                                // then (2,2) to (2,3), then the player to (2,2).
                                units.Reverse();

                                foreach (UnitController item in units)
                                {
                                    cell = cells[(int)item.position.x, (int)item.position.y + 1];
                                    item.MoveTo(cell.gameObject.transform.position);
                                    if (item == player)
                                    {
                                        player.position = new Vector2((int)item.position.x, (int)item.position.y + 1);
                                    }
                                    else
                                    {
                                        // The slot moves before the fill's own position is
                                        // updated, because item.position still holds the old
                                        // square here. The update that follows lets
                                        // ChangeCellColor clear the new slot.
                                        fills[(int)item.position.x, (int)item.position.y + 1] = fills[(int)item.position.x, (int)item.position.y];
                                        fills[(int)item.position.x, (int)item.position.y] = null;
                                        fills[(int)item.position.x, (int)item.position.y + 1].position = new Vector2((int)item.position.x, (int)item.position.y + 1);
                                        // Colours are compared through their ToString text, which
                                        // matches when all four channels match.
                                        if (cell.color.ToString() == contrariColor.ToString())
                                        {
                                            ChangeCellColor(item, cell);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    break;

                case Direction.Down:
                    // Mirror of Up, going down along y: the run is gathered towards row 0, and the
                    // square beyond must have y of at least 0.
                    if ((int)player.position.y - 1 <= -1 || !(cells[(int)player.position.x, (int)player.position.y - 1].type == CellType.Cell && cells[(int)player.position.x, (int)player.position.y - 1].color.ToString() == contrariColor.ToString()))
                    {
                        for (int i = (int)player.position.y - 1; i > -1; i--)
                        {
                            if (fills[(int)player.position.x, i] == null)
                            {
                                break;
                            }
                            units.Add(fills[(int)player.position.x, i]);
                        }
                        if (units[units.Count - 1].position.y - 1 > -1)
                        {
                            if ((units.Count > 1 && target.position != new Vector2(units[units.Count - 1].position.x, units[units.Count - 1].position.y - 1)) || units.Count == 1)
                            {
                                movesCount++;

                                units.Reverse();

                                foreach (UnitController item in units)
                                {
                                    cell = cells[(int)item.position.x, (int)item.position.y - 1];
                                    item.MoveTo(cell.gameObject.transform.position);
                                    if (item == player)
                                    {
                                        player.position = new Vector2((int)item.position.x, (int)item.position.y - 1);
                                    }
                                    else
                                    {
                                        fills[(int)item.position.x, (int)item.position.y - 1] = fills[(int)item.position.x, (int)item.position.y];
                                        fills[(int)item.position.x, (int)item.position.y] = null;
                                        fills[(int)item.position.x, (int)item.position.y - 1].position = new Vector2((int)item.position.x, (int)item.position.y - 1);
                                        if (cell.color.ToString() == contrariColor.ToString())
                                        {
                                            ChangeCellColor(item, cell);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    break;

                case Direction.Right:
                    // Mirror of Up to the right along x, with levelScale.x as the bound.
                    if ((int)player.position.x + 1 >= levelScale.x || !(cells[(int)player.position.x + 1, (int)player.position.y].type == CellType.Cell && cells[(int)player.position.x + 1, (int)player.position.y].color.ToString() == contrariColor.ToString()))
                    {
                        for (int i = (int)player.position.x + 1; i < levelScale.x; i++)
                        {
                            if (fills[i, (int)player.position.y] == null)
                            {
                                break;
                            }
                            units.Add(fills[i, (int)player.position.y]);
                        }
                        if (units[units.Count - 1].position.x + 1 < levelScale.x)
                        {
                            if ((units.Count > 1 && target.position != new Vector2(units[units.Count - 1].position.x + 1, units[units.Count - 1].position.y)) || units.Count == 1)
                            {
                                movesCount++;

                                units.Reverse();

                                foreach (UnitController item in units)
                                {
                                    cell = cells[(int)item.position.x + 1, (int)item.position.y];
                                    item.MoveTo(cell.gameObject.transform.position);
                                    if (item == player)
                                    {
                                        player.position = new Vector2((int)item.position.x + 1, (int)item.position.y);
                                    }
                                    else
                                    {
                                        fills[(int)item.position.x + 1, (int)item.position.y] = fills[(int)item.position.x, (int)item.position.y];
                                        fills[(int)item.position.x, (int)item.position.y] = null;
                                        fills[(int)item.position.x + 1, (int)item.position.y].position = new Vector2((int)item.position.x + 1, (int)item.position.y);
                                        if (cell.color.ToString() == contrariColor.ToString())
                                        {
                                            ChangeCellColor(item, cell);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    break;

                case Direction.Left:
                    // Mirror of Right, going towards column 0.
                    if ((int)player.position.x - 1 <= -1 || !(cells[(int)player.position.x - 1, (int)player.position.y].color.ToString() == contrariColor.ToString()))
                    {
                        for (int i = (int)player.position.x - 1; i > -1; i--)
                        {
                            if (fills[i, (int)player.position.y] == null)
                            {
                                break;
                            }
                            units.Add(fills[i, (int)player.position.y]);
                        }
                        if (units[units.Count - 1].position.x - 1 > -1)
                        {
                            if ((units.Count > 1 && target.position != new Vector2(units[units.Count - 1].position.x - 1, units[units.Count - 1].position.y)) || units.Count == 1)
                            {
                                movesCount++;

                                units.Reverse();

                                foreach (UnitController item in units)
                                {
                                    cell = cells[(int)item.position.x - 1, (int)item.position.y];
                                    item.MoveTo(cell.gameObject.transform.position);
                                    if (item == player)
                                    {
                                        player.position = new Vector2((int)item.position.x - 1, (int)item.position.y);
                                    }
                                    else
                                    {
                                        fills[(int)item.position.x - 1, (int)item.position.y] = fills[(int)item.position.x, (int)item.position.y];
                                        fills[(int)item.position.x, (int)item.position.y] = null;
                                        fills[(int)item.position.x - 1, (int)item.position.y].position = new Vector2((int)item.position.x - 1, (int)item.position.y);
                                        if (cell.color.ToString() == contrariColor.ToString())
                                        {
                                            ChangeCellColor(item, cell);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    break;
            }
            // The label is refreshed even when the request moved nothing.
            movesText.text = movesString + movesCount;

            // Checked after every request, so the level completes as soon as the player stands on
            // the target's square.
            if (player.position == target.position)
            {
                levelComplete = true;
                LevelComplete();
            }
        }
    }
    /// <summary>
    /// Hides the consumed fill, repaints the cell with the friendly pair and clears the fill's
    /// slot. Clearing the right slot relies on fill.position already holding the square the fill
    /// moved to.
    /// </summary>
    private void ChangeCellColor(UnitController fill, UnitController cell)
    {
        fill.Disable();
        cell.ChangeColor(friendlyColor, subFriendlyColor);
        fills[(int)fill.position.x, (int)fill.position.y] = null;
    }

    /// <summary>
    /// Resets the move counter and starts the fade that rebuilds the board. The label is one-based,
    /// so index 0 shows 1, and index 0 also brings up the tutorial.
    /// </summary>
    public void LoadLevel(int levelIndex)
    {
        if (levelIndex == 0)
        {
            tutorial = Instantiate(tutorialPrefab, canvas);
        }

        this.levelIndex = levelIndex;
        movesCount = 0;
        movesText.text = movesString + movesCount;
        StartCoroutine(WaitForFading());
        levelText.text = "" + (levelIndex + 1);
    }

    void Update()
    {
    }

    /// <summary>
    /// Rebuilds the current level from its texture and drops all moves; an existing tutorial is
    /// kept and no new one is created.
    /// </summary>
    public void RestartLevel()
    {
        movesCount = 0;
        movesText.text = movesString + movesCount;
        StartCoroutine(WaitForFading());
        levelText.text = "" + (levelIndex + 1);
    }

    /// <summary>
    /// fills is indexed with the bounds of cells, so it must be at least as large. If cells is
    /// already null, nothing is destroyed. The method returns true in every case, so the test in
    /// WaitForFading always passes.
    /// </summary>
    public bool DestroyScene()
    {
        if (cells != null)
        {
            for (int i = 0; i < cells.GetLength(0); i++)
            {
                for (int j = 0; j < cells.GetLength(1); j++)
                {

                    if (cells[i, j] != null)
                    {
                        Destroy(cells[i, j].gameObject);
                    }
                    if (fills[i, j] != null)
                    {
                        Destroy(fills[i, j].gameObject);
                    }
                }
            }
            if (player != null)
            {
                Destroy(player.gameObject);
            }
            if (target != null)
            {
                Destroy(target.gameObject);
            }
            fills = null;
            cells = null;
            target = null;
            player = null;
        }
        return true;
    }

    /// <summary>
    /// The interstitial is requested straight away, while the save and the advance wait inside the
    /// coroutine.
    /// </summary>
    private void LevelComplete()
    {
        Debug.Log("so level is done ! " + levelIndex);
        levelComplete = true;
        StartCoroutine(WaitForLevelComplete());
        sceneController.ShowInterstitial();
    }

    /// <summary>
    /// Returns the board cell next to the player in the given direction, or null when that square
    /// lies outside the grid; player must be set.
    /// </summary>
    public UnitController GetCellAroundPlayer(Direction direction)
    {
        switch (direction)
        {
            case Direction.Left:
                if ((int)player.position.x - 1 > -1)
                {
                    return cells[(int)player.position.x - 1, (int)player.position.y];
                }
                break;

            case Direction.Right:
                if ((int)player.position.x + 1 < levelScale.x)
                {
                    return cells[(int)player.position.x + 1, (int)player.position.y];
                }
                break;

            case Direction.Up:
                if ((int)player.position.y + 1 < levelScale.y)
                {
                    return cells[(int)player.position.x, (int)player.position.y + 1];
                }
                break;

            case Direction.Down:
                if ((int)player.position.y - 1 > -1)
                {
                    return cells[(int)player.position.x, (int)player.position.y - 1];
                }
                break;

        }
        return null;
    }

    /// <summary>
    /// Plays the fade, waits 0.433 s, then clears the old board and builds levels[levelIndex] from
    /// its texture. An index past the end of levels builds nothing, except 1000, which shows the
    /// game-done object and fades back out.
    /// </summary>
    private IEnumerator WaitForFading()
    {
        fadingGameObject.Play("FadeIn");
        yield return new WaitForSeconds(0.433f);
        if (DestroyScene())
        {
            Debug.Log(levelIndex);
            if (levelIndex < sceneBuilder.levels.Length)
            {
                if (sceneBuilder.levels[levelIndex] != null)
                {
                    sceneBuilder.BuildScene(sceneBuilder.levels[levelIndex].levelTexture);
                }
            }
            else if (levelIndex == 1000)
            {
                gameDoneObject.SetActive(true);
                fadingGameObject.Play("FadeOut");
            }
        }
    }
    private IEnumerator WaitForLevelComplete()
    {
        GameObject star = null;
        // Progress is recorded only when at least one move was made and the level's minMoves is
        // nonzero. Otherwise the coroutine only logs, and levelComplete stays set with nothing
        // saved and no advance.
        if(movesCount != 0 && sceneBuilder.levels[levelIndex].minMoves != 0){
        Debug.Log("in level complete");
        float wait = 0.5f;
        // A star is earned once per level when the moves are within minMoves. With minMoves 4,
        // finishing in 4 moves awards it and waits 1 s, while 5 moves gives no star and a 0.5 s
        // wait.
        if (movesCount <= sceneBuilder.levels[levelIndex].minMoves && SceneController.hasStar[levelIndex] == false)
        {
            SceneController.hasStar[levelIndex] = true;
            star = Instantiate(starGameObject, movesTextPlaceTransform);
            wait = 1f;
        }
        SceneController.levelDone[levelIndex] = true;
        sceneController.Save(levelIndex);
        yield return new WaitForSeconds(wait);
        // The next index is bounded by the length of levelDone, not of levels. On the last level
        // the game returns to the Levels scene instead.
        if (levelIndex + 1 < SceneController.levelDone.Length)
        {
            levelIndex++;
            LoadLevel(levelIndex);
            levelComplete = false;
            // LoadLevel has already started its fade coroutine here, so the star and the tutorial
            // are removed as the fade begins.
            if (star != null)
            {
                Destroy(star);
            }
            if (tutorial != null)
            {
                Destroy(tutorial);
            }
        }
        else
        {
            sceneController.LoadScene("Levels", -1);
        }
        }
        else{
            Debug.Log(movesCount);
        }
    }
}
