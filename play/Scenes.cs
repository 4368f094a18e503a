// The scenes and prefabs, built in code: roots and directors by hand, what the code finds by name or
// structure, the clip events flows wait for; Build.Fill gives every other reference a blank placeholder.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using SelvaTec.Common;
using SelvaTec.Component;
using SelvaTec.Director;
using SelvaTec.Game;
using SelvaTec.Game.UI;
using SelvaTec.Shop;
using SelvaTec.Shop.UI;
using SelvaTec.Sound;
using SelvaTec.Stage.UI;
using static Play.Build;
using Object = UnityEngine.Object;
using StageRow = SelvaTec.Common.Data.Stage;

namespace Play
{
    /// <summary>
    /// Builds the game's scenes and prefabs in code. Register maps scene names and resource paths
    /// to builder methods and adds the per-script hooks that Build.Fill runs. Each scene builder
    /// lays out cameras and canvases through Base, makes the directors and the objects the game
    /// finds by name or tag, and sets the fields its flow needs. It then calls Fill so every other
    /// reference gets a placeholder. Steps that move or hide placeholders, such as nesting views
    /// with Put, must come after Fill, since those objects exist only once it has run.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// Set by the first Register, so repeated calls don't add hooks or scenes twice.
        /// </summary>
        static bool registered;

        /// <summary>Registers every scene builder and prefab, once (FrameLoop.Reset keeps them).</summary>
        public static void Register()
        {
            if (registered) return;
            registered = true;
            // The light cover gets an image and two clips that call their completion methods after
            // 0.5 s, and it starts inactive.
            Hooks[typeof(ShopLightCoverManager)] = c => { c.gameObject.AddComponent<Image>(); Clip(c, "LightOn", false, (0.5f, "OnComplete")); Clip(c, "LightOff", false, (0.5f, "OffComplete")); c.gameObject.SetActive(false); };
            Hooks[typeof(BoxAniManager)] = c => {
                // Renamed box_ani whatever name it was made with.
                c.name = "box_ani";
                c.gameObject.AddComponent<BoxCollider>().size = new Vector3(6, 6, 1);
                c.gameObject.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("box_ani");
                // minicarbox_1 is the default state, so it plays when the box is activated and
                // calls OnShowComplete after 1 s; minicarbox_3 calls OnOpenBox at 0.5 s and
                // OnTouchComplete at 1 s.
                Clip(c, "minicarbox_1", true, (1f, "OnShowComplete"));
                Clip(c, "minicarbox_3", false, (0.5f, "OnOpenBox"), (1f, "OnTouchComplete"));
                c.gameObject.SetActive(false);
            };
            Hooks[typeof(TimeroverAniManager)] = c => { Clip(c, "Timeover", true, (1.5f, "OnTimeoverComplete")); c.gameObject.SetActive(false); };
            Hooks[typeof(PerfectMarkManager)] = c => { Clip(c, "PerfectPop", true, (0.5f, "OnPopAniComplete")); c.gameObject.SetActive(false); };
            // Both clips land on one Animator, since Clip reuses it, and that Animator is what the
            // loader's ani field gets.
            Hooks[typeof(StageLoaderManager)] = c => { Clip(c, "LoadCarFadeIn", false, (1f, "OnFadeInComplete")); ((StageLoaderManager)c).ani = Clip(c, "LoadCarFadeOut", false, (1f, "OnFadeOutComplete")); };
            // gauge is already a placeholder here, because hooks run after the fields are filled.
            Hooks[typeof(GaugeManager)] = c => ((GaugeManager)c).gauge.offsetMin = new Vector2(0, -200);
            Hooks[typeof(RoadScroller)] = c => c.gameObject.AddComponent<SpriteRenderer>();
            Hooks[typeof(StageItem)] = c => ((StageItem)c).PerfectObj.SetActive(false);
            // The ability gauges' full widths; an emote's clip ends in OnShowComplete.
            Hooks[typeof(CarAbilityManager)] = c => { var m = (CarAbilityManager)c; foreach (RectTransform g in new[] { m.handleGauge, m.fuelGauge, m.speedGauge, m.defenceGauge, m.magnetGauge }) g.offsetMax = new Vector2(300, 0); };
            Hooks[typeof(SelvaTec.MultiPlay.UI.PlayerEmotionManager)] = c => { c.gameObject.AddComponent<Image>(); Clip(c, "Emotion", false, (1f, "OnShowComplete")); };

            SceneManager.RegisterScene("Title", Title);
            SceneManager.RegisterScene("Stage", StageSelect);
            SceneManager.RegisterScene("Shop", Shop);
            // Stages are registered by index, each under its Name, until GetSingleStage returns
            // null.
            for (int i = 0; CommonStage.Instance.GetSingleStage(i) != null; i++)
            {
                // A for loop's i is a single variable, so lambdas capturing it would all see the
                // final index, whose stage is null; idx gives each lambda its own copy.
                int idx = i;
                SceneManager.RegisterScene(CommonStage.Instance.GetSingleStage(i).Name, () => StageScene(CommonStage.Instance.GetSingleStage(idx)));
            }
            // Resource paths are mapped to builders that make and fill a new root object each time
            // they are called.
            Resources.Register("Common/AlertView", () => Prefab<AlertManager>("AlertView"));
            Resources.Register("Common/Loader", () => Prefab<LoaderManager>("Loader"));
            Resources.Register("Common/EffectSoundPool", () => Prefab<EffectSoundManager>("EffectSoundPool"));
            Resources.Register("GameController/GameControl", GameControl);
            foreach (CommonCarManager.Car car in CommonCarManager.Instance.Cars)
            {
                string model = car.Model;
                Resources.Register("Car/" + model, () => {
                    // A car is one root object with its CarManager, a 2D collider and a sprite
                    // loaded from the same Car/ path, filled before it is returned.
                    GameObject g = Go(model, null, typeof(CarManager), typeof(BoxCollider2D), typeof(SpriteRenderer));
                    g.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Car/" + model);
                    Fill();
                    return g;
                });
            }
        }

