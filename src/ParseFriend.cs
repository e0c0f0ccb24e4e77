/*
 * Decodes friend-related server messages. The first byte picks the message kind, and its fields
 * are read in order from MsgStruct.MSGHEAD_LEN onward, with each read advancing a running index by
 * the field's width. Decoded records are merged into the shared lists on GlobalRef.s_ri, into
 * FriendMainSurface.s_searchFriendInfo or into InviteFriend.s_inviteFriendInfo. Changes are
 * reported by setting the static flags below to true; this parser never sets them back to false.
 * Replies to the player's own requests also hide the LOADING_WAIT indicator and stop the
 * WaitMsgTimeout coroutine.
 */
using UnityEngine;

public class ParseFriend {
	/// <summary>
	/// Outcome of the latest recommendation lookup. It stays 0 until the first reply, becomes 1
	/// when the result byte was 0 and the search record was filled, and 2 otherwise.
	/// </summary>
	public static byte s_searchFriendRetType;
    public static bool s_messageListUpdate = false;
	public static bool s_rankListUpdate = false;
	public static bool s_friendListUpdate = false;
	public static bool s_updateFriendInfo = false;

	/// <summary>
	/// Reads cmd_[0] as the message kind and always returns true. A message too short for its kind
	/// throws from the indexing or BitConverter reads instead of returning false.
	/// </summary>
	public static bool Parse(byte[] cmd_)
	{
		byte type = cmd_[0];

		switch (type)
		{	
	    case 1:			// FRIENDLIST
		{
			// Full friend list: the cached list is cleared first, so this message replaces it
			// rather than merging. Each record is an 8-byte role id, a 2-byte name length, the
			// UTF-8 name, a 4-byte online time and two 2-byte card fields, so 18 + name length
			// bytes; a 5-byte name makes a 23-byte record.
			ushort index = MsgStruct.MSGHEAD_LEN;
			byte retType = cmd_[index++];

			GlobalRef.s_ri.m_friendInfoList.Clear ();

			ushort count = System.BitConverter.ToUInt16(cmd_, index);
			index += 2;
			Debug.Log ("FriendNum: " + count);

			bool bNewFriend = false;
			for (ushort i = 0; i < count; i++) 
			{
				FriendInfo it = new FriendInfo();
				it.roleId 			= System.BitConverter.ToUInt64(cmd_, index);
				index += 8;

				ushort nameLen 		= System.BitConverter.ToUInt16(cmd_, index);
				index += 2;
				// A zero length gives an empty name without calling the decoder. The index still
				// advances by nameLen so the next field lines up.
				it.roleName 		= (nameLen > 0) ? System.Text.Encoding.UTF8.GetString(cmd_, index, nameLen) : string.Empty;
				index += nameLen;

				it.roleOnlineTime 	= System.BitConverter.ToUInt32(cmd_, index);
				index += 4;

				it.cardId 			= System.BitConverter.ToUInt16(cmd_, index);
				index += 2;

				it.cardLevel 		= System.BitConverter.ToUInt16(cmd_, index);
				index += 2;

				// Duplicates within one message are dropped by List.Contains, which depends on
				// FriendInfo's equality.
				if (!GlobalRef.s_ri.m_friendInfoList.Contains (it))
				{
					GlobalRef.s_ri.m_friendInfoList.Add(it);
					bNewFriend = true;
				}
			}
			// An empty list still raises the flag, because the clear above has already emptied the
			// cache and the view must reflect that.
			if (bNewFriend || count == 0) 
			{
				s_friendListUpdate = true;
			}
			GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
			GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
			break;
		}
		
	    case 2:			// FRIENDAPPLY_LIST
		{
			// Pending applications are cleared and rebuilt like the friend list. Each record
			// carries two 4-byte times, so it is 22 + name length bytes. The change is reported
			// through s_messageListUpdate, and the loading indicator is left alone.
			ushort index = MsgStruct.MSGHEAD_LEN;
			byte retType = cmd_[index++];
		
			GlobalRef.s_ri.m_applyFriendList.Clear ();
		
			ushort count = System.BitConverter.ToUInt16(cmd_, index);
			index += 2;
			
			bool bNewFriend = false;
			for (ushort i = 0; i < count; i++) 
			{
				ApplyFriendInfo it = new ApplyFriendInfo();
				it.applyRoleId 		= System.BitConverter.ToUInt64(cmd_, index);
				index += 8;
				
				ushort nameLen 		= System.BitConverter.ToUInt16(cmd_, index);
				index += 2;
				it.applyRoleName 	= (nameLen > 0) ? System.Text.Encoding.UTF8.GetString(cmd_, index, nameLen) : string.Empty;
				index += nameLen;
				
				it.applyTime 		= System.BitConverter.ToUInt32(cmd_, index);
				index += 4;
				it.loginTime 		= System.BitConverter.ToUInt32(cmd_, index);
				index += 4;

				it.cardId 			= System.BitConverter.ToUInt16(cmd_, index);
				index += 2;
				
				it.cardLevel 		= System.BitConverter.ToUInt16(cmd_, index);
				index += 2;
				
				if (!GlobalRef.s_ri.m_applyFriendList.Contains (it))
				{
					GlobalRef.s_ri.m_applyFriendList.Add(it);
					bNewFriend = true;
				}

			}
			if(bNewFriend || count == 0)
			{
				s_messageListUpdate = true;
			}
			break;
		}
		
	case 4:			// ADD_FRIENDAPPLY
		{
			// A single pushed application: one record in the case 2 layout with no result byte
			// before it. It is appended only when no cached application has the same applyRoleId,
			// so a repeated applicant changes nothing.
			ushort index = MsgStruct.MSGHEAD_LEN;
			ApplyFriendInfo it = new ApplyFriendInfo();
			it.applyRoleId		= System.BitConverter.ToUInt64(cmd_, index);
			index += 8;
				
			ushort nameLen 		= System.BitConverter.ToUInt16(cmd_, index);
			index += 2;
			it.applyRoleName 	= (nameLen > 0) ? System.Text.Encoding.UTF8.GetString(cmd_, index, nameLen) : string.Empty;
			index += nameLen;
				
			it.applyTime 		= System.BitConverter.ToUInt32(cmd_, index);
			index += 4;
			it.loginTime 		= System.BitConverter.ToUInt32(cmd_, index);
			index += 4;
				
			it.cardId 			= System.BitConverter.ToUInt16(cmd_, index);
			index += 2;
				
			it.cardLevel 		= System.BitConverter.ToUInt16(cmd_, index);
			index += 2;
				
			bool findSame = false;
			for(int i = 0; i < GlobalRef.s_ri.m_applyFriendList.Count; ++i)
			{
				if(GlobalRef.s_ri.m_applyFriendList[i].applyRoleId == it.applyRoleId)
				{
					findSame = true;
					break;
				}
			}
			if(!findSame)
			{
				GlobalRef.s_ri.m_applyFriendList.Add(it);
				s_messageListUpdate = true;
			}
			break;
		}
		
	    case 5:			// APPLY_FRIEND
		{
			// Reply to sending an application. The result and role id are read, but no cached list
			// changes; only the wait state ends.
			ushort index = MsgStruct.MSGHEAD_LEN;
			byte retType = cmd_[index++];

			ulong applyFriendRoleId = System.BitConverter.ToUInt64(cmd_, index);
			index += 8;
			
			GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
			GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
			break;
		}
		
	    case 6:			// DELETE_FRIEND
		{
			// No result byte: the role id follows the header directly. The role is removed from
			// the friend list and both rank lists, at most the first match in each, and any
			// removal raises both flags.
			ushort index = MsgStruct.MSGHEAD_LEN;
			ulong deleteRoleId = System.BitConverter.ToUInt64(cmd_, index);
			index += 8;
			for(int i = 0; i < GlobalRef.s_ri.m_friendInfoList.Count ; ++i)
			{
				
				if (GlobalRef.s_ri.m_friendInfoList[i].roleId == deleteRoleId)
				{
					GlobalRef.s_ri.m_friendInfoList.RemoveAt(i);
					s_friendListUpdate = true;
					s_rankListUpdate = true;
					break;
				}
			}
			for(int i = 0; i < GlobalRef.s_ri.m_friendStarRankList.Count; ++i)
			{
				if(GlobalRef.s_ri.m_friendStarRankList[i].charId == deleteRoleId)
				{
					GlobalRef.s_ri.m_friendStarRankList.RemoveAt(i);
					s_rankListUpdate = true;
					s_friendListUpdate = true;
					break;
				}
			}
			for(int i = 0; i < GlobalRef.s_ri.m_friendValueRankList.Count; ++i)
			{
				if(GlobalRef.s_ri.m_friendValueRankList[i].charId == deleteRoleId)
				{
					GlobalRef.s_ri.m_friendValueRankList.RemoveAt(i);
					s_rankListUpdate = true;
					s_friendListUpdate = true;
					break;
				}
			}

			GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
			GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
			break;
		}

		case 3:			// INVITE_FRIEND
		{
			// Same layout as case 5, and likewise it only ends the wait state.
			ushort index = MsgStruct.MSGHEAD_LEN;
			byte retType = cmd_[index++];
			
			ulong applyFriendRoleId = System.BitConverter.ToUInt64(cmd_, index);
			index += 8;
			
			GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
			GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
			
			break;
		}
		
		case 8:			// NEW_FRIEND
		{
			// Pushed new friend in the case 1 record layout without a result byte. It is appended
			// only if its roleId is not already cached.
			ushort index = MsgStruct.MSGHEAD_LEN;
			FriendInfo it = new FriendInfo();
			it.roleId				= System.BitConverter.ToUInt64(cmd_, index);
			index += 8;
			
			ushort nameLen 			= System.BitConverter.ToUInt16(cmd_, index);
			index += 2;
			it.roleName 			= (nameLen > 0) ? System.Text.Encoding.UTF8.GetString(cmd_, index, nameLen) : string.Empty;
			index += nameLen;
			
			it.roleOnlineTime 		= System.BitConverter.ToUInt32(cmd_, index);
			index += 4;
			
			it.cardId 				= System.BitConverter.ToUInt16(cmd_, index);
			index += 2;
			
			it.cardLevel 			= System.BitConverter.ToUInt16(cmd_, index);
			index += 2;
			bool findSame = false;
			for(int i = 0; i < GlobalRef.s_ri.m_friendInfoList.Count; ++i)
			{
				if(it.roleId == GlobalRef.s_ri.m_friendInfoList[i].roleId) 
				{
					findSame = true;
					break;
				}
			}
			if(!findSame)
			{
				GlobalRef.s_ri.m_friendInfoList.Add(it);
				s_friendListUpdate = true;
			}
			
			break;
		}
		
	    case 7:			// APPLY_ANSWER
		{
			ushort index = MsgStruct.MSGHEAD_LEN;
			byte retType = cmd_[index++];

			ulong applyerRoleId = System.BitConverter.ToUInt64(cmd_, index);
			index += 8;
	
			// Answer codes 0, 1 and 2 all drop the applicant's pending entry. Any other code
			// passes the message kind and result byte to MainLogic.NetErrCode. The wait state ends
			// in every branch.
			byte agreeOrNot 	= cmd_[index++];
			switch (agreeOrNot)
			{
				case 0:			// agree
				{
					for(int i = 0; i < GlobalRef.s_ri.m_applyFriendList.Count ; ++i)
					{
						if (GlobalRef.s_ri.m_applyFriendList[i].applyRoleId == applyerRoleId)
						{
							GlobalRef.s_ri.m_applyFriendList.RemoveAt(i);
							s_messageListUpdate = true;
							break;
						}
					}
					break;
				}
				case 1:			// refuse
				{
					for(int i = 0; i < GlobalRef.s_ri.m_applyFriendList.Count; ++i)
					{
						if (GlobalRef.s_ri.m_applyFriendList[i].applyRoleId == applyerRoleId)
						{
							GlobalRef.s_ri.m_applyFriendList.RemoveAt(i);
							s_messageListUpdate = true;
							break;
						}
					}
					break;
				}
				case 2:			// selfie
				{
					for(int i = 0; i < GlobalRef.s_ri.m_applyFriendList.Count; ++i)
					{
						if (GlobalRef.s_ri.m_applyFriendList[i].applyRoleId == applyerRoleId)
						{
							GlobalRef.s_ri.m_applyFriendList.RemoveAt(i);
							s_messageListUpdate = true;

							break;
						}
					}
					break;
				}
				default:
				{
					MainLogic.NetErrCode(type, retType);
					break;
				}
			}

			GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
			GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
			break;
		}
		
	    case 9:			// RECOMMEND_FRIEND
		{
			ushort index = MsgStruct.MSGHEAD_LEN;
			byte retType 				= cmd_[index++];
			
			// On result 0, each field is written into FriendMainSurface.s_searchFriendInfo,
			// overwriting the previous search. On any other result that record is left untouched.
			if(retType == 0) // success
			{
				FriendMainSurface.s_searchFriendInfo.roleId  				= System.BitConverter.ToUInt64(cmd_, index);
				index += 8;

				ushort nameLen 								= System.BitConverter.ToUInt16(cmd_, index);
				index += 2;
				FriendMainSurface.s_searchFriendInfo.roleName 				= (nameLen > 0) ? System.Text.Encoding.UTF8.GetString(cmd_, index, nameLen) : string.Empty;
				index += nameLen;
				Debug.Log("Recommand friend name:" + FriendMainSurface.s_searchFriendInfo.roleName);

				FriendMainSurface.s_searchFriendInfo.roleOnlineTime 			= System.BitConverter.ToUInt32(cmd_, index);
				index += 4;
				
				FriendMainSurface.s_searchFriendInfo.cardId 					= System.BitConverter.ToUInt16(cmd_, index);
				index += 2;
				
				FriendMainSurface.s_searchFriendInfo.cardLevel 				= System.BitConverter.ToUInt16(cmd_, index);
				index += 2;
				s_searchFriendRetType = 1;
			}
			else
			{
				s_searchFriendRetType = 2;
			}
			GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
			GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
			break;
		}
		
	case 10:			// FRIEND_RANK_DATA
		{
			// Rank records are merged rather than rebuilt, and the list is never cleared, so
			// friends missing from the message keep their old entries. Each record is 8 + 2 + name
			// + 4 + 2 + 4 + 3 single bytes, so 23 + name length bytes.
			bool UpdateList = false;
			ushort index = MsgStruct.MSGHEAD_LEN;
			byte retType 				= cmd_[index++];
			
			if(retType == 0) // success
			{
				ushort listCount = System.BitConverter.ToUInt16(cmd_, index);
				index += 2;
				bool bFound = false;
				for (ushort i = 0; i < listCount; i++) 
				{
					bFound = false;
					FriendRankInfo it 		= new FriendRankInfo();
					it.charId 				= System.BitConverter.ToUInt64(cmd_, index);
					index += 8;

					ushort nameLen 			= System.BitConverter.ToUInt16(cmd_, index);
					index += 2;
					it.name 				= (nameLen > 0) ? System.Text.Encoding.UTF8.GetString(cmd_, index, nameLen) : string.Empty;
					index += nameLen;
					it.offlineTime 		= System.BitConverter.ToUInt32(cmd_, index);
					index += 4;

					it.heroId 				= System.BitConverter.ToUInt16(cmd_, index);
					index += 2;

					it.Value 			= System.BitConverter.ToUInt32(cmd_, index);
					index += 4;
					it.isPresent 		= cmd_[index++];
					it.presentNum 		= cmd_[index++];
					it.isDemand 		= cmd_[index++];

					// The player's own entry also refreshes the cached total score.
					if(GlobalRef.s_ri.m_myBase.charid == it.charId)
					{
						GlobalRef.s_ri.m_myBase.totleScore = it.Value;
					}
					//find same
					for (int j = 0; j < GlobalRef.s_ri.m_friendValueRankList.Count; ++j)
					{
						// The scan does not stop at a match, so every entry with this charId is
						// replaced in place and keeps its position until the sort below.
						if(GlobalRef.s_ri.m_friendValueRankList[j].charId == it.charId)
						{
							UpdateList = true;
							bFound = true;
							GlobalRef.s_ri.m_friendValueRankList.RemoveAt(j);
							GlobalRef.s_ri.m_friendValueRankList.Insert(j, it);
						}
					}
					if(!bFound)
					{
						GlobalRef.s_ri.m_friendValueRankList.Add(it);
						UpdateList = true;
					}
				}
				// Every record either replaces or appends an entry. UpdateList is therefore true
				// whenever listCount is above zero, and the list is re-sorted through SortByDesc
				// before the flag is raised.
				if(UpdateList)
				{
					GlobalRef.s_ri.SortByDesc(GlobalRef.s_ri.m_friendValueRankList);
					s_rankListUpdate = true;
				}
			}
			else
			{
				// Neither path of this case ends the wait state.
				MainLogic.NetErrCode(type, retType);
			}
			break;
		}

        case 11:			// BATCH_FRIEND_LIST
            {
                // Merges records in the case 1 layout into InviteFriend.s_inviteFriendInfo,
                // replacing matching roleIds in place and appending new ones; that list is never
                // cleared here. A non-zero result is neither parsed nor reported, but the wait
                // state still ends.
                bool UpdateList = false;
                ushort index = MsgStruct.MSGHEAD_LEN;
                byte retType = cmd_[index++];

                if (retType == 0) // success
                {
                    ushort listCount = System.BitConverter.ToUInt16(cmd_, index);
                    index += 2;

                    bool bFound = false;
                    for (ushort i = 0; i < listCount; i++)
                    {
                        bFound = false;
                        FriendInfo it = new FriendInfo();
                        it.roleId = System.BitConverter.ToUInt64(cmd_, index);
                        index += 8;

                        ushort nameLen = System.BitConverter.ToUInt16(cmd_, index);
                        index += 2;
                        it.roleName = (nameLen > 0) ? System.Text.Encoding.UTF8.GetString(cmd_, index, nameLen) : string.Empty;
                        index += nameLen;

                        it.roleOnlineTime = System.BitConverter.ToUInt32(cmd_, index);
                        index += 4;

                        it.cardId = System.BitConverter.ToUInt16(cmd_, index);
                        index += 2;

                        it.cardLevel = System.BitConverter.ToUInt16(cmd_, index);
                        index += 2;

                        //find same
                        for (int j = 0; j < InviteFriend.s_inviteFriendInfo.Count; ++j)
                        {
                            if (InviteFriend.s_inviteFriendInfo[j].roleId == it.roleId)
                            {
                                UpdateList = true;
                                bFound = true;
                                InviteFriend.s_inviteFriendInfo.RemoveAt(j);
                                InviteFriend.s_inviteFriendInfo.Insert(j, it);
                            }
                        }
                        if (!bFound)
                        {
                            InviteFriend.s_inviteFriendInfo.Add(it);
                            UpdateList = true;
                        }
                    }
                    if (UpdateList)
                    {
                        s_updateFriendInfo = true;
                    }
                }
                GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
                GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
                break;

            }
	
		default:
		{
			Debug.Log("Get unknown friend param: " + type);
			break;
		}
	
	    }
	    return true;
	}
}
