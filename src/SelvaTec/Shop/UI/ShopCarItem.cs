using UnityEngine;

namespace SelvaTec.Shop.UI
{
    // 자동차 리스트 관리
    public class ShopCarItem : MonoBehaviour
    {
        // 인덱스.
        public int Index;

        // 자동차명
        public string CarName;

        // 자동차 이미지
        public SpriteRenderer sprite;

        // 잠김 상태 UI
        public GameObject Rocker;

        // 미리보기 UI
        public GameObject CarView;  

        // 얼룩탕 효과 상태
        private bool shadowAfterLoad;

        // 얼룩탕 효과 상태
        private bool isShadow;

        // 잠김 상태
        private bool lockAfterLoad;

        // 잠김 상태
        private bool isLock;

        // 처음 로딩 체크
        private bool isFirstLoad = true;

        private void Start()
        {
        }

        public void Init()
        {
        }

        // 얼룩탕 효과 설정
        public void setShadow(bool isShow)
        {
            isShadow = isShow;
            if (isShadow)
            {
                sprite.color = new Color(1,1,1);
            }
            else
            {
                sprite.color = new Color(0,0,0);  
            }
        }

        // 잠김 상태 설정
        public void setLock(bool isLock)
        {
            // The flag is stored as well as shown, so the lock state can be read back without
            // checking Rocker.
            this.isLock = isLock;
            Rocker.SetActive(isLock);
        }

        // 미리보기 설정
        public void SetCarVisible(bool isShow)
        {
            CarView.SetActive(isShow);
        }

        // 진열대 상태 체크
        private void OnTriggerEnter2D(Collider2D col)
        {
            // Only colliders tagged "Display" count, so other triggers passing the item never show
            // or hide the preview.
            if (col.CompareTag("Display"))
            {
                SetCarVisible(true);
            }
        }

        // 진열대 상태 체크
        private void OnTriggerExit2D(Collider2D col)
        {
            // Leaving the display area hides the preview again, so only items inside it show their
            // car.
            if (col.CompareTag("Display"))
            {
                SetCarVisible(false);
            }
        }
    }
}
