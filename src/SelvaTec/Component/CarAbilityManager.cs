/*
 * Shows a car's name, gold-double state and five ability gauges, animating each gauge toward a new
 * fill when UpdateCarInfo is called. Each gauge is a RectTransform whose right offset at creation
 * is taken as its full length; a nested GaugeData per gauge holds the animation, SetGauge chooses
 * a target and Update calls Draw on all five every frame. Init builds the gauges once and applies
 * localised labels through CommonLanguage; UpdateCarInfo moves gauges only after Init has run.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using SelvaTec.Common;
using SelvaTec.Game;

namespace SelvaTec.Component{
    public class CarAbilityManager : MonoBehaviour{
        public Text carTitle;
        public RectTransform handleGauge;
        public RectTransform fuelGauge;
        public RectTransform speedGauge;
        public RectTransform defenceGauge;
        public RectTransform magnetGauge;

        [Header("언어")]
        public Text CorneringText;
        public Text FuelReductionText;
        public Text SpeedText;
        public Text DefenseText;
        public Text GoldMagnetText;
        public Text GoldDoubleText;
        public Text GoldDoubleStateText;
        class GaugeData
        {
            public RectTransform rectTransform { get; set; }
            float maxValue;
            float startValue;
            float targetValue;
            float lastValue;
            float drawValue;
            bool isPlay;
            bool isPlus;
            public GaugeData(RectTransform rt)
            {
                this.rectTransform = rt;
                this.maxValue = rt.offsetMax.x;
                // drawValue is still 0 here, so every bar starts with its right edge on its anchor
                // and grows on its first SetGauge.
                this.drawGauge();
            }
            public void SetGauge(float ratio)
            {
                // ratio is 0..1; values above 1 draw past the original width. Example: max
                // 300, ratio 0.5 gives a target of 150.
                this.lastValue = this.drawValue;
                this.targetValue = this.maxValue * ratio;
                // A shrink swaps the ends so the lerp in Draw always climbs from low to high, and
                // isPlus records the real direction; e.g. going from 200 to 150 stores last 150,
                // target 200, isPlus false.
                if (this.targetValue < this.lastValue)
                {
                    float t = this.lastValue;
                    this.lastValue = this.targetValue;
                    this.targetValue = t;
                    this.isPlus = false;
                }else{
                    this.isPlus = true;
                }

                this.startValue = this.lastValue;
                this.isPlay = true;
            }
            public void Draw()
            {
                if (this.isPlay )
                {
                    // The factor 0.1 closes a tenth of the remaining gap per call, per frame
                    // rather than per second.
                    this.lastValue = Mathf.Lerp(lastValue, targetValue, 0.1f);

                    if (!this.isPlus){
                        // Shrinking mirrors the climb: with start 150 and target 200, when last
                        // reaches 170 the width is 200 + 150 - 170 = 180, so the bar falls from
                        // 200 toward 150.
                        this.drawValue = this.targetValue + (this.startValue - this.lastValue);
                    } else{
                        this.drawValue = this.startValue + (this.lastValue - this.startValue);
                    }

                    // lastValue never passes targetValue, so the gap stays non-negative and play
                    // stops within 0.01 of the end.
                    if (this.targetValue - this.lastValue < 0.01f){
                        this.isPlay = false;
                    }

                    drawGauge();
                }
            }
            void drawGauge(){
                this.rectTransform.offsetMax = new Vector2(drawValue, this.rectTransform.offsetMax.y);
            }
        }

        GaugeData handleManager;
        GaugeData fuelManager;
        GaugeData speedManager;
        GaugeData defenceManager;
        GaugeData magnetManager;
        // Use this for initialization
        void Start(){
            Init();
        }
        public void Init(){
            // Repeat calls keep the existing gauges and their animation state; only the labels are
            // reapplied.
            if(handleManager == null){
                this.handleManager = new GaugeData(handleGauge);
                this.fuelManager = new GaugeData(fuelGauge);
                this.speedManager = new GaugeData(speedGauge);
                this.defenceManager = new GaugeData(defenceGauge);
                this.magnetManager = new GaugeData(magnetGauge);    
            }

            SetLanguage();
        }

        void SetLanguage(){
            CommonLanguage.Instance.SetText(CorneringText, CommonLanguage.WORD.SHOP_ABILITY_CORNERING);
            CommonLanguage.Instance.SetText(FuelReductionText, CommonLanguage.WORD.SHOP_ABILITY_FUELREDUCTION);
            CommonLanguage.Instance.SetText(SpeedText, CommonLanguage.WORD.SHOP_ABILITY_SPEED);
            CommonLanguage.Instance.SetText(DefenseText, CommonLanguage.WORD.SHOP_ABILITY_DEFENSE);
            CommonLanguage.Instance.SetText(GoldMagnetText, CommonLanguage.WORD.SHOP_ABILITY_GOLDMAGNET);
            CommonLanguage.Instance.SetText(GoldDoubleText, CommonLanguage.WORD.SHOP_ABILITY_GOLDDOUBLE);
        }

        // Update is called once per frame
        void Update(){
            this.handleManager.Draw();
            this.fuelManager.Draw();
            this.speedManager.Draw();
            this.defenceManager.Draw();
            this.magnetManager.Draw();
        }

        public void UpdateCarInfo(CarManager carManager, bool isPurchased, bool showTitle = false){

            // The real name shows when purchased or when showTitle is set; otherwise it is masked
            // as ???.
            if(isPurchased){
                updateCarName(carManager.CarName);
            }else if(showTitle){
                updateCarName(carManager.CarName);
            }else{
                updateCarName("???");
            }

            updateGauge(carManager);

            if(carManager.DoubleGold){
                CommonLanguage.Instance.SetText(GoldDoubleStateText, CommonLanguage.WORD.SHOP_GOLDDOUBLE_ON);
            }else{
                CommonLanguage.Instance.SetText(GoldDoubleStateText, CommonLanguage.WORD.SHOP_GOLDDOUBLE_OFF);
            }
        }

        void updateCarName(string carName){

            // The (Clone) suffix Unity adds to instantiated object names is removed, e.g.
            // Truck(Clone) becomes Truck.
            if(carName.IndexOf("Clone") != -1){
                carName = carName.Replace("(Clone)", string.Empty);
            }
            
            carTitle.text = carName;
        }
        void updateGauge(CarManager carManager){
            if(this.handleManager != null){
                this.handleManager.SetGauge(carManager.GetHandlingPer());
                this.fuelManager.SetGauge(carManager.GetFuelPer());
                this.speedManager.SetGauge(carManager.GetSpeedPer());
                // DEFENSE is used directly as the ratio, so 0.4 fills 40% of the bar's full
                // length.
                this.defenceManager.SetGauge(carManager.DEFENSE);
                this.magnetManager.SetGauge(carManager.GetMagnetPer());    
            }else{
                Debug.Log("게이지 업데잍..tlfvo.");
            }
        }
    }
}
