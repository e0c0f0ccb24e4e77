/*
 * Scans a 7x7 board for runs of three or more matching cells, clears them, then starts the scan
 * again so that chain reactions are cleared until the board settles. For each cell it walks left
 * and right, then down and up. Plain same-type cells and grey/red skull pairs are collected into
 * one line list. Runs of the CHESS_COMMON type are collected separately and merged in only when
 * they qualify. Found cells go into one board-wide list that WhileCheckBomb may widen; scoring,
 * effects, freezing, relive and the drop wait then run in order before the next scan starts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public partial class ChessPlate : MonoBehaviour
{
	//开始检查当前棋盘所有格子：找出符合消除要求的格子，结果都存放在lstNeedDestroyChess数组中
	IEnumerator CheckAllChess()
	{
		// Holds cells from every line found during the whole pass, with no duplicates. The other
		// four lists are reused for each cell and cleared before the next one.
		List<UInt16> lstNeedDestroyChess = new List<UInt16>();
		// lstLeftRight and lstUpDown collect cells that join the line directly. lstCommon1
		// collects the backward scan (left or down) and lstCommon2 the forward scan (right or up)
		// of any run that involves CHESS_COMMON.
		List<UInt16> lstLeftRight = new List<UInt16>();
		List<UInt16> lstUpDown = new List<UInt16>();
		List<UInt16> lstCommon1 = new List<UInt16>();
		List<UInt16> lstCommon2 = new List<UInt16>();
		// Every cell is used as a start point, including invalid ones, because only neighbours are
		// checked for Valid. Sizes are fixed at 7, so m_chessesData must be at least 7x7.
		for (byte clickX = 0; clickX < 7; ++clickX)
		{
			for (byte clickY = 0; clickY < 7; ++clickY)
			{
				//格子坐标与格子类型
				UInt16 clickPoint = (UInt16)((clickX << 8) + clickY);
				EChessType clickType = m_chessesData[clickX, clickY].ChessType;
				
				//找水平方向的相连共同属性格子，共同属性格子四个方向扩展，直至到边缘或遇到不符合条件的格子
				lstLeftRight.Add(clickPoint);
				// lstCommon1 always starts with the start cell. So Count > 1 means a neighbour has
				// joined, and the later type lookups skip index 0.
				lstCommon1.Add(clickPoint);
				//检查左侧格子
				if (clickX != 0)
				{
					byte iLeft = 0;
					// An int counter is used so the loop can reach -1 and stop. A byte would wrap
					// from 0 to 255.
					for (int iTemp = (clickX - 1); iTemp >= 0; iTemp--)
					{
						iLeft = (byte)iTemp;

						//非有效格子退出
						if (false == m_chessesData[iLeft, clickY].Valid)
						{
							break;
						}
						//属性相同并且均不是共同属性格子则继续扩展
						else if (clickType == m_chessesData[iLeft, clickY].ChessType && EChessType.CHESS_COMMON != clickType && EChessType.CHESS_COMMON != m_chessesData[iLeft, clickY].ChessType)
						{
							// Each neighbour is compared with the start cell's type, not with the
							// previous neighbour.
							lstLeftRight.Add((UInt16)((iLeft << 8) + clickY));
						}
						//属性有一个是共同属性格子时（不等于金币、灰骷髅、红骷髅）则继续扩展
						else if ((EChessType.CHESS_COMMON == m_chessesData[iLeft, clickY].ChessType && EChessType.CHESS_COIN != clickType && EChessType.CHESS_GRAYSKULL != clickType && EChessType.CHESS_REDSKULL != clickType)
							|| (EChessType.CHESS_COMMON == clickType && EChessType.CHESS_COIN != m_chessesData[iLeft, clickY].ChessType && EChessType.CHESS_GRAYSKULL != m_chessesData[iLeft, clickY].ChessType && EChessType.CHESS_REDSKULL != m_chessesData[iLeft, clickY].ChessType))
						{
							//检查当前一组格子是否全部都是共同属性格子
							if (lstCommon1.Count > 1)
							{
								// Finds the run's type as the first non-common cell in lstCommon1,
								// counting from the start cell. When the start cell is not common,
								// that is its own type. CHESS_NONE marks "not found" and becomes
								// CHESS_COMMON when every member is common.
								EChessType chessTypeTemp = EChessType.CHESS_NONE;
								byte xTemp = 0;
								byte yTemp = 0;
								for (byte i = 0; i < lstCommon1.Count; ++i)
								{
									xTemp = (byte)(lstCommon1[i] >> 8);
									yTemp = (byte)lstCommon1[i];
									if (m_chessesData[xTemp, yTemp].ChessType != EChessType.CHESS_COMMON)
									{
										chessTypeTemp = m_chessesData[xTemp, yTemp].ChessType;
										break;
									}
								}
								if (chessTypeTemp == EChessType.CHESS_NONE)
								{
									chessTypeTemp = EChessType.CHESS_COMMON;
								}
								//当前扩展格子与该组格子属性相同或者符合消除要求，则继续扩展
								if ((m_chessesData[iLeft, clickY].ChessType) == chessTypeTemp || IsDestroyCommon(iLeft, clickY, chessTypeTemp))
								{
									// A further cell joins the run only if it has the run's type
									// or IsDestroyCommon accepts it against that type. Otherwise
									// the left scan stops here.
									lstCommon1.Add((UInt16)((iLeft << 8) + clickY));
								}
								//否则返回退出
								else
								{
									break;
								}
							}
							else
							{
								// The first neighbour in the run joins without a check, since the
								// run holds only the start cell so far.
								lstCommon1.Add((UInt16)((iLeft << 8) + clickY));
							}
						}
						//属性为灰骷髅和红骷髅'添加' 
						else if ((EChessType.CHESS_GRAYSKULL == clickType && EChessType.CHESS_REDSKULL == m_chessesData[iLeft, clickY].ChessType)
							|| (EChessType.CHESS_REDSKULL == clickType && EChessType.CHESS_GRAYSKULL == m_chessesData[iLeft, clickY].ChessType))
						{
							// A grey skull next to a red skull counts as a match. It joins the
							// line directly and never the common run.
							lstLeftRight.Add((UInt16)((iLeft << 8) + clickY));
						}
						//其他情况退出
						else
						{
							// Any other pairing ends the scan, e.g. a coin or skull next to a
							// common cell, or two different plain types.
							break;
						}
					}
				}
				
				//检查右侧格子，同左侧格子的方法
				lstCommon2.Add(clickPoint);
				// The right scan uses the same rules. A start cell at x = 6 gives iRight = 7, so
				// the loop is skipped.
				byte iRight = (byte)(clickX + 1);
				while (iRight < 7)
				{
					if (false == m_chessesData[iRight, clickY].Valid)
					{
						break;
					}
					else if (clickType == m_chessesData[iRight, clickY].ChessType && EChessType.CHESS_COMMON != clickType && EChessType.CHESS_COMMON != m_chessesData[iRight, clickY].ChessType)
					{
						lstLeftRight.Add((UInt16)((iRight << 8) + clickY));
					}
					else if ((EChessType.CHESS_COMMON == m_chessesData[iRight, clickY].ChessType && EChessType.CHESS_COIN != clickType && EChessType.CHESS_GRAYSKULL != clickType && EChessType.CHESS_REDSKULL != clickType)
							|| (EChessType.CHESS_COMMON == clickType && EChessType.CHESS_COIN != m_chessesData[iRight, clickY].ChessType && EChessType.CHESS_GRAYSKULL != m_chessesData[iRight, clickY].ChessType && EChessType.CHESS_REDSKULL != m_chessesData[iRight, clickY].ChessType))
					{
						if (lstCommon2.Count > 1)
						{
							EChessType chessTypeTemp = EChessType.CHESS_NONE;
							byte xTemp = 0;
							byte yTemp = 0;
							for (byte i = 0; i < lstCommon2.Count; ++i)
							{
								xTemp = (byte)(lstCommon2[i] >> 8);
								yTemp = (byte)lstCommon2[i];
								if (m_chessesData[xTemp, yTemp].ChessType != EChessType.CHESS_COMMON)
								{
									chessTypeTemp = m_chessesData[xTemp, yTemp].ChessType;
									break;
								}
							}
							if (chessTypeTemp == EChessType.CHESS_NONE)
							{
								chessTypeTemp = EChessType.CHESS_COMMON;
							}
							if (m_chessesData[iRight, clickY].ChessType == chessTypeTemp || IsDestroyCommon(iRight, clickY, chessTypeTemp))
							{
								lstCommon2.Add((UInt16)((iRight << 8) + clickY));
							}
							else
							{
								break;
							}
						}
						else
						{
							lstCommon2.Add((UInt16)((iRight << 8) + clickY));
						}
					}
					else if ((EChessType.CHESS_GRAYSKULL == clickType && EChessType.CHESS_REDSKULL == m_chessesData[iRight, clickY].ChessType)
						|| (EChessType.CHESS_REDSKULL == clickType && EChessType.CHESS_GRAYSKULL == m_chessesData[iRight, clickY].ChessType))
					{
						lstLeftRight.Add((UInt16)((iRight << 8) + clickY));
					}
					else
					{
						break;
					}
					// This is reached only by branches that did not break, so the scan moves on
					// one cell.
					iRight++;
				}
				//共同属性格子如果在边上时，不足3个，则不能消除
				EChessType chessTypeTemp1 = EChessType.CHESS_NONE;
				EChessType chessTypeTemp2 = EChessType.CHESS_NONE;
				byte xTemp1 = 0;
				byte yTemp1 = 0;
				byte xTemp2 = 0;
				byte yTemp2 = 0;
				// Unlike the lookup used during the scan, this starts at index 1, which leaves out
				// the start cell. It keeps the last non-common type found, and stays CHESS_NONE
				// when every neighbour in the run is common.
				for (byte i = 1; i < lstCommon1.Count; ++i)
				{
					xTemp1 = (byte)(lstCommon1[i] >> 8);
					yTemp1 = (byte)lstCommon1[i];
					if (m_chessesData[xTemp1, yTemp1].ChessType != EChessType.CHESS_COMMON)
					{
						chessTypeTemp1 = m_chessesData[xTemp1, yTemp1].ChessType;
					}
				}
				for (byte i = 1; i < lstCommon2.Count; ++i)
				{
					xTemp2 = (byte)(lstCommon2[i] >> 8);
					yTemp2 = (byte)lstCommon2[i];
					if (m_chessesData[xTemp2, yTemp2].ChessType != EChessType.CHESS_COMMON)
					{
						chessTypeTemp2 = m_chessesData[xTemp2, yTemp2].ChessType;
					}
				}
				// A run of the start cell plus at least two neighbours on one side counts on its
				// own.
				if(lstCommon1.Count > 2)
				{
					foreach(UInt16 ui16Temp in lstCommon1)
					{
						if (false == lstLeftRight.Contains(ui16Temp))
						{
							lstLeftRight.Add(ui16Temp);
						}
					}
				}
				if(lstCommon2.Count > 2)
				{
					foreach(UInt16 ui16Temp in lstCommon2)
					{
						if (false == lstLeftRight.Contains(ui16Temp))
						{
							lstLeftRight.Add(ui16Temp);
						}
					}
				}
				// Equal side types join both runs across the start cell. Example: type A at x = 3
				// with common cells at x = 2 and x = 4 gives two runs of two. Both types stay
				// CHESS_NONE, so the line becomes {3,2,4} and is cleared. When neither side found
				// a common cell, both runs hold only the start cell, which is already in the line.
				if (chessTypeTemp1 == chessTypeTemp2)
				{
					foreach (UInt16 ui16Temp in lstCommon1)
					{
						if (false == lstLeftRight.Contains(ui16Temp))
						{
							lstLeftRight.Add(ui16Temp);
						}
					}
					foreach (UInt16 ui16Temp in lstCommon2)
					{
						if (false == lstLeftRight.Contains(ui16Temp))
						{
							lstLeftRight.Add(ui16Temp);
						}
					}
				}
				//如果可以消除，将水平方向找出的共同属性格子添加进需要消除的格子列表中
				if (lstLeftRight.Count > 2)
				{
					// Three or more cells make a line. They are merged without duplicates, and
					// WhileCheckBomb then receives the whole board-wide list by ref, not just this
					// line.
					foreach (UInt16 ui16Temp in lstLeftRight)
					{
						if (false == lstNeedDestroyChess.Contains(ui16Temp))
						{
							lstNeedDestroyChess.Add(ui16Temp);
						}
					}
					//在基本扩展的基础上进一步扩展消除格子的范围(炸弹，骷髅相互影响扩展范围);
					WhileCheckBomb(ref lstNeedDestroyChess);
				}

				//垂直方向的检查方式和水平方向检查方式相同
				lstLeftRight.Clear();
				lstCommon1.Clear();
				lstCommon2.Clear();
				
				//检查下侧格子
				lstCommon1.Add(clickPoint);
				// The vertical pass follows the horizontal rules, with decreasing y as "down".
				lstUpDown.Add(clickPoint);
				if (clickY != 0)
				{
					byte iDown = 0;
					for (int iTemp = (clickY - 1); iTemp >= 0; iTemp--)
					{
						iDown = (byte)iTemp;
						if (false == m_chessesData[clickX, iDown].Valid)
						{
							break;
						}
						else if (clickType == m_chessesData[clickX, iDown].ChessType && EChessType.CHESS_COMMON != clickType && EChessType.CHESS_COMMON != m_chessesData[clickX, iDown].ChessType)
						{
							lstUpDown.Add((UInt16)((clickX << 8) + iDown));
						}
						else if ((EChessType.CHESS_COMMON == m_chessesData[clickX, iDown].ChessType && EChessType.CHESS_COIN != clickType && EChessType.CHESS_GRAYSKULL != clickType && EChessType.CHESS_REDSKULL != clickType)
							|| (EChessType.CHESS_COMMON == clickType && EChessType.CHESS_COIN != m_chessesData[clickX, iDown].ChessType && EChessType.CHESS_GRAYSKULL != m_chessesData[clickX, iDown].ChessType && EChessType.CHESS_REDSKULL != m_chessesData[clickX, iDown].ChessType))
						{
							if (lstCommon1.Count > 1)
							{
								EChessType chessTypeTemp = EChessType.CHESS_NONE;
								byte xTemp = 0;
								byte yTemp = 0;
								for (byte i = 0; i < lstCommon1.Count; ++i)
								{
									xTemp = (byte)(lstCommon1[i] >> 8);
									yTemp = (byte)lstCommon1[i];
									if (m_chessesData[xTemp, yTemp].ChessType != EChessType.CHESS_COMMON)
									{
										chessTypeTemp = m_chessesData[xTemp, yTemp].ChessType;
										break;
									}
								}
								if (chessTypeTemp == EChessType.CHESS_NONE)
								{
									chessTypeTemp = EChessType.CHESS_COMMON;
								}
								if (m_chessesData[clickX, iDown].ChessType == chessTypeTemp || IsDestroyCommon(clickX, iDown, chessTypeTemp))
								{
									lstCommon1.Add((UInt16)((clickX << 8) + iDown));
								}
								else
								{
									break;
								}
							}
							else
							{
								lstCommon1.Add((UInt16)((clickX << 8) + iDown));
							}
						}
						else if ((EChessType.CHESS_GRAYSKULL == clickType && EChessType.CHESS_REDSKULL == m_chessesData[clickX, iDown].ChessType)
							|| (EChessType.CHESS_REDSKULL == clickType && EChessType.CHESS_GRAYSKULL == m_chessesData[clickX, iDown].ChessType))
						{
							lstUpDown.Add((UInt16)((clickX << 8) + iDown));
						}
						else
						{
							break;
						}
					}
				}
				
				//检查上侧格子
				lstCommon2.Add(clickPoint);
				// The up scan uses the same rules. A start cell at y = 6 skips the loop.
				byte iUp = (byte)(clickY + 1);
				while (iUp < 7)
				{
					if (false == m_chessesData[clickX, iUp].Valid)
					{
						break;
					}
					else if (clickType == m_chessesData[clickX, iUp].ChessType && EChessType.CHESS_COMMON != clickType && EChessType.CHESS_COMMON != m_chessesData[clickX, iUp].ChessType)
					{
						lstUpDown.Add((UInt16)((clickX << 8) + iUp));
					}
					else if ((EChessType.CHESS_COMMON == m_chessesData[clickX, iUp].ChessType && EChessType.CHESS_COIN != clickType && EChessType.CHESS_GRAYSKULL != clickType && EChessType.CHESS_REDSKULL != clickType)
						|| (EChessType.CHESS_COMMON == clickType && EChessType.CHESS_COIN != m_chessesData[clickX, iUp].ChessType && EChessType.CHESS_GRAYSKULL != m_chessesData[clickX, iUp].ChessType && EChessType.CHESS_REDSKULL != m_chessesData[clickX, iUp].ChessType))
					{
						if (lstCommon2.Count > 1)
						{
							EChessType chessTypeTemp = EChessType.CHESS_NONE;
							byte xTemp = 0;
							byte yTemp = 0;
							for (byte i = 0; i < lstCommon2.Count; ++i)
							{
								xTemp = (byte)(lstCommon2[i] >> 8);
								yTemp = (byte)lstCommon2[i];
								if (m_chessesData[xTemp, yTemp].ChessType != EChessType.CHESS_COMMON)
								{
									chessTypeTemp = m_chessesData[xTemp, yTemp].ChessType;
									break;
								}
							}
							if (chessTypeTemp == EChessType.CHESS_NONE)
							{
								chessTypeTemp = EChessType.CHESS_COMMON;
							}
							if (m_chessesData[clickX, iUp].ChessType == chessTypeTemp || IsDestroyCommon(clickX, iUp, chessTypeTemp))
							{
								lstCommon2.Add((UInt16)((clickX << 8) + iUp));
							}
							else
							{
								break;
							}
						}
						else
						{
							lstCommon2.Add((UInt16)((clickX << 8) + iUp));
						}
					}
					else if ((EChessType.CHESS_GRAYSKULL == clickType && EChessType.CHESS_REDSKULL == m_chessesData[clickX, iUp].ChessType)
						|| (EChessType.CHESS_REDSKULL == clickType && EChessType.CHESS_GRAYSKULL == m_chessesData[clickX, iUp].ChessType))
					{
						lstUpDown.Add((UInt16)((clickX << 8) + iUp));
					}
					else
					{
						break;
					}
					iUp++;
				}
				EChessType chessTypeTemp3 = EChessType.CHESS_NONE;
				EChessType chessTypeTemp4 = EChessType.CHESS_NONE;
				byte xTemp3 = 0;
				byte yTemp3 = 0;
				byte xTemp4 = 0;
				byte yTemp4 = 0;
				// The side types are taken as in the horizontal case: last non-common cell after
				// index 0.
				for (byte i = 1; i < lstCommon1.Count; ++i)
				{
					xTemp3 = (byte)(lstCommon1[i] >> 8);
					yTemp3 = (byte)lstCommon1[i];
					if (m_chessesData[xTemp3, yTemp3].ChessType != EChessType.CHESS_COMMON)
					{
						chessTypeTemp3 = m_chessesData[xTemp3, yTemp3].ChessType;
					}
				}
				for (byte i = 1; i < lstCommon2.Count; ++i)
				{
					xTemp4 = (byte)(lstCommon2[i] >> 8);
					yTemp4 = (byte)lstCommon2[i];
					if (m_chessesData[xTemp4, yTemp4].ChessType != EChessType.CHESS_COMMON)
					{
						chessTypeTemp4 = m_chessesData[xTemp4, yTemp4].ChessType;
					}
				}
				if (lstCommon1.Count > 2)
				{
					foreach (UInt16 ui16Temp in lstCommon1)
					{
						if (false == lstUpDown.Contains(ui16Temp))
						{
							lstUpDown.Add(ui16Temp);
						}
					}
				}
				if (lstCommon2.Count > 2)
				{
					foreach (UInt16 ui16Temp in lstCommon2)
					{
						if (false == lstUpDown.Contains(ui16Temp))
						{
							lstUpDown.Add(ui16Temp);
						}
					}
				}
				// The runs above and below join across the start cell under the same equal-type
				// rule.
				if (chessTypeTemp3 == chessTypeTemp4)
				{
					foreach (UInt16 ui16Temp in lstCommon1)
					{
						if (false == lstUpDown.Contains(ui16Temp))
						{
							lstUpDown.Add(ui16Temp);
						}
					}
					foreach (UInt16 ui16Temp in lstCommon2)
					{
						if (false == lstUpDown.Contains(ui16Temp))
						{
							lstUpDown.Add(ui16Temp);
						}
					}
				}
				// Three or more vertical cells are merged into the board-wide list, and the list
				// is widened again.
				if (lstUpDown.Count > 2)
				{
					foreach (UInt16 ui16Temp in lstUpDown)
					{
						if (false == lstNeedDestroyChess.Contains(ui16Temp))
						{
							lstNeedDestroyChess.Add(ui16Temp);
						}
					}
					
					WhileCheckBomb(ref lstNeedDestroyChess);
				}

				// All per-cell lists are emptied so the next start cell begins clean.
				lstUpDown.Clear();
				lstCommon1.Clear();
				lstCommon2.Clear();
			}
		}
		
		//如果可以消除
		if (lstNeedDestroyChess.Count > 2)
		{
			// This check only writes a log; cells already marked invalid still stay in the list.
			foreach(UInt16 temp in lstNeedDestroyChess)
			{
				byte xTemp = (byte)(temp >> 8);
				byte yTemp = (byte)temp;
				if(m_chessesData[xTemp, yTemp].Valid == false)
				{
					Debug.Log("Valid.false... " + xTemp + yTemp);
				}
			}

			//如果继续消除格子中存在共同属性格子，则为共同属性格子设置消除类型（与之相连的格子的属性）
			MakeCommonExplode(lstNeedDestroyChess);
			
			//计算combo数
			if (Time.realtimeSinceStartup - m_lastComboTime < m_comboTimeInterval)
			{
				m_comboNum++;
				if (m_comboNum >= m_achieveComboNum)
				{
					// The global counter goes up on every pass while m_comboNum stays at or above
					// m_achieveComboNum, not just once.
					GlobalRef.s_ri.m_totalTenComboNum++;
				}
				m_lblCombo.text = m_comboNum.ToString();
				//播放combo动画
				ShowCombo();
			}
			m_lastComboTime = Time.realtimeSinceStartup;
			
			//计算此次消除的总得分
			bool bExplode = false;
			// The score call is told about an explosion if any cleared cell is a red skull or
			// holds a bomb or cross bomb.
			foreach(UInt16 val in lstNeedDestroyChess)
			{
				byte x = (byte)(val >> 8);
				byte y = (byte)val;
				if(m_chessesData[x, y].ChessType == EChessType.CHESS_REDSKULL || m_chessesData[x, y].SpecialChess == ESpecialChess.BOMB || m_chessesData[x, y].SpecialChess == ESpecialChess.CROSSBOMB)
				{
					bExplode = true;
				}
			}
			// Scoring runs as its own coroutine and is not awaited, so it overlaps the effects and
			// waits below.
			StartCoroutine(CalcSelfTotalScore(lstNeedDestroyChess, bExplode));
			
			//播放消除效果图
			FlyScoreEffect(lstNeedDestroyChess);
			// The loop runs over a copy because frozen cells are removed from the list inside it.
			// Changing a List while a foreach runs over it throws.
			foreach(UInt16 val in lstNeedDestroyChess.ToArray())
			{
				byte x = (byte)(val >> 8);
				byte y = (byte)val;
				if(null != m_diamonds[x, y])
				{
					// Each cell is set invalid and its effect played. A frozen cell is then set
					// valid again and removed from the list, so it stays on the board and is not
					// passed to SetLockChess.
					m_chessesData[x,y].Valid = false;
					DestroyChessEffect(m_diamonds[x,y], x, y);
					
					//格子冷冻逻辑
					if(m_chessesData[x,y].Frozen != 0)
					{
						lstNeedDestroyChess.Remove(val);
						m_chessesData[x, y].Valid = true;
					}
					//播放force技能有关声音
					PlayReleaseSkillSound(x, y);
				}
				else
				{
					// A cell with no diamond object is only logged; it stays in the list.
					Debug.Log("D11estroyChessEffect...Error.x.y:" + x + y);
				}
			}
			// SetLockChess receives only the cells that were actually cleared, without the frozen
			// ones.
			SetLockChess(lstNeedDestroyChess);
			//播放combo有关声音
			PlayComboSound(m_comboNum);
			//在消除后等待一定时间后复活被消除的格子
			m_destroyingTime += m_reliveWaitTime;
			yield return new WaitForSeconds(m_reliveWaitTime);

			// Cleared cells are refilled only after the relive wait, and the list is then emptied.
			ReliveDestroyChess();
			lstNeedDestroyChess.Clear();
			//等待新格子飞落的时间
			m_destroyingTime += m_chessMoveTime;
			yield return new WaitForSeconds(m_chessMoveTime);
			// After the drop wait a new CheckAllChess coroutine is started and this one ends.
			// Cascades repeat this way until a pass finds fewer than three cells.
			NGUITools.PlaySound(m_dropChessAC);
			//继续检查所有格子寻找可消除的格子（递归）
			StartCoroutine(CheckAllChess());
		}
		//没有可消除格子
		else
		{
			// No line was found, so the board is settled.
			lstNeedDestroyChess.Clear();
			//对棋盘上所有格子重新进行判定类型（主要用于标识冰瓶中的格子为不可消除的格子）
			CheckChessPos();
			//检查游戏是否死掉（所有格子均被冰瓶冰冻）
			if (CheckIsDeadGame())
			{
				// The dead-game check comes first. CheckProp is only tried when the game is not
				// dead.
				Debug.Log("Appear Dead Game: " + DateTime.Now);
				OperateDeadGame();
			}
			//使用道具消除
			else if (CheckProp())	
			{
				// The log runs only when CheckProp returns true.
				Debug.Log("Use Prop ...OK");
			}
		}
	}
}
