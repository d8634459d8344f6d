/*
 * Builds a level grid from a texture in which each pixel is one cell, and its color picks the
 * prefabs placed at that grid position. Start copies the palette to the GameController and
 * measures the visible world width and height at a depth of 10. BuildScene fits the cell size to
 * the screen minus margins, capped at maxCellSize. It then places the border lines and the fading
 * backdrop and allocates the GameController grids. Finally, CreateUnit places and registers each
 * object. Start must run before BuildScene, because cell sizes depend on the screen measurement.
 */
using UnityEngine;

public class SceneBuilder : MonoBehaviour
{
    [HideInInspector]
    public Level[] levels = new Level[100];

    public Animator fadingGameObject;
    public Transform cellLineTop, cellLineBottom;
    public float cellLineDistance;

    public Color32 friendlyColor, contrariColor, subFriendlyColor, subContrariColor;

    public GameController gameController;
    public TouchController touchController;

    public GameObject cellPrefab, fillPrefab, playerPrefab, targetPrefab;

    float cellSize, cellDistance = 0.1F, cellSizeY;
    float screenWidth, screenHeight;
    float startCoordinateX, startCoordinateY;
    public float maxCellSize = 1f;
    float targetScalingMultiplier = 1.25f;
    float playerScalingMultiplier = 2.9f;

    public float screenDistanceX, screenDistanceY;

