using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Task screen. It lists daily and challenge tasks, sends claims to the server, plays the reward
/// popup and slides the next challenge task into place.
/// </summary>
public class Task : MonoBehaviour
{
    public GameObject m_itemTaskPref;

    public GameObject m_itemAchievePref;

    public GameObject m_itemFatherGrid;

    public GameObject m_itemPanel;

    public GameObject m_underPositionObj;

    public GameObject m_currentPositonObj;

    public GameObject m_upPositionObj;

    public GameObject m_taskRewardAmi;

    private GameObject m_loadMorePref;

    private GameObject m_taskUpObj;

    private GameObject m_taskCurrentObj;

    private bool m_challangeTaskHaveBeenClick;

    private TaskConf m_currenTaskConf;

    private bool m_firstTime;

    private UISprite m_sprTask;

    private UILabel m_lblReceiveTips;

    private UILabel m_lblSuccessTips;

    private UILabel m_lblNumTips;

    private GameObject m_numTxt;

    private UIGrid m_uiGrid;

    private UISlider m_sldMarch;

    private List<GameObject> m_itemList = new List<GameObject>();

    private List<TaskInfo> m_everyDayTaskListYes = new List<TaskInfo>();

    private List<TaskInfo> m_mainTaskListYes = new List<TaskInfo>();

    private List<TaskInfo> m_branchTaskListYes = new List<TaskInfo>();

    private List<TaskInfo> m_everyDayTaskListNo = new List<TaskInfo>();

    private List<TaskInfo> m_mainTaskListNo = new List<TaskInfo>();

    private List<TaskInfo> m_branchTaskListNo = new List<TaskInfo>();

    private List<TaskInfo> m_sortTaskList = new List<TaskInfo>();

    private string m_txtMain = "txtMain";

    private string m_txtBranch = "txtBranch";

    private string m_txtEveryday = "txtEveryday";

    private ushort m_currStartIndex;

    private ushort m_currEndIndex = 1;

    private ushort m_maxList = 20;

    private ushort m_currPage = 1;

    private ushort m_maxPage = 1;

    private Vector3 underPosition;

    private Vector3 currentPosition;

    private Vector3 upPosition;

    private Vector3 midPostition;

    private float m_getTaskClickLastTime;

    private void Start()
    {
        // Restart the beginner guide so it can point at this screen's controls.
        GameObject.Find("MainLogic").GetComponent<NewbieGuide>().StartNewbieGuide();
        GlobalRef.s_ri.m_bRefreshTask = false;
        this.m_sprTask = base.transform.FindChild("obj_title/spr_txtTask").GetComponent<UISprite>();
        this.m_uiGrid = this.m_itemFatherGrid.GetComponent<UIGrid>();
        this.underPosition = this.m_underPositionObj.transform.localPosition;
        this.currentPosition = this.m_currentPositonObj.transform.localPosition;
        this.upPosition = this.m_upPositionObj.transform.localPosition;
        // The incoming row starts at the up slot, and Update moves it down from there.
        this.midPostition = this.upPosition;
        this.m_firstTime = false;
        this.RefreshTaskItem();
    }

