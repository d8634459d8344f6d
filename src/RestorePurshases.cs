/*
 * Drives a popup panel whose restore and remove-ads buttons forward to the Purchaser found by tag.
 * The background button and the Home, Escape and Menu keys close it with FadeIn, which plays the
 * closing animation and then shrinks the panel to zero scale. FadeOut restores the scale and plays
 * the opening animation. ChangeLanguage swaps the two button labels between the Russian and
 * English constants.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;

public class RestorePurshases : MonoBehaviour
{
    private Animator animator;
    public Image mainBlock;
    private Purchaser purchaser;
    public Button restore;
    public Button removeAds;
    public Button bgButton;
    public TextMeshProUGUI removeAdsText;
    public TextMeshProUGUI restoreText;
    private const string engRestore = "Restore Purchases";
    private const string ruRestore = "Восстановить покупки";
    private const string engAdFree = "Remove Ads";
    private const string ruAdFree = "Убрать рекламу";
    


    // Start is called before the first frame update
    void Start()
    {
        purchaser = GameObject.FindGameObjectWithTag("Purchaser").GetComponent<Purchaser>();
        animator = GetComponent<Animator>();

        restore.onClick.AddListener(() => {
            purchaser.RestorePurchases();
        });

        removeAds.onClick.AddListener(() => {
            purchaser.BuyNonConsumable();
        });

        bgButton.onClick.AddListener(() => {
            FadeIn();
        });
    }

    // Update is called once per frame
    void Update()
    {
        // GetKey stays true on every frame while a key is held, so FadeIn and a new coroutine
        // start again on each such frame.
        if (Input.GetKey(KeyCode.Home) || Input.GetKey(KeyCode.Escape) || Input.GetKey(KeyCode.Menu))
        {
            FadeIn();
        }
    }

    /// <summary>
    /// Passing true writes the Russian labels and false writes the English ones.
    /// </summary>
    public void ChangeLanguage(Boolean languageEng) {
        if (languageEng) {
            removeAdsText.text = ruAdFree;
            restoreText.text = ruRestore;
        } else {
            removeAdsText.text = engAdFree;
            restoreText.text = engRestore;
        }
    }
    
    public void FadeIn()
    {
        animator.Play("FadeInConsent");
        StartCoroutine(WaitForFadeIn());
    }

    public void FadeOut()
    {
        // The scale is reset first so the panel is visible again; the animator check covers calls
        // made before Start has assigned it.
        transform.localScale = Vector2.one;
        if (animator != null)
        {
            animator.Play("FadeOutConsent");
        }
    }

    IEnumerator WaitForFadeIn()
    {
        // After 0.583 seconds the panel is collapsed to zero scale, following the closing
        // animation.
        yield return new WaitForSeconds(0.583f);
        transform.localScale = Vector2.zero;
    }
}
