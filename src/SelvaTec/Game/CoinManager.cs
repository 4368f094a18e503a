/*
 * Shows an integer coin count as a row of digit sprites, with the most significant digit in slot
 * 0. Init resets the row to a single zero, and UpdateCoin redraws it and hides leftover slots.
 */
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
        /// <summary>
        /// Each sprite's index is the digit it draws.
        /// </summary>
        public Sprite[] numSprite;  // Single 0~9


        public void Init() {

            //hide the unused digits
            for( int i = 1; i < numList.Length; i++ ) {
                numList[i].gameObject.SetActive( false );
            }

            //slot 0 starts at 0
            numList[0].sprite = numSprite[0];
        }

        public void UpdateCoin( int coinValue ) {
            string digits = coinValue.ToString();
            for( int i = 0; i < digits.Length; i++ ) {
                // For 305, slots 0, 1 and 2 get sprites 3, 0 and 5.
                var digit = int.Parse( digits[i].ToString() );
                numList[i].sprite = numSprite[digit];

                numList[i].gameObject.SetActive( true );
            }

            //hide the unused digits
            for( int i = digits.Length; i < numList.Length; i++ ) {
                numList[i].gameObject.SetActive( false );
            }

        }

        public void SetVisible(bool isShow)
        {
            // Acts on the whole counter, so every digit slot is hidden along with it.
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