        /// <summary>
        /// Makes a root UI object carrying T, fills it at once and returns it.
        /// </summary>
        static GameObject Prefab<T>(string name) where T : Component
        {
            GameObject g = Go(name, null, typeof(RectTransform), typeof(T));
            Fill();
            return g;
        }

        static void Put(Object parent, params Object[] children)
        {
            // The first argument becomes the parent of all the rest, and each child keeps its
            // local values.
            foreach (Object c in children) Tr(c).SetParent(Tr(parent), false);
        }

        /// <summary>
        /// Takes a GameObject or any Component; any other kind of Object fails the cast.
        /// </summary>
        static Transform Tr(Object o) { return o is GameObject g ? g.transform : ((Component)o).transform; }

        /// <summary>
        /// The main camera plus the transforms of the two canvases that a scene builder puts its UI
        /// under.
        /// </summary>
        class Frame { public Camera Cam; public Transform UI, Front; }

        /// <summary>What every screen holds: the camera, the canvases, the screen fitter, music and the native bridge.</summary>
        static Frame Base(Transform root, bool services = true)
        {
            var f = new Frame { Cam = Add<Camera>("Main Camera", root) };
            f.Cam.tag = "MainCamera";
            // 10 units behind z = 0, where the built objects lie by default.
            f.Cam.transform.localPosition = new Vector3(0, 0, -10);
            f.UI = Go("UIView", root, typeof(Canvas), typeof(CanvasScaler)).transform;
            f.Front = Go("UIFrontView", root, typeof(Canvas), typeof(CanvasScaler)).transform;
            // The screen fitter gets the one camera and both canvases, UIView first.
            ScreenManager s = Add<ScreenManager>("ScreenManager", root);
            s.Cams = new List<Camera> { f.Cam };
            s.UIBases = new List<Canvas> { f.UI.GetComponent<Canvas>(), f.Front.GetComponent<Canvas>() };
            // Without services the frame gets no ExternalPluginManager or SoundManager;
            // GameControl builds its frame this way.
            if (services) Services();
            return f;
        }

        static void Services()
        {
            Add<ExternalPluginManager>("ExternalPluginManager");
            Add<SoundManager>("SoundManager");
        }

