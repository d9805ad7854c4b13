/*
 * Handles one frame of pointer and keyboard input on the save-slot screen, which runs in two modes
 * that int_state tells apart as 245 and 265. Each call first hit-tests the pointer against ten
 * slots, two rows of ten tabs and a cancel button. It stores what is hovered in int_sel_save_data,
 * int_sel_save_tab, flg_sel_del and flg_sel_cancel. A fresh left click or Enter then acts on the
 * hovered item by changing int_state, while a right click or Shift backs out. Arrow keys and Tab
 * select nothing directly: they move the system pointer onto another item, and the next call's hit
 * tests pick it up. Each input fires only when its flag is set and its keep flag is not, and it
 * then sets the keep flag, so it acts once until that keep flag is cleared again.
 */
using System.Drawing;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.DirectSound;
using Microsoft.DirectX.Direct3D;

namespace ad4
{
	public partial class Program
	{
		private static void InputManageSaveData()
		{
			// flg_skip_delay is cleared only when int_loop_state is 0; no other value of
			// int_loop_state touches it here.
			if (int_loop_state == 0) { flg_skip_delay = false; }

			// Every hit test below reads int_mouse_posx and int_mouse_posy. The arrow and Tab keys
			// build their targets in those same client coordinates and convert them with
			// MainForm.PointToScreen.
			GetPointerPosition();


			// All layout numbers are base pixels scaled by DX.dbl_zoom and truncated to int. A
			// slot is 240 by 206 at zoom 1, and at zoom 1.5 it becomes 360 by 309.
			int int_save_width = (int)((double)240 * DX.dbl_zoom);
			int int_save_height = (int)((double)206 * DX.dbl_zoom);

			// ファイルを削除
			int int_save_btn_del_top = (int)((double)213 * DX.dbl_zoom);
			// The delete button is 25 by 15 and sits in a slot's top-right corner.
			// int_save_btn_del_top (213) is added to the slot's x and int_save_btn_del_left (2) to
			// its y. For slot 1 at zoom 1 the button covers x 253 to 278 and y 146 to 161.
			int int_save_btn_del_left = (int)((double)2 * DX.dbl_zoom);
			int int_save_btn_del_width = (int)((double)25 * DX.dbl_zoom);
			int int_save_btn_del_height = (int)((double)15 * DX.dbl_zoom);

			// This is the origin of slot 1. Slots 1 to 5 form the top row at y 144 and slots 6 to
			// 10 the bottom row at y 374. Each row starts at x 40 with slots 240 apart, so the
			// columns begin at 40, 280, 520, 760 and 1000.
			int int_save_data_position_x = (int)((double)40 * DX.dbl_zoom);
			int int_save_data_position_y = (int)((double)144 * DX.dbl_zoom);
			// 現在のページ
			for (int i = 1; i <= 10; i++)
			{
				// Bounds are inclusive on both sides, so a pixel on a shared edge belongs to the
				// lower-numbered slot, because that slot is tested first.
				if (
					int_mouse_posx >= int_save_data_position_x && int_mouse_posx <= (int_save_data_position_x + int_save_width) &&
					int_mouse_posy >= int_save_data_position_y && int_mouse_posy <= (int_save_data_position_y + int_save_height)
				)
				{
					// The hover sound plays only when the hovered slot changes, not on every frame
					// the pointer rests on it.
					if(i != int_sel_save_data){ PlaySound(1, 90); }
					int_sel_save_data = i;

					// ファイルを削除
					if(int_state == 245){
						// The delete button counts only on a slot whose str_save_data_date entry
						// is non-empty, and only in state 245. In state 265 no delete flag is set
						// here.
						if(str_save_data_date[i-1] != ""){
							int int_save_data_delete_position_x = int_save_data_position_x + int_save_btn_del_top;
							int int_save_data_delete_position_y = int_save_data_position_y + int_save_btn_del_left;
							if(
								int_mouse_posx >= int_save_data_delete_position_x && int_mouse_posx <= (int_save_data_delete_position_x + int_save_btn_del_width) &&
								int_mouse_posy >= int_save_data_delete_position_y && int_mouse_posy <= (int_save_data_delete_position_y + int_save_btn_del_height)
							)
							{
								if(!flg_sel_del[i-1]){ PlaySound(1, 90); }
								flg_sel_del[i-1] = true;
							}else{
								flg_sel_del[i-1] = false;
							}
						}
					}


					// Breaking here skips the flag reset at the bottom of the loop, so the hovered
					// slot keeps the delete flag just computed. Slots already passed have been
					// cleared, while slots after it keep whatever they held.
					break;
				}
				else if (i == 5)
				{
					// When slot 5 misses, the test rectangle moves to the start of the bottom row
					// for slot 6 instead of stepping right.
					int_save_data_position_x = (int)((double)40 * DX.dbl_zoom);
					int_save_data_position_y = (int)((double)374 * DX.dbl_zoom);
				}
				else if (i < 10)
				{
					int_save_data_position_x += int_save_width;
				}
				else
				{
					// This is reached only when all ten slots miss, so a pointer outside the grid
					// clears the slot selection.
					int_sel_save_data = 0;
				}
				// ファイルを削除
				flg_sel_del[i-1] = false;
			}
			// 保存枠のタブ
			int int_save_tab_position_x = (int)((double)19 * DX.dbl_zoom);
			// There are two tab rows: a top row at y 69 and a bottom row at y 661. Each row holds
			// ten tabs 124 wide starting at x 19, so a row spans x 19 to 1259 at zoom 1.
			int int_save_tab_position_y = (int)((double)69 * DX.dbl_zoom);
			int int_save_tab_position_down_y = (int)((double)661 * DX.dbl_zoom);
			// From here on, int_save_width and int_save_height hold the tab size (124 by 20)
			// rather than the slot size. Each arrow and Tab block sets them back before using them
			// for slots.
			int_save_width = (int)((double)124 * DX.dbl_zoom);
			int_save_height = (int)((double)20 * DX.dbl_zoom);
			for (int i = 0; i < 10; i++)
			{
				if (
					int_mouse_posx >= (int_save_tab_position_x + (int_save_width * i)) && int_mouse_posx <= (int_save_tab_position_x + (int_save_width * (i + 1))) &&
					int_mouse_posy >= int_save_tab_position_y && int_mouse_posy <= (int_save_tab_position_y + int_save_height)
				)
				{
					// The top row numbers its tabs 1 to 10 from left to right, so index i gives
					// tab i + 1. The tab equal to int_top_save_tab cannot be selected: its branch
					// neither selects nor breaks, so the loop runs on. Unless that tab is at index
					// 9, the i == 9 branch then clears int_sel_save_tab.
					if (i + 1 != int_top_save_tab)
					{
						if(i + 1 != int_sel_save_tab){ PlaySound(1, 90); }
						int_sel_save_tab = i + 1;
						break;
					}
				}
				else if (
					int_mouse_posx >= (int_save_tab_position_x + (int_save_width * i)) && int_mouse_posx <= (int_save_tab_position_x + (int_save_width * (i + 1))) &&
					int_mouse_posy >= int_save_tab_position_down_y && int_mouse_posy <= (int_save_tab_position_down_y + int_save_height)
				)
				{
					// The bottom row numbers its tabs in reverse, 10 down to 1 from left to right,
					// so index 3 is tab 7. Here too the tab equal to int_top_save_tab is skipped.
					if (11 - (i + 1) != int_top_save_tab)
					{
						if(10 - i != int_sel_save_tab){ PlaySound(1, 90); }
						int_sel_save_tab = 10 - i;
						break;
					}
				}
				else if (i == 9)
				{
					// This is reached when no tab broke out of the loop, which includes hovering
					// the int_top_save_tab tab at any index but 9.
					int_sel_save_tab = 0;
				}
			}
			// キャンセル
			int int_opt_exit_position_x = (int)((double)1020 * DX.dbl_zoom);
			// The cancel button covers x 1020 to 1197 and y 605 to 632 at zoom 1, below the slot
			// grid, which ends at y 580.
			int int_opt_exit_position_y = (int)((double)605 * DX.dbl_zoom);
			if (
				int_mouse_posx >= int_opt_exit_position_x && int_mouse_posx <= (int_opt_exit_position_x + (int)((double)177 * DX.dbl_zoom)) &&
				int_mouse_posy >= int_opt_exit_position_y && int_mouse_posy <= (int_opt_exit_position_y + (int)((double)27 * DX.dbl_zoom))
			)
			{
				// As with slots, the sound plays only when the pointer first enters the button.
				if(flg_sel_cancel == false){ PlaySound(1, 90); }
				flg_sel_cancel = true;
			}
			else
			{
				flg_sel_cancel = false;
			}

			// -----------------------------------

			// クリックまたは決定キー
			if (flg_click[0] && !flg_clickkeep[0])
			{
				// Setting the keep flag means a held button triggers this block only once.
				flg_clickkeep[0] = true;

				// The order of priority is cancel first, then a tab other than the open one, then
				// a slot. Cancel leads to 259 or 279 and a tab change to 246 or 266, depending on
				// whether the mode is 245 or 265. Any other int_state value is left as it is.
				if (flg_sel_cancel)
				{
					PlaySound(1, 91);
					if(int_state == 245){int_state = 259;}
					else if(int_state == 265){int_state = 279;}
				}
				else if (int_sel_save_tab > 0 && int_open_save_tab != int_sel_save_tab)
				{
					// 保存枠のタブを変更
					int_open_save_tab = int_sel_save_tab;
					if(int_state == 245){int_state = 246;}
					else if(int_state == 265){int_state = 266;}
				}
				else if (int_sel_save_data > 0)
				{
					// ファイルを削除
					bool flg_del_mode = false;
					// Any set delete flag sends int_state to 251 from either mode, before the
					// selected slot itself is considered.
					for(int i=0; i<flg_sel_del.Length; i++){
						if(flg_sel_del[i]){
							PlaySound(1, 91);
							int_state = 251;
							flg_del_mode = true;
							break;
						}
					}
					// ファイルを作る
					if(flg_del_mode == false){
						PlaySound(1, 91);
						// In state 245, any selected slot moves to 249, whether empty or not. In
						// state 265, only a slot with a non-empty date moves to 269. An empty slot
						// leaves int_state at 265, although the confirm sound has already played.
						if(int_state == 245){ int_state = 249;}
						else if(int_state == 265){
							if(str_save_data_date[int_sel_save_data-1] != ""){
								int_state = 269;
							}
						}
					}
				}
			}
			// エンターキー
			else if (flg_keys[13] && !flg_keyskeep[13])
			{
				// Enter (key 13) repeats the click logic exactly. Because it is an else-if, Enter
				// is ignored in a frame where a fresh left click was handled.
				flg_keyskeep[13] = true;

				if (flg_sel_cancel)
				{
					PlaySound(1, 91);
					if(int_state == 245){int_state = 259;}
					else if(int_state == 265){int_state = 279;}
				}
				else if (int_sel_save_tab > 0 && int_open_save_tab != int_sel_save_tab)
				{
					// 保存枠のタブを変更
					int_open_save_tab = int_sel_save_tab;
					if(int_state == 245){int_state = 246;}
					else if(int_state == 265){int_state = 266;}
				}
				else if (int_sel_save_data > 0)
				{
					// ファイルを削除
					bool flg_del_mode = false;
					for(int i=0; i<flg_sel_del.Length; i++){
						if(flg_sel_del[i]){
							PlaySound(1, 91);
							int_state = 251;
							flg_del_mode = true;
							break;
						}
					}
					// ファイルを作る
					if(flg_del_mode == false){
						PlaySound(1, 91);
						if(int_state == 245){ int_state = 249;}
						else if(int_state == 265){
							if(str_save_data_date[int_sel_save_data-1] != ""){
								int_state = 269;
							}
						}
					}
				}
			}

			// 右クリック
			if (flg_click[1] && !flg_clickkeep[1])
			{
				// A right click or Shift backs out the same way cancel does. This chain runs after
				// the click/Enter chain, so if that chain already moved int_state off 245 or 265
				// in this frame, only the sound plays here.
				flg_clickkeep[1] = true;

				PlaySound(1, 91);
				if(int_state == 245){int_state = 259;}
				else if(int_state == 265){int_state = 279;}
			}
			// Shift
			else if (flg_keys[16] && !flg_keyskeep[16])
			{
				flg_keyskeep[16] = true;

				PlaySound(1, 91);
				if(int_state == 245){int_state = 259;}
				else if(int_state == 265){int_state = 279;}
			}
			else
			{
				// 上キー
				if (flg_keys[38] && !flg_keyskeep[38])
				{
					// Up arrow. The target is computed in client coordinates and the system cursor
					// is moved there through MainForm.PointToScreen. The selection flags change
					// only on the next call, when the hit tests see the new pointer position.
					flg_keyskeep[38] = true;

					// カーソルの移動先
					int int_move_position_x = 0;
					int int_move_position_y = 0;

					// 保存枠のタブ
					int_save_tab_position_x = (int)((double)19 * DX.dbl_zoom);
					int_save_tab_position_y = (int)((double)69 * DX.dbl_zoom);
					int_save_tab_position_down_y = (int)((double)661 * DX.dbl_zoom);
					// The lines below set int_save_width and int_save_height back to the slot size
					// of 240 by 206. The tab hit test left them at the tab size, and the
					// slot-centre targets here depend on the slot size.
					int int_save_tab_width = (int)((double)124 * DX.dbl_zoom);
					int int_save_tab_height = (int)((double)20 * DX.dbl_zoom);

					// 画面下部のボタン
					int int_save_menu_position_x = (int)((double)40 * DX.dbl_zoom);
					// 1~5
					int int_save_data_position_down_y = (int)((double)144 * DX.dbl_zoom);
					// 横連結用
					int_save_width = (int)((double)240 * DX.dbl_zoom);

					// ファイルを削除
					int_save_height = (int)((double)206 * DX.dbl_zoom);
					int_save_btn_del_top = (int)((double)213 * DX.dbl_zoom);
					int_save_btn_del_left = (int)((double)2 * DX.dbl_zoom);
					int_save_btn_del_width = (int)((double)25 * DX.dbl_zoom);
					int_save_btn_del_height = (int)((double)15 * DX.dbl_zoom);

					// キャンセル
					if (flg_sel_cancel)
					{
						// From cancel, Up goes to the centre of slot 10, in the last column of the
						// bottom row: 1000 + 120 = 1120 and 374 + 103 = 477 at zoom 1.
						int_move_position_x = (int)((double)1000 * DX.dbl_zoom);
						int_move_position_y = (int)((double)374 * DX.dbl_zoom);
						int_move_position_x += (int_save_width / 2);
						int_move_position_y += (int_save_height / 2);
					}
					// 10-1
					else if (
						int_mouse_posx >= int_save_tab_position_x && int_mouse_posx <= (int_save_tab_position_x + (int_save_tab_width * 10)) &&
						int_mouse_posy >= int_save_tab_position_y && int_mouse_posy <= (int_save_tab_position_y + int_save_tab_height)
					)
					{
						// From the top tab row, Up wraps to the bottom-row tab numbered
						// int_top_save_tab. Because that row is reversed, the tab sits at index 10
						// minus that number. With int_top_save_tab 3, x is 19 + 8 * 124 - 62 =
						// 949, the centre of index 7.
						int_move_position_x = (int_save_tab_position_x + ((11 - int_top_save_tab) * int_save_tab_width - (int_save_tab_width / 2)));
						int_move_position_y = int_save_tab_position_down_y + (int_save_tab_height / 2);
					}
					// 12-21
					else if (
						int_mouse_posx >= int_save_tab_position_x && int_mouse_posx <= (int_save_tab_position_x + (int_save_tab_width * 10)) &&
						int_mouse_posy >= int_save_tab_position_down_y && int_mouse_posy <= (int_save_tab_position_down_y + int_save_tab_height)
					)
					{
						// From the bottom tab row, Up goes to the centre of cancel: (1020 + 88,
						// 605 + 13) = (1108, 618) at zoom 1.
						int_move_position_x = (int)((double)1020 * DX.dbl_zoom) + (int)((double)177 * DX.dbl_zoom) / 2;
						int_move_position_y = (int)((double)605 * DX.dbl_zoom) + (int)((double)27 * DX.dbl_zoom) / 2;
					}
					// 保存ファイルにいる場合
					else if (int_sel_save_data > 0)
					{
						// The loop stops at the first set delete flag or at the selected slot,
						// whichever comes first. While a delete button is hovered, the pointer
						// stays where it is.
						for(int i=0; i<flg_sel_del.Length; i++){
							// ファイル削除
							if(flg_sel_del[i]){
								int_move_position_x = int_mouse_posx;
								int_move_position_y = int_mouse_posy;
								break;
							}else if(i+1 == int_sel_save_data){
								if(i < 5){
									// From the top row of slots, Up goes to the centre of the top
									// tab numbered int_top_save_tab, at x 19 + n * 124 - 62 and y
									// 79.
									int_move_position_x = (int_save_tab_position_x + (int_top_save_tab * int_save_tab_width - (int_save_tab_width / 2)));
									int_move_position_y = int_save_tab_position_y + (int_save_tab_height / 2);
								}else{
									// From the bottom row of slots, Up goes to the slot above in
									// the same column. Slot 7 (i 6) gives x 40 + 240 + 120 = 400
									// and y 144 + 103 = 247, the centre of slot 2.
									int_move_position_x = int_save_menu_position_x + ((i % 5) * int_save_width + (int_save_width / 2));
									int_move_position_y = int_save_data_position_down_y + (int_save_height / 2);
								}
								break;
							}
						}
					}
					// いない場合
					else
					{
						// With nothing hovered, Up goes to the bottom tab numbered
						// int_top_save_tab, the same target as from the top tab row.
						int_move_position_x = (int_save_tab_position_x + ((11 - int_top_save_tab) * int_save_tab_width - (int_save_tab_width / 2)));
						int_move_position_y = int_save_tab_position_down_y + (int_save_tab_height / 2);
					}

					// 移動
					System.Windows.Forms.Cursor.Position = MainForm.PointToScreen(new System.Drawing.Point(int_move_position_x, int_move_position_y));
				}
				// 下キー
				else if (flg_keys[40] && !flg_keyskeep[40])
				{
					flg_keyskeep[40] = true;

					// カーソルの移動先
					int int_move_position_x = 0;
					int int_move_position_y = 0;

					// 保存枠のタブ
					int_save_tab_position_x = (int)((double)19 * DX.dbl_zoom);
					int_save_tab_position_y = (int)((double)69 * DX.dbl_zoom);
					int_save_tab_position_down_y = (int)((double)661 * DX.dbl_zoom);
					int int_save_tab_width = (int)((double)124 * DX.dbl_zoom);
					int int_save_tab_height = (int)((double)20 * DX.dbl_zoom);

					// 画面下部のボタン
					int int_save_menu_position_x = (int)((double)40 * DX.dbl_zoom);
					// 1~5
					int int_save_data_position_down_y = (int)((double)144 * DX.dbl_zoom);
					// 横連結用
					int_save_width = (int)((double)240 * DX.dbl_zoom);

					// ファイルを削除
					int_save_height = (int)((double)206 * DX.dbl_zoom);
					int_save_btn_del_top = (int)((double)213 * DX.dbl_zoom);
					int_save_btn_del_left = (int)((double)2 * DX.dbl_zoom);
					int_save_btn_del_width = (int)((double)25 * DX.dbl_zoom);
					int_save_btn_del_height = (int)((double)15 * DX.dbl_zoom);

					// キャンセル
					if (flg_sel_cancel)
					{
						// Down mirrors Up. From cancel, it goes on down to the bottom tab numbered
						// int_top_save_tab.
						int_move_position_x = (int_save_tab_position_x + ((11 - int_top_save_tab) * int_save_tab_width - (int_save_tab_width / 2)));
						int_move_position_y = int_save_tab_position_down_y + (int_save_tab_height / 2);
					}
					// 10-1
					else if (
						int_mouse_posx >= int_save_tab_position_x && int_mouse_posx <= (int_save_tab_position_x + (int_save_tab_width * 10)) &&
						int_mouse_posy >= int_save_tab_position_y && int_mouse_posy <= (int_save_tab_position_y + int_save_tab_height)
					)
					{
						// From the top tab row, Down goes to the centre of slot 1, which is (160,
						// 247) at zoom 1.
						int_move_position_x = int_save_menu_position_x + (int_save_width / 2);
						int_move_position_y = int_save_data_position_down_y + (int_save_height / 2);
					}
					// 12-21
					else if (
						int_mouse_posx >= int_save_tab_position_x && int_mouse_posx <= (int_save_tab_position_x + (int_save_tab_width * 10)) &&
						int_mouse_posy >= int_save_tab_position_down_y && int_mouse_posy <= (int_save_tab_position_down_y + int_save_tab_height)
					)
					{
						// From the bottom tab row, Down wraps to the top tab numbered
						// int_top_save_tab.
						int_move_position_x = (int_save_tab_position_x + (int_top_save_tab * int_save_tab_width - (int_save_tab_width / 2)));
						int_move_position_y = int_save_tab_position_y + (int_save_tab_height / 2);
					}
					// 保存ファイルにいる場合
					else if (int_sel_save_data > 0)
					{
						for(int i=0; i<flg_sel_del.Length; i++){
							// ファイル削除
							if(flg_sel_del[i]){
								int_move_position_x = int_mouse_posx;
								int_move_position_y = int_mouse_posy;
								break;
							}else if(i+1 == int_sel_save_data){
								if(i < 5){
									// From the top row of slots, Down goes to the slot below in
									// the same column, at y 374 + 103 = 477.
									int_move_position_x = int_save_menu_position_x + ((i % 5) * int_save_width + (int_save_width / 2));
									int_move_position_y = (int)((double)374 * DX.dbl_zoom) + (int_save_height / 2);
								}else{
									// From the bottom row of slots, Down goes to the cancel centre
									// at (1108, 618).
									int_move_position_x = (int)((double)1020 * DX.dbl_zoom) + (int)((double)177 * DX.dbl_zoom) / 2;
									int_move_position_y = (int)((double)605 * DX.dbl_zoom) + (int)((double)27 * DX.dbl_zoom) / 2;
								}
								break;
							}
						}
					}
					// いない場合
					else
					{
						// With nothing hovered, Down goes to the top tab numbered
						// int_top_save_tab.
						int_move_position_x = (int_save_tab_position_x + (int_top_save_tab * int_save_tab_width - (int_save_tab_width / 2)));
						int_move_position_y = int_save_tab_position_y + (int_save_tab_height / 2);
					}

					// 移動
					System.Windows.Forms.Cursor.Position = MainForm.PointToScreen(new System.Drawing.Point(int_move_position_x, int_move_position_y));
				}
				// 左キー
				else if (flg_keys[37] && !flg_keyskeep[37])
				{
					flg_keyskeep[37] = true;

					// カーソルの移動先
					int int_move_position_x = 0;
					int int_move_position_y = 0;

					// 保存枠のタブ
					int_save_tab_position_x = (int)((double)19 * DX.dbl_zoom);
					int_save_tab_position_y = (int)((double)69 * DX.dbl_zoom);
					int_save_tab_position_down_y = (int)((double)661 * DX.dbl_zoom);
					int int_save_tab_width = (int)((double)124 * DX.dbl_zoom);
					int int_save_tab_height = (int)((double)20 * DX.dbl_zoom);

					// 画面下部のボタン
					int int_save_menu_position_x = (int)((double)40 * DX.dbl_zoom);
					// 1~5
					int int_save_data_position_down_y = (int)((double)144 * DX.dbl_zoom);
					// 横連結用
					int_save_width = (int)((double)240 * DX.dbl_zoom);

					// ファイルを削除
					int_save_height = (int)((double)206 * DX.dbl_zoom);
					int_save_btn_del_top = (int)((double)213 * DX.dbl_zoom);
					int_save_btn_del_left = (int)((double)2 * DX.dbl_zoom);
					int_save_btn_del_width = (int)((double)25 * DX.dbl_zoom);
					int_save_btn_del_height = (int)((double)15 * DX.dbl_zoom);

					// 10-1
					if (
						int_mouse_posx >= int_save_tab_position_x && int_mouse_posx <= (int_save_tab_position_x + (int_save_tab_width * 10)) &&
						int_mouse_posy >= int_save_tab_position_y && int_mouse_posy <= (int_save_tab_position_y + int_save_tab_height)
					)
					{
						// Left finds the tab index under the pointer and targets the centre of the
						// tab one place to its left in the same row. The outer test already bounds
						// x to the row, so exactly one index matches. Index 0 wraps to index 9,
						// whose centre is 19 + 1240 - 62 = 1197.
						for (int i = 0; i < 10; i++)
						{
							if (int_mouse_posx >= (int_save_tab_position_x + (int_save_tab_width * i)) && int_mouse_posx <= (int_save_tab_position_x + (int_save_tab_width * (i + 1))))
							{
								if (i == 0) { int_move_position_x = int_save_tab_position_x + (int_save_tab_width * 10) - (int_save_tab_width / 2); }
								else { int_move_position_x = int_save_tab_position_x + (int_save_tab_width * i) - (int_save_tab_width / 2); }
								int_move_position_y = int_save_tab_position_y + (int_save_tab_height / 2);
								break;
							}
						}
					}
					// 12-21
					else if (
						int_mouse_posx >= int_save_tab_position_x && int_mouse_posx <= (int_save_tab_position_x + (int_save_tab_width * 10)) &&
						int_mouse_posy >= int_save_tab_position_down_y && int_mouse_posy <= (int_save_tab_position_down_y + int_save_tab_height)
					)
					{
						for (int i = 0; i < 10; i++)
						{
							if (int_mouse_posx >= (int_save_tab_position_x + (int_save_tab_width * i)) && int_mouse_posx <= (int_save_tab_position_x + (int_save_tab_width * (i + 1))))
							{
								if (i == 0) { int_move_position_x = int_save_tab_position_x + (int_save_tab_width * 10) - (int_save_tab_width / 2); }
								else { int_move_position_x = int_save_tab_position_x + (int_save_tab_width * i) - (int_save_tab_width / 2); }
								int_move_position_y = int_save_tab_position_down_y + (int_save_tab_height / 2);
								break;
							}
						}
					}
					// 保存ファイルにいる場合
					else if (int_sel_save_data > 0)
					{
						for(int i=0; i<flg_sel_del.Length; i++){
							// ファイル削除
							if(flg_sel_del[i]){
								int_move_position_x = int_mouse_posx;
								int_move_position_y = int_mouse_posy;
								break;
							}else if(i+1 == int_sel_save_data){
								// On a slot, Left steps one column left within the same row. The
								// first column (slot 1 or 6) wraps to the fifth, at x 40 + 960 +
								// 120 = 1120. Slot 8 (i 7) gives column (7 % 5) - 1 = 1, which is
								// x 400.
								if(i == 0 || i == 5){
									int_move_position_x = int_save_menu_position_x + (int_save_width * 4) + int_save_width / 2;
								}else{
									int_move_position_x = int_save_menu_position_x + (int_save_width * ((i % 5) - 1)) + (int_save_width / 2);
								}
								if(i < 5){
									int_move_position_y = int_save_data_position_down_y + (int_save_height / 2);
								}else{
									int_move_position_y = (int)((double)374 * DX.dbl_zoom) + (int_save_height / 2);
								}
								break;
							}
						}
					}
					// いない場合
					else
					{
						// With nothing hovered, including the cancel button, Left and Right leave
						// the pointer where it is.
						int_move_position_x = int_mouse_posx;
						int_move_position_y = int_mouse_posy;
					}

					// 移動
					System.Windows.Forms.Cursor.Position = MainForm.PointToScreen(new System.Drawing.Point(int_move_position_x, int_move_position_y));
				}
				// 右キー
				else if (flg_keys[39] && !flg_keyskeep[39])
				{
					flg_keyskeep[39] = true;

					// カーソルの移動先
					int int_move_position_x = 0;
					int int_move_position_y = 0;

					// 保存枠のタブ
					int_save_tab_position_x = (int)((double)19 * DX.dbl_zoom);
					int_save_tab_position_y = (int)((double)69 * DX.dbl_zoom);
					int_save_tab_position_down_y = (int)((double)661 * DX.dbl_zoom);
					int int_save_tab_width = (int)((double)124 * DX.dbl_zoom);
					int int_save_tab_height = (int)((double)20 * DX.dbl_zoom);

					// 画面下部のボタン
					int int_save_menu_position_x = (int)((double)40 * DX.dbl_zoom);
					// 1~5
					int int_save_data_position_down_y = (int)((double)144 * DX.dbl_zoom);
					// 横連結用
					int_save_width = (int)((double)240 * DX.dbl_zoom);

					// ファイルを削除
					int_save_height = (int)((double)206 * DX.dbl_zoom);
					int_save_btn_del_top = (int)((double)213 * DX.dbl_zoom);
					int_save_btn_del_left = (int)((double)2 * DX.dbl_zoom);
					int_save_btn_del_width = (int)((double)25 * DX.dbl_zoom);
					int_save_btn_del_height = (int)((double)15 * DX.dbl_zoom);

					// 10-1
					if (
						int_mouse_posx >= int_save_tab_position_x && int_mouse_posx <= (int_save_tab_position_x + (int_save_tab_width * 10)) &&
						int_mouse_posy >= int_save_tab_position_y && int_mouse_posy <= (int_save_tab_position_y + int_save_tab_height)
					)
					{
						for (int i = 0; i < 10; i++)
						{
							if (int_mouse_posx >= (int_save_tab_position_x + (int_save_tab_width * i)) && int_mouse_posx <= (int_save_tab_position_x + (int_save_tab_width * (i + 1))))
							{
								// Right mirrors Left: index 9 wraps to index 0 (x 81 at zoom 1),
								// and any other index moves to the next tab on the right.
								if (i == 9) { int_move_position_x = int_save_tab_position_x + (int_save_tab_width / 2); }
								else { int_move_position_x = int_save_tab_position_x + (int_save_tab_width * (i + 1)) + (int_save_tab_width / 2); }
								int_move_position_y = int_save_tab_position_y + (int_save_tab_height / 2);
								break;
							}
						}
					}
					// 12-21
					else if (
						int_mouse_posx >= int_save_tab_position_x && int_mouse_posx <= (int_save_tab_position_x + (int_save_tab_width * 10)) &&
						int_mouse_posy >= int_save_tab_position_down_y && int_mouse_posy <= (int_save_tab_position_down_y + int_save_tab_height)
					)
					{
						for (int i = 0; i < 10; i++)
						{
							if (int_mouse_posx >= (int_save_tab_position_x + (int_save_tab_width * i)) && int_mouse_posx <= (int_save_tab_position_x + (int_save_tab_width * (i + 1))))
							{
								if (i == 9) { int_move_position_x = int_save_tab_position_x + (int_save_tab_width / 2); }
								else { int_move_position_x = int_save_tab_position_x + (int_save_tab_width * (i + 1)) + (int_save_tab_width / 2); }
								int_move_position_y = int_save_tab_position_down_y + (int_save_tab_height / 2);
								break;
							}
						}
					}
					// 保存ファイルにいる場合
					else if (int_sel_save_data > 0)
					{
						for(int i=0; i<flg_sel_del.Length; i++){
							// ファイル削除
							if(flg_sel_del[i]){
								int_move_position_x = int_mouse_posx;
								int_move_position_y = int_mouse_posy;
								break;
							}else if(i+1 == int_sel_save_data){
								// Slots 5 and 10 wrap to the first column, at x 160. Other slots
								// move one column right; slot 3 (i 2) gives x 40 + 720 + 120 =
								// 880.
								if(i == 4 || i == 9){
									int_move_position_x = int_save_menu_position_x + (int_save_width / 2);
								}else{
									int_move_position_x = int_save_menu_position_x + (int_save_width * ((i % 5) + 1)) + (int_save_width / 2);
								}
								if(i < 5){
									int_move_position_y = int_save_data_position_down_y + (int_save_height / 2);
								}else{
									int_move_position_y = (int)((double)374 * DX.dbl_zoom) + (int_save_height / 2);
								}
								break;
							}
						}
					}
					// いない場合
					else
					{
						int_move_position_x = int_mouse_posx;
						int_move_position_y = int_mouse_posy;
					}

					// 移動
					System.Windows.Forms.Cursor.Position = MainForm.PointToScreen(new System.Drawing.Point(int_move_position_x, int_move_position_y));
				}
				// タブ
				else if (flg_keys[9] && !flg_keyskeep[9])
				{
					// Tab acts only in state 245, the mode in which delete flags can be set. In
					// any other state the key is not even latched, so it is checked again every
					// frame while held.
					if(int_state == 245){
						flg_keyskeep[9] = true;

						// カーソルの移動先
						int int_move_position_x = 0;
						int int_move_position_y = 0;

						// 保存枠のタブ
						int_save_tab_position_x = (int)((double)19 * DX.dbl_zoom);
						int_save_tab_position_y = (int)((double)69 * DX.dbl_zoom);
						int_save_tab_position_down_y = (int)((double)661 * DX.dbl_zoom);
						int int_save_tab_width = (int)((double)124 * DX.dbl_zoom);
						int int_save_tab_height = (int)((double)20 * DX.dbl_zoom);

						// 画面下部のボタン
						int int_save_menu_position_x = (int)((double)40 * DX.dbl_zoom);
						// 1~5
						int int_save_data_position_down_y = (int)((double)144 * DX.dbl_zoom);
						// 横連結用
						int_save_width = (int)((double)240 * DX.dbl_zoom);

						// ファイルを削除
						int_save_height = (int)((double)206 * DX.dbl_zoom);
						int_save_btn_del_top = (int)((double)213 * DX.dbl_zoom);
						int_save_btn_del_left = (int)((double)2 * DX.dbl_zoom);
						int_save_btn_del_width = (int)((double)25 * DX.dbl_zoom);
						int_save_btn_del_height = (int)((double)15 * DX.dbl_zoom);

						// 保存ファイルにいる場合
						if (int_sel_save_data > 0)
						{
							for(int i=0; i<flg_sel_del.Length; i++){
								// Tab toggles between a slot and its delete button. If a delete
								// flag is met first, the pointer goes back to the centre of that
								// slot's rectangle.
								if(flg_sel_del[i]){
									if(i < 5){
										int_move_position_x = int_save_menu_position_x + (int_save_width * (i % 5)) + (int_save_width / 2);
										int_move_position_y = int_save_data_position_down_y + (int_save_height / 2);
									}else{
										int_move_position_x = int_save_menu_position_x + (int_save_width * (i % 5)) + (int_save_width / 2);
										int_move_position_y = (int)((double)374 * DX.dbl_zoom) + (int_save_height / 2);
									}
									break;
								}else if(i+1 == int_sel_save_data){
									if(str_save_data_date[i] != ""){
										if(i == 4 || i == 9){
											// Otherwise, on a slot with a non-empty date, the
											// pointer goes onto its delete button, 12 pixels left
											// of the slot's right edge and 7 below its top. That
											// point lies inside the button's 213 to 238 by 2 to 17
											// area, giving (268, 151) for slot 1 at zoom 1. In the
											// fifth column, (i + 1) % 5 is 0, so slots 5 and 10
											// use five columns explicitly to reach x 1228.
											int_move_position_x = int_save_menu_position_x + (int_save_width * 5) - (int_save_btn_del_width / 2);
										}else{
											int_move_position_x = int_save_menu_position_x + (int_save_width * (((i + 1) % 5))) - (int_save_btn_del_width / 2);
										}
										if(i < 5){
											int_move_position_y = int_save_data_position_down_y + (int_save_btn_del_height / 2);
										}else{
											int_move_position_y = (int)((double)374 * DX.dbl_zoom) + (int_save_btn_del_height / 2);
										}
									}else{
										// An empty slot has no delete button, so the pointer stays
										// where it is.
										int_move_position_x = int_mouse_posx;
										int_move_position_y = int_mouse_posy;
									}
									break;
								}
							}
						}
						// いない場合
						else
						{
							int_move_position_x = int_mouse_posx;
							int_move_position_y = int_mouse_posy;
						}

						// 移動
						System.Windows.Forms.Cursor.Position = MainForm.PointToScreen(new System.Drawing.Point(int_move_position_x, int_move_position_y));
					}
				}
			}
		}
	}
}
