using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// The board half of ChessPlate: the 7x7 cells and their pieces, combos, scores per colour, the
/// skill flags FightScore sets and reads, and the refill after a clear. Cells are packed as
/// (x &lt;&lt; 8) + y, as in CheckAllChess.
/// </summary>
public partial class ChessPlate : MonoBehaviour
{
	public UILabel m_lblCombo;
	public AudioClip m_dropChessAC;

	private ChessData[,] m_chessesData = new ChessData[7, 7];
	private GameObject[,] m_diamonds = new GameObject[7, 7];
	private FightScore m_fightScore;

	private float m_lastComboTime = 0f;
	private float m_comboTimeInterval = 1.5f;	//连击间隔
	private int m_comboNum = 0;
	private int m_achieveComboNum = 10;			//十连击成就
	private float m_destroyingTime = 0f;			//消除链剩余时间
	private float m_reliveWaitTime = 0.3f;
	private float m_chessMoveTime = 0.3f;
	private float m_lastFrameTime = 0f;
	private float m_tipsTime = 0f;

	public ChessData[,] MChessesData { get { return m_chessesData; } }
	public EChessType ClickChessType { get; set; }
	public float ChessBaseScore { get; set; } = 10f;

	public float YellowScore { get; set; }
	public float GreenScore { get; set; }
	public float BlueScore { get; set; }
	public float RedScore { get; set; }
	public float PurpleScore { get; set; }
	public float CoinScore { get; set; }
	public float RedSkullScore { get; set; }
	public float GraySkullScore { get; set; }
	public float CommonScore { get; set; }

	//棋盘触发的技能条件
	public bool BTrigger4Star { get; set; }
	public bool BTrigger5Star { get; set; }
	public bool BTriggerRowCol3Star { get; set; }
	//技能对棋盘的作用
	public bool BDestroyCol1 { get; set; }
	public bool BDestroyCol24 { get; set; }
	public bool BDestroyRow1 { get; set; }
	public bool BDestroyRow24 { get; set; }
	public bool BMakeCommon { get; set; }
	public bool BSkillBomb { get; set; }
	public bool BCrossBomb { get; set; }
	public bool BSpecialBomb { get; set; }
	public bool BRandom6Destroy { get; set; }
	public bool BRandomChangeChess { get; set; }
	public bool BDestroyTypeChess { get; set; }
	public bool BDestroyColChess { get; set; }
	public bool BDestroyRowChess { get; set; }
	public bool BExtraScore3 { get; set; }
	public bool BPurpleDestroy { get; set; }
	public bool BRandomChessCard { get; set; }

	void Start()
	{
		m_fightScore = GetComponent<FightScore>();
		for (byte x = 0; x < 7; ++x)
		{
			for (byte y = 0; y < 7; ++y)
			{
				m_chessesData[x, y] = new ChessData();
				m_diamonds[x, y] = transform.FindChild("obj_chess/chess_" + x + "_" + y).gameObject;
				NewChess(x, y);
			}
		}
		m_lblCombo.gameObject.SetActive(false);
		m_lastFrameTime = Time.time;
		ResetIntelligenceTips();
		StartCoroutine(CheckAllChess());
	}

	void Update()
	{
		m_destroyingTime = Math.Max(0f, m_destroyingTime - (Time.time - m_lastFrameTime));
		m_lastFrameTime = Time.time;
	}

	/// <summary>
	/// A new random piece in a cell, drawn with the fight's odds per colour.
	/// </summary>
	private void NewChess(byte x_, byte y_)
	{
		float[] ratios = { m_fightScore.ChessRatioYello, m_fightScore.ChessRatioGreen, m_fightScore.ChessRatioBlue, m_fightScore.ChessRatioRed,
			m_fightScore.ChessRatioPurple, m_fightScore.ChessRatioCoin, m_fightScore.ChessRatioRedSkull, m_fightScore.ChessRatioGraySkull, m_fightScore.ChessRatioCommon };
		float total = 0f;
		foreach (float r in ratios)
		{
			total += r;
		}
		float pick = UnityEngine.Random.Range(0, 10000) * total / 10000f;
		EChessType type = EChessType.CHESS_YELLOW;
		for (int i = 0; i < ratios.Length; ++i)
		{
			if (pick < ratios[i])
			{
				type = (EChessType)(i + 1);
				break;
			}
			pick -= ratios[i];
		}
		m_chessesData[x_, y_].ChessType = type;
		m_chessesData[x_, y_].SpecialChess = ESpecialChess.NONE;
		m_chessesData[x_, y_].Valid = true;
		m_diamonds[x_, y_].SetActive(true);
		m_diamonds[x_, y_].GetComponent<UISprite>().spriteName = ((int)type).ToString();
	}

