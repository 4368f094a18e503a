/*
 * Provides button handlers for a debug panel that edits saved player state directly: coins, car
 * unlocks, ad removal, a full reset and the clear state of each stage area. Each handler first
 * plays the normal button sound, then calls into the PlayerDataManager or CommonStage singletons.
 * The car and ad handlers call Save themselves. The coin and reset handlers leave any saving to
 * the method they call. Each stage handler follows its area change with StarChecker and then
 * PerfectChecker.
 */
using UnityEngine;
using SelvaTec.Common;
using SelvaTec.Player;

/// <summary>
/// OnClose deactivates the object this component sits on, so the panel must be that object itself.
/// </summary>
public class CheatManager : MonoBehaviour {

	public void OnClose () {
		EffectSoundManager.Instance.PlayButtonNormalSound ();
		gameObject.SetActive (false);
	}

	/// <summary>
	/// The amount comes from the caller, so a button can bind any value; OnAddGold below is the
	/// fixed 1000-coin form.
	/// </summary>
	public void OnAddCoin (int c) {
		EffectSoundManager.Instance.PlayButtonNormalSound ();
		PlayerDataManager.Instance.AddCoin (c);
	}

	/// <summary>
	/// Coins are removed through PayCoin, so whatever PayCoin does with an amount above the balance
	/// applies here as well.
	/// </summary>
	public void OnRemoveCoin (int c) {
		EffectSoundManager.Instance.PlayButtonNormalSound ();
		PlayerDataManager.Instance.PayCoin (c);
	}

	public void OnInitCoin () {
		EffectSoundManager.Instance.PlayButtonNormalSound ();
		PlayerDataManager.Instance.InitCoin ();
	}

	/// <summary>
	/// Save follows the reset so the reinitialised car list is written out; the coin handlers above
	/// make no Save call of their own.
	/// </summary>
	public void OnInitCar () {
		EffectSoundManager.Instance.PlayButtonNormalSound ();
		PlayerDataManager.Instance.InitCar ();
		PlayerDataManager.Instance.Save ();
	}

	/// <summary>
	/// Runs the same CarAllUnlock and Save pair as OnAllCarUnlock, so the two buttons have the same
	/// effect.
	/// </summary>
	public void OnCanPurchaseCarUnlock () {
		EffectSoundManager.Instance.PlayButtonNormalSound ();
		PlayerDataManager.Instance.CarAllUnlock ();
		PlayerDataManager.Instance.Save ();
	}

	public void OnAllCarUnlock () {
		EffectSoundManager.Instance.PlayButtonNormalSound ();
		PlayerDataManager.Instance.CarAllUnlock ();
		PlayerDataManager.Instance.Save ();
	}

	/// <summary>
	/// After the clear state is forced, StarChecker runs before PerfectChecker; every stage handler
	/// below repeats these two checks in this order.
	/// </summary>
	public void OnDeskFullClear () {
		EffectSoundManager.Instance.PlayButtonNormalSound ();
		CommonStage.Instance.AllClearDesk ();
		PlayerDataManager.Instance.StarChecker ();
        PlayerDataManager.Instance.PerfectChecker();
    }

	/// <summary>
	/// Desk, Table, Ground and Beach each get three handlers that differ only in which CommonStage
	/// method they call: AllClear, Star1Clear or plain Clear.
	/// </summary>
	public void OnDeskStar1Clear () {
		EffectSoundManager.Instance.PlayButtonNormalSound ();
		CommonStage.Instance.Star1ClearDesk ();
		PlayerDataManager.Instance.StarChecker ();
        PlayerDataManager.Instance.PerfectChecker();
    }

	public void OnDeskRewardClear () {
		EffectSoundManager.Instance.PlayButtonNormalSound ();
		CommonStage.Instance.ClearDesk ();
		PlayerDataManager.Instance.StarChecker ();
        PlayerDataManager.Instance.PerfectChecker();
    }

