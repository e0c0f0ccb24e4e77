/***********************************************************
 * This is auto gen file , Don't edit this!!!
 * description : config hero
 ***********************************************************/
using System.Collections.Generic;

/// <summary>
/// A struct, but its arrays and list are references, so copies share them and editing elements
/// through one copy changes all.
/// </summary>
public struct HeroConf
{//英雄表
	public ushort id;
    public byte initLevel;//初始等级
    public byte maxLevel;//最大等级
    /// <summary>
    /// Index order is attack, physical defence, magic defence, hp.
    /// </summary>
    public ushort[] attack;//攻击、防具（ 物理、 魔法）、 生命
    public float[] attackCoefficient;//系数
    public ushort[] unLockType;//解锁条件类型 暂定为解锁金币和钻石
    /// <summary>
    /// unLockCondition[i] pairs with unLockType[i]; 0 when the type is diamonds.
    /// </summary>
    public uint[] unLockCondition;//解锁条件数值 若条件类型为钻石则为0;
    public float[] diamondBaseLine;//钻石底数 (三国, 快剑, 猛将) 若条件类型为钻石则为0;
    public float[] baseSyntheticCostGold;//合成所需要的基础金币  三国无需购买则暂定为0;
    /// <summary>
    /// A List, unlike the other fields here, so it can grow after loading.
    /// </summary>
    public List<ushort> successRateGold;//成功概率成本 金币  成功概率拆分为三部分 金币 butten  钻石 butten 无需购买则暂定为0
    /// <summary>
    /// Eight skill ids.
    /// </summary>
    public ushort[] allSkillId;//技能Id 当前 八种技能的id 
    public ushort iconName;//头像图标Id
}
