/*
 * Handles input for the karte bonus screen and draws the bonus menu, the event CG gallery and the
 * BGM list, all driven by the shared int_state value. InputSpecialKarte hit-tests six staggered
 * slots, the prev and next arrows and a cancel button against the pointer, and updates the hover
 * flags. On a new click or key press it either moves int_state to another value or warps the
 * system cursor onto another control, which the next call then sees as hovered. DrawSpecial picks
 * a routine from int_state in blocks of twenty, with a loading screen for the first three values
 * of each block. Each draw routine clears the target, draws a base layer in one scene, may add a
 * yes/no box or a fade layer in a second scene, then presents.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.DirectSound;
using Microsoft.DirectX.AudioVideoPlayback;

namespace ad4
{
	public partial class Program
	{
		#region "おまけ用"
		/// <summary>
		/// Updates hover state first, then handles at most one new input per call. The else-if
		/// chain sets the priority: left click, Enter, right click, Shift, then Up, Down, Left and
		/// Right. Each handled input sets its *keep flag, so a button or key that stays held does
		/// not act again until that flag is cleared.
		/// </summary>
		static void InputSpecialKarte()
		{
			GetPointerPosition();

			// Slot layout in design units, scaled by ConvWinSize_ItoI. Even slots sit at x 26 and
			// odd slots at x 56, and y steps by 60 from 176. For example, slot 3 is at x 56, y 176
			// + 180 = 356, and slot 5 is at y 476.
			int[] int_select_posx = new int[6];
			int[] int_select_posy = new int[6];
			for (int i = 0; i < int_select_posx.Length; i++)
			{
				if (i % 2 == 0)
					int_select_posx[i] = ConvWinSize_ItoI(26);
				else
					int_select_posx[i] = ConvWinSize_ItoI(56);
				int_select_posy[i] = ConvWinSize_ItoI(176 + 60 * i);
			}
			int int_select_sizex = ConvWinSize_ItoI(450);
			int int_select_base_posx = ConvWinSize_ItoI(29);
			int int_select_prev_posx = ConvWinSize_ItoI(590);
			int int_select_prev_posy = ConvWinSize_ItoI(683);
			int int_select_next_posx = ConvWinSize_ItoI(690);
			int int_select_next_posy = ConvWinSize_ItoI(683);
			int int_select_cancel_posx = ConvWinSize_ItoI(1000);
			int int_select_cancel_posy = ConvWinSize_ItoI(643);
			// Keyboard navigation puts the cursor 45 units inside a slot's left edge and at half
			// the slot height, so the hover test on the next call lands on that slot.
			int int_select_cursor_offsetx = ConvWinSize_ItoI(45);
			// Slot hit box of 319 by 47. Every hit test here uses inclusive bounds on both sides,
			// so a pointer exactly on the right or bottom edge still counts as inside.
			int int_select_spread_sizex = ConvWinSize_ItoI(319);
			int int_select_spread_sizey = ConvWinSize_ItoI(47);
			int int_select_page_posx = ConvWinSize_ItoI(451);
			int int_select_page_posy = ConvWinSize_ItoI(626);
			int int_select_arrow_sizex = ConvWinSize_ItoI(66);
			int int_select_cancel_sizex = ConvWinSize_ItoI(177);
			int int_select_button_sizey = ConvWinSize_ItoI(37);

			// The first slot whose box holds the pointer and whose int_kar_page_draw_max entry is
			// zero or more becomes the hovered slot. A negative entry makes a slot unselectable.
			// The boxes are 60 apart and only 47 tall, so at most one can match.
			bool flg_sel_spread = false;
			for (int i = 0; i < int_select_posx.Length; i++)
			{
				if (int_mouse_posx >= int_select_posx[i] & int_mouse_posx <= int_select_posx[i] + int_select_spread_sizex & int_mouse_posy >= int_select_posy[i] & int_mouse_posy <= int_select_posy[i] + int_select_spread_sizey)
				{
					if (int_kar_page_draw_max[i] >= 0)
					{
						// The hover sound plays only when the hovered slot changes, not on every
						// frame the pointer rests on it.
						if (int_sel_sp_kar_cha != i)
							PlaySound(1, 90);

						int_sel_sp_kar_cha = i;
						flg_sel_spread = true;
						break;
					}
				}
			}
			// -1 means no slot is hovered. The click and Enter branches below read it that way.
			if (!flg_sel_spread)
				int_sel_sp_kar_cha = -1;

			// The prev arrow can be hovered only past the first page. Otherwise its flag is forced
			// false, so a hover from an earlier frame cannot trigger a page change.
			if (int_top_sp_kar_page > 0)
			{
				if (int_mouse_posx >= int_select_prev_posx & int_mouse_posx <= int_select_prev_posx + int_select_arrow_sizex & int_mouse_posy >= int_select_prev_posy & int_mouse_posy <= int_select_prev_posy + int_select_button_sizey)
				{
					if (!flg_sel_arrow_prev)
						PlaySound(1, 90);
					flg_sel_arrow_prev = true;
				}
				else
					flg_sel_arrow_prev = false;
			}
			else
				flg_sel_arrow_prev = false;
			// The next arrow is live only while the page is below int_kar_page_draw_max for
			// int_top_sp_kar_cha. For example, with a maximum of 2, page 2 disables it.
			// int_top_sp_kar_cha must be a valid index into that array.
			if (int_top_sp_kar_page < int_kar_page_draw_max[int_top_sp_kar_cha])
			{
				if (int_mouse_posx >= int_select_next_posx & int_mouse_posx <= int_select_next_posx + int_select_arrow_sizex & int_mouse_posy >= int_select_next_posy & int_mouse_posy <= int_select_next_posy + int_select_button_sizey)
				{
					if (!flg_sel_arrow_next)
						PlaySound(1, 90);
					flg_sel_arrow_next = true;
				}
				else
					flg_sel_arrow_next = false;
			}
			else
				flg_sel_arrow_next = false;
			// The cancel button is always hoverable, unlike the arrows.
			if (int_mouse_posx >= int_select_cancel_posx & int_mouse_posx <= int_select_cancel_posx + int_select_cancel_sizex & int_mouse_posy >= int_select_cancel_posy & int_mouse_posy <= int_select_cancel_posy + int_select_button_sizey)
			{
				if (!flg_sel_cancel)
					PlaySound(1, 90);
				flg_sel_cancel = true;
			}
			else
				flg_sel_cancel = false;

			// A click on a slot changes state only if that slot is not already int_top_sp_kar_cha.
			// Clicking the shown slot is consumed but does nothing. Slots are checked first, then
			// prev, next and cancel.
			if (flg_click[0] & !flg_clickkeep[0])
			{
				flg_clickkeep[0] = true;
				if (int_sel_sp_kar_cha != -1)
				{
					if (int_sel_sp_kar_cha != int_top_sp_kar_cha)
					{
						PlaySound(1, 91);
						int_state = 469;
					}
				}
				else if (flg_sel_arrow_prev)
				{
					PlaySound(1, 91);
					int_state = 465;
				}
				else if (flg_sel_arrow_next)
				{
					PlaySound(1, 91);
					int_state = 467;
				}
				else if (flg_sel_cancel)
				{
					PlaySound(1, 91);
					int_state = 478;
				}
			}
			else if (flg_keys[(int)Keys.Enter] & !flg_keyskeep[(int)Keys.Enter])
			{
				// Enter repeats the left-click branch, so the keyboard activates whatever the
				// pointer is over, including targets the arrow keys warped it onto.
				flg_keyskeep[(int)Keys.Enter] = true;
				if (int_sel_sp_kar_cha != -1)
				{
					if (int_sel_sp_kar_cha != int_top_sp_kar_cha)
					{
						PlaySound(1, 91);
						int_state = 469;
					}
				}
				else if (flg_sel_arrow_prev)
				{
					PlaySound(1, 91);
					int_state = 465;
				}
				else if (flg_sel_arrow_next)
				{
					PlaySound(1, 91);
					int_state = 467;
				}
				else if (flg_sel_cancel)
				{
					PlaySound(1, 91);
					int_state = 478;
				}
			}
			else if (flg_click[1] & !flg_clickkeep[1])
			{
				// A right click leads to the same state as the cancel button, wherever the pointer
				// is.
				flg_clickkeep[1] = true;

				PlaySound(1, 91);
				int_state = 478;
			}
			else if (flg_keys[(int)Keys.ShiftKey] & !flg_keyskeep[(int)Keys.ShiftKey])
			{
				// Shift acts like a right click and leads to the cancel state.
				flg_keyskeep[(int)Keys.ShiftKey] = true;

				PlaySound(1, 91);
				int_state = 478;
			}
			else if (flg_keys[(int)Keys.Up] & !flg_keyskeep[(int)Keys.Up])
			{
				flg_keyskeep[(int)Keys.Up] = true;

				int int_itemp1;
				int int_itemp2;

				// The target starts at the current pointer, so if no rule below applies, the
				// cursor stays where it is.
				int_itemp1 = int_mouse_posx;
				int_itemp2 = int_mouse_posy;
				flg_sel_spread = false;
				for (int i = 0; i < int_select_posx.Length; i++)
				{
					if (int_mouse_posx >= int_select_posx[i] & int_mouse_posx <= int_select_posx[i] + int_select_spread_sizex & int_mouse_posy >= int_select_posy[i] & int_mouse_posy <= int_select_posy[i] + int_select_spread_sizey)
					{
						// From the top slot: if the current entry has more than one page, Up goes
						// to the prev arrow when it is live, or else to the next arrow. With a
						// single page it wraps to the last selectable slot, found by scanning from
						// slot 5 down.
						if (i == 0)
						{
							if (int_kar_page_draw_max[int_top_sp_kar_cha] >= 1)
							{
								if (int_top_sp_kar_page > 0)
								{
									int_itemp1 = int_select_prev_posx + int_select_arrow_sizex / 2;
									int_itemp2 = int_select_prev_posy + int_select_button_sizey / 2;
								}
								else if (int_top_sp_kar_page < str_kar_text[int_sec_sp_kar_cha].Length - 1)
								{
									int_itemp1 = int_select_next_posx + int_select_arrow_sizex / 2;
									int_itemp2 = int_select_next_posy + int_select_button_sizey / 2;
								}
							}
							else
							{
								// Example: when slots 5 and 4 are unselectable and slot 3 is
								// selectable, the scan stops at j = 3 and the cursor moves to slot
								// 3. If nothing is selectable, int_pos stays -1 and the cursor is
								// not moved.
								int int_pos = -1;
								for (int j = int_kar_page_draw_max.Length - 1; j >= 0; j--)
								{
									if (int_kar_page_draw_max[j] >= 0)
									{
										int_pos = j;
										break;
									}
								}
								if (int_pos >= 0)
								{
									int_itemp1 = int_select_posx[int_pos] + int_select_cursor_offsetx;
									int_itemp2 = int_select_posy[int_pos] + int_select_spread_sizey / 2;
								}
							}
						}
						else
						{
							// From any other slot, scan upward from i - 1 for the nearest
							// selectable slot. Example: on slot 3 with slot 2 unselectable and
							// slot 1 selectable, the cursor goes to slot 1.
							int int_pos = -1;
							for (int j = i - 1; j >= 0; j--)
							{
								if (int_kar_page_draw_max[j] >= 0)
								{
									int_pos = j;
									break;
								}
							}
							if (int_pos >= 0)
							{
								int_itemp1 = int_select_posx[int_pos] + int_select_cursor_offsetx;
								int_itemp2 = int_select_posy[int_pos] + int_select_spread_sizey / 2;
							}
							else
							{
								// No selectable slot exists above the current one, so Up falls
								// through to the arrows.
								if (int_kar_page_draw_max[int_top_sp_kar_cha] >= 0)
								{
									if (int_top_sp_kar_page > 0)
									{
										int_itemp1 = int_select_prev_posx + int_select_arrow_sizex / 2;
										int_itemp2 = int_select_prev_posy + int_select_button_sizey / 2;
									}
									else if (int_top_sp_kar_page < str_kar_text[int_sec_sp_kar_cha].Length - 1)
									{
										int_itemp1 = int_select_next_posx + int_select_arrow_sizex / 2;
										int_itemp2 = int_select_next_posy + int_select_button_sizey / 2;
									}
								}
							}
						}

						flg_sel_spread = true;
						break;
					}
				}
				// The arrow tests read raw pointer coordinates, not flg_sel_arrow_prev or
				// flg_sel_arrow_next, so Up works from an arrow's box even when that arrow is not
				// live. Up moves from either arrow to the last selectable slot.
				if (int_mouse_posx >= int_select_prev_posx & int_mouse_posx <= int_select_prev_posx + int_select_arrow_sizex & int_mouse_posy >= int_select_prev_posy & int_mouse_posy <= int_select_prev_posy + int_select_button_sizey)
				{
					// int_pos defaults to 0 here, so if no slot is selectable, the cursor goes to
					// slot 0.
					int int_pos = 0;
					for (int i = int_kar_page_draw_max.Length - 1; i >= 0; i--)
					{
						if (int_kar_page_draw_max[i] >= 0)
						{
							int_pos = i;
							break;
						}
					}
					int_itemp1 = int_select_posx[int_pos] + int_select_cursor_offsetx;
					int_itemp2 = int_select_posy[int_pos] + int_select_spread_sizey / 2;
				}
				else if (int_mouse_posx >= int_select_next_posx & int_mouse_posx <= int_select_next_posx + int_select_arrow_sizex & int_mouse_posy >= int_select_next_posy & int_mouse_posy <= int_select_next_posy + int_select_button_sizey)
				{
					int int_pos = 0;
					for (int i = int_kar_page_draw_max.Length - 1; i >= 0; i--)
					{
						if (int_kar_page_draw_max[i] >= 0)
						{
							int_pos = i;
							break;
						}
					}
					int_itemp1 = int_select_posx[int_pos] + int_select_cursor_offsetx;
					int_itemp2 = int_select_posy[int_pos] + int_select_spread_sizey / 2;
				}
				else if (!flg_sel_spread & !flg_sel_cancel)
				{
					if (int_kar_page_draw_max[int_top_sp_kar_cha] > 0)
					{
						if (int_top_sp_kar_page > 0)
						{
							int_itemp1 = int_select_prev_posx + int_select_arrow_sizex / 2;
							int_itemp2 = int_select_prev_posy + int_select_button_sizey / 2;
						}
						else if (int_top_sp_kar_page < str_kar_text[int_sec_sp_kar_cha].Length - 1)
						{
							int_itemp1 = int_select_next_posx + int_select_arrow_sizex / 2;
							int_itemp2 = int_select_next_posy + int_select_button_sizey / 2;
						}
					}
				}
				// Cursor.Position takes screen coordinates, so the design-scaled client point is
				// converted through MainForm first.
				System.Windows.Forms.Cursor.Position = MainForm.PointToScreen(new System.Drawing.Point(int_itemp1, int_itemp2));
			}
			else if (flg_keys[(int)Keys.Down] & !flg_keyskeep[(int)Keys.Down])
			{
				// Down mirrors Up: slots move downward, the bottom slot leads to the arrows, and
				// the arrows wrap to the top.
				flg_keyskeep[(int)Keys.Down] = true;

				int int_itemp1;
				int int_itemp2;

				int_itemp1 = int_mouse_posx;
				int_itemp2 = int_mouse_posy;
				flg_sel_spread = false;
				for (int i = 0; i < int_select_posx.Length; i++)
				{
					if (int_mouse_posx >= int_select_posx[i] & int_mouse_posx <= int_select_posx[i] + int_select_spread_sizex & int_mouse_posy >= int_select_posy[i] & int_mouse_posy <= int_select_posy[i] + int_select_spread_sizey)
					{
						// From the bottom slot: if the entry has several pages, go to a live
						// arrow. Otherwise wrap to the first selectable slot, scanning from slot
						// 0.
						if (i == 5)
						{
							if (int_kar_page_draw_max[int_top_sp_kar_cha] >= 1)
							{
								if (int_top_sp_kar_page > 0)
								{
									int_itemp1 = int_select_prev_posx + int_select_arrow_sizex / 2;
									int_itemp2 = int_select_prev_posy + int_select_button_sizey / 2;
								}
								else if (int_top_sp_kar_page < str_kar_text[int_sec_sp_kar_cha].Length - 1)
								{
									int_itemp1 = int_select_next_posx + int_select_arrow_sizex / 2;
									int_itemp2 = int_select_next_posy + int_select_button_sizey / 2;
								}
							}
							else
							{
								int int_pos = -1;
								for (int j = 0; j < int_kar_page_draw_max.Length; j++)
								{
									if (int_kar_page_draw_max[j] >= 0)
									{
										int_pos = j;
										break;
									}
								}
								if (int_pos >= 0)
								{
									int_itemp1 = int_select_posx[int_pos] + int_select_cursor_offsetx;
									int_itemp2 = int_select_posy[int_pos] + int_select_spread_sizey / 2;
								}
							}
						}
						else
						{
							// int_next stops on the slot before the found one, which is why the
							// target below uses int_next + 1. Example: for i = 1, with slot 2
							// unselectable and slot 3 selectable, the loop breaks at int_next = 2
							// and the target is slot 3.
							bool flg_spread = false;
							int int_next = i;
							for (; int_next < int_select_posx.Length - 1; int_next++)
							{
								if (int_kar_page_draw_max[int_next + 1] >= 0)
								{
									flg_spread = true;
									break;
								}
							}
							if (flg_spread)
							{
								int_itemp1 = int_select_posx[int_next + 1] + int_select_cursor_offsetx;
								int_itemp2 = int_select_posy[int_next + 1] + int_select_spread_sizey / 2;
							}
							else
							{
								// No selectable slot lies below, so Down goes to an arrow for
								// multi-page entries, or wraps to the first selectable slot.
								if (int_kar_page_draw_max[int_top_sp_kar_cha] >= 1)
								{
									if (int_top_sp_kar_page > 0)
									{
										int_itemp1 = int_select_prev_posx + int_select_arrow_sizex / 2;
										int_itemp2 = int_select_prev_posy + int_select_button_sizey / 2;
									}
									else if (int_top_sp_kar_page < str_kar_text[int_sec_sp_kar_cha].Length - 1)
									{
										int_itemp1 = int_select_next_posx + int_select_arrow_sizex / 2;
										int_itemp2 = int_select_next_posy + int_select_button_sizey / 2;
									}
								}
								else
								{
									int int_pos = -1;
									for (int j = 0; j < int_kar_page_draw_max.Length; j++)
									{
										if (int_kar_page_draw_max[j] >= 0)
										{
											int_pos = j;
											break;
										}
									}
									if (int_pos >= 0)
									{
										int_itemp1 = int_select_posx[int_pos] + int_select_cursor_offsetx;
										int_itemp2 = int_select_posy[int_pos] + int_select_spread_sizey / 2;
									}
								}
							}
						}

						flg_sel_spread = true;
						break;
					}
				}
				// From either arrow, Down wraps to the first selectable slot. If none exists,
				// int_pos stays -1 and the cursor does not move.
				if (int_mouse_posx >= int_select_prev_posx & int_mouse_posx <= int_select_prev_posx + int_select_arrow_sizex & int_mouse_posy >= int_select_prev_posy & int_mouse_posy <= int_select_prev_posy + int_select_button_sizey)
				{
					int int_pos = -1;
					for (int i = 0; i < int_kar_page_draw_max.Length; i++)
					{
						if (int_kar_page_draw_max[i] >= 0)
						{
							int_pos = i;
							break;
						}
					}
					if (int_pos >= 0)
					{
						int_itemp1 = int_select_posx[int_pos] + int_select_cursor_offsetx;
						int_itemp2 = int_select_posy[int_pos] + int_select_spread_sizey / 2;
					}
				}
				else if (int_mouse_posx >= int_select_next_posx & int_mouse_posx <= int_select_next_posx + int_select_arrow_sizex & int_mouse_posy >= int_select_next_posy & int_mouse_posy <= int_select_next_posy + int_select_button_sizey)
				{
					int int_pos = -1;
					for (int i = 0; i < int_kar_page_draw_max.Length; i++)
					{
						if (int_kar_page_draw_max[i] >= 0)
						{
							int_pos = i;
							break;
						}
					}
					if (int_pos >= 0)
					{
						int_itemp1 = int_select_posx[int_pos] + int_select_cursor_offsetx;
						int_itemp2 = int_select_posy[int_pos] + int_select_spread_sizey / 2;
					}
				}
				else if (!flg_sel_spread & !flg_sel_cancel)
				{
					// From empty space, Down goes to the first selectable slot after
					// int_top_sp_kar_cha. Because int_pos starts at 0, slot 0 is used when no
					// later slot qualifies.
					int int_pos = 0;
					for (int i = int_top_sp_kar_cha + 1; i < int_kar_page_draw_max.Length; i++)
					{
						if (int_kar_page_draw_max[i] >= 0)
						{
							int_pos = i;
							break;
						}
					}
					int_itemp1 = int_select_posx[int_pos] + int_select_cursor_offsetx;
					int_itemp2 = int_select_posy[int_pos] + int_select_spread_sizey / 2;
				}
				System.Windows.Forms.Cursor.Position = MainForm.PointToScreen(new System.Drawing.Point(int_itemp1, int_itemp2));
			}
			else if (flg_keys[(int)Keys.Left] & !flg_keyskeep[(int)Keys.Left])
			{
				// Left cycles across the bottom row and back. Any slot goes to cancel, and the
				// prev arrow goes to the current slot. The next arrow goes to the prev arrow if it
				// is live, or else to the current slot. Cancel goes to the next arrow, then the
				// prev arrow, then the current slot, taking the first that is live.
				flg_keyskeep[(int)Keys.Left] = true;

				int int_itemp1;
				int int_itemp2;

				int_itemp1 = int_mouse_posx;
				int_itemp2 = int_mouse_posy;
				flg_sel_spread = false;
				for (int i = 0; i < int_select_posx.Length; i++)
				{
					if (int_mouse_posx >= int_select_posx[i] & int_mouse_posx <= int_select_posx[i] + int_select_spread_sizex & int_mouse_posy >= int_select_posy[i] & int_mouse_posy <= int_select_posy[i] + int_select_spread_sizey)
					{
						// From the slot column, Left wraps around to the cancel button.
						int_itemp1 = int_select_cancel_posx + int_select_cancel_sizex / 2;
						int_itemp2 = int_select_cancel_posy + int_select_button_sizey / 2;

						flg_sel_spread = true;
						break;
					}
				}
				if (int_mouse_posx >= int_select_prev_posx & int_mouse_posx <= int_select_prev_posx + int_select_arrow_sizex & int_mouse_posy >= int_select_prev_posy & int_mouse_posy <= int_select_prev_posy + int_select_button_sizey)
				{
					int_itemp1 = int_select_posx[int_top_sp_kar_cha] + int_select_cursor_offsetx;
					int_itemp2 = int_select_posy[int_top_sp_kar_cha] + int_select_spread_sizey / 2;
				}
				else if (int_mouse_posx >= int_select_next_posx & int_mouse_posx <= int_select_next_posx + int_select_arrow_sizex & int_mouse_posy >= int_select_next_posy & int_mouse_posy <= int_select_next_posy + int_select_button_sizey)
				{
					// The prev arrow is a valid stop only when the entry has several pages and the
					// page is above 0.
					if (int_kar_page_draw_max[int_top_sp_kar_cha] >= 1)
					{
						if (int_top_sp_kar_page > 0)
						{
							int_itemp1 = int_select_prev_posx + int_select_arrow_sizex / 2;
							int_itemp2 = int_select_prev_posy + int_select_button_sizey / 2;
						}
						else
						{
							int_itemp1 = int_select_posx[int_top_sp_kar_cha] + int_select_cursor_offsetx;
							int_itemp2 = int_select_posy[int_top_sp_kar_cha] + int_select_spread_sizey / 2;
						}
					}
					else
					{
						int_itemp1 = int_select_posx[int_top_sp_kar_cha] + int_select_cursor_offsetx;
						int_itemp2 = int_select_posy[int_top_sp_kar_cha] + int_select_spread_sizey / 2;
					}
				}
				else if (flg_sel_cancel)
				{
					if (int_kar_page_draw_max[int_top_sp_kar_cha] >= 1)
					{
						// The same page test as the next arrow's hover check above, so the cursor
						// lands only on an arrow that can be activated.
						if (int_top_sp_kar_page < int_kar_page_draw_max[int_top_sp_kar_cha])
						{
							int_itemp1 = int_select_next_posx + int_select_arrow_sizex / 2;
							int_itemp2 = int_select_next_posy + int_select_button_sizey / 2;
						}
						else if (int_top_sp_kar_page > 0)
						{
							int_itemp1 = int_select_prev_posx + int_select_arrow_sizex / 2;
							int_itemp2 = int_select_prev_posy + int_select_button_sizey / 2;
						}
						else
						{
							int_itemp1 = int_select_posx[int_top_sp_kar_cha] + int_select_cursor_offsetx;
							int_itemp2 = int_select_posy[int_top_sp_kar_cha] + int_select_spread_sizey / 2;
						}
					}
					else
					{
						int_itemp1 = int_select_posx[int_top_sp_kar_cha] + int_select_cursor_offsetx;
						int_itemp2 = int_select_posy[int_top_sp_kar_cha] + int_select_spread_sizey / 2;
					}
				}
				else if (!flg_sel_spread)
				{
					// From empty space, Left goes to cancel.
					int_itemp1 = int_select_cancel_posx + int_select_cancel_sizex / 2;
					int_itemp2 = int_select_cancel_posy + int_select_button_sizey / 2;
				}
				System.Windows.Forms.Cursor.Position = MainForm.PointToScreen(new System.Drawing.Point(int_itemp1, int_itemp2));
			}
			else if (flg_keys[(int)Keys.Right] & !flg_keyskeep[(int)Keys.Right])
			{
				// Right runs the other way. A slot goes to a live arrow, or to cancel when the
				// entry has one page. The prev arrow goes to the next arrow or to cancel, the next
				// arrow goes to cancel, and cancel wraps to the current slot.
				flg_keyskeep[(int)Keys.Right] = true;

				int int_itemp1;
				int int_itemp2;

				int_itemp1 = int_mouse_posx;
				int_itemp2 = int_mouse_posy;
				flg_sel_spread = false;
				for (int i = 0; i < int_select_posx.Length; i++)
				{
					if (int_mouse_posx >= int_select_posx[i] & int_mouse_posx <= int_select_posx[i] + int_select_spread_sizex & int_mouse_posy >= int_select_posy[i] & int_mouse_posy <= int_select_posy[i] + int_select_spread_sizey)
					{
						// For a multi-page entry where neither arrow condition holds, no branch
						// sets a target and the cursor stays.
						if (int_kar_page_draw_max[int_top_sp_kar_cha] >= 1)
						{
							if (int_top_sp_kar_page > 0)
							{
								int_itemp1 = int_select_prev_posx + int_select_arrow_sizex / 2;
								int_itemp2 = int_select_prev_posy + int_select_button_sizey / 2;
							}
							else if (int_top_sp_kar_page < str_kar_text[int_sec_sp_kar_cha].Length - 1)
							{
								int_itemp1 = int_select_next_posx + int_select_arrow_sizex / 2;
								int_itemp2 = int_select_next_posy + int_select_button_sizey / 2;
							}
						}
						else
						{
							int_itemp1 = int_select_cancel_posx + int_select_cancel_sizex / 2;
							int_itemp2 = int_select_cancel_posy + int_select_button_sizey / 2;
						}

						flg_sel_spread = true;
						break;
					}
				}
				if (int_mouse_posx >= int_select_prev_posx & int_mouse_posx <= int_select_prev_posx + int_select_arrow_sizex & int_mouse_posy >= int_select_prev_posy & int_mouse_posy <= int_select_prev_posy + int_select_button_sizey)
				{
					// From the prev arrow, Right moves on to the next arrow when it is live, and
					// otherwise skips to cancel.
					if (int_kar_page_draw_max[int_top_sp_kar_cha] >= 1)
					{
						if (int_top_sp_kar_page < int_kar_page_draw_max[int_top_sp_kar_cha])
						{
							int_itemp1 = int_select_next_posx + int_select_arrow_sizex / 2;
							int_itemp2 = int_select_next_posy + int_select_button_sizey / 2;
						}
						else
						{
							int_itemp1 = int_select_cancel_posx + int_select_cancel_sizex / 2;
							int_itemp2 = int_select_cancel_posy + int_select_button_sizey / 2;
						}
					}
					else
					{
						int_itemp1 = int_select_cancel_posx + int_select_cancel_sizex / 2;
						int_itemp2 = int_select_cancel_posy + int_select_button_sizey / 2;
					}
				}
				else if (int_mouse_posx >= int_select_next_posx & int_mouse_posx <= int_select_next_posx + int_select_arrow_sizex & int_mouse_posy >= int_select_next_posy & int_mouse_posy <= int_select_next_posy + int_select_button_sizey)
				{
					int_itemp1 = int_select_cancel_posx + int_select_cancel_sizex / 2;
					int_itemp2 = int_select_cancel_posy + int_select_button_sizey / 2;
				}
				else if (flg_sel_cancel)
				{
					// Cancel is the rightmost stop, so Right wraps back to the current entry's
					// slot.
					int_itemp1 = int_select_posx[int_top_sp_kar_cha] + int_select_cursor_offsetx;
					int_itemp2 = int_select_posy[int_top_sp_kar_cha] + int_select_spread_sizey / 2;
				}
				else if (!flg_sel_spread)
				{
					int_itemp1 = int_select_posx[int_top_sp_kar_cha] + int_select_cursor_offsetx;
					int_itemp2 = int_select_posy[int_top_sp_kar_cha] + int_select_spread_sizey / 2;
				}
				// The new position is applied even when it equals the starting point, which leaves
				// the cursor unchanged.
				System.Windows.Forms.Cursor.Position = MainForm.PointToScreen(new System.Drawing.Point(int_itemp1, int_itemp2));
			}
		}

		/// <summary>
		/// int_state is split into blocks of twenty: 400–419 menu, 420–439 event CG, 440–459 BGM
		/// and 460–479 karte. In each block the first three values draw the loading screen. For
		/// example, 465 falls in the karte block and is above 462, so DrawSpecialKarte runs. Values
		/// outside 400–479 draw nothing here.
		/// </summary>
		static void DrawSpecial()
		{
			if (int_state >= 400 & int_state <= 419)
			{
				if (int_state >= 400 & int_state <= 402)
					DrawLoading();
				else if (int_state >= 403 | int_state <= 419) // 特殊おまけメニュー
					DrawSpecialMenu();
			}
			else if (int_state >= 420 & int_state <= 439)
			{
				if (int_state >= 420 & int_state <= 422)
					DrawLoading();
				else if (int_state >= 423 & int_state <= 439) // 回想CG
					DrawSpecialEventCG();
			}
			else if (int_state >= 440 & int_state <= 459)
			{
				if (int_state >= 440 & int_state <= 442)
					DrawLoading();
				else if (int_state >= 443 | int_state <= 459) // 音楽
					DrawSpecialBGM();
			}
			else if (int_state >= 460 & int_state <= 479)
			{
				if (int_state >= 460 & int_state <= 462)
					DrawLoading();
				else if (int_state >= 463 | int_state <= 479) // カルテ
					DrawSpecialKarte();
			}
		}

		static void DrawSpecialMenu()
		{
			// Clearing the target and the Z buffer before BeginScene gives each frame a black
			// starting point.
			DX.device_3d.Clear(ClearFlags.Target | ClearFlags.ZBuffer, System.Drawing.Color.Black, 1, 0);

			// 通常表示
			DX.device_3d.BeginScene();
			DX.sprite.Begin(SpriteFlags.AlphaBlend);

			int int_itemp1;
			// The three entries step diagonally to the right and down, each 70 units lower than
			// the last.
			int int_event_posx = ConvWinSize_ItoI(105);
			int int_event_posy = ConvWinSize_ItoI(164);
			int int_bgm_posx = ConvWinSize_ItoI(255);
			int int_bgm_posy = ConvWinSize_ItoI(234);
			int int_kar_posx = ConvWinSize_ItoI(410);
			int int_kar_posy = ConvWinSize_ItoI(304);
			int int_id_cancel_posx = ConvWinSize_ItoI(1000);
			int int_id_cancel_posy = ConvWinSize_ItoI(643);
			const int int_id_sizey = 32;
			const int int_id_event_sizex = 256;
			const int int_id_bgm_sizex = 256;
			const int int_id_kar_sizex = 512;
			const int int_id_cancel_sizex = 256;

			// Each entry draws its normal texture first and then, when str_sel_sp_menu matches its
			// key, the highlight texture on top. The pairs are 603/602, 605/604 and 607/606.
			DrawImage(DX.tex_sys[601], 255, 1280, 720, 0, 0, System.Drawing.Color.White); // 背景
			DrawImage(DX.tex_sys[603], (int)(255), int_id_event_sizex, int_id_sizey, int_event_posx, int_event_posy, System.Drawing.Color.White);
			if (str_sel_sp_menu == "event") DrawImage(DX.tex_sys[602], (int)(255), int_id_event_sizex, int_id_sizey, int_event_posx, int_event_posy, System.Drawing.Color.White);
			DrawImage(DX.tex_sys[605], (int)(255), int_id_bgm_sizex, int_id_sizey, int_bgm_posx, int_bgm_posy, System.Drawing.Color.White);
			if (str_sel_sp_menu == "bgm") DrawImage(DX.tex_sys[604], (int)(255), int_id_bgm_sizex, int_id_sizey, int_bgm_posx, int_bgm_posy, System.Drawing.Color.White);
			DrawImage(DX.tex_sys[607], (int)(255), int_id_kar_sizex, int_id_sizey, int_kar_posx, int_kar_posy, System.Drawing.Color.White);
			if (str_sel_sp_menu == "karte") DrawImage(DX.tex_sys[606], (int)(255), int_id_kar_sizex, int_id_sizey, int_kar_posx, int_kar_posy, System.Drawing.Color.White);
			// The cancel texture is tex_sys[5] while hovered and tex_sys[6] otherwise. Every draw
			// routine here uses the same pattern.
			int_itemp1 = 5;
			if (!flg_sel_cancel) int_itemp1 += 1;
			DrawImage(DX.tex_sys[int_itemp1], 255, int_id_cancel_sizex, int_id_sizey, int_id_cancel_posx, int_id_cancel_posy, System.Drawing.Color.White);

			DX.sprite.End();
			DX.device_3d.EndScene();

			// The yes/no states get a second scene. The sprite batch ends before ShowTextYESNO
			// runs, but the scene stays open until that call returns.
			if (int_state == 405 | int_state == 407 | int_state == 409 | int_state == 418) // 選択中
			{
				DX.device_3d.BeginScene();
				DX.sprite.Begin(SpriteFlags.AlphaBlend);

				ShowMessageBoxYESNO();

				DX.sprite.End();

				if (int_state == 405)
					ShowTextYESNO("BGIを鑑賞しますか？");
				else if (int_state == 407)
					ShowTextYESNO("BGMを鑑賞しますか？");
				else if (int_state == 409)
					ShowTextYESNO("カルテを閲覧しますか？");
				else if (int_state == 418)
					ShowTextYESNO("タイトルに戻りますか？");

				DX.device_3d.EndScene();
			}
			else if (int_state == 403 | int_state == 406 | int_state == 408 | int_state == 410 | int_state == 419) // フェードアウト中
			{
				DX.device_3d.BeginScene();
				DX.sprite.Begin(SpriteFlags.AlphaBlend);

				DrawImage(DX.tex_sys[999], (int)(int_alpha_back), 1280, 720, 0, 0, System.Drawing.Color.White);

				DX.sprite.End();
				DX.device_3d.EndScene();
			}

			// Any exception from Present is caught and ignored, so that frame is simply not shown
			// and drawing goes on.
			try
			{
				DX.device_3d.Present();
			}
			catch
			{
			}
		}

		static void DrawSpecialEventCG()
		{
			DX.device_3d.Clear(ClearFlags.Target | ClearFlags.ZBuffer, System.Drawing.Color.Black, 1, 0);

			// 通常表示
			DX.device_3d.BeginScene();
			DX.sprite.Begin(SpriteFlags.AlphaBlend);

			// Entries are numbered from 1. Page p, slot k (1–10) lives at index p * 10 + k, and
			// the loop fills up to index 40, so flg_transit_eve needs at least 41 entries. The
			// layout is the same on every page: row one has slots 1–3 at y 76, row two has slots
			// 4–7 at y 276, and row three has slots 8–10 at y 476. Columns are 306 apart from x
			// 61, and the bottom row starts one column in.
			int[] int_event_thumpos_x = new int[flg_transit_eve.Length];
			int[] int_event_thumpos_y = new int[flg_transit_eve.Length];

			int int_temp;

			int_temp = 61;
			for (int i = 0; i < 4; i++)
			{
				int_event_thumpos_x[i * 10 + 1] = ConvWinSize_ItoI(int_temp);
				int_event_thumpos_y[i * 10 + 1] = ConvWinSize_ItoI(76);
				int_event_thumpos_x[i * 10 + 2] = ConvWinSize_ItoI(int_temp + 306);
				int_event_thumpos_y[i * 10 + 2] = ConvWinSize_ItoI(76);
				int_event_thumpos_x[i * 10 + 3] = ConvWinSize_ItoI(int_temp + 612);
				int_event_thumpos_y[i * 10 + 3] = ConvWinSize_ItoI(76);

				int_event_thumpos_x[i * 10 + 4] = ConvWinSize_ItoI(int_temp);
				int_event_thumpos_y[i * 10 + 4] = ConvWinSize_ItoI(276);
				int_event_thumpos_x[i * 10 + 5] = ConvWinSize_ItoI(int_temp + 306);
				int_event_thumpos_y[i * 10 + 5] = ConvWinSize_ItoI(276);
				int_event_thumpos_x[i * 10 + 6] = ConvWinSize_ItoI(int_temp + 612);
				int_event_thumpos_y[i * 10 + 6] = ConvWinSize_ItoI(276);
				int_event_thumpos_x[i * 10 + 7] = ConvWinSize_ItoI(int_temp + 918);
				int_event_thumpos_y[i * 10 + 7] = ConvWinSize_ItoI(276);

				int_event_thumpos_x[i * 10 + 8] = ConvWinSize_ItoI(int_temp + 306);
				int_event_thumpos_y[i * 10 + 8] = ConvWinSize_ItoI(476);
				int_event_thumpos_x[i * 10 + 9] = ConvWinSize_ItoI(int_temp + 612);
				int_event_thumpos_y[i * 10 + 9] = ConvWinSize_ItoI(476);
				int_event_thumpos_x[i * 10 + 10] = ConvWinSize_ItoI(int_temp + 918);
				int_event_thumpos_y[i * 10 + 10] = ConvWinSize_ItoI(476);
			}

			int[] int_event_thum_numpos_x = new int[flg_transit_eve.Length];
			int[] int_event_thum_numpos_y = new int[flg_transit_eve.Length];
			for (int i = 0; i < int_event_thum_numpos_x.Length; i++)
			{
				// The number badge sits 2 pixels right of and below its frame. The 2 is added
				// after scaling, so it is not scaled.
				int_event_thum_numpos_x[i] = int_event_thumpos_x[i] + 2;
				int_event_thum_numpos_y[i] = int_event_thumpos_y[i] + 2;
			}

			int int_itemp1;

			const int int_id_ithum_sizex = 512;
			const int int_id_ithum_sizey = 256;
			const int int_id_thum_sizex = 256;
			const int int_id_thum_sizey = 256;
			const int int_id_arrow_sizex = 128;
			const int int_id_arrow_sizey = 32;
			const int int_id_cancel_sizex = 256;
			const int int_id_cancel_sizey = 32;
			int int_id_cancel_posx = ConvWinSize_ItoI(1000);
			int int_id_cancel_posy = ConvWinSize_ItoI(643);
			int int_arrow_next_posx = ConvWinSize_ItoI(1155);
			int int_arrow_next_posy = ConvWinSize_ItoI(18);
			int int_arrow_prev_posx = ConvWinSize_ItoI(1142);
			int int_arrow_prev_posy = ConvWinSize_ItoI(48);

			// 背景
			DrawImage(DX.tex_sys[608], 255, 1280, 720, 0, 0, System.Drawing.Color.White);

			// Page p shows entries 10p + 1 through 10p + 10, so page 1 shows 11–20. An unlocked
			// entry gets frame 609 when selected or 610 otherwise, then its thumbnail. A locked
			// entry gets only 611.
			for (int i = 10 * int_sel_sp_eve_page + 1; i <= 10 * (int_sel_sp_eve_page + 1); i++)
			{
				if (flg_transit_eve[i])
				{
					if (int_sel_sp_eve_pic == i)
						DrawImage(DX.tex_sys[609], 255, int_id_ithum_sizex, int_id_ithum_sizey, int_posx_sp_eve_page_top + int_event_thumpos_x[i], int_event_thumpos_y[i], System.Drawing.Color.White);
					else
						DrawImage(DX.tex_sys[610], 255, int_id_ithum_sizex, int_id_ithum_sizey, int_posx_sp_eve_page_top + int_event_thumpos_x[i], int_event_thumpos_y[i], System.Drawing.Color.White);
					int_itemp1 = i;
					// Entries from 30 on are shifted up by one texture: entry 29 uses
					// tex_sys[723], entry 30 uses tex_sys[725], and 724 is skipped.
					if (int_itemp1 >= 30) int_itemp1 += 1;
					DrawImage(DX.tex_sys[694 + int_itemp1], 255, int_id_thum_sizex, int_id_thum_sizey, int_posx_sp_eve_page_top + int_event_thum_numpos_x[i], int_event_thum_numpos_y[i], System.Drawing.Color.White);
				}
				else
					DrawImage(DX.tex_sys[611], 255, int_id_ithum_sizex, int_id_ithum_sizey, int_posx_sp_eve_page_top + int_event_thumpos_x[i], int_event_thumpos_y[i], System.Drawing.Color.White);
			}
			// In the page-change states, the neighbouring page is drawn as well, at
			// int_posx_sp_eve_page_sec, so both pages appear in one frame with separate x offsets.
			// State 426 draws the previous page and 428 the next.
			if (int_state == 426) // 前のページ
			{
				for (int i = 10 * (int_sel_sp_eve_page - 1) + 1; i <= 10 * int_sel_sp_eve_page; i++)
				{
					if (flg_transit_eve[i])
					{
						if (int_sel_sp_eve_pic == i)
							DrawImage(DX.tex_sys[609], 255, int_id_ithum_sizex, int_id_ithum_sizey, int_posx_sp_eve_page_sec + int_event_thumpos_x[i], int_event_thumpos_y[i], System.Drawing.Color.White);
						else
							DrawImage(DX.tex_sys[610], 255, int_id_ithum_sizex, int_id_ithum_sizey, int_posx_sp_eve_page_sec + int_event_thumpos_x[i], int_event_thumpos_y[i], System.Drawing.Color.White);
						int_itemp1 = i;
						if (int_itemp1 >= 30) int_itemp1 += 1;
						DrawImage(DX.tex_sys[694 + int_itemp1], 255, int_id_thum_sizex, int_id_thum_sizey, int_posx_sp_eve_page_sec + int_event_thum_numpos_x[i], int_event_thum_numpos_y[i], System.Drawing.Color.White);
					}
					else
						DrawImage(DX.tex_sys[611], 255, int_id_ithum_sizex, int_id_ithum_sizey, int_posx_sp_eve_page_sec + int_event_thumpos_x[i], int_event_thumpos_y[i], System.Drawing.Color.White);
				}
			}
			else if (int_state == 428) // 次のページ
			{
				// Entries reach 10 * (p + 2), so on page 1 this reads index 30. The arrays must be
				// long enough for that.
				for (int i = 10 * (int_sel_sp_eve_page + 1) + 1; i <= 10 * (int_sel_sp_eve_page + 2); i++)
				{
					if (flg_transit_eve[i])
					{
						if (int_sel_sp_eve_pic == i)
							DrawImage(DX.tex_sys[609], 255, int_id_ithum_sizex, int_id_ithum_sizey, int_posx_sp_eve_page_sec + int_event_thumpos_x[i], int_event_thumpos_y[i], System.Drawing.Color.White);
						else
							DrawImage(DX.tex_sys[610], 255, int_id_ithum_sizex, int_id_ithum_sizey, int_posx_sp_eve_page_sec + int_event_thumpos_x[i], int_event_thumpos_y[i], System.Drawing.Color.White);
						int_itemp1 = i;
						if (int_itemp1 >= 30) int_itemp1 += 1;
						DrawImage(DX.tex_sys[694 + int_itemp1], 255, int_id_thum_sizex, int_id_thum_sizey, int_posx_sp_eve_page_sec + int_event_thum_numpos_x[i], int_event_thum_numpos_y[i], System.Drawing.Color.White);
					}
					else
						DrawImage(DX.tex_sys[611], 255, int_id_ithum_sizex, int_id_ithum_sizey, int_posx_sp_eve_page_sec + int_event_thumpos_x[i], int_event_thumpos_y[i], System.Drawing.Color.White);
				}
			}

			// The prev arrow uses 13 when hovered, 14 when available and 15 on page 0. The next
			// arrow uses 16, 17 and 18 the same way, and is available only below page 2.
			if (int_sel_sp_eve_page > 0 & flg_sel_arrow_prev)
				DrawImage(DX.tex_sys[13], 255, int_id_arrow_sizex, int_id_arrow_sizey, int_arrow_prev_posx, int_arrow_prev_posy, System.Drawing.Color.White);
			else if (int_sel_sp_eve_page > 0 & !flg_sel_arrow_prev)
				DrawImage(DX.tex_sys[14], 255, int_id_arrow_sizex, int_id_arrow_sizey, int_arrow_prev_posx, int_arrow_prev_posy, System.Drawing.Color.White);
			else
				DrawImage(DX.tex_sys[15], 255, int_id_arrow_sizex, int_id_arrow_sizey, int_arrow_prev_posx, int_arrow_prev_posy, System.Drawing.Color.White);
			if (int_sel_sp_eve_page < 2 & flg_sel_arrow_next)
				DrawImage(DX.tex_sys[16], 255, int_id_arrow_sizex, int_id_arrow_sizey, int_arrow_next_posx, int_arrow_next_posy, System.Drawing.Color.White);
			else if (int_sel_sp_eve_page < 2 & !flg_sel_arrow_next)
				DrawImage(DX.tex_sys[17], 255, int_id_arrow_sizex, int_id_arrow_sizey, int_arrow_next_posx, int_arrow_next_posy, System.Drawing.Color.White);
			else
				DrawImage(DX.tex_sys[18], 255, int_id_arrow_sizex, int_id_arrow_sizey, int_arrow_next_posx, int_arrow_next_posy, System.Drawing.Color.White);

			int int_itemp2 = 5;
			if (!flg_sel_cancel) int_itemp2 += 1;
			DrawImage(DX.tex_sys[int_itemp2], 255, int_id_cancel_sizex, int_id_cancel_sizey, int_id_cancel_posx, int_id_cancel_posy, System.Drawing.Color.White);

			// 詳細画像表示
			if (int_state == 425)
			{
				int_itemp1 = int_sel_sp_eve_pic;
				if (int_itemp1 >= 30) int_itemp1 += 1;
				DrawImage(DX.tex_bgi[int_itemp1], (int)(int_alpha_back), 1280, 720, 0, 0, System.Drawing.Color.White);
			}

			DX.sprite.End();
			DX.device_3d.EndScene();

			// Entered only when int_state is 438. The yes/no box and its question are drawn in a
			// second scene over the grid.
			if (int_state == 438) // 選択中
			{
				DX.device_3d.BeginScene();
				DX.sprite.Begin(SpriteFlags.AlphaBlend);

				ShowMessageBoxYESNO();

				DX.sprite.End();

				if (int_state == 426)
					ShowTextYESNO("ページを変更しますか？");
				else if (int_state == 428)
					ShowTextYESNO("ページを変更しますか？");
				else if (int_state == 438)
					ShowTextYESNO("BGIの鑑賞を終了しますか？");

				DX.device_3d.EndScene();
			}
			else if (int_state == 423 | int_state == 427 | int_state == 429 | int_state == 439) // フェードアウト中
			{
				DX.device_3d.BeginScene();
				DX.sprite.Begin(SpriteFlags.AlphaBlend);

				DrawImage(DX.tex_sys[999], (int)(int_alpha_back), 1280, 720, 0, 0, System.Drawing.Color.White);

				DX.sprite.End();
				DX.device_3d.EndScene();
			}

			try
			{
				DX.device_3d.Present();
			}
			catch
			{
			}
		}

		static void DrawSpecialBGM()
		{
			DX.device_3d.Clear(ClearFlags.Target | ClearFlags.ZBuffer, System.Drawing.Color.Black, 1, 0);

			// 通常表示
			DX.device_3d.BeginScene();
			DX.sprite.Begin(SpriteFlags.AlphaBlend);

			// Four columns sit at x 77 + 300i, with six rows 75 apart. Odd columns start 37 lower,
			// which staggers the columns. Index 1 + 6i + j fills column by column. Example: index
			// 8 is column 1, row 1, giving x 377 and y 159 + 37 + 75 = 271. Indices up to 24 are
			// written, so the array needs at least 25 entries.
			int[] int_bgmmenu_posx = new int[flg_transit_bgm.Length];
			int[] int_bgmmenu_posy = new int[flg_transit_bgm.Length];

			int int_temp1;
			int int_temp2;

			int_temp1 = 77;
			int_temp2 = 159;
			for (int i = 0; i < 4; i++)
			{
				int_temp1 = 77 + 300 * i;
				if (i % 2 == 0)
					int_temp2 = 159;
				else
					int_temp2 = 159 + 37;
				for (int j = 0; j < 6; j++)
				{
					int_bgmmenu_posx[1 + 6 * i + j] = ConvWinSize_ItoI(int_temp1);
					int_bgmmenu_posy[1 + 6 * i + j] = ConvWinSize_ItoI(int_temp2);
					int_temp2 += 75;
				}
			}

			int int_itemp1;

			const int int_id_bgm_sizex = 256;
			const int int_id_bgm_sizey = 32;
			int int_id_cancel_posx = ConvWinSize_ItoI(1000);
			int int_id_cancel_posy = ConvWinSize_ItoI(643);

			DrawImage(DX.tex_sys[612], 255, 1280, 720, 0, 0, System.Drawing.Color.White);
			// Each of the 22 tracks uses three textures in a row from 613. Track n starts at 613 +
			// 3(n - 1): the playing texture, the idle texture drawn at per-track alpha
			// int_alpha_sp_bgm[n], and a hover overlay. Track 3, for example, uses 619, 620 and
			// 621.
			int_itemp1 = 613;

			for (int i = 1; i <= 22; i++)
			{
				if (int_play_sp_bgm == i)
					DrawImage(DX.tex_sys[int_itemp1], 255, int_id_bgm_sizex, int_id_bgm_sizey, int_bgmmenu_posx[i], int_bgmmenu_posy[i], System.Drawing.Color.White);
				else
					DrawImage(DX.tex_sys[int_itemp1 + 1], (int)(int_alpha_sp_bgm[i]), int_id_bgm_sizex, int_id_bgm_sizey, int_bgmmenu_posx[i], int_bgmmenu_posy[i], System.Drawing.Color.White);
				// The hover overlay is drawn after the playing or idle texture, so it lies on top
				// of either one.
				if (int_sel_sp_bgm == i)
					DrawImage(DX.tex_sys[int_itemp1 + 2], 255, int_id_bgm_sizex, int_id_bgm_sizey, int_bgmmenu_posx[i], int_bgmmenu_posy[i], System.Drawing.Color.White);
				int_itemp1 += 3;
			}
			// Cancel reuses the 256 by 32 entry size, which matches the button size in the other
			// screens.
			int_itemp1 = 5;
			if (!flg_sel_cancel) int_itemp1 += 1;
			DrawImage(DX.tex_sys[int_itemp1], 255, int_id_bgm_sizex, int_id_bgm_sizey, int_id_cancel_posx, int_id_cancel_posy, System.Drawing.Color.White);

			DX.sprite.End();
			DX.device_3d.EndScene();

			// State 458 asks whether to end BGM viewing. States 443 and 459 draw the fade layer
			// instead.
			if (int_state == 458) // 選択中
			{
				DX.device_3d.BeginScene();
				DX.sprite.Begin(SpriteFlags.AlphaBlend);

				ShowMessageBoxYESNO();

				DX.sprite.End();
				ShowTextYESNO("BGMの鑑賞を終了しますか？");

				DX.device_3d.EndScene();
			}
			else if (int_state == 443 | int_state == 459) // フェードアウト中
			{
				DX.device_3d.BeginScene();
				DX.sprite.Begin(SpriteFlags.AlphaBlend);

				DrawImage(DX.tex_sys[999], (int)(int_alpha_back), 1280, 720, 0, 0, System.Drawing.Color.White);

				DX.sprite.End();
				DX.device_3d.EndScene();
			}

			try
			{
				// As in the other screens, a failure in Present is ignored, and the next call
				// draws a fresh frame.
				DX.device_3d.Present();
			}
			catch
			{
			}
		}
		#endregion
	}
}
