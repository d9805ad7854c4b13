/*
 * Handles one frame of mouse, wheel and keyboard input for the novel screen, branching on
 * int_state and int_sub_state. The body-text states advance, show or hide text, toggle auto mode
 * and drive skipping. The choice states map the pointer or the up and down keys onto a choice. The
 * closing states step through a message box before switching int_state. InputNovelProc reads and
 * writes the shared Program statics, such as the input flags, DrawPagePass and the mode flags, and
 * CanSkip looks up Global.transit_ep and Global.transit_line to decide whether a line may be
 * skipped.
 */
namespace ad4
{
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.DirectSound;

public partial class Program
{
	/// <summary>
	/// Reads the pointer position first, so the choice hit test below uses this frame's
	/// coordinates. A positive int_sub_state takes priority over int_state.
	/// </summary>
	private static void InputNovelProc()
	{
		//Input
		GetPointerPosition();

		// While any sub state is active, all input goes to InputKeysSub and none of the branches
		// below run.
		if (int_sub_state > 0)
		{
			//別画面で隠す場合------------------------------------------------
			//---------------------------------------------------------------
			InputKeysSub();
		}
		else if (int_state >= 220 && int_state <= 229)
		{//-----------------------------------------------------------------
			//本文表示--------------------------------------------------------
			//---------------------------------------------------------------

			if (int_alpha_back > 0) return;

			// The inputs form one else-if chain, so only the first matching input is handled per
			// call. Setting the matching keep flag makes a held button or key act once, until that
			// flag is cleared.
			if (flg_click[1] && !flg_clickkeep[1])
			{
				flg_clickkeep[1] = true;
				// The sub screen opens only when input is allowed and the current line has text.
				// Skipping and running effects are stopped first.
				if (flg_can_input && DrawPagePass[int_draw_line].str_txt != "")
				{
					if (flg_skip_btn) flg_skip_btn = false;
					if (flg_skip) flg_skip = false;
					EndEffect();
					str_sel_left_click = "";
					// A nonzero int_sub_state sends the next call straight to InputKeysSub.
					int_sub_state = 1;
					PlaySound(1, 94);
				}
			}
			else if (flg_click[0] && !flg_clickkeep[0] && !flg_keyskeep[17])
			{
				flg_clickkeep[0] = true;
				if (flg_auto) flg_auto = false;
				if (flg_can_input)
				{
					// While the text is hidden, an advance input only shows it again, plus its
					// window if the current line's flg_txtwin is set. It moves on only when the
					// text is already visible.
					if (!flg_draw_text)
					{
						if (DrawPagePass[int_draw_line].flg_txtwin) flg_draw_text_win = true;
						flg_draw_text = true;
					}
					else
					{
						flg_skip = false;
						// Advances from the current line; GetNextLine takes the row index, which
						// the choice branch also uses.
						GetNextLine(int_draw_line);
					}
				}
			}
			else if (flg_click[2] && !flg_clickkeep[2])
			{
				flg_clickkeep[2] = true;
				if (flg_can_input)
				{
					if (!flg_draw_text)
					{
						if (DrawPagePass[int_draw_line].flg_txtwin) flg_draw_text_win = true;
						flg_draw_text = true;
					}
					else
					{
						// This group never advances. Once text is visible it only ends running
						// effects.
						EndEffect();
					}
				}
			}
			else if (flg_wheel[1] && !flg_keyskeep[17])
			{
				// Wheel flags are consumed by clearing them, not latched, and each consumed notch
				// adds to int_wheel_cnt. Unlike click 0 and key 13, this path leaves flg_skip as
				// it is.
				flg_wheel[1] = false;
				int_wheel_cnt[1] += 1;
				if (flg_auto) flg_auto = false;
				if (flg_can_input)
				{
					if (!flg_draw_text)
					{
						if (DrawPagePass[int_draw_line].flg_txtwin) flg_draw_text_win = true;
						flg_draw_text = true;
					}
					else
					{
						GetNextLine(int_draw_line);
					}
				}
			}
			else if (flg_keys[16] && !flg_keyskeep[16])
			{
				flg_keyskeep[16] = true;
				if (flg_can_input && DrawPagePass[int_draw_line].str_txt != "")
				{
					if (flg_skip_btn) flg_skip_btn = false;
					if (flg_skip) flg_skip = false;
					EndEffect();
					str_sel_left_click = "";
					int_sub_state = 1;
					PlaySound(1, 94);
				}
			}
			else if (flg_keys[13] && !flg_keyskeep[13] && !flg_keyskeep[17])
			{
				flg_keyskeep[13] = true;
				if (flg_auto) flg_auto = false;
				if (flg_can_input)
				{
					if (!flg_draw_text)
					{
						if (DrawPagePass[int_draw_line].flg_txtwin) flg_draw_text_win = true;
						flg_draw_text = true;
					}
					else
					{
						flg_skip = false;
						GetNextLine(int_draw_line);
					}
				}
			}
			else if (flg_keys[32] && !flg_keyskeep[32] && !flg_keyskeep[17])
			{
				flg_keyskeep[32] = true;
				if (flg_auto) flg_auto = false;
				if (flg_can_input)
				{
					if (!flg_draw_text)
					{
						if (DrawPagePass[int_draw_line].flg_txtwin) flg_draw_text_win = true;
						flg_draw_text = true;
					}
					else
					{
						GetNextLine(int_draw_line);
					}
				}
			}
			else if (flg_keys[17])
			{
				// This is checked without a keep test, so it runs every frame while the key is
				// down. It keeps keyskeep[17] set, which blocks the advance inputs above, and it
				// re-arms flg_skip_btn. The skip step at the end clears that flag after each line,
				// so this skipping lasts only while the key is held.
				flg_keyskeep[17] = true;
				flg_skip = false;
				flg_skip_btn = true;
				if (flg_auto) flg_auto = false;
			}
			else if (flg_wheel[0])
			{
				flg_wheel[0] = false;
				int_wheel_cnt[0] += 1;
				if (flg_can_input)
				{
					if (!flg_draw_text)
					{
						if (DrawPagePass[int_draw_line].flg_txtwin) flg_draw_text_win = true;
						flg_draw_text = true;
					}
					else
					{
						// Ends effects, resets int_sub_state_keep, then opens sub state 20 when
						// TransitPage has entries and sub state 23 otherwise.
						EndEffect();
						int_sub_state_keep = 0;

						if (TransitPage.Length > 0)
						{
							int_sub_state = 20;
						}
						else
						{
							int_sub_state = 23;
						}
					}
				}
			}
			else if (flg_keys[33] && !flg_keyskeep[33])
			{
				flg_keyskeep[33] = true;
				if (flg_can_input)
				{
					if (!flg_draw_text)
					{
						if (DrawPagePass[int_draw_line].flg_txtwin) flg_draw_text_win = true;
						flg_draw_text = true;
					}
					else
					{
						EndEffect();
						int_sub_state_keep = 0;

						if (TransitPage.Length > 0)
						{
							int_sub_state = 20;
						}
						else
						{
							int_sub_state = 23;
						}
					}
				}
			}
			else if (flg_keys[8] && !flg_keyskeep[8])
			{
				flg_keyskeep[8] = true;
				if (flg_can_input)
				{
					if (!flg_draw_text)
					{
						if (DrawPagePass[int_draw_line].flg_txtwin) flg_draw_text_win = true;
						flg_draw_text = true;
					}
					else
					{
						EndEffect();
					}
				}
			}
			else if (flg_keys[27] && !flg_keyskeep[27])
			{
				flg_keyskeep[27] = true;
				if (flg_can_input)
				{
					if (!flg_draw_text)
					{
						if (DrawPagePass[int_draw_line].flg_txtwin) flg_draw_text_win = true;
						flg_draw_text = true;
					}
					else
					{
						EndEffect();
					}
				}
			}
			else if (flg_keys[65] && !flg_keyskeep[65])
			{
				flg_keyskeep[65] = true;
				// Switching auto on also resets int_alpha_auto to 255.
				if (flg_auto)
				{
					flg_auto = false;
				}
				else
				{
					flg_auto = true;
					int_alpha_auto = 255;
				}
			}
			else if (flg_keys[34] && !flg_keyskeep[34] && !flg_keyskeep[17])
			{
				flg_keyskeep[34] = true;
				if (flg_can_input)
				{
					if (!flg_draw_text)
					{
						if (DrawPagePass[int_draw_line].flg_txtwin) flg_draw_text_win = true;
						flg_draw_text = true;
					}
					else
					{
						EndEffect();
					}
				}
			}
			else if (flg_keys[38] && !flg_keyskeep[38])
			{
				flg_keyskeep[38] = true;
			}
			else if (flg_keys[40] && !flg_keyskeep[40])
			{
				flg_keyskeep[40] = true;
			}
			else if (flg_keys[37] && !flg_keyskeep[37])
			{
				flg_keyskeep[37] = true;
			}
			else if (flg_keys[39] && !flg_keyskeep[39])
			{
				flg_keyskeep[39] = true;
			}
			else if (flg_keys[112] && !flg_keyskeep[112])
			{
				flg_keyskeep[112] = true;
				// flg_debug can be toggled only when flg_debug_fps is set.
				if (flg_debug_fps)
				{
					if (flg_debug)
					{
						flg_debug = false;
					}
					else
					{
						flg_debug = true;
					}
				}
			}

			// Auto advance fires only once the cycle counter reaches int_cycle_auto and both
			// effect-end flags are set, so it never cuts into a background or character effect.
			if (flg_auto && int_cycle_auto_cnt >= int_cycle_auto)
			{
				if (flg_end_eff_bgi && flg_end_eff_cha && flg_can_input)
				{
					if (!flg_draw_text)
					{
						if (DrawPagePass[int_draw_line].flg_txtwin) flg_draw_text_win = true;
						flg_draw_text = true;
					}
					flg_skip = false;
					GetNextLine(int_draw_line);
				}
			}

			// Converts the read position to a line number within the episode. For example, read
			// 50, set 3, DrawPageAll of length 4 and NextPage of length 2 gives 53 - 3 - 2 = 48.
			int line = int_read_line + int_set_line;
			if (DrawPageAll != null) line -= DrawPageAll.Length - 1;
			if (NextPage != null) line -= NextPage.Length;
			// A one-shot flg_skip_btn skips one line and is then dropped. flg_skip keeps skipping
			// on every call while CanSkip allows it.
			if ((flg_skip || flg_skip_btn) && CanSkip(str_load_ep, line))
			{
				GetNextLine(int_draw_line);
				//ただしスキップボタンはここで切る
				flg_skip_btn = false;
			}
		}
		else if (int_state >= 231 && int_state <= 237)
		{//-----------------------------------------------------------------
			//選択肢表示------------------------------------------------------
			//---------------------------------------------------------------
			if (flg_skip) flg_skip = false;
			if (flg_skip_btn) flg_skip_btn = false;

			// Rows start at 40 and each is its text size plus 12, all scaled by zoom. For sizes
			// {20,20,20} at zoom 1, max_y = 40 + 96 = 136 and the rows span 40–72, 72–104 and
			// 104–136.
			int sum = 0;
			int i = 0;
			for (; i < int_text_size.Length; i++) sum += int_text_size[i] + 12;
			int max_y = (int)((40 + sum) * DX.dbl_zoom);
			sum = (int)(40 * DX.dbl_zoom);
			int j = 0;
			for (; j <= int_draw_line; j++)
			{
				// The comparisons are strict, so a pointer exactly on a row boundary hits no row.
				// sum is truncated per row, while max_y is rounded once.
				if (int_mouse_posy > sum && int_mouse_posy < sum + (int_text_size[j] + 12) * DX.dbl_zoom)
				{
					// Rows that share a select number belong to one choice, so hovering any of
					// them selects that whole choice.
					str_sel_no = DrawPagePass[j].str_select_num;
					if (flg_click[0] && !flg_clickkeep[0])
					{
						flg_clickkeep[0] = true;
						if (flg_can_input)
						{
							if (!flg_draw_text)
							{
								if (DrawPagePass[int_draw_line].flg_txtwin) flg_draw_text_win = true;
								flg_draw_text = true;
							}
							else
							{
								// Passes the hovered row, not int_draw_line, so the chosen row
								// decides where play continues.
								GetNextLine(j);
							}
						}
					}
					else if (flg_keys[13] && !flg_keyskeep[13])
					{
						flg_keyskeep[13] = true;
						if (flg_can_input)
						{
							if (!flg_draw_text)
							{
								if (DrawPagePass[int_draw_line].flg_txtwin) flg_draw_text_win = true;
								flg_draw_text = true;
							}
							else
							{
								GetNextLine(j);
							}
						}
					}
				}
				else if (int_mouse_posy < 40 * DX.dbl_zoom || int_mouse_posy > max_y)
				{
					// The selection is cleared only when the pointer leaves the whole list. A
					// pointer resting on a boundary inside the list keeps it.
					str_sel_no = "";
				}
				sum += (int)((int_text_size[j] + 12) * DX.dbl_zoom);
			}

			int x, y;
			bool next;
			if (flg_keys[38] && !flg_keyskeep[38])
			{
				//上
				flg_keyskeep[38] = true;
				// The up and down keys pick a choice by moving the real cursor onto it. The hover
				// test then selects it on the next call.
				if (!flg_draw_text)
				{
					if (DrawPagePass[int_draw_line].flg_txtwin) flg_draw_text_win = true;
					flg_draw_text = true;
				}
				else
				{
					if (str_sel_no == "")//どこも選択していない時
					{
						// With nothing selected, up starts from the choice of the last drawn row.
						str_sel_no = DrawPagePass[int_draw_line].str_select_num;
						x = (int)(40 * DX.dbl_zoom);
						y = (int)(40 * DX.dbl_zoom);
						i = 0;
						for (; i <= int_draw_line; i++)
						{
							if (str_sel_no == DrawPagePass[i].str_select_num)
							{
								// Aims at half a text size into the row. Rows above it add text
								// size plus 12, scaled by zoom.
								x += (int)(DrawPagePass[i].dbl_txt_size * DX.dbl_zoom / 2);
								y += (int)(DrawPagePass[i].dbl_txt_size * DX.dbl_zoom / 2);
								// x and y are MainForm client coordinates, so they are converted
								// to screen coordinates before moving the cursor.
								Cursor.Position = MainForm.PointToScreen(new Point(x, y));
								break;
							}
							else
							{
								y += (int)(DrawPagePass[i].dbl_txt_size * DX.dbl_zoom + 12 * DX.dbl_zoom);
							}
						}
					}
					else//一時選択時
					{
						// Walks upward from the last row. After passing the selected choice, the
						// first row with a different number becomes the selection.
						next = false;
						bool flg_find = false;
						x = (int)(40 * DX.dbl_zoom);
						y = (int)(40 * DX.dbl_zoom);
						i = int_draw_line;
						//上に飛ぶ
						for (; i >= 0; i--)
						{
							if (str_sel_no == DrawPagePass[i].str_select_num)
							{
								next = true;
							}
							else if (next)
							{
								str_sel_no = DrawPagePass[i].str_select_num;
								// Rescans from the top so the cursor lands on the first row of
								// that choice, which may span several rows.
								for (int k = 0; k <= i; k++)
								{
									if (str_sel_no == DrawPagePass[k].str_select_num)
									{
										flg_find = true;
										x += (int)(DrawPagePass[k].dbl_txt_size * DX.dbl_zoom / 2);
										y += (int)(DrawPagePass[k].dbl_txt_size * DX.dbl_zoom / 2);
										Cursor.Position = MainForm.PointToScreen(new Point(x, y));
										break;
									}
									y += (int)(DrawPagePass[k].dbl_txt_size * DX.dbl_zoom + 12 * DX.dbl_zoom);
								}
								break;
							}
						}
						//見つからなかったら最後から探す
						if (!flg_find)
						{
							// When the selection is already the topmost choice, it wraps to the
							// choice of the last row. x and y are still at 40 here, because the
							// search never touched them.
							str_sel_no = DrawPagePass[int_draw_line].str_select_num;
							i = 0;
							for (; i <= int_draw_line; i++)
							{
								if (str_sel_no == DrawPagePass[i].str_select_num)
								{
									x += (int)(DrawPagePass[i].dbl_txt_size * DX.dbl_zoom / 2);
									y += (int)(DrawPagePass[i].dbl_txt_size * DX.dbl_zoom / 2);
									Cursor.Position = MainForm.PointToScreen(new Point(x, y));
									break;
								}
								else
								{
									y += (int)(DrawPagePass[i].dbl_txt_size * DX.dbl_zoom + 12 * DX.dbl_zoom);
								}
							}
						}
					}
				}
			}
			else if (flg_keys[40] && !flg_keyskeep[40])
			{
				//下
				flg_keyskeep[40] = true;
				if (!flg_draw_text)
				{
					if (DrawPagePass[int_draw_line].flg_txtwin) flg_draw_text_win = true;
					flg_draw_text = true;
				}
				else
				{
					// With nothing selected, down starts at row 0.
					if (str_sel_no == "")//どこも選択していない時
					{
						str_sel_no = DrawPagePass[0].str_select_num;
						x = (int)(40 * DX.dbl_zoom);
						y = (int)(40 * DX.dbl_zoom);
						x += (int)(DrawPagePass[0].dbl_txt_size * DX.dbl_zoom / 2);
						y += (int)(DrawPagePass[0].dbl_txt_size * DX.dbl_zoom / 2);
						Cursor.Position = MainForm.PointToScreen(new Point(x, y));
					}
					else//一時選択時
					{
						next = false;
						bool flg_find = false;
						x = (int)(40 * DX.dbl_zoom);
						y = (int)(40 * DX.dbl_zoom);
						i = 0;
						//下に飛ぶ
						for (; i <= int_draw_line; i++)
						{
							if (str_sel_no == DrawPagePass[i].str_select_num)
							{
								next = true;
							}
							else if (next)
							{
								str_sel_no = DrawPagePass[i].str_select_num;
								flg_find = true;
								x += (int)(DrawPagePass[i].dbl_txt_size * DX.dbl_zoom / 2);
								y += (int)(DrawPagePass[i].dbl_txt_size * DX.dbl_zoom / 2);
								Cursor.Position = MainForm.PointToScreen(new Point(x, y));
								break;
							}
							// y grows only after the checks, so on a match it holds the top of row
							// i.
							y += (int)(DrawPagePass[i].dbl_txt_size * DX.dbl_zoom + 12 * DX.dbl_zoom);
						}
						//見つからなかったら一番上
						if (!flg_find)
						{
							// The search loop has already moved y, so x and y are reset before
							// wrapping to the first choice.
							str_sel_no = DrawPagePass[0].str_select_num;
							x = (int)(40 * DX.dbl_zoom);
							y = (int)(40 * DX.dbl_zoom);
							x += (int)(DrawPagePass[0].dbl_txt_size * DX.dbl_zoom / 2);
							y += (int)(DrawPagePass[0].dbl_txt_size * DX.dbl_zoom / 2);
							Cursor.Position = MainForm.PointToScreen(new Point(x, y));
						}
					}
				}
			}
			else if (flg_click[1] && !flg_clickkeep[1])
			{
				flg_clickkeep[1] = true;
				if (flg_can_input)
				{
					// Opening the sub screen from a choice also resets int_loop_wk and drops any
					// selection.
					int_loop_wk = 0;
					str_sel_no = "";
					str_sel_left_click = "";
					int_sub_state = 1;
					PlaySound(1, 94);
				}
			}
			else if (flg_keys[16] && !flg_keyskeep[16])
			{
				flg_keyskeep[16] = true;
				if (flg_can_input)
				{
					int_loop_wk = 0;
					str_sel_no = "";
					str_sel_left_click = "";
					int_sub_state = 1;
					PlaySound(1, 94);
				}
			}
			else if (flg_wheel[0])
			{
				flg_wheel[0] = false;
				int_wheel_cnt[0] += 1;
				if (flg_can_input)
				{
					if (!flg_draw_text)
					{
						if (DrawPagePass[int_draw_line].flg_txtwin) flg_draw_text_win = true;
						flg_draw_text = true;
					}
					else
					{
						EndEffect();
						int_sub_state_keep = 0;

						if (TransitPage.Length > 0)
						{
							int_sub_state = 20;
						}
						else
						{
							int_sub_state = 23;
						}
					}
				}
			}
			else if (flg_keys[33] && !flg_keyskeep[33])
			{
				flg_keyskeep[33] = true;
				if (flg_can_input)
				{
					if (!flg_draw_text)
					{
						if (DrawPagePass[int_draw_line].flg_txtwin) flg_draw_text_win = true;
						flg_draw_text = true;
					}
					else
					{
						EndEffect();
						int_sub_state_keep = 0;

						if (TransitPage.Length > 0)
						{
							int_sub_state = 20;
						}
						else
						{
							int_sub_state = 23;
						}
					}
				}
			}
		}
		else if (int_state == 238 || int_state == 239)
		{//-----------------------------------------------------------------
			//終了処理--------------------------------------------------------
			//---------------------------------------------------------------
			if (int_loop_wk < 24) return;
			// Input waits until int_loop_wk reaches 24. The sound plays only on the call where it
			// is exactly 24.
			if (int_loop_wk == 24) PlaySound(1, 89);
			//Base
			int ret = InputMessageBoxSimple();
			// Only a positive message-box result moves on. Any update flags not handled here are
			// cleared.
			if (ret > 0)
			{
				bool loop_next = false;
				flg_special_upd = false;
				flg_flag_upd = false;
				flg_transit_eve_upd = false;
				flg_transit_bgm_upd = false;
				// Clearing the menu flag and int_loop_wk replays this state. It repeats again only
				// when chart text is also pending.
				if (flg_karte_menu_upd)
				{
					//カルテ
					flg_karte_menu_upd = false;
					int_loop_wk = 0;
					if (flg_transit_kar_text_upd)
					{
						loop_next = true;
					}
				}
				else if (flg_transit_kar_text_upd)
				{
					//カルテ
					bool flg_break = false;
					// Each confirmation clears the first non-null entry. For three entries, the
					// first two confirmations loop back and the third, at the last index, ends the
					// chart text. With {a,null,null}, clearing a loops once more; the next pass
					// finds nothing, leaves the flag set and lets the state change.
					for (int i = 0; i < str_transit_kar_cha.Length; i++)
					{
						if (str_transit_kar_cha[i] != null)
						{
							str_transit_kar_cha[i] = null;
							if (i < str_transit_kar_cha.Length - 1)
							{
								int_loop_wk = 0;
								loop_next = true;
							}
							else
							{
								flg_break = true;
								loop_next = false;
							}
							break;
						}
					}
					if (flg_break)
					{
						flg_transit_kar_text_upd = false;
						int_loop_wk = 0;
					}
				}

				// The state changes only when no further chart step was queued: 238 goes to 200
				// and 239 goes to 100.
				if (!loop_next)
				{
					if (int_state == 238)
					{
						int_state = 200;
					}
					else if (int_state == 239)
					{
						int_state = 100;
					}
				}
			}
		}
	}

	/// <summary>
	/// flg_skip_all allows every line. Otherwise the episode's index in Global.transit_ep selects a
	/// row of Global.transit_line, whose entry at line says whether skipping is allowed.
	/// </summary>
	private static bool CanSkip(string ep, int line)
	{
		bool ret = false;

		if (flg_skip_all) return true;

		int num = 0;
		for (int i = 0; i < Global.transit_ep.Length; i++)
		{
			// A null entry ends the list, so episodes after it are never found.
			if (Global.transit_ep[i] == null)
			{
				return ret;
			}
			// The last slot is checked before the comparison and never matches. For {"a","b"}, ep
			// "b" reaches the last index and returns false. If transit_ep is empty the loop never
			// runs, num stays 0, and row 0 is consulted.
			if (i == Global.transit_ep.Length - 1) //たまたま等であるなら
			{
				return ret;
			}
			else if (Global.transit_ep[i] == ep)
			{
				num = i;
				break;
			}
		}
		// Lines past the end of the row cannot be skipped.
		if (line < Global.transit_line[num].Length)
		{
			if (Global.transit_line[num][line]) ret = true;
			else ret = false;
		}
		else ret = false;
		return ret;
	}
}
}
