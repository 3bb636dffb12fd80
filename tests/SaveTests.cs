/*
 * Checks that slot data written by a level start or by saveGame comes back through loadGame after
 * a reset, and what clearSaveData leaves behind; keys end in the slot id.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Autosave and persistence, and the save rules of Main.</summary>
public class SaveTests : GameTest
{
	[Fact]
	public void EveryLevelStartSavesTheSlotAndANewRunReadsItBack()
	{
		Main.idSave = 2;
		Main.arrayOfItensPlayerHas = new List<int> { 12, 7, 3, 1, 9 };
		Main.hasKilledMummy = true;
		Level("2_4");
		// The stored level name is "1_1", the actualLevel GameTest sets, not the name given to
		// Level.
		Assert.Equal("1_1", PlayerPrefs.GetString("levelName2"));

		// Statics are reset here, so the checks below can only pass if loadGame reads the saved
		// slot.
		Host.Reset();
		Main.resetMain();
		Main.idSave = 2;
		Main.loadGame();
		Assert.Equal(new List<int> { 12, 7, 3, 1, 9 }, Main.arrayOfItensPlayerHas);
		Assert.True(Main.hasKilledMummy);

		Main.clearSaveData(2);
		Host.Reset();
		Assert.Equal(string.Empty, PlayerPrefs.GetString("levelName2"));
		// A key is the name then the slot, so item 0 of slot 2 is "item02".
		Assert.Equal(-1, PlayerPrefs.GetInt("item0" + 2));
		Assert.Equal(-1, PlayerPrefs.GetInt("item4" + 2));
		Assert.Equal(-1, PlayerPrefs.GetInt("playerLine2"));
		Assert.Equal(-999f, PlayerPrefs.GetFloat("playerPosX2"));
		Assert.Equal(0, PlayerPrefs.GetInt("killedMummy2"));
	}

	[Fact]
	public void ItemsAreReadUpToTheFirstMinusOne()
	{
		PlayerPrefs.SetInt("item01", 4);
		PlayerPrefs.SetInt("item11", -1);
		PlayerPrefs.SetInt("item21", 6);
		Main.idSave = 1;
		Main.loadGame();
		// Reading stops at item11, so the 6 under item21 is never read.
		Assert.Equal(new List<int> { 4 }, Main.arrayOfItensPlayerHas);
	}

	[Fact]
	public void FlagsAreSavedAsStringsOfOnesAndZeros()
	{
		Main.itensCatched[0] = Main.itensCatched[2] = true;
		Main.stamps[1][9] = true;
		Main.saveGame();
		// Flags 0 and 2 give "101" then zeros; stamps[1][9] alone gives nine zeros and a one under
		// "inva0".
		Assert.Equal("10100000000000000000", PlayerPrefs.GetString("arrayOfItemPlayerGot0"));
		Assert.Equal("0000000001", PlayerPrefs.GetString("inva0"));

		Main.resetMain();
		Main.stamps = new bool[][] { new bool[10], new bool[10] };
		Main.loadGame();
		Assert.True(Main.itensCatched[2] && !Main.itensCatched[1] && Main.stamps[1][9]);
	}

	[Fact]
	public void IsInvaIsKeptPerSlotAndClearedWithIt()
	{
		Main.isInva = true;
		Main.saveGame();
		Main.idSave = 3;
		Main.loadGame();
		Assert.False(Main.isInva);
		Main.idSave = 0;
		Main.loadGame();
		Assert.True(Main.isInva);
		Main.clearSaveData(0);
		Main.loadGame();
		Assert.False(Main.isInva);
	}
}
