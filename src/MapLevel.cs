/*
 * Drives one level marker on the map. The marker registers its object name with GameControl, and
 * UpdateMap then draws its number, best score, stars and locked or unlocked colour. UpdateMap also
 * starts the unlock sequence for the level just completed and restores the pad selection. The
 * Hilite, Normal and DoAction messages sent by MapControl land here. DoAction starts the level, or
 * runs CheatTest when cheats are on and C is held.
 */
using UnityEngine;

public class MapLevel : MonoBehaviour
{
    public UISprite spotUI;
    public UISprite starBronze;
    public UISprite starSilver;
    public UISprite starGold;

    public UILabel numberUI;
    public UILabel bestUI;

    /// <summary>
    /// Hidden in Awake; UpdateMap shows it only on the highest unlocked level, and only while
    /// levelUnlocked is empty.
    /// </summary>
    public UISprite pulseUI;

    public Color hotColor;

    /// <summary>
    /// Number parsed from the object name and shown on the label, separate from levelID, the index
    /// into gameControl.levels.
    /// </summary>
    [HideInInspector]
    public int id;

    /// <summary>
    /// Passed as (up, down, left, right) to SetMapDirections when this marker is selected.
    /// </summary>
    public int up = 1;
    public int down = -1;
    public int left = -1;
    public int right = 1;

    GameControl gameControl;

    int levelID;

    /// <summary>
    /// Scene colour of the spot, restored for unlocked levels after a highlight.
    /// </summary>
    Color activeSpot;

    void Awake()
    {
        pulseUI.gameObject.SetActive(false);
        activeSpot = spotUI.color;
        gameControl = FindObjectOfType(typeof(GameControl)) as GameControl;
        if (!gameControl)
        {
            Destroy(this.gameObject);
        }
        else
        {
            // When AddLevel returns -1, the marker is painted red, its labels are emptied and this
            // component is removed; the GameObject stays.
            levelID = gameControl.AddLevel(transform.name);
            if (levelID == -1)
            {
                spotUI.color = Color.red;
                numberUI.text = "";
                bestUI.text = "";
                Destroy(this);
            }
        }

        // Expects a six-character prefix followed by a number, so "Level 12" gives id 12; any
        // other form throws in Substring or int.Parse.
        string nameLevel = transform.name;
        int length = nameLevel.Length - 6;
        string idlevel = nameLevel.Substring(6, length);
        id = int.Parse(idlevel);
    }