        #region Title
        static void Title()
        {
            Frame f = Base(null);
            // The director and the other scene objects below are roots; only the UI pieces go
            // under a canvas.
            TitleDirector d = Add<TitleDirector>("TitleDirector");
            d.IsStage = false;
            d.mainCam = f.Cam;
            // Two managers with the same short name from different namespaces share one object,
            // and the clip goes on the Ani one.
            GameObject ani = Go("TitleAni", null, typeof(SelvaTec.Title.Ani.TitleAniManager), typeof(SelvaTec.Title.TitleAniManager));
            d.aniManager = ani.GetComponent<SelvaTec.Title.Ani.TitleAniManager>();
            // Title is the default state, so the intro plays on activation and its events fire in
            // time order, the last two together at 2.5 s.
            d.TitleAni = Clip(d.aniManager, "Title", true, (0.3f, "OnCarStart"), (0.5f, "OnShowTitle"), (1f, "OnTitlePopup"),
                (1.5f, "OnTotalShowTitle"), (2f, "OnShowMenu"), (2.5f, "OnAniComplete"), (2.5f, "OnTitleComplete"));
            d.uiManager = Add<SelvaTec.Title.UI.UIManager>("UIManager", f.UI);
            d.BDirector = Add<BannerDirector>("Banner", f.UI);
            d.BDirector.gameObject.SetActive(false);
            Add<SelvaTec.Title.Ani.CarAniManager>("Cars");
            Add<RoadScroller>("Road");
            Add<CheatManager>("CheatPanel", f.UI).gameObject.SetActive(false); // the developer panel, held inactive as in a release
            Add<StageLoaderManager>("StageLoader", f.Front);
            Fill();
            SelvaTec.Title.UI.UIManager u = d.uiManager;
            // The four buttons exist only after Fill. Moving them into moreView makes them show
            // and hide with it.
            foreach (Component b in new Component[] { u.wobBtn, u.chefBtn, u.blogBtn, u.heroCBtn }) b.transform.SetParent(u.moreView.transform, false);
        }
        #endregion

        #region Stage select
        static void StageSelect()
        {
            Frame f = Base(null);
            StageDirector d = Add<StageDirector>("StageDirector");
            d.IsStage = false;
            d.mainCam = d.mainCamera = f.Cam;
            StageUIManager ui = d.uiManager = Add<StageUIManager>("StageUIManager", f.UI);
            // These arrays are non-null, so Fill leaves them as built instead of making
            // placeholders.
            d.StageBase = new GameObject[4];
            ui.StageBase = new RectTransform[4];
            ui.StageAni = new Animator[4];
            ui.ViewList = new StageView[4];
            for (int i = 0; i < 4; i++)
            {
                // Pages are Page1 to Page4 and carry a RectTransform, which the cast below relies
                // on; StageStyle takes the enum values 1 to 4.
                StageView v = ui.ViewList[i] = Add<StageView>("Page" + (i + 1), f.UI, typeof(RectTransform));
                v.StageStyle = (CommonData.STAGE_STYLE)(i + 1);
                d.StageBase[i] = v.gameObject;
                ui.StageBase[i] = v.rectTransform = (RectTransform)v.transform;
                ui.StageAni[i] = Clip(v, "StageFadeOut", false, (0.3f, "OnHideComplete"));
                Transform group = Go("StageGroup", Go("Contents", v.transform).transform).transform;
                for (int j = 0; j < 20; j++)
                {
                    // Page i holds stages i*20 to i*20+19; for example, page 2 (i = 1) holds
                    // stages 20 to 39. Each item is named after its stage, and the 20th one
                    // carries the reward car.
                    StageItem it = Add<StageItem>(CommonStage.Instance.GetSingleStage(i * 20 + j).Name, group, typeof(Image));
                    it.StageName = it.name;
                    it.RewardCar = j == 19;
                }
                // The first page has no lock. Pages 2 to 4 start their lock at stage 20, 40 and 60
                // and need ChapterUnlockStar[i] stars.
                if (i > 0)
                {
                    StageLockManager l = Add<StageLockManager>("Lock", v.transform);
                    l.UnlockStarCount = CommonStage.ChapterUnlockStar[i];
                    l.StartStageIndex = l.StageIndex = i * 20;
                }
            }
            Add<PowerManager>("Power", f.UI);
            Add<RankPointManager>("RankPoint", f.UI);
            Add<SetCanvasBounds>("SafeArea", f.UI).canvas = (RectTransform)f.UI;
            Add<LetterManager>("Letter");
            Fill();
        }
        #endregion

