using System.Collections.Generic;
using UnityEngine;

namespace SelvaTec.Common
{
    /// <summary>
    /// 자동차 카탈로그 (CommonData.CAR_MODEL 순서)와 미니 박스 뽑기.
    /// </summary>
    public class CommonCarManager
    {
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
            public string Model;
            // [ENG, KOR, JPN] = (int)CommonData.Language
            public string[] Names;
            // 능력치: 0..1 비율
            public float Handling, Fuel, Speed, Defense, Magnet;
            public bool DoubleGold;
            public OBTAIN Obtain;

            public string Name { get { return Names[(int)CommonLanguage.Language]; } }
        }

        #region 카탈로그
        // Car1부터 차례로 "영어|한국어|일본어|핸들링 연비 속도 방어 자석 (1..9, 10분의 1)|얻는 방법 (+G: 골드 2배)"
        static readonly string[] TABLE = {
            "Red Mini|레드 미니|レッドミニ|43432|D",
            "Blue Buggy|블루 버기|ブルーバギー|52422|B",
            "Yellow Taxi|옐로 택시|イエロータクシー|34433|B",
            "Green Jeep|그린 지프|グリーンジープ|33352|B",
            "Police Car|경찰차|パトカー|54543|B",
            "Fire Truck|소방차|消防車|46374|A",
            "Ambulance|구급차|救急車|45553|B",
            "School Bus|스쿨버스|スクールバス|27263|B",
            "Pickup Truck|픽업트럭|ピックアップトラック|34353|B",
            "Rank Racer|랭크 레이서|ランクレーサー|75665|M",
            "Orange Van|오렌지 밴|オレンジバン|36343|B",
            "Pink Beetle|핑크 비틀|ピンクビートル|67455|A",
            "Ice Cream Truck|아이스크림 트럭|アイスクリームトラック|35344|B",
            "Delivery Van|배달 밴|配達バン|36433|B",
            "Silver Coupe|실버 쿠페|シルバークーペ|66646|A",
            "Dump Truck|덤프트럭|ダンプカー|23272|B",
            "Tractor|트랙터|トラクター|25163|B",
            "Excavator|굴착기|ショベルカー|24172|B",
            "Champion Cup|챔피언 컵|チャンピオンカップ|77676|MG",
            "Monster Truck|몬스터 트럭|モンスタートラック|43483|B",
            "Classic Roadster|클래식 로드스터|クラシックロードスター|76656|A",
            "Safari Jeep|사파리 지프|サファリジープ|44463|B",
            "Camper Van|캠핑카|キャンピングカー|37353|B",
            "Go-Kart|고카트|ゴーカート|63522|B",
            "Gold Limousine|골드 리무진|ゴールドリムジン|76668|IG",
            "Rally Car|랠리카|ラリーカー|75756|A",
            "Mail Truck|우편 트럭|郵便トラック|36344|B",
            "Super Sports|슈퍼 스포츠|スーパースポーツ|86856|IG",
            "Pencil Racer|연필 레이서|えんぴつレーサー|66656|C",
            "Mini Bus|미니버스|ミニバス|36353|B",
            "Tow Truck|견인차|レッカー車|34364|B",
            "Star Cruiser|스타 크루저|スタークルーザー|87777|MG",
            "Dream Car|드림카|ドリームカー|88878|IG",
            "Cement Mixer|레미콘|ミキサー車|24273|B",
            "Formula Racer|포뮬러 레이서|フォーミュラレーサー|85946|A",
            "Garbage Truck|청소차|ゴミ収集車|25264|B",
            "Hot Rod|핫로드|ホットロッド|76857|A",
            "Forklift|지게차|フォークリフト|44153|B",
            "Crane Truck|크레인 트럭|クレーン車|24273|B",
            "Toaster Car|토스터 카|トースターカー|67667|C",
            "Sand Buggy|샌드 버기|サンドバギー|54543|B",
            "Army Truck|군용 트럭|軍用トラック|55495|A",
            "Double Decker|2층 버스|2階建てバス|26354|B",
            "Tank Lorry|탱크로리|タンクローリー|27363|B",
            "Muscle Car|머슬카|マッスルカー|76866|AG",
            "Snow Plow|제설차|除雪車|34273|B",
            "Bulldozer|불도저|ブルドーザー|23183|B",
            "Electric Car|전기차|電気自動車|69667|A",
            "Racing Truck|레이싱 트럭|レーシングトラック|55664|B",
            "Soccer Ball Car|축구공 카|サッカーボールカー|77677|C",
            "Road Roller|로드 롤러|ロードローラー|25193|B",
            "Tuk-Tuk|툭툭|トゥクトゥク|57433|B",
            "Rocket Car|로켓 카|ロケットカー|76968|AG",
            "Surf Van|서프 밴|サーフバン|46354|B",
            "Beach Buggy|비치 버기|ビーチバギー|65543|B",
            "Hover Car|호버카|ホバーカー|98778|A",
            "Amphibious Car|수륙양용차|水陸両用車|55464|B",
            "Shell Cruiser|조개 크루저|貝殻クルーザー|78788|CG",
        };
        #endregion

        List<Car> cars = new List<Car>();

        CommonCarManager()
        {
            for (int i = 0; i < TABLE.Length; i++)
            {
                string[] row = TABLE[i].Split('|');
                string a = row[3];
                cars.Add(new Car {
                    Model = "Car" + (i + 1), Names = new[] { row[0], row[1], row[2] },
                    Handling = (a[0] - '0') / 10f, Fuel = (a[1] - '0') / 10f, Speed = (a[2] - '0') / 10f,
                    Defense = (a[3] - '0') / 10f, Magnet = (a[4] - '0') / 10f,
                    Obtain = (OBTAIN)"DBICAM".IndexOf(row[4][0]), DoubleGold = row[4].EndsWith("G")
                });
            }
        }

        public List<Car> Cars { get { return cars; } }

        public Car GetCar(string model)
        {
            return cars.Find(c => c.Model == model);
        }

        // 미니 박스에서 나오는 차 중 하나를 뽑는다
        public string CarExtract()
        {
            List<Car> pool = cars.FindAll(c => c.Obtain == OBTAIN.BOX);
            return pool[Random.Range(0, pool.Count)].Model;
        }
    }
}
