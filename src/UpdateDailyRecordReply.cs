/*
 * Handles the server's reply to a daily-record update. A nonzero status shows an error-code
 * message box and stops. Otherwise it stores the next request time taken from the returned
 * countdown, and on a day crossing it advances the daily-login achievement by one.
 */
using LitJson;
using EldaTor;
using UnityEngine;
using System;

public class UpdateDailyRecordReply : NetReplyBase {
    public UpdateDailyRecordReply() {
    }

    public override void OnNetReply(JsonData obj) {
        int status = (int)obj["status"];
        if(status != 0) {
            DLog.Error("UpdateDailyRewardError");
            string msg = string.Empty;
            switch(status) {
                default:
					msg = DefConst.DefString.ErrorCode + status;
                    break;
            }
            MainBaseBehaviour.procMgr.ShowMsgBox(null, msg, new string[] { DefConst.DefString.Confirm }, null, null, 0);
            return;
        }

        long countdown = (int)obj["countdown"];
		int afterToday = (int)obj["afterToday"];

        // The countdown is in seconds from local now, so a countdown of 3600 sets the next request
        // one hour ahead.
        DateTime nextUpdateDataTime = DateTime.Now.AddSeconds(countdown);
		PlayerData.instance.nextUpdateDailyRecordRequestTime = nextUpdateDataTime;

        if (afterToday == 1) {
            // 對於跨越今天，背今天做的累積任務進度做更新
            PlayerData.instance.achievementMgr.UpdateAchievement(DefConst.AchievementType.DAILY_LOGIN, 1, 0);
        }
    }
}
