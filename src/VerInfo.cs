/***********************************************************
 * This is auto gen file , Don't edit this!!!
 * description : config VerInfo
 ***********************************************************/

public struct VerInfo
{
	public string name;//资源名
	public ushort type;//资源类型
	/// <summary>
	/// Slashes in the path are stored as underscores to match the directory.
	/// </summary>
	public string path;//URL			斜杆换成下划线对应目录
	/// <summary>
	/// long, so sizes past 2 GB fit.
	/// </summary>
	public long fileSize;//文件大小
	/// <summary>
	/// Compared with the downloaded file to detect a changed or damaged copy.
	/// </summary>
	public string Md5Code;//Md5加密编码
	public string ver;
}
