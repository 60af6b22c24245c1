/*
 * Builds the player's look from layered sprite parts, based on the upgrades marked equipped in
 * GameState.upgrades. Refresh resets every part to the base outfit and then applies one head
 * choice. After that it applies either a full body set or a mix of single-part upgrades.
 * isUpgradeEquipped does each lookup. Start and Update are empty and nothing here calls Refresh,
 * so the look changes only when Refresh is invoked after equipment changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerCharacterScript : MonoBehaviour
{
    /// <summary>
    /// Each renderer is one layer of the character. Parts named Base are the default look; Refresh
    /// swaps in the others or lays them over the base parts.
    /// </summary>
    public SpriteRenderer headBase;
    public SpriteRenderer headUpgradeChin;
    public SpriteRenderer headUpgradeGoogles;
    public SpriteRenderer headUpgradeEar;
    public SpriteRenderer headBikeBaron;
    public SpriteRenderer headSteampunk;
    public SpriteRenderer bodyBase;
    public SpriteRenderer bodyUpgrade1;
    public SpriteRenderer bodyBikeBaron;
    public SpriteRenderer bodySteampunk;
    public SpriteRenderer bodyMagnet;
    public SpriteRenderer leftArmBase;
    public SpriteRenderer rightArmBase;
    public SpriteRenderer leftArmUpgrade1;
    public SpriteRenderer rightArmUpgrade1;
    public SpriteRenderer leftArmUpgrade2;
    public SpriteRenderer rightArmUpgrade2;
    public SpriteRenderer leftArmBikeBaron;
    public SpriteRenderer rightArmBikeBaron;
    public SpriteRenderer leftArmSteampunk;
    public SpriteRenderer rightArmSteampunk;
    public SpriteRenderer leftLegTop;
    public SpriteRenderer leftLegBottom;
    public SpriteRenderer leftFeet;
    public SpriteRenderer rightLegTop;
    public SpriteRenderer rightLegBottom;
    public SpriteRenderer rightFeet;
    public SpriteRenderer leftLegTopUpgrade1;
    public SpriteRenderer leftLegBottomUpgrade1;
    public SpriteRenderer leftFeetUpgrade1;
    public SpriteRenderer rightLegTopUpgrade1;
    public SpriteRenderer rightLegBottomUpgrade1;
    public SpriteRenderer rightFeetUpgrade1;
    public SpriteRenderer leftLegTopBikeBaron;
    public SpriteRenderer leftLegBottomBikeBaron;
    public SpriteRenderer leftFeetBikeBaron;
    public SpriteRenderer rightLegTopBikeBaron;
    public SpriteRenderer rightLegBottomBikeBaron;
    public SpriteRenderer rightFeetBikeBaron;
    public SpriteRenderer leftLegTopSteampunk;
    public SpriteRenderer leftLegBottomSteampunk;
    public SpriteRenderer leftFeetSteampunk;
    public SpriteRenderer rightLegTopSteampunk;
    public SpriteRenderer rightLegBottomSteampunk;
    public SpriteRenderer rightFeetSteampunk;
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void Refresh()
	{

        // Default
        headBase.enabled = true;
        headUpgradeChin.enabled = false;
        headUpgradeGoogles.enabled = false;
        headUpgradeEar.enabled = false;
        headSteampunk.enabled = false;
        headBikeBaron.enabled = false;
        bodyBase.enabled = true;
        bodyUpgrade1.enabled = false;
        bodyBikeBaron.enabled = false;
        bodySteampunk.enabled = false;
        bodyMagnet.enabled = false;
        leftArmBase.enabled = true;
        rightArmBase.enabled = true;
        leftArmUpgrade1.enabled = false;
        rightArmUpgrade1.enabled = false;
        leftArmUpgrade2.enabled = false;
        rightArmUpgrade2.enabled = false;
        leftArmBikeBaron.enabled = false;
        rightArmBikeBaron.enabled = false;
        leftArmSteampunk.enabled = false;
        rightArmSteampunk.enabled = false;
        leftLegTop.enabled = true;
        leftLegBottom.enabled = true;
        leftFeet.enabled = true;
        rightLegTop.enabled = true;
        rightLegBottom.enabled = true;
        rightFeet.enabled = true;
        leftLegTopUpgrade1.enabled = false;
        leftLegBottomUpgrade1.enabled = false;
        leftFeetUpgrade1.enabled = false;
        rightLegTopUpgrade1.enabled = false;
        rightLegBottomUpgrade1.enabled = false;
        rightFeetUpgrade1.enabled = false;
        leftLegTopBikeBaron.enabled = false;
        leftLegBottomBikeBaron.enabled = false;
        leftFeetBikeBaron.enabled = false;
        rightLegTopBikeBaron.enabled = false;
        rightLegBottomBikeBaron.enabled = false;
        rightFeetBikeBaron.enabled = false;
        leftLegTopSteampunk.enabled = false;
        leftLegBottomSteampunk.enabled = false;
        leftFeetSteampunk.enabled = false;
        rightLegTopSteampunk.enabled = false;
        rightLegBottomSteampunk.enabled = false;
        rightFeetSteampunk.enabled = false;

        // Special cases first
        if (isUpgradeEquipped(upgradeId.BikeBaronHead)) {
            headBikeBaron.enabled = true;
            // The bike baron head is drawn over the base head, so the base stays on.
            headBase.enabled = true;
        } else if (isUpgradeEquipped(upgradeId.SteampunkHead)) {
            headSteampunk.enabled = true;
            // The Steampunk head replaces the base head.
            headBase.enabled = false;
        } else if (isUpgradeEquipped(upgradeId.TrailPrediction)) {
            // TrailPrediction replaces the base head with three separate pieces.
            headBase.enabled = false;
            headUpgradeChin.enabled = true;
            headUpgradeGoogles.enabled = true;
            headUpgradeEar.enabled = true;
        }

        // A full body set swaps the body, both arms and all six leg pieces. While a set is worn,
        // the single-part upgrades in the last branch, such as TripleJump or the magnet, are not
        // shown.
        if (isUpgradeEquipped(upgradeId.BikeBaronBody)) {
            bodyBase.enabled = false;
            bodyBikeBaron.enabled = true;
            leftArmBase.enabled = false;
            rightArmBase.enabled = false;
            leftArmBikeBaron.enabled = true;
            rightArmBikeBaron.enabled = true;
            leftLegTop.enabled = false;
            leftLegBottom.enabled = false;
            leftFeet.enabled = false;
            rightLegTop.enabled = false;
            rightLegBottom.enabled = false;
            rightFeet.enabled = false;
            leftLegTopBikeBaron.enabled = true;
            leftLegBottomBikeBaron.enabled = true;
            leftFeetBikeBaron.enabled = true;
            rightLegTopBikeBaron.enabled = true;
            rightLegBottomBikeBaron.enabled = true;
            rightFeetBikeBaron.enabled = true;
        } else if (isUpgradeEquipped(upgradeId.SteampunkBody)) {
            bodyBase.enabled = false;
            bodySteampunk.enabled = true;
            leftArmBase.enabled = false;
            rightArmBase.enabled = false;
            leftArmSteampunk.enabled = true;
            rightArmSteampunk.enabled = true;
            leftLegTop.enabled = false;
            leftLegBottom.enabled = false;
            leftFeet.enabled = false;
            rightLegTop.enabled = false;
            rightLegBottom.enabled = false;
            rightFeet.enabled = false;
            leftLegTopSteampunk.enabled = true;
            leftLegBottomSteampunk.enabled = true;
            leftFeetSteampunk.enabled = true;
            rightLegTopSteampunk.enabled = true;
            rightLegBottomSteampunk.enabled = true;
            rightFeetSteampunk.enabled = true;
        } else {
            if (isUpgradeEquipped(upgradeId.TripleJump)) {
                bodyBase.enabled = false;
                bodyUpgrade1.enabled = true;
            }
            if (isUpgradeEquipped(upgradeId.PickupRange2x) || isUpgradeEquipped(upgradeId.PickupRange3x)) {
                // The magnet is an overlay, so it shows on either the base or the alternate body.
                bodyMagnet.enabled = true;
            }
            // The 3x arms replace the base arms and take priority over 2x when both are equipped.
            if (isUpgradeEquipped(upgradeId.PickupsMultiplier3x)) {
                leftArmBase.enabled = false;
                rightArmBase.enabled = false;
                leftArmUpgrade1.enabled = true;
                rightArmUpgrade1.enabled = true;
            } else if (isUpgradeEquipped(upgradeId.PickupsMultiplier2x)) {
                // The 2x arms are drawn over the base arms, which stay enabled.
                leftArmBase.enabled = true;
                rightArmBase.enabled = true;
                leftArmUpgrade2.enabled = true;
                rightArmUpgrade2.enabled = true;
            }
            // Any of the three jump upgrades gives the same legs.
            if (isUpgradeEquipped(upgradeId.FasterJump) || 
                isUpgradeEquipped(upgradeId.EvenFasterJump) ||
                isUpgradeEquipped(upgradeId.FastestJump)) {
                // The base leg tops stay on under the upgraded pieces, while the base lower legs
                // and feet are hidden.
                leftLegTop.enabled = true;
                leftLegBottom.enabled = false;
                leftFeet.enabled = false;
                rightLegTop.enabled = true;
                rightLegBottom.enabled = false;
                rightFeet.enabled = false;
                leftLegTopUpgrade1.enabled = true;
                leftLegBottomUpgrade1.enabled = true;
                leftFeetUpgrade1.enabled = true;
                rightLegTopUpgrade1.enabled = true;
                rightLegBottomUpgrade1.enabled = true;
                rightFeetUpgrade1.enabled = true;
            }
        }
    }

    /// <summary>
    /// Returns the equipped flag of the first entry whose id matches, found by a linear scan of the
    /// values. An id with no entry counts as not equipped.
    /// </summary>
    public bool isUpgradeEquipped(upgradeId _id) {
        foreach (KeyValuePair<upgradeId, GameState.Upgrade> u in GameState.upgrades) {
            if (u.Value.id == _id) {
                return u.Value.equipped;
            }
        }
        return false;
    }
}
