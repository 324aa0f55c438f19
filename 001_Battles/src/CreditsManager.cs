/*
 * Shows a list of credits objects one at a time. The first appears two seconds after load, and
 * each nextItem call advances to the next. It also offers leaving to the main menu, or back into
 * the game through the map-change splash scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CreditsManager : MonoBehaviour {
    public GameObject[] creditsItems;
    public int currentIndex = 0;
    public static bool FROM_MAIN_MENU = false;

    private void Start() {
        StartCoroutine(waitToStart());
    }

    public IEnumerator waitToStart() {
        // Starting at -1 lets the first nextItem show element 0 without hiding anything.
        currentIndex = -1;

        yield return new WaitForSeconds(2);
        this.nextItem();
    }

    void Update() {
    }

    public void returnToGame() {
        PlayerMain.REF.futureDoorway = new Doorway("Kyeroh");
        SplashScreenManager.ADTIME = ManageAdsPackage.EAdTime.MapChange;
        Application.LoadLevel("MapChangeSplashScreen");
    }

    public void goToMainMenu() {
        Application.LoadLevel("MenuScene");
    }

    public void nextItem() {
        if (currentIndex >= 0 && creditsItems != null && currentIndex < creditsItems.Length) {
            creditsItems[currentIndex].gameObject.SetActive(false);
        }

        currentIndex++;
        // From the main menu, odd indices are skipped, giving 0, 2, 4 and so on. Once the index
        // passes the end, nothing more is shown.
        if (currentIndex % 2 == 1 && FROM_MAIN_MENU == true) {
            currentIndex++;
        }
        if (creditsItems != null && currentIndex < creditsItems.Length && creditsItems[currentIndex].gameObject != null)
            creditsItems[currentIndex].gameObject.SetActive(true);
    }
}
