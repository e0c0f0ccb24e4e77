/*
 * Plays a surpass sequence: it takes the player's score from the friend ranking, falling back to
 * the base total score. It then counts the entries in m_topMeList with a lower score and shows one
 * popup per such entry comparing both names and scores. The exit and share buttons stay hidden
 * until the sequence ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Surpass : MonoBehaviour
{
    public GameObject m_mainPanel;		//界面
	public GameObject m_btnMgr;         //按钮
	public GameObject m_aniPref;        //动画
	public AudioClip m_surpassStarsAC;	//得分动画音效
	public AudioClip m_surpassAniAC;	//超越动画音效

	private ushort m_surpassNum;		//需要排超越的人数
	private ulong  m_myScore;			//自身积分
	
	void Start()
	{
		// Fallback used when the player's own character id is absent from the friend ranking.
		m_myScore=GlobalRef.s_ri.m_myBase.totleScore;

		//获得自身积分
		foreach(FriendRankInfo rankInfo in GlobalRef.s_ri.m_friendValueRankList)
		{
			if(GlobalRef.s_ri.m_myBase.charid==rankInfo.charId)
			{
				m_myScore=rankInfo.Value;
				break;
			}
		}
		
		//获得总的超越者次数
		foreach (FriendRankInfo rankInfo in GlobalRef.s_ri.m_topMeList)
		{
			// Strictly lower; equal scores are not counted as surpassed, and PlaySurpassAni must
			// use the same test for the countdown to reach zero.
			if(rankInfo.Value<m_myScore)
			{
				m_surpassNum++;
			}
		}
		
		//隐藏退出和分享按钮
		m_btnMgr.SetActive(false);
		//播发超越动画
		StartCoroutine(PlaySurpassAni());
		//播放闪烁动画音效
		NGUITools.PlaySound(m_surpassStarsAC);
	}
	
	IEnumerator PlaySurpassAni()
	{
		foreach(FriendRankInfo rankInfo in GlobalRef.s_ri.m_topMeList)
		{
			if(rankInfo.Value<m_myScore)
			{
				//创建动画对象
				GameObject objGameTemp =Instantiate(m_aniPref) as GameObject;
				objGameTemp.transform.parent = m_mainPanel.transform;
				objGameTemp.transform.localPosition = new Vector3(0, 0, -2);
				objGameTemp.transform.localScale = Vector3.one;


				//设置动画界面的对应积分和名字
				objGameTemp.transform.FindChild("obj_down/lbl_scoreDown").GetComponent<UILabel>().text = rankInfo.Value.ToString();
				objGameTemp.transform.FindChild("obj_down/lbl_nameDown").GetComponent<UILabel>().text = rankInfo.name;
				objGameTemp.transform.FindChild("obj_up/lbl_scoreUp").GetComponent<UILabel>().text = m_myScore.ToString();
				objGameTemp.transform.FindChild("obj_up/lbl_nameUp").GetComponent<UILabel>().text = GlobalRef.s_ri.m_myBase.charname;

				//播放滑动音效
				NGUITools.PlaySound(m_surpassAniAC);
				//停顿1.5秒
				if(--m_surpassNum>0)
				{
					// The pre-decrement hits 0 on the last surpassed entry, so that popup is
					// neither waited on nor destroyed. With 3 such entries, two popups show for
					// 1.5 s each and are removed, and the third stays under the buttons.
					yield return new WaitForSeconds(1.5f);
					DestroyImmediate(objGameTemp);
				}
			}
		}
		//停顿1.5秒后显示退出和分享功能
		yield return new WaitForSeconds(1.5f);
		m_btnMgr.SetActive(true);
	}
	
	private void BtnSure()
	{
	    GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
        GlobalRef.LoadSceneLevel("Instance");
    }
    
	private void BtnNotify()
	{
		Debug.Log("BtnNotify.....");
	}

    void OnDestroy()
    {
        // Releases GlobalRef's atlases when this object is destroyed, followed by a forced garbage
        // collection.
        GlobalRef.s_gr.ReleaseAtlas();
        System.GC.Collect();
    }
}