	/// <summary>
	/// Whether the cell may join a run of chessType_: a wildcard joins any colour but coins and
	/// skulls.
	/// </summary>
	private bool IsDestroyCommon(byte x_, byte y_, EChessType chessType_)
	{
		EChessType type = m_chessesData[x_, y_].ChessType;
		if (type == chessType_)
		{
			return true;
		}
		return type == EChessType.CHESS_COMMON && chessType_ != EChessType.CHESS_COIN && chessType_ != EChessType.CHESS_REDSKULL && chessType_ != EChessType.CHESS_GRAYSKULL;
	}

	/// <summary>
	/// Bombs in the list take their area with them (a bomb its 3x3, a cross bomb its row and
	/// column), until no new cell is added.
	/// </summary>
	private void WhileCheckBomb(ref List<UInt16> lstNeedDestroyChess_)
	{
		for (int i = 0; i < lstNeedDestroyChess_.Count; ++i)
		{
			byte x = (byte)(lstNeedDestroyChess_[i] >> 8);
			byte y = (byte)lstNeedDestroyChess_[i];
			ESpecialChess special = m_chessesData[x, y].SpecialChess;
			for (int cx = 0; cx < 7; ++cx)
			{
				for (int cy = 0; cy < 7; ++cy)
				{
					bool inBomb = special == ESpecialChess.BOMB && Math.Abs(cx - x) <= 1 && Math.Abs(cy - y) <= 1;
					bool inCross = special == ESpecialChess.CROSSBOMB && (cx == x || cy == y);
					UInt16 cell = (UInt16)((cx << 8) + cy);
					if ((inBomb || inCross) && m_chessesData[cx, cy].Valid && !lstNeedDestroyChess_.Contains(cell))
					{
						lstNeedDestroyChess_.Add(cell);
					}
				}
			}
		}
	}

	/// <summary>
	/// Wildcards being cleared take the colour of the first other piece cleared with them.
	/// </summary>
	private void MakeCommonExplode(List<UInt16> lstNeedDestroyChess_)
	{
		EChessType colour = EChessType.CHESS_COMMON;
		foreach (UInt16 cell in lstNeedDestroyChess_)
		{
			EChessType type = m_chessesData[cell >> 8, (byte)cell].ChessType;
			if (type != EChessType.CHESS_COMMON)
			{
				colour = type;
				break;
			}
		}
		ClickChessType = colour;
	}

	private void ShowCombo()
	{
		m_lblCombo.gameObject.SetActive(true);
	}

	private void PlayComboSound(int comboNum_)
	{
		if (comboNum_ > 1)
		{
			NGUITools.PlaySound(m_dropChessAC);
		}
	}

	private void PlayReleaseSkillSound(byte x_, byte y_)
	{
		if (m_chessesData[x_, y_].SpecialChess != ESpecialChess.NONE)
		{
			m_fightScore.PlayCreateFlameAC();
		}
	}