	public void OnTableFullClear () {
		EffectSoundManager.Instance.PlayButtonNormalSound ();
		CommonStage.Instance.AllClearTable ();
		PlayerDataManager.Instance.StarChecker ();
        PlayerDataManager.Instance.PerfectChecker();
    }

	public void OnTableStar1Clear () {
		EffectSoundManager.Instance.PlayButtonNormalSound ();
		CommonStage.Instance.Star1ClearTable ();
		PlayerDataManager.Instance.StarChecker ();
        PlayerDataManager.Instance.PerfectChecker();
    }

	public void OnTableRewardClear () {
		EffectSoundManager.Instance.PlayButtonNormalSound ();
		CommonStage.Instance.ClearTable ();
		PlayerDataManager.Instance.StarChecker ();
        PlayerDataManager.Instance.PerfectChecker();
    }

	public void OnGroundFullClear () {
		EffectSoundManager.Instance.PlayButtonNormalSound ();
		CommonStage.Instance.AllClearGround ();
		PlayerDataManager.Instance.StarChecker ();
        PlayerDataManager.Instance.PerfectChecker();
    }

	public void OnGroundStar1Clear () {
		EffectSoundManager.Instance.PlayButtonNormalSound ();
		CommonStage.Instance.Star1ClearGround ();
		PlayerDataManager.Instance.StarChecker ();
        PlayerDataManager.Instance.PerfectChecker();
    }

	public void OnGroundRewardClear () {
		EffectSoundManager.Instance.PlayButtonNormalSound ();
		CommonStage.Instance.ClearGround ();
		PlayerDataManager.Instance.StarChecker ();
        PlayerDataManager.Instance.PerfectChecker();
    }

	public void OnBeachFullClear () {
		EffectSoundManager.Instance.PlayButtonNormalSound ();
		CommonStage.Instance.AllClearBeach ();
		PlayerDataManager.Instance.StarChecker ();
        PlayerDataManager.Instance.PerfectChecker();
    }
	public void OnBeachStar1Clear () {
		EffectSoundManager.Instance.PlayButtonNormalSound ();
		CommonStage.Instance.Star1ClearBeach ();
		PlayerDataManager.Instance.StarChecker ();
        PlayerDataManager.Instance.PerfectChecker();
    }
	public void OnBeachRewardClear () {
		EffectSoundManager.Instance.PlayButtonNormalSound ();
		CommonStage.Instance.ClearBeach ();
		PlayerDataManager.Instance.StarChecker ();
        PlayerDataManager.Instance.PerfectChecker();
    }


	/// <summary>
	/// The flag is saved at once, and StageUIManager and StageView read it in their Init, so their
	/// layout changes the next time they initialise.
	/// </summary>
	public void OnRemoveAD () {
		EffectSoundManager.Instance.PlayButtonNormalSound ();
		PlayerDataManager.Instance.IsRemoveAD = true;
		PlayerDataManager.Instance.Save ();
	}

	public void OnInitAD () {
		EffectSoundManager.Instance.PlayButtonNormalSound ();
		PlayerDataManager.Instance.IsRemoveAD = false;
		PlayerDataManager.Instance.Save ();
	}

	/// <summary>
	/// Delegates the full reset to InitAll, with no Save call here.
	/// </summary>
	public void OnAllInit () {
		EffectSoundManager.Instance.PlayButtonNormalSound ();
		PlayerDataManager.Instance.InitAll ();
	}

	/// <summary>
	/// Fixed-amount form of OnAddCoin.
	/// </summary>
	public void OnAddGold () {
		EffectSoundManager.Instance.PlayButtonNormalSound ();
		PlayerDataManager.Instance.AddCoin (1000);
	}

	/// <summary>
	/// Same effect as OnInitCoin.
	/// </summary>
	public void OnInitGold () {
		EffectSoundManager.Instance.PlayButtonNormalSound ();
		PlayerDataManager.Instance.InitCoin ();
	}

}
