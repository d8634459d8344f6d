/*
 * Wires the Button on the same object to a SceneController action chosen by its ButtonType, in
 * Start. Each listener reads what it needs, such as child text or colour, only when it is clicked.
 * Every button, whatever its type, also gets a second listener that plays the click sound. That
 * listener is registered after the typed one, so it fires after it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

public class ButtonsController : MonoBehaviour
{

    public SceneController sceneController;
    public ButtonType buttonType;

    private void Start()
    {
        // Fails with a null reference if no object tagged GameManager exists or it has no
        // SceneController. Every listener below depends on this field.
        sceneController = GameObject.FindGameObjectWithTag("GameManager").GetComponent<SceneController>();
        switch (buttonType)
        {
            case ButtonType.Back:
                gameObject.GetComponent<Button>().onClick.AddListener(() => { sceneController.LoadScene("Menu", -1); });
                break;
            case ButtonType.Levels:
                gameObject.GetComponent<Button>().onClick.AddListener(() => { sceneController.LoadScene("Levels", -1); });
                break;
            case ButtonType.GameLevel:
                gameObject.GetComponent<Button>().onClick.AddListener(() => { sceneController.LoadScene("Game", -1); });
                break;
            case ButtonType.Restart:
                gameObject.GetComponent<Button>().onClick.AddListener(() => { sceneController.RestartLevel(); });
                break;
            case ButtonType.Menu:
                gameObject.GetComponent<Button>().onClick.AddListener(() => { sceneController.LoadScene("Menu", -1); });
                break;
            case ButtonType.Level:
                // The child label holds a 1-based number, so a label of 3 loads level index 2. The
                // text is parsed at click time, and a non-numeric label makes int.Parse throw.
                gameObject.GetComponent<Button>().onClick.AddListener(() => { sceneController.LoadScene("Game", int.Parse(gameObject.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text) - 1); });
                break;
            case ButtonType.ColorChange:
                gameObject.GetComponent<Button>().onClick.AddListener(() => { sceneController.ChangeBGColor(transform.GetChild(0).GetComponent<Image>().color); });
                break;
            case ButtonType.Sound:
                // Sets the icon once at Start with false; each click calls the same method with
                // true.
                sceneController.ChangeSound(gameObject.GetComponent<Image>(), false);
                gameObject.GetComponent<Button>().onClick.AddListener(() => { sceneController.ChangeSound(gameObject.GetComponent<Image>(), true); });
                break;
            case ButtonType.Music:
                sceneController.ChangeMusic(gameObject.GetComponent<Image>(), false);
                gameObject.GetComponent<Button>().onClick.AddListener(() => { sceneController.ChangeMusic(gameObject.GetComponent<Image>(), true); });
                break;
            case ButtonType.ConsentShow:
                gameObject.GetComponent<Button>().onClick.AddListener(() => { sceneController.ShowConsent(); });
                break;
            case ButtonType.Reset:
                gameObject.GetComponent<Button>().onClick.AddListener(
                    () => 
                    { 
                        // Clears every PlayerPrefs key before returning to the menu.
                        PlayerPrefs.DeleteAll();
                        sceneController.LoadScene("Menu", -1);
                    });
                break;
            default:
                break;
        }
        gameObject.GetComponent<Button>().onClick.AddListener(() => { sceneController.PlaySound(); });
    }

    private void Update()
    {
       
    }
}
