/*
 * Decodes logon-channel replies from the server into shared client state. Parse reads the subtype
 * from the first byte of the buffer. Most cases then read a body that starts at
 * MsgStruct.MSGHEAD_LEN, using BitConverter and a running index that moves on by each field's
 * width. Strings are a 16-bit byte count followed by that many UTF-8 bytes. Decoded values land in
 * GlobalRef.s_ml, GlobalRef.s_ri and MainLogic statics, and the static flags at the end of the
 * class are raised for other code to poll. Replies that answer a pending request hide the wait
 * indicator and stop the WaitMsgTimeout coroutine.
 */
using System;
using System.Text;
using UnityEngine;

public class ParseLogon
{
    /// <summary>
    /// Returns true for every subtype, known or not; an unknown one is only logged. Nothing checks
    /// lengths, so a buffer shorter than the fields a case reads makes BitConverter or the array
    /// indexer throw out of Parse, leaving any fields already assigned in place.
    /// </summary>
    public static bool Parse(byte[] cmd_)
    {
        byte type = cmd_[0];
        switch (type)
        {
            case (byte)ELogonSubType.LOGON_LOGIN:
                {
                    // Called before anything is read, and before the loop below appends to
                    // m_areaList.
                    GlobalRef.s_ml.Reset();
                    int index = MsgStruct.MSGHEAD_LEN;
                    // Login body: account id (4 bytes), last area (1 byte), token (length-prefixed
                    // string), area count (2 bytes), then that many area records.
                    MainLogic.s_accountId = BitConverter.ToUInt32(cmd_, index);
                    index += 4;
                    GlobalRef.s_ml.m_lastArea = cmd_[index++];
                    ushort tLen = BitConverter.ToUInt16(cmd_, index);
                    index += 2;
                    // A zero length gives an empty token and advances index by 0, so the next
                    // field is read right after the length.
                    MainLogic.s_token = tLen > 0 ? Encoding.UTF8.GetString(cmd_, index, tLen) : string.Empty;
                    index += tLen;
                    ushort num = BitConverter.ToUInt16(cmd_, index);
                    index += 2;
                    Debug.Log("last area:" + GlobalRef.s_ml.m_lastArea + ", area num:" + num);
                    // The count is a ushort, so at most 65535 records are read; a count of 0
                    // leaves the list as Reset left it and still marks the login as done.
                    for (ushort i = 0; i < num; ++i)
                    {
                        // Each area record is 18 fixed bytes plus the ip and name lengths (id 1,
                        // ip length 2, port 4, name length 2, maxNum 4, currNum 4, state 1); with
                        // a 9-byte ip and a 6-byte name the record is 33 bytes.
                        AreaInfo sub = new AreaInfo();
                        sub.id = cmd_[index++];
                        ushort ipLen = BitConverter.ToUInt16(cmd_, index);
                        index += 2;
                        sub.ip = ipLen > 0 ? Encoding.UTF8.GetString(cmd_, index, ipLen) : string.Empty;
                        // An all-zero address from the server is replaced by a fixed host name
                        // before the port check below runs.
                        if (sub.ip == "0.0.0.0")
                        {
                            sub.ip = "lobby.example";
                        }
                        index += ipLen;
                        // Four bytes are read but the cast keeps only the low 16 bits, e.g. 70000
                        // becomes 70000 - 65536 = 4464.
                        sub.port = (ushort)BitConverter.ToUInt32(cmd_, index);
                        // Checked on the address after the replacement above; any address ending
                        // in "com" gets this fixed port whatever the record carried.
                        if (sub.ip.EndsWith("com"))
                        {
                            sub.port = 18008;
                        }
                        index += 4;
                        ushort nameLen = BitConverter.ToUInt16(cmd_, index);
                        index += 2;
                        sub.name = nameLen > 0 ? Encoding.UTF8.GetString(cmd_, index, nameLen) : string.Empty;
                        index += nameLen;
                        sub.maxNum = BitConverter.ToUInt32(cmd_, index);
                        index += 4;
                        sub.currNum = BitConverter.ToUInt32(cmd_, index);
                        index += 4;
                        sub.state = cmd_[index++];
                        GlobalRef.s_ml.m_areaList.Add(sub);
                    }
					// Set only after every area record has been parsed, just before the login UI
					// log request.
					MainLogic.s_loginLobbyOk = true;
                    GlobalRef.DoUILogReq(EUILog.UILOG_LOGIN);
                }
                break;
            case (byte)ELogonSubType.LOGON_ENTER_LOBBY:
                {
                    // The result code is read at fixed offset 4 rather than at MSGHEAD_LEN; zero
                    // means success.
                    byte ret = cmd_[4];
                    if (ret != 0)
                    {
                        //进入大厅服务器失败，重新登陆，显示服务器提示
                        Debug.Log("login lobby error, code:" + ret);
                        // Every nonzero code goes to NetErrCode together with the subtype.
                        MainLogic.NetErrCode(type, ret);
                        if (ret == (byte)ELogonErrcode.LOGON_ERR_NAMETRUE)
                        {
                            // This error code also clears the role-name flag, which the name-entry
                            // UI can read, and ends the create request's wait.
                            GlobalRef.s_ri.m_roleNameIsTrue = false;
                            GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
                            GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
                        }
                    }
                    else
                    {
                        // Success only raises the flag; the move to the main scene is left to
                        // whatever polls s_bEnterMain.
                        s_bEnterMain = true;
                    }
                }
                break;
            case (byte)ELogonSubType.LOGON_SELF_INFO:    //玩家自身信息
                {
                    // Self-info body, in order: player id 8, char id 8, name string, sex 1,
                    // stamina 2, gold 4, diamond 4, total score 8, total stars 8, hero sub id 8,
                    // hero id 2, six free-tool bytes, create time 4, offline time 4, renew time 2,
                    // a string, guide step 2, four single bytes, day count 2, endless max score 4.
                    int index = MsgStruct.MSGHEAD_LEN;
                    GlobalRef.s_ri.m_myBase.playerssid = BitConverter.ToUInt64(cmd_, index);
                    index += 8;
                    GlobalRef.s_ri.m_myBase.charid = BitConverter.ToUInt64(cmd_, index);
                    index += 8;
                    ushort nameLen = BitConverter.ToUInt16(cmd_, index);
                    index += 2;
                    GlobalRef.s_ri.m_myBase.charname = nameLen > 0 ? Encoding.UTF8.GetString(cmd_, index, nameLen) : string.Empty;
                    index += nameLen;
                    GlobalRef.s_ri.m_myBase.sex = cmd_[index++];
                    GlobalRef.s_ri.m_myBase.stamina = BitConverter.ToUInt16(cmd_, index);
                    index += 2;
                    GlobalRef.s_ri.m_myBase.gold = BitConverter.ToUInt32(cmd_, index);
                    index += 4;
                    GlobalRef.s_ri.m_myBase.diamond = BitConverter.ToUInt32(cmd_, index);
                    index += 4;
                    GlobalRef.s_ri.m_myBase.totleScore = BitConverter.ToUInt64(cmd_, index);
                    index += 8;
                    GlobalRef.s_ri.m_myBase.totleStar = BitConverter.ToUInt64(cmd_, index);
                    index += 8;
                    GlobalRef.s_ri.m_myBase.heroSubId = BitConverter.ToUInt64(cmd_, index);
                    index += 8;
                    GlobalRef.s_ri.m_myBase.heroId = BitConverter.ToUInt16(cmd_, index);
                    index += 2;
                    // Six one-byte entries go to slots 0 to 5, so toolFirstFree must already hold
                    // at least six elements.
                    GlobalRef.s_ri.m_myBase.toolFirstFree[0] = cmd_[index++];
                    GlobalRef.s_ri.m_myBase.toolFirstFree[1] = cmd_[index++];
                    GlobalRef.s_ri.m_myBase.toolFirstFree[2] = cmd_[index++];
                    GlobalRef.s_ri.m_myBase.toolFirstFree[3] = cmd_[index++];
                    GlobalRef.s_ri.m_myBase.toolFirstFree[4] = cmd_[index++];
                    GlobalRef.s_ri.m_myBase.toolFirstFree[5] = cmd_[index++];
                    GlobalRef.s_ri.m_myBase.createTime = BitConverter.ToUInt32(cmd_, index);
                    index += 4;
                    GlobalRef.s_ri.m_myBase.offLineTime = BitConverter.ToUInt32(cmd_, index);
                    index += 4;
                    GlobalRef.s_ri.m_myBase.renewStaminaTime = BitConverter.ToUInt16(cmd_, index);
                    // The renew time is kept in both places here; the LOGON_SELF_RENEW_STAMINA
                    // reply below updates only s_ri.m_renewStaminaTime.
                    GlobalRef.s_ri.m_renewStaminaTime = GlobalRef.s_ri.m_myBase.renewStaminaTime;
                    index += 2;

                    //headphoto url
                    ushort headPhotoTextLen = BitConverter.ToUInt16(cmd_, index);
                    index += 2;
                    // The length-prefixed string read here is stored in entertainCode.
                    GlobalRef.s_ri.m_myBase.entertainCode = headPhotoTextLen > 0 ? Encoding.UTF8.GetString(cmd_, index, headPhotoTextLen) : string.Empty;
                    index += headPhotoTextLen;

                    ushort guideStep = BitConverter.ToUInt16(cmd_, index);
                    index += 2;
                    // The 16-bit step holds two bytes: 0x0305 splits into high 3 and low 5.
                    byte guideStepHigh  = (byte)((guideStep & 0xff00) >> 8);
                    byte guideStepLow = (byte)(guideStep & 0x00ff);
                    // High byte becomes the big step and low byte the small step, cast straight to
                    // the enum.
                    GlobalRef.s_ri.m_myBase.newbieGuideBigStep = (ENewbieGuideStep)guideStepHigh;
                    GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = (ENewbieGuideStep)guideStepLow;
                    // The guide starts enabled; the chain below replaces listed (high, low) pairs
                    // with a named step, e.g. (3, 5) becomes THREE/TEN and (9, 1) becomes TEN/ONE,
                    // and only (10, 6) turns the guide off. Pairs not listed keep the bytes as
                    // decoded.
                    GlobalRef.s_ri.m_myBase.bOpenNewbieGuide = true;
                    //3-3变成3-b
                    if (guideStepHigh == 2 && guideStepLow == 3)
                    {
                        GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.THREE;
                    }
                    else if(guideStepHigh == 2 && guideStepLow == 5)
                    {
                        GlobalRef.s_ri.m_myBase.newbieGuideBigStep = ENewbieGuideStep.THREE;
                        GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.ONE;
                    }
                    else if (guideStepHigh == 3 && guideStepLow == 5)
                    {
                        GlobalRef.s_ri.m_myBase.newbieGuideBigStep = ENewbieGuideStep.THREE;
                        GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.TEN;
                    }
                    else if (guideStepHigh == 3 && guideStepLow == 13)
                    {
                        GlobalRef.s_ri.m_myBase.newbieGuideBigStep = ENewbieGuideStep.FOUR;
                        GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.ONE;
                    }
                    else if (guideStepHigh == 4 && guideStepLow == 4)
                    {
                        GlobalRef.s_ri.m_myBase.newbieGuideBigStep = ENewbieGuideStep.FIVE;
                        GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.ONE;
                    }
                    else if (guideStepHigh == 5 && guideStepLow == 1)
                    {
                        GlobalRef.s_ri.m_myBase.newbieGuideBigStep = ENewbieGuideStep.SIX;
                        GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.ONE;
                    }
                    else if (guideStepHigh == 6 && guideStepLow == 1)
                    {
                        GlobalRef.s_ri.m_myBase.newbieGuideBigStep = ENewbieGuideStep.SEVEN;
                        GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.ONE;
                    }
                    else if (guideStepHigh == 7 && guideStepLow == 1)
                    {
                        GlobalRef.s_ri.m_myBase.newbieGuideBigStep = ENewbieGuideStep.SEVEN;
                        GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.THREE;
                    }
                    else if (guideStepHigh == 7 && guideStepLow == 6)
                    {
                        GlobalRef.s_ri.m_myBase.newbieGuideBigStep = ENewbieGuideStep.EIGHT;
                        GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.ONE;
                    }
                    else if (guideStepHigh == 8 && guideStepLow == 1)
                    {
                        GlobalRef.s_ri.m_myBase.newbieGuideBigStep = ENewbieGuideStep.NINE;
                        GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.ONE;
                    }
                    else if (guideStepHigh == 9 && guideStepLow == 1)
                    {
                        GlobalRef.s_ri.m_myBase.newbieGuideBigStep = ENewbieGuideStep.TEN;
                        GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.ONE;
                    }
                    else if (guideStepHigh == 10 && guideStepLow == 4)
                    {
                        GlobalRef.s_ri.m_myBase.newbieGuideBigStep = ENewbieGuideStep.TEN;
                        GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.SIX;
                    }
                    else if (guideStepHigh == 10 && guideStepLow == 6)
                    {
                        //10-6是新手引导结束
                        GlobalRef.s_ri.m_myBase.bOpenNewbieGuide = false;
                    }

                    // These four single bytes, the day count and the endless score follow the
                    // guide step and must stay in this order to match the body.
                    GlobalRef.s_ri.m_myBase.hasDailyReward = cmd_[index];
                    index++;

                    GlobalRef.s_ri.m_myBase.demandNum = cmd_[index];
                    index++;

                    GlobalRef.s_ri.m_myBase.m_typeVIP = cmd_[index];
                    index++;

                    //每日奖励是否可领取
                    GlobalRef.s_ri.m_myBase.isGetDailyReward = cmd_[index];
                    index++;
                    //连续登陆天数
                    GlobalRef.s_ri.m_myBase.dayCount = BitConverter.ToUInt16(cmd_, index);
                    index += 2;

                    // Last field of the body; index is not read after this.
                    GlobalRef.s_ri.m_myBase.endlessMaxScore = BitConverter.ToUInt32(cmd_, index);
                    index += 4;
                }
                break;
            case (byte)ELogonSubType.LOGON_SELF_RENEW_STAMINA:
                {
                    // Body is the new stamina (2 bytes) followed by the renew time (2 bytes);
                    // m_myBase.renewStaminaTime keeps its login value.
                    int index = MsgStruct.MSGHEAD_LEN;
                    GlobalRef.s_ri.m_myBase.stamina = BitConverter.ToUInt16(cmd_, index);
                    index += 2;
                    GlobalRef.s_ri.m_renewStaminaTime = BitConverter.ToUInt16(cmd_, index);
                }
                break;
            case (byte)ELogonSubType.LOGON_CREATE_ROLE:    //创建角色
                {
                    // No body is read; the flag alone tells the poller to open role creation.
                    s_bEnterCreateRole = true;                    
                }
                break;
            case (byte)ELogonSubType.LOGON_CREATE_ROLE_OBTAIN:    //创建角色失败
                {
                    // Result code at fixed offset 4. Both branches end the wait, only the one
                    // error code sets s_zhaoDaiMaError, and NetErrCode is called for every code.
                    byte ret = cmd_[4];
                    if (ret == (byte)ELogonErrcode.LOGON_ERR_ZHAODAIMA_ILLEGA)
                    {
                        GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
                        GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
                        s_zhaoDaiMaError = true;
                        Debug.Log("zhao dai ma cuo wu");
                    }
                    else
                    {
                        GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
                        GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
                    }
                    Debug.Log("Create role error");
                    MainLogic.NetErrCode(type, ret);
                }
                break;
            case (byte)ELogonSubType.LOGON_CHARID_GOLD_UPDATE:    //金币变动	 
                {
                    int index = MsgStruct.MSGHEAD_LEN;
                    // A signed delta, not a total; the gold sound plays only for a positive
                    // change.
                    int goldVary = BitConverter.ToInt32(cmd_, index);
                    if (goldVary > 0)
                    {
                        AudioClip goldSound = Resources.Load("Sound/AddGold", typeof(AudioClip)) as AudioClip;
                        if (goldSound != null)
                        {
                            NGUITools.PlaySound(goldSound);
                            Debug.Log(goldSound.name);
                        }
                    }
                    // The delta is added to the current gold: 100 with -30 gives 70, 100 with +50
                    // gives 150. A sum below zero, such as 100 with -150, becomes 4294967246 when
                    // cast back to uint.
                    goldVary = (int)GlobalRef.s_ri.m_myBase.gold + goldVary;
                    GlobalRef.s_ri.m_myBase.gold = (uint)goldVary;
                    s_bGoldUndate = true;
                }
                break;
            case (byte)ELogonSubType.LOGON_CHARID_DIAMOND_UPDATE:    //钻石变动	 
                {
                    int index = MsgStruct.MSGHEAD_LEN;
                    // Unlike gold, this is the new total. The comparison must run before the
                    // assignment below, so the sound plays only when the total grows.
                    uint diamond = BitConverter.ToUInt32(cmd_, index);
                    if (diamond > GlobalRef.s_ri.m_myBase.diamond)
                    {
                        AudioClip diamondSound = Resources.Load("Sound/AddDiamond", typeof(AudioClip)) as AudioClip;
                        if (diamondSound != null)
                        {
                            NGUITools.PlaySound(diamondSound);
                            Debug.Log(diamondSound.name);
                        }
                    }
                    GlobalRef.s_ri.m_myBase.diamond = diamond;
                }
                break;
            case (byte)ELogonSubType.LOGON_GET_DAILY_REWARD://领取每日奖励		
                {
                    int index = MsgStruct.MSGHEAD_LEN;
                    byte result = cmd_[index];
                    index++;

                    // Zero marks the reward as taken by clearing isGetDailyReward; a failure only
                    // logs. The wait ends in both cases.
                    if (result == 0)
                    {
                        GlobalRef.s_ri.m_myBase.isGetDailyReward = 0;
                    }
                    else
                    {
                        Debug.Log("daily reward failed");
                    }

                    GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
                    GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
                }
                break;
            // Consumed with no action, so this subtype does not reach the unknown-subtype log.
            case (byte)ELogonSubType.LOGON_CHECK_HEADPHOTO_URL://检查头像链接是否可以		
                {
                }
                break;
            case (byte)ELogonSubType.LOGON_AGREE_PRESENT_HEARTH://赠送体力好友  返回  结果
                {
                    int index = MsgStruct.MSGHEAD_LEN;
                    // Body is the friend's char id (8 bytes) then a result byte, which is stored
                    // as isPresent.
                    ulong charId = BitConverter.ToUInt64(cmd_, index);
                    index += 8;

                    byte result = cmd_[index++];

                    // Each rank list is searched on its own and only its first entry with this
                    // char id is changed, so a friend in both lists is updated in both.
                    for (int i = 0, count = GlobalRef.s_ri.m_friendValueRankList.Count; i < count; i++)
                    {
                        if (GlobalRef.s_ri.m_friendValueRankList[i].charId == charId)
                        {
                            // The entry is read, changed and stored back at index i.
                            FriendRankInfo temp = GlobalRef.s_ri.m_friendValueRankList[i];
                            temp.isPresent = result;
                            GlobalRef.s_ri.m_friendValueRankList[i] = temp;
                            break;
                        }
                    }

                    for (int k = 0, count= GlobalRef.s_ri.m_friendStarRankList.Count; k < count; k++)
                    {
                        if (GlobalRef.s_ri.m_friendStarRankList[k].charId == charId)
                        {
                            FriendRankInfo temp = GlobalRef.s_ri.m_friendStarRankList[k];
                            temp.isPresent = result;
                            GlobalRef.s_ri.m_friendStarRankList[k] = temp;
                            break;
                        }
                    }

                    // Raised even when neither list held the char id.
                    s_bRankInfoChange = true;

                    GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
                    GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
                }
                break;
            default:
                {
					// Unknown subtypes are logged and Parse still returns true.
					Debug.Log("Get unknown logon param: " + type);
                }
                break;
        }
        return true;
    }

    /// <summary>
    /// Parse only ever sets these flags to true; s_bRankInfoChange is also raised by ParseMail.
    /// </summary>
    public static bool s_bEnterCreateRole = false;
    public static bool s_bEnterMain = false;
    public static bool s_bGoldUndate = false;
    public static bool s_bRankInfoChange = false;

    /// <summary>
    /// Set only when role creation fails with LOGON_ERR_ZHAODAIMA_ILLEGA.
    /// </summary>
    public static bool s_zhaoDaiMaError = false;
}
