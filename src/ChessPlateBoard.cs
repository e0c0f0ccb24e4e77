using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// The board half of ChessPlate: the 7x7 cells and their pieces, the player's moves, combos, the
/// score of each clear, the skill flags FightScore sets, the refill after a clear, the hint and
/// the end of the fight. Cells are packed as (x &lt;&lt; 8) + y, as in CheckAllChess: x is the
/// column, y the row.
///
/// A fight, as read from its data: the player has as many moves as the stage's enemies' step
/// limits (EnemyMonsterConf.stepLimit) add up to. A move swaps two neighbouring pieces and must
/// make a run of three or more. Each cleared piece scores ChessBaseScore plus its type's score
/// (YellowScore ... CommonScore, raised by skills and props) plus, for the four colours, the
/// hero's element value (FightScore.HeroYellowWind ...), twice that when a bomb or a red skull
/// goes off; the sum goes to RoleInfo.m_currScore with the counters RoleInfo keeps. When the
/// moves are used up and the board has settled, the fight is won if m_currScore reaches the
/// enemies' score (FightScore.GetEnemyOnceScore) and its result goes to the server.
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
	private bool m_tipsShown = false;
	private List<GameObject> m_tips = new List<GameObject>();
	private GameObject m_firstClick;				//走棋时先点的棋子
	private List<UInt16> m_clickList = new List<UInt16>();	//本步交换的两个格子
	private float m_stepsLeft = 0f;					//剩余步数
	private bool m_fightOver = false;
	private float m_lastClearScore = 0f;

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
				m_diamonds[x, y].GetComponent<UIButtonMessage>().target = gameObject;
				m_diamonds[x, y].GetComponent<UIButtonMessage>().functionName = "OnChessClick";
				NewChess(x, y);
			}
		}
		// The board is dealt again until no run is on it: points come from the player's moves.
		while (HasRun())
		{
			for (byte x = 0; x < 49; ++x)
			{
				NewChess((byte)(x / 7), (byte)(x % 7));
			}
		}
		InstanceConf conf;
		if (InstanceConfigManager.Instance().getConfbyId(GlobalRef.s_ri.m_currClickInstanceId, out conf))
		{
			foreach (EnemyMonsterConf monster in conf.monsters)
			{
				m_stepsLeft += monster.stepLimit;
			}
		}
		RoleInfo ri = GlobalRef.s_ri;
		ri.m_bFightingState = true;
		ri.m_currScore = 0;
		ri.m_totalYellowNum = ri.m_totalGreenNum = ri.m_totalBlueNum = ri.m_totalRedNum = ri.m_totalPurpleNum = 0;
		ri.m_totalCoinNum = ri.m_totalRedSkullNum = ri.m_totalGraySkullNum = ri.m_totalCommonNum = ri.m_totalTenComboNum = 0;
		m_lblCombo.gameObject.SetActive(false);
		m_lastFrameTime = Time.time;
		ResetIntelligenceTips();
		StartCoroutine(CheckAllChess());
	}

	void Update()
	{
		m_destroyingTime = Math.Max(0f, m_destroyingTime - (Time.time - m_lastFrameTime));
		m_lastFrameTime = Time.time;
		// After IntelligenceTipsTime seconds without a move the board shows a move that scores.
		if (!m_tipsShown && !m_fightOver && SteadyChessPlate() && Time.time - m_tipsTime >= m_fightScore.IntelligenceTipsTime)
		{
			ShowTips();
		}
	}

	/// <summary>
	/// A tap on a piece: the first tap picks it, a tap on a neighbour swaps the two. A swap that
	/// makes no run is undone; one that does costs a move and starts the clearing.
	/// </summary>
	void OnChessClick(GameObject chess_)
	{
		if (m_stepsLeft <= 0 || !SteadyChessPlate())
		{
			return;
		}
		GameObject first = m_firstClick;
		m_firstClick = chess_;
		if (first == null || first == chess_)
		{
			return;
		}
		UInt16 cell = CellOf(chess_);
		UInt16 firstCell = CellOf(first);
		byte x = (byte)(cell >> 8), y = (byte)cell, fx = (byte)(firstCell >> 8), fy = (byte)firstCell;
		if (Math.Abs(fx - x) + Math.Abs(fy - y) != 1)
		{
			return;
		}
		m_firstClick = null;
		Swap(fx, fy, x, y);
		if (!HasRun())
		{
			Swap(fx, fy, x, y);
			return;
		}
		m_clickList.Clear();
		m_clickList.Add(cell);
		m_clickList.Add(firstCell);
		m_stepsLeft--;
		// Each move's chain counts its combo from the start.
		m_comboNum = 0;
		m_lastComboTime = 0f;
		ResetIntelligenceTips();
		StartCoroutine(CheckAllChess());
	}

	/// <summary>
	/// The packed cell of a piece's object, named chess_x_y.
	/// </summary>
	private UInt16 CellOf(GameObject chess_)
	{
		string[] xy = chess_.name.Split('_');
		return (UInt16)((byte.Parse(xy[1]) << 8) + byte.Parse(xy[2]));
	}

	private void Swap(byte x1_, byte y1_, byte x2_, byte y2_)
	{
		ChessData temp = m_chessesData[x1_, y1_];
		m_chessesData[x1_, y1_] = m_chessesData[x2_, y2_];
		m_chessesData[x2_, y2_] = temp;
		ShowChess(x1_, y1_);
		ShowChess(x2_, y2_);
	}

	/// <summary>
	/// Whether three cells in a line clear together: one colour (a wildcard joins any but coins
	/// and skulls), or red and gray skulls.
	/// </summary>
	private bool HasRun()
	{
		for (byte x = 0; x < 7; ++x)
		{
			for (byte y = 0; y < 7; ++y)
			{
				if ((x < 5 && IsRun(x, y, 1, 0)) || (y < 5 && IsRun(x, y, 0, 1)))
				{
					return true;
				}
			}
		}
		return false;
	}

	private bool IsRun(byte x_, byte y_, int dx_, int dy_)
	{
		EChessType type = EChessType.CHESS_COMMON;
		for (int i = 0; i < 3; ++i)
		{
			ChessData data = m_chessesData[x_ + i * dx_, y_ + i * dy_];
			if (!data.Valid)
			{
				return false;
			}
			if (data.ChessType != EChessType.CHESS_COMMON && type == EChessType.CHESS_COMMON)
			{
				type = data.ChessType;
			}
		}
		bool skulls = type == EChessType.CHESS_REDSKULL || type == EChessType.CHESS_GRAYSKULL;
		for (int i = 0; i < 3; ++i)
		{
			EChessType cell = m_chessesData[x_ + i * dx_, y_ + i * dy_].ChessType;
			bool skull = cell == EChessType.CHESS_REDSKULL || cell == EChessType.CHESS_GRAYSKULL;
			if (!(skulls ? skull : IsDestroyCommon((byte)(x_ + i * dx_), (byte)(y_ + i * dy_), type)))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Marks (spr_tips) the first swap found that makes a run.
	/// </summary>
	private void ShowTips()
	{
		m_tipsShown = true;
		foreach (UInt16 cell in FindMove())
		{
			GameObject tips = m_diamonds[cell >> 8, (byte)cell].transform.FindChild("spr_tips").gameObject;
			tips.SetActive(true);
			m_tips.Add(tips);
		}
	}

	/// <summary>
	/// The two cells of the first swap found that makes a run; none when no swap does.
	/// </summary>
	private List<UInt16> FindMove()
	{
		List<UInt16> move = new List<UInt16>();
		for (byte x = 0; x < 7; ++x)
		{
			for (byte y = 0; y < 7; ++y)
			{
				for (int d = 0; d < 2; ++d)
				{
					byte nx = (byte)(x + 1 - d);
					byte ny = (byte)(y + d);
					if (nx > 6 || ny > 6)
					{
						continue;
					}
					Swap(x, y, nx, ny);
					bool run = HasRun();
					Swap(x, y, nx, ny);
					if (run)
					{
						move.Add((UInt16)((x << 8) + y));
						move.Add((UInt16)((nx << 8) + ny));
						return move;
					}
				}
			}
		}
		return move;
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
		ShowChess(x_, y_);
	}

	/// <summary>
	/// The cell's object shows its piece: the sprite is the chess type's number.
	/// </summary>
	private void ShowChess(byte x_, byte y_)
	{
		m_diamonds[x_, y_].GetComponent<UISprite>().spriteName = ((int)m_chessesData[x_, y_].ChessType).ToString();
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
	/// column, a special bomb every piece of its colour), until no new cell is added.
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
					bool inSpecial = special == ESpecialChess.SPECIALBOMB && m_chessesData[cx, cy].ChessType == m_chessesData[x, y].ChessType;
					UInt16 cell = (UInt16)((cx << 8) + cy);
					if ((inBomb || inCross || inSpecial) && m_chessesData[cx, cy].Valid && !lstNeedDestroyChess_.Contains(cell))
					{
						lstNeedDestroyChess_.Add(cell);
					}
				}
			}
		}
	}

	/// <summary>
	/// Wildcards being cleared take the colour of the run they are joined to (three or more cleared
	/// cells along their row or column, through other wildcards), and score as that colour; a
	/// wildcard in no such run stays one.
	/// </summary>
	private void MakeCommonExplode(List<UInt16> lstNeedDestroyChess_)
	{
		Dictionary<UInt16, EChessType> colours = new Dictionary<UInt16, EChessType>();
		foreach (UInt16 cell in lstNeedDestroyChess_)
		{
			if (m_chessesData[cell >> 8, (byte)cell].ChessType == EChessType.CHESS_COMMON)
			{
				colours[cell] = RunColour(lstNeedDestroyChess_, cell >> 8, (byte)cell);
			}
		}
		foreach (KeyValuePair<UInt16, EChessType> colour in colours)
		{
			m_chessesData[colour.Key >> 8, (byte)colour.Key].ChessType = colour.Value;
		}
	}

	/// <summary>
	/// The colour of a run of cleared cells through the wildcard at (x_, y_): the nearest other
	/// piece on either side along the row, then the column, whose run holds three or more.
	/// </summary>
	private EChessType RunColour(List<UInt16> lst_, int x_, int y_)
	{
		for (int d = 0; d < 4; ++d)
		{
			int dx = d < 2 ? 1 - 2 * d : 0;
			int dy = d < 2 ? 0 : 5 - 2 * d;
			EChessType colour = EChessType.CHESS_COMMON;
			for (int x = x_ + dx, y = y_ + dy; colour == EChessType.CHESS_COMMON && InList(lst_, x, y); x += dx, y += dy)
			{
				colour = m_chessesData[x, y].ChessType;
			}
			if (colour != EChessType.CHESS_COMMON && IsDestroyCommon((byte)x_, (byte)y_, colour) && RunLength(lst_, x_, y_, dx, dy, colour) > 2)
			{
				return colour;
			}
		}
		return EChessType.CHESS_COMMON;
	}

	private int RunLength(List<UInt16> lst_, int x_, int y_, int dx_, int dy_, EChessType colour_)
	{
		int length = 1;
		for (int side = -1; side <= 1; side += 2)
		{
			for (int x = x_ + side * dx_, y = y_ + side * dy_; InList(lst_, x, y) && IsDestroyCommon((byte)x, (byte)y, colour_); x += side * dx_, y += side * dy_)
			{
				length++;
			}
		}
		return length;
	}

	private bool InList(List<UInt16> lst_, int x_, int y_)
	{
		return x_ >= 0 && x_ < 7 && y_ >= 0 && y_ < 7 && lst_.Contains((UInt16)((x_ << 8) + y_));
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
	/// The first clear of a move fires the hero's skills (their flags add cells to it); then each
	/// cleared piece is scored and counted, doubled when a bomb or skull went off.
	/// </summary>
	private IEnumerator CalcSelfTotalScore(List<UInt16> lstNeedDestroyChess_, bool bExplode_)
	{
		if (m_clickList.Count > 0)
		{
			// The moved piece that is cleared; its colour (a wildcard's is the run's) is the move's.
			if (!lstNeedDestroyChess_.Contains(m_clickList[0]))
			{
				m_clickList.Reverse();
			}
			ClickChessType = m_chessesData[m_clickList[0] >> 8, (byte)m_clickList[0]].ChessType;
			int clickTypeNum = 0;
			int minX = 7, maxX = 0, minY = 7, maxY = 0;
			foreach (UInt16 cell in lstNeedDestroyChess_)
			{
				if (m_chessesData[cell >> 8, (byte)cell].ChessType == ClickChessType)
				{
					clickTypeNum++;
					minX = Math.Min(minX, cell >> 8);
					maxX = Math.Max(maxX, cell >> 8);
					minY = Math.Min(minY, (byte)cell);
					maxY = Math.Max(maxY, (byte)cell);
				}
			}
			BTrigger4Star = clickTypeNum >= 4;
			BTrigger5Star = clickTypeNum >= 5;
			BTriggerRowCol3Star = maxX > minX && maxY > minY;
			m_fightScore.TriggerPetSkill(lstNeedDestroyChess_, m_clickList);
			ApplySkillFlags(lstNeedDestroyChess_, (byte)(m_clickList[0] >> 8), (byte)m_clickList[0]);
			m_clickList.Clear();
		}
		float ratio = bExplode_ ? 2f : 1f;
		RoleInfo ri = GlobalRef.s_ri;
		float total = m_fightScore.SkillExtraScore;
		m_fightScore.SkillExtraScore = 0f;
		foreach (UInt16 cell in lstNeedDestroyChess_.ToArray())
		{
			float score = ChessBaseScore;
			switch (m_chessesData[cell >> 8, (byte)cell].ChessType)
			{
				case EChessType.CHESS_YELLOW: score += YellowScore + m_fightScore.HeroYellowWind; ri.m_totalYellowNum++; break;
				case EChessType.CHESS_GREEN: score += GreenScore + m_fightScore.HeroGreenEarth; ri.m_totalGreenNum++; break;
				case EChessType.CHESS_BLUE: score += BlueScore + m_fightScore.HeroBlueWater; ri.m_totalBlueNum++; break;
				case EChessType.CHESS_RED: score += RedScore + m_fightScore.HeroRedFire; ri.m_totalRedNum++; break;
				case EChessType.CHESS_PURPLE: score += PurpleScore; ri.m_totalPurpleNum++; break;
				case EChessType.CHESS_COIN: score += CoinScore; ri.m_totalCoinNum++; break;
				case EChessType.CHESS_REDSKULL: score += RedSkullScore; ri.m_totalRedSkullNum++; break;
				case EChessType.CHESS_GRAYSKULL: score += GraySkullScore; ri.m_totalGraySkullNum++; break;
				default: score += CommonScore; ri.m_totalCommonNum++; break;
			}
			total += score * ratio;
		}
		m_lastClearScore = total;
		ri.m_currScore += (uint)total;
		yield return null;
	}

	/// <summary>
	/// The board side of the skills FightScore.TriggerPetSkill fired: a column or row goes with
	/// the move's cell (the 2nd and 4th for the "24" skills), every piece of the move's colour,
	/// six random cells, or a bomb is made; random pieces turn into wildcards or the move's
	/// colour. Each flag drops once used.
	/// </summary>
	private void ApplySkillFlags(List<UInt16> lst_, byte x_, byte y_)
	{
		for (byte x = 0; x < 7; ++x)
		{
			for (byte y = 0; y < 7; ++y)
			{
				if (((BDestroyCol1 || BDestroyColChess) && x == x_) || ((BDestroyRow1 || BDestroyRowChess) && y == y_)
					|| (BDestroyCol24 && (x == 1 || x == 3)) || (BDestroyRow24 && (y == 1 || y == 3))
					|| (BDestroyTypeChess && m_chessesData[x, y].ChessType == ClickChessType))
				{
					AddCell(lst_, x, y);
				}
			}
		}
		for (int i = 0; i < 6; ++i)
		{
			byte x = (byte)UnityEngine.Random.Range(0, 7);
			byte y = (byte)UnityEngine.Random.Range(0, 7);
			if (BRandom6Destroy)
			{
				AddCell(lst_, x, y);
			}
			if ((BMakeCommon && i < m_fightScore.MakeCommonNum) || BRandomChangeChess)
			{
				m_chessesData[x, y].ChessType = BMakeCommon ? EChessType.CHESS_COMMON : ClickChessType;
				ShowChess(x, y);
			}
		}
		ChessData bomb = m_chessesData[UnityEngine.Random.Range(0, 7), UnityEngine.Random.Range(0, 7)];
		bomb.SpecialChess = BSkillBomb ? ESpecialChess.BOMB : BCrossBomb ? ESpecialChess.CROSSBOMB : BSpecialBomb ? ESpecialChess.SPECIALBOMB : bomb.SpecialChess;
		BDestroyCol1 = BDestroyColChess = BDestroyRow1 = BDestroyRowChess = BDestroyCol24 = BDestroyRow24 = BDestroyTypeChess = false;
		BRandom6Destroy = BMakeCommon = BRandomChangeChess = BSkillBomb = BCrossBomb = BSpecialBomb = BExtraScore3 = false;
	}

	private void AddCell(List<UInt16> lst_, byte x_, byte y_)
	{
		UInt16 cell = (UInt16)((x_ << 8) + y_);
		if (m_chessesData[x_, y_].Valid && !lst_.Contains(cell))
		{
			lst_.Add(cell);
		}
	}

	/// <summary>
	/// Shows the points of this clear on the combo label.
	/// </summary>
	private void FlyScoreEffect(List<UInt16> lstNeedDestroyChess_)
	{
		m_lblCombo.text = m_comboNum + " / +" + (int)m_lastClearScore;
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
	/// The clearing has settled: frozen cells cannot be cleared, and a fight whose moves are used
	/// up ends here.
	/// </summary>
	private void CheckChessPos()
	{
		foreach (ChessData data in m_chessesData)
		{
			data.Valid = data.Frozen == 0;
		}
		if (m_stepsLeft <= 0 && !m_fightOver)
		{
			FinishFight();
		}
	}

	/// <summary>
	/// Sends the fight's result: won when the score reaches the enemies' (1, else 0) with the
	/// counters for a stage, the score for an endless run, the score and counters for a king
	/// fight. The reply shows the outcome.
	/// </summary>
	private void FinishFight()
	{
		m_fightOver = true;
		RoleInfo ri = GlobalRef.s_ri;
		ByteBuffer buf = new ByteBuffer();
		if (ri.m_currentFightType == (byte)EFightType.ENDLESS)
		{
			buf.FormatCmd_ReqEndlessChallengeResult(ri.m_currScore);
		}
		else if (ri.m_currentFightType == (byte)EFightType.KING)
		{
			buf.FormatCmd_ReqChallengeKingResult(ri.m_currScore, ri.m_totalYellowNum, ri.m_totalGreenNum, ri.m_totalBlueNum, ri.m_totalRedNum, ri.m_totalPurpleNum,
				ri.m_totalCoinNum, ri.m_totalRedSkullNum, ri.m_totalGraySkullNum, ri.m_totalCommonNum, ri.m_totalTenComboNum);
		}
		else
		{
			byte result = (byte)(ri.m_currScore >= m_fightScore.GetEnemyOnceScore() ? 1 : 0);
			buf.FormatCmd_ReqChallengeResult(result, ri.m_currScore, ri.m_totalYellowNum, ri.m_totalGreenNum, ri.m_totalBlueNum, ri.m_totalRedNum, ri.m_totalPurpleNum,
				ri.m_totalCoinNum, ri.m_totalRedSkullNum, ri.m_totalGraySkullNum, ri.m_totalCommonNum, ri.m_totalTenComboNum,
				ri.m_totalYellowNum_temp, ri.m_totalGreenNum_temp, ri.m_totalBlueNum_temp, ri.m_totalRedNum_temp);
		}
		GlobalRef.s_ml.Send(buf.ToBytes(), true);
	}

	/// <summary>
	/// Dead when every cell is frozen, or, while the fight goes on, when no swap makes a run.
	/// </summary>
	private bool CheckIsDeadGame()
	{
		foreach (ChessData data in m_chessesData)
		{
			if (data.Valid)
			{
				return !m_fightOver && FindMove().Count == 0;
			}
		}
		return true;
	}

	/// <summary>
	/// A dead board: the ice breaks and the board is dealt again.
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
	/// Uses the first prop FightScore queued, then cools its button down: the trigger bomb turns
	/// a random cell into a bomb and clears around it, the hint finger shows a move. False when
	/// none is queued.
	/// </summary>
	public bool CheckProp()
	{
		if (m_fightScore.m_usePropList.Count == 0)
		{
			return false;
		}
		UseProp prop = m_fightScore.m_usePropList[0];
		m_fightScore.m_usePropList.RemoveAt(0);
		m_fightScore.StartCoroutine(prop.id == 1 ? m_fightScore.CoolDownProp1(prop.cdTime) : m_fightScore.CoolDownProp2(prop.cdTime));
		if (prop.propType == EPropType.TRIGGEREXPLODE)
		{
			byte x = (byte)UnityEngine.Random.Range(0, 7);
			byte y = (byte)UnityEngine.Random.Range(0, 7);
			m_chessesData[x, y].SpecialChess = ESpecialChess.BOMB;
			List<UInt16> lstNeedDestroyChess = new List<UInt16>();
			AddCell(lstNeedDestroyChess, x, y);
			WhileCheckBomb(ref lstNeedDestroyChess);
			StartCoroutine(CalcSelfTotalScore(lstNeedDestroyChess, true));
			foreach (UInt16 cell in lstNeedDestroyChess)
			{
				m_chessesData[cell >> 8, (byte)cell].Valid = false;
				DestroyChessEffect(m_diamonds[cell >> 8, (byte)cell], (byte)(cell >> 8), (byte)cell);
			}
			SetLockChess(lstNeedDestroyChess);
			ReliveDestroyChess();
			StartCoroutine(CheckAllChess());
		}
		else
		{
			ResetIntelligenceTips();
			ShowTips();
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
		m_tipsShown = false;
		foreach (GameObject tips in m_tips)
		{
			tips.SetActive(false);
		}
		m_tips.Clear();
	}
}
