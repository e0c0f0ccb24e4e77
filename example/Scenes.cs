// The host's scene table: what Unity's scene files would hold, as root objects and their scripts.
// A screen with no script in src is an empty scene.
using UnityEngine;

public static class Scenes
{
    public const string First = "Start";

    public static void Register()
    {
        Host.RegisterScene(First, () =>
        {
            // The notices start hidden: the force update's and the failure's.
            Transform notify = new GameObject("MainPanel").transform.Find("obj_notify");
            notify.Find("obj_needUpdater").gameObject.SetActive(false);
            notify.Find("obj_notifyErr").gameObject.SetActive(false);
            new GameObject("ResourceUpdater").AddComponent<ResourceUpdater>();
        });
        Host.RegisterScene("Login", () =>
        {
            new GameObject("ActionLogic").AddComponent<Login>();
            GameObject mainLogic = new GameObject("MainLogic");
            mainLogic.AddComponent<MainLogic>();
            mainLogic.AddComponent<NewbieGuide>().m_guidePanel.SetActive(false);
            // The wait overlay's spinner turns while the overlay shows.
            mainLogic.AddComponent<GlobalRef>().m_loadingWait.AddComponent<Rotation>();
            new GameObject("MainPanel");
        });
        Host.RegisterScene("Main", () =>
        {
            new GameObject("MainPanel");
            Main main = new GameObject("Main").AddComponent<Main>();
            // The popups are hidden in the scene; the daily login panel holds the seven days' slots.
            foreach (string popup in new[] { "m_boxBuyPower", "m_VIPBoxBuyPower", "m_donotBuyPower", "m_buyPowerMore", "m_sysInfo", "m_sysInfo1", "m_rewardAmi", "m_VIPObj", "m_goShopObj", "m_getMoneyTip" })
            {
                main.transform.Find(popup).gameObject.SetActive(false);
            }
            for (int day = 1; day <= 7; day++) main.m_severRewardObj.Add(main.m_dailyLoginRewardObj.transform.Find("obj_day" + day).gameObject);
        });
        Host.RegisterScene("Instance", () =>
        {
            new GameObject("MainPanel");
            Instance instance = new GameObject("Instance").AddComponent<Instance>();
            foreach (string popup in new[] { "m_bossTips", "m_boxBuyPower", "m_VIPBoxPower", "m_objErrorMsg", "m_donotBuyPower", "m_goShopObj", "m_overlordMsg", "m_challengeMsg", "m_overlordObj" })
            {
                instance.transform.Find(popup).gameObject.SetActive(false);
            }
            // The tab buttons carry their lock sprites (locked until Start opens them); the general tab is the current one.
            instance.m_difficultTag = instance.m_difficultButton;
            instance.m_purgatoryTag = instance.m_purgatoryButton;
            instance.currentButton = instance.m_generalButton;
            instance.m_difficultButton.transform.Find("spr_lock");
            instance.m_purgatoryButton.transform.Find("spr_lock");
            // The stamina a challenge costs, until a stage is chosen.
            instance.m_deductionPowerEffect.transform.Find("lbl_power").GetComponent<UILabel>().text = "5";
            // The six fight props, each with its name, free label, price, VIP mark and a button.
            for (int prop = 10001; prop <= 10006; prop++)
            {
                Transform item = instance.m_selectToolSurface.transform.Find("obj_item_" + prop);
                item.Find("spr_selected").gameObject.SetActive(false);
                item.Find("spr_choosedBG").gameObject.SetActive(false);
                item.Find("btn_item");
                instance.m_toolName.Add(item.Find("lbl_name").GetComponent<UILabel>());
                instance.m_coinValue1.Add(item.Find("lbl_goldValue1").GetComponent<UILabel>());
                instance.m_coinValue2.Add(item.Find("obj_money").gameObject);
                instance.m_VIPMark.Add(item.Find("spr_markVIP").gameObject);
            }
        });
        Host.RegisterScene("Fight", () =>
        {
            new GameObject("MainPanel");
            GameObject fight = new GameObject("Fight");
            fight.AddComponent<FightScore>();
            fight.AddComponent<ChessPlate>();
        });
        Host.RegisterScene("Surpass", () => new GameObject("Surpass").AddComponent<Surpass>());
        Host.RegisterScene("Hero", () =>
        {
            GameObject hero = new GameObject("Hero");
            hero.AddComponent<HeroScene>().m_heroListSurface.transform.Find("obj_goShop").gameObject.SetActive(false);
            // The tile prefab: the current hero's ring is off until a tile is the current hero's.
            hero.AddComponent<HeroListSurface>().m_heroItemPref.transform.Find("spr_ring").gameObject.SetActive(false);
            hero.AddComponent<HeroDetailSurface>();
        });
        Host.RegisterScene("Task", () =>
        {
            Task task = new GameObject("Task").AddComponent<Task>();
            task.m_taskRewardAmi.SetActive(false);
            // The challenge row's slots one above the other: the next challenge waits above the
            // current one, a claimed one leaves below.
            task.m_upPositionObj.transform.localPosition = new Vector3(0f, 160f, 0f);
            task.m_underPositionObj.transform.localPosition = new Vector3(0f, -160f, 0f);
        });
        Host.RegisterScene("Shop", () =>
        {
            Shop shop = new GameObject("ActionLogic").AddComponent<Shop>();
            shop.m_confirmBuyWindow.SetActive(false);
            shop.m_buyGoldOk.SetActive(false);
        });
        Host.RegisterScene("InviteFriend", () =>
        {
            // One panel a surface, named after the fields that hold it; the friend list shows first.
            GameObject friend = new GameObject("InviteFriend");
            friend.transform.Find("m_myFriendSurface");
            foreach (string hidden in new[] { "m_inviteSurface", "m_searchSurface", "m_searchResultSurface" })
            {
                friend.transform.Find(hidden).gameObject.SetActive(false);
            }
            friend.AddComponent<InviteFriend>().m_currentSurface = friend.transform.Find("m_inviteSurface").gameObject;
            friend.AddComponent<FriendMainSurface>();
            MyFriendSurface myFriend = friend.AddComponent<MyFriendSurface>();
            myFriend.m_currentSurface = friend.transform.Find("m_myFriendSurface").gameObject;
            myFriend.m_currentSurface.transform.Find("btn_sure").gameObject.SetActive(false);
            myFriend.m_myFriendItemPref.transform.Find("Delete").gameObject.SetActive(false);
            friend.AddComponent<SearchFriendSurface>().m_currentSurface = friend.transform.Find("m_searchSurface").gameObject;
            friend.AddComponent<SearchResultSurface>().m_currentSurface = friend.transform.Find("m_searchResultSurface").gameObject;
            Object.DestroyImmediate(friend.transform.Find("m_currentSurface").gameObject);
        });
        // The iTween sample scripts, a scene of their own that the host's command line can start.
        Host.RegisterScene("Samples", () =>
        {
            new GameObject("Cube").AddComponent<MoveSample>();
            new GameObject("Sphere").AddComponent<RotateSample>();
            new GameObject("Info").AddComponent<SampleInfo>();
        });
        foreach (string empty in new[] { "Achieve", "Activity", "Message", "Lottery" })
        {
            Host.RegisterScene(empty, () => { });
        }
    }
}
