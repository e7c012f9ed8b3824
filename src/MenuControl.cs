/*
 * Manages the menu screens that are direct children of this object, which survives scene loads.
 * ShowMenu, Hide and HideCurrent run as coroutines. Showing plays tween groups 0 and 1 forward;
 * hiding plays group 0 backward and waits one real-time second before deactivating, and a show of
 * a menu that is still active waits for that. current holds the visible menu and menuHistory the
 * screens to go back through, with transient screens left out. ButtonClicked turns a pressed
 * button's object name into GameControl calls or menu changes, and after the app resumes
 * CheckMenuOnscreen restores a menu if none is showing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MenuControl : MonoBehaviour
{
    public List<Transform> menus;
    private Transform current;
    public List<string> menuHistory;
    public bool buttonReady = true;
    public string menuName = "loading";

    GameControl gameControl;

    bool firstTime = true;


    void Awake()
    {
        // Keeps this menu object across scene loads.
        DontDestroyOnLoad(this);
        // Each direct child is appended to menus and deactivated; menus are found later by these
        // children's names.
        foreach (Transform t in transform)
        {
            menus.Add(t);
            t.gameObject.SetActive(false);
        }
    }

    void Start()
    {
        gameControl = FindObjectOfType(typeof(GameControl)) as GameControl;
    }

    public void BackOrQuit()
    {
        // On the map with non-touch control, back opens Options. Elsewhere it toggles Quit: from
        // Quit it reopens the newest history entry, otherwise it opens Quit. It does nothing with
        // empty history or no current menu.
        if (menuName == "Map" && eInput.controlType != "touch")
        {
            HideCurrent();
            ShowMenu("Options");
        }
        else if (menuHistory.Count > 0 && current != null)
        {
            if (current.name == "Quit")
            {
                HideCurrent();
                ShowMenu(menuHistory[menuHistory.Count - 1]);
            }
            else
            {
                HideCurrent();
                ShowMenu("Quit");
            }
        }
    }

    void GoBack()
    {
        if (menuHistory.Count > 0)
        {

            // Pops the entry only if it is the menu showing, then shows the one below. For
            // example, history [Map, Options] with Options showing returns to Map, while a screen
            // kept out of history returns to the menu it came from.
            if (current.name == menuHistory[menuHistory.Count - 1])
            {
                menuHistory.RemoveAt(menuHistory.Count - 1);
            }

            HideCurrent();
            if (menuHistory.Count > 0)
            {
                ShowMenu(menuHistory[menuHistory.Count - 1]);
            }
        }
    }

    public void ButtonClicked(GameObject button)
    {
        // Ignored while buttonReady is false; accepted clicks call ButtonTimer(1) first.
        if (!gameControl.buttonReady)
        {
            return;
        }

        gameControl.ButtonTimer(1);

        // Dispatches on the pressed object's name; unknown names do nothing beyond the timer.
        switch (button.transform.name)
        {
            case "TuteHead":
                gameControl.ChangeControls("head");
                gameControl.AdvanceTutorial();
                break;
            case "TuteTilt":
                gameControl.ChangeControls("tilt");
                gameControl.AdvanceTutorial();
                break;
            case "TuteSwipe":
                gameControl.ChangeControls("swipe");
                gameControl.AdvanceTutorial();
                break;
            case "Controls":
                gameControl.ChangeControls("next");
                // Lets child items refresh their display after the setting changes.
                this.BroadcastMessage("UpdateDisplayItems", SendMessageOptions.DontRequireReceiver);
                break;
            case "Quit":
                gameControl.QuitGame();
                break;
            case "Social":
                gameControl.SocialShow();
                break;
            case "PromoYes":
                HideCurrent();
                ShowMenu("Map");
                Application.OpenURL(PromoControl.offerURL);
                break;
            case "Credits":
                HideCurrent();
                ShowMenu("Credits");
                break;
            case "tokenvideo":
                gameControl.PlayVideo("AwardTokens");
                break;
            // These three item ids go to ShopBuy unchanged.
            case "token1":
            case "token2":
            case "sun1":
                gameControl.ShopBuy(button.transform.name);
                break;
            case "sunsvideo":
                gameControl.PlayVideo("AwardLives");
                break;
            case "Cancel":
                GoBack();
                break;
            case "CheatToggle":
                gameControl.CheatsActivate(!gameControl.cheatsOn);
                this.BroadcastMessage("UpdateDisplayItems", SendMessageOptions.DontRequireReceiver);
                break;
            case "MusicToggle":
                gameControl.MusicActivate(!gameControl.music);
                this.BroadcastMessage("UpdateDisplayItems", SendMessageOptions.DontRequireReceiver);
                break;
            case "SoundToggle":
                gameControl.SoundActivate(!gameControl.sound);
                this.BroadcastMessage("UpdateDisplayItems", SendMessageOptions.DontRequireReceiver);
                break;
            case "Pause":
                gameControl.PauseToggle();
                break;
            case "PauseCheat":
                if (gameControl.cheatsOn)
                {
                    gameControl.CheatWin();
                }
                else
                {
                    gameControl.PauseToggle();
                }
                break;
            case "Cheat":
                // Opens the Cheats menu when the device faces down, C is held or cheats are on;
                // otherwise an external page opens.
                if (Input.deviceOrientation == DeviceOrientation.FaceDown || Input.GetKey(KeyCode.C) || gameControl.cheatsOn)
                {
                    HideCurrent();
                    ShowMenu("Cheats");
                }
                else
                {
                    Application.OpenURL("http://publisher.example/moreapps");
                }
                break;
            case "Options":
                HideCurrent();
                ShowMenu("Options");
                break;
            case "MoreTokens":
                HideCurrent();
                ShowMenu("MoreTokens");
                break;
            case "BuyTokens":
                // Fallback order: shop and video show BuyTokens, shop alone shows
                // BuyTokensNoVideo, video alone plays it, cheats grant token1, and otherwise the
                // menu goes back.
                if (gameControl.shop && gameControl.VideoReady())
                {
                    HideCurrent();
                    ShowMenu("BuyTokens");
                }
                else if (gameControl.shop)
                {
                    HideCurrent();
                    ShowMenu("BuyTokensNoVideo");
                }
                else if (gameControl.VideoReady())
                {
                    gameControl.PlayVideo("AwardTokens");
                }
                else if (gameControl.cheatsOn)
                {
                    gameControl.ShopBuy("token1");
                }
                else
                {
                    GoBack();
                }
                break;
            case "BuyLives":
                if (gameControl.shop && gameControl.VideoReady())
                {
                    HideCurrent();
                    ShowMenu("BuyLives");
                }
                else if (gameControl.shop)
                {
                    gameControl.ShopBuy("sun1");
                }
                else if (gameControl.VideoReady())
                {
                    gameControl.PlayVideo("AwardLives");
                }
                else if (gameControl.cheatsOn)
                {
                    gameControl.ShopBuy("sun1");
                }
                else
                {
                    GoBack();
                }
                break;
            case "MoreLives":
                // Offered only when lives are 0 or fewer; otherwise the click does nothing.
                if (gameControl.lives <= 0)
                {
                    HideCurrent();
                    ShowMenu("MoreLives");
                }
                break;
            case "StartLevel":
                HideCurrent();
                gameControl.StartPlaying();
                break;
            case "Retry":
                HideCurrent();
                gameControl.Retry();
                break;
            case "CancelToMap":
                HideCurrent();
                gameControl.ShowMap();
                break;
            case "PauseQuit":
                gameControl.PauseQuit();
                break;
            case "CancelToLoser":
                gameControl.LoseGame();
                break;
            case "SpendTokens":
                gameControl.SpendTokens();
                break;
            case "CheatClear":
                gameControl.ResetSaveFile();
                HideCurrent();
                ShowMenu("Map");
                break;
            case "CheatSun":
                gameControl.AddLives(1);
                gameControl.PlaySound((AudioClip)Resources.Load(gameControl.gameName + "/buy"));
                break;
            case "CheatToken":
                gameControl.AddTokens(1);
                gameControl.PlaySound((AudioClip)Resources.Load(gameControl.gameName + "/buy"));
                break;
            case "CheatUnlock":
                gameControl.UnlockLevels();
                HideCurrent();
                ShowMenu("Map");
                break;
            case "CheatCancel":
                HideCurrent();
                ShowMenu("Map");
                break;
            case "Elvonia":
                Application.OpenURL("http://publisher.example/moreapps");
                break;
        }
    }

    public void HideAll()
    {
        foreach (Transform t in menus)
        {
            t.gameObject.SetActive(false);
        }
    }

    public void Hide(string thisMenu)
    {
        StartCoroutine(HideCR(thisMenu));
    }

    private IEnumerator HideCR(string thisMenu)
    {
        Transform tMenu = MenuTransform(thisMenu);

        if (tMenu)
        {
            // Plays group 0 backward and waits one real-time second so it finishes even while
            // paused, then resets group 1 and deactivates the menu.
            ActivateTween(tMenu, 0, false);
            float done = Time.realtimeSinceStartup + 1.0f;

            while (Time.realtimeSinceStartup < done)
            {
                yield return null;
            }

            ResetTween(tMenu, 1);
            tMenu.gameObject.SetActive(false);

            // Clears current only if no other menu became current during the wait.
            if (tMenu == current)
            {
                current = null;
            }
        }
    }

    public void HideCurrent()
    {
        // Turns off map input at once, before the hide ends; ShowMenu turns it back on for Map and
        // Title.
        gameControl.mapActive = false;
        StartCoroutine(HideCurrentCR());
    }

    private IEnumerator HideCurrentCR()
    {
        // Captures current now, so a menu shown during the wait is not the one hidden.
        Transform tMenu = current;

        if (tMenu)
        {
            ActivateTween(tMenu, 0, false);
            float done = Time.realtimeSinceStartup + 1.0f;

            while (Time.realtimeSinceStartup < done)
            {
                yield return null;
            }

            ResetTween(tMenu, 1);
            tMenu.gameObject.SetActive(false);

            if (tMenu == current)
            {
                current = null;
            }
        }
    }

    public void ShowMenu(string thisMenu)
    {
        StartCoroutine("ShowMenuCR", thisMenu);
    }

    private IEnumerator ShowMenuCR(string thisMenu)
    {
        bool saveCurrent = true;
        bool saveHistory = true;

        // menuName changes at once, even while the show still waits for a hide.
        menuName = thisMenu;

        // Fade overlays the screen without becoming current or entering history.
        if (thisMenu == "Fade")
        {
            saveCurrent = false;
            saveHistory = false;
        }
        else if (thisMenu == "Map" || thisMenu == "Title")
        {
            gameControl.mapActive = true;
        }
        else
        {
            gameControl.mapActive = false;
        }

        // Transient screens stay out of menuHistory, so GoBack and BackOrQuit return past them.
        if (thisMenu == "MoreTokens")
        {
            saveHistory = false;
        }
        if (thisMenu == "BuyTokens")
        {
            saveHistory = false;
        }
        if (thisMenu == "BuyTokensNoVideo")
        {
            saveHistory = false;
        }
        if (thisMenu == "MoreLives")
        {
            saveHistory = false;
        }
        if (thisMenu == "BuyLives")
        {
            saveHistory = false;
        }
        if (thisMenu == "CountDown")
        {
            saveHistory = false;
        }
        if (thisMenu == "PleaseWait")
        {
            saveHistory = false;
        }
        if (thisMenu == "AwardTokens")
        {
            saveHistory = false;
        }
        if (thisMenu == "AwardLives")
        {
            saveHistory = false;
        }
        if (thisMenu == "Quit")
        {
            saveHistory = false;
        }

        Transform tMenu = MenuTransform(thisMenu);

        if (tMenu)
        {

            // Waits while the menu is still active, as when HideCurrent and ShowMenu of the same
            // menu are called together; the show starts once the one-second hide finishes.
            while (tMenu.gameObject.activeSelf)
            {
                yield return null;
            }

            // Activates the whole subtree first, because GetComponentsInChildren in ActivateTween
            // skips inactive objects by default.
            SetActiveRecursivelyLegacy(tMenu.gameObject, true);
            ActivateTween(tMenu, 0, true);
            ActivateTween(tMenu, 1, true);

            if (saveCurrent)
            {
                current = tMenu;
            }
        }

        // History is updated even when no child has that name. Map resets it to just Map, and a
        // name equal to the newest entry is not added again.
        if (saveHistory)
        {
            if (thisMenu == "Map")
            {
                menuHistory.Clear();
            }

            bool addToHistory = true;
            if (menuHistory.Count > 0 && menuHistory[menuHistory.Count - 1] == thisMenu)
            {
                addToHistory = false;
            }
            if (addToHistory)
            {
                menuHistory.Add(thisMenu);
            }
        }
    }

    public Transform MenuTransform(string thisMenu)
    {
        Transform menu = null;
        foreach (Transform t in menus)
        {
            if (t.name == thisMenu)
            {
                menu = t;
                break;
            }
        }
        // First menu with that name, or null when none matches.
        return menu;
    }

    void ResetTween(Transform t, int tweenID)
    {
        UITweener[] tweens = t.GetComponentsInChildren<UITweener>();
        foreach (UITweener tween in tweens)
        {
            // Only tweens whose tweenGroup equals tweenID are touched; 0 and 1 are the groups used
            // here.
            if (tween.tweenGroup == tweenID)
            {
                tween.Reset();
            }
        }
    }

    void ActivateTween(Transform t, int tweenID, bool forward)
    {
        UITweener[] tweens = t.GetComponentsInChildren<UITweener>();
        foreach (UITweener tween in tweens)
        {
            if (tween.tweenGroup == tweenID)
            {
                tween.Play(forward);
            }
        }
    }

    /// <summary>
    /// Sets the flag on every descendant, not only the root, so children left inactive come back
    /// too.
    /// </summary>
    public static void SetActiveRecursivelyLegacy(GameObject go, bool active)
    {
        go.SetActive(active);
        foreach (Transform child in go.transform)
        {
            SetActiveRecursivelyLegacy(child.gameObject, active);
        }
    }

    /// <summary>
    /// One real-time second after a resume, if no menu is current, shows Pause, Map or Briefing
    /// depending on gameControl.state.
    /// </summary>
    IEnumerator CheckMenuOnscreen()
    {

        float done = Time.realtimeSinceStartup + 1.0f;

        while (Time.realtimeSinceStartup < done)
        {
            yield return null;
        }

        if (current == null)
        {
            if (gameControl)
            {
                print("NO MENU!!! gameControl.state = " + gameControl.state);
                if (gameControl.state == "pause")
                {
                    ShowMenu("Pause");
                }
                else if (gameControl.state == "map")
                {
                    ShowMenu("Map");
                }
                else
                {
                    ShowMenu("Briefing");
                }
            }
        }

    }


    void OnApplicationPause(bool pauseState)
    {
        // The first OnApplicationPause call is skipped; after that, only a resume (false) starts
        // the check.
        if (firstTime)
        {
            firstTime = false;
            return;
        }

        if (pauseState == false)
        {
            StartCoroutine(CheckMenuOnscreen());
        }
    }

}
