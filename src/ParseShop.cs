/*
 * Dispatches shop-related server replies on the command byte at cmd_[0] and reads each payload
 * from offset MsgStruct.MSGHEAD_LEN with BitConverter in host byte order. Results go into the
 * shared player record GlobalRef.s_ri, into the static s_BuyPowerRet, or to the Shop component on
 * the ActionLogic scene object. Most cases end by hiding the LOADING_WAIT indicator and stopping
 * the WaitMsgTimeout coroutine, which closes the wait a request opened. ExpendFriendLimit,
 * ExpendCardLimit, LongKouDuiAck and unknown commands leave both alone. Unknown commands are only
 * logged, and Parse returns true in every case.
 */
using UnityEngine;
public class ParseShop
{
   /// <summary>
   /// Outcome of the last BuyPowerRet reply: 0 before any reply, 1 after a success status, and 2
   /// after any non-zero status. Parse never sets it back to 0.
   /// </summary>
   public static byte s_BuyPowerRet = 0;
   /// <summary>
   /// Expects cmd_[0] to be the command byte and the payload to start at MSGHEAD_LEN. No length is
   /// checked, so if a payload is shorter than what a case reads, the array index or BitConverter
   /// throws. The rest of that case, including the wait cleanup, then does not run.
   /// </summary>
   public static bool Parse(byte[]cmd_)
    {
        byte cmd = cmd_[0];

        switch (cmd)
        {
            case ShopPROTOCOL.ExpendFriendLimit:
                {
                    // The first payload byte is a status code, with 0 for success. i is advanced
                    // past it, so any following field starts at MSGHEAD_LEN + 1.
                    int i = MsgStruct.MSGHEAD_LEN;
                    byte erro = cmd_[i++];
                    if(erro == 0)
                    {
                        Debug.Log("Expend friend limit ok!");
                    }
                    else
                    {
                        Debug.Log("Expend friend limit error, code:" + erro);
                        MainLogic.NetErrCode(cmd, erro);
                    }
                    break;
                }
            case ShopPROTOCOL.ExpendCardLimit:
                {
                    int i = MsgStruct.MSGHEAD_LEN;
                    byte erro = cmd_[i++];
                    if (erro == 0)
                    {
                        // On success the new card cap is a ushort right after the status byte, at
                        // MSGHEAD_LEN + 1. On failure m_cardMaxNum keeps its old value.
                        GlobalRef.s_ri.m_cardMaxNum = System.BitConverter.ToUInt16(cmd_, i);
                        Debug.Log("Expend card limit ok!");
                    }
                    else
                    {
                        Debug.Log("Expend card limit error, code:" + erro);
                        MainLogic.NetErrCode(cmd, erro);
                    }
                    break;
                }
            case ShopPROTOCOL.DrawHeroSelect:
                {
                    // Payload: status byte, lottery type byte, ushort count, then count ushort
                    // ids. With count 3 the ids take six bytes, so i ends at MSGHEAD_LEN + 10. The
                    // type and the list are written only on status 0.
                    int i = MsgStruct.MSGHEAD_LEN;
                    byte ret = cmd_[i++];
                    if (ret == 0)
                    {//0成功抽奖
                        GlobalRef.s_ri.m_lotteryType = cmd_[i++];
                        // The list is cleared before filling, so it holds only this draw's ids. A
                        // failed draw leaves the previous list in place.
                        GlobalRef.s_ri.m_lotteryList.Clear();
                        ushort luckyHeroId = 0;
                        ushort num = System.BitConverter.ToUInt16(cmd_, i);
                        i = i + 2;
                        for (ushort r = 0; r < num; r++)
                        {
                            luckyHeroId = System.BitConverter.ToUInt16(cmd_, i);
                            i = i + 2;
                            GlobalRef.s_ri.m_lotteryList.Add(luckyHeroId);
                        }
                        // m_bChooseSkill false marks the shared m_lotteryList as holding hero ids.
                        // DrawSkillSelect fills the same list and sets the flag true.
                        GlobalRef.s_ri.m_bChooseSkill = false;
                    }
                    else
                    {
                        Debug.Log("Lottery Result.....Error" + ret);
                    }
                    // Runs after both the success and the failure branch, so the wait ends
                    // whatever the status.
                    GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
                    GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
                    break;
                }
            case ShopPROTOCOL.DealHeroGeneral:
                {
                    int i = MsgStruct.MSGHEAD_LEN;
                    // The status is only logged. The wait cleanup and ShowAlertOk below run for
                    // any value of ret.
                    byte ret = cmd_[i];

                    Debug.Log("Deal ret: " + ret);

                    GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
                    GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
                   //为了弹一个购买成功的窗口
                    GameObject objActionLogic = GameObject.Find("ActionLogic").gameObject;
                    if (objActionLogic)
                    {
                        Shop script = objActionLogic.GetComponent<Shop>();
                        if (script)
                        {
                            script.ShowAlertOk();
                        }
                    }
                    break;
                }
            case ShopPROTOCOL.DrawSkillSelect:
                {
                    // Same layout and handling as DrawHeroSelect: status, lottery type, ushort
                    // count and count ushort ids, which replace the shared m_lotteryList.
                    int i = MsgStruct.MSGHEAD_LEN;
                    byte ret = cmd_[i++];
                    if (ret == 0)
                    {//0成功抽奖
                        GlobalRef.s_ri.m_lotteryType = cmd_[i++];
                       GlobalRef.s_ri.m_lotteryList.Clear();

                        ushort luckySkillId = 0;
                        ushort num = System.BitConverter.ToUInt16(cmd_, i);
                        i = i + 2;
                        for (ushort r = 0; r < num; r++)
                        {
                            luckySkillId = System.BitConverter.ToUInt16(cmd_, i);
                            i = i + 2;
                          GlobalRef.s_ri.m_lotteryList.Add(luckySkillId);
                        }
                      // true marks the list as skill ids, the opposite of DrawHeroSelect.
                      GlobalRef.s_ri.m_bChooseSkill = true;
                    }
                    else
                    {
                        Debug.Log("Lottery Result.....Error" + ret);
                    }
                    GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
                    GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
                    break;
                }
            case ShopPROTOCOL.DealBuyGold:
                { 

                        int i = MsgStruct.MSGHEAD_LEN;
                        byte ret = cmd_[i];

                        GameObject objActionLogic = GameObject.Find("ActionLogic");
                        // script starts as a new Shop and is replaced by the component on
                        // ActionLogic when that object is found. The if (script) checks below
                        // decide whether ShowBuyGoldOk is called.
                        Shop script = new Shop();

                        if (objActionLogic)
                        {
                            script = objActionLogic.GetComponent<Shop>();
                        }
                        // ShowBuyGoldOk gets true only for status 0 and false for every other
                        // code.
                        if (ret == 0)
                        {
                            if (script)
                            {
                                script.ShowBuyGoldOk(true);
                            }
                            Debug.Log("Buy Gold Succeed ");

                        }
                        else
                        {
                            if (script)
                            {
                                script.ShowBuyGoldOk(false);
                            }
                            Debug.Log("Buy Gold Fail ");
                        }

                        GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
                        GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
                   
                    break;
                }

            case ShopPROTOCOL.BuyPowerRet:
                 {

                        int i = MsgStruct.MSGHEAD_LEN;
                        // The reply holds only a status byte. Its result is kept in s_BuyPowerRet
                        // instead of being passed to the Shop component.
                        byte ret = cmd_[i];

                        if (ret == 0)
                        {
                            s_BuyPowerRet = 1;
                            Debug.Log("Buy Power Succeed ");

                        }
                        else
                        {
                            s_BuyPowerRet = 2;
                            Debug.Log("Buy Power Fail ");
                        }

                        GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
                        GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
                    break;
                }
            case ShopPROTOCOL.LongKouDuiAck:
                {

                    // Payload: status byte, ushort count, then count ushort hero ids. Ids are
                    // appended to m_luckyHeroId without clearing it, so they add to whatever an
                    // earlier reply left. On failure m_luckySuccess is left unchanged. This case
                    // leaves the wait indicator and the timeout coroutine alone.
                    int i = MsgStruct.MSGHEAD_LEN;
                    byte erroCode = cmd_[i++];
                    if (erroCode == 0)
                    {
                        GlobalRef.s_ri.m_luckySuccess = true;
                        ushort num = System.BitConverter.ToUInt16(cmd_, i);
                        i += 2;
                        for (int j = 0; j < num; j++)
                        {
                            ushort tempId = System.BitConverter.ToUInt16(cmd_, i);
                            i += 2;
                            GlobalRef.s_ri.m_luckyHeroId.Add(tempId);
                        }
                        Debug.Log("chou jian cheng gong");
                    }
                    else
                    {
                        Debug.Log(" chou jian Fail");
                    }

                    break;
                }

            case ShopPROTOCOL.OpenVip:
                {

                    // The VIP type byte follows the status and is read even on failure. A failure
                    // resets m_typeVIP to 0 instead of keeping the old type.
                    int i = MsgStruct.MSGHEAD_LEN;
                    byte erroCode = cmd_[i];
                    i++;
                    byte type = cmd_[i];
                    i++;
                    if (erroCode == 0)
                    {
                        GlobalRef.s_ri.m_myBase.m_typeVIP = type;
                    }
                    else
                    {
                        GlobalRef.s_ri.m_myBase.m_typeVIP = 0;
                    }

                    GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
                    GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
                    break;
                }

            // Payload: held-stamina byte, bought-stamina byte, daily-gold flag byte, uint
            // remaining VIP time.
            case ShopPROTOCOL.GetVipInfo:
                {
                    int i = MsgStruct.MSGHEAD_LEN;
                    byte staminaHeld = cmd_[i];
                    i++;
                    byte staminaBought = cmd_[i];
                    i++;
                    byte isDaily = cmd_[i];
                    i++;
                    uint VIPTime = System.BitConverter.ToUInt32(cmd_, i);
                    i += 4;
                    // Any remaining time of 59 or less counts as no VIP. For example, 45 becomes 0
                    // and takes the expired branch, while 60 is kept.
                    if (VIPTime <= 59)
                    {//这里是预防，因个机器没有，而服务器总是出问题的情况11-3
                        VIPTime = 0;
                    }
                    // The expired branch zeroes the counters and m_typeVIP and ignores the three
                    // bytes just read. The active branch stores those bytes but leaves m_typeVIP
                    // unchanged.
                    if (VIPTime == 0)
                    {
                        GlobalRef.s_ri.m_outTimeVIP = true;
                        GlobalRef.s_ri.m_becomeVIP = false;
                        GlobalRef.s_ri.m_VIPRemainingTime = 0;
                        GlobalRef.s_ri.m_holdStaminaCount = 0;
                        GlobalRef.s_ri.m_buyStaminaCount = 0;
                        GlobalRef.s_ri.m_isGetDailyGold = 0;
                        GlobalRef.s_ri.m_myBase.m_typeVIP = 0;
                    }
                    else
                    {
                        GlobalRef.s_ri.m_outTimeVIP = false;
                        GlobalRef.s_ri.m_becomeVIP = true;
                        GlobalRef.s_ri.m_VIPRemainingTime = VIPTime;
                        GlobalRef.s_ri.m_buyStaminaCount = staminaBought;
                        GlobalRef.s_ri.m_holdStaminaCount = staminaHeld;
                        GlobalRef.s_ri.m_isGetDailyGold = isDaily;
                    }
                    GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
                    GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
                    break;
                }
            case ShopPROTOCOL.GetVipMoney:
                {
                    int i = MsgStruct.MSGHEAD_LEN;
                    byte erroCode = cmd_[i];
                    i++;
                    if (erroCode == 0)
                    {
                        // On success m_isGetDailyGold is set to 1, the same field GetVipInfo fills
                        // from its daily-gold byte, and m_GetVipMoney is raised. A failure changes
                        // neither.
                        GlobalRef.s_ri.m_isGetDailyGold = 1;
                        GlobalRef.s_ri.m_GetVipMoney = true;
                    }
                    else
                    {
                        Debug.Log("vip  Get money failed");
                    }

                    GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
                    GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");

                    break;
                }
            default:
                Debug.Log("Get unknown shop param: " + cmd);
                break;
        }

        return true;
    }
}
