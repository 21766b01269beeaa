using System;
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using UnityEngine;

public class NotificationManager : MonoBehaviour {

    public enum NotificationType: int {
        EnergyRestore = 1,
        MealMission = 2,
    }
    private void Start() {
        #if UNITY_ANDROID
        JPush.JPushBinding.setDebug (true);
        JPush.JPushBinding.initJPush (this.gameObject.name, "JPushCallback");
        #endif
    }

    public void JPushCallback(string str)
    {
        Debug.LogError ("[JPushCallback] " + str);
    }

    void OnApplicationFocus(bool focusStatus) {

        #if UNITY_ANDROID
        if (focusStatus) {
            foreach (NotificationType type in System.Enum.GetValues(typeof(NotificationType))){
                JPush.JPushBinding.removeLocalNotification((int)type);
            }
            JPush.JPushBinding.clearAllNotifications();
        } else {
            foreach (NotificationType type in System.Enum.GetValues(typeof(NotificationType))){
                HandlePushNotificationByType(type);
            }
        }
        #endif
    }

    void HandlePushNotificationByType(NotificationType type)
    {
        switch (type) {
        case NotificationType.EnergyRestore:
            if (DataManager.Instance != null
                && DataManager.Instance.GetPlayerData != null
                && DataManager.Instance.clientCacheData.isEnergyNotifyOn)
            {
                TimeSpan ts = DataManager.Instance.GetPlayerData.GetTimeToRestoreFullEnergy();

                if (ts.TotalSeconds > 0)
                {
                    string title = PanelContentExcelManager.GetContentText("EnergyPushNotificationTitle");
                    string content = PanelContentExcelManager.GetContentText("EnergyPushNotificationContent");

                    JPush.JPushBinding.addLocalNotification(1, content, title, (int)type, (int)DataManager.Instance.GetPlayerData.GetTimeToRestoreFullEnergy().TotalSeconds, null);
                }
            }
            break;
        case NotificationType.MealMission:

            if (DataManager.Instance != null
                && DataManager.Instance.GetPlayerData != null
                && DataManager.Instance.clientCacheData.isMealNotifyOn)
            {
                int guardianChestID = 2;
                GuardianChestGroupExcelEntity guardianChestExcelEntity = DataWithIDManager<GuardianChestGroupExcelEntity, int>.Instance.GetDataByID(guardianChestID);
                if (guardianChestExcelEntity != null
                    && DataManager.Instance.GetPlayerData.guardianChestTable != null
                    && DataManager.Instance.GetPlayerData.guardianChestTable.ContainsKey(guardianChestID)
                    )
                {
                    int currentChestCount = DataManager.Instance.GetPlayerData.guardianChestTable[guardianChestID].currentCount;
                    DateTime previousChargeTime = DataManager.Instance.GetPlayerData.guardianChestTable[guardianChestID].previousChargeTime;
                    int vipchestMax = DataManager.Instance.GetPlayerData.playerDBEntity.VIPLevelData.vipExcelData.guardianChestMaxCount;

                    TimeSpan affectdTS = guardianChestExcelEntity.getTimeSpanAffectByVIP(DataManager.Instance.GetPlayerData);
                    List<int> timers = new List<int>();
                    for (int i = 0; i < vipchestMax - currentChestCount; ++i)
                    {
                        DateTime nextChargeTime = previousChargeTime + TimeSpan.FromTicks(affectdTS.Ticks*(i+1));
                        int timer = (int)(nextChargeTime - DataManager.Instance.GetPlayerData.synchronizedNowTime).TotalSeconds;
                        if ( timer > 0 ) {
                            timers.Add(timer);
                        }
                    }

                    foreach( int timer in timers ) {
                        string title = PanelContentExcelManager.GetContentText("GuardianChestPushNotificationTitle");
                        string content = PanelContentExcelManager.GetContentText("GuardianChestPushNotificationContent");
                        #if UNITY_ANDROID
                        JPush.JPushBinding.addLocalNotification(1, content, title, (int)type, timer, null);
                        #endif
                    }

                }
            }
            break;
        default:
            break;
        }
    }
}
