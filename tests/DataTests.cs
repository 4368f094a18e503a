// The data every screen rests on: texts, coins, cars.
using SelvaTec.Common;
using SelvaTec.Player;
using Xunit;

/// <summary>
/// Each test works on the managers alone, with no scene started.
/// </summary>
public class DataTests : GameTest
{
    [Fact]
    public void TextsFollowTheLanguage()
    {
        CommonLanguage.Language = CommonData.Language.ENG;
        string eng = CommonLanguage.Instance.Message(CommonLanguage.WORD.ALL_CLEAR);
        CommonLanguage.Language = CommonData.Language.KOR;
        string kor = CommonLanguage.Instance.Message(CommonLanguage.WORD.ALL_CLEAR);
        Assert.NotEqual(eng, kor);
        Assert.NotEmpty(kor);
        // STAGE_UNLOCK_INFO keeps its {0} placeholder for a later string.Format.
        Assert.Contains("{0}", CommonLanguage.Instance.Message(CommonLanguage.WORD.STAGE_UNLOCK_INFO));
    }

    [Fact]
    public void PayingMoreCoinsThanHeldIsRefused()
    {
        PlayerDataManager.Instance.AddCoin(300);
        // PayCheck answers without paying, and a refused PayCoin leaves the 300 coins as they are.
        // Paying exactly the balance is allowed and leaves 0.
        Assert.False(PlayerDataManager.Instance.PayCheck(301));
        Assert.False(PlayerDataManager.Instance.PayCoin(301));
        Assert.Equal(300, PlayerDataManager.Instance.Coin);
        Assert.True(PlayerDataManager.Instance.PayCoin(300));
        Assert.Equal(0, PlayerDataManager.Instance.Coin);
    }

    [Fact]
    public void PurchasesAndTheSelectedCarSurviveARestart()
    {
        // The car selected at start already counts as purchased.
        Assert.True(PlayerDataManager.Instance.IsPurchased(PlayerDataManager.Instance.CarModel));
        Assert.False(PlayerDataManager.Instance.IsPurchased("Car25"));
        PlayerDataManager.Instance.SetPurchase("Car25", CommonData.PurchaseType.IN_APP);
        PlayerDataManager.Instance.CarModel = "Car25";
        // The Save call must come before Restart, because Restart only resets statics: the
        // purchase and the car choice return from saved data.
        PlayerDataManager.Instance.Save();
        Restart();
        Assert.True(PlayerDataManager.Instance.IsPurchased("Car25"));
        Assert.Equal("Car25", PlayerDataManager.Instance.CarModel);
    }
}
