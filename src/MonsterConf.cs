/***********************************************************
 * This is auto gen file , Don't edit this!!!
 * description : config pet
 ***********************************************************/

public struct MonsterConf
{
	/// <summary>
	/// Monster row; iconName is a numeric id, not a sprite name.
	/// </summary>
	public ushort id;
    public byte level;//等级
    public byte element;//属性
    public ushort attack;//攻击力
    public ushort skillId;//使用技能
    public ushort iconName;//怪物图标
}
