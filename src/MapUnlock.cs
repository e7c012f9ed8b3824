/*
 * Shows or hides scenery tied to winning the level named in levelCompleted. UpdateMap sets the won
 * state directly for levels already won, but leaves the just-completed level untouched for
 * HideWhenWon. That coroutine keeps the won objects hidden and the unwon ones shown for two
 * seconds, then removes the unwon ones, spawns an optional effect and shows the won ones.
 */
using UnityEngine;
using System.Collections;

public class MapUnlock : MonoBehaviour
{
    public string levelCompleted;
    public GameObject[] showWhenWon;
    public GameObject[] hideWhenWon;
    GameControl gameControl;
    int levelID;
    public Transform unlockedExplosion;

    public bool wideShot = false;

    void Awake()
    {
        gameControl = FindObjectOfType(typeof(GameControl)) as GameControl;
    }

    public void UpdateMap()
    {
        levelID = gameControl.GetLevelID(levelCompleted);

        // Leaves the just-completed level's objects as they are until HideWhenWon plays the
        // change.
        if (gameControl.levelCompleted == levelCompleted)
        {
        }
        else if (gameControl.levels[levelID].wins > 0)
        {
            foreach (GameObject go in showWhenWon)
            {
                go.SetActive(true);
            }
            foreach (GameObject go in hideWhenWon)
            {
                go.SetActive(false);
            }
        }
    }

    public void HideWhenWon()
    {
        if (wideShot)
        {
            print("Wide camera");
            // Sends MaxHeight to the main camera and its children, for receivers that have it.
            Camera.main.BroadcastMessage("MaxHeight", SendMessageOptions.DontRequireReceiver);
        }
        StartCoroutine("HideWhenWonCR");
    }

    public void HideAll()
    {
        foreach (GameObject go in showWhenWon)
        {
            go.SetActive(false);
        }
        foreach (GameObject go in hideWhenWon)
        {
            go.SetActive(false);
        }
    }

    public IEnumerator HideWhenWonCR()
    {
        foreach (GameObject go in showWhenWon)
        {
            go.SetActive(false);
        }
        foreach (GameObject go in hideWhenWon)
        {
            go.SetActive(true);
        }

        // Real time, so the wait still ends when Time.timeScale is 0.
        float done = Time.realtimeSinceStartup + 2.0f;
        while (Time.realtimeSinceStartup < done)
        {
            yield return null;
        }

        foreach (GameObject go in hideWhenWon)
        {
            go.SetActive(false);
        }


        if (unlockedExplosion)
        {
            Instantiate(unlockedExplosion, transform.position, Quaternion.identity);
        }

        foreach (GameObject go in showWhenWon)
        {
            go.SetActive(true);
        }

    }
}
