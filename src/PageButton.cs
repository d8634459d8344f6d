/*
 * Turns a button into a level-select page control: Start finds the LevelsBuilder by tag and adds a
 * click listener that runs its fade-and-rebuild coroutine for the next, previous or a fixed page.
 */
using UnityEngine;
using UnityEngine.UI;

public class PageButton : MonoBehaviour
{

    public bool nextPage;
    public bool previousPage;

    public int page;

    private LevelsBuilder levelsBuilder;

    // Start is called before the first frame update
    void Start()
    {

        levelsBuilder = GameObject.FindGameObjectWithTag("LevelsBuilder").GetComponent<LevelsBuilder>();

        // nextPage wins if both flags are set; with neither set, the fixed page field is used.
        if (nextPage) {
            gameObject.GetComponent<Button>().onClick.AddListener( 
                delegate {
                    // The current page is read at click time, and WaitForFading ignores
                    // out-of-range pages such as -1.
                    StartCoroutine(levelsBuilder.WaitForFading(levelsBuilder.page + 1)); }
                );

        } else if(previousPage) {

            gameObject.GetComponent<Button>().onClick.AddListener(
                delegate {
                    StartCoroutine(levelsBuilder.WaitForFading(levelsBuilder.page - 1)); }
                );
        } else {
            gameObject.GetComponent<Button>().onClick.AddListener(
                delegate {
                    StartCoroutine(levelsBuilder.WaitForFading(page)); }
                );
        }

    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
