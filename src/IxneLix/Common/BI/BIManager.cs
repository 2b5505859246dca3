/*
 * Records analytics events as JSON lines in a local pending file and sends them to a server in
 * batches. Each public Log method fills an event object, Log stamps the shared device and session
 * fields from BIHelper, and Write appends one serialized line to the pending file. On each
 * OnUpdate after BIHelper is initialized, UploadBI renames the pending file to a timestamped .log
 * file once it is old, large or forced. It then hands the first .log file in the log directory to
 * BIUpload, but only when no upload is in flight and the network is reachable.
 */
using System;
using System.Text;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Collections.Generic;

using LitJson;
using UnityEngine;
using IxneLix.Common.Utility;

namespace IxneLix.Common.BI
{
    public class BIManager : MonoBehaviourSingle<BIManager>
    {
        /// <summary>
        /// Set in Start so that the first OnUpdate after BIHelper is initialized rolls the pending
        /// file over and tries an upload at once, whatever its age or size; OnUpdate clears it
        /// after that one call.
        /// </summary>
        private bool _forceUpload = false;
        /// <summary>
        /// Start of the 60 second age window used by UploadBI. It is reset only when Write creates
        /// a new pending file. A file left over from an earlier run is therefore timed from when
        /// this component was constructed.
        /// </summary>
        private DateTime _createFileTime = DateTime.Now;

        void Start()
        {
            _forceUpload = true;
        }

        /// <summary>
        /// Log Register
        /// </summary>
        public void LogRegister()
        {
            BIRegisterInfo info = new BIRegisterInfo();
            Log(info);
        }

        /// <summary>
        /// Log Login
        /// </summary>
        public void LogLogin(string channel)
        {
            BILoginInfo info = new BILoginInfo();
            info.staData.LoginChannel = channel;
            Log(info);
        }

        /// <summary>
        /// Log Logout
        /// </summary>
        public void LogLogout(string channel)
        {
            BILogoutInfo info = new BILogoutInfo();
            info.staData.LogoutChannel = channel;
            Log(info);
        }

        /// <summary>
        /// Log Tutorials
        /// </summary>
        public void LogTutorials(int tutorialStep, int action)
        {
            BITutorialsInfo info = new BITutorialsInfo();
            info.staData.Tutorialsstep = tutorialStep;
            info.staData.Action = action;
            Log(info);
        }

        /// <summary>
        /// Log Level Begin
        /// </summary>
        public void LogLevelBegin(int level, int frontBoosters1, int frontBoosters2, int frontBoosters3)
        {
            BILevelBeginInfo info = new BILevelBeginInfo();
            info.staData.Level = level;
            info.staData.FrontBoosters1 = frontBoosters1;
            info.staData.FrontBoosters2 = frontBoosters2;
            info.staData.FrontBoosters3 = frontBoosters3;
            Log(info);
        }

        /// <summary>
        /// Log Level Finish
        /// </summary>
        public void LogLevelFinish(int level, int times, int star, int coin, int leftSteps, int addSetps, Dictionary<string, int> frontBoosters, Dictionary<string, int> levelBoosters, Dictionary<string, int> addBoosters, int costTime, int state)
        {
            BILevelFinishInfo info = new BILevelFinishInfo();
            info.staData.Level = level;
            info.staData.Times = times;
            info.staData.Star = star;
            info.staData.Coin = coin;
            info.staData.LeftSteps = leftSteps;
            info.staData.AddSteps = addSetps;
            // Each booster dictionary is copied before it is stored. A null argument makes the
            // Dictionary constructor throw ArgumentNullException, and then no event is written.
            info.staData.FrontBoosters = new Dictionary<string, int>(frontBoosters);
            info.staData.LevelBoosters = new Dictionary<string, int>(levelBoosters);
            info.staData.AddBoosters = new Dictionary<string, int>(addBoosters);
            info.staData.CostTime = costTime;
            info.staData.State = state;
            Log(info);
        }

        /// <summary>
        /// Log Cost Lives
        /// </summary>
        public void LogCostLives(int num, int action, int actionDetail, int limitless, params object[] actionDetailParams)
        {
            BICostLivesInfo info = new BICostLivesInfo();
            info.staData.Num = num;
            info.staData.Action = action;
            // Builds a comma-joined detail string, for example actionDetail 3 with params (7, "a")
            // gives "3,7,a". A null element in actionDetailParams throws on ToString.
            string actionDetailStr = actionDetail.ToString();
            for (int i = 0; i < actionDetailParams.Length; ++i)
            {
                actionDetailStr = actionDetailStr + "," + actionDetailParams[i].ToString();
            }
            info.staData.ActionDetail = actionDetailStr;
            info.staData.Limitless = limitless;
            Log(info);
        }

        /// <summary>
        /// Log Revenue
        /// </summary>
        public void LogRevenue(int usd, int productType, int productId, int payType)
        {
            BIRevenueInfo info = new BIRevenueInfo();
            info.staData.RevenueUsd = usd;
            info.staData.ProductType = productType;
            info.staData.ProductId = productId;
            info.staData.PayType = payType;
            Log(info);
        }

        /// <summary>
        /// Log Token
        /// </summary>
        public void LogToken(int tokenType, int action, int acDetail, int num)
        {
            BITokenInfo info = new BITokenInfo();
            info.staData.TokenType = tokenType;
            info.staData.Action = action;
            info.staData.ActionDetail = acDetail;
            info.staData.Num = num;
            Log(info);
        }

        /// <summary>
        /// Log Quest
        /// </summary>
        public void LogQuest(int questId, int num, int tokenType)
        {
            BIQuestInfo info = new BIQuestInfo();
            info.staData.QuestId = questId;
            info.staData.Num = num;
            info.staData.TokenType = tokenType;
            Log(info);
        }

