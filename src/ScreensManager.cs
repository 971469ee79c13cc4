/*
 * A single instance shows one UI screen at a time, writes the money total into the three score
 * texts and tweens the capacity bar. Other scripts reach it through the static Instance.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ScreensManager : MonoBehaviour {

    public GameObject endScreen, gameScreen, mainScreen, passScreen;
    public Text endScreenScore, gameScreenScore, passScreenScore, levelPassedText;

    public Image capacity;

    private GameObject currentScreen;

    public static ScreensManager Instance;

    private void Awake() {
        if (Instance) {
            Destroy(gameObject);
        } else {
            Instance = this;
        }

        // The main screen counts as already visible, so the first ChangeScreen call hides it.
        currentScreen = mainScreen;
    }

    public void ChangeScreen(Screens screen) {
        currentScreen.SetActive(false);

        switch (screen) {
            case Screens.MAIN:
                currentScreen = mainScreen;
                break;
            case Screens.GAME:
                currentScreen = gameScreen;
                break;
            case Screens.END:
                currentScreen = endScreen;
                break;
            case Screens.PASS:
                currentScreen = passScreen;
                // The level number is read from GameManager at switch time, so the current level
                // must be set before showing this screen.
                levelPassedText.text = "LEVEL " + GameManager.Instance.currentLevel.levelNo + " PASSED!";
                break;
        }

        currentScreen.SetActive(true);
    }

    public void UpdateTexts() {
        string symbol = "$";
        endScreenScore.text = symbol + GameManager.Instance.Money;
        gameScreenScore.text = symbol + GameManager.Instance.Money;
        passScreenScore.text = symbol + GameManager.Instance.Money;
    }

    public void ChangeCapacity(float ratio) {
        // Tweens the fill to ratio over 0.2 seconds; callers pass capacity over its maximum, so 50
        // of 100 gives a half-filled bar.
        capacity.DOFillAmount(ratio, 0.2f);
    }
}