    private void Update()
    {
        // A nonzero m_reciveTaskId means a claim is being processed. m_firstTime keeps the reward
        // popup to once per claim, even though this block runs every frame until the id is
        // cleared.
        if (GlobalRef.s_ri.m_reciveTaskId != 0u)
        {
            if (!this.m_firstTime)
            {
                this.m_firstTime = true;
                this.m_taskRewardAmi.SetActive(true);
                this.m_taskRewardAmi.transform.FindChild("lbl_num").GetComponent<UILabel>().text = this.m_currenTaskConf.itemNum[0].ToString();
                // Only the first reward entry is shown. Type 4 shows the coin sprite, 5 the
                // diamond and 6 the power sprite. Any other type leaves the sprites as they were.
                byte b = this.m_currenTaskConf.rewardType[0];
                if (b != 4)
                {
                    if (b != 5)
                    {
                        if (b != 6)
                        {
                            Debug.Log("do not find the rewardType");
                        }
                        else
                        {
                            this.m_taskRewardAmi.transform.FindChild("spr_coin").gameObject.SetActive(false);
                            this.m_taskRewardAmi.transform.FindChild("spr_diamond").gameObject.SetActive(false);
                            this.m_taskRewardAmi.transform.FindChild("spr_power").gameObject.SetActive(true);
                        }
                    }
                    else
                    {
                        this.m_taskRewardAmi.transform.FindChild("spr_coin").gameObject.SetActive(false);
                        this.m_taskRewardAmi.transform.FindChild("spr_diamond").gameObject.SetActive(true);
                        this.m_taskRewardAmi.transform.FindChild("spr_power").gameObject.SetActive(false);
                    }
                }
                else
                {
                    this.m_taskRewardAmi.transform.FindChild("spr_coin").gameObject.SetActive(true);
                    this.m_taskRewardAmi.transform.FindChild("spr_diamond").gameObject.SetActive(false);
                    this.m_taskRewardAmi.transform.FindChild("spr_power").gameObject.SetActive(false);
                }
                this.m_taskRewardAmi.GetComponent<Animation>().Play();
                GlobalRef.s_ri.UpdateNewbieGuideStep();
                // If the step update leaves the guide at step two, sub-step three, jump straight
                // to sub-step five and restart the guide.
                if (GlobalRef.s_ri.m_myBase.bOpenNewbieGuide && GlobalRef.s_ri.m_myBase.newbieGuideBigStep == ENewbieGuideStep.TWO && GlobalRef.s_ri.m_myBase.newbieGuideSmallStep == ENewbieGuideStep.THREE)
                {
                    GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.FIVE;
                    GameObject.Find("MainLogic").GetComponent<NewbieGuide>().StartNewbieGuide();
                }
            }
            // A challenge claim, with finishType 1, animates the next challenge into place when one
            // is parked above. Any other claim rebuilds the whole list at once.
            if (this.m_challangeTaskHaveBeenClick && this.m_taskUpObj != null)
            {
                if (this.m_taskUpObj != null)
                {
                    // The slide advances a fixed 16 units per frame for the incoming row and 40
                    // for the outgoing one, so its speed follows the frame rate. For example, a
                    // gap of 160 between the up and current slots takes 10 frames.
                    if (this.midPostition.y > this.currentPosition.y)
                    {
                        this.midPostition = new Vector3(this.currentPosition.x, this.midPostition.y - 16f, this.midPostition.z);
                        this.m_taskUpObj.transform.localPosition = this.midPostition;
                        if (this.m_taskCurrentObj != null)
                        {
                            if (this.m_taskCurrentObj.transform.localPosition.y > this.underPosition.y)
                            {
                                this.m_taskCurrentObj.transform.localPosition = new Vector3(this.m_taskCurrentObj.transform.localPosition.x, this.m_taskCurrentObj.transform.localPosition.y - 40f, this.m_taskCurrentObj.transform.localPosition.z);
                            }
                            else
                            {
                                this.m_taskCurrentObj.transform.localPosition = this.underPosition;
                                UnityEngine.Object.Destroy(this.m_taskCurrentObj);
                            }
                        }
                    }
                    else
                    {
                        // Snap exactly onto the current slot, since the last 16-unit step can
                        // overshoot it.
                        this.midPostition = this.currentPosition;
                        this.m_taskUpObj.transform.localPosition = this.midPostition;
                        this.m_challangeTaskHaveBeenClick = false;
                        // Clearing the id ends this claim, so the next frame does nothing until
                        // another claim id arrives.
                        GlobalRef.s_ri.m_reciveTaskId = 0u;
                        this.midPostition = this.upPosition;
                        // The row that slid in becomes the current challenge row and joins the
                        // grid. The next challenge, at index 1, is then parked above the panel
                        // ready for the next claim.
                        this.m_taskCurrentObj = this.m_taskUpObj;
                        this.m_taskCurrentObj.transform.parent = this.m_uiGrid.transform;
                        this.m_taskUpObj = null;
                        if (GlobalRef.s_ri.m_challengeTaskInfoList.Count >= 2)
                        {
                            this.ShowTaskPrefabeMsg(GlobalRef.s_ri.m_challengeTaskInfoList[1].taskId, GlobalRef.s_ri.m_challengeTaskInfoList[1], 1);
                        }
                        this.m_firstTime = false;
                    }
                }
            }
            else
            {
                this.RefreshTaskItem();
                GlobalRef.s_ri.m_reciveTaskId = 0u;
                this.m_firstTime = false;
            }
        }
    }

