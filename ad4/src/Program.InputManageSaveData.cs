/*
 * Handles one frame of mouse and keyboard input on the save and load slot screens, telling them
 * apart by int_state 245 (save) and 265 (load). When int_loop_state is 1 and int_wk_save_tab and
 * int_wk_save_state are both positive, it first re-marks which system textures in str_use_tex_sys
 * stay loaded for the open tab and frees the rest. It then hit-tests the pointer against ten
 * slots, their delete buttons, two rows of page tabs and a back button, keeping the results in
 * shared selection fields. A left click or Enter acts on those selections by writing the next
 * int_state, a right click or Shift goes back, and arrow keys or Tab move the Windows cursor onto
 * a neighbouring element so the next frame's hit-test selects it.
 */
using System;
using System.Drawing;
using System.IO.Compression;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.DirectSound;
using Microsoft.DirectX.AudioVideoPlayback;

namespace ad4
{
	public partial class Program
	{
		/// <summary>
		/// セーブ画面・ロード画面での入力を処理する。
		/// </summary>
		private static void InputManageSaveData()
		{
			// スロットをどの画面で開くかには無関係に共通する事項
			if (int_loop_state==0) flg_skip_delay = false;
			
			int int_e;
			int int_f;
			int int_i;
			bool flg_reg;
			int int_x;
			int int_y;
			bool flg_backlog;
			bool flg_name;
			// Clearing int_wk_save_state first makes this texture pass run once per request rather
			// than every frame.
			if (int_loop_state==1&int_wk_save_tab>0&int_wk_save_state>0)
			{
				int_wk_save_state = 0;
				// Tab n owns str_save_data_ep indices n*10-10 to n*10-1; for tab 3 the loop covers
				// 20 through 29.
				int_e = int_wk_save_tab*10-1;
				int_f = int_e-9;
				for (int_i=int_f; int_i<=int_e; int_i++)
				{
					if (str_save_data_ep[int_i]!=null)
					{
						if (str_save_data_ep[int_i]!="")
						{
							// str_save_data_ep[int_i]が開いているタブのデータにも含まれていれば
							flg_reg = false;
							// Compares against the ten entries of int_open_save_tab; a match means
							// the open tab still shows this image, so it must stay loaded.
							for (int_x=(int_open_save_tab*10-10); int_x<(int_open_save_tab*10); int_x++)
							{
								if (str_save_data_ep[int_i]==str_save_data_ep[int_x]) flg_reg = true;
							}
							if (flg_reg)
							{
								// The bound comes from flg_use_tex_sys while the name comparison
								// reads str_use_tex_sys, so the two arrays are indexed in
								// parallel.
								for (int_y=0; int_y<flg_use_tex_sys.Length; int_y++)
								{
									if (str_save_data_ep[int_i]==str_use_tex_sys[int_y])
									{
										flg_use_tex_sys[int_y] = true;
										flg_use_tex_sys_load[int_y] = true;
									}
								}
							}
							else
							{
								// Not shown by the open tab, so the matching texture is marked
								// neither used nor to load.
								for (int_y=0; int_y<flg_use_tex_sys.Length; int_y++)
								{
									if (str_save_data_ep[int_i]==str_use_tex_sys[int_y])
									{
										flg_use_tex_sys[int_y] = false;
										flg_use_tex_sys_load[int_y] = false;
									}
									else if (str_use_tex_sys[int_y].Length>23)
									{
										// Textures whose characters 16 to 21 read name_o or name_m
										// are kept or dropped by scanning the open tab's entries,
										// not by equality with this slot's entry, so the outcome
										// is the same for every slot of the tab being processed.
										flg_backlog = false;
										flg_name = false;
										// name_o is kept when any open-tab entry has etc at
										// characters 19 to 21 and anything other than 05 at
										// characters 22 to 23.
										if (str_use_tex_sys[int_y].Substring(16,6)=="name_o")
										{
											for (int_x=(int_open_save_tab*10-10); int_x<(int_open_save_tab*10); int_x++)
											{
												if (str_save_data_ep[int_x]!="")
												{
													// The check needs each non-empty entry to be at
													// least 24 characters long for both Substring calls.
													if (str_save_data_ep[int_x].Substring(19,3)=="etc"&str_save_data_ep[int_x].Substring(22,2)!="05")
													{
														flg_backlog = true;
														break;
													}
												}
											}
											if (flg_backlog)
											{
												flg_use_tex_sys[int_y] = true;
												flg_use_tex_sys_load[int_y] = true;
											}
											else
											{
												flg_use_tex_sys[int_y] = false;
												flg_use_tex_sys_load[int_y] = false;
											}
										}
										else if (str_use_tex_sys[int_y].Substring(16,6)=="name_m")
										{
											for (int_x=(int_open_save_tab*10-10); int_x<(int_open_save_tab*10); int_x++)
											{
												if (str_save_data_ep[int_x]!="")
												{
													// name_m is kept only when some open-tab entry has
													// etc05 at characters 19 to 23, the exact case
													// name_o excludes.
													if (str_save_data_ep[int_x].Substring(19,5)=="etc05")
													{
														flg_name = true;
														break;
													}
												}
											}
											if (flg_name)
											{
												flg_use_tex_sys[int_y] = true;
												flg_use_tex_sys_load[int_y] = true;
											}
											else
											{
												flg_use_tex_sys[int_y] = false;
												flg_use_tex_sys_load[int_y] = false;
											}
										}
									}
								}
							}
						}
					}
				}
				// Runs after every flag is set so that the disposal sees the final keep-or-drop
				// marks; the forced collection follows the disposal.
				DisposeUnuseImage();
				System.GC.Collect();
			}
			
			// Must precede the hit-tests below, which read int_mouse_posx and int_mouse_posy.
			GetPointerPosition();
			
			// Layout values are design pixels scaled by DX.dbl_zoom; at zoom 1.0 a slot is 240 by
			// 206 and the first one starts at x 40, y 144.
			int int_w = (int)(240*DX.dbl_zoom);
			int int_h = (int)(206*DX.dbl_zoom);
			int int_close_w = (int)(213*DX.dbl_zoom);
			int int_close_sw = (int)(2*DX.dbl_zoom);
			int int_close_h = (int)(25*DX.dbl_zoom);
			int int_close_sh = (int)(15*DX.dbl_zoom);
			int int_tab_sw = (int)(40*DX.dbl_zoom);
			int int_lw = (int)(144*DX.dbl_zoom);
			
			// この画面でどのスロットにマウスポインタが合わさっているかをint_sel_save_dataに登録
			for (int_i=1; int_i<=10; int_i++)
			{
				// Bounds are inclusive, so a pointer on the edge shared by two slots picks the
				// lower-numbered one because the loop stops at the first hit.
				if (int_mouse_posx>=int_tab_sw & int_mouse_posx<=(int_tab_sw+int_w) & int_mouse_posy>=int_lw & int_mouse_posy<=(int_lw+int_h))
				{
					if (int_i!=int_sel_save_data) Program.PlaySound(1,90);
					int_sel_save_data = int_i;
					// マウスポインタがスロットの消去ボタンに合わさっているか
					if (int_state==245) // セーブ画面
					{
						if (str_save_data_date[int_i-1]!="")
						{
							// The delete button sits 213 right and 2 down from the slot corner, 25
							// wide and 15 high; at zoom 1.0 for slot 1 it spans x 253 to 278, y
							// 146 to 161.
							if (int_mouse_posx>=(int_tab_sw+int_close_w) & int_mouse_posx<=(int_tab_sw+int_close_w+int_close_h) & int_mouse_posy>=(int_lw+int_close_sw) & int_mouse_posy<=(int_lw+int_close_sw+int_close_sh))
							{
								if (!flg_sel_del[int_i-1]) Program.PlaySound(1,90);
								flg_sel_del[int_i-1] = true;
							}
							else
							{
								flg_sel_del[int_i-1] = false;
							}
						}
					}
					break;
				}
				// After slot 5 the origin returns to x 40 and drops to y 374, so slots 6 to 10
				// form the second row; slot 7 then spans x 280 to 520, y 374 to 580.
				if (int_i==5)
				{
					int_tab_sw = (int)(40*DX.dbl_zoom);
					int_lw = (int)(374*DX.dbl_zoom);
				}
				else if (int_i<10)
				{
					int_tab_sw = int_tab_sw+int_w;
				}
				else
				{
					// Reached only when slot 10 also misses, so no slot stays selected.
					int_sel_save_data = 0;
				}
				// Clears the delete hover of each slot tested before the hit; the hit slot's flag
				// is decided in the save-screen branch above.
				flg_sel_del[int_i-1] = false;
			}
			
			// The variables are reused for the tab rows: left edge 19, top row y 69, bottom row y
			// 661, each tab 124 by 20.
			int_close_w = (int)(19*DX.dbl_zoom);
			
			int_tab_sw = (int)(69*DX.dbl_zoom);
			int_lw = (int)(661*DX.dbl_zoom);
			int_w = (int)(124*DX.dbl_zoom);
			int_h = (int)(20*DX.dbl_zoom);
			
			// マウスポインタがスロットのタブに合わさっているか
			for (int_i=0; int_i<10; int_i++)
			{
				// Top-row column i stands for tab i+1, left to right.
				if (int_mouse_posx>=(int_close_w+int_w*int_i) & int_mouse_posx<=(int_close_w+int_w*(int_i+1)) & int_mouse_posy>=int_tab_sw & int_mouse_posy<=(int_tab_sw+int_h))
				{
					if (int_i+1!=int_top_save_tab)
					{
						if (int_i+1!=int_sel_save_tab) Program.PlaySound(1,90);
						int_sel_save_tab = int_i+1;
						break;
					}
				}
				else if (int_mouse_posx>=(int_close_w+int_w*int_i) & int_mouse_posx<=(int_close_w+int_w*(int_i+1)) & int_mouse_posy>=int_lw & int_mouse_posy<=(int_lw+int_h))
				{
					// Bottom-row column i stands for tab 10-i, so the order is reversed; at zoom
					// 1.0 a pointer at x 277, y 670 is column 2 and selects tab 8.
					if (10-int_i!=int_top_save_tab)
					{
						if (10-int_i!=int_sel_save_tab) Program.PlaySound(1,90);
						int_sel_save_tab = 10-int_i;
						break;
					}
				}
				else if (int_i==9)
				{
					// Only runs when column 9 misses both rows; a pointer resting on
					// int_top_save_tab never selects it and does not break the loop.
					int_sel_save_tab = 0;
				}
			}
			
			// Back button spans x 1020 to 1197, y 605 to 632 at zoom 1.0.
			int_tab_sw = (int)(1020*DX.dbl_zoom);
			int_lw = (int)(605*DX.dbl_zoom);
			// マウスポインタが戻るボタンに合わさっているか
			if (int_mouse_posx>=int_tab_sw & int_mouse_posx<=(int_tab_sw+(int)(177*DX.dbl_zoom)) & int_mouse_posy>=int_lw & int_mouse_posy<=(int_lw+(int)(27*DX.dbl_zoom)))
			{
				if (!flg_sel_cancel) Program.PlaySound(1,90);
				flg_sel_cancel = true;
			}
			else
			{
				flg_sel_cancel = false;
			}
			
			// 左クリック
			if (flg_click[0]&!flg_clickkeep[0])
			{
				// The branch needs the keep flag false, so setting it makes a held button act only
				// once.
				flg_clickkeep[0] = true;
				// 戻るボタンが合わさっていれば
				if (flg_sel_cancel)
				{
					Program.PlaySound(1,91);
					// Priority is back button, then a tab other than the open one, then a slot;
					// only the first that applies is acted on.
					if (int_state==245)
					{
						int_state = 258;
					}
					else if (int_state==265)
					{
						int_state = 278;
					}
				}
				else if (int_sel_save_tab>0&int_open_save_tab!=int_sel_save_tab)
				{
					// Switching tabs only records the tab and moves to state 246 or 266; the click
					// does not touch a slot in the same frame.
					int_open_save_tab = int_sel_save_tab;
					if (int_state==245)
					{
						int_state = 246;
					}
					else if (int_state==265)
					{
						int_state = 266;
					}
				}
				else if (int_sel_save_data>0)
				{
					// Any raised delete flag wins over loading or saving and leads to state 251 on
					// either screen.
					flg_reg = false;
					for (int_i=0; int_i<flg_sel_del.Length; int_i++)
					{
						if (flg_sel_del[int_i])
						{
							Program.PlaySound(1,91);
							int_state = 251;
							flg_reg = true;
							break;
						}
					}
					if (!flg_reg)
					{
						Program.PlaySound(1,91);
						if (int_state==245) // セーブ画面
						{
							int_state = 249;
						}
						else if (int_state==265) // ロード画面
						{
							// Loading needs a non-empty date for the slot, so clicking an empty
							// slot on the load screen plays the sound but changes no state.
							if (str_save_data_date[int_sel_save_data-1]!="")
							{
								int_state = 269;
							}
						}
					}
				}
			}
			// 一部のキーを押した
			else if (flg_keys[13]&!flg_keyskeep[13]) // enter
			{
				// Enter repeats the left-click logic exactly, so both paths must be changed
				// together.
				flg_keyskeep[13] = true;
				// 戻るボタンが合わさっていれば
				if (flg_sel_cancel)
				{
					Program.PlaySound(1,91);
					if (int_state==245)
					{
						int_state = 258;
					}
					else if (int_state==265)
					{
						int_state = 278;
					}
				}
				else if (int_sel_save_tab>0&int_open_save_tab!=int_sel_save_tab)
				{
					int_open_save_tab = int_sel_save_tab;
					if (int_state==245)
					{
						int_state = 246;
					}
					else if (int_state==265)
					{
						int_state = 266;
					}
				}
				else if (int_sel_save_data>0)
				{
					flg_reg = false;
					for (int_i=0; int_i<flg_sel_del.Length; int_i++)
					{
						if (flg_sel_del[int_i])
						{
							Program.PlaySound(1,91);
							int_state = 251;
							flg_reg = true;
							break;
						}
					}
					if (!flg_reg)
					{
						Program.PlaySound(1,91);
						if (int_state==245) // セーブ画面
						{
							int_state = 249;
						}
						else if (int_state==265) // ロード画面
						{
							if (str_save_data_date[int_sel_save_data-1]!="")
							{
								int_state = 269;
							}
						}
					}
				}
			}
			
			// 右クリック
			if (flg_click[1]&!flg_clickkeep[1])
			{
				// Right click and Shift both leave the screen the same way as the back button.
				flg_clickkeep[1] = true;
				Program.PlaySound(1,91);
				if (int_state==245) // セーブ画面
				{
					int_state = 258;
				}
				else if (int_state==265) // ロード画面
				{
					int_state = 278;
				}
			}
			// 一部のキーを押した
			else if (flg_keys[16]&!flg_keyskeep[16]) // shift
			{
				// This else-if chain also holds the arrow and Tab keys, so only one of them is
				// handled per frame, and none when a right click fires.
				flg_keyskeep[16] = true;
				Program.PlaySound(1,91);
				if (int_state==245) // セーブ画面
				{
					int_state = 258;
				}
				else if (int_state==265) // ロード画面
				{
					int_state = 278;
				}
			}
			// カーソルキー上を押した
			else if (flg_keys[38]&!flg_keyskeep[38])
			{
				flg_keyskeep[38] = true;
				// Arrow keys do not change selections directly; they warp the cursor to the target
				// element's centre and the next frame's hit-test selects it.
				int int_cur_x = 0;
				int int_cur_y = 0;
				int int_tabs_x = (int)(19*DX.dbl_zoom);
				int int_tabs_top = (int)(69*DX.dbl_zoom);
				int int_tabs_bottom = (int)(661*DX.dbl_zoom);
				int int_tabs_w = (int)(124*DX.dbl_zoom);
				int int_tabs_h = (int)(20*DX.dbl_zoom);
				int_tab_sw = (int)(40*DX.dbl_zoom);
				int_lw = (int)(144*DX.dbl_zoom);
				int_w = (int)(240*DX.dbl_zoom);
				int_h = (int)(206*DX.dbl_zoom);
				int_close_w = (int)(213*DX.dbl_zoom);
				int_close_sw = (int)(2*DX.dbl_zoom);
				int_close_h = (int)(25*DX.dbl_zoom);
				int_close_sh = (int)(15*DX.dbl_zoom);
				if (flg_sel_cancel)
				{
					// From the back button Up goes to the centre of slot 10, the right end of the
					// second row, at x 1120, y 477 at zoom 1.0.
					int_cur_x = (int)(1000*DX.dbl_zoom)+int_w/2;
					int_cur_y = (int)(374*DX.dbl_zoom)+int_h/2;
				}
				else if (int_mouse_posx>=int_tabs_x & int_mouse_posx<=(int_tabs_x+int_tabs_w*10) & int_mouse_posy>=int_tabs_top & int_mouse_posy<=(int_tabs_top+int_tabs_h))
				{
					// From the top tab row Up jumps to the bottom-row column showing
					// int_top_save_tab: that column is 10-top, whose centre is 19+(11-top)*124-62.
					int_cur_x = int_tabs_x+((11-int_top_save_tab)*int_tabs_w-int_tabs_w/2);
					int_cur_y = int_tabs_bottom+int_tabs_h/2;
				}
				else if (int_mouse_posx>=int_tabs_x & int_mouse_posx<=(int_tabs_x+int_tabs_w*10) & int_mouse_posy>=int_tabs_bottom & int_mouse_posy<=(int_tabs_bottom+int_tabs_h))
				{
					// From the bottom tab row Up goes to the back button's centre.
					int_cur_x = (int)(1020*DX.dbl_zoom)+(int)(177*DX.dbl_zoom)/2;
					int_cur_y = (int)(605*DX.dbl_zoom)+(int)(27*DX.dbl_zoom)/2;
				}
				else if (int_sel_save_data>0)
				{
					for (int_i=0; int_i<flg_sel_del.Length; int_i++)
					{
						if (flg_sel_del[int_i])
						{
							int_cur_x = int_mouse_posx;
							int_cur_y = int_mouse_posy;
							break;
						}
						else if ((int_i+1)==int_sel_save_data)
						{
							if (int_i<5)
							{
								// From the first slot row Up goes to the top-row column of
								// int_top_save_tab, whose centre is 19+top*124-62.
								int_cur_x = int_tabs_x+(int_top_save_tab*int_tabs_w-int_tabs_w/2);
								int_cur_y = int_tabs_top+int_tabs_h/2;
							}
							else
							{
								// From the second row Up goes to the slot directly above, same
								// column.
								int_cur_x = int_tab_sw+((int_i%5)*int_w+int_w/2);
								int_cur_y = int_lw+int_h/2;
							}
							break;
						}
					}
				}
				else
				{
					// With nothing selected Up behaves as if starting from the top tab row.
					int_cur_x = int_tabs_x+((11-int_top_save_tab)*int_tabs_w-int_tabs_w/2);
					int_cur_y = int_tabs_bottom+int_tabs_h/2;
				}
				// PointToScreen turns client coordinates into screen coordinates before the cursor
				// is placed.
				System.Windows.Forms.Cursor.Position = MainForm.PointToScreen(new System.Drawing.Point(int_cur_x,int_cur_y));
			}
			// カーソルキー下を押した
			else if (flg_keys[40]&!flg_keyskeep[40])
			{
				flg_keyskeep[40] = true;
				int int_cur_x = 0;
				int int_cur_y = 0;
				int int_tabs_x = (int)(19*DX.dbl_zoom);
				int int_tabs_top = (int)(69*DX.dbl_zoom);
				int int_tabs_bottom = (int)(661*DX.dbl_zoom);
				int int_tabs_w = (int)(124*DX.dbl_zoom);
				int int_tabs_h = (int)(20*DX.dbl_zoom);
				int_tab_sw = (int)(40*DX.dbl_zoom);
				int_lw = (int)(144*DX.dbl_zoom);
				int_w = (int)(240*DX.dbl_zoom);
				int_h = (int)(206*DX.dbl_zoom);
				int_close_w = (int)(213*DX.dbl_zoom);
				int_close_sw = (int)(2*DX.dbl_zoom);
				int_close_h = (int)(25*DX.dbl_zoom);
				int_close_sh = (int)(15*DX.dbl_zoom);
				if (flg_sel_cancel)
				{
					// Down reverses Up, giving the cycle top tabs, first row, second row, back
					// button, bottom tabs, top tabs.
					int_cur_x = int_tabs_x+((11-int_top_save_tab)*int_tabs_w-int_tabs_w/2);
					int_cur_y = int_tabs_bottom+int_tabs_h/2;
				}
				else if (int_mouse_posx>=int_tabs_x & int_mouse_posx<=(int_tabs_x+int_tabs_w*10) & int_mouse_posy>=int_tabs_top & int_mouse_posy<=(int_tabs_top+int_tabs_h))
				{
					// From the top tabs Down lands on slot 1's centre, x 160, y 247 at zoom 1.0.
					int_cur_x = int_tab_sw+int_w/2;
					int_cur_y = int_lw+int_h/2;
				}
				else if (int_mouse_posx>=int_tabs_x & int_mouse_posx<=(int_tabs_x+int_tabs_w*10) & int_mouse_posy>=int_tabs_bottom & int_mouse_posy<=(int_tabs_bottom+int_tabs_h))
				{
					// From the bottom tabs Down wraps to the top-row column of int_top_save_tab.
					int_cur_x = int_tabs_x+(int_top_save_tab*int_tabs_w-int_tabs_w/2);
					int_cur_y = int_tabs_top+int_tabs_h/2;
				}
				else if (int_sel_save_data>0)
				{
					for (int_i=0; int_i<flg_sel_del.Length; int_i++)
					{
						if (flg_sel_del[int_i])
						{
							int_cur_x = int_mouse_posx;
							int_cur_y = int_mouse_posy;
							break;
						}
						else if ((int_i+1)==int_sel_save_data)
						{
							if (int_i<5)
							{
								// From the first row Down goes to the slot below in the second
								// row.
								int_cur_x = int_tab_sw+((int_i%5)*int_w+int_w/2);
								int_cur_y = (int)(374*DX.dbl_zoom)+int_h/2;
							}
							else
							{
								// From the second row Down goes to the back button.
								int_cur_x = (int)(1020*DX.dbl_zoom)+(int)(177*DX.dbl_zoom)/2;
								int_cur_y = (int)(605*DX.dbl_zoom)+(int)(27*DX.dbl_zoom)/2;
							}
							break;
						}
					}
				}
				else
				{
					int_cur_x = int_tabs_x+(int_top_save_tab*int_tabs_w-int_tabs_w/2);
					int_cur_y = int_tabs_top+int_tabs_h/2;
				}
				System.Windows.Forms.Cursor.Position = MainForm.PointToScreen(new System.Drawing.Point(int_cur_x,int_cur_y));
			}
			// 左キー
			else if (flg_keys[37]&!flg_keyskeep[37])
			{
				flg_keyskeep[37] = true;
				int int_cur_x = 0;
				int int_cur_y = 0;
				int int_tabs_x = (int)(19*DX.dbl_zoom);
				int int_tabs_top = (int)(69*DX.dbl_zoom);
				int int_tabs_bottom = (int)(661*DX.dbl_zoom);
				int int_tabs_w = (int)(124*DX.dbl_zoom);
				int int_tabs_h = (int)(20*DX.dbl_zoom);
				int_tab_sw = (int)(40*DX.dbl_zoom);
				int_lw = (int)(144*DX.dbl_zoom);
				int_w = (int)(240*DX.dbl_zoom);
				int_h = (int)(206*DX.dbl_zoom);
				int_close_w = (int)(213*DX.dbl_zoom);
				int_close_sw = (int)(2*DX.dbl_zoom);
				int_close_h = (int)(25*DX.dbl_zoom);
				int_close_sh = (int)(15*DX.dbl_zoom);
				if (int_mouse_posx>=int_tabs_x & int_mouse_posx<=(int_tabs_x+int_tabs_w*10) & int_mouse_posy>=int_tabs_top & int_mouse_posy<=(int_tabs_top+int_tabs_h))
				{
					for (int_i=0; int_i<10; int_i++)
					{
						if (int_mouse_posx>=(int_tabs_x+int_tabs_w*int_i) & int_mouse_posx<=(int_tabs_x+int_tabs_w*(int_i+1)))
						{
							if (int_i==0)
							{
								// Left steps one column and wraps from column 0 to column 9; from
								// column 3 the target centre is 19+372-62 = 329, the middle of
								// column 2.
								int_cur_x = int_tabs_x+int_tabs_w*10-int_tabs_w/2;
							}
							else
							{
								int_cur_x = int_tabs_x+int_tabs_w*int_i-int_tabs_w/2;
							}
							int_cur_y = int_tabs_top+int_tabs_h/2;
							break;
						}
					}
				}
				else if (int_mouse_posx>=int_tabs_x & int_mouse_posx<=(int_tabs_x+int_tabs_w*10) & int_mouse_posy>=int_tabs_bottom & int_mouse_posy<=(int_tabs_bottom+int_tabs_h))
				{
					for (int_i=0; int_i<10; int_i++)
					{
						if (int_mouse_posx>=(int_tabs_x+int_tabs_w*int_i) & int_mouse_posx<=(int_tabs_x+int_tabs_w*(int_i+1)))
						{
							if (int_i==0)
							{
								int_cur_x = int_tabs_x+int_tabs_w*10-int_tabs_w/2;
							}
							else
							{
								int_cur_x = int_tabs_x+int_tabs_w*int_i-int_tabs_w/2;
							}
							int_cur_y = int_tabs_bottom+int_tabs_h/2;
							break;
						}
					}
				}
				else if (int_sel_save_data>0)
				{
					for (int_i=0; int_i<flg_sel_del.Length; int_i++)
					{
						if (flg_sel_del[int_i])
						{
							int_cur_x = int_mouse_posx;
							int_cur_y = int_mouse_posy;
							break;
						}
						else if ((int_i+1)==int_sel_save_data)
						{
							if (int_i==0|int_i==5)
							{
								// Slots 1 and 6 wrap to column 4 of their own row; other slots
								// step one column left with (i%5)-1.
								int_cur_x = int_tab_sw+int_w*4+int_w/2;
							}
							else
							{
								int_cur_x = int_tab_sw+int_w*((int_i%5)-1)+int_w/2;
							}
							if (int_i<5)
							{
								int_cur_y = int_lw+int_h/2;
							}
							else
							{
								int_cur_y = (int)(374*DX.dbl_zoom)+int_h/2;
							}
							break;
						}
					}
				}
				else
				{
					// With no tab row or slot under the pointer, Left and Right leave the cursor
					// where it is.
					int_cur_x = int_mouse_posx;
					int_cur_y = int_mouse_posy;
				}
				System.Windows.Forms.Cursor.Position = MainForm.PointToScreen(new System.Drawing.Point(int_cur_x,int_cur_y));
			}
			// 右キー
			else if (flg_keys[39]&!flg_keyskeep[39])
			{
				flg_keyskeep[39] = true;
				int int_cur_x = 0;
				int int_cur_y = 0;
				int int_tabs_x = (int)(19*DX.dbl_zoom);
				int int_tabs_top = (int)(69*DX.dbl_zoom);
				int int_tabs_bottom = (int)(661*DX.dbl_zoom);
				int int_tabs_w = (int)(124*DX.dbl_zoom);
				int int_tabs_h = (int)(20*DX.dbl_zoom);
				int_tab_sw = (int)(40*DX.dbl_zoom);
				int_lw = (int)(144*DX.dbl_zoom);
				int_w = (int)(240*DX.dbl_zoom);
				int_h = (int)(206*DX.dbl_zoom);
				int_close_w = (int)(213*DX.dbl_zoom);
				int_close_sw = (int)(2*DX.dbl_zoom);
				int_close_h = (int)(25*DX.dbl_zoom);
				int_close_sh = (int)(15*DX.dbl_zoom);
				if (int_mouse_posx>=int_tabs_x & int_mouse_posx<=(int_tabs_x+int_tabs_w*10) & int_mouse_posy>=int_tabs_top & int_mouse_posy<=(int_tabs_top+int_tabs_h))
				{
					for (int_i=0; int_i<10; int_i++)
					{
						if (int_mouse_posx>=(int_tabs_x+int_tabs_w*int_i) & int_mouse_posx<=(int_tabs_x+int_tabs_w*(int_i+1)))
						{
							if (int_i==9)
							{
								// Right steps one column and wraps from column 9 back to column 0.
								int_cur_x = int_tabs_x+int_tabs_w/2;
							}
							else
							{
								int_cur_x = int_tabs_x+int_tabs_w*(int_i+1)+int_tabs_w/2;
							}
							int_cur_y = int_tabs_top+int_tabs_h/2;
							break;
						}
					}
				}
				else if (int_mouse_posx>=int_tabs_x & int_mouse_posx<=(int_tabs_x+int_tabs_w*10) & int_mouse_posy>=int_tabs_bottom & int_mouse_posy<=(int_tabs_bottom+int_tabs_h))
				{
					for (int_i=0; int_i<10; int_i++)
					{
						if (int_mouse_posx>=(int_tabs_x+int_tabs_w*int_i) & int_mouse_posx<=(int_tabs_x+int_tabs_w*(int_i+1)))
						{
							if (int_i==9)
							{
								int_cur_x = int_tabs_x+int_tabs_w/2;
							}
							else
							{
								int_cur_x = int_tabs_x+int_tabs_w*(int_i+1)+int_tabs_w/2;
							}
							int_cur_y = int_tabs_bottom+int_tabs_h/2;
							break;
						}
					}
				}
				else if (int_sel_save_data>0)
				{
					for (int_i=0; int_i<flg_sel_del.Length; int_i++)
					{
						if (flg_sel_del[int_i])
						{
							int_cur_x = int_mouse_posx;
							int_cur_y = int_mouse_posy;
							break;
						}
						else if ((int_i+1)==int_sel_save_data)
						{
							if (int_i==4|int_i==9)
							{
								// Slots 5 and 10 wrap to column 0 of their row; others step to
								// (i%5)+1.
								int_cur_x = int_tab_sw+int_w/2;
							}
							else
							{
								int_cur_x = int_tab_sw+int_w*((int_i%5)+1)+int_w/2;
							}
							if (int_i<5)
							{
								int_cur_y = int_lw+int_h/2;
							}
							else
							{
								int_cur_y = (int)(374*DX.dbl_zoom)+int_h/2;
							}
							break;
						}
					}
				}
				else
				{
					int_cur_x = int_mouse_posx;
					int_cur_y = int_mouse_posy;
				}
				System.Windows.Forms.Cursor.Position = MainForm.PointToScreen(new System.Drawing.Point(int_cur_x,int_cur_y));
			}
			// タブキーを押した
			else if (flg_keys[9]&!flg_keyskeep[9]&int_state==245) // tab
			{
				// Tab is handled only on the save screen (state 245), since only that screen has
				// delete buttons.
				flg_keyskeep[9] = true;
				int int_cur_x = 0;
				int int_cur_y = 0;
				int_tab_sw = (int)(40*DX.dbl_zoom);
				int_lw = (int)(144*DX.dbl_zoom);
				int_w = (int)(240*DX.dbl_zoom);
				int_h = (int)(206*DX.dbl_zoom);
				int_close_w = (int)(213*DX.dbl_zoom);
				int_close_sw = (int)(2*DX.dbl_zoom);
				int_close_h = (int)(25*DX.dbl_zoom);
				int_close_sh = (int)(15*DX.dbl_zoom);
				if (int_sel_save_data>0)
				{
					for (int_i=0; int_i<flg_sel_del.Length; int_i++)
					{
						if (flg_sel_del[int_i])
						{
							if (int_i<5)
							{
								// When a delete button is hovered, Tab returns the cursor to its
								// slot's centre, so Tab toggles between the slot and its button.
								int_cur_x = int_tab_sw+int_w*(int_i%5)+int_w/2;
								int_cur_y = int_lw+int_h/2;
							}
							else
							{
								int_cur_x = int_tab_sw+int_w*(int_i%5)+int_w/2;
								int_cur_y = (int)(374*DX.dbl_zoom)+int_h/2;
							}
							break;
						}
						else if ((int_i+1)==int_sel_save_data)
						{
							if (str_save_data_date[int_i]!="")
							{
								if (int_i==4|int_i==9)
								{
									// For slots 5 and 10, (i+1)%5 would be 0, so the right edge is
									// computed as 5 slot widths instead.
									int_cur_x = int_tab_sw+int_w*5-int_close_h/2;
								}
								else
								{
									// The target is 12 left of the slot's right edge; for slot 2
									// at zoom 1.0 that is 40+480-12 = 508, inside the button's
									// span of 493 to 518.
									int_cur_x = int_tab_sw+int_w*((int_i+1)%5)-int_close_h/2;
								}
								if (int_i<5)
								{
									// Half the button height below the slot's top edge; at zoom
									// 1.0 y is 151, inside the button's span of 146 to 161.
									int_cur_y = int_lw+int_close_sh/2;
								}
								else
								{
									int_cur_y = (int)(374*DX.dbl_zoom)+int_close_sh/2;
								}
							}
							else
							{
								int_cur_x = int_mouse_posx;
								int_cur_y = int_mouse_posy;
							}
							break;
						}
					}
				}
				else
				{
					int_cur_x = int_mouse_posx;
					int_cur_y = int_mouse_posy;
				}
				System.Windows.Forms.Cursor.Position = MainForm.PointToScreen(new System.Drawing.Point(int_cur_x,int_cur_y));
			}
		}
	}
}
