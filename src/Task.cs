/*
 * Shows the task list and handles claiming rewards, driven by shared state in GlobalRef.s_ri.
 * Start builds one row per task from the global challenge and task lists. A claim button's click
 * sends a commit request and remembers the task's config. Update waits for
 * GlobalRef.s_ri.m_reciveTaskId to become non-zero, plays the reward popup once, then either
 * slides the next challenge row into place over several frames or rebuilds every row. Several
 * handlers also move the newbie guide through its sub-steps of big step TWO.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Task : MonoBehaviour
{
    /// <summary>
    /// Prefab cloned once per row by ShowTaskPrefabeMsg.
    /// </summary>
    public GameObject m_itemTaskPref;

    public GameObject m_itemAchievePref;

    /// <summary>
    /// Parent of the regular rows; its UIGrid lays them out after each rebuild.
    /// </summary>
    public GameObject m_itemFatherGrid;

    /// <summary>
    /// Parent of the challenge row parked above the grid, and holder of the SpringPanel that
    /// OnUpPage and OnDownPage move.
    /// </summary>
    public GameObject m_itemPanel;

    /// <summary>
    /// This marker and the next two are read only once in Start, as the slide's bottom, resting and
    /// top positions.
    /// </summary>
    public GameObject m_underPositionObj;

    public GameObject m_currentPositonObj;

    public GameObject m_upPositionObj;

    /// <summary>
    /// Reward popup; Update picks its icon and amount from m_currenTaskConf.
    /// </summary>
    public GameObject m_taskRewardAmi;

    private GameObject m_loadMorePref;

    /// <summary>
    /// Next challenge row, parked above the list until a challenge claim slides it down.
    /// </summary>
    private GameObject m_taskUpObj;

    /// <summary>
    /// Row that slides out below when a challenge is claimed; the last non-daily row built is kept
    /// here.
    /// </summary>
    private GameObject m_taskCurrentObj;

    /// <summary>
    /// Set by ClickItem for tasks with finishType 1; picks the sliding branch in Update.
    /// </summary>
    private bool m_challangeTaskHaveBeenClick;

    /// <summary>
    /// Config of the last task the player claimed, read by Update for the popup.
    /// </summary>
    private TaskConf m_currenTaskConf;

    /// <summary>
    /// True once the popup for the current claim has been shown; cleared when that claim is fully
    /// handled.
    /// </summary>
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

    /// <summary>
    /// OnUpPage lowers this to no less than 1, and OnDownPage raises it.
    /// </summary>
    private ushort m_currPage = 1;

    private ushort m_maxPage = 1;

    private Vector3 underPosition;

    private Vector3 currentPosition;

    private Vector3 upPosition;

    /// <summary>
    /// Current y of the sliding row; starts at upPosition and is reset there after each slide.
    /// </summary>
    private Vector3 midPostition;

    /// <summary>
    /// Time.time of the last accepted claim click, for the one-second debounce.
    /// </summary>
    private float m_getTaskClickLastTime;

    private void Start()
    {
        GameObject.Find("MainLogic").GetComponent<NewbieGuide>().StartNewbieGuide();
        // Clears the global refresh flag, as this screen builds its rows right here.
        GlobalRef.s_ri.m_bRefreshTask = false;
        this.m_sprTask = base.transform.FindChild("obj_title/spr_txtTask").GetComponent<UISprite>();
        this.m_uiGrid = this.m_itemFatherGrid.GetComponent<UIGrid>();
        this.underPosition = this.m_underPositionObj.transform.localPosition;
        this.currentPosition = this.m_currentPositonObj.transform.localPosition;
        this.upPosition = this.m_upPositionObj.transform.localPosition;
        // The slide for a challenge claim begins at the top marker.
        this.midPostition = this.upPosition;
        this.m_firstTime = false;
        this.RefreshTaskItem();
    }

    private void Update()
    {
        // Nothing happens until a claimed task id appears; every branch below sets it back to 0
        // when done.
        if (GlobalRef.s_ri.m_reciveTaskId != 0u)
        {
            // The sliding branch keeps the id non-zero over many frames, so this flag keeps the
            // popup from restarting each frame.
            if (!this.m_firstTime)
            {
                this.m_firstTime = true;
                this.m_taskRewardAmi.SetActive(true);
                // Needs m_currenTaskConf, which ClickItem sets before it sends the request; shows
                // the first reward's amount.
                this.m_taskRewardAmi.transform.FindChild("lbl_num").GetComponent<UILabel>().text = this.m_currenTaskConf.itemNum[0].ToString();
                // Type 4 shows the coin sprite, 5 the diamond and 6 the power sprite; any other
                // type only logs and leaves the sprites as they are.
                byte rewardType = this.m_currenTaskConf.rewardType[0];
                if (rewardType != 4)
                {
                    if (rewardType != 5)
                    {
                        if (rewardType != 6)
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
                // At guide step TWO.THREE, a claim moves the guide on to small step FIVE and
                // restarts it.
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
                // With up y 200 and current y 100, the row moves 200, 184, 168 and so on to 88
                // over seven frames, and on the eighth frame it snaps to 100.
                if (this.midPostition.y > this.currentPosition.y)
                {
                    this.midPostition = new Vector3(this.currentPosition.x, this.midPostition.y - 16f, this.midPostition.z);
                    this.m_taskUpObj.transform.localPosition = this.midPostition;
                    if (this.m_taskCurrentObj != null)
                    {
                        // The old row falls 40 per frame while it is above the bottom marker, then
                        // snaps to it and is destroyed.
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
                    // Slide finished: snap into place, clear the claim and reset the slide start
                    // for the next claim.
                    this.midPostition = this.currentPosition;
                    this.m_taskUpObj.transform.localPosition = this.midPostition;
                    this.m_challangeTaskHaveBeenClick = false;
                    GlobalRef.s_ri.m_reciveTaskId = 0u;
                    this.midPostition = this.upPosition;
                    // The parked row becomes the resting row and joins the grid, so the next
                    // challenge claim slides it out.
                    this.m_taskCurrentObj = this.m_taskUpObj;
                    this.m_taskCurrentObj.transform.parent = this.m_uiGrid.transform;
                    this.m_taskUpObj = null;
                    if (GlobalRef.s_ri.m_challengeTaskInfoList.Count >= 2)
                    {
                        // The second challenge entry, when there is one, is built as the new
                        // parked row above.
                        this.ShowTaskPrefabeMsg(GlobalRef.s_ri.m_challengeTaskInfoList[1].taskId, GlobalRef.s_ri.m_challengeTaskInfoList[1], 1);
                    }
                    this.m_firstTime = false;
                }
            }
            else
            {
                // Non-challenge claims, or a challenge claim with no parked row, rebuild the whole
                // list at once.
                this.RefreshTaskItem();
                GlobalRef.s_ri.m_reciveTaskId = 0u;
                this.m_firstTime = false;
            }
        }
    }

    private void RefreshTaskItem()
    {
        // Every row built before, the parked challenge row included, is in m_itemList and is
        // destroyed here.
        for (int i = 0; i < this.m_itemList.Count; i++)
        {
            UnityEngine.Object.DestroyImmediate(this.m_itemList[i]);
        }
        this.m_itemList.Clear();
        // Four regular rows, plus one slot when challenges exist; that slot holds the first
        // challenge and may also park the second above the grid.
        int rowCount = 4;
        if (GlobalRef.s_ri.m_challengeTaskInfoList.Count > 0)
        {
            rowCount++;
        }
        for (int j = 0; j < rowCount; j++)
        {
            // With two challenges: at j=0 challenge[0] goes into the grid and challenge[1] is
            // parked; j=1..4 then show m_taskInfoList[0..3]. m_taskInfoList must hold at least
            // four entries.
            if (GlobalRef.s_ri.m_challengeTaskInfoList.Count > 0)
            {
                if (j == 0)
                {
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
        ushort maxDoneNum = 0;
        TaskConf conf;
        // Ids above 7000 produce no row at all.
        if (taskId > 7000u)
        {
            return;
        }
        conf = TaskConfigManage.Instance().taskDic[taskId];
        GameObject item = UnityEngine.Object.Instantiate(this.m_itemTaskPref, Vector3.zero, Quaternion.identity) as GameObject;
        GameObject btnGetTask = item.transform.FindChild("btn_getTask").gameObject;
        // The button sends its message to this object, and ClickItem reads the task id back from
        // the button's name.
        btnGetTask.GetComponent<UIButtonMessage>().target = base.gameObject;
        btnGetTask.name = taskId.ToString();
        // All three state widgets start hidden; exactly one is shown below.
        btnGetTask.SetActive(false);
        GameObject objHaveBeenGet = item.transform.FindChild("obj_haveBeenGet").gameObject;
        objHaveBeenGet.SetActive(false);
        GameObject sldMarch = item.transform.FindChild("sld_march").gameObject;
        sldMarch.SetActive(false);
        item.name = taskId.ToString();
        maxDoneNum = conf.maxDoneNum;
        // taskType 4 marks the row with the daily sprite; every other type gets the challenge
        // sprite.
        if (conf.taskType == 4)
        {
            item.transform.FindChild("spr_chanllege").gameObject.SetActive(false);
            item.transform.FindChild("spr_daliy").gameObject.SetActive(true);
        }
        else
        {
            item.transform.FindChild("spr_chanllege").gameObject.SetActive(true);
            item.transform.FindChild("spr_daliy").gameObject.SetActive(false);
        }
        string text = conf.itemNum[0] + string.Empty;
        item.transform.FindChild("lbl_rewardMoney").GetComponent<UILabel>().text = text;
        UILocalize lblName = item.transform.FindChild("lbl_name").GetComponent<UILocalize>();
        if (lblName != null)
        {
            string key = taskId.ToString();
            // The id passes by ref and is turned into the localization key for the name.
            TaskConfigManage.Instance().GetTaskName(ref key);
            lblName.key = key;
            lblName.Localize();
        }
        UILocalize lblDescribe = item.transform.FindChild("lbl_describe").GetComponent<UILocalize>();
        if (lblDescribe != null)
        {
            string key = taskId.ToString();
            TaskConfigManage.Instance().GetTaskDescribe(ref key);
            lblDescribe.key = key;
            lblDescribe.Localize();
        }
        // Once done: isGetReward 1 shows the claim button, and any other value shows the
        // already-claimed mark.
        if (taskInfo.doneNum >= maxDoneNum)
        {
            if (taskInfo.isGetReward == 1)
            {
                btnGetTask.SetActive(true);
            }
            else
            {
                objHaveBeenGet.SetActive(true);
            }
        }
        else
        {
            sldMarch.SetActive(true);
            // Example: doneNum 3 of 5 shows "3/5" and sets the slider to 0.6.
            sldMarch.transform.FindChild("lbl_doneNum").GetComponent<UILabel>().text = taskInfo.doneNum + "/" + maxDoneNum;
            item.transform.FindChild("sld_march").GetComponent<UISlider>().sliderValue = taskInfo.doneNum / (float)maxDoneNum;
        }
        text = conf.iconId[0] + string.Empty;
        item.transform.FindChild("spr_head").GetComponent<UISprite>().spriteName = text;
        // A type 1 row sits in the panel at y 677, outside the grid, so the grid does not place
        // it.
        if (type == 1)
        {
            item.transform.parent = this.m_itemPanel.transform;
            item.transform.localPosition = new Vector3(0f, 677f, 0f);
        }
        else
        {
            item.transform.parent = this.m_itemFatherGrid.transform;
            item.transform.localPosition = Vector3.zero;
        }
        item.transform.localScale = new Vector3(1f, 1f, 1f);
        UIPanel panel = item.GetComponent<UIPanel>();
        if (panel != null)
        {
            UnityEngine.Object.Destroy(panel);
        }
        // Type 1 rows become the parked row, and non-daily grid rows the resting row; when several
        // match, the last one wins.
        if (type == 1)
        {
            this.m_taskUpObj = item;
        }
        else if (conf.taskType != 4)
        {
            this.m_taskCurrentObj = item;
        }
        this.m_itemList.Add(item);
        // Asks the grid to lay its children out again on its next update.
        this.m_uiGrid.repositionNow = true;
    }

    private void OnUpPage()
    {
        // The page never goes below 1; after the rebuild the scroll panel springs back to a fixed
        // position.
        if (this.m_currPage > 1)
        {
            this.m_currPage -= 1;
        }
        this.RefreshTaskItem();
        SpringPanel springPanel = this.m_itemPanel.GetComponent<SpringPanel>();
        if (springPanel != null)
        {
            springPanel.target = new Vector3(0f, 7.5f, -3f);
            springPanel.enabled = true;
        }
    }

    private void OnDownPage()
    {
        this.m_currPage += 1;
        this.RefreshTaskItem();
        SpringPanel springPanel = this.m_itemPanel.GetComponent<SpringPanel>();
        if (springPanel != null)
        {
            springPanel.target = new Vector3(0f, 7.5f, -3f);
            springPanel.enabled = true;
        }
    }

    private void ClickItem(GameObject obj_)
    {
        // Clicks within one second of the last accepted click are ignored.
        if (Time.time - this.m_getTaskClickLastTime <= 1f)
        {
            return;
        }
        this.m_getTaskClickLastTime = Time.time;
        // Cleared first so that a claim of any other finishType uses the full rebuild in Update.
        this.m_challangeTaskHaveBeenClick = false;
        // At guide step TWO.FOUR, clicking claim moves the guide to small step FIVE and saves it.
        if (GlobalRef.s_ri.m_myBase.bOpenNewbieGuide && GlobalRef.s_ri.m_myBase.newbieGuideBigStep == ENewbieGuideStep.TWO && GlobalRef.s_ri.m_myBase.newbieGuideSmallStep == ENewbieGuideStep.FOUR)
        {
            GlobalRef.s_ri.m_myBase.newbieGuideBigStep = ENewbieGuideStep.TWO;
            GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.FIVE;
            GlobalRef.s_ri.UpdateNewbieGuideStep();
            GameObject.Find("MainLogic").GetComponent<NewbieGuide>().StartNewbieGuide();
        }
        // The button's name was set to the task id when its row was built.
        uint taskId = uint.Parse(obj_.name);
        if (TaskConfigManage.Instance().taskDic[taskId].finishType == 1)
        {
            this.m_challangeTaskHaveBeenClick = true;
        }
        // Kept for Update, which shows this config's reward once the claim comes back.
        this.m_currenTaskConf = TaskConfigManage.Instance().taskDic[taskId];
        ByteBuffer byteBuffer = new ByteBuffer();
        byteBuffer.FormatCmd_ReqCommitTask(uint.Parse(obj_.name));
        GlobalRef.s_ml.Send(byteBuffer.ToBytes(), true);
        Debug.Log("ClickItem");
    }

    private void ReceiveTaskTips(ushort itemId_, byte itemType_, ushort itemNum_)
    {
        string key = itemId_.ToString();
        string unitKey = "task_num_1";
        // Types 1 and 2 turn the id into a skill or hero name key; 4, 5 and 6 use fixed keys, 6
        // with its own unit key; any other type keeps the raw id as the key.
        switch (itemType_)
        {
            case 1:
                SkillConfigManager.Instance().GetSkillName(ref key);
                break;
            case 2:
                HeroConfigManager.Instance().GetHeroName(ref key);
                break;
            case 4:
                key = "task_yinBi_1";
                break;
            case 5:
                key = "task_diamond_1";
                break;
            case 6:
                key = "task_Stamina_1";
                unitKey = "task_point_1";
                break;
        }
        UILocalize receiveLocalize = this.m_lblReceiveTips.gameObject.GetComponent<UILocalize>();
        if (receiveLocalize != null)
        {
            receiveLocalize.key = key;
            receiveLocalize.Localize();
        }
        this.m_lblNumTips.text = itemNum_.ToString();
        UILocalize numLocalize = this.m_numTxt.gameObject.GetComponent<UILocalize>();
        if (numLocalize != null)
        {
            numLocalize.key = unitKey;
            numLocalize.Localize();
        }
    }

    private void ChargeMoneyClick()
    {
        GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
        // Shop settings are set before the scene load so the Shop scene can read them.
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
        // Index 1–9 gives "A", 10–18 "B", 19–26 "C", and anything else, 0 included, "D"; for
        // example index 12 with task 1001 gives "B12_1001".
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
        // At guide step TWO.FIVE, closing the tips moves the guide to small step SIX.
        if (GlobalRef.s_ri.m_myBase.bOpenNewbieGuide && GlobalRef.s_ri.m_myBase.newbieGuideBigStep == ENewbieGuideStep.TWO && GlobalRef.s_ri.m_myBase.newbieGuideSmallStep == ENewbieGuideStep.FIVE)
        {
            GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.SIX;
            GameObject.Find("MainLogic").GetComponent<NewbieGuide>().StartNewbieGuide();
        }
    }

    private void BtnMain()
    {
        // Stops the reward animation before the scene is left.
        this.m_taskRewardAmi.GetComponent<Animation>().Stop();
        GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
        GlobalRef.LoadSceneLevel("Main");
    }

    private void BtnReturn()
    {
        // At guide step TWO.SIX, returning moves the guide on to big step THREE, small step ONE.
        if (GlobalRef.s_ri.m_myBase.bOpenNewbieGuide && GlobalRef.s_ri.m_myBase.newbieGuideBigStep == ENewbieGuideStep.TWO && GlobalRef.s_ri.m_myBase.newbieGuideSmallStep == ENewbieGuideStep.SIX)
        {
            GlobalRef.s_ri.m_myBase.newbieGuideBigStep = ENewbieGuideStep.THREE;
            GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.ONE;
        }
        GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
        GlobalRef.LoadSceneLevel("Main");
    }

    private void OnDestroy()
    {
        // Each entry that is also in the global list is replaced there by a copy with isNew 0,
        // added at the end of the list; only taskId, doneNum and receiveTime are copied.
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
        // Frees this screen's atlas and unused assets, then forces a collection.
        GlobalRef.s_gr.ReleaseAtlas();
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }
}
