/*
 * Runs a settings page with music and sound checkmarks. Start points the page's buttons at this
 * object and reads the stored flags from GlobalRef. The toggle handlers flip only the local flags
 * and checkmarks. Closing the page turns the flags into full or zero volume and writes them back.
 */
using UnityEngine;

public class SetGame : MonoBehaviour
{
	//设置页面上启动音乐和音效的对勾的object
	public GameObject m_musicYesPic;
	public GameObject m_soundYesPic;

	//音乐和音效是否开启
	private bool m_isSound=true;
	private bool m_isMusic=true;

	/// <summary>
	/// 页面初始化
	/// </summary>
	void Start()
	{
		//得到点击页面的关闭按钮和音效音乐按钮的BtnMessage
		transform.FindChild("btn_ok/Image Button").GetComponent<UIButtonMessage>().target=gameObject;
		transform.FindChild("set_body/set_music/spr_contain").GetComponent<UIButtonMessage>().target=gameObject;
		transform.FindChild("set_body/set_sound/spr_contain").GetComponent<UIButtonMessage>().target=gameObject;

		//从存储的设置数据得到是否开启音效和音乐
		m_isMusic=!(GlobalRef.MusicClose);
		m_isSound=!(GlobalRef.SoundClose);

		//得到音效和音乐开启对勾的object
		m_musicYesPic=transform.FindChild("set_body/set_music/spr_yes").gameObject;
		m_musicYesPic.SetActive(m_isMusic);
		m_soundYesPic=transform.FindChild("set_body/set_sound/spr_yes").gameObject;
		m_soundYesPic.SetActive(m_isSound);
	}

	/// <summary>
	/// 响应设置的音乐按钮
	/// </summary>
	void SetMusic()
	{
		// Only the checkmark changes here; nothing is applied or stored until SetVolume runs when
		// the page closes.
		m_isMusic=!m_isMusic;
		m_musicYesPic.SetActive(m_isMusic);
	}

	/// <summary>
	/// 响应设置的音效按钮
	/// </summary>
	void SetSound()
	{
		m_isSound=!m_isSound;
		m_soundYesPic.SetActive(m_isSound);
	}

	/// <summary>
	/// 响应页面点击返回按钮
	/// </summary>
	void SetVolume()
	{
		//响应关闭音效
		if(m_isSound) {OnSliderSound(1f);}
		else {OnSliderSound(0f);}
		//响应关闭音乐
		if(m_isMusic) {OnSliderMusic(1f);}
		else {OnSliderMusic(0f);} 
		//储存数据
		GlobalRef.MusicClose=!m_isMusic;
		GlobalRef.SoundClose=!m_isSound;
	}

	/// <summary>
	/// 关闭或开启音乐
	/// </summary>
	/// <param name="val">Value.</param>
	void OnSliderMusic (float val)
	{
		// Music is all or nothing: SetVolume passes only 1 or 0, so a closed setting stores volume
		// 0 rather than muting separately.
		GlobalRef.MusicVolume=val;
		GlobalRef.s_gr.SetThemeMelodyVolume();
	}

	/// <summary>
	/// 关闭或启动音效
	/// </summary>
	/// <param name="val">Value.</param>
	void OnSliderSound(float val)
	{
		NGUITools.soundVolume=val;
		GlobalRef.s_gr.SetSandglassVolume( val );
	}

	/// <summary>
	/// 关闭设置页面
	/// </summary>
	/// <param name="obj_">Object.</param>
	void CloseSetGame(GameObject obj_)
	{
		// Settings are applied and stored before the page is hidden, so every close keeps whatever
		// toggles were made.
		SetVolume();
		gameObject.SetActive(false);
	}
}