	/// <summary>
	/// Adds the base score of each cleared piece to its colour, doubled when a bomb or skull went
	/// off, and counts the pieces for the fight result.
	/// </summary>
	private IEnumerator CalcSelfTotalScore(List<UInt16> lstNeedDestroyChess_, bool bExplode_)
	{
		float ratio = bExplode_ ? 2f : 1f;
		RoleInfo ri = GlobalRef.s_ri;
		foreach (UInt16 cell in lstNeedDestroyChess_.ToArray())
		{
			float score = ChessBaseScore * ratio;
			switch (m_chessesData[cell >> 8, (byte)cell].ChessType)
			{
				case EChessType.CHESS_YELLOW: YellowScore += score; ri.m_totalYellowNum++; break;
				case EChessType.CHESS_GREEN: GreenScore += score; ri.m_totalGreenNum++; break;
				case EChessType.CHESS_BLUE: BlueScore += score; ri.m_totalBlueNum++; break;
				case EChessType.CHESS_RED: RedScore += score; ri.m_totalRedNum++; break;
				case EChessType.CHESS_PURPLE: PurpleScore += score; ri.m_totalPurpleNum++; break;
				case EChessType.CHESS_COIN: CoinScore += score; ri.m_totalCoinNum++; break;
				case EChessType.CHESS_REDSKULL: RedSkullScore += score; ri.m_totalRedSkullNum++; break;
				case EChessType.CHESS_GRAYSKULL: GraySkullScore += score; ri.m_totalGraySkullNum++; break;
				default: CommonScore += score; ri.m_totalCommonNum++; break;
			}
		}
		yield return null;
	}

	/// <summary>
	/// Shows the points of this clear on the combo label.
	/// </summary>
	private void FlyScoreEffect(List<UInt16> lstNeedDestroyChess_)
	{
		m_lblCombo.text = m_comboNum + " / +" + (lstNeedDestroyChess_.Count * ChessBaseScore);
	}

	private void DestroyChessEffect(GameObject diamond_, byte x_, byte y_)
	{
		diamond_.SetActive(false);
	}

	/// <summary>
	/// Cleared cells stay empty until ReliveDestroyChess refills them.
	/// </summary>
	private void SetLockChess(List<UInt16> lstNeedDestroyChess_)
	{
		foreach (UInt16 cell in lstNeedDestroyChess_)
		{
			m_chessesData[cell >> 8, (byte)cell].ChessType = EChessType.CHESS_NONE;
		}
	}

	private void ReliveDestroyChess()
	{
		for (byte x = 0; x < 7; ++x)
		{
			for (byte y = 0; y < 7; ++y)
			{
				if (!m_chessesData[x, y].Valid)
				{
					NewChess(x, y);
				}
			}
		}
	}

	/// <summary>
	/// Frozen cells cannot be cleared.
	/// </summary>
	private void CheckChessPos()
	{
		foreach (ChessData data in m_chessesData)
		{
			data.Valid = data.Frozen == 0;
		}
	}

	private bool CheckIsDeadGame()
	{
		foreach (ChessData data in m_chessesData)
		{
			if (data.Valid)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Every cell is frozen: the ice breaks and the board is dealt again.
	/// </summary>
	private void OperateDeadGame()
	{
		for (byte x = 0; x < 7; ++x)
		{
			for (byte y = 0; y < 7; ++y)
			{
				m_chessesData[x, y].Frozen = 0;
				NewChess(x, y);
			}
		}
		StartCoroutine(CheckAllChess());
	}

	/// <summary>
	/// Uses the first prop FightScore queued: the trigger bomb turns a random cell into a bomb and
	/// clears again, the hint finger restarts the hint timer. False when none is queued.
	/// </summary>
	public bool CheckProp()
	{
		if (m_fightScore.m_usePropList.Count == 0)
		{
			return false;
		}
		UseProp prop = m_fightScore.m_usePropList[0];
		m_fightScore.m_usePropList.RemoveAt(0);
		if (prop.propType == EPropType.TRIGGEREXPLODE)
		{
			m_chessesData[UnityEngine.Random.Range(0, 7), UnityEngine.Random.Range(0, 7)].SpecialChess = ESpecialChess.BOMB;
			StartCoroutine(CheckAllChess());
		}
		else
		{
			ResetIntelligenceTips();
		}
		return true;
	}

	/// <summary>
	/// True when no clear is running on the board.
	/// </summary>
	public bool SteadyChessPlate()
	{
		return m_destroyingTime <= 0f;
	}

	public void ResetIntelligenceTips()
	{
		m_tipsTime = Time.time;
	}
}
