/*
 * Shows how many map items the player has left and lets them spend one, or watch a rewarded ad
 * when none remain. DisplayItem reads the count from PlayerDataManager. It switches between the
 * enabled icon with a number sprite and the disabled icon with the ad view. OnMapView spends an
 * item, redraws, saves and raises OnMapViewEvent. If spending fails it requests an ad, and the
 * ad's result handler refills the count only on a finished ad and then redraws.
 */
using UnityEngine;
using UnityEngine.UI;
using SelvaTec.Player;
using SelvaTec.Common;
using SelvaTec.Advertie;

public class MapItemManager : MonoBehaviour {
    public delegate void MapItemManagerDelegate();
    public event MapItemManagerDelegate OnMapViewEvent;


    public Image itemImage;
    public GameObject adView;
    public GameObject numView;
    public Image numImage;

    public Sprite ItemEnableSprite;
    public Sprite ItemDisableSprite;

    public Sprite[] numSprite;

	void Start () {
        DisplayItem();
	}

    void DisplayItem()
    {
        int itemRemain = PlayerDataManager.Instance.MapItemCount;
        if (itemRemain == 0)
        {
            itemImage.sprite = ItemDisableSprite;
            itemImage.SetNativeSize();

            numView.SetActive(false);
            adView.SetActive(true);
        }
        else
        {
            itemImage.sprite = ItemEnableSprite;
            itemImage.SetNativeSize();

            // numSprite is indexed from one item up, so a count of 3 uses numSprite[2].
            numImage.sprite = numSprite[itemRemain - 1];
            numImage.SetNativeSize();
            
            numView.SetActive(true);
            adView.SetActive(false);
        }
    }

    public void OnMapView()
    {
        // Redrawing, saving and notifying happen only when UsedMapItem reports success; a false
        // result sends the player to the ad instead.
        if (PlayerDataManager.Instance.UsedMapItem())
        {
            DisplayItem();
            PlayerDataManager.Instance.Save();
            if (OnMapViewEvent != null)
            {
                OnMapViewEvent();
            }
        }
        else
        {
            ADProc();
        }
    }

    void ADProc()
    {
        // Adds a new handler on every ad request; RewardADManager drops its handlers once the ad answers.
        RewardADManager.Instance.OnAdResultEvent += new RewardADManager.ADManagerDelegate(Instance_OnAdResultEvent);
        RewardADManager.Instance.ShowRewardedAd(RewardADManager.ADTYPE.RESULT_BONUS);
    }

    void Instance_OnAdResultEvent(ADState.STATE state)
    {
        switch (state)
        {
            case ADState.STATE.BEFORE:
            case ADState.STATE.SKIP:
            case ADState.STATE.FAIL:
                break;
            case ADState.STATE.FINISH:
                PlayerDataManager.Instance.InitMapItemCount();
                break;
        }


        // Every ad outcome redraws, but only FINISH restores the item count, so a skipped or
        // failed ad leaves the ad view showing.
        DisplayItem();
    }


}
