/*
 * Handles task, achievement and activity replies, dispatching on the command byte at cmd_[0] and
 * reading payloads from MsgStruct.MSGHEAD_LEN. Each case rebuilds or patches a list in the shared
 * GlobalRef.s_ri record (achievements, normal tasks, challenge tasks or activities) and then
 * raises refresh flags such as m_bRefreshTask or the m_bDataReflash set for other code to act on.
 * Tasks are sorted by their config's finishType, with 1 going to the challenge list, and
 * m_taskRewardNum is adjusted as tasks are loaded, finish or are committed. DataInit clears the
 * task lists, DoneTask only patches tasks already held and NewTask appends, so the order in which
 * these replies arrive decides the lists' contents. Only CommitTaskRet ends the loading wait and
 * the timeout coroutine.
 */
using UnityEngine;
using System;


public class ParseTask
{

	/// <summary>
	/// Returns true for every command. taskDic is indexed directly rather than through TryGetValue,
	/// so the task cases rely on every received task id having an entry there.
	/// </summary>
	public static bool Parse (byte []cmd_)
	{
        byte cmd = cmd_[0];
        switch (cmd)
        {
            case TaskPROTOCOL.ReqInitAchieve:
                {
                    // Achievement entries are six bytes each, a ushort id then a uint count. With
                    // num 2 the loop reads 12 bytes after the count. Entries are appended without
                    // clearing or checking the list, so a repeated init reply adds its ids again.
                    ushort i = MsgStruct.MSGHEAD_LEN;
                    byte erroCode = cmd_[i++];
                    if(erroCode == 0)
                    {
                        ushort num = System.BitConverter.ToUInt16(cmd_, i);
                        i += 2;
                        for (ushort j = 0; j < num; j++)
                        {
                            AchieveInfo achieveInfo = new AchieveInfo();
                            achieveInfo.achieveid = System.BitConverter.ToUInt16(cmd_, i);
                            i += 2;
                            achieveInfo.achieveidCount = System.BitConverter.ToUInt32(cmd_, i);
                            i += 4;
                            Debug.Log("init achieve: " + achieveInfo.achieveid + " num:" + achieveInfo.achieveidCount);
                            GlobalRef.s_ri.m_achieveInfoList.Add(achieveInfo);
                        }
                        // m_bRefreshAchieve is raised here only on success. AddAchieve raises it
                        // unconditionally.
                        GlobalRef.s_ri.m_bRefreshAchieve = true;
                       
                    }
                    else
                    {
                        MainLogic.NetErrCode(cmd, erroCode);
                    }
                    break;
                }
            case TaskPROTOCOL.AddAchieve:
                {
                    // There is no status byte here: a ushort count, then the same six-byte entries
                    // as ReqInitAchieve.
                    ushort k = MsgStruct.MSGHEAD_LEN;
                    ushort num = System.BitConverter.ToUInt16(cmd_, k);
                    k += 2;
                    for (ushort j = 0; j < num; j++)
                    {
                        AchieveInfo achieveInfo = new AchieveInfo();
                        achieveInfo.achieveid = System.BitConverter.ToUInt16(cmd_, k);
                        k += 2;
                        achieveInfo.achieveidCount = System.BitConverter.ToUInt32(cmd_, k);
                        k += 4;
                        Debug.Log("add achieve: " + achieveInfo.achieveid + " num:" + achieveInfo.achieveidCount);
                        bool bFound = false;
                        for (ushort m = 0; m < GlobalRef.s_ri.m_achieveInfoList.Count; m++)
                        { 
                            AchieveInfo info = GlobalRef.s_ri.m_achieveInfoList[m];
                            if (info.achieveid == achieveInfo.achieveid)
                            {
                                // RemoveAt followed by Insert at the same index replaces the entry
                                // without changing the list order. An id that is not found is
                                // appended after the loop.
                                GlobalRef.s_ri.m_achieveInfoList.RemoveAt(m);

                                GlobalRef.s_ri.m_achieveInfoList.Insert(m, achieveInfo);
                                bFound = true;
                                break;
                            }

                        }
                        if (!bFound)
                        {
                            GlobalRef.s_ri.m_achieveInfoList.Add(achieveInfo);
                        }
                        // One finished during a fight is shown when the player is back on Instance.
                        AchieveConf achieveConf;
                        // Because of TryGetValue, an achievement without config is simply not
                        // queued, unlike task ids, which must exist in taskDic. Reaching
                        // completeCondition counts: a count of 10 against a condition of 10 is
                        // queued.
                        if (GlobalRef.s_ri.m_bFightingState && AchieveConfigManager.Instance().achieveDic.TryGetValue(achieveInfo.achieveid, out achieveConf)
                            && achieveInfo.achieveidCount >= achieveConf.completeCondition)
                        {
                            // The same id can be added again if a later AddAchieve during the
                            // fight repeats it, since nothing here checks for it.
                            GlobalRef.s_ri.m_fightingFinishAchieve.Add(achieveInfo.achieveid);
                        }
                    }

                    // m_reciveAchieveId is set to num, the entry count of this message.
                    GlobalRef.s_ri.m_reciveAchieveId = num;
                    GlobalRef.s_ri.m_bRefreshAchieve = true;

                    break;
                }
            case TaskPROTOCOL.DataInit:
                {
                     // Task entries are 13 bytes: a reward state byte, a uint task id, a uint done
                     // count and a uint receive time. A success status rebuilds both task lists
                     // and m_taskRewardNum from zero. A failure leaves them as they were.
                     ushort i = MsgStruct.MSGHEAD_LEN;
                    bool bFlag=false;
                    byte erroCode = cmd_[i++];
                    if (erroCode == 0)
                    {
                        GlobalRef.s_ri.m_taskInfoList.Clear();
                        GlobalRef.s_ri.m_challengeTaskInfoList.Clear();
                        GlobalRef.s_ri.m_taskRewardNum = 0;
                        ushort num = System.BitConverter.ToUInt16(cmd_, i);
                        i += 2;
                        for (ushort j = 0; j < num; j++)
                        {
                            TaskInfo taskInfo = new TaskInfo();
                            taskInfo.isGetReward = cmd_[i];
                            i++;
                            taskInfo.taskId = System.BitConverter.ToUInt32(cmd_, i);
                            i += 4;
                            taskInfo.doneNum = System.BitConverter.ToUInt32(cmd_, i);
                            i += 4;
                            taskInfo.receiveTime = System.BitConverter.ToUInt32(cmd_, i);
                            i += 4;
                            // A task whose done count is below its config's maxDoneNum has its
                            // reward state forced to 3, so it never counts toward m_taskRewardNum.
                            // With maxDoneNum 5 and doneNum 3, the state becomes 3 whatever the
                            // server sent.
                            if(taskInfo.doneNum< TaskConfigManage.Instance().taskDic[taskInfo.taskId].maxDoneNum)
                            {
                                taskInfo.isGetReward = 3;
                            }
                            if (TaskConfigManage.Instance().taskDic[taskInfo.taskId].finishType == 1)
                            {
                                GlobalRef.s_ri.m_challengeTaskInfoList.Add(taskInfo);
                                // bFlag lets challenge tasks add at most one to the counter, while
                                // each normal task in state 1 adds one. With two challenge tasks
                                // and two normal tasks left in state 1, m_taskRewardNum ends at 3.
                                if (taskInfo.isGetReward == 1 && !bFlag)
                                {
                                    GlobalRef.s_ri.m_taskRewardNum++;
                                    bFlag = true;
                                }
                            }
                            else
                            {
                                GlobalRef.s_ri.m_taskInfoList.Add(taskInfo);
                                if (taskInfo.isGetReward == 1)
                                {
                                    GlobalRef.s_ri.m_taskRewardNum++;
                                }
                            }

                            
                        }
                    }
                    else
                    {
                        MainLogic.NetErrCode(cmd, erroCode);
                    }

                    break;
                }
            case TaskPROTOCOL.DoneTask:
                {
                    ushort i = MsgStruct.MSGHEAD_LEN;
                    // These are the same 13-byte entries, with no status byte. Only tasks already
                    // in a list are updated; an id in neither list is read and dropped, so NewTask
                    // or DataInit must have delivered it first.
                    ushort num = System.BitConverter.ToUInt16(cmd_, i);
                    i += 2;
                    for (ushort j = 0; j < num; j++)
                    {
                        TaskInfo taskInfo = new TaskInfo();
                        taskInfo.isGetReward = cmd_[i];
                        i++;
                        taskInfo.taskId = System.BitConverter.ToUInt32(cmd_, i);
                        i += 4;
                        taskInfo.doneNum = System.BitConverter.ToUInt32(cmd_, i);
                        i += 4;
                        taskInfo.receiveTime = System.BitConverter.ToUInt32(cmd_, i);
                        i += 4;
                        for (ushort t = 0; t < GlobalRef.s_ri.m_taskInfoList.Count; t++)
                        {
                            if (GlobalRef.s_ri.m_taskInfoList[t].taskId == taskInfo.taskId)
                            {
                                // A held entry in reward state 1 is not overwritten. continue
                                // moves on to the next index, so the search goes on, and a later
                                // entry with the same id could still be replaced.
                                if (GlobalRef.s_ri.m_taskInfoList[t].isGetReward == 1)
                                {
                                    continue;
                                }
                                GlobalRef.s_ri.m_taskInfoList.RemoveAt(t);
                                GlobalRef.s_ri.m_taskInfoList.Insert(t, taskInfo);
                                // The counter rises when the new done count reaches maxDoneNum,
                                // whatever reward state the server sent for the entry.
                                if(taskInfo.doneNum >= TaskConfigManage.Instance().taskDic[taskInfo.taskId].maxDoneNum)
                                {
                                    GlobalRef.s_ri.m_taskRewardNum += 1;
                                }
                                break;
                            }
                        }
                        // The challenge list is searched as well, so an id held in both lists is
                        // patched in both.
                        for (ushort t = 0; t < GlobalRef.s_ri.m_challengeTaskInfoList.Count; t++)
                        {
                            if (GlobalRef.s_ri.m_challengeTaskInfoList[t].taskId == taskInfo.taskId)
                            {
                                GlobalRef.s_ri.m_challengeTaskInfoList.RemoveAt(t);
                                GlobalRef.s_ri.m_challengeTaskInfoList.Insert(t, taskInfo);
                                // A finished challenge task adds to the counter only while the
                                // list holds fewer than three entries. With two entries and
                                // doneNum at maxDoneNum the counter goes up by one; with three it
                                // stays.
                                if (GlobalRef.s_ri.m_challengeTaskInfoList.Count < 3)
                                {
                                    if (taskInfo.doneNum >= TaskConfigManage.Instance().taskDic[taskInfo.taskId].maxDoneNum)
                                    {
                                        GlobalRef.s_ri.m_taskRewardNum += 1;
                                    }
                                }
                                break;
                             }
                        }
                       
                    }

                    // m_bRefreshTask is raised even when no entry matched.
                    GlobalRef.s_ri.m_bRefreshTask = true;
                    Debug.Log("Done Task...ok");
                    break;
                }
            case TaskPROTOCOL.NewTask:
                {
                   ushort i = MsgStruct.MSGHEAD_LEN;
                    // New tasks are marked isNew and sorted by finishType as in DataInit. They are
                    // appended with no duplicate check and no change to m_taskRewardNum.
                    ushort num = System.BitConverter.ToUInt16(cmd_, i);
                    i += 2;
                    for (ushort j = 0; j < num; j++)
                    {
                        TaskInfo taskInfo = new TaskInfo();
                        taskInfo.isGetReward = cmd_[i];
                        i++;
                        taskInfo.taskId = System.BitConverter.ToUInt32(cmd_, i);
                        i += 4;
                        taskInfo.doneNum = System.BitConverter.ToUInt32(cmd_, i);
                        i += 4;
                        taskInfo.isNew = 1;
                        taskInfo.receiveTime = System.BitConverter.ToUInt32(cmd_, i);
                        i += 4;
                        if (TaskConfigManage.Instance().taskDic[taskInfo.taskId].finishType == 1)
                        {
                            GlobalRef.s_ri.m_challengeTaskInfoList.Add(taskInfo);
                        }
                        else
                        {
                            GlobalRef.s_ri.m_taskInfoList.Add(taskInfo);
                        }

                        Debug.Log("NewTask....ok");
                    }

                    GlobalRef.s_ri.m_bRefreshTask = true;
                    break;
                }
            case TaskPROTOCOL.CommitTaskRet:
                {
                    ushort i = MsgStruct.MSGHEAD_LEN;
                    byte erroCode = cmd_[i++];
                    if (erroCode == 0)
                    {
                        // The committed task id follows the status and is removed from the
                        // challenge list. If one or no challenge entries remain afterwards, the
                        // counter drops by one. So removing one of two entries decrements it,
                        // while removing one of three does not.
                        uint taskId = System.BitConverter.ToUInt32(cmd_,i);
                        i += 4;

                        for (ushort t = 0; t < GlobalRef.s_ri.m_challengeTaskInfoList.Count; t++)
                        {
                            if (GlobalRef.s_ri.m_challengeTaskInfoList[t].taskId == taskId)
                            {
                                GlobalRef.s_ri.m_challengeTaskInfoList.RemoveAt(t);
                                if (GlobalRef.s_ri.m_challengeTaskInfoList.Count <= 1)
                                {
                                    GlobalRef.s_ri.m_taskRewardNum -= 1;
                                }
                                
                                break;
                            }

                        }

                        for (ushort m = 0; m < GlobalRef.s_ri.m_taskInfoList.Count; m++)
                        {
                            if (GlobalRef.s_ri.m_taskInfoList[m].taskId == taskId)
                            {
                                // A normal task stays listed with its reward state set to 0. The
                                // entry is copied out, changed and assigned back, which works
                                // whether TaskInfo is a class or a struct.
                                TaskInfo taskInfo1 = GlobalRef.s_ri.m_taskInfoList[m];
                                taskInfo1.isGetReward = 0;
                                GlobalRef.s_ri.m_taskInfoList[m] = taskInfo1;
                                // Here the counter is only decremented while it is above zero.
                                if (GlobalRef.s_ri.m_taskRewardNum > 0)
                                {
                                    GlobalRef.s_ri.m_taskRewardNum -= 1;
                                    
                                }
                                break;
                            }
                        }
                        // m_reciveTaskId records the committed id and is set only on success.
                        GlobalRef.s_ri.m_reciveTaskId = taskId;
                        GlobalRef.s_ri.m_bRefreshTask = true;
                        Debug.Log("CommitTaskRet....ok");
                    }
                    else 
                    {
                        Debug.Log("CommitTaskRet....Error");
                        MainLogic.NetErrCode(cmd, erroCode); 
                    }


                    GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
                    GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
                    break;
                }
            case TaskPROTOCOL.ReqActivityList:
                {
                    //活动有关信息初始化
                    GlobalRef.s_ri.m_bDataReflashFlag = true;
                    // m_bDataReflashFlag is raised before the status is read, so a failed reply
                    // also raises it. Activity entries are 9 + 4 × mapNum bytes: a uint id, a flag
                    // byte, a ushort mapNum, mapNum uint values, a getType byte and a ushort
                    // getNum. With mapNum 2 an entry takes 17 bytes.
                    ushort i = MsgStruct.MSGHEAD_LEN;
                    byte code = cmd_[i++];
                    if (code == 0)
                    {
                        ushort num = System.BitConverter.ToUInt16(cmd_, i);
                        i += 2;

                    for (ushort j = 0; j < num; j++)
                    {
                        ClientActivityInfo activity = new ClientActivityInfo();
                        activity.activityId = System.BitConverter.ToUInt32(cmd_, i);
                        i += 4;
                        activity.flag = cmd_[i++];
                        Debug.Log("activityId:" + activity.activityId + " flag:" + activity.flag);

                        ushort mapNum = System.BitConverter.ToUInt16(cmd_, i);
                        i += 2;
                        // reachedNum is sized from mapNum for each entry. An entry with mapNum 0
                        // gets an empty array, and the next field follows at once.
                        activity.reachedNum = new uint[mapNum];
                        Debug.Log(" num:" + mapNum);

                        for (int w = 0; w < mapNum; w++)
                        {
                            activity.reachedNum[w] = System.BitConverter.ToUInt32(cmd_, i);
                            i += 4;
                            Debug.Log(" key:" + w + " value:" + activity.reachedNum[w]);

                        }
                        Debug.Log("\n");
                        activity.getType = cmd_[i++];
                        activity.getNum = System.BitConverter.ToUInt16(cmd_, i);
                        i += 2;

                        // An entry with id 0 is still read in full to keep i aligned, but it is
                        // not stored. Other entries replace the entry with the same id in place or
                        // are appended. Listed activities missing from the message are kept, so
                        // this reply merges rather than replaces.
                        if (activity.activityId > 0)
                        {
                            activity.active = true;
                            if (GlobalRef.s_ri.m_ActivityInfoList.Exists(q => q.activityId == activity.activityId))
                            {
                                for (ushort z = 0; z < GlobalRef.s_ri.m_ActivityInfoList.Count; z++)
                                {
                                    if (GlobalRef.s_ri.m_ActivityInfoList[z].activityId == activity.activityId)
                                    {
                                        GlobalRef.s_ri.m_ActivityInfoList.RemoveAt(z);
                                        GlobalRef.s_ri.m_ActivityInfoList.Insert(z, activity);
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                GlobalRef.s_ri.m_ActivityInfoList.Add(activity);
                            }

                        }
                    }
                    // Logs every held activity id, each followed by a colon, after the merge.
                    var sb = new System.Text.StringBuilder();
                    GlobalRef.s_ri.m_ActivityInfoList.ForEach(q => {
                        sb.Append(q.activityId + ":");
                    });
                    Debug.Log(sb.ToString());
                    }
                    break;
                }
            case TaskPROTOCOL.ReqAckActionEvent:
                {
                    // Both flags are raised for every reply, before the status is checked.
                    GlobalRef.s_ri.m_bDataReflashFlag = true;
                    GlobalRef.s_ri.m_bDataReflashDHSD = true;

                    ushort i = MsgStruct.MSGHEAD_LEN;
                    byte error = cmd_[i++];
                    uint actionId = 0;
                    if (error == 0)
                    {
                        // On success the action id is followed by an activity list with the same
                        // layout and merge rules as ReqActivityList.
                        actionId = System.BitConverter.ToUInt32(cmd_, i);
                        i += 4;

                        ushort num = System.BitConverter.ToUInt16(cmd_, i);
                        i += 2;

                        for (ushort j = 0; j < num; j++)
                        {
                            ClientActivityInfo activity = new ClientActivityInfo();
                            activity.activityId = System.BitConverter.ToUInt32(cmd_, i);
                            i += 4;
                            activity.flag=cmd_[i++];
                            Debug.Log("activityId:" + activity.activityId + " flag:"+activity.flag);
                            ushort mapNum=System.BitConverter.ToUInt16(cmd_, i);
                            i+=2;
                            activity.reachedNum=new uint[mapNum];

                             Debug.Log(" num:" + mapNum);
                            for (int w = 0; w < mapNum; w++)
                            {
                                activity.reachedNum[w] = System.BitConverter.ToUInt32(cmd_, i);
                                i += 4;
                                Debug.Log(" key:"+w+" value:"+ activity.reachedNum[w] );

                            }
                            
                            activity.getType = cmd_[i++];
                            activity.getNum = System.BitConverter.ToUInt16(cmd_, i);
                            i += 2;
                           

                            if (activity.activityId > 0)
                            {
                                activity.active = true;
                                if (GlobalRef.s_ri.m_ActivityInfoList.Exists(q => q.activityId == activity.activityId))
                                {
                                    for (ushort z = 0; z < GlobalRef.s_ri.m_ActivityInfoList.Count; z++)
                                    {
                                        if (GlobalRef.s_ri.m_ActivityInfoList[z].activityId == activity.activityId)
                                        {
                                            GlobalRef.s_ri.m_ActivityInfoList.RemoveAt(z);
                                            GlobalRef.s_ri.m_ActivityInfoList.Insert(z, activity);
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    GlobalRef.s_ri.m_ActivityInfoList.Add(activity);
                                }

                            }
                         }

                    }
                    else
                    {
                        // A failure still carries the action id after the error byte. Its first
                        // match is removed from m_ReturnFailedActivity and, for ids of 1001 or
                        // more, appended again, which moves it to the end. So {1002, 3001} with a
                        // failed 1002 becomes {3001, 1002}, while a failed 500 is removed if
                        // present and not re-added.
                        actionId = System.BitConverter.ToUInt32(cmd_, i);
                        i += 4;
                        for (ushort z = 0; z < GlobalRef.s_ri.m_ReturnFailedActivity.Count; z++)
                        {
                            if (GlobalRef.s_ri.m_ReturnFailedActivity[z] == actionId)
                            {
                                GlobalRef.s_ri.m_ReturnFailedActivity.RemoveAt(z);
                                break;
                            }
                        }
                        if (actionId >= 1001)
                        {
                            GlobalRef.s_ri.m_ReturnFailedActivity.Add(actionId);
                        }
                        Debug.Log("error: " + error);
                    }

                     
                    // This check runs for success and failure alike and picks a flag from
                    // actionId. 7001 is matched exactly before the thousands tests. 5123 (5123 /
                    // 1000 = 5) raises m_bDataReflashSJYJ, while 7050 (quotient 7) and an actionId
                    // of 0 raise none.
                    if (actionId == 7001)
                    {
                        GlobalRef.s_ri.m_bDataReflashFlagBSZZL = true;
                    }
                    else if ((actionId/1000) == 5)
                    {
                        GlobalRef.s_ri.m_bDataReflashSJYJ = true;
                    }
                    else if ((actionId / 1000) == 3)
                    {
                        GlobalRef.s_ri.m_bDataReflashTZGK = true;
                    }
                    else if ((actionId / 1000) == 4)
                    {
                        GlobalRef.s_ri.m_bDataReflashYXLB = true;
                    }
                    else if ((actionId / 1000) == 2)
                    {
                        GlobalRef.s_ri.m_bDataReflashDLYL = true;
                    }
           
                    break;
                }
            default:
                Debug.Log("Get unknown Task param: " + cmd);
                break;
        }

        return true;
    }
}