    private void RefreshTaskItem()
    {
        for (int i = 0; i < this.m_itemList.Count; i++)
        {
            // DestroyImmediate removes the old rows before the grid repositions in this same
            // frame.
            UnityEngine.Object.DestroyImmediate(this.m_itemList[i]);
        }
        this.m_itemList.Clear();
        // There are four regular rows, plus one when a challenge exists. m_taskInfoList must hold
        // at least four entries or the indexing below goes out of range.
        int num = 4;
        if (GlobalRef.s_ri.m_challengeTaskInfoList.Count > 0)
        {
            num++;
        }
        for (int j = 0; j < num; j++)
        {
            if (GlobalRef.s_ri.m_challengeTaskInfoList.Count > 0)
            {
                if (j == 0)
                {
                    // The first challenge sits in the grid. The second, if present, is built with
                    // type 1 so it waits above the panel for the slide.
                    this.ShowTaskPrefabeMsg(GlobalRef.s_ri.m_challengeTaskInfoList[0].taskId, GlobalRef.s_ri.m_challengeTaskInfoList[0], 0);
                    if (GlobalRef.s_ri.m_challengeTaskInfoList.Count >= 2)
                    {
                        this.ShowTaskPrefabeMsg(GlobalRef.s_ri.m_challengeTaskInfoList[1].taskId, GlobalRef.s_ri.m_challengeTaskInfoList[1], 1);
                    }
                }
                else
                {
                    this.ShowTaskPrefabeMsg(GlobalRef.s_ri.m_taskInfoList[j - 1].taskId, GlobalRef.s_ri.m_taskInfoList[j - 1], 0);
                }
            }
            else
            {
                this.ShowTaskPrefabeMsg(GlobalRef.s_ri.m_taskInfoList[j].taskId, GlobalRef.s_ri.m_taskInfoList[j], 0);
            }
        }
    }

    private void ShowTaskPrefabeMsg(uint taskId, TaskInfo taskInfo, int type)
    {
        ushort num = 0;
        TaskConf value;
        // Ids above 7000 produce no row. Any other id must exist in taskDic, or the lookup throws.
        if (taskId > 7000u)
        {
            return;
        }
        value = TaskConfigManage.Instance().taskDic[taskId];
        GameObject gameObject = UnityEngine.Object.Instantiate(this.m_itemTaskPref, Vector3.zero, Quaternion.identity) as GameObject;
        GameObject gameObject2 = gameObject.transform.FindChild("btn_getTask").gameObject;
        gameObject2.GetComponent<UIButtonMessage>().target = base.gameObject;
        // The button carries the task id as its name, and ClickItem parses it back with
        // uint.Parse.
        gameObject2.name = taskId.ToString();
        gameObject2.SetActive(false);
        GameObject gameObject3 = gameObject.transform.FindChild("obj_haveBeenGet").gameObject;
        gameObject3.SetActive(false);
        GameObject gameObject4 = gameObject.transform.FindChild("sld_march").gameObject;
        gameObject4.SetActive(false);
        gameObject.name = taskId.ToString();
        num = value.maxDoneNum;
        if (value.taskType == 4)
        {
            gameObject.transform.FindChild("spr_chanllege").gameObject.SetActive(false);
            gameObject.transform.FindChild("spr_daliy").gameObject.SetActive(true);
        }
        else
        {
            gameObject.transform.FindChild("spr_chanllege").gameObject.SetActive(true);
            gameObject.transform.FindChild("spr_daliy").gameObject.SetActive(false);
        }
        string text = value.itemNum[0] + string.Empty;
        gameObject.transform.FindChild("lbl_rewardMoney").GetComponent<UILabel>().text = text;
        UILocalize component = gameObject.transform.FindChild("lbl_name").GetComponent<UILocalize>();
        if (component != null)
        {
            string text2 = taskId.ToString();
            TaskConfigManage.Instance().GetTaskName(ref text2);
            component.key = text2;
            component.Localize();
        }
        UILocalize component2 = gameObject.transform.FindChild("lbl_describe").GetComponent<UILocalize>();
        if (component2 != null)
        {
            string text2 = taskId.ToString();
            TaskConfigManage.Instance().GetTaskDescribe(ref text2);
            component2.key = text2;
            component2.Localize();
        }
        // A finished task shows the claim button while isGetReward is 1, and the claimed mark
        // otherwise. With maxDoneNum 0 every task counts as finished, so the division below never
        // sees zero.
        if (taskInfo.doneNum >= (uint)num)
        {
            if (taskInfo.isGetReward == 1)
            {
                gameObject2.SetActive(true);
            }
            else
            {
                gameObject3.SetActive(true);
            }
        }
        else
        {
            gameObject4.SetActive(true);
            gameObject4.transform.FindChild("lbl_doneNum").GetComponent<UILabel>().text = string.Concat(new object[]
            {
                taskInfo.doneNum,
                "/",
                num
            });
            // The cast to float keeps the ratio fractional. For example, 3 of 10 gives a slider
            // value of 0.3.
            gameObject.transform.FindChild("sld_march").GetComponent<UISlider>().sliderValue = taskInfo.doneNum / (float)num;
        }
        text = value.iconId[0] + string.Empty;
        gameObject.transform.FindChild("spr_head").GetComponent<UISprite>().spriteName = text;
        if (type == 1)
        {
            gameObject.transform.parent = this.m_itemPanel.transform;
            // Type 1 rows are parented to the panel instead of the grid, so the grid does not lay
            // them out. They are placed at y 677, above the visible list.
            gameObject.transform.localPosition = new Vector3(0f, 677f, 0f);
        }
        else
        {
            gameObject.transform.parent = this.m_itemFatherGrid.transform;
            gameObject.transform.localPosition = Vector3.zero;
        }
        gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
        // Removing the clone's own UIPanel lets the enclosing panel draw and clip the row.
        UIPanel component3 = gameObject.GetComponent<UIPanel>();
        if (component3 != null)
        {
            UnityEngine.Object.Destroy(component3);
        }
        if (type == 1)
        {
            this.m_taskUpObj = gameObject;
        }
        else if (value.taskType != 4)
        {
            this.m_taskCurrentObj = gameObject;
        }
        this.m_itemList.Add(gameObject);
        this.m_uiGrid.repositionNow = true;
    }

