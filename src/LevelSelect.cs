/*
 * Lets the player page through levelSceneNames with wraparound, showing a numbered title and a
 * thumbnail, and starts the chosen scene with a fresh bag and player state.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelSelect : MonoBehaviour
{
    [Header("References")]
    public TextMesh levelName;
    public SpriteRenderer playButton;
    public SpriteRenderer levelThumb;

    [Header("Assets")]
    public Sprite[] playSprites;
    public Sprite[] levelThumbs;

    [Header("Misc")]
    public string[] levelSceneNames;

    private int levelId;
    private int maxLevel;

    void Start()
    {
        // The count is the first character of Main.actualLevel read as a digit, e.g. "3_1" gives 3
        // selectable levels; the string must start with a digit.
        maxLevel = int.Parse(Main.actualLevel.Substring(0, 1));
        print(maxLevel);
        DisplayCurrentLevel();
        playButton.sprite = playSprites[Main.languageId];
    }

    void Home()
    {
        Application.LoadLevel("menu");
    }

    void Play()
    {
        Main.arrayOfItensPlayerHas = new List<int>();

        // Some scenes start with items already in the bag; "7_1" gets two copies of id 13.
        switch (levelSceneNames[levelId])
        {
            case "3_1":
                Main.arrayOfItensPlayerHas.Add(12);
                break;
            case "7_1":
                Main.arrayOfItensPlayerHas.Add(13);
                Main.arrayOfItensPlayerHas.Add(13);
                break;
            case "8_1":
                Main.arrayOfItensPlayerHas.Add(14);
                break;
            case "9_1":
                Main.arrayOfItensPlayerHas.Add(0);
                break;
        }
        
        Main.idSave = 4;
        // The -999 vectors and zero scale are the same "no stored position" values Main starts
        // with.
        Main.playerPos = new Vector3(-999f, -999f, -999f);
        Main.playerRot = new Vector3(-999f, -999f, -999f);
        Main.playerScale = 0f;
        Main.lineOriginPlayer = -1;
        Main.hasBag = true;
        Application.LoadLevel(levelSceneNames[levelId]);
    }

    void Next()
    {
        // With maxLevel 3 the index goes 0, 1, 2, 0.
        levelId = (levelId + 1) % maxLevel;
        DisplayCurrentLevel();
    }

    void Prev()
    {
        int prevId = levelId - 1;
        // From 0 this wraps to the last level.
        levelId = (prevId >= 0 ? prevId : maxLevel - 1);
        DisplayCurrentLevel();
    }

    void DisplayCurrentLevel()
    {
        if (Main.languageId == 0)
        {
            levelName.text = "Nível " + (levelId + 1);
        }
        else if (Main.languageId == 1)
        {
            levelName.text = "Level " + (levelId + 1);
        }

        levelThumb.sprite = levelThumbs[levelId];
    }
}