        #region Stage scenes
        /// <summary>One layout per stage type: start and its park zone, then the target rings ahead (or three tires in the zone).</summary>
        static void StageScene(StageRow s)
        {
            // A stage scene has no Base frame, only a camera and the services before the tower.
            Add<Camera>("Main Camera").tag = "MainCamera";
            Services();
            GameControlTower t = Add<GameControlTower>("GameControlTower");
            // Display names are indexed 0, 1, 2 for English, Korean and Japanese.
            t.StageNameENG = s.DisplayName[0];
            t.StageNameKOR = s.DisplayName[1];
            t.StageNameJPN = s.DisplayName[2];
            t.stageStyle = s.Style;
            t.Star3Limit = s.Star3Limit;
            t.Star2Limit = s.Star2Limit;
            t.Star1Limit = s.Star1Limit;
            t.birdViewCamera = Add<Camera>("BirdViewCamera");
            t.birdViewCamera.enabled = false;
            t.birdViewCamera.orthographicSize = 12;
            t.birdViewCamera.gameObject.At(0, 5, -10);
            Go("Start");
            // For an item stage, ParkZone is centred at y 4 with height 12, so it spans y -2 to 10
            // and holds the tires at y 2, 4, 6 and the coins at 3 and 5.
            if (s.Type == CommonData.STAGE_TYPE.ITEM)
            {
                Box("ParkZone", null, 0, 4, 4, 12);
                for (int i = 0; i < 3; i++) Box("Tire" + (i + 1), null, 0, 2 + i * 2, 1, 1, "Tire");
                for (int i = 0; i < 2; i++) Box("Coin" + (i + 1), null, 0, 3 + i * 2, 1, 1, "Coin");
                Go("CamAnchor1").At(0, 6);
            }
            else
            {
                Box("ParkZone", null, 0, 0, 3, 3);
                GameObject target = Go("Target").At(0, 11);
                if (s.Type == CommonData.STAGE_TYPE.DISTANCE) target.tag = "Distance";
                // The rings share the target's centre and are 1, 3, 5 and 7 units wide, so
                // SCORE_100 is the innermost and SCORE_20 the outermost.
                string[] rings = { "SCORE_100", "SCORE_80", "SCORE_60", "SCORE_20" };
                for (int i = 0; i < 4; i++) Box(rings[i], target.transform, 0, 0, 1 + 2 * i, 1 + 2 * i);
                Box("Coin1", null, 0, 4, 1, 1, "Coin");
                Box("Coin2", null, 0, 7, 1, 1, "Coin");
                // Hole and Pit sit on either side at x -5 and 5, between the park zone and the
                // target.
                Box("Hole", null, -5, 6, 2, 2, "Hole");
                Box("Pit", null, 5, 6, 2, 2, "Pit");
                Go("CamAnchor1").At(0, 11);
            }
            Fill();
        }

        /// <summary>GameController/GameControl: the stage's director, its UI and popups, the box and clear cameras.</summary>
        static GameObject GameControl()
        {
            // The prefab's root carries the GameDirector itself and holds the frame, without the
            // services.
            GameObject root = Go("GameControl");
            Frame f = Base(root.transform, false);
            GameDirector d = root.AddComponent<GameDirector>();
            d.mainCam = f.Cam;
            SelvaTec.Game.UI.UIManager ui = d.uiManager = Add<SelvaTec.Game.UI.UIManager>("UIManager", f.UI);
            ui.UICanvas = f.UI.GetComponent<Canvas>();
            BoxManager box = d.boxManager = Add<BoxManager>("BoxManager", root.transform);
            // The box and its camera sit at y -100, away from the stage. BoxCam is 10 units behind
            // the box and starts disabled.
            box.gameObject.At(0, -100);
            d.BoxCam = box.boxCam = Add<Camera>("BoxCam", box.transform);
            d.BoxCam.gameObject.At(0, 0, -10);
            d.BoxCam.enabled = false;
            // Fill must come before the Put calls and SetActive below, since most of those objects
            // are placeholders that it makes.
            Fill();
            // The views that hold other views, as the scene nests them (the code hides and shows the outer one).
            Put(d.RewardView, box);
            Put(box.carView, box.carContainer, box.congraturationView);
            Put(box.touchView, d.TouchLabelSprite);
            Put(box.congraturationView, d.CongraturationTitleSprite);
            Put(d.ChapterClearView, d.CarContainer);
            Put(ui.extractView, ui.extractCarName, ui.ExtractAlreadyHasView, ui.ExtractFullView, ui.ExtractUseView, ui.ExtractMoreView, ui.ExtractCompleteView);
            Put(ui.ExtractFullView, ui.CarUseBtn1, ui.BoxMoreBtn1, ui.OkBtn1, ui.ExtractFullUseText, ui.ExtractFullMoreText, ui.ExtractFullConfirmText);
            Put(ui.ExtractUseView, ui.CarUseBtn2, ui.OkBtn2, ui.ExtractUseUseText, ui.ExtractUseConfirmText);
            Put(ui.ExtractMoreView, ui.BoxMoreBtn2, ui.OkBtn3, ui.ExtractMoreMoreText, ui.ExtractMoreConfirmText);
            Put(ui.ExtractCompleteView, ui.OkBtn4, ui.ExtractCompleteConfirmText);
            Put(ui.ExtractAlreadyHasView, ui.AlreadyHasText);
            Put(ui.ExtractCancelBtn, ui.ExtractCancelText);
            Put(ui.ChapterClearView, ui.ClearTitleText, ui.MessageText, ui.CarTitleText, ui.ChapterClearBtn, ui.ChapterCarUseBtn, ui.ChapterConfirmText, ui.ChapterUseText);
            Put(ui.stopPopupManager, ui.PauseTitleText);
            Put(ui.retirePopupManager, ui.RetireTitleText);
            Put(ui.skipBtn, ui.SkipText);
            Put(ui.TipView, ui.TipText);
            Put(ui.DistanceView, ui.distanceDisplay);
            Put(ui.mapItemView, ui.mapItemManager);
            Put(ui.gameView, ui.gaugeManager, ui.controllerManager);
            // These views are hidden only after nesting, so each one starts inactive together with
            // what was moved under it.
            foreach (GameObject v in new[] { ui.ExtractFullView, ui.ExtractUseView, ui.ExtractMoreView, ui.ExtractCompleteView, ui.ChapterClearView, ui.extractGoldView.gameObject, d.ReviewManager.gameObject, d.PerfectLight }) v.SetActive(false);
            return root;
        }
        #endregion

