using UnityEngine;
using UnityEngine.UI;



namespace SelvaTec.Game
{
    //============================================================================
    /// <summary>
    /// Class:Coin gold
    /// </summary>
    public class CoinManager : MonoBehaviour {

        public SpriteRenderer[] numList;
        public Sprite[] numSprite;  // Single 0~9


        /// <summary>
        /// Leaves only slot 0 showing 0; numList needs at least one slot.
        /// </summary>
        public void Init() {

            //Not using the number of
            for( int i = 1; i < numList.Length; i++ ) {
                GameObject target = numList[i].gameObject;
                target.SetActive( false );
            }

            //0 Is already passed at the start of the number
            numList[0].sprite = numSprite[0];
        }

        public void UpdateCoin( int coinValue ) {
            string num = coinValue.ToString();
            // Slot 0 takes the leftmost digit: 305 sets slots 0-2 to 3, 0, 5. A negative value
            // gives '-', which int.Parse rejects.
            for( int i = 0; i < num.Length; i++ ) {
                var iNum = int.Parse( num[i].ToString() );
                numList[i].sprite = numSprite[iNum];

                GameObject target = numList[i].gameObject;
                target.SetActive( true );
            }

            //Not using the number of
            for( int i = num.Length; i < numList.Length; i++ ) {
                GameObject target = numList[i].gameObject;
                target.SetActive( false );
            }

        }

        public void SetVisible(bool isShow)
        {
            gameObject.SetActive(isShow);

        }
        public void Show() {

            SetVisible(true);
        }
        public void Hide() {
            SetVisible(false);
        }
    }

}