    private void OnUpPage()
    {
        if (this.m_currPage > 1)
        {
            this.m_currPage -= 1;
        }
        this.RefreshTaskItem();
        SpringPanel component = this.m_itemPanel.GetComponent<SpringPanel>();
        if (component != null)
        {
            component.target = new Vector3(0f, 7.5f, -3f);
            component.enabled = true;
        }
    }

    private void OnDownPage()
    {
        this.m_currPage += 1;
        this.RefreshTaskItem();
        SpringPanel component = this.m_itemPanel.GetComponent<SpringPanel>();
        if (component != null)
        {
            component.target = new Vector3(0f, 7.5f, -3f);
            component.enabled = true;
        }
    }

    private void ClickItem(GameObject obj_)
    {
        // Clicks less than a second after the previous one are ignored, so one tap cannot send the
        // commit twice.
        if (Time.time - this.m_getTaskClickLastTime <= 1f)
        {
            return;
        }
        this.m_getTaskClickLastTime = Time.time;
        this.m_challangeTaskHaveBeenClick = false;
        // At guide step two, sub-step four, claiming a task moves the guide to sub-step five.
        if (GlobalRef.s_ri.m_myBase.bOpenNewbieGuide && GlobalRef.s_ri.m_myBase.newbieGuideBigStep == ENewbieGuideStep.TWO && GlobalRef.s_ri.m_myBase.newbieGuideSmallStep == ENewbieGuideStep.FOUR)
        {
            GlobalRef.s_ri.m_myBase.newbieGuideBigStep = ENewbieGuideStep.TWO;
            GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.FIVE;
            GlobalRef.s_ri.UpdateNewbieGuideStep();
            GameObject.Find("MainLogic").GetComponent<NewbieGuide>().StartNewbieGuide();
        }
        uint num = uint.Parse(obj_.name);
        if (TaskConfigManage.Instance().taskDic[num].finishType == 1)
        {
            this.m_challangeTaskHaveBeenClick = true;
        }
        // Kept for Update, which reads the reward amount and type from it when the claim comes
        // back.
        this.m_currenTaskConf = TaskConfigManage.Instance().taskDic[num];
        ByteBuffer byteBuffer = new ByteBuffer();
        byteBuffer.FormatCmd_ReqCommitTask(uint.Parse(obj_.name));
        GlobalRef.s_ml.Send(byteBuffer.ToBytes(), true);
        Debug.Log("ClickItem");
    }