        #region Shop
        static void Shop()
        {
            Frame f = Base(null);
            Add<EffectSoundManager>("EffectSoundPool");
            ScrollViewManager sv = Add<ScrollViewManager>("CarList");
            Transform contents = Go("Contents", sv.transform).transform;
            List<CommonCarManager.Car> cars = CommonCarManager.Instance.Cars;
            for (int i = 0; i < cars.Count; i++)
            {
                ShopCarItem it = Add<ShopCarItem>(cars[i].Model, contents, typeof(BoxCollider2D));
                // Items are spaced 3 units apart along x in list order; for example, the fourth
                // car sits at x 9.
                it.gameObject.At(i * 3, 0);
                it.CarName = cars[i].Model;
                it.CarView = Go("CarView", it.transform);
                it.sprite = Add<SpriteRenderer>("sprite", it.CarView.transform);
                it.sprite.sprite = Resources.Load<Sprite>("Car/" + cars[i].Model);
            }
            BoxCollider drag = Add<BoxCollider>("DragArea", sv.transform);
            drag.tag = "ScrollContent";
            drag.size = new Vector3(40, 8, 1);
            Box("DisplayArea", null, 0, 0, 8, 4, "Display");
            Add<CarAbilityManager>("CarAbility", f.UI);
            ItemScroller sc = Add<ItemScroller>("ItemScroller", f.UI);
            ((RectTransform)sc.transform).sizeDelta = new Vector2(600, 400);
            sc.selectedInventoryPanel = Go("Panel", sc.transform, typeof(RectTransform)).transform;
            // The ScrollRect moves the inventory panel sideways only, and the panel holds three
            // pages.
            ScrollRect sr = sc.GetComponent<ScrollRect>();
            sr.content = (RectTransform)sc.selectedInventoryPanel;
            sr.vertical = false;
            for (int i = 0; i < 3; i++) Go("Page" + (i + 1), sc.selectedInventoryPanel, typeof(RectTransform));
            Add<ADShopRewardManager>("ADReward", f.UI);
            AchievementPopupManager ap = Add<AchievementPopupManager>("AchievementPopup", f.UI);
            // Sprites of the cars obtained by achievement, in car-list order.
            ap.CarList = cars.FindAll(c => c.Obtain == CommonCarManager.OBTAIN.ACHIEVEMENT).ConvertAll(c => Resources.Load<Sprite>("Car/" + c.Model)).ToArray();
            ap.gameObject.SetActive(false);
            // The cover goes on the front canvas, and its hook deactivates it during Fill.
            Add<ShopLightCoverManager>("LightCover", f.Front);
            Add<GoldManager>("Gold", f.UI);
            Add<ShopDisplayManager>("Display");
            Fill();
        }
        #endregion
    }
}
