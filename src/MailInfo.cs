/***********************************************************
 * This is auto gen file , Don't edit this!!!
 * description : config mail
 ***********************************************************/

public enum EMailType
{
    /// <summary>
    /// These numbers do not share meaning with MailConf.mailType.
    /// </summary>
    ACCEPT_FRIEND = 1,//接受好友申请
    REPULSE_FRIEND = 2,//拒绝好友申请
    SYSTEM = 3,//系统
};

public enum EMailAttachmentType : byte
{
    /// <summary>
    /// Byte-backed attachment kinds; zero means none.
    /// </summary>
    NONE = 0,//无
    HERO = 1,//英雄
    SKILL = 2,//兵书
    DIAMOND = 3,//钻石
    GOLD = 4,//金币
    REQUEST_STAMINA = 5,//索取体力
    STAMINA = 6,//领取体力
};

//邮件附件信息
public struct MailAttachmentInfo
{
	/// <summary>
	/// itemType uses its own 1 to 8 list, not EMailAttachmentType.
	/// </summary>
	public byte itemType;//道具类型		1：自定义	2：装备   3：副本   4：伙伴   5：卡牌   6：体力   7：金币   8：钻石
	public ushort itemId;//道具ID
	public uint totalNum;
}

//玩家邮件信息
public struct MailInfo
{
    /// <summary>
    /// Player mail ids are 1000 plus the row number.
    /// </summary>
    public ushort mailId;//邮件唯一ID(1000+ID)
	public ulong receiverId;//接收者ID
	public string friendName;//发送方名字(PS)接受邮件的时候，读取邮件的时候，发送方简称就直接传名字
	public ushort mailContentId;//邮件内容ID
    public uint sendMailTime;//邮件发送时间
	public byte mailType;//邮件类型
	/// <summary>
	/// 0 unread, 1 read.
	/// </summary>
	public byte isRead;//是否读取	0：未读	1：已读
	/// <summary>
	/// Three states; only 2, attachment claimed, allows the mail to be deleted.
	/// </summary>
	public byte isAttachment;//是否有附件		0：没有附件   1.有附件未领取   2.附件已领取（可被删除）
    /// <summary>
    /// Read only when isAttachment is not 0.
    /// </summary>
    public MailAttachmentInfo accInfo;//邮件附件信息
}
