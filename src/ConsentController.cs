/*
 * Runs a consent popup whose Start sizes the panel to the canvas and hooks up its buttons. Yes and
 * no record the choice through SceneController.setAd and then hide the popup. The other buttons
 * open an external web page, hand over to the RestorePurshases panel, or toggle the language. The
 * toggle swaps every label between English and Russian constants and forwards the current choice
 * to RestorePurshases. FadeIn plays its clip, shows the banner and collapses the panel to zero
 * scale after a wait; FadeOut restores the scale, hides the banner and plays the other clip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using TMPro;

public class ConsentController : MonoBehaviour
{

    /// <summary>
    /// Second panel that receives the remove-ads action, the language toggle and the panel colour.
    /// Nothing here looks it up, so it must be assigned in the Inspector.
    /// </summary>
    public RestorePurshases restorePurshases;

    private Animator animator;

    public Button yesButton;
    public Button noButton;
    public Button learnMoreButton;
    public Button adFreeButton;

    public Button languageButton;
    public TextMeshProUGUI lang;
    public TextMeshProUGUI adfree, yes, no, main, learnMore, afterNo;
    public Image mainBlock;
    public RectTransform mainText, bottomText;

    /// <summary>
    /// True while English is selected; ChangeLanguage reads it before flipping it.
    /// </summary>
    private bool languageEng = true;


    [HideInInspector]
    public SceneController sceneController;

    private const string engMain = "Appodeal and its partners may collect and process personal data such as device identifiers, location data, and other demographic and interest data to provide advertising experience tailored to you. By consenting to this improved ad experience, you'll see ads that Appodeal and its partners believe are more relevant to you. By agreeing, you confirm that you are over the age of 16 and would like a personalized ad experience.";
    private const string ruMain = "Appodeal и его партнеры могут собирать и обрабатывать персональные данные, такие как идентификаторы устройств, данные о местоположении и другие демографические данные, чтобы показывать подходящую вам рекламу. Согласившись на это, реклама в приложении, по мнению Appodeal и его партнеров, будет более актуальна для вас. Соглашаясь, вы подтверждаете, что вы старше 16 лет и хотите видеть персонализированную рекламу.";
    private const string engYes = "Yes, I agree";
    private const string ruYes = "Я согласен";
    private const string engNo = "No, thank you";
    private const string ruNo = "Нет, спасибо";
    private const string engAfterNo = "I understand that i will still see ads, but they may not be as relevant to my interests.";
    private const string ruAfterNo = "Я понимаю, что все равно буду видеть рекламу, но она может быть не интересна мне.";
    private const string engLearnMore = "Learn More";
    private const string ruLearnMore = "Узнать Больше";
    private const string engAdFree = "Remove Ads";
    private const string ruAdFree = "Убрать рекламу";

    RectTransform canvas;
    void Start()
    {
        canvas = GameObject.FindGameObjectWithTag("Canvas").GetComponent<RectTransform>();
        animator = GetComponent<Animator>();
        sceneController = GameObject.FindGameObjectWithTag("GameManager").GetComponent<SceneController>();

        RectTransform rt = mainBlock.GetComponent<RectTransform>();
        // The panel takes 85% of the canvas width and 90% of its height, and the main text is 50
        // units narrower than the panel. On a 1000 by 2000 canvas that gives an 850 by 1800 panel
        // and 800-wide text, with the bottom text set to the same width.
        rt.sizeDelta = new Vector2(canvas.sizeDelta.x * 0.85f, canvas.sizeDelta.y * 0.9f);
        mainText.sizeDelta = new Vector2(rt.sizeDelta.x - 50, mainText.sizeDelta.y);
        bottomText.sizeDelta = new Vector2(mainText.sizeDelta.x, bottomText.sizeDelta.y);

        yesButton.onClick.AddListener(() =>
        {
            sceneController.setAd(true);
            FadeIn();
        });
        noButton.onClick.AddListener(() =>
        {
            sceneController.setAd(false);
            FadeIn();
        });
        learnMoreButton.onClick.AddListener(() => { Application.OpenURL("https://www.appodeal.com/privacy-policy"); });
        adFreeButton.onClick.AddListener(() => { RemoveAds(); });
        languageButton.onClick.AddListener(() => { ChangeLanguage(); });


    }

    void Update()
    {

    }

    void RemoveAds()
    {
        restorePurshases.FadeOut();
    }

    private void ChangeLanguage()
    {
        // Receives the value before the flip, so while English is showing it gets true as this
        // panel switches to Russian.
        restorePurshases.ChangeLanguage(languageEng);
        if (languageEng)
        {
            languageEng = false;
            // The language button shows the language the next click will switch to.
            lang.text = "Eng";
            adfree.text = ruAdFree;
            yes.text = ruYes;
            no.text = ruNo;
            main.text = ruMain;
            learnMore.text = ruLearnMore;
            afterNo.text = ruAfterNo;
        }
        else
        {
            languageEng = true;
            lang.text = "Ru";
            adfree.text = engAdFree;
            yes.text = engYes;
            no.text = engNo;
            main.text = engMain;
            learnMore.text = engLearnMore;
            afterNo.text = engAfterNo;
        }
    }

    public void SetColor(Color32 color)
    {
        mainBlock.color = color;
        restorePurshases.mainBlock.color = color;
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

        // Lets FadeOut run on an object whose Start has not run yet. The animator check below
        // serves the same case, and then only the scale is restored.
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
        // After the wait the panel is collapsed to zero scale; FadeOut sets it back to one.
        yield return new WaitForSeconds(0.583f);
        this.transform.localScale = Vector2.zero;
    }
}
