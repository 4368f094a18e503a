using System;
using UnityEngine;
using SelvaTec.Player;

namespace SelvaTec.Common
{
    /// <summary>
    /// 클라우드 저장 데이터: 스테이지 진행과 플레이어 데이터의 JSON
    /// </summary>
    [Serializable]
    public class CloudData
    {
        public string StageData;
        public string PlayerData;

        /// <summary>
        /// 현재 데이터로 채운 뒤 자신의 JSON을 돌려준다
        /// </summary>
        public string LoadData()
        {
            StageData = CommonStage.Instance.GetSaveJson();
            PlayerData = PlayerDataManager.Instance.GetSaveJson();
            return JsonUtility.ToJson(this);
        }
    }
}