        /// <summary>
        /// Log Building
        /// </summary>
        public void LogBuilding(int building, int heroFinish, int heroId)
        {
            BIBuildingInfo info = new BIBuildingInfo();
            info.staData.Building = building;
            info.staData.HeroFinish = heroFinish;
            info.staData.HeroId = heroId;
            Log(info);
        }

        /// <summary>
        /// Log Dialogue
        /// </summary>
        public void LogDialogue(int dialogureId, int dialogueNo, eDialogueClick click)
        {
            BIDialogueInfo info = new BIDialogueInfo();
            info.staData.DialogueID = dialogureId;
            info.staData.DialogueNo = dialogueNo;
            // The enum is stored as its underlying int so the JSON carries a number.
            info.staData.Click = (int)click;
            Log(info);
        }

        /// <summary>
        /// Log Selection
        /// </summary>
        public void LogSelection(int dialogureId, int selectionId, int opt)
        {
            BISelectionInfo info = new BISelectionInfo();
            info.staData.DialogueID = dialogureId;
            info.staData.SelectionID = selectionId;
            info.staData.Select = opt;
            Log(info);
        }

        private void Log(BIBaseInfo info)
        {
            // The common fields are filled just before writing, so DtEventTime is the time of
            // writing and not the time the caller built the event.
            FillDefaultField(info);
            Write(info);
        }

        private void FillDefaultField(BIBaseInfo info)
        {
            // The common fields are overwritten on every event. GameSvrId and RegChannel are
            // always empty, Vopenid is a fixed literal and ReservedFlag is 0; the other fields are
            // read from BIHelper on each call.
            info.GameSvrId = string.Empty;
            info.InstallTime = BIHelper.RegisterTime;
            info.Vopenid = "test";
            info.Network = BIHelper.NetworkDesc;
            info.RegChannel = string.Empty;
            info.DeviceId = BIHelper.DeviceIdentifier;
            info.SystemHardware = BIHelper.DeviceModel;
            info.SystemSoftware = BIHelper.DeviceOS;
            info.DtEventTime = BIHelper.CurTimestamp;
            info.UserIp = BIHelper.IP;
            info.ClientVersion = BIHelper.LocalVersion.ToString();
            info.ClientResourceVersion = BIHelper.ResVersion.ToString();
            info.ReservedFlag = 0;
        }

        private void Write(object info)
        {
            if (info == null)
            {
                return;
            }
            // The pending file is named by appending ".log.i" to BIHelper.LogPath. UploadBI builds
            // the same name, so both methods must agree on this format.
            string filePath = string.Format("{0}.log.i", BIHelper.LogPath);
            string strInfo = LitJson.JsonMapper.ToJson(info);
            if (!File.Exists(filePath))
            {
                // The handle returned by File.Create is disposed at once, so that the append
                // stream below can open the file. The age window restarts only when the file is
                // created here.
                using (File.Create(filePath))
                {
                }
                _createFileTime = DateTime.Now;
            }
            // Each event is opened, appended as one UTF-8 line and closed again. This keeps the
            // file free for UploadBI to move between writes.
            using (FileStream fs = new FileStream(filePath, FileMode.Append, FileAccess.Write))
            {
                using (StreamWriter sw = new StreamWriter(fs, Encoding.UTF8))
                {
                    try
                    {
                        sw.WriteLine(strInfo);
                    }
                    finally
                    {
                        if (sw != null)
                        {
                            sw.Close();
                        }
                    }
                }
            }
        }

        public override void OnUpdate(float deltaTime)
        {
            if (!BIHelper.IsInited)
            {
                return;
            }
            // The force flag is passed for this frame only and cleared afterwards. Later calls
            // roll the file over only on age or size.
            UploadBI(_forceUpload);
            if (_forceUpload)
            {
                _forceUpload = false;

            }
        }

        public void UploadBI(bool force)
        {
            string filePath = string.Format("{0}.log.i", BIHelper.LogPath);
            try
            {
                if (File.Exists(filePath))
                {
                    FileInfo fileInfo = new FileInfo(filePath);
                    if (fileInfo != null)
                    {
                        // Rolls over when more than 60 seconds have passed since the file was
                        // created, when it has grown past 4096 bytes, or when forced. For example,
                        // a 5000 byte file is moved even if it is 10 seconds old.
                        if ((DateTime.Now - _createFileTime).TotalSeconds > 60 || fileInfo.Length > 4096 || force)
                        {
                            // The moved file gets a name that ends in ".log", so the GetFiles
                            // pattern below picks it up. The next Write then starts a fresh
                            // pending file.
                            string desPath = string.Format("{0}{1}.log", BIHelper.LogPath, BIHelper.CurTime);
                            File.Move(filePath, desPath);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failed move is only logged. The pending file stays in place and is tried again
                // on the next update.
                Debug.Log(ex.Message);
            }

            // Both flags are cleared by BIUpload callbacks, so at most one upload started from
            // here is in flight at a time.
            if (!BIUpload.WaitRequestStream &&
                !BIUpload.WaitResponse && 
                Application.internetReachability != NetworkReachability.NotReachable) 
            {
				string logDir = BIHelper.LogPath;
                string[] files = Directory.GetFiles(logDir, "*.log");
                if (files.Length > 0)
                {
                    // Only one file is sent per call. A file is deleted only after the server
                    // confirms it, so a failed file stays listed and is offered again on a later
                    // update.
                    BIUpload.ProcHttpUpload(files[0], BIHelper.BIUrl);
                }
            }

		}
    }
}