    public void UpdateMap()
    {

        numberUI.text = "" + id;

        // Best score from the PlayerPrefs key "best" plus the level name, or 0 when unset; the
        // lock branch below may blank it.
        bestUI.text = "" + PlayerPrefs.GetInt("best" + gameControl.levels[levelID].name, 0);

        if (gameControl.maxLevelUnlocked == gameControl.levels[levelID].name && gameControl.levelUnlocked == "")
        {
            pulseUI.gameObject.SetActive(true);
        }
        else
        {
            pulseUI.gameObject.SetActive(false);
        }
        // The level named in levelUnlocked is drawn as if locked, with a white spot, no number, no
        // best and no stars.
        if (gameControl.levelUnlocked == gameControl.levels[levelID].name || gameControl.levels[levelID].unlocked == false)
        {
            spotUI.color = Color.white;
            numberUI.text = "";
            bestUI.text = "";
            starBronze.gameObject.SetActive(false);
            starSilver.gameObject.SetActive(false);
            starGold.gameObject.SetActive(false);
        }
        else
        {
            spotUI.color = activeSpot;

            // Stars appear only after a win, each gold when best reaches its tier. For example,
            // with bronze 100, silver 200, gold 300 and best 250, two are gold and one is shaded.
            if (gameControl.levels[levelID].wins > 0)
            {
                starBronze.gameObject.SetActive(true);
                starSilver.gameObject.SetActive(true);
                starGold.gameObject.SetActive(true);

                if (gameControl.levels[levelID].best >= gameControl.levels[levelID].bronze)
                {
                    starBronze.spriteName = "StarGoldMap";
                }
                else
                {
                    starBronze.spriteName = "StarShaded";
                }

                if (gameControl.levels[levelID].best >= gameControl.levels[levelID].silver)
                {
                    starSilver.spriteName = "StarGoldMap";
                }
                else
                {
                    starSilver.spriteName = "StarShaded";
                }

                if (gameControl.levels[levelID].best >= gameControl.levels[levelID].gold)
                {
                    starGold.spriteName = "StarGoldMap";
                }
                else
                {
                    starGold.spriteName = "StarShaded";
                }
            }
            else
            {
                bestUI.text = "";
                starBronze.gameObject.SetActive(false);
                starSilver.gameObject.SetActive(false);
                starGold.gameObject.SetActive(false);
            }
        }

        // The MapUnlock with the matching levelCompleted plays its reveal and becomes the unlock
        // focus; if there is none, the MapPlayer is used if present.
        if (gameControl.levelCompleted == gameControl.levels[levelID].name)
        {
            MapUnlock currentmapunlock = null;
            MapUnlock[] mapunlocks = FindObjectsOfType(typeof(MapUnlock)) as MapUnlock[];

            foreach (MapUnlock current in mapunlocks)
            {
                if (current.levelCompleted == gameControl.levelCompleted)
                {
                    currentmapunlock = current;
                    break;
                }
            }

            if (currentmapunlock == null)
            {
                MapPlayer mp = FindObjectOfType(typeof(MapPlayer)) as MapPlayer;
                if (mp)
                {
                    gameControl.UnlockStart(mp.transform);
                }
            }
            else
            {
                currentmapunlock.HideWhenWon();
                gameControl.UnlockStart(currentmapunlock.transform);
            }
        }

        // Called once per marker on each UpdateMap.
        gameControl.MapLoaded();

        // For pad control on the map, the marker matching mapLevelName highlights itself and sends
        // its directions.
        if (eInput.controlType != "touch" && gameControl.state == "map" && gameControl.mapLevelName == gameControl.levels[levelID].name)
        {
            ShowSelected();
        }

    }

    public void Hilite()
    {
        // Highlights only unlocked levels, only while the map is active and buttonReady is set.
        if (gameControl.levels[levelID].unlocked && gameControl.mapActive && gameControl.buttonReady)
        {
            spotUI.color = Color.yellow;
        }
    }

    public void ShowSelected()
    {
        spotUI.color = Color.yellow;
        gameControl.SetMapDirections(new Vector4(up, down, left, right));
    }

    public void Normal()
    {
        if (gameControl.levels[levelID].unlocked)
        {
            spotUI.color = activeSpot;
        }
        else
        {
            spotUI.color = Color.white;
        }
    }

    // Used for debugging
    void CheatTest()
    {
        // Simulates a win here. It adds one to the number after the six-character prefix to name
        // the next level ("Level 4" unlocks "Level 5"), unlocks that level if GetLevelID finds it,
        // snaps the player here and redraws.
        gameControl.levelCompleted = gameControl.levels[levelID].name;

        int length = gameControl.levelCompleted.Length - 6;
        int numberLevel = int.Parse(gameControl.levelCompleted.Substring(6, length)) + 1;
        gameControl.levelUnlocked = "Level " + numberLevel;

        int nextLevel = gameControl.GetLevelID(gameControl.levelUnlocked);
        if (nextLevel != -1)
        {
            gameControl.levels[nextLevel].unlocked = true;
        }

        MapPlayer mp = FindObjectOfType(typeof(MapPlayer)) as MapPlayer;
        if (mp)
        {
            mp.SnapToLevel(gameControl.levelCompleted);
        }

        UpdateMap();

    }

    void DoAction()
    {
        // Ignored while buttonReady is false; an accepted press calls ButtonTimer(1) before
        // acting.
        if (!gameControl.buttonReady)
        {
            return;
        }

        gameControl.ButtonTimer(1);

        if (gameControl.cheatsOn && Input.GetKey(KeyCode.C))
        {
            CheatTest();
        }
        else if (gameControl.levels[levelID].unlocked || gameControl.cheatsOn)
        {
            if (gameControl.mapActive)
            {
                spotUI.color = Color.yellow;
                gameControl.StartLevel(levelID);
            }
        }
    }
}
