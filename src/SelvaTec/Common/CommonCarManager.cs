/*
 * Holds the car catalog as one in-memory list and draws a random car for a mini box. The singleton
 * is created on first access, and its constructor stamps each car's Model id from its list
 * position, so inserting or reordering entries changes which car a given Model string names. Each
 * car carries three localized names, five ability ratios, a double-gold flag and how it is
 * obtained. Only cars marked BOX can come out of CarExtract.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SelvaTec.Common
{
    /// <summary>
    /// 자동차 카탈로그 (CommonData.CAR_MODEL 순서)와 미니 박스 뽑기.
    /// </summary>
    public class CommonCarManager
    {
        /// <summary>
        /// Created on first access of Instance. The list initializer runs before the constructor
        /// body, so every Model id is set before any caller can read the catalog.
        /// </summary>
        static CommonCarManager _instance;
        public static CommonCarManager Instance {
            get {
                if (_instance == null) _instance = new CommonCarManager();
                return _instance;
            }
        }

        // 얻는 방법: 처음부터, 미니 박스, 인앱 결제, 챕터 보상, 업적 보상, 멀티 플레이 보상
        public enum OBTAIN { DEFAULT, BOX, IN_APP, CHAPTER, ACHIEVEMENT, MULTI }

        public class Car
        {
            /// <summary>
            /// The Car constructor leaves this null. CommonCarManager's constructor fills it from
            /// the car's list position, e.g. "Car1" for the first entry.
            /// </summary>
            public string Model;
            // [ENG, KOR, JPN] = (int)CommonData.Language
            public string[] Names;
            // 능력치: 0..1 비율
            public float Handling, Fuel, Speed, Defense, Magnet;
            /// <summary>
            /// In the catalog below it is set only on cars whose Obtain is not BOX, so CarExtract
            /// never returns a double-gold car.
            /// </summary>
            public bool DoubleGold;
            /// <summary>
            /// Decides eligibility for CarExtract, which draws only BOX cars; this class only
            /// stores the other values.
            /// </summary>
            public OBTAIN Obtain;

            /// <summary>
            /// Arguments are positional: three names in ENG, KOR, JPN order, then the five ratios
            /// in field order, then obtain and the double-gold flag. Swapping two floats in a
            /// catalog line silently swaps those abilities; e.g. Red Mini gets Handling 0.4, Fuel
            /// 0.3, Speed 0.4, Defense 0.3, Magnet 0.2.
            /// </summary>
            public Car(string eng, string kor, string jpn, float handling, float fuel, float speed, float defense, float magnet, OBTAIN obtain, bool doubleGold)
            {
                Names = new[] { eng, kor, jpn };
                Handling = handling; Fuel = fuel; Speed = speed; Defense = defense; Magnet = magnet;
                Obtain = obtain; DoubleGold = doubleGold;
            }

            /// <summary>
            /// Reads the static CommonLanguage.Language on each access, so changing that field
            /// switches every car's name with no rebuild. The array order must match the numeric
            /// values of that language enum.
            /// </summary>
            public string Name { get { return Names[(int)CommonLanguage.Language]; } }
        }

        #region 카탈로그
        // Car1부터 차례로
        List<Car> cars = new List<Car> {
            new Car("Red Mini", "레드 미니", "レッドミニ", 0.4f, 0.3f, 0.4f, 0.3f, 0.2f, OBTAIN.DEFAULT, false),
            new Car("Blue Buggy", "블루 버기", "ブルーバギー", 0.5f, 0.2f, 0.4f, 0.2f, 0.2f, OBTAIN.BOX, false),
            new Car("Yellow Taxi", "옐로 택시", "イエロータクシー", 0.3f, 0.4f, 0.4f, 0.3f, 0.3f, OBTAIN.BOX, false),
            new Car("Green Jeep", "그린 지프", "グリーンジープ", 0.3f, 0.3f, 0.3f, 0.5f, 0.2f, OBTAIN.BOX, false),
            new Car("Police Car", "경찰차", "パトカー", 0.5f, 0.4f, 0.5f, 0.4f, 0.3f, OBTAIN.BOX, false),
            new Car("Fire Truck", "소방차", "消防車", 0.4f, 0.6f, 0.3f, 0.7f, 0.4f, OBTAIN.ACHIEVEMENT, false),
            new Car("Ambulance", "구급차", "救急車", 0.4f, 0.5f, 0.5f, 0.5f, 0.3f, OBTAIN.BOX, false),
            new Car("School Bus", "스쿨버스", "スクールバス", 0.2f, 0.7f, 0.2f, 0.6f, 0.3f, OBTAIN.BOX, false),
            new Car("Pickup Truck", "픽업트럭", "ピックアップトラック", 0.3f, 0.4f, 0.3f, 0.5f, 0.3f, OBTAIN.BOX, false),
            new Car("Rank Racer", "랭크 레이서", "ランクレーサー", 0.7f, 0.5f, 0.6f, 0.6f, 0.5f, OBTAIN.MULTI, false),
            new Car("Orange Van", "오렌지 밴", "オレンジバン", 0.3f, 0.6f, 0.3f, 0.4f, 0.3f, OBTAIN.BOX, false),
            new Car("Pink Beetle", "핑크 비틀", "ピンクビートル", 0.6f, 0.7f, 0.4f, 0.5f, 0.5f, OBTAIN.ACHIEVEMENT, false),
            new Car("Ice Cream Truck", "아이스크림 트럭", "アイスクリームトラック", 0.3f, 0.5f, 0.3f, 0.4f, 0.4f, OBTAIN.BOX, false),
            new Car("Delivery Van", "배달 밴", "配達バン", 0.3f, 0.6f, 0.4f, 0.3f, 0.3f, OBTAIN.BOX, false),
            new Car("Silver Coupe", "실버 쿠페", "シルバークーペ", 0.6f, 0.6f, 0.6f, 0.4f, 0.6f, OBTAIN.ACHIEVEMENT, false),
            new Car("Dump Truck", "덤프트럭", "ダンプカー", 0.2f, 0.3f, 0.2f, 0.7f, 0.2f, OBTAIN.BOX, false),
            new Car("Tractor", "트랙터", "トラクター", 0.2f, 0.5f, 0.1f, 0.6f, 0.3f, OBTAIN.BOX, false),
            new Car("Excavator", "굴착기", "ショベルカー", 0.2f, 0.4f, 0.1f, 0.7f, 0.2f, OBTAIN.BOX, false),
            new Car("Champion Cup", "챔피언 컵", "チャンピオンカップ", 0.7f, 0.7f, 0.6f, 0.7f, 0.6f, OBTAIN.MULTI, true),
            new Car("Monster Truck", "몬스터 트럭", "モンスタートラック", 0.4f, 0.3f, 0.4f, 0.8f, 0.3f, OBTAIN.BOX, false),
            new Car("Classic Roadster", "클래식 로드스터", "クラシックロードスター", 0.7f, 0.6f, 0.6f, 0.5f, 0.6f, OBTAIN.ACHIEVEMENT, false),
            new Car("Safari Jeep", "사파리 지프", "サファリジープ", 0.4f, 0.4f, 0.4f, 0.6f, 0.3f, OBTAIN.BOX, false),
            new Car("Camper Van", "캠핑카", "キャンピングカー", 0.3f, 0.7f, 0.3f, 0.5f, 0.3f, OBTAIN.BOX, false),
            new Car("Go-Kart", "고카트", "ゴーカート", 0.6f, 0.3f, 0.5f, 0.2f, 0.2f, OBTAIN.BOX, false),
            new Car("Gold Limousine", "골드 리무진", "ゴールドリムジン", 0.7f, 0.6f, 0.6f, 0.6f, 0.8f, OBTAIN.IN_APP, true),
            new Car("Rally Car", "랠리카", "ラリーカー", 0.7f, 0.5f, 0.7f, 0.5f, 0.6f, OBTAIN.ACHIEVEMENT, false),
            new Car("Mail Truck", "우편 트럭", "郵便トラック", 0.3f, 0.6f, 0.3f, 0.4f, 0.4f, OBTAIN.BOX, false),
            new Car("Super Sports", "슈퍼 스포츠", "スーパースポーツ", 0.8f, 0.6f, 0.8f, 0.5f, 0.6f, OBTAIN.IN_APP, true),
            new Car("Pencil Racer", "연필 레이서", "えんぴつレーサー", 0.6f, 0.6f, 0.6f, 0.5f, 0.6f, OBTAIN.CHAPTER, false),
            new Car("Mini Bus", "미니버스", "ミニバス", 0.3f, 0.6f, 0.3f, 0.5f, 0.3f, OBTAIN.BOX, false),
            new Car("Tow Truck", "견인차", "レッカー車", 0.3f, 0.4f, 0.3f, 0.6f, 0.4f, OBTAIN.BOX, false),
            new Car("Star Cruiser", "스타 크루저", "スタークルーザー", 0.8f, 0.7f, 0.7f, 0.7f, 0.7f, OBTAIN.MULTI, true),
            new Car("Dream Car", "드림카", "ドリームカー", 0.8f, 0.8f, 0.8f, 0.7f, 0.8f, OBTAIN.IN_APP, true),
            new Car("Cement Mixer", "레미콘", "ミキサー車", 0.2f, 0.4f, 0.2f, 0.7f, 0.3f, OBTAIN.BOX, false),
            new Car("Formula Racer", "포뮬러 레이서", "フォーミュラレーサー", 0.8f, 0.5f, 0.9f, 0.4f, 0.6f, OBTAIN.ACHIEVEMENT, false),
            new Car("Garbage Truck", "청소차", "ゴミ収集車", 0.2f, 0.5f, 0.2f, 0.6f, 0.4f, OBTAIN.BOX, false),
            new Car("Hot Rod", "핫로드", "ホットロッド", 0.7f, 0.6f, 0.8f, 0.5f, 0.7f, OBTAIN.ACHIEVEMENT, false),
            new Car("Forklift", "지게차", "フォークリフト", 0.4f, 0.4f, 0.1f, 0.5f, 0.3f, OBTAIN.BOX, false),
            new Car("Crane Truck", "크레인 트럭", "クレーン車", 0.2f, 0.4f, 0.2f, 0.7f, 0.3f, OBTAIN.BOX, false),
            new Car("Toaster Car", "토스터 카", "トースターカー", 0.6f, 0.7f, 0.6f, 0.6f, 0.7f, OBTAIN.CHAPTER, false),
            new Car("Sand Buggy", "샌드 버기", "サンドバギー", 0.5f, 0.4f, 0.5f, 0.4f, 0.3f, OBTAIN.BOX, false),
            new Car("Army Truck", "군용 트럭", "軍用トラック", 0.5f, 0.5f, 0.4f, 0.9f, 0.5f, OBTAIN.ACHIEVEMENT, false),
            new Car("Double Decker", "2층 버스", "2階建てバス", 0.2f, 0.6f, 0.3f, 0.5f, 0.4f, OBTAIN.BOX, false),
            new Car("Tank Lorry", "탱크로리", "タンクローリー", 0.2f, 0.7f, 0.3f, 0.6f, 0.3f, OBTAIN.BOX, false),
            new Car("Muscle Car", "머슬카", "マッスルカー", 0.7f, 0.6f, 0.8f, 0.6f, 0.6f, OBTAIN.ACHIEVEMENT, true),
            new Car("Snow Plow", "제설차", "除雪車", 0.3f, 0.4f, 0.2f, 0.7f, 0.3f, OBTAIN.BOX, false),
            new Car("Bulldozer", "불도저", "ブルドーザー", 0.2f, 0.3f, 0.1f, 0.8f, 0.3f, OBTAIN.BOX, false),
            new Car("Electric Car", "전기차", "電気自動車", 0.6f, 0.9f, 0.6f, 0.6f, 0.7f, OBTAIN.ACHIEVEMENT, false),
            new Car("Racing Truck", "레이싱 트럭", "レーシングトラック", 0.5f, 0.5f, 0.6f, 0.6f, 0.4f, OBTAIN.BOX, false),
            new Car("Soccer Ball Car", "축구공 카", "サッカーボールカー", 0.7f, 0.7f, 0.6f, 0.7f, 0.7f, OBTAIN.CHAPTER, false),
            new Car("Road Roller", "로드 롤러", "ロードローラー", 0.2f, 0.5f, 0.1f, 0.9f, 0.3f, OBTAIN.BOX, false),
            new Car("Tuk-Tuk", "툭툭", "トゥクトゥク", 0.5f, 0.7f, 0.4f, 0.3f, 0.3f, OBTAIN.BOX, false),
            new Car("Rocket Car", "로켓 카", "ロケットカー", 0.7f, 0.6f, 0.9f, 0.6f, 0.8f, OBTAIN.ACHIEVEMENT, true),
            new Car("Surf Van", "서프 밴", "サーフバン", 0.4f, 0.6f, 0.3f, 0.5f, 0.4f, OBTAIN.BOX, false),
            new Car("Beach Buggy", "비치 버기", "ビーチバギー", 0.6f, 0.5f, 0.5f, 0.4f, 0.3f, OBTAIN.BOX, false),
            new Car("Hover Car", "호버카", "ホバーカー", 0.9f, 0.8f, 0.7f, 0.7f, 0.8f, OBTAIN.ACHIEVEMENT, false),
            new Car("Amphibious Car", "수륙양용차", "水陸両用車", 0.5f, 0.5f, 0.4f, 0.6f, 0.4f, OBTAIN.BOX, false),
            new Car("Shell Cruiser", "조개 크루저", "貝殻クルーザー", 0.7f, 0.8f, 0.7f, 0.8f, 0.8f, OBTAIN.CHAPTER, true),
        };
        #endregion

        CommonCarManager()
        {
            // Model ids are 1-based list positions. Red Mini becomes "Car1" and Fire Truck, sixth
            // in the list, becomes "Car6", so inserting a car shifts the id of every car after it.
            for (int i = 0; i < cars.Count; i++) cars[i].Model = "Car" + (i + 1);
        }

        /// <summary>
        /// Returns the live list, not a copy, so adding or changing entries through it also changes
        /// what GetCar and CarExtract see.
        /// </summary>
        public List<Car> Cars { get { return cars; } }

        public Car GetCar(string model)
        {
            // Returns the first car whose Model matches exactly, or null when none does, e.g. for
            // "Car0" or a misspelled id.
            return cars.Find(c => c.Model == model);
        }

        // 미니 박스에서 나오는 차 중 하나를 뽑는다
        public string CarExtract()
        {
            // Builds a fresh pool on each call from BOX cars only, so Red Mini (DEFAULT) and the
            // chapter, achievement, in-app and multiplayer cars are never drawn. The pool does not
            // look at which cars the player already has.
            List<Car> pool = cars.FindAll(c => c.Obtain == OBTAIN.BOX);
            // The integer overload of Random.Range excludes its upper bound, so the index runs
            // from 0 to Count - 1 and each pool car has the same chance.
            return pool[Random.Range(0, pool.Count)].Model;
        }
    }
}
