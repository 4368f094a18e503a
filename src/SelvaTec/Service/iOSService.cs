/*
 * Implements the iOS platform service on top of ServiceBase. Game achievement enum values are
 * looked up in a table built once in the constructor and reported through a native function, but
 * only for an authenticated Social user. Cloud save, load and save-time requests go to the
 * ExternalPluginManager singleton. Its asynchronous string callbacks are turned into the base
 * class's saveComplete/saveError, loadComplete/loadError and CloudSaveTimeEvent calls.
 * Player-identity, multiplayer and data-sending members return empty, null or false values, and
 * leaderboard updates have no effect.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Text;
using System.Collections.Generic;

using System.Runtime.InteropServices;


namespace SelvaTec.Service
{
    public class iOSService : ServiceBase
    {
        /// <summary>
        /// Maps the game's achievement enum to the identifier string the native reporter expects.
        /// UpdateAchievement checks it with ContainsKey, so an enum value with no entry is skipped
        /// without reporting anything and without an error.
        /// </summary>
        Dictionary<SelvaTec.Common.CommonData.ACHIEVEMENT, string> achievementCode
            = new Dictionary<SelvaTec.Common.CommonData.ACHIEVEMENT, string>();

        /// <summary>
        /// Registers 109 entries, ACHIEVEMENT_01 through ACHIEVEMENT_109. Each ID ends in the same
        /// number without a leading zero, so ACHIEVEMENT_05 ends in achievement5. Dictionary.Add
        /// throws ArgumentException on a repeated key, so a duplicated line here makes constructing
        /// the service fail.
        /// </summary>
        public iOSService()
        {
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_01, "com.selvatec.minicar.achievement1");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_02, "com.selvatec.minicar.achievement2");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_03, "com.selvatec.minicar.achievement3");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_04, "com.selvatec.minicar.achievement4");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_05, "com.selvatec.minicar.achievement5");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_06, "com.selvatec.minicar.achievement6");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_07, "com.selvatec.minicar.achievement7");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_08, "com.selvatec.minicar.achievement8");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_09, "com.selvatec.minicar.achievement9");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_10, "com.selvatec.minicar.achievement10");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_11, "com.selvatec.minicar.achievement11");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_12, "com.selvatec.minicar.achievement12");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_13, "com.selvatec.minicar.achievement13");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_14, "com.selvatec.minicar.achievement14");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_15, "com.selvatec.minicar.achievement15");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_16, "com.selvatec.minicar.achievement16");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_17, "com.selvatec.minicar.achievement17");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_18, "com.selvatec.minicar.achievement18");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_19, "com.selvatec.minicar.achievement19");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_20, "com.selvatec.minicar.achievement20");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_21, "com.selvatec.minicar.achievement21");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_22, "com.selvatec.minicar.achievement22");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_23, "com.selvatec.minicar.achievement23");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_24, "com.selvatec.minicar.achievement24");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_25, "com.selvatec.minicar.achievement25");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_26, "com.selvatec.minicar.achievement26");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_27, "com.selvatec.minicar.achievement27");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_28, "com.selvatec.minicar.achievement28");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_29, "com.selvatec.minicar.achievement29");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_30, "com.selvatec.minicar.achievement30");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_31, "com.selvatec.minicar.achievement31");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_32, "com.selvatec.minicar.achievement32");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_33, "com.selvatec.minicar.achievement33");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_34, "com.selvatec.minicar.achievement34");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_35, "com.selvatec.minicar.achievement35");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_36, "com.selvatec.minicar.achievement36");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_37, "com.selvatec.minicar.achievement37");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_38, "com.selvatec.minicar.achievement38");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_39, "com.selvatec.minicar.achievement39");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_40, "com.selvatec.minicar.achievement40");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_41, "com.selvatec.minicar.achievement41");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_42, "com.selvatec.minicar.achievement42");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_43, "com.selvatec.minicar.achievement43");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_44, "com.selvatec.minicar.achievement44");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_45, "com.selvatec.minicar.achievement45");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_46, "com.selvatec.minicar.achievement46");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_47, "com.selvatec.minicar.achievement47");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_48, "com.selvatec.minicar.achievement48");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_49, "com.selvatec.minicar.achievement49");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_50, "com.selvatec.minicar.achievement50");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_51, "com.selvatec.minicar.achievement51");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_52, "com.selvatec.minicar.achievement52");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_53, "com.selvatec.minicar.achievement53");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_54, "com.selvatec.minicar.achievement54");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_55, "com.selvatec.minicar.achievement55");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_56, "com.selvatec.minicar.achievement56");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_57, "com.selvatec.minicar.achievement57");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_58, "com.selvatec.minicar.achievement58");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_59, "com.selvatec.minicar.achievement59");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_60, "com.selvatec.minicar.achievement60");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_61, "com.selvatec.minicar.achievement61");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_62, "com.selvatec.minicar.achievement62");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_63, "com.selvatec.minicar.achievement63");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_64, "com.selvatec.minicar.achievement64");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_65, "com.selvatec.minicar.achievement65");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_66, "com.selvatec.minicar.achievement66");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_67, "com.selvatec.minicar.achievement67");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_68, "com.selvatec.minicar.achievement68");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_69, "com.selvatec.minicar.achievement69");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_70, "com.selvatec.minicar.achievement70");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_71, "com.selvatec.minicar.achievement71");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_72, "com.selvatec.minicar.achievement72");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_73, "com.selvatec.minicar.achievement73");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_74, "com.selvatec.minicar.achievement74");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_75, "com.selvatec.minicar.achievement75");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_76, "com.selvatec.minicar.achievement76");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_77, "com.selvatec.minicar.achievement77");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_78, "com.selvatec.minicar.achievement78");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_79, "com.selvatec.minicar.achievement79");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_80, "com.selvatec.minicar.achievement80");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_81, "com.selvatec.minicar.achievement81");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_82, "com.selvatec.minicar.achievement82");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_83, "com.selvatec.minicar.achievement83");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_84, "com.selvatec.minicar.achievement84");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_85, "com.selvatec.minicar.achievement85");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_86, "com.selvatec.minicar.achievement86");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_87, "com.selvatec.minicar.achievement87");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_88, "com.selvatec.minicar.achievement88");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_89, "com.selvatec.minicar.achievement89");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_90, "com.selvatec.minicar.achievement90");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_91, "com.selvatec.minicar.achievement91");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_92, "com.selvatec.minicar.achievement92");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_93, "com.selvatec.minicar.achievement93");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_94, "com.selvatec.minicar.achievement94");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_95, "com.selvatec.minicar.achievement95");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_96, "com.selvatec.minicar.achievement96");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_97, "com.selvatec.minicar.achievement97");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_98, "com.selvatec.minicar.achievement98");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_99, "com.selvatec.minicar.achievement99");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_100, "com.selvatec.minicar.achievement100");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_101, "com.selvatec.minicar.achievement101");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_102, "com.selvatec.minicar.achievement102");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_103, "com.selvatec.minicar.achievement103");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_104, "com.selvatec.minicar.achievement104");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_105, "com.selvatec.minicar.achievement105");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_106, "com.selvatec.minicar.achievement106");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_107, "com.selvatec.minicar.achievement107");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_108, "com.selvatec.minicar.achievement108");
            achievementCode.Add(Common.CommonData.ACHIEVEMENT.ACHIEVEMENT_109, "com.selvatec.minicar.achievement109");
        }


        #region 외부 iOS 플러그인 사용
        /// <summary>
        /// "__Internal" makes the runtime resolve these functions from code statically linked into
        /// the iOS app binary, and EntryPoint names the exported C symbol. Outside an iOS player
        /// build the symbol is not found and a call throws.
        /// </summary>
        [DllImport("__Internal", EntryPoint = "SaveCloudService")]
        public static extern void SaveCloudService(string data, string time);

        [DllImport("__Internal", EntryPoint = "LoadCloudService")]
        public static extern void LoadCloudService();

        [DllImport("__Internal", EntryPoint = "LoadCloudSaveTime")]
        public static extern void LoadCloudSaveTime();
        #endregion

        #region MyInfo

        /// <summary>
        /// This service supplies no player identity: the nick, ID and avatar accessors each return
        /// string.Empty rather than null.
        /// </summary>
        public override string MyNick()
        {
            return string.Empty;
        }

        public override string MyID()
        {
            return string.Empty;
        }

        public override string MyAvatar()
        {
            return string.Empty;
        }

        #endregion

        #region PlayerInfo
        /// <summary>
        /// Returns null, not an empty list, so a caller that iterates the result must check for
        /// null first.
        /// </summary>
        public override List<string> PlayerIDs()
        {
            return null;
        }
        #endregion

        #region Multi Connection
        /// <summary>
        /// Real-time multiplayer has no backing here. Join, leave and every
        /// CreateGame/CreateInvitationGame overload do nothing, and IsConnected and HasInvitation
        /// both return false.
        /// </summary>
        public override void JoinGame()
        {

        }

        public override void Leave()
        {

        }

        public override bool IsConnected()
        {
            return false;
        }

        public override void CreateGame(uint player, uint gameType, bool withUI)
        {

        }

        public override void CreateGame(uint minPlayer, uint maxPlayer, uint gameType, bool withUI)
        {

        }

        public override void CreateInvitationGame(uint player, uint gameType, bool withUI)
        {

        }

        public override void CreateInvitationGame(uint minPlayer, uint maxPlayer, uint gameType, bool withUI)
        {

        }

        public override bool HasInvitation()
        {
            return false;
        }

        #endregion

        #region GameCenter
        /// <summary>
        /// Scores are not forwarded anywhere; the call returns without effect for any board and
        /// score.
        /// </summary>
        public override void UpdateLeaderBoard(SelvaTec.Common.CommonData.LEADERBOARD board, int score)
        {
        }

        /// <summary>
        /// Reports only when the local Social user is signed in and the enum has a table entry.
        /// Otherwise the request is dropped, not queued, so this method never resends an
        /// achievement earned while signed out. Progress is passed as 100, the full-completion
        /// value on a 0–100 percent scale. Example: ACHIEVEMENT_12 with an authenticated user looks
        /// up the ID ending in achievement12 and calls _ReportAchievement with that ID and 100.
        /// </summary>
        public override void UpdateAchievement(SelvaTec.Common.CommonData.ACHIEVEMENT achievement)
        {
            if (Social.localUser.authenticated && achievementCode.ContainsKey(achievement))
            {
                string achievementID = achievementCode[achievement];
                _ReportAchievement(achievementID, 100);
            }
        }

        /// <summary>
        /// Shows nothing; there is no cloud-save UI on this path.
        /// </summary>
        public override void ShowCloudSave()
        {
        }

        /// <summary>
        /// Native reporter, resolved from the app binary like the externs above. It takes the
        /// achievement ID and a float percent.
        /// </summary>
        [DllImport("__Internal", EntryPoint = "_ReportAchievement")]
        static extern void _ReportAchievement(string achievementID, float progress);

        #endregion

        /// <summary>
        /// All four send methods, raw bytes and generic object alike, transmit nothing and return
        /// false, so callers see every send as unsent.
        /// </summary>
        public override bool SendReliableData(byte[] buff)
        {
            return false;
        }

        public override bool SendData(byte[] buff)
        {
            return false;
        }

        public override bool SendReliableData<T>(object obj)
        {
            return false;
        }

        public override bool SendData<T>(object obj)
        {
            return false;
        }

        /// <summary>
        /// No setup is performed here; the achievement table is already filled by the constructor.
        /// </summary>
        public override void InitService()
        {
        }

        /// <summary>
        /// fileName is ignored: the plugin receives only the save string and a callback. Completion
        /// arrives later in ExternalPluginManager_SaveCloudData, which reports back through
        /// saveComplete or saveError.
        /// </summary>
        public override void SaveToCloud(string fileName, string saveData)
        {
            ExternalPluginManager.Instance.SaveCloudData(saveData, ExternalPluginManager_SaveCloudData);
        }

        /// <summary>
        /// Success requires an exact, case-sensitive match on "YES". Any other value counts as
        /// failure and goes to saveError, including null, which causes no exception because the
        /// literal is the receiver.
        /// </summary>
        void ExternalPluginManager_SaveCloudData(string result)
        {
            if ("YES".Equals(result))
            {
                saveComplete();
            }
            else
            {
                saveError();
            }
        }

        /// <summary>
        /// As with saving, fileName is not passed on. The plugin delivers the whole stored string
        /// to ExternalPluginManager_LoadCloudData.
        /// </summary>
        public override void LoadFromCloud(string fileName)
        {
            ExternalPluginManager.Instance.LoadCloudData(ExternalPluginManager_LoadCloudData);
        }

        /// <summary>
        /// A null or empty result is treated as having no save and raises loadError. Otherwise the
        /// text is converted to bytes with Encoding.Default and handed to loadComplete. Example:
        /// "42" becomes a two-byte array under an ASCII-compatible default such as UTF-8.
        /// </summary>
        void ExternalPluginManager_LoadCloudData(string result)
        {
            if (result != null && !string.Empty.Equals(result))
            {
                byte[] bytes = System.Text.Encoding.Default.GetBytes(result);
                loadComplete(bytes);
            }
            else
            {
                loadError();
            }

        }

        /// <summary>
        /// Asks the plugin for the time of the last cloud save; fileName is not passed on. The
        /// answer arrives asynchronously in ExternalPluginManager_LastCloudSaveTime.
        /// </summary>
        public override void CloudSaveTime(string fileName)
        {
            Debug.Log("클라우드 시간 읽기");
            ExternalPluginManager.Instance.LastCloudSaveTime(ExternalPluginManager_LastCloudSaveTime);
        }

        void ExternalPluginManager_LastCloudSaveTime(string result)
        {
            // The plugin's string is forwarded unchanged, with no parsing or empty check, so
            // interpreting the time format is left to CloudSaveTimeEvent.
            CloudSaveTimeEvent(result);
        }
    }
}
