/***********************************************************
 * This is auto gen file , Don't edit this!!!
 * description : config mail
 ***********************************************************/

public struct MailConf
{//邮件内容表
	/// <summary>
	/// Template ids are 2000 plus the row number, while player mail ids use 1000 plus.
	/// </summary>
	public ushort mailId;//邮件模板唯一ID(2000+ID)
	public byte mailType;//邮件类型	1：加好友		 2：点赞	3：逃跑  4：打死怪物	5：闯关失败	 6：驱散好友	7：系统	8：好友赠送 	9：好友请求赠送秘缘
	public string strContent;//当邮件Type 为 1、2、3、4、5、6、7、8 时，邮件模板填充内容（此处不需要填，写在逻辑里的） 当邮件Type 为 9时，邮件模板填写赠送的次数
	/// <summary>
	/// Read only when mailType is 9: 0 can be claimed at once, 1 after 24 hours.
	/// </summary>
	public byte Type;//当mailType 为 9 时，邮件模板决定对方是否可以领取的条件  0代表立即领取 1代表 24小时

	/// <summary>
	/// Above zero, attachments of this mail can stack.
	/// </summary>
	public uint mailNumber;//邮件编号，大于0表示该邮件 可以叠加附件，附件类型写在附表内
}
