/*
 * Serializes client request messages into byte arrays. Each FormatCmd_ method allocates a new
 * array sized for its message, writes a 32-bit command code in the first four bytes and then its
 * fields in a fixed order, and stores the array in m_bytes. A caller picks one FormatCmd_ method
 * and then reads the result through ToBytes. A later FormatCmd_ call replaces the array rather
 * than appending to it. Multi-byte values come from BitConverter and so follow the platform byte
 * order, and variable-length parts carry a 2-byte length or count ahead of their data.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
/// <summary>
/// Each instance holds one message at a time. Reusing it for another message works because every
/// FormatCmd_ method reassigns m_bytes instead of writing into the old array.
/// </summary>
internal class ByteBuffer {
	/// <summary>
	/// Stays null until the first FormatCmd_ call. After that it is sized exactly to the last
	/// message built, so its Length is the message length.
	/// </summary>
	private byte[] m_bytes;

	/// <summary>
	/// Leaves m_bytes null, so calling ToBytes before any FormatCmd_ method returns null.
	/// </summary>
	public ByteBuffer(){}
	
	/// <summary>
	/// Returns the stored array itself, not a copy. Anything the caller writes into it shows
	/// through later ToBytes calls until the next FormatCmd_ call replaces the array.
	/// </summary>
	internal byte[] ToBytes()
	{
		return m_bytes;
	}

	/// <summary>
	/// Layout: 4-byte command, 2-byte openId length, openId bytes, 2-byte openKey length, openKey
	/// bytes. For example, openId "abc" and openKey "xy" give 4 + 2 + 3 + 2 + 2 = 13 bytes.
	/// </summary>
	internal void FormatCmd_ReqLogon(string openId_, string openKey_)
	{
		// Both lengths come from string.Length, the count of UTF-16 chars, and the same values
		// size the buffer and the copied spans below.
		ushort openID_len = (ushort)openId_.Length;
		ushort openKey_len = (ushort)openKey_.Length;
		int size = sizeof(uint) + sizeof(ushort) + openID_len + sizeof(ushort) + openKey_len;
		m_bytes = new byte[size];
		uint command = 0x12440000u;

		// p is the write offset. Each copy is followed by advancing p by exactly the number of
		// bytes copied, so fields sit back to back with no padding.
		int p = 0;
		Array.Copy(BitConverter.GetBytes(command), 0, m_bytes, p, sizeof(uint));
		p += sizeof(uint);
		Array.Copy(BitConverter.GetBytes(openID_len), 0, m_bytes, p, sizeof(ushort));
		p += sizeof(ushort);
		// Encodes the whole string to UTF-8 but copies only openID_len bytes into the slot
		// reserved for the id.
		Array.Copy(Encoding.UTF8.GetBytes(openId_), 0, m_bytes, p, openID_len);
		p += openID_len;
		Array.Copy(BitConverter.GetBytes(openKey_len), 0, m_bytes, p, sizeof(ushort));
		p += sizeof(ushort);
		Array.Copy(Encoding.UTF8.GetBytes(openKey_), 0, m_bytes, p, openKey_len);
		// p now equals size, which shows that every reserved byte was covered by a field.
		p += openKey_len;
	}
	
	/// <summary>
	/// Reads the static MainLogic.s_token, so that token must be set before this call. A null token
	/// throws at .Length.
	/// </summary>
	internal void FormatCmd_ReqLogonGW()
	{
		ushort token_len = (ushort)MainLogic.s_token.Length;
		
		// 6 is the 4-byte command plus the 2-byte token length prefix. An empty token gives a
		// 6-byte message with prefix 0.
		int size = 6 + token_len;
		m_bytes = new byte[size];
		
		uint command = 0x12410000u;
		int p = 0;
		Array.Copy(BitConverter.GetBytes(command), 0, m_bytes, p, sizeof(uint));
		p += sizeof(uint);
		Array.Copy(BitConverter.GetBytes(token_len), 0, m_bytes, p, sizeof(ushort));
		p += sizeof(ushort);
		Array.Copy(Encoding.UTF8.GetBytes(MainLogic.s_token), 0, m_bytes, p, token_len);
	}

	/// <summary>
	/// Unlike the logon message, both lengths here are measured on the UTF-8 encoding, so each
	/// prefix counts bytes and matches the span copied. For example, roleName "Ab" and an empty
	/// entertainCode give 4 + 1 + 2 + 2 + 2 + 0 = 11 bytes, ending with a zero prefix and no data.
	/// </summary>
	internal void FormatCmd_ReqCreateRole(byte roleType_, string roleName_, string entertainCode_)
	{
		// Casting to ushort means an encoding longer than 65535 bytes wraps the prefix. The buffer
		// size and the copy then use the wrapped value as well.
		ushort roleName_len = (ushort)Encoding.UTF8.GetBytes(roleName_).Length;
		ushort entertainCode_len = (ushort)Encoding.UTF8.GetBytes(entertainCode_).Length;
		int size = sizeof(uint) + sizeof(byte) + sizeof(ushort) + roleName_len + sizeof(ushort) + entertainCode_len;
		m_bytes = new byte[size];
		
		uint command = 0x12410002u;
		int p = 0;
		Array.Copy(BitConverter.GetBytes(command), 0, m_bytes, p, sizeof(uint));
		// The role type comes next as a single byte. The copy takes only the first byte of the
		// 2-byte short, which on a little-endian platform is the low byte and so holds the whole
		// byte value.
		p += sizeof(uint);
		//roleType
		Array.Copy(BitConverter.GetBytes((short)roleType_), 0, m_bytes, p, 1);
		p += sizeof(byte);
		Array.Copy(BitConverter.GetBytes(roleName_len), 0, m_bytes, p, sizeof(ushort));
		p += sizeof(ushort);
		Array.Copy(Encoding.UTF8.GetBytes(roleName_), 0, m_bytes, p, roleName_len);
		p += roleName_len;
		Array.Copy(BitConverter.GetBytes(entertainCode_len), 0, m_bytes, p, sizeof(ushort));
		p += sizeof(ushort);
		Array.Copy(Encoding.UTF8.GetBytes(entertainCode_), 0, m_bytes, p, entertainCode_len);
		p += entertainCode_len;
	}
	
	internal void FormatCmd_ReqTurnOnOffStamina(byte state_)
	{
		// 5 bytes: the command plus one byte for state_.
		m_bytes = new byte[4 + 1];
		int p = 0;
		uint command = 0x12410006u;
		Array.Copy(BitConverter.GetBytes(command), 0, m_bytes, p, sizeof(uint));
		p += sizeof(uint);
		// Widening to short and copying one byte puts state_ itself in the slot on a little-endian
		// platform.
		Array.Copy(BitConverter.GetBytes((short)state_), 0, m_bytes, p, 1);
		p += sizeof(byte);
		
	}

	/// <summary>
	/// Command-only message: just the 4 command bytes.
	/// </summary>
	internal void FormatCmd_ReqInstance()
	{
		m_bytes = new byte[4];
		uint command = 0x12410201u;
		Array.Copy(BitConverter.GetBytes(command), 0, m_bytes, 0, sizeof(uint));
	}

    /// <summary>
    /// Layout: command, 2-byte instanceId_, 2-byte item count, then 2 bytes per item. For example,
    /// 3 items give 6 + 6 + 2 = 14 bytes.
    /// </summary>
    internal void FormatCmd_ReqChallengeInstance(UInt16 instanceId_, List<UInt16> itemId_)
    {
        // 6 covers the command and instanceId_. The trailing 2 is the count field, which comes
        // before the items in the buffer.
        m_bytes = new byte[6 + (itemId_.Count * 2) + 2];
        int p = 0;
        uint command = 0x12410202u;
        Array.Copy(BitConverter.GetBytes(command), 0, m_bytes, p, sizeof(uint));
        p += sizeof(uint);
        Array.Copy(BitConverter.GetBytes(instanceId_), 0, m_bytes, p, sizeof(ushort));
        p += sizeof(ushort);

        // Count is an int, so GetBytes returns four bytes and only the first two are copied. On a
        // little-endian platform that is the low 16 bits, which match the entries written only
        // while the list holds fewer than 65536 items.
        Array.Copy(BitConverter.GetBytes(itemId_.Count), 0, m_bytes, p, sizeof(ushort));
        p += sizeof(ushort);
        // Items follow in list order, 2 bytes each, ending exactly at the end of the buffer.
        for (int i = 0; i < itemId_.Count; i++)
        {
            Array.Copy(BitConverter.GetBytes(itemId_[i]), 0, m_bytes, p, sizeof(ushort));
            p += sizeof(ushort);
        }
    }

	/// <summary>
	/// Layout: command, 2-byte count, 2 bytes per item. An empty array gives a 6-byte message with
	/// count 0.
	/// </summary>
	internal void FormatCmd_ReqEndlessChallenge(UInt16[] items)
	{
		m_bytes = new byte[6 + items.Length*2];
		int p = 0;
		uint command = 0x12410208u;
		Array.Copy(BitConverter.GetBytes(command), 0, m_bytes, p, sizeof(uint));
		p += sizeof(uint);
		
		// Only the low two bytes of the int Length are written, on a little-endian platform.
		Array.Copy(BitConverter.GetBytes(items.Length), 0, m_bytes, p, sizeof(UInt16));
		p += sizeof(UInt16);
		
		for (int idx = 0; idx < items.Length; ++idx)
		{
			Array.Copy(BitConverter.GetBytes(items[idx]), 0, m_bytes, p, sizeof(UInt16));
			p += sizeof(UInt16);
		}
	}

	/// <summary>
	/// 8 bytes: the command followed by the 4-byte score.
	/// </summary>
	internal void FormatCmd_ReqEndlessChallengeResult(UInt32 score_)
	{
		m_bytes = new byte[8];
		
		int p = 0;
		uint command = 0x12410209u;
		Array.Copy(BitConverter.GetBytes(command), 0, m_bytes, p, sizeof(uint));
		p += sizeof(uint);

		Array.Copy(BitConverter.GetBytes(score_), 0, m_bytes, p, sizeof(UInt32));
		p += sizeof(UInt32);
	}

	/// <summary>
	/// Command-only message of 4 bytes.
	/// </summary>
	internal void FormatCmd_ReqAssistFriendInstance()
	{
		m_bytes = new byte[4];
		int p = 0;

		uint command = 0x12410205u;
		Array.Copy(BitConverter.GetBytes(command), 0, m_bytes, p, sizeof(uint));
		p += sizeof(uint);
		
	}

	/// <summary>
	/// Command-only message of 4 bytes.
	/// </summary>
	internal void FormatCmd_ReqExtendFightTime()
	{
		m_bytes = new byte[4];
		int p = 0;
		
		uint command = 0x12410207u;
		Array.Copy(BitConverter.GetBytes(command), 0, m_bytes, p, sizeof(uint));
		p += sizeof(uint);
	}

    /// <summary>
    /// Command-only message of 4 bytes.
    /// </summary>
    internal void FormatCmd_ExtractDaily()
    {
        m_bytes = new byte[4];
        int p = 0;

        uint command = 0x12410508u;
        Array.Copy(BitConverter.GetBytes(command), 0, m_bytes, p, sizeof(uint));
        p += sizeof(uint);

    }

    //商城充值
    internal void FormatCmd_BuyVipReq(UInt16 shopId)
	{
		// 6 bytes: the command plus the 2-byte shopId.
		m_bytes = new byte[6];
		int p = 0;
		
		uint command = 0x12410509u;
		Array.Copy(BitConverter.GetBytes(command), 0, m_bytes, p, sizeof(uint));
		p += sizeof(uint);
		
		Array.Copy(BitConverter.GetBytes(shopId), 0, m_bytes, p, sizeof(UInt16));
		p += sizeof(UInt16);
	}
	
	//登陆领奖
	internal void FormatCmd_CommitLoginRewardReq(UInt16 rewardId)
	{
		// 6 bytes: the command plus the 2-byte rewardId.
		m_bytes = new byte[6];
		int p = 0;
		
		uint command = 0x12410008u;
		Array.Copy(BitConverter.GetBytes(command), 0, m_bytes, p, sizeof(uint));
		p += sizeof(uint);
		
		Array.Copy(BitConverter.GetBytes(rewardId), 0, m_bytes, p, sizeof(UInt16));
		p += sizeof(UInt16);
	}

	//VIP每日领取
	internal void FormatCmd_GetVIPDailygoldReq()
	{
		// Command-only message of 4 bytes.
		m_bytes = new byte[4];
		int p = 0;
		
		uint command = 0x1241050Au;
		Array.Copy(BitConverter.GetBytes(command), 0, m_bytes, p, sizeof(uint));
		p += sizeof(uint);
	}
	
	//战士统率解锁Req
	internal void FormatCmd_UNLOCK_CARD(UInt16 heroId)
	{
		// 6 bytes: the command plus the 2-byte heroId.
		m_bytes = new byte[6];
		int p = 0;
		
		uint command = 0x1241010Au;
		Array.Copy(BitConverter.GetBytes(command), 0, m_bytes, p, sizeof(uint));
		p += sizeof(uint);
		
		Array.Copy(BitConverter.GetBytes(heroId), 0, m_bytes, p, sizeof(UInt16));
		p += sizeof(UInt16);
	}
	
	//封神榜
	internal void FormatCmd_QueryKingReq(UInt64 charId)
	{
		// 12 bytes: the command plus the 8-byte charId.
		m_bytes = new byte[12];
		int p = 0;
		
		uint command = 0x12410901u;
		Array.Copy(BitConverter.GetBytes(command), 0, m_bytes, p, sizeof(uint));
		p += sizeof(uint);
		
		Array.Copy(BitConverter.GetBytes(charId), 0, m_bytes, p, sizeof(UInt64));
		p += sizeof(UInt64);
	}
	
	//封神榜所有层数
	internal void FormatCmd_QueryAllKingLevelReq()
	{
		// Command-only message of 4 bytes.
		m_bytes = new byte[4];
		int p = 0;
		
		uint command = 0x12410904u;
		Array.Copy(BitConverter.GetBytes(command), 0, m_bytes, p, sizeof(uint));
		p += sizeof(uint);
	}
	
	//挑战封神，开始
	internal void FormatCmd_ChallengeKingStartReq(UInt16 level, List<UInt16> items)
	{
		// 8 covers the command, the 2-byte level and the 2-byte count. For example, 2 items give 8
		// + 4 = 12 bytes.
		m_bytes = new byte[8 + items.Count*2];
		int p = 0;
		
		uint command = 0x12410902u;
		Array.Copy(BitConverter.GetBytes(command), 0, m_bytes, p, sizeof(uint));
		p += sizeof(uint);
		
		Array.Copy(BitConverter.GetBytes(level), 0, m_bytes, p, sizeof(UInt16));
		p += sizeof(UInt16);
		
		// Only the first two bytes of the int count are copied, which is the low 16 bits on a
		// little-endian platform.
		Array.Copy(BitConverter.GetBytes(items.Count), 0, m_bytes, p, sizeof(UInt16));
		p += sizeof(UInt16);
		
		for (int idx = 0; idx < items.Count; ++idx)
		{
			Array.Copy(BitConverter.GetBytes(items[idx]), 0, m_bytes, p, sizeof(UInt16));
			p += sizeof(UInt16);
		}
	}
	
	internal void FormatCmd_ReqChallengeKingResult(uint score_, UInt16 yellowCount_, UInt16 greenCount_, UInt16 blueCount_, UInt16 redCount_, UInt16 purpleCount_,
        UInt16 coinCount_, UInt16 redSkullCount_, UInt16 graySkullCount_, UInt16 commonCount_, UInt16 tenDspCount_)
	{
        // 6 + 4 + 2 × 9 = 28 bytes. That equals the 4-byte command, the 4-byte score and the ten
        // 2-byte counts written below, so the constant's split does not follow field boundaries
        // but the total matches.
        int size = 6 + sizeof(uint) +sizeof(UInt16)*9;
		m_bytes = new byte[size];
		
		int p = 0;
		uint command = 0x12410903u;
		Array.Copy(BitConverter.GetBytes(command), 0, m_bytes, p, sizeof(uint));
		p += sizeof(uint);
		
		Array.Copy(BitConverter.GetBytes(score_), 0, m_bytes, p, sizeof(UInt32));
		p += sizeof(UInt32);
		
		// The ten counts follow in parameter order, 2 bytes each. Reordering these copies changes
		// the message layout.
		Array.Copy(BitConverter.GetBytes(yellowCount_), 0, m_bytes, p, sizeof(UInt16));
		p += sizeof(UInt16);
		
		Array.Copy(BitConverter.GetBytes(greenCount_), 0, m_bytes, p, sizeof(UInt16));
		p += sizeof(UInt16);
		
		Array.Copy(BitConverter.GetBytes(blueCount_), 0, m_bytes, p, sizeof(UInt16));
		p += sizeof(UInt16);
		
		Array.Copy(BitConverter.GetBytes(redCount_), 0, m_bytes, p, sizeof(UInt16));
		p += sizeof(UInt16);
		
		Array.Copy(BitConverter.GetBytes(purpleCount_), 0, m_bytes, p, sizeof(UInt16));
		p += sizeof(UInt16);

        Array.Copy(BitConverter.GetBytes(coinCount_), 0, m_bytes, p, sizeof(UInt16));
        p += sizeof(UInt16);

        Array.Copy(BitConverter.GetBytes(redSkullCount_), 0, m_bytes, p, sizeof(UInt16));
        p += sizeof(UInt16);

        Array.Copy(BitConverter.GetBytes(graySkullCount_), 0, m_bytes, p, sizeof(UInt16));
        p += sizeof(UInt16);

        Array.Copy(BitConverter.GetBytes(commonCount_), 0, m_bytes, p, sizeof(UInt16));
        p += sizeof(UInt16);

        Array.Copy(BitConverter.GetBytes(tenDspCount_), 0, m_bytes, p, sizeof(UInt16));
        p += sizeof(UInt16);
	}


	//战士技能解锁Req
	internal void FormatCmd_UNLOCK_SKILL(UInt16 heroId, UInt16 skillId)
	{
		// 8 bytes: the command, the 2-byte heroId and the 2-byte skillId.
		m_bytes = new byte[8];
		int p = 0;
		
		uint command = 0x12410705u;
		Array.Copy(BitConverter.GetBytes(command), 0, m_bytes, p, sizeof(uint));
		p += sizeof(uint);
		
		Array.Copy(BitConverter.GetBytes(heroId), 0, m_bytes, p, sizeof(UInt16));
		p += sizeof(UInt16);
		
		Array.Copy(BitConverter.GetBytes(skillId), 0, m_bytes, p, sizeof(UInt16));
		p += sizeof(UInt16);
	}
	
	//战士统率强化Req
	internal void FormatCmd_STRENGTHEN_CARD(UInt16 heroId, byte type)
	{
		// 7 bytes: the command, the 2-byte heroId and a 1-byte type.
		m_bytes = new byte[7];
		int p = 0;
		
		uint command = 0x1241010Bu;
		Array.Copy(BitConverter.GetBytes(command), 0, m_bytes, p, sizeof(uint));
		p += sizeof(uint);
		
		Array.Copy(BitConverter.GetBytes(heroId), 0, m_bytes, p, sizeof(UInt16));
		p += sizeof(UInt16);
		
		// type is widened to UInt16 and one byte is copied. On a little-endian platform that byte
		// is type itself.
		Array.Copy(BitConverter.GetBytes((UInt16)type), 0, m_bytes, p, 1);
		p += 1;
	}
	
	//战士技能强化Req
	internal void FormatCmd_STRENGTHEN_SKILL(UInt16 heroId, UInt16 skillId, byte type)
	{
		// 9 bytes: the command, heroId, skillId and a 1-byte type.
		m_bytes = new byte[9];
		int p = 0;
		
		uint command = 0x12410706u;
		Array.Copy(BitConverter.GetBytes(command), 0, m_bytes, p, sizeof(uint));
		p += sizeof(uint);
		
		Array.Copy(BitConverter.GetBytes(heroId), 0, m_bytes, p, sizeof(UInt16));
		p += sizeof(UInt16);
		
		Array.Copy(BitConverter.GetBytes(skillId), 0, m_bytes, p, sizeof(UInt16));
		p += sizeof(UInt16);
		
		Array.Copy(BitConverter.GetBytes((UInt16)type), 0, m_bytes, p, 1);
		p += 1;
	}

	internal void FormatCmd_ReqChallengeResult(byte result_, uint score_, UInt16 yellowCount_, UInt16 greenCount_,
                                               UInt16 blueCount_, UInt16 redCount_, UInt16 purpleCount_,
                                               UInt16 coinCount_, UInt16 redSkullCount_, UInt16 graySkullCount_, UInt16 commonCount_,
                                               UInt16 tenDspCount_, UInt16 yellowCount2_, UInt16 greenCount2_,
                                               UInt16 blueCount2_, UInt16 redCount2_)
	{
		// 6 + 1 + 4 + 26 = 37 bytes, the same total as the 4-byte command, 1-byte result, 4-byte
		// score and fourteen 2-byte counts written below.
		int size = 6 + sizeof(byte) + sizeof(uint) + sizeof(UInt16)*13;
		m_bytes = new byte[size];
		
		int p = 0;
		uint command = 0x12410203u;
		Array.Copy(BitConverter.GetBytes(command), 0, m_bytes, p, sizeof(uint));
		p += sizeof(uint);
		
		// result_ takes one byte, so the score that follows starts at offset 5 and is not 4-byte
		// aligned.
		Array.Copy(BitConverter.GetBytes((UInt16)result_), 0, m_bytes, p, sizeof(byte));
		p += sizeof(byte);
		
		Array.Copy(BitConverter.GetBytes(score_), 0, m_bytes, p, sizeof(UInt32));
		p += sizeof(UInt32);
		
		Array.Copy(BitConverter.GetBytes(yellowCount_), 0, m_bytes, p, sizeof(UInt16));
		p += sizeof(UInt16);
		
		Array.Copy(BitConverter.GetBytes(greenCount_), 0, m_bytes, p, sizeof(UInt16));
		p += sizeof(UInt16);
		
		Array.Copy(BitConverter.GetBytes(blueCount_), 0, m_bytes, p, sizeof(UInt16));
		p += sizeof(UInt16);
		
		Array.Copy(BitConverter.GetBytes(redCount_), 0, m_bytes, p, sizeof(UInt16));
		p += sizeof(UInt16);

        Array.Copy(BitConverter.GetBytes(purpleCount_), 0, m_bytes, p, sizeof(UInt16));
        p += sizeof(UInt16);

        Array.Copy(BitConverter.GetBytes(coinCount_), 0, m_bytes, p, sizeof(UInt16));
        p += sizeof(UInt16);

        Array.Copy(BitConverter.GetBytes(redSkullCount_), 0, m_bytes, p, sizeof(UInt16));
        p += sizeof(UInt16);

        Array.Copy(BitConverter.GetBytes(graySkullCount_), 0, m_bytes, p, sizeof(UInt16));
        p += sizeof(UInt16);

        Array.Copy(BitConverter.GetBytes(commonCount_), 0, m_bytes, p, sizeof(UInt16));
        p += sizeof(UInt16);

        Array.Copy(BitConverter.GetBytes(tenDspCount_), 0, m_bytes, p, sizeof(UInt16));
        p += sizeof(UInt16);

        // The second group of four colour counts follows tenDspCount_ and ends the message at
        // offset 37.
        Array.Copy(BitConverter.GetBytes(yellowCount2_), 0, m_bytes, p, sizeof(UInt16));
        p += sizeof(UInt16);

        Array.Copy(BitConverter.GetBytes(greenCount2_), 0, m_bytes, p, sizeof(UInt16));
        p += sizeof(UInt16);

        Array.Copy(BitConverter.GetBytes(blueCount2_), 0, m_bytes, p, sizeof(UInt16));
        p += sizeof(UInt16);

        Array.Copy(BitConverter.GetBytes(redCount2_), 0, m_bytes, p, sizeof(UInt16));
        p += sizeof(UInt16);
	}

	internal void FormatCmd_ReqReliveTimes(byte times_)
	{
		// 5 bytes: the command plus one byte for times_.
		m_bytes = new byte[4 + sizeof(byte)];
		
		int p = 0;
		uint command = 0x12410204u;
		Array.Copy(BitConverter.GetBytes(command), 0, m_bytes, p, sizeof(uint));
		p += sizeof(uint);
		
		Array.Copy(BitConverter.GetBytes((UInt16)times_), 0, m_bytes, p, sizeof(byte));
		p += sizeof(byte);
	}
	
	//兵种升级
	internal void FormatCmd_ReqSoliderLvUp(byte itemType_, UInt16 lvUpSoliderSubId_, UInt16[] soliderSubId_)
	{
		// This is the byte length of the id list, 2 per id. The ushort cast wraps past 32767 ids,
		// which would leave the buffer shorter than the loop writes and make Array.Copy throw.
		ushort soliderLen_ = (ushort)(soliderSubId_.Length*sizeof(ushort));
		// 9 covers the command, 1-byte itemType_, 2-byte level-up id and 2-byte count. For
		// example, 2 ids give 9 + 4 = 13 bytes.
		m_bytes = new byte[9 + soliderLen_];
		
		int p = 0;
		uint command = 0x12410104u;
		Array.Copy(BitConverter.GetBytes(command), 0, m_bytes, p, sizeof(uint));
		p += sizeof(uint);
		
		Array.Copy(BitConverter.GetBytes((UInt16)itemType_), 0, m_bytes, p, sizeof(byte));
		p += sizeof(byte);
		
		Array.Copy(BitConverter.GetBytes(lvUpSoliderSubId_), 0, m_bytes, p, sizeof(UInt16));
		p += sizeof(UInt16);
		
		Array.Copy(BitConverter.GetBytes(soliderSubId_.Length), 0, m_bytes, p, sizeof(UInt16));
		p += sizeof(UInt16);
		
		for (int idx = 0; idx < soliderSubId_.Length; ++idx)
		{
			Array.Copy(BitConverter.GetBytes(soliderSubId_[idx]), 0, m_bytes, p, sizeof(UInt16));
			p += sizeof(UInt16);
		}
	}
	
	//兵种转职
	internal void FormatCmd_ReqSoliderEvolution(byte itemType_, UInt16 evolutionSoliderSubId_)
	{
		// 7 bytes: the command, 1-byte itemType_ and the 2-byte id.
		m_bytes = new byte[7];
		
		int p = 0;
		uint command = 0x12410105u;
		Array.Copy(BitConverter.GetBytes(command), 0, m_bytes, p, sizeof(uint));
		p += sizeof(uint);
		
		Array.Copy(BitConverter.GetBytes((UInt16)itemType_), 0, m_bytes, p, sizeof(byte));
		p += sizeof(byte);
		
		Array.Copy(BitConverter.GetBytes(evolutionSoliderSubId_), 0, m_bytes, p, sizeof(UInt16));
		p += sizeof(UInt16);
	}
	
	//兵种卖出
	internal void FormatCmd_ReqSaleSolider(byte itemType_, UInt16[] soliderId_)
	{
		ushort soliderLen_ = (ushort)(soliderId_.Length*sizeof(ushort));
		// 7 covers the command, 1-byte itemType_ and 2-byte count. For example, 3 ids give 7 + 6 =
		// 13 bytes.
		m_bytes = new byte[7 + soliderLen_];
		
		int p = 0;
		uint command = 0x12410106u;
		Array.Copy(BitConverter.GetBytes(command), 0, m_bytes, p, sizeof(uint));
		p += sizeof(uint);
		
		Array.Copy(BitConverter.GetBytes((UInt16)itemType_), 0, m_bytes, p, sizeof(byte));
		p += sizeof(byte);
		
		Array.Copy(BitConverter.GetBytes(soliderId_.Length), 0, m_bytes, p, sizeof(UInt16));
		p += sizeof(UInt16);
		
		for (int idx = 0; idx < soliderId_.Length; ++idx)
		{
			Array.Copy(BitConverter.GetBytes(soliderId_[idx]), 0, m_bytes, p, sizeof(UInt16));
			p += sizeof(UInt16);
		}
	}

	/// <summary>
	/// Each PropsInfo entry takes 4 bytes: propsId, then propsNum, with only the first two bytes of
	/// each GetBytes result copied. For example, 2 entries give 7 + 8 = 15 bytes.
	/// </summary>
	internal void FormatCmd_ReqSaleTribute(byte itemType_, PropsInfo[] PropsData_)
	{
		ushort propsLen_ = (ushort)(PropsData_.Length*(sizeof(UInt16)*2));
		m_bytes = new byte[7 + propsLen_];
		
		int p = 0;
		uint command = 0x12410107u;
		Array.Copy(BitConverter.GetBytes(command), 0, m_bytes, p, sizeof(uint));
		p += sizeof(uint);
		
		Array.Copy(BitConverter.GetBytes((UInt16)itemType_), 0, m_bytes, p, sizeof(byte));
		p += sizeof(byte);
		
		Array.Copy(BitConverter.GetBytes(PropsData_.Length), 0, m_bytes, p, sizeof(UInt16));
		p += sizeof(UInt16);
		
		for (int idx = 0; idx < PropsData_.Length; ++idx)
		{
			Array.Copy(BitConverter.GetBytes(PropsData_[idx].propsId), 0, m_bytes, p, sizeof(UInt16));
			p += sizeof(UInt16);
			
			Array.Copy(BitConverter.GetBytes(PropsData_[idx].propsNum), 0, m_bytes, p, sizeof(UInt16));
			p += sizeof(UInt16);
		}
	}
	
	//兵种换装备
	internal void FormatCmd_ReqChangeEquip(UInt16 petSubId_, byte equipType_, UInt16 equipSubId_)
	{
		// 2 + 1 + 2 = 5 bytes for petSubId_, equipType_ and equipSubId_, making 9 with the
		// command.
		ushort subLen_ = (ushort)(sizeof(UInt16) + sizeof(byte) + sizeof(UInt16));
		m_bytes = new byte[4 + subLen_];
		
		int p = 0;
		uint command = 0x12410108u;
		Array.Copy(BitConverter.GetBytes(command), 0, m_bytes, p, sizeof(uint));
		p += sizeof(uint);
		
		Array.Copy(BitConverter.GetBytes(petSubId_), 0, m_bytes, p, sizeof(UInt16));
		p += sizeof(UInt16);
		
		// equipType_ is written as one byte, so equipSubId_ starts at offset 7.
		Array.Copy(BitConverter.GetBytes((UInt16)equipType_), 0, m_bytes, p, sizeof(byte));
		p += sizeof(byte);
		
		Array.Copy(BitConverter.GetBytes(equipSubId_), 0, m_bytes, p, sizeof(UInt16));
		p += sizeof(UInt16);
	}
	
	//出兵位置
	internal void FormatCmd_ReqFormationInfo(FormationInfo[] formationData_)
	{
		// Each formation entry takes 3 bytes: a 2-byte SubId and a 1-byte Caption. For example, 4
		// entries give 6 + 12 = 18 bytes.
		ushort size_ = (ushort)(formationData_.Length*(sizeof(UInt16) + sizeof(byte)));
		m_bytes = new byte[6 + size_];
		
		int p = 0;
		uint command = 0x12410103u;
		Array.Copy(BitConverter.GetBytes(command), 0, m_bytes, p, sizeof(uint));
		p += sizeof(uint);
		
		Array.Copy(BitConverter.GetBytes(formationData_.Length), 0, m_bytes, p, sizeof(UInt16));
		p += sizeof(UInt16);
		
		for (int idx = 0; idx < formationData_.Length; ++idx)
		{
			Array.Copy(BitConverter.GetBytes(formationData_[idx].SubId), 0, m_bytes, p, sizeof(UInt16));
			p += sizeof(UInt16);
			
			// Caption is cast to short and only its first byte is kept. That byte carries the
			// value on a little-endian platform when the value fits in one byte.
			Array.Copy(BitConverter.GetBytes((short)formationData_[idx].Caption), 0, m_bytes, p, sizeof(byte));
			p += sizeof(byte);
		}
	}

	//可加好友列表
	internal void FormatCmd_ReqGainFriend()
	{
		// Command-only message of 4 bytes.
		m_bytes = new byte[4];
		
		int p = 0;
		uint command = 0x12410301u;
		Array.Copy(BitConverter.GetBytes(command), 0, m_bytes, p, sizeof(uint));
		p += sizeof(uint);
	}
	
	//好友申请列表
	internal void FormatCmd_ReqApplyFriend()
	{
		// Command-only message of 4 bytes.
		m_bytes = new byte[4];
		
		int p = 0;
		uint command = 0x12410302u;
		Array.Copy(BitConverter.GetBytes(command), 0, m_bytes, p, sizeof(uint));
		p += sizeof(uint);
	}

	//删除好友
	internal void FormatCmd_ReqDeleteFriend(UInt64 friendId_)
	{
		// 12 bytes: the command plus the 8-byte friendId_.
		m_bytes = new byte[4 + sizeof(UInt64)];
		
		int p = 0;
		uint command = 0x12410304u;
		Array.Copy(BitConverter.GetBytes(command), 0, m_bytes, p, sizeof(uint));
		p += sizeof(uint);
		
		Array.Copy(BitConverter.GetBytes(friendId_), 0, m_bytes, p, sizeof(UInt64));
		p += sizeof(UInt64);
	}
	
	//请求添加好友
	internal void FormatCmd_ReqAddFriend(UInt64 friendId_)
	{
		// Same 12-byte layout as the delete message; only the command code differs.
		m_bytes = new byte[4 + sizeof(UInt64)];
		
		int p = 0;
		uint command = 0x12410303u;
		Array.Copy(BitConverter.GetBytes(command), 0, m_bytes, p, sizeof(uint));
		p += sizeof(uint);
		
		Array.Copy(BitConverter.GetBytes(friendId_), 0, m_bytes, p, sizeof(UInt64));
		p += sizeof(UInt64);
	}
	
	//回应请求添加好友
	internal void FormatCmd_ReqOpApplyFriend(UInt64 friendId_, byte opApply_)
	{
		// 13 bytes: the command, the 8-byte friendId_ and a 1-byte opApply_.
		m_bytes = new byte[4 + sizeof(UInt64) + sizeof(byte)];
		
		int p = 0;
		uint command = 0x12410305u;
		Array.Copy(BitConverter.GetBytes(command), 0, m_bytes, p, sizeof(uint));
		p += sizeof(uint);
		
		Array.Copy(BitConverter.GetBytes(friendId_), 0, m_bytes, p, sizeof(UInt64));
		p += sizeof(UInt64);
		
		Array.Copy(BitConverter.GetBytes((UInt16)opApply_), 0, m_bytes, p, sizeof(byte));
		p += sizeof(byte);
	}
	
	//搜索好友
	internal void FormatCmd_ReqSearchFriend(UInt64 friendId_)
	{
		// Same 12-byte layout as the add and delete friend messages, with its own command code.
		m_bytes = new byte[4 + sizeof(UInt64)];
		
		int p = 0;
		uint command = 0x12410306u;
		Array.Copy(BitConverter.GetBytes(command), 0, m_bytes, p, sizeof(uint));
		p += sizeof(uint);
		
		Array.Copy(BitConverter.GetBytes(friendId_), 0, m_bytes, p, sizeof(UInt64));
		p += sizeof(UInt64);
	}

	//提交任务
	internal void FormatCmd_ReqCommitTask(uint taskId_)
	{
		// 8 bytes: the command plus the 4-byte taskId_.
		m_bytes = new byte[8];
		int p = 0;
		
		uint command = 0x12410403u;
		Array.Copy(BitConverter.GetBytes(command), 0, m_bytes, p, sizeof(uint));
		p += sizeof(uint);
		
		Array.Copy(BitConverter.GetBytes(taskId_), 0, m_bytes, p, sizeof(uint));
		p += sizeof(uint);
	}

	//邮件列表请求
	internal void FormatCmd_MailList()
	{
		// Command-only message of 4 bytes.
		m_bytes = new byte[4];
		int p = 0;
		
		uint command = 0x12410601u;
		Array.Copy(BitConverter.GetBytes(command), 0, m_bytes, p, sizeof(uint));
		p += sizeof(uint);
	}
	
	//读取单封邮件
	internal void FormatCmd_ReadOneMail(UInt16 mailId_)
	{
		// 6 bytes: the command plus the 2-byte mailId_. The delete and accept messages below share
		// this layout.
		m_bytes = new byte[6];
		int p = 0;
		
		uint command = 0x12410602u;
		Array.Copy(BitConverter.GetBytes(command), 0, m_bytes, p, sizeof(uint));
		p += sizeof(uint);
		
		Array.Copy(BitConverter.GetBytes(mailId_), 0, m_bytes, p, sizeof(UInt16));
		p += sizeof(UInt16);
	}
	
	//删除单封邮件
	internal void FormatCmd_DeleteOneMail(UInt16 mailId_)
	{
		// Differs from the read message only in its command code.
		m_bytes = new byte[6];
		int p = 0;
		
		uint command = 0x12410603u;
		Array.Copy(BitConverter.GetBytes(command), 0, m_bytes, p, sizeof(uint));
		p += sizeof(uint);
		
		Array.Copy(BitConverter.GetBytes(mailId_), 0, m_bytes, p, sizeof(UInt16));
		p += sizeof(UInt16);
	}
	
	//领取单封多媒体邮件
	internal void FormatCmd_AcceptOneMail(UInt16 mailId_)
	{
		// Differs from the read message only in its command code.
		m_bytes = new byte[6];
		int p = 0;
		
		uint command = 0x12410604u;
		Array.Copy(BitConverter.GetBytes(command), 0, m_bytes, p, sizeof(uint));
		p += sizeof(uint);
		
		Array.Copy(BitConverter.GetBytes(mailId_), 0, m_bytes, p, sizeof(UInt16));
		p += sizeof(UInt16);
	}

	//赠送体力
	internal void FormatCmd_PresentStamina(UInt64 friendSubId_)
	{
		// 12 bytes: the command plus the 8-byte friend id.
		m_bytes = new byte[12];
		int p = 0;
		
		uint command = 0x12410605u;
		Array.Copy(BitConverter.GetBytes(command), 0, m_bytes, p, sizeof(uint));
		p += sizeof(uint);
		
		Array.Copy(BitConverter.GetBytes(friendSubId_), 0, m_bytes, p, sizeof(UInt64));
		p += sizeof(UInt64);
	}
	
	//索要体力
	internal void FormatCmd_DemandStamina(UInt64 friendSubId_)
	{
		// Same layout as the present-stamina message, with its own command code.
		m_bytes = new byte[12];
		int p = 0;
		
		uint command = 0x12410606u;
		Array.Copy(BitConverter.GetBytes(command), 0, m_bytes, p, sizeof(uint));
		p += sizeof(uint);
		
		Array.Copy(BitConverter.GetBytes(friendSubId_), 0, m_bytes, p, sizeof(UInt64));
		p += sizeof(UInt64);
	}

	//购买好友位
	internal void FormatCmd_ReqModifyFriendMaxNum()
	{
		// Command-only message of 4 bytes.
		m_bytes = new byte[4];
		uint command = 0x12410501u;
		Array.Copy(BitConverter.GetBytes(command), 0, m_bytes, 0, sizeof(uint));
	}

	//购买统将位
	internal void FormatCmd_ReqModifyCardMaxNum()
	{
		// Command-only message of 4 bytes.
		m_bytes = new byte[4];
		uint command = 0x12410502u;
		Array.Copy(BitConverter.GetBytes(command), 0, m_bytes, 0, sizeof(uint));
	}

	//抽取统帅
	internal void FormatCmd_ReqExtractCard(byte type_)
	{
		// 5 bytes: the command plus one type byte.
		m_bytes = new byte[4 + sizeof(byte)];
		int p = 0;
		uint command = 0x12410503u;
		Array.Copy(BitConverter.GetBytes(command), 0, m_bytes, p, sizeof(uint));
		p += sizeof(uint);
		// The byte is stored directly rather than through BitConverter, so this field does not
		// depend on byte order.
		m_bytes[p] = type_;
	}

	//抽取技能
	internal void FormatCmd_ReqExtractSkill(byte type_)
	{
		// Same 5-byte layout as the card extraction message, with its own command code.
		m_bytes = new byte[4 + sizeof(byte)];
		int p = 0;
		uint command = 0x12410505u;
		Array.Copy(BitConverter.GetBytes(command), 0, m_bytes, p, sizeof(uint));
		p += sizeof(uint);
		m_bytes[p] = type_;
	}

	//体力购买
	internal void FormatCmd_PowerBuy()
	{
		// Command-only message of 4 bytes.
		m_bytes = new byte[4];
		int p = 0;
		uint command = 0x12410507u;
		Array.Copy(BitConverter.GetBytes(command), 0, m_bytes, p, sizeof(uint));
		p += sizeof(uint);
	}
	
	//金币购买
	internal void FormatCmd_GoldBuy(UInt16 itemId_)
	{
		// 6 bytes: the command plus the 2-byte itemId_.
		m_bytes = new byte[4 + sizeof(UInt16)];
		int p = 0;
		
		uint command = 0x12410506u;
		Array.Copy(BitConverter.GetBytes(command), 0, m_bytes, p, sizeof(uint));
		p += sizeof(uint);
		

		Array.Copy(BitConverter.GetBytes(itemId_), 0, m_bytes, p, sizeof(UInt16));
		p += sizeof(UInt16);
	}


	internal void FormatCmd_ReqBuy(string receipt_)
	{
		// The buffer is sized from the receipt's character count. 6 covers the command and the
		// 2-byte length prefix, so a 10-character receipt gives 16 bytes.
		uint size = (uint)receipt_.Length;
		m_bytes = new byte[6 + size];
		int p = 0;

		uint command = 0x12410504u;
		Array.Copy(BitConverter.GetBytes(command), 0, m_bytes, p, sizeof(uint));
		p += sizeof(uint);
		
		ushort receipt_len = (ushort)receipt_.Length;
		Array.Copy(BitConverter.GetBytes(receipt_len), 0, m_bytes, p, sizeof(UInt16));
		p += sizeof(UInt16);
		// Copies receipt_len bytes of the UTF-8 encoding into the slot right after the prefix,
		// filling the buffer to its end.
		Array.Copy(Encoding.UTF8.GetBytes(receipt_), 0, m_bytes, p, (int)receipt_len);
	}

	//物品升级
	internal void FormatCmd_ReqLvUp(byte itemType_, UInt64 lvUpItemSubId_, UInt64[] itemSubId_)
	{
		// Each id takes 8 bytes. 7 + 8 = 15 covers the command, 1-byte itemType_, 8-byte level-up
		// id and 2-byte count, so 3 ids give 15 + 24 = 39 bytes.
		ushort itemLen_ = (ushort)(itemSubId_.Length*sizeof(UInt64));
		m_bytes = new byte[7 + sizeof(UInt64) + itemLen_];
		
		int p = 0;
		uint command = 0x12410702u;
		Array.Copy(BitConverter.GetBytes(command), 0, m_bytes, p, sizeof(uint));
		p += sizeof(uint);

		Array.Copy(BitConverter.GetBytes((UInt16)itemType_), 0, m_bytes, p, sizeof(byte));
		p += sizeof(byte);
		
		Array.Copy(BitConverter.GetBytes(lvUpItemSubId_), 0, m_bytes, p, sizeof(UInt64));
		p += sizeof(UInt64);
		
		Array.Copy(BitConverter.GetBytes(itemSubId_.Length), 0, m_bytes, p, sizeof(UInt16));
		p += sizeof(UInt16);
		
		for (int idx = 0; idx < itemSubId_.Length; ++idx)
		{
			Array.Copy(BitConverter.GetBytes(itemSubId_[idx]), 0, m_bytes, p, sizeof(UInt64));
			p += sizeof(UInt64);
		}
	}

	//技能出售
	internal void FormatCmd_ReqSaleSkill(System.Collections.Generic.List<ulong> skillId_)
	{
		// 6 covers the command and 2-byte count, plus 8 bytes per skill id. For example, 2 ids
		// give 22 bytes.
		ushort size = (ushort)(skillId_.Count*sizeof(ulong));
		m_bytes = new byte[6 + size];

		int p = 0;
		uint command = 0x12410701u;
		Array.Copy(BitConverter.GetBytes(command), 0, m_bytes, p, sizeof(uint));
		p += sizeof(uint);

		// Only the first two bytes of the int Count are written, which is the low 16 bits on a
		// little-endian platform.
		Array.Copy(BitConverter.GetBytes(skillId_.Count), 0, m_bytes, p, sizeof(UInt16));
		p += sizeof(UInt16);

		for (int idx = 0; idx < skillId_.Count; ++idx)
		{
			Array.Copy(BitConverter.GetBytes(skillId_[idx]), 0, m_bytes, p, sizeof(ulong));
			p += sizeof(ulong);
		}
	}

	//切换背包英雄
	internal void FormatCmd_ChangeCurrentHero(UInt16 heroId_)
	{
		// 6 bytes: the command plus the 2-byte heroId_.
		m_bytes = new byte[6];
		int p = 0;
		
		uint command = 0x12410109u;
		Array.Copy(BitConverter.GetBytes(command), 0, m_bytes, p, sizeof(uint));
		p += sizeof(uint);
		
		Array.Copy(BitConverter.GetBytes(heroId_), 0, m_bytes, p, sizeof(UInt16));
		p += sizeof(UInt16);
	}
	
	//切换英雄技能
	internal void FormatCmd_ReqSwitchHeroSkill(UInt64 heroSubId_, UInt64[] skillId_)
	{
		// Byte length of the skill id list, 8 per id. The ushort cast wraps past 8191 ids.
		ushort size = (ushort)(skillId_.Length*sizeof(UInt64));
		// The command and count account for 6, and the 8-byte hero id is added separately. For
		// example, 2 skills give 6 + 16 + 8 = 30 bytes, with the hero id before the count.
		m_bytes = new byte[6 + size + sizeof(UInt64)];
		
		int p = 0;
		uint command = 0x12410704u;
		Array.Copy(BitConverter.GetBytes(command), 0, m_bytes, p, sizeof(uint));
		p += sizeof(uint);
		
		Array.Copy(BitConverter.GetBytes(heroSubId_), 0, m_bytes, p, sizeof(UInt64));
		p += sizeof(UInt64);

		Array.Copy(BitConverter.GetBytes(skillId_.Length), 0, m_bytes, p, sizeof(UInt16));
		p += sizeof(UInt16);

		for (int idx = 0; idx < skillId_.Length; ++idx)
		{
			Array.Copy(BitConverter.GetBytes(skillId_[idx]), 0, m_bytes, p, sizeof(ulong));
			p += sizeof(ulong);
		}
	}
	
	//换一换好友列表
	internal void FormatCmd_ReqMoreFriend()
	{
		// Command-only message of 4 bytes.
		m_bytes = new byte[4];
		uint command = 0x12410308u;
		Array.Copy(BitConverter.GetBytes(command), 0, m_bytes, 0, sizeof(uint));
	}

	//新手引导
	internal void FormatCmd_ChangeNewbieGuideStep(UInt16 newbieguideStep_)
	{
		// 6 bytes: the command plus the 2-byte newbie guide step.
		m_bytes = new byte[6];
		int p = 0;
		
		uint command = 0x12410801u;
		Array.Copy(BitConverter.GetBytes(command), 0, m_bytes, p, sizeof(uint));
		p += sizeof(uint);
		
		Array.Copy(BitConverter.GetBytes(newbieguideStep_), 0, m_bytes, p, sizeof(UInt16));
		p += sizeof(UInt16);
	}

	/// <summary>
	/// The token bytes are copied unchanged, with no text encoding, after a 2-byte length prefix.
	/// An empty array gives a 6-byte message.
	/// </summary>
	internal void FormatCmd_UpdateDeviceToken(byte[] newToken_)
	{
		// The ushort cast wraps for arrays longer than 65535 bytes, and both the buffer size and
		// the copy use the wrapped length.
		ushort devicetoken_len = (ushort)newToken_.Length;
		m_bytes = new byte[6 + devicetoken_len];
		
		uint command = 0x12410007u;
		int p = 0;
		Array.Copy(BitConverter.GetBytes(command), 0, m_bytes, p, sizeof(uint));
		p += sizeof(uint);
		Array.Copy(BitConverter.GetBytes(devicetoken_len), 0, m_bytes, p, sizeof(ushort));
		p += sizeof(ushort);
		Array.Copy(newToken_, 0, m_bytes, p, devicetoken_len);
	}
	
	internal void FormatCmd_QueryAchieve()
	{
		// Command-only message of 4 bytes.
		m_bytes = new byte[4];
		uint command = 0x12410401u;
		Array.Copy(BitConverter.GetBytes(command), 0, m_bytes, 0, sizeof(uint));
	}

	//请求活动数据
	internal void FormatCmd_QueryActivity()
	{
		// Command-only message of 4 bytes.
		m_bytes = new byte[4];
		uint command = 0x12410404u;
		Array.Copy(BitConverter.GetBytes(command), 0, m_bytes, 0, sizeof(uint));
	}

	//请求提交活动
	internal void FormatCmd_CommitActivity(uint activityId)
	{
		// 8 bytes: the command plus the 4-byte activityId.
		m_bytes = new byte[8];
		uint command = 0x12410405u;
		int offset = 0;
		Array.Copy(BitConverter.GetBytes(command), 0, m_bytes, 0, sizeof(uint));
		offset += sizeof(uint);
		Array.Copy(BitConverter.GetBytes(activityId), 0, m_bytes, offset, sizeof(uint));
		offset += sizeof(uint);
	}

	//触发前端日志
	internal void FormatCmd_UILogReq(UInt16 uiLogId)
	{
		// 6 bytes: the command plus the 2-byte uiLogId, written at offset 4.
		m_bytes = new byte[6];
		uint command = 0x12410009u;
		Array.Copy(BitConverter.GetBytes(command), 0, m_bytes, 0, sizeof(uint));
		int offset = sizeof(uint);
		Array.Copy(BitConverter.GetBytes(uiLogId), 0, m_bytes, offset, sizeof(UInt16));
		offset += sizeof(UInt16);
	}
}