    // Start is called before the first frame update
    void Start()
    {
        gameController.contrariColor = contrariColor;
        gameController.friendlyColor = friendlyColor;
        gameController.subContrariColor = subContrariColor;
        gameController.subFriendlyColor = subFriendlyColor;

        // The top-right screen corner is projected 10 units in front of the camera; doubling its
        // absolute coordinate gives the full span when the camera is centered on the world origin.
        screenWidth = Mathf.Abs(Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 10)).x * 2);
        screenHeight = Mathf.Abs(Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 10)).y * 2);        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void BuildScene(Texture2D level)
    {
        // This is reset because a later line replaces it with an absolute gap; without the reset,
        // a second build would treat that gap as the ratio.
        cellDistance = 0.1F;
        gameController.levelScale = new Vector2(level.width, level.height);

        // Each cell needs its size plus a 10% gap; for a screen 10 wide, margins of 1 and a level
        // 8 wide, this gives (10-2)/(8+0.8) ≈ 0.909.
        cellSize = (screenWidth - (screenDistanceX * 2)) / (level.width + level.width * cellDistance);
        cellSizeY = (screenHeight - (screenDistanceY * 2)) / (level.height + level.height * cellDistance);
        // Taking the smaller of the two sizes keeps the grid inside both dimensions before the cap
        // applies.
        cellSize = Mathf.Min(cellSizeY, cellSize);
        if (cellSize > maxCellSize) {
            cellSize = maxCellSize;
        }
        // This turns the ratio into world units: 0.909 × 0.1 ≈ 0.091.
        cellDistance = cellSize * cellDistance;
        fadingGameObject.transform.localScale = new Vector3(level.width * cellSize + level.width * cellDistance, cellLineDistance * 2 + level.height * cellSize + level.height * cellDistance, 1);

        gameController.cells = new UnitController[level.width, level.height];
        gameController.fills = new UnitController[level.width, level.height];

        cellLineTop.localScale = new Vector2(level.width * cellSize + level.width * cellDistance - cellDistance, cellLineTop.localScale.y);
        // The lines sit cellLineDistance above and below the grid's half height, where the height
        // excludes the trailing gap.
        cellLineTop.position = new Vector2(cellLineTop.transform.position.x, (level.height * cellSize + level.height * cellDistance - cellDistance) / 2 + cellLineDistance);

        cellLineBottom.localScale = new Vector2(level.width * cellSize + level.width * cellDistance - cellDistance, cellLineBottom.localScale.y);
        cellLineBottom.position = new Vector2(cellLineBottom.transform.position.x, -(level.height * cellSize + level.height * cellDistance - cellDistance) / 2 - cellLineDistance);

        // This centers the grid on the origin: with 8 cells of 0.909 and gaps of 0.091 the total
        // is 8, so the first center is -4 + 0.45 + 0.05 = -3.5, and later cells step by 1.
        startCoordinateX = -(cellSize * level.width + cellDistance * level.width) / 2 + cellSize / 2 + cellDistance / 2;
        startCoordinateY = -(cellSize * level.height + cellDistance * level.height) / 2 + cellSize / 2 + cellDistance / 2;

        for (int width = 0; width < level.width; width++)
        {
            for (int height = 0; height < level.height; height++)
            {
                Vector2 coordinates = new Vector2(width, height);
                Color32 pixel = level.GetPixel(width, height);

                // Pixels must match these exact colors; any other color leaves that position
                // empty.
                if (pixel == Color.black)
                {
                    CreateUnit(cellPrefab, contrariColor, coordinates, 1);
                }
                else if (pixel == Color.blue)
                {
                    // The overlay gets z -1 and the cell beneath it z 1, so both share one grid
                    // position at different depths.
                    CreateUnit(fillPrefab, contrariColor, coordinates, -1);
                    CreateUnit(cellPrefab, friendlyColor, coordinates, 1);
                }
                else if (pixel == Color.red)
                {
                    CreateUnit(playerPrefab, contrariColor, coordinates, -1);
                    CreateUnit(cellPrefab, friendlyColor, coordinates, 1);
                }
                else if (pixel == Color.green)
                {
                    CreateUnit(targetPrefab, contrariColor, coordinates, -1);
                    CreateUnit(cellPrefab, friendlyColor, coordinates, 1);
                }
                else if (pixel == Color.white)
                {
                    CreateUnit(cellPrefab, friendlyColor, coordinates, 1);
                }
            }
        }

        fadingGameObject.Play("FadeOut");
    }

    void CreateUnit(GameObject prefab, Color color, Vector2 coordinates, int z)
    {
        GameObject obj = Instantiate(prefab);
        UnitController controller = obj.GetComponent<UnitController>();

        obj.GetComponent<SpriteRenderer>().color = color;
        obj.transform.parent = this.transform;
        controller.color = color;
        controller.position = coordinates;
        // World position = start coordinate + grid index × (cell size + gap).
        obj.transform.position = new Vector3(startCoordinateX + coordinates.x * (cellSize + cellDistance), startCoordinateY + coordinates.y * (cellSize + cellDistance), z);
        obj.transform.localScale = new Vector2(cellSize, cellSize);

        // This switches on the prefab asset's name, so prefabs must be named exactly like this; an
        // unmatched one is placed but not registered.
        switch (prefab.name)
        {
            case "cell":
                controller.type = CellType.Cell;
                // The cell prefab must have a child sprite at index 0; it is tinted with the sub
                // color that matches the cell's color.
                GameObject subCell = obj.transform.GetChild(0).gameObject;
                if (color == friendlyColor) {
                    subCell.GetComponent<SpriteRenderer>().color = subFriendlyColor;
                } else {
                    subCell.GetComponent<SpriteRenderer>().color = subContrariColor;
                }
                
                // A cell is stored by grid coordinates; a second cell at the same position would
                // replace the first.
                gameController.cells[(int)coordinates.x, (int)coordinates.y] = controller;
                return;
            case "fill":
                // Fill and player shrink by 2.9 and target by 1.25, so a 0.909 cell gives a player
                // of about 0.31 and a target of about 0.73.
                obj.transform.localScale /= playerScalingMultiplier;
                controller.type = CellType.Fill;
                gameController.fills[(int)coordinates.x, (int)coordinates.y] = controller;
                return;
            case "player":
                obj.transform.localScale /= playerScalingMultiplier;
                controller.type = CellType.Player;
                // Only one player is kept; with several red pixels, the last one visited in
                // column-then-row order wins.
                gameController.player = controller;
                touchController.player = controller;
                return;
            case "target":
                obj.transform.localScale /= targetScalingMultiplier;
                controller.type = CellType.Target;
                gameController.target = controller;
                return;
            default:
                return;
        }
    }

}
