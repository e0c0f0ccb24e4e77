/*
 * Decodes mail-channel replies into the client's two mail lists and the friend rank lists. Parse
 * switches on the subtype byte at cmd_[0]. Bodies start at MsgStruct.MSGHEAD_LEN and are read
 * field by field with BitConverter; strings are a 16-bit length followed by UTF-8 bytes. One mail
 * record layout is shared by the list, new-mail and system-mail cases. Where a mail is filed
 * depends on the MailConfigManager entry for its content id: config Type 1 goes to
 * m_systemMailInfoList, any other type to m_MailList, and a mail with no config is not stored.
 * Changes are reported through ParseFriend.s_messageListUpdate, ParseLogon.s_bRankInfoChange and
 * this class's two flags. Request replies end the wait indicator and the WaitMsgTimeout coroutine.
 */
using System;
using System.Text;
using UnityEngine;

public class ParseMail
{
    /// <summary>
    /// Returns true for every subtype; an unknown one is only logged.
    /// </summary>
    public static bool Parse(byte[] cmd_)
    {
        byte type = cmd_[0];
        switch (type)
        {
            case (byte)EMailSubType.MAIL_GET_CHARID_MAIL_LIST: //**角色邮件列表
                {
                    MailConf conf = new MailConf();
                    // Both lists are emptied before any record is read, so the list reply replaces
                    // the whole mail state rather than merging into it.
                    GlobalRef.s_ri.m_MailList.Clear();
                    GlobalRef.s_ri.m_systemMailInfoList.Clear();
                    // index is a ushort, so offsets past 65535 wrap around to the start of the
                    // buffer.
                    ushort index = MsgStruct.MSGHEAD_LEN;

                    byte isFinshi = cmd_[index++];

                    GlobalRef.s_ri.m_MailList.Clear();
                    ushort mailcount = BitConverter.ToUInt16(cmd_, index);
                    index += 2;
                    bool bAdded = false;
                    // Each record is 26 fixed bytes plus the sender name (mailId 2, receiverId 8,
                    // name length 2, content id 2, send time 4, mailType, isRead, isAttachment and
                    // item type 1 each, item id 2, total 4); a 5-byte name gives 31 bytes.
                    for (ushort i = 0; i < mailcount; ++i)
                    {
                        MailInfo mailInfo = new MailInfo();
                        mailInfo.mailId = BitConverter.ToUInt16(cmd_, index);
                        index += 2;
                        mailInfo.receiverId = BitConverter.ToUInt64(cmd_, index);
                        index += 8;
                        ushort friendNameLen = BitConverter.ToUInt16(cmd_, index);
                        index += 2;
                        mailInfo.friendName = friendNameLen > 0 ? Encoding.UTF8.GetString(cmd_, index, friendNameLen) : string.Empty;
                        index += friendNameLen;
                        mailInfo.mailContentId = BitConverter.ToUInt16(cmd_, index);
                        index += 2;
                        mailInfo.sendMailTime = BitConverter.ToUInt32(cmd_, index);
                        index += 4;
                        mailInfo.mailType = cmd_[index++];
                        mailInfo.isRead = cmd_[index++];
                        mailInfo.isAttachment = cmd_[index++];
                        mailInfo.accInfo.itemType = cmd_[index++];
                        mailInfo.accInfo.itemId = BitConverter.ToUInt16(cmd_, index);
                        index += 2;
                        mailInfo.accInfo.totalNum = BitConverter.ToUInt32(cmd_, index);
                        index += 4;
                        // A record whose content id has no config is skipped without setting
                        // bAdded, so a non-empty list in which no record has config raises no
                        // update.
                        if (MailConfigManager.Instance().GetMailConfById(mailInfo.mailContentId, out conf))
                        {
                            //这里先直接用邮件的mailid判定是否是系统信件，以后有需要变动改成判断文本
                            if (conf.Type == 1)
                            {
                                // Contains relies on MailInfo's equality and only checks the list
                                // the mail would go into.
                                if (!GlobalRef.s_ri.m_systemMailInfoList.Contains(mailInfo))
                                {
                                    GlobalRef.s_ri.m_systemMailInfoList.Add(mailInfo);
                                    bAdded = true;
                                }
                            }
                            else
                            {
                                if (!GlobalRef.s_ri.m_MailList.Contains(mailInfo))
                                {
                                    GlobalRef.s_ri.m_MailList.Add(mailInfo);
                                    bAdded = true;
                                }
                            }
                        }
                      
                    }
                    // Listeners are told if a mail was added, or if the list came empty.
                    if (bAdded || mailcount == 0)
                    {
                        ParseFriend.s_messageListUpdate = true;
                    }
                }
                break;
	        case (byte)EMailSubType.MAIL_SEND:  //**发送邮件
                {
                    ushort index = MsgStruct.MSGHEAD_LEN;
                    byte isSuccess = cmd_[index++];
                    GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
                    GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
                }
                break;
	        case (byte)EMailSubType.MAIL_DELETE: //**删除邮件
                {
                    // Delete body is the mail id (2 bytes) then a result byte; nothing is removed
                    // unless the result is zero.
                    ushort index = MsgStruct.MSGHEAD_LEN;
                    //*****删除邮件反应一个mailid*****
                    ushort mailId = BitConverter.ToUInt16(cmd_, index);
                    index += 2;

                    ushort result = cmd_[index++];
                    if (result == 0)
                    {
                        for (ushort i = 0; i < GlobalRef.s_ri.m_MailList.Count; i++)
                        {
                            if (mailId == GlobalRef.s_ri.m_MailList[i].mailId)
                            {
                                // The loop breaks right after RemoveAt, so the shifted indices are
                                // never visited. At most one entry per list is removed.
                                GlobalRef.s_ri.m_MailList.RemoveAt(i);
                                
                                ParseFriend.s_messageListUpdate = true;
                                break;
                            }
                        }
                        for (int i = 0; i < GlobalRef.s_ri.m_systemMailInfoList.Count; i++)
                        {
                            if (mailId == GlobalRef.s_ri.m_systemMailInfoList[i].mailId)
                            {
                                GlobalRef.s_ri.m_systemMailInfoList.RemoveAt(i);
                                ParseFriend.s_messageListUpdate = true;
                                break;
                            }
                        }
                    }
                    // The wait ends whatever the result, including when no entry matched.
                    GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
                    GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
                }
                break;
            case (byte)EMailSubType.MAIL_ACCEPT_ATTACHMENT: //**邮件接受附件
                {
                    ushort index = MsgStruct.MSGHEAD_LEN;
                    //*****接受邮件返回一个mailid*****
                    uint mailId = BitConverter.ToUInt16(cmd_, index);
                    index += 2;

                    byte result = cmd_[index++];
                    if (result == 0)
                    {
                        for (ushort i = 0; i < GlobalRef.s_ri.m_MailList.Count; i++)
                        {
                            if (mailId == GlobalRef.s_ri.m_MailList[i].mailId)
                            {
                                // A matching mail is marked as read with its attachment taken.
                                // s_acceptAttachment is raised only if an entry in either list
                                // matched.
                                MailInfo temp = GlobalRef.s_ri.m_MailList[i];
                                temp.isAttachment = 0;
                                temp.isRead = 1;
                                GlobalRef.s_ri.m_MailList[i] = temp;
                                s_acceptAttachment = true;
                                break;
                            }
                        }

                        for (int i = 0; i < GlobalRef.s_ri.m_systemMailInfoList.Count; i++)
                        {
                            if (mailId == GlobalRef.s_ri.m_systemMailInfoList[i].mailId)
                            {
                                MailInfo temp = GlobalRef.s_ri.m_systemMailInfoList[i];
                                temp.isAttachment = 0;
                                temp.isRead = 1;
                                GlobalRef.s_ri.m_systemMailInfoList[i] = temp;
                                s_acceptAttachment = true;
                                break;
                            }
                        }
                    }
                    GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
                    GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
                }
                break;
                
	        case (byte)EMailSubType.MAIL_RECEIVE_NEW: //**接受新邮件 返回一个邮件信息
                {
                    MailConf conf = new MailConf();
                    ushort index = MsgStruct.MSGHEAD_LEN;
                    MailInfo mailInfo = new MailInfo();
                    // Same record layout as in the mail list reply.
                    mailInfo.mailId = BitConverter.ToUInt16(cmd_, index);
                    index += 2;
                    mailInfo.receiverId = BitConverter.ToUInt64(cmd_, index);
                    index += 8;
                    ushort friendNameLen = BitConverter.ToUInt16(cmd_, index);
                    index += 2;
                    mailInfo.friendName = friendNameLen > 0 ? Encoding.UTF8.GetString(cmd_, index, friendNameLen) : string.Empty;
                    index += friendNameLen;
                    mailInfo.mailContentId = BitConverter.ToUInt16(cmd_, index);
                    index += 2;
                    mailInfo.sendMailTime = BitConverter.ToUInt32(cmd_, index);
                    index += 4;
                    mailInfo.mailType = cmd_[index++];
                    mailInfo.isRead = cmd_[index++];
                    mailInfo.isAttachment = cmd_[index++];
                    mailInfo.accInfo.itemType = cmd_[index++];
                    mailInfo.accInfo.itemId = BitConverter.ToUInt16(cmd_, index);
                    index += 2;
                    mailInfo.accInfo.totalNum = BitConverter.ToUInt32(cmd_, index);
                    index += 4;
                    // Both lists are scanned for the mail id without stopping early; any match
                    // skips storing, the update flag and the sound.
                    bool bcontain = false;
                    for (ushort i = 0; i < GlobalRef.s_ri.m_MailList.Count; i++)
                    {
                        if (mailInfo.mailId == GlobalRef.s_ri.m_MailList[i].mailId)
                        {
                            bcontain = true;
                        }
                    }
                    for (int i = 0; i < GlobalRef.s_ri.m_systemMailInfoList.Count; i++)
                    {
                        if (mailInfo.mailId == GlobalRef.s_ri.m_systemMailInfoList[i].mailId)
                        {
                            bcontain = true;
                        }
                    }
                    if (!bcontain)
                    {
                        // If the content id has no config, the mail is not stored, but the update
                        // flag below is still raised and the sound still plays.
                        if (MailConfigManager.Instance().GetMailConfById(mailInfo.mailContentId, out conf))
                        {
                            //这里先直接用邮件的mailid判定是否是系统信件，以后有需要变动改成判断文本
                            if (conf.Type == 1)
                            {
                                GlobalRef.s_ri.m_systemMailInfoList.Add(mailInfo);
                            }
                            else
                            {
                                GlobalRef.s_ri.m_MailList.Add(mailInfo);
                            }
                        }

                        ParseFriend.s_messageListUpdate = true;
                        // The clip is loaded from Resources on every new mail; a missing clip just
                        // skips the sound.
                        AudioClip newMailSound = Resources.Load("Sound/NewMail", typeof(AudioClip)) as AudioClip;
                        if (newMailSound != null)
                        {
                            NGUITools.PlaySound(newMailSound);
                            Debug.Log(newMailSound.name);
                        }
                    }
                }
                break;
            case (byte)EMailSubType.MAIL_PRESENT_HEARTH://赠送体力好友  返回  结果
                {
                    int index = MsgStruct.MSGHEAD_LEN;
                    // Body is the friend's char id then a result byte. Here the result goes into
                    // presentNum, while ParseLogon's LOGON_AGREE_PRESENT_HEARTH stores its result
                    // as isPresent.
                    ulong charId = BitConverter.ToUInt64(cmd_, index);
                    index += 8;

                    byte result = cmd_[index++];

                    for (int i = 0, count = GlobalRef.s_ri.m_friendValueRankList.Count; i < count; i++)
                    {
                        if (GlobalRef.s_ri.m_friendValueRankList[i].charId == charId)
                        {
                            // The entry is read, changed and stored back at index i; only the
                            // first match in each list is changed.
                            FriendRankInfo temp = GlobalRef.s_ri.m_friendValueRankList[i];
                            temp.presentNum = result;
                            GlobalRef.s_ri.m_friendValueRankList[i] = temp;
                            break;
                        }
                    }

                    for (int k = 0, count = GlobalRef.s_ri.m_friendStarRankList.Count; k < count; k++)
                    {
                        if (GlobalRef.s_ri.m_friendStarRankList[k].charId == charId)
                        {
                            FriendRankInfo temp = GlobalRef.s_ri.m_friendStarRankList[k];
                            temp.presentNum = result;
                            GlobalRef.s_ri.m_friendStarRankList[k] = temp;
                            break;
                        }
                    }

                    // Raises ParseLogon's flag, which rank-list listeners share with the logon
                    // reply.
                    ParseLogon.s_bRankInfoChange = true;

                    GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
                    GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
                }
                break;
            case (byte)EMailSubType.MAIL_DEMAND_HEARTH://领取好友赠送的体力结果
                {
                    int index = MsgStruct.MSGHEAD_LEN;
                    // This reply puts the result byte before the char id, the reverse of the
                    // present reply above; the id is read even when the result is a failure.
                    byte result = cmd_[index++];
                    ulong charId = BitConverter.ToUInt64(cmd_, index);
                    index += 8;
                    if (result == 0)
                    {
                        // On success the friend's isDemand is cleared in each list holding that
                        // char id, first match only.
                        for (int i = 0, count = GlobalRef.s_ri.m_friendValueRankList.Count; i < count; i++)
                        {
                            if (GlobalRef.s_ri.m_friendValueRankList[i].charId == charId)
                            {
                                FriendRankInfo temp = GlobalRef.s_ri.m_friendValueRankList[i];
                                temp.isDemand = 0;
                                GlobalRef.s_ri.m_friendValueRankList[i] = temp;
                                break;
                            }
                        }

                        for (int k = 0, count = GlobalRef.s_ri.m_friendStarRankList.Count; k < count; k++)
                        {
                            if (GlobalRef.s_ri.m_friendStarRankList[k].charId == charId)
                            {
                                FriendRankInfo temp = GlobalRef.s_ri.m_friendStarRankList[k];
                                temp.isDemand = 0;
                                GlobalRef.s_ri.m_friendStarRankList[k] = temp;
                                break;
                            }
                        }

                        // Counts one more claimed gift, and s_staminaDemandUpdate is raised, only
                        // when the result is zero.
                        GlobalRef.s_ri.m_myBase.demandNum++;
                        s_staminaDemandUpdate = true;
                    }
                    // The wait ends whether or not the claim succeeded.
                    GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
                    GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
                }
                break;
            case (byte)EMailSubType.MAIL_RECEIVE_SYSTEM: //**接受新系统邮件 返回一个邮件信息
                {
                    // Handled the same way as MAIL_RECEIVE_NEW: the same record is decoded, a mail
                    // id already in either list is ignored, and the config Type decides which list
                    // a new mail joins.
                    MailConf conf = new MailConf();
                    ushort index = MsgStruct.MSGHEAD_LEN;
                    MailInfo mailInfo = new MailInfo();
                    mailInfo.mailId = BitConverter.ToUInt16(cmd_, index);
                    index += 2;
                    mailInfo.receiverId = BitConverter.ToUInt64(cmd_, index);
                    index += 8;
                    ushort friendNameLen = BitConverter.ToUInt16(cmd_, index);
                    index += 2;
                    mailInfo.friendName = friendNameLen > 0 ? Encoding.UTF8.GetString(cmd_, index, friendNameLen) : string.Empty;
                    index += friendNameLen;
                    mailInfo.mailContentId = BitConverter.ToUInt16(cmd_, index);
                    index += 2;
                    mailInfo.sendMailTime = BitConverter.ToUInt32(cmd_, index);
                    index += 4;
                    mailInfo.mailType = cmd_[index++];
                    mailInfo.isRead = cmd_[index++];
                    mailInfo.isAttachment = cmd_[index++];
                    mailInfo.accInfo.itemType = cmd_[index++];
                    mailInfo.accInfo.itemId = BitConverter.ToUInt16(cmd_, index);
                    index += 2;
                    mailInfo.accInfo.totalNum = BitConverter.ToUInt32(cmd_, index);
                    index += 4;
                    bool bcontain = false;
                    for (ushort i = 0; i < GlobalRef.s_ri.m_MailList.Count; i++)
                    {
                        if (mailInfo.mailId == GlobalRef.s_ri.m_MailList[i].mailId)
                        {
                            bcontain = true;
                        }
                    }
                    for (int i = 0; i < GlobalRef.s_ri.m_systemMailInfoList.Count; i++)
                    {
                        if (mailInfo.mailId == GlobalRef.s_ri.m_systemMailInfoList[i].mailId)
                        {
                            bcontain = true;
                        }
                    }
                    if (!bcontain)
                    {
                        // Looked up by mailContentId, as the other mail parsers do.
                        if (MailConfigManager.Instance().GetMailConfById(mailInfo.mailContentId, out conf))
                        {
                            //这里先直接用邮件的mailid判定是否是系统信件，以后有需要变动改成判断文本
                            if (conf.Type == 1)
                            {
                                GlobalRef.s_ri.m_systemMailInfoList.Add(mailInfo);
                            }
                            else
                            {
                                GlobalRef.s_ri.m_MailList.Add(mailInfo);
                            }
                        }

                        ParseFriend.s_messageListUpdate = true;
                        AudioClip newMailSound = Resources.Load("Sound/NewMail", typeof(AudioClip)) as AudioClip;
                        if (newMailSound != null)
                        {
                            NGUITools.PlaySound(newMailSound);
                            Debug.Log(newMailSound.name);
                        }
                    }
                }
                break;
            default:
                {
                    // Unknown subtypes are logged and Parse still returns true.
                    Debug.Log("Get unknown mail param: " + type);
                }
                break;
        }
        return true;
    }


    /// <summary>
    /// Parse only ever sets these two flags to true; s_acceptAttachment is raised only when a
    /// matching mail is updated after a successful attachment reply.
    /// </summary>
    public static bool s_staminaDemandUpdate = false;
    public static bool s_acceptAttachment = false;

}
