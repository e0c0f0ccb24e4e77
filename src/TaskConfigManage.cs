/*
 * Loads task definitions and login-reward entries from one XML document into a lazily created
 * single instance. Load expects the root to hold a TaskList element with Task children and a
 * LoginRewardList element with LoginReward children. It rebuilds taskDic keyed by task id and
 * dailyRewardList in file order, turning colon-separated attributes into arrays. GetTaskName and
 * GetTaskDescribe rewrite a string into a prefixed key.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

public class TaskConfigManage
{
    public Dictionary<UInt32, TaskConf> taskDic = new Dictionary<uint, TaskConf>();
    public List<DailyRewardConf> dailyRewardList = new List<DailyRewardConf>();

    private TaskConfigManage()
	{
	}

    static TaskConfigManage s_instance = null;

    public static TaskConfigManage Instance()
	{
        if (s_instance == null) s_instance = new TaskConfigManage();
		return s_instance;
	}

	public bool Load(string xmlFile_, bool loadfile)
	{
		XDocument xdoc = null;
		// On WP8, a blocking WWW fetch whose non-empty body replaces the argument and is parsed as
		// text. Otherwise, loadfile true treats xmlFile_ as a path and false treats it as XML
		// text.
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WP8Player)
		{
			UnityEngine.WWW w = new UnityEngine.WWW(xmlFile_);
			while (!w.isDone) { }
			if(w.text.Length>0)
			{
				xmlFile_ = w.text;
				loadfile = false;
				UnityEngine.Debug.Log("Task Config xml length:"+xmlFile_.Length);
			}
			w.Dispose();
		}
		if(!loadfile)
		{
			xdoc = XDocument.Parse(xmlFile_);	
		}
		else
		{
			xdoc = XDocument.Load(xmlFile_);
		}
		
		if (xdoc == null)
		{
			return false;
		}

        // If the root lacks TaskList, Element returns null and the loop below throws just after
        // taskDic is cleared; the same holds for LoginRewardList further down.
        XElement taskRoot = xdoc.Root.Element("TaskList");
        taskDic.Clear();
        foreach (XElement element in taskRoot.Elements())
		{
            TaskConf st = new TaskConf();
			// Children other than Task are skipped, and every attribute read must exist or .Value
			// throws.
			if (element.Name == "Task")
			{
				st.id = Convert.ToUInt32(element.Attribute("id").Value);

                // "3:4" gives iconId {3, 4}, and a single number gives a one-element array.
                string str = element.Attribute("iconId").Value;
                string[] data = str.Split(':');
                if (data.Length > 0)
                {
                    st.iconId = new UInt16[data.Length];
                    for (byte i = 0; i < data.Length; ++i )
                    {
                        st.iconId[i] = UInt16.Parse(data[i]);
                    }
                }
                else
                {
                    st.iconId = new UInt16[1];
                    st.iconId[0] = Convert.ToUInt16(str);
                }

				st.name = element.Attribute("name").Value;
				st.taskType = Convert.ToByte(element.Attribute("taskType").Value);
				st.startType = Convert.ToByte(element.Attribute("startType").Value);
				st.finishType = Convert.ToByte(element.Attribute("finishType").Value);
				st.finishCondition = Convert.ToUInt16(element.Attribute("finishCondition").Value);

                // rewardType and rewardValue are split separately, and their lengths are not
                // checked against each other.
                string[] rewardType = element.Attribute("rewardType").Value.Split(':');
                st.rewardType = new Byte[rewardType.Length];
                for (byte i = 0; i < rewardType.Length; ++i )
                {
                    st.rewardType[i] = Byte.Parse(rewardType[i]);
                }

                string[] rewardValue = element.Attribute("rewardValue").Value.Split(':');
                st.rewardValue = new UInt16[rewardValue.Length];
                for (byte i = 0; i < rewardValue.Length;++i )
                {
                    st.rewardValue[i] = UInt16.Parse(rewardValue[i]);
                }

				// maxDoneNum is read from the attribute named aim.
				st.maxDoneNum = Convert.ToUInt16(element.Attribute("aim").Value);
                
                string[] itemNum = element.Attribute("itemNum").Value.Split(':');
                st.itemNum = new UInt16[itemNum.Length];
                for (byte i = 0; i < itemNum.Length; ++i )
                {
                    st.itemNum[i] = UInt16.Parse(itemNum[i]);
                }

                // Add throws on a duplicate task id in the file; taskDic is cleared first, so a
                // reload starts afresh.
                taskDic.Add(st.id, st);
			}
		}

        // Rewards are cleared before reload, as taskDic is; list order follows the XML order.
        dailyRewardList.Clear();
        XElement dailyRoot = xdoc.Root.Element("LoginRewardList");
        foreach (XElement element in dailyRoot.Elements())
        {
            DailyRewardConf drc = new DailyRewardConf();
            // Children other than LoginReward are skipped; these attribute names, apart from id,
            // start in upper case, unlike the Task attributes.
            if (element.Name == "LoginReward")
            {
                drc.id = Convert.ToUInt16(element.Attribute("id").Value);
                drc.rewardType = Convert.ToByte(element.Attribute("RewardType").Value);
                drc.rewardNum = Convert.ToUInt16(element.Attribute("RewardNum").Value);

                dailyRewardList.Add(drc);
            }
        }
		return true;
	}

    public void GetTaskName(ref string name_)
    {
        // Rewrites the caller's string in place: "5" becomes "task_name_5"; GetTaskDescribe does
        // the same with its own prefix.
        name_ = "task_name_" + name_;
    }

    public void GetTaskDescribe(ref string desc_)
    {
        desc_ = "task_desc_" + desc_;
    }
}
