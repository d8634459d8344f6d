/*
 * Drives a rating popup in which the yes, later and never buttons and each star forward to
 * SceneController. A star click also tints that star and all stars before it with colorLight. The
 * listeners read sceneController only when clicked, which lets Start look it up after registering
 * them. FadeIn and FadeOut behave as in the consent popup: one collapses the panel after its clip
 * and shows the banner, the other restores the scale and hides the banner.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RateGameController : MonoBehaviour
{
    public Color32 colorLight;

    public Button[] stars;
    public Image mainBlock;

    private SceneController sceneController;

    private Animator animator;

    public Button yesButton;
    public Button laterButton;
    public Button neverButton;

    void Start()
    {
        yesButton.onClick.AddListener(() => { sceneController.Rate(); });
        laterButton.onClick.AddListener(() => { sceneController.LaterShowRate(); });
        neverButton.onClick.AddListener(() => { sceneController.NeverShowRate(); });
        for (int i = 0; i < stars.Length; i++)
        {
            // A for loop shares i across its iterations, so each star copies it into count for its
            // own lambda. Star i lights i + 1 stars: the third star, i = 2, tints stars 0 to 2.
            int count = i + 1;
            stars[i].onClick.AddListener(() => { sceneController.Rate(); StarsLight(count); });
        }
        animator = GetComponent<Animator>();
        sceneController = GameObject.FindGameObjectWithTag("GameManager").GetComponent<SceneController>();
    }

    private void StarsLight(int count)
    {
        for (int i = 0; i < count; i++)
        {
            stars[i].image.color = colorLight;
        }
    }

    public void FadeIn()
    {
        Debug.Log("Fading");
        animator.Play("FadeInConsent");
        StartCoroutine(WaitForFadeIn());
        sceneController.ShowBanner();

    }

    public void FadeOut()
    {
        Debug.Log("Unfading");

        if (sceneController == null)
        {
            sceneController = GameObject.FindGameObjectWithTag("GameManager").GetComponent<SceneController>();
        }
        sceneController.HideBanner();
        this.transform.localScale = Vector2.one;
        if (animator != null)
        {
            animator.Play("FadeOutConsent");
        }
    }

    private IEnumerator WaitForFadeIn()
    {
        yield return new WaitForSeconds(0.583f);
        this.transform.localScale = Vector2.zero;
    }

    public void SetColor(Color32 color)
    {
        mainBlock.color = color;
    }
}
