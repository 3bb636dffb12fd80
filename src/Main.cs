/*
 * Keeps the game's shared state in static fields that every scene reads and writes, and stores it
 * through PlayerPrefs. A save slot is a set of keys each ending in idSave, so saveGame, loadGame
 * and clearSaveData must use the same key names. Single flags are stored as 0 or 1 ints and flag
 * arrays as strings of '0' and '1' characters. resetMain puts the positions, bag and progress
 * flags back to their start values, while actualLevel, idSave, languageId, playerScale, the
 * player's line and row and stamps keep theirs. Other helpers map achievement names, label the
 * screen shape and read a flag by name.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Main : MonoBehaviour
{
    /// <summary>
    /// Suffix appended to every save key; slot 4 is the one LevelSelect uses when starting a level
    /// directly.
    /// </summary>
    public static int idSave = 0;
    public static bool isReturningToHome = false;

    /// <summary>
    /// Saved and loaded under the "stringRotation" key.
    /// </summary>
    public static string rotationPlayerDirection;
	
	public static bool hasBag = false;
	/// <summary>
	/// Read once, when the class is first used.
	/// </summary>
	public static RuntimePlatform platform = Application.platform;
    public static int languageId = 1;
	/// <summary>
	/// Four input gates: Item starts a drag only while slot 2 is open and closes and reopens slots
	/// 0 to 2, while LeaveGame reopens all four.
	/// </summary>
	public static bool[] canTouchButtonArray = new bool[]{true,true,true,true};
	
	//player
	public static int lineOriginPlayer = -1;
	/// <summary>
	/// Together with lineOriginPlayer this is saved under playerLine and playerRow; -1 is the value
	/// clearSaveData writes and LevelSelect sets for the line.
	/// </summary>
	public static int rowOriginPlayer = -1;
	public static int desiredFramerate = 30;
	public static bool hasChanged = false;
	
	/// <summary>
	/// -999 on every axis marks a position with no stored value; LevelSelect and clearSaveData
	/// write the same.
	/// </summary>
	public static Vector3 playerPos = new Vector3(-999,-999,-999);
	public static Vector3 playerRot = new Vector3(-999,-999,-999);
	public static float playerScale = 0;
	
	/// <summary>
	/// Item ids in the bag, in order; only the first five are saved.
	/// </summary>
	public static List<int> arrayOfItensPlayerHas = new List<int>();
	/// <summary>
	/// loadGame writes one entry per saved character, so the saved string may hold at most 20.
	/// </summary>
	public static bool[] itensCatched = new bool[20];
	
	//audio
	public static bool hasVolume = true;
	
	public static bool isUsingItem = false;
	
	public static bool[] arrayOfVideosWatched = new bool[16];
	/// <summary>
	/// LevelSelect reads the first character of this as its number of levels.
	/// </summary>
	public static string actualLevel = "1_1";
	public static bool hasInva = false;
	
	private static Action<bool> nt;
	
	//gameplay
	public static bool isInva = false;
	public static bool hasKilledMummy = false;
	public static bool hasDroppedStaff = false;
	public static bool hasOpenedDoor = false;
	public static bool isUsingDisguise = false;
	public static bool hasOpenedSphinxDoor = false;
	public static bool hasSummonedOldMan = false;
	public static bool putEyesOnAnubis = false;
	public static int numberOfEyesInPlace = 0;
	public static bool hasKilledLion = false;
	public static bool hasGivenPrisonKey = false;
	public static bool hasOpenedPrisonBars = false;
	public static bool hasOpenedTrapdoor = false;
	public static bool hasFallenKey = false;
	public static bool hasSeenCeasarsVideo = false;
	public static bool canPassGuards = false;
	/// <summary>
	/// Two rows of ten flags, saved under the "dools" and "inva" keys.
	/// </summary>
	public static bool[][] stamps = new bool[][]{
		new bool[10],
		new bool[10]
	};

	
	public static bool isOnTouchDevice(){
		// Only iPhone and Android builds take touch input; every other platform uses the mouse.
		if(platform == RuntimePlatform.IPhonePlayer || platform == RuntimePlatform.Android){
			return true;
		}
		return false;
	}

	//save data
	public static void saveGame(){
        // Overwrites every key of slot idSave, then writes them out with PlayerPrefs.Save.
        PlayerPrefs.SetString("levelName" + idSave,actualLevel);
        Main.saveBool("isInva" + idSave,isInva);
        PlayerPrefs.SetInt("playerLine" + idSave, lineOriginPlayer);
        PlayerPrefs.SetInt("playerRow" + idSave, rowOriginPlayer);

        PlayerPrefs.SetFloat("playerPosX" + idSave, playerPos.x);
        PlayerPrefs.SetFloat("playerPosY" + idSave, playerPos.y);
        PlayerPrefs.SetFloat("playerPosZ" + idSave, playerPos.z);

        PlayerPrefs.SetFloat("playerRotX" + idSave, playerRot.x);
        PlayerPrefs.SetFloat("playerRotY" + idSave, playerRot.y);
        PlayerPrefs.SetFloat("playerRotZ" + idSave, playerRot.z);

        PlayerPrefs.SetString("stringRotation" + idSave, rotationPlayerDirection);

        PlayerPrefs.SetFloat("playerScale" + idSave, playerScale);

        // The five places of the bag are saved; empty places are written as -1.
        if (arrayOfItensPlayerHas.Count > 0)
            PlayerPrefs.SetInt("item0" + idSave, arrayOfItensPlayerHas[0]);
        else PlayerPrefs.SetInt("item0" + idSave, -1);

        if (arrayOfItensPlayerHas.Count > 1)
            PlayerPrefs.SetInt("item1" + idSave, arrayOfItensPlayerHas[1]);
        else PlayerPrefs.SetInt("item1" + idSave, -1);

        if (arrayOfItensPlayerHas.Count > 2)
            PlayerPrefs.SetInt("item2" + idSave, arrayOfItensPlayerHas[2]);
        else PlayerPrefs.SetInt("item2" + idSave, -1);

        if (arrayOfItensPlayerHas.Count > 3)
            PlayerPrefs.SetInt("item3" + idSave, arrayOfItensPlayerHas[3]);
        else PlayerPrefs.SetInt("item3" + idSave, -1);

        if (arrayOfItensPlayerHas.Count > 4)
            PlayerPrefs.SetInt("item4" + idSave, arrayOfItensPlayerHas[4]);
        else PlayerPrefs.SetInt("item4" + idSave, -1);

        // The 20 flags become a 20-character string of '0' and '1'.
        PlayerPrefs.SetString("arrayOfItemPlayerGot" + idSave, createStringFromBooleanArray(itensCatched));
        
        PlayerPrefs.SetString("whatchedVideos" + idSave, createStringFromBooleanArray(arrayOfVideosWatched));
        PlayerPrefs.SetString("dools" + idSave, createStringFromBooleanArray(stamps[0]));
        PlayerPrefs.SetString("inva" + idSave, createStringFromBooleanArray(stamps[1]));

        saveBool("killedMummy" + idSave, hasKilledMummy);
        saveBool("hasDroppedStaff" + idSave, hasDroppedStaff);
        saveBool("openedDoor" + idSave, hasOpenedDoor);
        saveBool("usingDisguise" + idSave, isUsingDisguise);
        saveBool("openedSphinxDoor" + idSave, hasOpenedSphinxDoor);
        saveBool("summonedOldMan" + idSave, hasSummonedOldMan);
        saveBool("hasBag" + idSave,hasBag);

        saveBool("putEyesOnAnubis" + idSave, putEyesOnAnubis);
        // The count is saved as a plain int, unlike the flags around it.
        PlayerPrefs.SetInt("numberOfEyesInPlace" + idSave, numberOfEyesInPlace);

        saveBool("hasKilledLion" + idSave, hasKilledLion);

        saveBool("hasGivenPrisonKey" + idSave, hasGivenPrisonKey);


        saveBool("hasOpenedPrisonBars" + idSave, hasOpenedPrisonBars);
        saveBool("hasOpenedTrapdoor" + idSave, hasOpenedTrapdoor);
        saveBool("hasFallenKey" + idSave, hasFallenKey);
        saveBool("hasSeenCeasarsVideo" + idSave, hasSeenCeasarsVideo);

        PlayerPrefs.Save();
	}

    public static void clearSaveData(int idSaveToClear)
    {
        // Writes empty values instead of deleting the keys, so loading a cleared slot gives an
        // empty level name, no items because item0 is -1, and every flag false.
        PlayerPrefs.SetString("levelName" + idSaveToClear, string.Empty);
        saveBool("isInva" + idSaveToClear, false);
        PlayerPrefs.SetInt("playerLine" + idSaveToClear, -1);
        PlayerPrefs.SetInt("playerRow" + idSaveToClear, -1);

        PlayerPrefs.SetFloat("playerPosX" + idSaveToClear, -999f);
        PlayerPrefs.SetFloat("playerPosY" + idSaveToClear, -999f);
        PlayerPrefs.SetFloat("playerPosZ" + idSaveToClear, -999f);

        PlayerPrefs.SetFloat("playerRotX" + idSaveToClear, -999f);
        PlayerPrefs.SetFloat("playerRotY" + idSaveToClear, -999f);
        PlayerPrefs.SetFloat("playerRotZ" + idSaveToClear, -999f);

        PlayerPrefs.SetString("stringRotation" + idSaveToClear, string.Empty);

        PlayerPrefs.SetFloat("playerScale" + idSaveToClear, 0f);
        
        PlayerPrefs.SetInt("item0" + idSaveToClear, -1);
        PlayerPrefs.SetInt("item1" + idSaveToClear, -1);
        PlayerPrefs.SetInt("item2" + idSaveToClear, -1);
        PlayerPrefs.SetInt("item3" + idSaveToClear, -1);
        PlayerPrefs.SetInt("item4" + idSaveToClear, -1);

        PlayerPrefs.SetString("arrayOfItemPlayerGot" + idSaveToClear, string.Empty);

        PlayerPrefs.SetString("whatchedVideos" + idSaveToClear, string.Empty);

        PlayerPrefs.SetString("dools" + idSaveToClear, string.Empty);
        PlayerPrefs.SetString("inva" + idSaveToClear, string.Empty);

        saveBool("killedMummy" + idSaveToClear, false);
        saveBool("hasDroppedStaff" + idSaveToClear, false);
        saveBool("openedDoor" + idSaveToClear, false);
        saveBool("usingDisguise" + idSaveToClear, false);
        saveBool("openedSphinxDoor" + idSaveToClear, false);
        saveBool("summonedOldMan" + idSaveToClear, false);
        saveBool("hasBag" + idSaveToClear, false);

        saveBool("putEyesOnAnubis" + idSaveToClear, false);
        PlayerPrefs.SetInt("numberOfEyesInPlace" + idSaveToClear, 0);

        saveBool("hasKilledLion" + idSaveToClear, false);

        saveBool("hasGivenPrisonKey" + idSaveToClear, false);

        saveBool("hasOpenedPrisonBars" + idSaveToClear, false);
        saveBool("hasOpenedTrapdoor" + idSaveToClear, false);
        saveBool("hasFallenKey" + idSaveToClear, false);
        saveBool("hasSeenCeasarsVideo" + idSaveToClear, false);

        PlayerPrefs.Save();
    }
	
	public static void loadGame(){
        // Stored values replace the current fields one by one; for keys never written PlayerPrefs
        // returns an empty string or zero.
        actualLevel = PlayerPrefs.GetString("levelName" + idSave);
        isInva = loadBool("isInva" + idSave);
        lineOriginPlayer = PlayerPrefs.GetInt("playerLine" + idSave);
        rowOriginPlayer = PlayerPrefs.GetInt("playerRow" + idSave);

        playerPos = new Vector3(PlayerPrefs.GetFloat("playerPosX" + idSave), PlayerPrefs.GetFloat("playerPosY" + idSave), PlayerPrefs.GetFloat("playerPosZ" + idSave));
        playerRot = new Vector3(PlayerPrefs.GetFloat("playerRotX" + idSave), PlayerPrefs.GetFloat("playerRotY" + idSave), PlayerPrefs.GetFloat("playerRotZ" + idSave));

        rotationPlayerDirection = PlayerPrefs.GetString("stringRotation" + idSave);

        playerScale = PlayerPrefs.GetFloat("playerScale" + idSave);

        // Reading stops at the first -1, so at most five ids are added, and they are appended to
        // whatever the list already holds.
        for (int i = 0; i < 5; i++)
        {
            // For i = 2 and idSave = 4 the key is "item24".
            int saveItemId = PlayerPrefs.GetInt("item" + i + idSave);
            
            if (saveItemId != -1)
            {
                arrayOfItensPlayerHas.Add(saveItemId);
            }
            else break;
		}

        string saveString = PlayerPrefs.GetString("arrayOfItemPlayerGot" + idSave);

        for (int d = 0; d < saveString.Length; d++)
        {
            // One digit per flag: "0110" gives false, true, true, false; any digit other than 1
            // reads false, and a non-digit character makes int.Parse throw.
            int value = int.Parse(saveString.Substring(d, 1));

            if (value == 1) itensCatched[d] = true;
            else itensCatched[d] = false;
        }

        string saveStringVideos = PlayerPrefs.GetString("whatchedVideos" + idSave);

        for (int d = 0; d < saveStringVideos.Length; d++)
        {
            int value = int.Parse(saveStringVideos.Substring(d, 1));

            if (value == 1) arrayOfVideosWatched[d] = true;
            else arrayOfVideosWatched[d] = false;
        }

        string saveStringDools = PlayerPrefs.GetString("dools" + idSave);

        for (int d = 0; d < saveStringDools.Length; d++)
        {
            int value = int.Parse(saveStringDools.Substring(d, 1));

            // Each stamps row keeps its length of ten, so the "dools" and "inva" strings may hold
            // at most ten characters.
            if (value == 1) stamps[0][d] = true;
            else stamps[0][d] = false;
        }

        string saveStringInvas = PlayerPrefs.GetString("inva" + idSave);

        for (int d = 0; d < saveStringInvas.Length; d++)
        {
            int value = int.Parse(saveStringInvas.Substring(d, 1));

            if (value == 1) stamps[1][d] = true;
            else stamps[1][d] = false;
        }

        hasKilledMummy = loadBool("killedMummy" + idSave);
        hasDroppedStaff = loadBool("hasDroppedStaff" + idSave);
        hasOpenedDoor = loadBool("openedDoor" + idSave);
        isUsingDisguise = loadBool("usingDisguise" + idSave);
        hasOpenedSphinxDoor = loadBool("openedSphinxDoor" + idSave);
        hasSummonedOldMan = loadBool("summonedOldMan" + idSave);
        hasBag = loadBool("hasBag" + idSave);

        putEyesOnAnubis = loadBool("putEyesOnAnubis" + idSave);
        numberOfEyesInPlace = PlayerPrefs.GetInt("numberOfEyesInPlace" + idSave);

        hasKilledLion = loadBool("hasKilledLion" + idSave);

        hasGivenPrisonKey = loadBool("hasGivenPrisonKey" + idSave);

        hasOpenedPrisonBars = loadBool("hasOpenedPrisonBars" + idSave);
        hasOpenedTrapdoor = loadBool("hasOpenedTrapdoor" + idSave);
        hasFallenKey = loadBool("hasFallenKey" + idSave);
        hasSeenCeasarsVideo = loadBool("hasSeenCeasarsVideo" + idSave);
	}

    /// <summary>
    /// For {true, false, true} the result is "101"; an empty array gives an empty string.
    /// </summary>
    public static string createStringFromBooleanArray(bool[] boolArray)
    {
        string saveStringConcat = string.Empty;

        for (int i = 0; i < boolArray.Length; i++)
        {
            if (boolArray[i])
                saveStringConcat += "1";
            else saveStringConcat += "0";
        }

        return saveStringConcat;
    }

    public static void saveBool(string name, bool value)
    {
        int boolValue;

        if (value) boolValue = 1;
        else boolValue = 0;

        PlayerPrefs.SetInt(name, boolValue);
    }

    public static bool loadBool(string name)
    {
        // A missing key returns 0 and so reads as false, as does any stored value other than 1.
        int boolVal = PlayerPrefs.GetInt(name);

        if (boolVal == 1) return true;
            else return false;
    }

	//achievements
	public static void unlockAchievement(string achievementID){
		
		
		// On Android three short names are swapped for platform identifiers; other names, and
		// every name on other platforms, are reported as given.
		if(Application.platform == RuntimePlatform.Android){
			switch (achievementID)
			{
					case "endGame":
						achievementID = "ACHIEVEMENT_ID_END_GAME";
						break;
					case "allDolls":
						achievementID = "ACHIEVEMENT_ID_ALL_DOLLS";
						break;
					case "allInvas":
						achievementID = "ACHIEVEMENT_ID_ALL_INVAS";
						break;
			}
		}
		
		// report progress on achievements
	    Social.ReportProgress (achievementID, 100.0f, (bool result) => {
	        if (result) Debug.Log("Successfully reported achievement progress");
	        else Debug.Log("Failed to report achievement");
	    });
	}

	public static void resetMain(){
		// Assigns new lists and arrays rather than clearing the old ones, so any reference kept to
		// an old one keeps its contents.
		Main.playerPos = new Vector3(-999,-999,-999);
		Main.playerRot = new Vector3(-999,-999,-999);
		
		Main.hasBag = false;
		
		Main.arrayOfItensPlayerHas = new List<int>();
		Main.itensCatched = new bool[20];
		Main.arrayOfVideosWatched = new bool[16];
		
		Main.isInva = false;
		Main.hasKilledMummy = false;
		Main.hasDroppedStaff = false;
		Main.hasOpenedDoor = false;
		Main.isUsingDisguise = false;
		Main.hasOpenedSphinxDoor = false;
		Main.hasSummonedOldMan = false;
		Main.putEyesOnAnubis = false;
		Main.numberOfEyesInPlace = 0;
		Main.hasKilledLion = false;
		Main.hasGivenPrisonKey = false;
		Main.hasOpenedPrisonBars = false;
		Main.hasOpenedTrapdoor = false;
		Main.hasFallenKey = false;
		Main.hasSeenCeasarsVideo = false;
	}

	//misc
	
	public static string GetAspectRatio(){
		// Thresholds apply to width over height: 1920x1080 (1.78) gives "16:9", 1280x800 (1.6)
		// gives "3:2", and 1024x768 (1.33) gives "4:3".
		if(Camera.main.aspect >= 1.7){
			return "16:9";
		}else if(Camera.main.aspect >= 1.5){
			return "3:2";
		}else{
			return "4:3";
		}
	}
	
	public static bool GetBoolVariable(string varName){
		// varName must name a public static bool field of Main. An unknown name makes GetField
		// return null and the call throw, and a field of another type fails the cast. The argument
		// to GetValue is ignored for a static field.
		return (bool)typeof(Main).GetField(varName).GetValue(typeof(Main));
	}
	
	public static bool GetItemPlayerHas(int itemId){
		// Linear search that returns on the first match; each compared entry is also printed.
		for(int i = 0;i < arrayOfItensPlayerHas.Count;i++){
				print ("id item" + itemId);
				print ("itens plater has " + arrayOfItensPlayerHas[i]);
			if(arrayOfItensPlayerHas[i] == itemId){
				print ("O PLAYER TEM O ITEM " + itemId);
				return true;
			}
		}
		
		return false;
	}

}