    private void ReceiveTaskTips(ushort itemId_, byte itemType_, ushort itemNum_)
    {
        string text = itemId_.ToString();
        string text2 = "task_num_1";
        switch (itemType_)
        {
            // Skill and hero rewards look up a name by item id. Coin, diamond and stamina use
            // fixed keys, and stamina also swaps the unit key. Other types keep the raw id as the
            // key.
            case 1:
                SkillConfigManager.Instance().GetSkillName(ref text);
                break;
            case 2:
                HeroConfigManager.Instance().GetHeroName(ref text);
                break;
            case 4:
                text = "task_yinBi_1";
                break;
            case 5:
                text = "task_diamond_1";
                break;
            case 6:
                text = "task_Stamina_1";
                text2 = "task_point_1";
                break;
        }
        UILocalize component = this.m_lblReceiveTips.gameObject.GetComponent<UILocalize>();
        if (component != null)
        {
            component.key = text;
            component.Localize();
        }
        this.m_lblNumTips.text = itemNum_.ToString();
        UILocalize component2 = this.m_numTxt.gameObject.GetComponent<UILocalize>();
        if (component2 != null)
        {
            component2.key = text2;
            component2.Localize();
        }
    }

    private void ChargeMoneyClick()
    {
        GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
        // Open the shop at type 0, returning to level 0 when it closes.
        Shop.s_shopType = 0;
        Shop.s_shopReturnLevel = 0;
        GlobalRef.LoadSceneLevel("Shop");
    }

    private void Breaking()
    {
        GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
        GlobalRef.LoadSceneLevel("Instance");
    }

    private void GiveOutPower()
    {
        GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
        GlobalRef.LoadSceneLevel("Main");
    }

    private void InviteFriend()
    {
    }

    private string GetSortName(ushort index_, ushort taskId_)
    {
        // Indices 1–9 give prefix A, 10–18 give B, 19–26 give C, and 0 or 27 and up give D. Within
        // each letter the indices have the same digit count, so sorting the strings keeps numeric
        // order. For example, index 12 with task 305 gives "B12_305".
        if (index_ < 10 && index_ > 0)
        {
            return "A" + index_ + "_" + taskId_;
        }
        if (index_ >= 10 && index_ < 19)
        {
            return "B" + index_ + "_" + taskId_;
        }
        if (index_ >= 19 && index_ < 27)
        {
            return "C" + index_ + "_" + taskId_;
        }
        return "D" + index_ + "_" + taskId_;
    }

    private void BtnCloseTips()
    {
        // Closing the tips at step two, sub-step five advances the guide to sub-step six.
        if (GlobalRef.s_ri.m_myBase.bOpenNewbieGuide && GlobalRef.s_ri.m_myBase.newbieGuideBigStep == ENewbieGuideStep.TWO && GlobalRef.s_ri.m_myBase.newbieGuideSmallStep == ENewbieGuideStep.FIVE)
        {
            GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.SIX;
            GameObject.Find("MainLogic").GetComponent<NewbieGuide>().StartNewbieGuide();
        }
    }

    private void BtnMain()
    {
        // Stop the reward animation before the scene changes.
        this.m_taskRewardAmi.GetComponent<Animation>().Stop();
        GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
        GlobalRef.LoadSceneLevel("Main");
    }

    private void BtnReturn()
    {
        // Returning at step two, sub-step six moves the guide on to step three before the main
        // scene loads.
        if (GlobalRef.s_ri.m_myBase.bOpenNewbieGuide && GlobalRef.s_ri.m_myBase.newbieGuideBigStep == ENewbieGuideStep.TWO && GlobalRef.s_ri.m_myBase.newbieGuideSmallStep == ENewbieGuideStep.SIX)
        {
            GlobalRef.s_ri.m_myBase.newbieGuideBigStep = ENewbieGuideStep.THREE;
            GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.ONE;
        }
        GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
        GlobalRef.LoadSceneLevel("Main");
    }

    /// <summary>
    /// Each listed task found in the global list is replaced by a copy with isNew cleared. The copy
    /// is appended at the end, so the entry's position changes.
    /// </summary>
    private void OnDestroy()
    {
        for (int i = 0; i < this.m_sortTaskList.Count; i++)
        {
            TaskInfo info = new TaskInfo();
            info.taskId = this.m_sortTaskList[i].taskId;
            info.doneNum = this.m_sortTaskList[i].doneNum;
            info.isNew = 0;
            info.receiveTime = this.m_sortTaskList[i].receiveTime;
            if (GlobalRef.s_ri.m_taskInfoList.Contains(this.m_sortTaskList[i]))
            {
                GlobalRef.s_ri.m_taskInfoList.Remove(this.m_sortTaskList[i]);
                GlobalRef.s_ri.m_taskInfoList.Add(info);
            }
        }
        // Releasing the atlas before UnloadUnusedAssets lets its textures be unloaded when the
        // scene closes.
        GlobalRef.s_gr.ReleaseAtlas();
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }
}
