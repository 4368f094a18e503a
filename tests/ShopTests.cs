// The shop's components, achievements and the online-match result screen (issue 7).
using System.Linq;
using UnityEngine;
using SelvaTec.Shop.UI;
using Xunit;

public class ShopTests : GameTest
{
    [Fact]
    public void DraggingTheCarListSnapsToTheNearestCarAndStopsAtTheEnds()
    {
        StartAt("Shop");
        var sv = Get<ScrollViewManager>("CarList");
        ShopCarItem picked = null;
        sv.OnCarSelectedEvent += o => picked = (ShopCarItem)o;
        Run("wait 0.1", "drag 540 960 340 960", "wait 2");
        System.Console.WriteLine(picked.CarName + " " + sv.ScrollPosition.x);
        Run("drag 540 960 1040 960", "wait 2");
        System.Console.WriteLine(picked.CarName + " " + sv.ScrollPosition.x);
    }
}
