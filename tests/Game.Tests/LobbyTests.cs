/*
 * Drives the lobby by calling its button handlers by name, then checks the game mode, the page,
 * the saved user data and the text on screen. Each test builds a fresh run. Most of them use
 * OnCharacter, which leaves a known character in the centre of the list. Balances, levels and
 * prices are read from the UserDataManager and TableManager singletons, and upgrade prices come
 * from the tables, so the gold checks follow the table values. Some tests restart the run to check
 * that a purchase or reward was saved.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Page = UIMain.UIPage;

// The lobby's jobs through the handlers its buttons call: the modes, the character list, buying,
// upgrading, equipping a skill, the lobby ninja and going back.
public class LobbyTests
{
	/// <summary>
	/// Shorthand for the user data singleton. It is read on each access and never cached, so it
	/// always follows whatever instance is current.
	/// </summary>
	static UserDataManager User { get { return UserDataManager.instance; } }

	// a player past the tutorial, the daily missions closed, on Battle's character page with the
	// list moved right `right` times (character 1 + right is in the centre)
	static GameRun OnCharacter(int right)
	{
		GameRun run = ChestTests.Lobby();
		run.Do("UILobbyRight.OnGameModeBattle", "wait 1");
		for (int i = 0; i < right; i++)
		{
			// Each move right shifts the centre by one character, and the 2-second wait gives the
			// scroll time before the next step.
			run.Do("UIScrollView_Character.OnSelectRight", "wait 2");
		}
		return run;
	}

	static string LobbyNinja()
	{
		// Single throws unless exactly one child of LobbyCharacter1 is active, so this also checks
		// that only one ninja stands in the lobby. The name returned is the clone's, for example
		// Ninja_3(Clone).
		return GameObject.Find("LobbyCharacter1").transform.Cast<Transform>().Single(t => t.gameObject.activeSelf).name;
	}

	static bool NoticeOpen()
	{
		return GameObject.Find("Pop_Notice") != null;
	}

	[Fact]
	public void EachModeOpensItsPage()
	{
		using GameRun run = ChestTests.Lobby();
		// Each row pairs a handler with the mode it must set, the page it must open and a line
		// that page shows.
		foreach (var (handler, mode, page, shown) in new[]
		{
			("OnGameModeBattle", GameManager.GameMode.Mode_Battle, Page.page_CharacterSelect, "CharacterName"),
			("OnGameMode1on1", GameManager.GameMode.Mode_1on1, Page.page_CharacterSelect, "CharacterName"),
			("OnGameModeTagMatch", GameManager.GameMode.Mode_TagMatch, Page.page_CharacterSelect, "TagMatchTitle: 2 vs 2"),
			("OnGameModeWorldTour", GameManager.GameMode.Mode_WorldTour, Page.page_WorldTour, "RoundName: Round 1"),
		})
		{
			run.Do("UILobbyRight." + handler, "wait 1");
			Assert.Equal(mode, GameManager.instance.GetGameMode());
			Assert.Equal(page, UIManager.instance.GetCurrentPage);
			Assert.Contains(shown, Player.Screen());
			// ModeCaption is the main page's mode text, so its absence shows that the main page
			// was left.
			Assert.DoesNotContain("ModeCaption", Player.Screen());
			// Going back after each row returns to the main page, so the next row starts from the
			// same place.
			run.Do("UILobbyLeft.OnBack", "wait 1");
		}
	}

	[Fact]
	public void TheListSelectsTheCharacterInTheCentreForTheWholeLobby()
	{
		using var run = OnCharacter(2);
		// Two moves right from character 1 put character 3 in the centre, and it becomes the
		// selection for the whole lobby.
		Assert.Equal(3, UIManager.instance.GetMainUI.GetCurrentSelectCharacterIndex);
		Assert.Contains("CharacterHP: HP : 100", Player.Screen());
		Assert.Contains("Text_Price: 300", Player.Screen());
		// Moving back left selects character 2, which shows no price; the lobby-ninja test counts
		// character 2 among the characters the player owns.
		run.Do("UIScrollView_Character.OnSelectLeft", "wait 2");
		Assert.Equal(2, UIManager.instance.GetMainUI.GetCurrentSelectCharacterIndex);
		Assert.DoesNotContain("Text_Price", Player.Screen());
	}

	[Fact]
	public void TheLobbyNinjaIsTheChosenCharacterAndOnTheMainPageOneThePlayerOwns()
	{
		using var run = OnCharacter(2);
		Assert.Equal("Ninja_3(Clone)", LobbyNinja());
		run.Do("UILobbyLeft.OnBack", "wait 1");
		// Back on the main page, the lobby ninja falls back to an owned character, 1 or 2, rather
		// than the locked character 3 still centred in the list.
		Assert.Contains(LobbyNinja(), new[] { "Ninja_1(Clone)", "Ninja_2(Clone)" });
	}

	[Fact]
	public void BuyingSpendsThePriceAndAddsTheCharacterAndAShortPurseBuysNothing()
	{
		using var run = OnCharacter(2);
		int gold = User.GetGold(), gem = User.GetGem();
		// No funds have been added yet, so this purchase must fail, leave the gold unchanged and
		// open the notice.
		run.Do("UICharacterSelect.OnBuy", "wait 1");
		Assert.False(User.IsCharacterUnlock(3));
		Assert.Equal(gold, User.GetGold());
		Assert.True(NoticeOpen());

		// After the notice closes, 300 gold and 30 gems are added and characters 3 and 4 are both
		// bought. Both balances end where they started, so the two purchases spend exactly what
		// was added.
		run.Do("key Escape");
		User.AddGold(300);
		User.AddGem(30);
		run.Do("UICharacterSelect.OnBuy", "wait 1", "UIScrollView_Character.OnSelectRight", "wait 2", "UICharacterSelect.OnBuy", "wait 1");
		Assert.Equal(gold, User.GetGold());
		Assert.Equal(gem, User.GetGem());
		Assert.Contains("Text_Gold: " + gold, Player.Screen());
		// Restarting checks that the unlocks were saved and not only held in memory.
		run.Restart();
		Assert.True(User.IsCharacterUnlock(3) && User.IsCharacterUnlock(4));
	}

	[Fact]
	public void UpgradingTheChosenCharacterSpendsTheTablesPriceAndRaisesItsLevel()
	{
		using var run = OnCharacter(1);
		// One move right put character 2 in the centre, and this gives character 2 the amount the
		// upgrade is expected to need.
		User.AddCharacterAmount(2, 2);
		// The row indexed 1 in character 2's upgrade list holds the price that the step from level
		// 1 to level 2 is expected to charge.
		int price = TableManager.instance.CharacterUpgradeList[2][1].Price;
		User.AddGold(1000);
		int gold = User.GetGold();
		run.Do("UICharacterSelect.OnUpgrade", "wait 1", "UICharacterUpgradeInfo.OnUpgrade", "wait 0.5");
		Assert.Equal(2, User.GetCharacterInfo(2).lv);
		// Character 1 stays at level 1, so only the centred character is upgraded.
		Assert.Equal(1, User.GetCharacterInfo(1).lv);
		Assert.Equal(gold - price, User.GetGold());
		Assert.Contains("characterHPUp: HP up (level 2)", Player.Screen());
		GameObject popup = GameObject.Find("Pop_Upgrade");
		// After Escape and a 2-second wait, the popup must be hidden, the background transition
		// must be back under UIManager, and the gold text must show the new balance.
		run.Do("key Escape", "wait 2");
		Assert.False(popup.activeSelf);
		Assert.Same(UIManager.instance.transform, UIManager.instance.GetBGTransition.transform.parent);
		Assert.Contains("Text_Gold: " + (gold - price), Player.Screen());
	}

	[Fact]
	public void UpgradingTheChosenCharactersWeaponSpendsTheTablesPriceAndRaisesItsLevel()
	{
		using var run = OnCharacter(1);
		User.AddWeaponAmount(2, 2);
		// The weapon's price row is found through the character's WeaponNo, not through the
		// character number.
		int price = TableManager.instance.WeaponList[TableManager.instance.CharacterList[2].WeaponNo][1].Price;
		// No gold has been added before this tap, so it must fail: the weapon level stays 1 and
		// the notice opens.
		run.Do("UICharacterSelect.OnUpgrade", "wait 1", "UIWeaponUpgradePart.OnUpgrade", "wait 1");
		Assert.Equal(1, User.GetCharacterInfo(2).weaponLv);
		Assert.True(NoticeOpen());
		// Adding exactly the price before the retry makes the later check of gold minus price
		// exact.
		User.AddGold(price);
		int gold = User.GetGold();
		run.Do("key Escape", "UIWeaponUpgradePart.OnUpgrade", "wait 1");
		Assert.Equal(2, User.GetCharacterInfo(2).weaponLv);
		Assert.Equal(1, User.GetCharacterInfo(1).weaponLv);
		Assert.Equal(gold - price, User.GetGold());
		Assert.Contains("weaponDamage: Damage up (level 2)", Player.Screen());
	}

	[Fact]
	public void AWeaponAtItsTopLevelShowsItsOwnStars()
	{
		using var run = OnCharacter(1);
		// Sets character 1's weapon to the top level, which is the number of rows in its weapon
		// list.
		User.GetCharacterInfo(1).weaponLv = TableManager.instance.WeaponList[TableManager.instance.CharacterList[1].WeaponNo].Count;
		// The upgrade page is opened for character 2 first and then opened again for character 1,
		// so the stars counted are the ones drawn for character 1 after another character was
		// shown.
		run.Do("UICharacterSelect.OnUpgrade", "wait 1", "UILobbyLeft.OnBack", "wait 1", "UIScrollView_Character.OnSelectLeft", "wait 2", "UICharacterSelect.OnUpgrade", "wait 1");
		Transform stars = GameObject.Find("StarTurnOnUnable").transform;
		// One star fewer than the level is lit; for a weapon list of 5 rows, 4 stars are lit.
		Assert.Equal(User.GetCharacterInfo(1).weaponLv - 1, stars.Cast<Transform>().Count(t => t.gameObject.activeSelf));
	}

	[Fact]
	public void AFinishedUpgradeHandsItsNinjaBackOnce()
	{
		using var run = OnCharacter(1);
		User.AddCharacterAmount(2, 2);
		User.AddWeaponAmount(2, 2);
		User.AddGold(1000);
		run.Do("UICharacterSelect.OnUpgrade", "wait 1", "UICharacterUpgradeInfo.OnUpgrade", "wait 4", "UIWeaponUpgradePart.OnUpgrade", "wait 4");
		// Once both upgrades and their 4-second waits have ended, each call to GetNinja(2) must
		// return a distinct object.
		Assert.NotSame(NinjaList.instance.GetNinja(2), NinjaList.instance.GetNinja(2));
	}

	[Fact]
	public void UpgradingASkillSpendsTheTablesPriceAndRaisesItsLevel()
	{
		using var run = OnCharacter(1);
		User.AddSkillAmount(3, 2);
		int price = TableManager.instance.SkillList[3][1].Price;
		// Adding exactly the price makes the balance check gold minus price exact.
		User.AddGold(price);
		int gold = User.GetGold();
		run.Do("UICharacterSelect.OnUpgrade", "wait 1", "UIScrollItem_Skill.OnUpgrade", "wait 1");
		Assert.Equal(2, User.GetSkillInfo(3).lv);
		Assert.Equal(gold - price, User.GetGold());
		Assert.Contains("skillDamage: Skill power up (level 2)", Player.Screen());
	}

	[Fact]
	public void EquippingASkillSetsSkill01OfTheChosenCharacterAndTakesItFromAnother()
	{
		using var run = OnCharacter(1);
		User.AddSkillAmount(3, 1);
		run.Do("UICharacterSelect.OnUpgrade", "wait 1", "UISkillPart.OnSelectSkill", "wait 1");
		// Skill 3 goes into skill01 of character 2, the centred one; 0 is the value the test reads
		// as no skill.
		Assert.Equal(3, User.GetCharacterInfo(2).skill01);
		Assert.Equal(0, User.GetCharacterInfo(1).skill01);
		Assert.Contains("characterCaption: Equipped", Player.Screen());
		// Equipping the same skill on character 1 moves it: character 1 gets skill 3 and character
		// 2 goes back to 0.
		run.Do("UILobbyLeft.OnBack", "wait 1", "UIScrollView_Character.OnSelectLeft", "wait 2", "UICharacterSelect.OnUpgrade", "wait 1", "UISkillPart.OnSelectSkill", "wait 1");
		Assert.Equal(3, User.GetCharacterInfo(1).skill01);
		Assert.Equal(0, User.GetCharacterInfo(2).skill01);
	}

	[Fact]
	public void BackClosesTheOpenPopupThenLeavesThePageAndOnTheMainPageQuits()
	{
		using var run = OnCharacter(2);
		// Buying the locked character 3 without funds opens the notice popup that the first Escape
		// closes.
		run.Do("UICharacterSelect.OnBuy", "wait 1");
		Assert.True(NoticeOpen());
		run.Do("key Escape");
		Assert.Equal(Page.page_CharacterSelect, UIManager.instance.GetCurrentPage);
		Assert.False(NoticeOpen());
		run.Do("key Escape");
		Assert.Equal(Page.page_Main, UIManager.instance.GetCurrentPage);
		// From the World Tour page, Escape also returns to the main page, and the game has not
		// quit yet.
		run.Do("UILobbyRight.OnGameModeWorldTour", "wait 1", "key Escape");
		Assert.Equal(Page.page_Main, UIManager.instance.GetCurrentPage);
		Assert.False(run.Player.Quit);
		// Escape on the main page quits: the log shows the quit call and the player's Quit flag is
		// set.
		run.Do("key Escape");
		Assert.True(run.Logged("QuiteGame") && run.Player.Quit);
	}
}
