/*
 * Holds one level's settings and progress as plain fields: timing, speed, goals, unlock state,
 * scene looks and music. bronze, silver and gold default to 10000, 15000 and 17000, and best
 * starts at -1.
 */
using UnityEngine;

public class Level : MonoBehaviour 
{
	public int id;
	public int number;
	public string name;
	public string obstacles;
	public string desc;
	public string hint;
	public int clock;
	public float tokenChance = 0.25f;
	public float gameSpeed = 20.0f;
	public int goalCount;
	public string goalIcon;
	public bool unlocked;
	public string special = "none";
	public string title = string.Empty;
	public string unlockedByLevel = "Level 1";	
	public int bronze = 10000;
	public int silver = 15000;
	public int gold = 17000;
	public int rank = 0;
	public int best = -1;
	public int wins;
	public string wall = string.Empty;
	public string spacing = "normal";
	public string sky = "Sky";
	public string light = "Light";
	public float xLimit = 0;
	public string music = "music";
}
