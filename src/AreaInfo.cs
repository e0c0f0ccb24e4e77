/***********************************************************
 * This is auto gen file , Don't edit this!!!
 * description : config Area
 ***********************************************************/

public struct AreaInfo
{//服务器列表
    /// <summary>
    /// id is a byte, so at most 256 servers can be told apart.
    /// </summary>
    public byte id;//服务器ID
	public string name;//服务器名
	public byte state;//服务器状态		1：新服 	2：火爆	 3：畅通	 4：推荐
	public string ip;//服务器IP
	/// <summary>
	/// ip and port together form the connect address; port fits 0 to 65535.
	/// </summary>
	public ushort port;//服务器的端口
    public uint maxNum;//服务器上限
    public uint currNum;//服务器当前人数
}
