/*
 * Title-screen menu controller: Init wires each button's click to one of this manager's events, so
 * listeners handle menu actions without holding the buttons. It also owns two panels, the more
 * menu and the option panel, whose active flags make up State; the more button toggles its menu,
 * and opening options closes it. Init must run once before use, since it subscribes every handler
 * and starts with both panels and the web view frame hidden.
 */
using UnityEngine;
using SelvaTec.Component;

namespace SelvaTec.Title.UI
{
    /// <summary>
    /// Title UI: the menu buttons raise this manager's events; it opens and closes the "more"
    /// menu and the options panel (State) and shows or hides the web view frame.
    /// </summary>
    public class UIManager : MonoBehaviour
    {
        public enum UIState { NONE, MORE, OPTION }

        public delegate void UIManagerDelegate();

        #region 메인 메뉴
        public UIButton singleBtn;
        public UIButton startBtn;
        public UIButton shopBtn;
        public UIButton leaderboardBtn;
        public UIButton achievementBtn;
        public UIButton moreBtn;
        public UIButton optionBtn;
        #endregion

        #region 더보기 메뉴
        public GameObject moreView;
        public UIButton wobBtn;
        public UIButton chefBtn;
        public UIButton blogBtn;
        public UIButton heroCBtn;
        #endregion

        public UIOptionManager optionManager;
        public GameObject webViewFrame;

        public event UIManagerDelegate OnSingleEvent;
        public event UIManagerDelegate OnStartEvent;
        public event UIManagerDelegate OnShopEvent;
        public event UIManagerDelegate OnLeaderboardEvent;
        public event UIManagerDelegate OnAchievementEvent;
        public event UIManagerDelegate OnWobDownEvent;
        public event UIManagerDelegate OnChefDownEvent;
        public event UIManagerDelegate OnBlogEvent;
        public event UIManagerDelegate OnHeroCEvent;
        public event UIManagerDelegate OnRestoreEvent;

        public UIState State
        {
            // The option panel is checked first, so if both panels were active State would report
            // OPTION; only the more menu open gives MORE.
            get { return optionManager.gameObject.activeSelf ? UIState.OPTION : moreView.activeSelf ? UIState.MORE : UIState.NONE; }
        }

        public void Init()
        {
            // Each event is read at click time, so handlers added after Init still run; calling
            // Init twice would subscribe twice and raise each event twice per click.
            singleBtn.OnClickEvent += () => { if (OnSingleEvent != null) OnSingleEvent(); };
            startBtn.OnClickEvent += () => { if (OnStartEvent != null) OnStartEvent(); };
            shopBtn.OnClickEvent += () => { if (OnShopEvent != null) OnShopEvent(); };
            leaderboardBtn.OnClickEvent += () => { if (OnLeaderboardEvent != null) OnLeaderboardEvent(); };
            achievementBtn.OnClickEvent += () => { if (OnAchievementEvent != null) OnAchievementEvent(); };
            wobBtn.OnClickEvent += () => { if (OnWobDownEvent != null) OnWobDownEvent(); };
            chefBtn.OnClickEvent += () => { if (OnChefDownEvent != null) OnChefDownEvent(); };
            blogBtn.OnClickEvent += () => { if (OnBlogEvent != null) OnBlogEvent(); };
            heroCBtn.OnClickEvent += () => { if (OnHeroCEvent != null) OnHeroCEvent(); };
            // 더보기 버튼은 메뉴를 열고 닫는다.
            moreBtn.OnClickEvent += () => { if (State == UIState.MORE) CloseMore(); else OpenMore(); };
            // Options has no toggle: a second click shows the panel again, and it is closed
            // through the panel's OnCloseEvent.
            optionBtn.OnClickEvent += OpenOption;

            // The restore action starts in the options panel and is re-raised here as
            // OnRestoreEvent.
            optionManager.OnRestoreEvent += () => { if (OnRestoreEvent != null) OnRestoreEvent(); };
            optionManager.OnCloseEvent += CloseOption;

            moreView.SetActive(false);
            optionManager.Hide();
            SetWebView(false);
        }

        public void ButtonVisible(bool isShow)
        {
            // Only the seven main-menu buttons; the more-menu buttons sit inside moreView and are
            // not touched.
            UIButton[] buttons = { singleBtn, startBtn, shopBtn, leaderboardBtn, achievementBtn, moreBtn, optionBtn };
            for (int i = 0; i < buttons.Length; i++) {
                if (isShow) buttons[i].Show(); else buttons[i].Hide();
            }
        }

        #region 더보기
        void OpenMore()
        {
            moreView.SetActive(true);
        }

        public void CloseMore()
        {
            moreView.SetActive(false);
        }
        #endregion

        #region 옵션
        void OpenOption()
        {
            // The more menu is hidden first so the two panels are never shown together.
            moreView.SetActive(false);
            optionManager.Show();
        }

        public void CloseOption()
        {
            optionManager.Hide();
        }
        #endregion

        public void SetWebView(bool isShow)
        {
            webViewFrame.SetActive(isShow);
        }
    }
}
