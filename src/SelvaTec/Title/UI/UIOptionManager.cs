/*
 * Drives an options panel: Start subscribes to four button clicks, and the sound buttons flip the
 * BGM and effect flags kept in CommonState, then swap the matching icon between on and off sprites
 * loaded from Resources. Show syncs both icons and the version text with CommonState before
 * activating the panel, and Hide only deactivates it. Restore and OK clicks are passed to outside
 * subscribers through events, and OK also hides the panel.
 */
using SelvaTec.Common;
using SelvaTec.Sound;
using UnityEngine;
using UnityEngine.UI;
using SelvaTec.Component;

namespace SelvaTec.Title.UI
{ 
    public class UIOptionManager : MonoBehaviour
    {
        public UIButton bgmBtn;
        public UIButton effectBtn;
        public UIButton restoreBtn;
        public UIButton okBtn;

        public Image bgmIcon;

        public Image effectIcon;

        public GameObject transView;

        public Text VersionText;

        public event UIOptionManagerDelegate OnRestoreEvent;

        public event UIOptionManagerDelegate OnCloseEvent;

        public delegate void UIOptionManagerDelegate();

        // Use this for initialization
        void Start()
        {
            bgmBtn.OnClickEvent += BgmBtn_OnClickEvent;
            effectBtn.OnClickEvent += EffectBtn_OnClickEvent;
            restoreBtn.OnClickEvent += RestoreBtn_OnClickEvent;
            okBtn.OnClickEvent += OkBtn_OnClickEvent;

            // The transView object is shown only for JPN and hidden for every other language.
            switch (CommonLanguage.Language)
            {
                case Common.CommonData.Language.JPN:
                    transView.SetActive(true);
                    break;
                default:
                    transView.SetActive(false);
                    break;
            }
        }

        private void OkBtn_OnClickEvent()
        {
            // The null check skips raising the event when nothing has subscribed; Hide still runs
            // afterwards either way.
            if(OnCloseEvent != null)
            {
                OnCloseEvent();
            }
            Hide();
        }

        private void RestoreBtn_OnClickEvent()
        {
            if (OnRestoreEvent != null)
            {
                OnRestoreEvent();
            }
        }

        private void EffectBtn_OnClickEvent()
        {
            // The flag is flipped first and then read back, so the icon always reflects the state
            // after the toggle.
            CommonState.UpdateEffectState();
            if (CommonState.EFFECTState)
            {
                setSoundButton(effectIcon,true);
            }
            else
            {
                setSoundButton(effectIcon, false);
            }
            
        }

        private void BgmBtn_OnClickEvent()
        {
            CommonState.UpdateBGMState();
            // Besides the icon, turning BGM on starts the lobby music at once and turning it off
            // stops the current BGM.
            if (CommonState.BGMState)
            {
                SoundManager.Instance.PlayLobbyBGM();
                setSoundButton(bgmIcon, true);
            }
            else
            {
                SoundManager.Instance.StopBGM();
                setSoundButton(bgmIcon, false);

            }
            
        }

        private void setSoundButton(Image icon,bool isActive)
        {
            string path = "Image/Button/BT_soundon";
            if (!isActive)
            {
                path = "Image/Button/BT_soundoff";
            }
            
            // The sprite is loaded by path on every call; SetNativeSize then resizes the Image to
            // that sprite's own pixel size.
            icon.sprite = Resources.Load<Sprite>(path);
            icon.SetNativeSize();
        }

        public void Show()
        {
            // Both icons are set from CommonState each time the panel opens, not only when a
            // button is clicked.
            setSoundButton(bgmIcon, CommonState.BGMState);
            setSoundButton(effectIcon, CommonState.EFFECTState);
            VersionText.text = CommonState.VERSION;
            this.gameObject.SetActive(true);
        }

        public void Hide()
        {
            this.gameObject.SetActive(false);
        }

    }
}
