/*
 * Exercises the upgrade shop through GameState: clicking opens the buy dialog or plays a no-money
 * sound, and the tests cover buying, switching an owned upgrade on and off, and the one-head,
 * one-body rule for sets. They also check which parts of the character's look are shown. LastSound
 * takes the clip of the newest TempAudio object, the sound played last, and Look finds the
 * character script under the player.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests
{
	static AudioClip LastSound()
	{
		// Last picks the newest match, so earlier sounds in the same test are passed over. It
		// throws if none was played.
		return Engine.Objects.Last(o => o.name == "TempAudio").audio.clip;
	}

	static PlayerCharacterScript Look()
	{
		return Game.Player.GetComponentInChildren<PlayerCharacterScript>();
	}

	[Fact]
	public void BuyingAnUpgradeOpensTheDialogThenPaysEquipsAndSoundsIt()
	{
		Game.LaunchToMenu();
		Game.State.pickupsTotalCount = 50000;
		Game.State.UpgradeClicked(upgradeId.SteampunkHead);
		Assert.True(Game.State.dialogOn);
		Assert.Equal(upgradeId.SteampunkHead, GameState.lastUpgradeClickedId);

		Game.State.PurchaseUpgrade(upgradeId.SteampunkHead);
		Assert.True(GameState.upgrades[upgradeId.SteampunkHead].purchased);
		Assert.True(GameState.upgrades[upgradeId.SteampunkHead].equipped);
		// With 50000 the click only opens the dialog. The purchase then takes 40000, leaving
		// 10000, and equips the upgrade at once.
		Assert.Equal(10000, Game.State.pickupsTotalCount);
		Assert.Equal(1, Game.State.upgradesPurchased);
		Assert.Same(Game.Shop.purchaseSfx, LastSound());
		Assert.True(Look().headSteampunk.enabled);
	}

	[Fact]
	public void ADearItemPlaysANoMoneySoundAndABoughtOneToggles()
	{
		Game.LaunchToMenu();
		Game.State.UpgradeClicked(upgradeId.SteampunkHead);
		Assert.False(Game.State.dialogOn);
		// With the starting total too low, the click opens no dialog and plays one of the two
		// no-money sounds.
		Assert.Contains(LastSound(), new[] { Game.Shop.noMoney1Sfx, Game.Shop.noMoney2Sfx });

		GameState.upgrades[upgradeId.SteampunkHead].purchased = true;
		Game.State.UpgradeClicked(upgradeId.SteampunkHead);
		// Once owned, each click flips equipped, and the steampunk head part follows the flag.
		Assert.True(GameState.upgrades[upgradeId.SteampunkHead].equipped);
		Assert.True(Look().headSteampunk.enabled);
		Game.State.UpgradeClicked(upgradeId.SteampunkHead);
		Assert.False(GameState.upgrades[upgradeId.SteampunkHead].equipped);
		Assert.False(Look().headSteampunk.enabled);
	}

	[Fact]
	public void ClicksAreIgnoredWhileTheListMoves()
	{
		Game.LaunchToMenu();
		Game.State.pickupsTotalCount = 50000;
		GameState.upgrades[upgradeId.BikeBaronBody].purchased = true;
		Game.Shop.listMoved = true;
		Game.State.UpgradeClicked(upgradeId.SteampunkHead);
		Game.State.UpgradeClicked(upgradeId.BikeBaronBody);

		// While listMoved is set, both a buy click and an equip toggle are ignored.
		Assert.False(Game.State.dialogOn);
		Assert.False(GameState.upgrades[upgradeId.BikeBaronBody].equipped);
	}

	[Fact]
	public void EquipKeepsOneHeadAndOneBody()
	{
		Game.LaunchToMenu();
		Game.State.EquipUpgrade(upgradeId.SteampunkHead, true);
		Game.State.EquipUpgrade(upgradeId.SteampunkBody, true);
		Game.State.EquipUpgrade(upgradeId.BikeBaronHead, true);
		Game.State.EquipUpgrade(upgradeId.BikeBaronBody, true);
		// Equipping a head or body from one set unequips the same slot of the other set, in either
		// order.
		Assert.False(GameState.upgrades[upgradeId.SteampunkHead].equipped);
		Assert.False(GameState.upgrades[upgradeId.SteampunkBody].equipped);

		Game.State.EquipUpgrade(upgradeId.SteampunkHead, true);
		Game.State.EquipUpgrade(upgradeId.SteampunkBody, true);
		Assert.False(GameState.upgrades[upgradeId.BikeBaronHead].equipped);
		Assert.False(GameState.upgrades[upgradeId.BikeBaronBody].equipped);
		Assert.True(GameState.upgrades[upgradeId.SteampunkHead].equipped);
		Assert.True(GameState.upgrades[upgradeId.SteampunkBody].equipped);
	}

	[Fact]
	public void TheLookShowsTheEquippedUpgrades()
	{
		Game.LaunchToMenu();
		Game.State.EquipUpgrade(upgradeId.BikeBaronHead, true);
		Game.State.EquipUpgrade(upgradeId.SteampunkBody, true);
		Game.Player.RefreshUpgrades();
		PlayerCharacterScript look = Look();

		// A set head is drawn with the base head still on, while a set body replaces the base
		// body, arm and leg parts.
		Assert.True(look.headBikeBaron.enabled && look.headBase.enabled);
		Assert.True(look.bodySteampunk.enabled && look.leftArmSteampunk.enabled && look.rightFeetSteampunk.enabled);
		Assert.False(look.bodyBase.enabled || look.leftArmBase.enabled || look.leftLegTop.enabled);
	}

	[Fact]
	public void WithoutABodySetSingleUpgradesShowTheirParts()
	{
		Game.LaunchToMenu();
		// Six single upgrades with no body set; each should show its own part in place of a base
		// one.
		foreach(upgradeId id in new[] { upgradeId.TrailPrediction, upgradeId.TripleJump, upgradeId.PickupRange3x, upgradeId.PickupsMultiplier2x, upgradeId.PickupsMultiplier3x, upgradeId.EvenFasterJump })
		{
			Game.State.EquipUpgrade(id, true);
		}
		Game.Player.RefreshUpgrades();
		PlayerCharacterScript look = Look();

		Assert.False(look.headBase.enabled);
		Assert.True(look.headUpgradeChin.enabled && look.headUpgradeGoogles.enabled && look.headUpgradeEar.enabled);
		Assert.True(look.bodyUpgrade1.enabled && look.bodyMagnet.enabled);
		Assert.False(look.bodyBase.enabled);
		Assert.True(look.leftArmUpgrade1.enabled && look.rightArmUpgrade1.enabled);
		Assert.False(look.leftArmBase.enabled || look.leftArmUpgrade2.enabled);
		Assert.True(look.leftLegTop.enabled && look.leftLegBottomUpgrade1.enabled && look.rightFeetUpgrade1.enabled);
		Assert.False(look.leftLegBottom.enabled || look.rightFeet.enabled);

		Game.State.EquipUpgrade(upgradeId.PickupsMultiplier3x, false);
		Game.Player.RefreshUpgrades();
		// With 3x removed and 2x still on, the base left arm returns along with leftArmUpgrade2,
		// both of which were hidden while 3x was equipped.
		Assert.True(look.leftArmBase.enabled && look.leftArmUpgrade2.enabled);
	}
}
