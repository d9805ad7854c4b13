/*
 * Handles title menu hover and key navigation, the side menu panel with its yes/no boxes, and
 * per-frame reveal and fade effects for text lines. All of it works through shared static Program
 * state: selection strings such as str_sel_title_menu and str_sel_left_click, the state codes
 * int_state and int_sub_state, and the per-line alpha array int_text_alpha. EffSubMenu moves the
 * panel each frame through OpenLeftClick and CloseLeftClick. When a menu choice closes the panel,
 * CloseLeftClick fades the text and backdrop before switching int_state, and DrawSub draws
 * whatever int_sub_state selects. EffText reveals the current line one character per cycle and
 * advances through GetNextLine, while EffPageEnd fades all lines out and hands control to state
 * 220.
 */
using System;
using System.Windows.Forms;

namespace ad4
{
	public partial class Program
	{
		/// <summary>
		/// Returns 0 when nothing is chosen, or 1 to 6 for start, load, flag, special, config or
		/// exit when a click or Enter lands on a selection. Hover is read from the pointer on each
		/// call, so keys work only by moving the real cursor.
		/// </summary>
		static int InputTitleMenu()
		{
			int int_state = 0;

			// Hover is worked out again from the pointer on every call. Each hotbox is a rectangle
			// in design coordinates scaled by DX.dbl_zoom, e.g. at zoom 1.5 the start box spans x
			// 160.5 to 534 and y 652.5 to 679.5.
			GetPointerPosition();

			//スタート
			if (int_mouse_posx >= 107 * DX.dbl_zoom & int_mouse_posx <= 356 * DX.dbl_zoom & int_mouse_posy >= 435 * DX.dbl_zoom & int_mouse_posy <= 453 * DX.dbl_zoom)
			{
				// The sound plays only when the hover changes, not on every frame the pointer
				// rests on the item.
				if (str_sel_title_menu != "start")
				{
					str_sel_title_menu = "start";

					PlaySound(1, 90);
				}
			}

			//セーブ/ロード
			else if (int_mouse_posx >= 391 * DX.dbl_zoom & int_mouse_posx <= 590 * DX.dbl_zoom & int_mouse_posy >= 435 * DX.dbl_zoom & int_mouse_posy <= 453 * DX.dbl_zoom)
			{
				if (str_sel_title_menu != "load")
				{
					str_sel_title_menu = "load";

					PlaySound(1, 90);
				}
			}

			//FLAG確認モード
			else if (int_mouse_posx >= 623 * DX.dbl_zoom & int_mouse_posx <= 1182 * DX.dbl_zoom & int_mouse_posy >= 435 * DX.dbl_zoom & int_mouse_posy <= 453 * DX.dbl_zoom)
			{
				// Without flg_flag the flag box counts as empty space, so clicks there return 0.
				if (flg_flag == true)
				{
					if (str_sel_title_menu != "flag")
					{
						str_sel_title_menu = "flag";

						PlaySound(1, 90);
					}
				}
				else str_sel_title_menu = "";
			}

			//コンフィグ
			else if (int_mouse_posx >= 561 * DX.dbl_zoom & int_mouse_posx <= 857 * DX.dbl_zoom & int_mouse_posy >= 475 * DX.dbl_zoom & int_mouse_posy <= 493 * DX.dbl_zoom)
			{
				if (str_sel_title_menu != "config")
				{
					str_sel_title_menu = "config";

					PlaySound(1, 90);
				}
			}

			//終了
			else if (int_mouse_posx >= 894 * DX.dbl_zoom & int_mouse_posx <= 1090 * DX.dbl_zoom & int_mouse_posy >= 475 * DX.dbl_zoom & int_mouse_posy <= 493 * DX.dbl_zoom)
			{
				if (str_sel_title_menu != "exit")
				{
					str_sel_title_menu = "exit";

					PlaySound(1, 90);
				}
			}

			else str_sel_title_menu = "";

			// Targets for key navigation, in client pixels. Go by the coordinates, not the names:
			// start lands in the start box, flag in the load box, special in the flag box, exit in
			// the config box, none in the exit box, and config in no box at all.
			int[] start = { (int)(233 * DX.dbl_zoom), (int)(445 * DX.dbl_zoom) };
			int[] flag = { (int)(490 * DX.dbl_zoom), (int)(445 * DX.dbl_zoom) };
			int[] special = { (int)(900 * DX.dbl_zoom), (int)(445 * DX.dbl_zoom) };
			int[] config = { (int)(360 * DX.dbl_zoom), (int)(485 * DX.dbl_zoom) };
			int[] exit = { (int)(710 * DX.dbl_zoom), (int)(485 * DX.dbl_zoom) };
			int[] none = { (int)(993 * DX.dbl_zoom), (int)(485 * DX.dbl_zoom) };

			//キー ↑
			if (flg_keys[38] == true & flg_keyskeep[38] == false)
			{
				// Setting the keep flag stops a held key from acting again on later calls until
				// the flag is reset.
				flg_keyskeep[38] = true;

				if (str_sel_title_menu == "")
				{
					// Moving the OS cursor is the whole navigation step: the next call's hit test
					// turns the new position into the selection. Up from nothing or start goes to
					// the exit box, from load to the start box, from flag to the load box, from
					// exit to the config box.
					System.Windows.Forms.Cursor.Position = MainForm.PointToScreen(new System.Drawing.Point(none[0], none[1]));
				}

				else if (str_sel_title_menu == "start")
				{
					System.Windows.Forms.Cursor.Position = MainForm.PointToScreen(new System.Drawing.Point(none[0], none[1]));
				}

				else if (str_sel_title_menu == "load")
				{
					System.Windows.Forms.Cursor.Position = MainForm.PointToScreen(new System.Drawing.Point(start[0], start[1]));
				}

				else if (str_sel_title_menu == "flag")
				{
					System.Windows.Forms.Cursor.Position = MainForm.PointToScreen(new System.Drawing.Point(flag[0], flag[1]));
				}

				else if (str_sel_title_menu == "special")
				{
					if (flg_flag == true)
					{
						System.Windows.Forms.Cursor.Position = MainForm.PointToScreen(new System.Drawing.Point(special[0], special[1]));
					}
					else
					{
						System.Windows.Forms.Cursor.Position = MainForm.PointToScreen(new System.Drawing.Point(flag[0], flag[1]));
					}
				}

				else if (str_sel_title_menu == "config")
				{
					if (flg_flag == true)
					{
						System.Windows.Forms.Cursor.Position = MainForm.PointToScreen(new System.Drawing.Point(special[0], special[1]));
					}
					else
					{
						System.Windows.Forms.Cursor.Position = MainForm.PointToScreen(new System.Drawing.Point(flag[0], flag[1]));
					}
				}

				else if (str_sel_title_menu == "exit")
				{
					System.Windows.Forms.Cursor.Position = MainForm.PointToScreen(new System.Drawing.Point(exit[0], exit[1]));
				}
			}

			//キー ←
			if (flg_keys[37] == true & flg_keyskeep[37] == false)
			{
				// The left key repeats the up key's table. Because this if starts a new chain, up
				// and left can both act in one call, while left, down, right, click and Enter
				// exclude each other.
				flg_keyskeep[37] = true;

				if (str_sel_title_menu == "")
				{
					System.Windows.Forms.Cursor.Position = MainForm.PointToScreen(new System.Drawing.Point(none[0], none[1]));
				}

				else if (str_sel_title_menu == "start")
				{
					System.Windows.Forms.Cursor.Position = MainForm.PointToScreen(new System.Drawing.Point(none[0], none[1]));
				}

				else if (str_sel_title_menu == "load")
				{
					System.Windows.Forms.Cursor.Position = MainForm.PointToScreen(new System.Drawing.Point(start[0], start[1]));
				}

				else if (str_sel_title_menu == "flag")
				{
					System.Windows.Forms.Cursor.Position = MainForm.PointToScreen(new System.Drawing.Point(flag[0], flag[1]));
				}

				else if (str_sel_title_menu == "special")
				{
					if (flg_flag == true)
					{
						System.Windows.Forms.Cursor.Position = MainForm.PointToScreen(new System.Drawing.Point(special[0], special[1]));
					}
					else
					{
						System.Windows.Forms.Cursor.Position = MainForm.PointToScreen(new System.Drawing.Point(flag[0], flag[1]));
					}
				}

				else if (str_sel_title_menu == "config")
				{
					if (flg_flag == true)
					{
						System.Windows.Forms.Cursor.Position = MainForm.PointToScreen(new System.Drawing.Point(special[0], special[1]));
					}
					else
					{
						System.Windows.Forms.Cursor.Position = MainForm.PointToScreen(new System.Drawing.Point(flag[0], flag[1]));
					}
				}

				else if (str_sel_title_menu == "exit")
				{
					System.Windows.Forms.Cursor.Position = MainForm.PointToScreen(new System.Drawing.Point(exit[0], exit[1]));
				}
			}

			//キー ↓
			else if (flg_keys[40] == true & flg_keyskeep[40] == false)
			{
				// Down and right share one table: from nothing or exit to the start box, start to
				// the load box, load to the flag box (or the config box without flg_flag), flag or
				// special to the config box, config to the exit box.
				flg_keyskeep[40] = true;

				if (str_sel_title_menu == "")
				{
					System.Windows.Forms.Cursor.Position = MainForm.PointToScreen(new System.Drawing.Point(start[0], start[1]));
				}

				else if (str_sel_title_menu == "start")
				{
					System.Windows.Forms.Cursor.Position = MainForm.PointToScreen(new System.Drawing.Point(flag[0], flag[1]));
				}

				else if (str_sel_title_menu == "load")
				{
					if (flg_flag == true)
					{
						System.Windows.Forms.Cursor.Position = MainForm.PointToScreen(new System.Drawing.Point(special[0], special[1]));
					}
					else
					{
						System.Windows.Forms.Cursor.Position = MainForm.PointToScreen(new System.Drawing.Point(exit[0], exit[1]));
					}
				}
				else if (str_sel_title_menu == "flag")
				{
					System.Windows.Forms.Cursor.Position = MainForm.PointToScreen(new System.Drawing.Point(exit[0], exit[1]));
				}

				else if (str_sel_title_menu == "special")
				{

					System.Windows.Forms.Cursor.Position = MainForm.PointToScreen(new System.Drawing.Point(exit[0], exit[1]));
				}

				else if (str_sel_title_menu == "config")
				{
					System.Windows.Forms.Cursor.Position = MainForm.PointToScreen(new System.Drawing.Point(none[0], none[1]));
				}

				else if (str_sel_title_menu == "exit")
				{
					System.Windows.Forms.Cursor.Position = MainForm.PointToScreen(new System.Drawing.Point(start[0], start[1]));
				}
			}

			//キー →
			else if (flg_keys[39] == true & flg_keyskeep[39] == false)
			{
				flg_keyskeep[39] = true;

				if (str_sel_title_menu == "")
				{
					System.Windows.Forms.Cursor.Position = MainForm.PointToScreen(new System.Drawing.Point(start[0], start[1]));
				}

				else if (str_sel_title_menu == "start")
				{
					System.Windows.Forms.Cursor.Position = MainForm.PointToScreen(new System.Drawing.Point(flag[0], flag[1]));
				}

				else if (str_sel_title_menu == "load")
				{
					if (flg_flag == true)
					{
						System.Windows.Forms.Cursor.Position = MainForm.PointToScreen(new System.Drawing.Point(special[0], special[1]));
					}
					else
					{
						System.Windows.Forms.Cursor.Position = MainForm.PointToScreen(new System.Drawing.Point(exit[0], exit[1]));
					}
				}
				else if (str_sel_title_menu == "flag")
				{
					System.Windows.Forms.Cursor.Position = MainForm.PointToScreen(new System.Drawing.Point(exit[0], exit[1]));
				}

				else if (str_sel_title_menu == "special")
				{

					System.Windows.Forms.Cursor.Position = MainForm.PointToScreen(new System.Drawing.Point(exit[0], exit[1]));
				}

				else if (str_sel_title_menu == "config")
				{
					System.Windows.Forms.Cursor.Position = MainForm.PointToScreen(new System.Drawing.Point(none[0], none[1]));
				}

				else if (str_sel_title_menu == "exit")
				{
					System.Windows.Forms.Cursor.Position = MainForm.PointToScreen(new System.Drawing.Point(start[0], start[1]));
				}
			}

			//マウス 左クリック
			else if (flg_click[0] == true & flg_clickkeep[0] == false)
			{
				// A click acts on whatever the hit test chose in this call, so clicking empty
				// space returns 0 but still consumes the click.
				flg_clickkeep[0] = true;

				if (str_sel_title_menu != "")
				{
					PlaySound(1, 91);

					if (str_sel_title_menu == "start")
					{
						int_state = 1;
					}
					else if (str_sel_title_menu == "load")
					{
						int_state = 2;
					}
					else if (str_sel_title_menu == "flag")
					{
						int_state = 3;
					}
					else if (str_sel_title_menu == "special")
					{
						int_state = 4;
					}
					else if (str_sel_title_menu == "config")
					{
						int_state = 5;
					}
					else if (str_sel_title_menu == "exit")
					{
						int_state = 6;
					}
				}
			}

			//キー 決定
			else if (flg_keys[13] == true & flg_keyskeep[13] == false)
			{
				// Enter uses the same numbering as a click, 1 to 6, so callers can treat both
				// alike.
				flg_keyskeep[13] = true;

				if (str_sel_title_menu != "")
				{
					PlaySound(1, 91);

					if (str_sel_title_menu == "start")
					{
						int_state = 1;
					}
					else if (str_sel_title_menu == "load")
					{
						int_state = 2;
					}
					else if (str_sel_title_menu == "flag")
					{
						int_state = 3;
					}
					else if (str_sel_title_menu == "special")
					{
						int_state = 4;
					}
					else if (str_sel_title_menu == "config")
					{
						int_state = 5;
					}
					else if (str_sel_title_menu == "exit")
					{
						int_state = 6;
					}
				}
			}

			return int_state;
		}

		/// <summary>
		/// Advances the side panel by one frame according to int_sub_state: 1 slides it in, 10
		/// waits 20 frames and then closes it as state 19, 11 to 19 slide it out, and 20 jumps to
		/// the last transit page.
		/// </summary>
		static void EffSubMenu()
		{
			//開く直前
			if (int_sub_state == 1)
			{
				OpenLeftClick();
			}

			//プレイ最中　（飛ばし読み）
			else if (int_sub_state == 10)
			{
				// int_loop_wk restarts when int_loop_sub_state is 0, so the 20-frame wait counts
				// from that point.
				if (int_loop_sub_state == 0) int_loop_wk = 0;

				int_loop_wk++;

				if (int_loop_wk >= 20) int_sub_state = 19;
			}

			//機能　メッセージボックス
			else if (int_sub_state >= 11 & int_sub_state <= 19)
			{
				// Auto mode is turned off only when flg_draw_text is false at the moment the panel
				// closes.
				if (flg_auto == true & flg_draw_text == false) flg_auto = false;

				CloseLeftClick();
			}

			//終話遷移
			else if (int_sub_state == 20)
			{
				// This is the last valid index. With no pages it is -1 and the state stays at 20.
				int_transit_page = TransitPage.Length - 1;

				flg_auto = false;
				flg_draw_text = false;
				if (int_transit_page >= 0) int_sub_state = 21;
			}
		}

		/// <summary>
		/// Slides the panel left by twice int_loop_sub_state pixels, e.g. 10 pixels when it is 5,
		/// then clamps at 790 scaled and moves to state 2.
		/// </summary>
		static void OpenLeftClick()
		{
			int_posx_left_click -= (2 * int_loop_sub_state);

			if (int_posx_left_click <= 790 * DX.dbl_zoom)
			{
				int_posx_left_click = (int)(790 * DX.dbl_zoom);

				int_sub_state = 2;
			}
		}

		/// <summary>
		/// Slides the panel right until its left edge reaches 1280 scaled. State 19 then simply
		/// closes, while 11 to 17 first wait 20 frames and fade before switching int_state.
		/// </summary>
		static void CloseLeftClick()
		{
			if (int_loop_sub_state == 0)
			{
				// Resetting the backdrop alpha here gives the later fade a known start of 0.
				int_loop_wk = 0;

				int_alpha_back = 0;
			}

			int_posx_left_click += (2 * int_loop_sub_state);

			if (int_posx_left_click >= 1280 * DX.dbl_zoom)
			{
				int_posx_left_click = (int)(1280 * DX.dbl_zoom);

				str_sel_left_click = "";
				str_sel_mes = "";

				if (int_sub_state == 19) int_sub_state = 0;

				else
				{
					int_loop_wk++;

					if (int_loop_wk >= 20)
					{
						// Both fades step by 4 each frame: the backdrop needs 64 frames to climb
						// from 0 past 255, and a line at 255 reaches the 0 clamp on the 64th frame
						// as well.
						int int_alpha = 4;

						int end_wk = 0;
						int int_wk = 0;
						for (int i = 0; i < int_text_alpha.Length; i++)
						{
							int_text_alpha[i] -= int_alpha;

							// A line already at 0 drops below again and is counted, so once every
							// line is faded each pass counts them all.
							if (int_text_alpha[i] < 0)
							{
								int_text_alpha[i] = 0;

								int_wk++;
							}
						}

						if (int_wk == int_text_alpha.Length) end_wk++;

						int_alpha_back += int_alpha;
						if (int_alpha_back >= 255)
						{
							int_alpha_back = 255;

							end_wk++;
						}

						// end_wk reaches 2 only when every text line is clear and the backdrop is
						// opaque; only then does control switch.
						if (end_wk == 2)
						{
							if (int_sub_state == 11)
							{
								//スタート
								int_state_keep = int_state;
								// For states 11 to 14 the current state is saved in int_state_keep
								// before the jump; 15 to 17 do not save it.
								int_state = 240;
							}
							else if (int_sub_state == 12)
							{
								//セーブ/ロード
								int_state_keep = int_state;
								int_state = 260;
							}
							else if (int_sub_state == 13)
							{
								//FLAG確認モード
								int_state_keep = int_state;
								int_state = 280;
							}
							else if (int_sub_state == 14)
							{
								//コンフィグ
								int_state_keep = int_state;
								int_state = 460;
							}
							else if (int_sub_state == 15)
							{
								//終了
								int_state = 0;
							}
							else if (int_sub_state == 16)
							{
								//ボイスメニュー
								int_state = 100;
							}
							else if (int_sub_state == 17)
							{
								//ギャラリー　メニュー
								int_state = 800;
							}

							// Text alpha is restored to full so the next screen starts with
							// visible lines.
							int_sub_state = 0;

							for (int i = 0; i < int_text_alpha.Length; i++) int_text_alpha[i] = 255;
						}
					}
				}

				// The wheel counters are cleared on every call once the panel sits at its closed
				// position.
				int_wheel_cnt[0] = 0;
				int_wheel_cnt[1] = 0;
			}
		}

		/// <summary>
		/// Draws one frame of the panel and its boxes. Sprites are batched between Begin and End,
		/// and the dialog text is issued afterwards, before EndScene.
		/// </summary>
		static void DrawSub()
		{
			DX.device_3d.BeginScene();

			DX.sprite.Begin(Microsoft.DirectX.Direct3D.SpriteFlags.AlphaBlend);

			//ページ表示
			if (int_sub_state >= 1 & int_sub_state <= 19)
			{
				DrawLeftClickMenu();

				// States 3 to 9 add the yes/no box; DrawSubText supplies the matching question.
				if (int_sub_state >= 3 & int_sub_state <= 9) ShowMessageBoxYESNO();
			}

			//機能
			else if (int_sub_state >= 20 & int_sub_state <= 29)
			{
				// State 23 keeps the message box but skips the full 1280 by 720 overlay drawn at
				// alpha 100.
				if (int_sub_state != 23) DrawImage(DX.tex_sys[999], 100, 1280, 720, 0, 0, System.Drawing.Color.White);

				if (int_sub_state == 22 | int_sub_state == 23) ShowMessageBoxSimple();
			}

			DX.sprite.End();

			DrawSubText();

			DX.device_3d.EndScene();
		}

		static void ShowMessageBoxOKCAN()
		{
		}

		/// <summary>
		/// Draws the 512 by 256 dialog 175 and 75 pixels up-left of the scaled centre, with the yes
		/// button at +62 and the no button at +188. These offsets are not scaled by zoom. A button
		/// shows its highlighted texture when str_sel_mes holds its mark.
		/// </summary>
		static void ShowMessageBoxYESNO()
		{
			int int_x = 512,
				int_y = 256;

			int int_x2 = 128,
				int_y2 = 32;

			int int_posx = (int)(640 * DX.dbl_zoom) - 175;
			int int_posy = (int)(360 * DX.dbl_zoom) - 75;

			DrawImage(DX.tex_sys[1], 255, int_x, int_y, int_posx, int_posy, System.Drawing.Color.White, 1.0);

			int box_x = int_posx + 62;
			int box_y = int_posy + 100;

			if (str_sel_mes == "○") DrawImage(DX.tex_sys[7], 255, int_x2, int_y2, box_x, box_y, System.Drawing.Color.White, 1.0);
			else DrawImage(DX.tex_sys[8], 255, int_x2, int_y2, box_x, box_y, System.Drawing.Color.White, 1.0);

			box_x = int_posx + 188;

			if (str_sel_mes == "×") DrawImage(DX.tex_sys[9], 255, int_x2, int_y2, box_x, box_y, System.Drawing.Color.White, 1.0);
			else DrawImage(DX.tex_sys[10], 255, int_x2, int_y2, box_x, box_y, System.Drawing.Color.White, 1.0);
		}

		/// <summary>
		/// Same box with a single button at +224, highlighted when str_sel_mes holds the yes mark.
		/// </summary>
		static void ShowMessageBoxOK()
		{
			int int_x = 512,
				int_y = 256;

			int int_x2 = 128,
				int_y2 = 32;

			int int_posx = (int)(640 * DX.dbl_zoom) - 175;
			int int_posy = (int)(360 * DX.dbl_zoom) - 75;

			DrawImage(DX.tex_sys[1], 255, int_x, int_y, int_posx, int_posy, System.Drawing.Color.White, 1.0);

			int box_x = int_posx + 224;
			int box_y = int_posy + 100;

			if (str_sel_mes == "○") DrawImage(DX.tex_sys[3], 255, int_x2, int_y2, box_x, box_y, System.Drawing.Color.White, 1.0);
			else DrawImage(DX.tex_sys[4], 255, int_x2, int_y2, box_x, box_y, System.Drawing.Color.White, 1.0);
		}

		/// <summary>
		/// Button-less box drawn 25 pixels lower than the yes/no box.
		/// </summary>
		static void ShowMessageBoxSimple()
		{
			int int_x = 512,
				int_y = 256;

			int int_posx = (int)(640 * DX.dbl_zoom) - 175;
			int int_posy = (int)(360 * DX.dbl_zoom) - 50;

			DrawImage(DX.tex_sys[2], 255, int_x, int_y, int_posx, int_posy, System.Drawing.Color.White, 1.0);
		}

		/// <summary>
		/// Textures come in pairs starting at 202: slot k is normal at 202+2k and hovered at
		/// 202+2k+1, and width[k] gives its width.
		/// </summary>
		static void DrawLeftClickMenu()
		{
			int x = (int)int_posx_left_click;

			string[] Mouse_left_click_name = { "save", "load", "config", "karte", "display", "auto", "skip", "chart", "title", "exit" };

			int y = 0;

			int height = 16;

			int[] width = { 256, 256, 256, 256, 512, 512, 512, 512, 256, 256, 256, 256 };

			DrawImage(DX.tex_sys[201], 255, 512, 1024, x, 0, System.Drawing.Color.White);

			// Rows 4 and 5 own two slots each, one per toggle state, so y_add skips one extra slot
			// after each. Rows 0 to 9 thus use slots 0-3, 4 or 5, 6 or 7, then 8 to 11, i.e.
			// textures 202 to 225.
			for (int i = 0, y_add = 0; i < 10; i++, y_add++)
			{
				if (i == 3)
				{
					// Row 3 is not drawn at all when flg_special is false, and its vertical gap
					// stays because y depends only on i.
					if (flg_special == true)
					{
						if (str_sel_left_click != Mouse_left_click_name[i])
						{
							DrawImage(DX.tex_sys[202 + 2 * (y_add + y)], 255, width[y_add], height, x, (int)((35 + 40 * i) * DX.dbl_zoom), System.Drawing.Color.White);
						}
						else
						{
							DrawImage(DX.tex_sys[202 + 2 * (y_add + y) + 1], 255, width[y_add], height, x, (int)((35 + 40 * i) * DX.dbl_zoom), System.Drawing.Color.White);
						}
					}
				}
				else if (i == 4)
				{
					// Slot 4 is used when flg_draw_text is false, slot 5 when it is true.
					if (flg_draw_text == false)
					{
						if (str_sel_left_click != Mouse_left_click_name[i])
						{
							DrawImage(DX.tex_sys[202 + 2 * (y_add + y)], 255, width[y_add], height, x, (int)((35 + 40 * i) * DX.dbl_zoom), System.Drawing.Color.White);
						}
						else
						{
							DrawImage(DX.tex_sys[202 + 2 * (y_add + y) + 1], 255, width[y_add], height, x, (int)((35 + 40 * i) * DX.dbl_zoom), System.Drawing.Color.White);
						}
					}
					else
					{
						if (str_sel_left_click != Mouse_left_click_name[i])
						{
							DrawImage(DX.tex_sys[202 + 2 * (y_add + y + 1)], 255, width[y_add + 1], height, x, (int)((35 + 40 * i) * DX.dbl_zoom), System.Drawing.Color.White);
						}
						else
						{
							DrawImage(DX.tex_sys[202 + 2 * (y_add + y + 1) + 1], 255, width[y_add + 1], height, x, (int)((35 + 40 * i) * DX.dbl_zoom), System.Drawing.Color.White);
						}
					}

					y_add++;
				}
				else if (i == 5)
				{
					// Slot 6 is used while flg_auto is true, slot 7 while it is false.
					if (flg_auto == true)
					{
						if (str_sel_left_click != Mouse_left_click_name[i])
						{
							DrawImage(DX.tex_sys[202 + 2 * (y_add + y)], 255, width[y_add], height, x, (int)((35 + 40 * i) * DX.dbl_zoom), System.Drawing.Color.White);
						}
						else
						{
							DrawImage(DX.tex_sys[202 + 2 * (y_add + y) + 1], 255, width[y_add], height, x, (int)((35 + 40 * i) * DX.dbl_zoom), System.Drawing.Color.White);
						}
					}
					else
					{
						if (str_sel_left_click != Mouse_left_click_name[i])
						{
							DrawImage(DX.tex_sys[202 + 2 * (y_add + y + 1)], 255, width[y_add + 1], height, x, (int)((35 + 40 * i) * DX.dbl_zoom), System.Drawing.Color.White);
						}
						else
						{
							DrawImage(DX.tex_sys[202 + 2 * (y_add + y + 1) + 1], 255, width[y_add + 1], height, x, (int)((35 + 40 * i) * DX.dbl_zoom), System.Drawing.Color.White);
						}
					}

					y_add++;
				}
				else if (i == 6)
				{
					// Skip also shows its hovered texture while either skip flag is set, even
					// without hover.
					if (str_sel_left_click != Mouse_left_click_name[i] && flg_skip_btn == false && flg_skip == false)
					{
						DrawImage(DX.tex_sys[202 + 2 * (y_add + y)], 255, width[y_add], height, x, (int)((35 + 40 * i) * DX.dbl_zoom), System.Drawing.Color.White);
					}
					else
					{
						DrawImage(DX.tex_sys[202 + 2 * (y_add + y) + 1], 255, width[y_add], height, x, (int)((35 + 40 * i) * DX.dbl_zoom), System.Drawing.Color.White);
					}
				}
				else if (i == 7)
				{
					if (flg_flag == true)
					{
						if (str_sel_left_click != Mouse_left_click_name[i])
						{
							DrawImage(DX.tex_sys[202 + 2 * (y_add + y)], 255, width[y_add], height, x, (int)((35 + 40 * i) * DX.dbl_zoom), System.Drawing.Color.White);
						}
						else
						{
							DrawImage(DX.tex_sys[202 + 2 * (y_add + y) + 1], 255, width[y_add], height, x, (int)((35 + 40 * i) * DX.dbl_zoom), System.Drawing.Color.White);
						}
					}
				}
				else
				{
					if (str_sel_left_click != Mouse_left_click_name[i])
					{
						DrawImage(DX.tex_sys[202 + 2 * (y_add + y)], 255, width[y_add], height, x, (int)((35 + 40 * i) * DX.dbl_zoom), System.Drawing.Color.White);
					}
					else
					{
						DrawImage(DX.tex_sys[202 + 2 * (y_add + y) + 1], 255, width[y_add], height, x, (int)((35 + 40 * i) * DX.dbl_zoom), System.Drawing.Color.White);
					}
				}
			}
		}

		static void DrawSubText()
		{
			if (int_sub_state >= 3 & int_sub_state <= 19)
			{
				string str = "";

				if (int_sub_state == 3)
				{
					str = "データをセーブしますか？";
				}
				else if (int_sub_state == 4)
				{
					str = "データをロードしますか？";
				}
				else if (int_sub_state == 5)
				{
					str = "コンフィグ設定を行いますか？";
				}
				else if (int_sub_state == 6)
				{
					str = "カルテを確認しますか？";
				}
				else if (int_sub_state == 7)
				{
					str = "フラグ操作モード チャート画面へ戻りますか？";
				}
				else if (int_sub_state == 8)
				{
					str = "タイトル画面へ戻りますか？";
				}
				else if (int_sub_state == 9)
				{
					str = "「薄鈍アドベント」を終了しますか？";
				}

				ShowTextYESNO(str);
			}

			else if (int_sub_state == 22 | int_sub_state == 23) ShowTextSimple("エピソード開始ページに到達しました", 1, 1);
		}

		/// <summary>
		/// Centres by Shift_JIS byte count, treating each byte as half of chr_sp wide. For example,
		/// 12 double-byte characters are 24 bytes, 14*24/4 = 84, so x = 640-84 = 556 at zoom 1.
		/// </summary>
		static void ShowTextYESNO(string str)
		{
			int int_x = (int)(640 * DX.dbl_zoom) - 175;
			int int_y = (int)(360 * DX.dbl_zoom) - 75;

			int chr_sp = 14;
			int pos_x = (int)(640 * DX.dbl_zoom) - (chr_sp * System.Text.Encoding.GetEncoding("Shift_JIS").GetByteCount(str)) / 2 / 2;
			// The question sits 60 pixels below the box top, raised by half a character.
			int pos_y = int_y + 60 - chr_sp / 2;

			DrawTextPos(DX.font, chr_sp, pos_x, pos_y, System.Drawing.Color.LightGray, 255, str, 1.0);
		}

		static void ShowTextOK(string str)
		{
			int int_x = (int)(640 * DX.dbl_zoom) - 175;
			int int_y = (int)(360 * DX.dbl_zoom) - 75;

			int chr_sp = 14;
			int pos_x = (int)(640 * DX.dbl_zoom) - (chr_sp * System.Text.Encoding.GetEncoding("Shift_JIS").GetByteCount(str)) / 2 / 2;
			int pos_y = int_y + 60 - chr_sp / 2;

			DrawTextPos(DX.font, chr_sp, pos_x, pos_y, System.Drawing.Color.LightGray, 255, str, 1.0);
		}

		static void ShowTextOKcom(string str)
		{
			int int_x = (int)(640 * DX.dbl_zoom) - 175;
			int int_y = (int)(360 * DX.dbl_zoom) - 75;

			int chr_sp = 14;
			int pos_x = (int)(640 * DX.dbl_zoom) - (chr_sp * System.Text.Encoding.GetEncoding("Shift_JIS").GetByteCount(str)) / 2 / 2;
			// Sits 30 pixels below the box top, higher than the yes/no question at 53.
			int pos_y = int_y + 30;

			DrawTextPos(DX.font, chr_sp, pos_x, pos_y, System.Drawing.Color.LightGray, 255, str, 1.0);
		}

		static void ShowTextSimple(string str, int draw_line, int max_line)
		{
			int int_x = (int)(640 * DX.dbl_zoom) - 175;
			int int_y = (int)(360 * DX.dbl_zoom) - 50;
			int_y -= 5;

			int chr_sp = 14;
			int pos_x = (int)(640 * DX.dbl_zoom) - (chr_sp * System.Text.Encoding.GetEncoding("Shift_JIS").GetByteCount(str)) / 2 / 2;
			int pos_y = int_y + 50 - 7 * (max_line / 2);

			pos_y += 14 * (draw_line - 1);

			DrawTextPos(DX.font, chr_sp, pos_x, pos_y, System.Drawing.Color.LightGray, 255, str, 1.0);
		}

		/// <summary>
		/// Draws every line of one transit page from the top down.
		/// </summary>
		static void DrawTransitText(int page)
		{
			for (int i = 0; i < TransitPage[page].Length; i++)
			{
				int pos_x = (int)(40 * DX.dbl_zoom);

				int wk = 0;

				// Each line's y is 40 plus, for every earlier line, its rounded size plus 12, then
				// scaled. For example, two 24-size lines put the third at 40+36+36 = 112.
				for (int pos = 0; pos < i; pos++) wk += System.Convert.ToInt16(TransitPage[page][pos].dbl_txt_size) + 12;

				int pos_y = (int)((40 + wk) * DX.dbl_zoom);

				// A posx of -4108 centres the line: x is 40+602 scaled, less the byte count times
				// a quarter of the scaled size, so the midpoint lands near 642 scaled. Any posx
				// other than the two codes keeps x at 40 scaled.
				if (TransitPage[page][i].int_txt_posx == -4108)
				{
					pos_x = (int)(40 * DX.dbl_zoom);

					pos_x += (int)(602 * DX.dbl_zoom - ((System.Text.Encoding.GetEncoding("Shift_JIS").GetByteCount(TransitPage[page][i].str_txt)) * ((int)(TransitPage[page][i].dbl_txt_size * DX.dbl_zoom) / 2 / 2)));
				}

				else if (TransitPage[page][i].int_txt_posx == -4152)
				{
					// A posx of -4152 right-aligns against 1264 scaled, less the byte count times
					// half the scaled size, less a margin of 10 plus the size capped at 28.
					pos_x = (int)(1264 * DX.dbl_zoom);

					pos_x -= (System.Text.Encoding.GetEncoding("Shift_JIS").GetByteCount(TransitPage[page][i].str_txt)) * ((int)(TransitPage[page][i].dbl_txt_size * DX.dbl_zoom) / 2);
					
					int wk_int = 0;

					if (TransitPage[page][i].dbl_txt_size < 28)
						wk_int = System.Convert.ToInt16(TransitPage[page][i].dbl_txt_size);
					else
						wk_int = 28;

					pos_x -= (int)((10 + wk_int) * DX.dbl_zoom);
				}

				// Convert.ToInt16 rounds the size to the nearest whole number, with halves going
				// to even, before scaling.
				int ch_size = (int)(System.Convert.ToInt16(TransitPage[page][i].dbl_txt_size) * DX.dbl_zoom);

				DrawTextPos(DX.font, ch_size, pos_x, pos_y, System.Drawing.Color.White, 255, TransitPage[page][i].str_txt, 1.0);
			}
		}

		/// <summary>
		/// Runs one frame of the current line's effect code str_txt_eff. The code must be empty or
		/// at least two characters long, since its first letter picks the reveal style and its
		/// second letter can change speed.
		/// </summary>
		static void EffText()
		{
			//フェードイン演出
			if (DrawPagePass[int_draw_line].str_txt_eff != "")
			{
				// Lines whose code begins with C, other than CO, block input until the text effect
				// has finished.
				if (DrawPagePass[int_draw_line].str_txt_eff.Substring(0, 1) == "C")
				{
					if (DrawPagePass[int_draw_line].str_txt_eff != "CO")
					{
						if (flg_end_eff_text == true)
						{
							flg_can_input = true;
						}
						else
						{
							flg_can_input = false;
						}
					}
				}
			}

			//停止演出
			if (DrawPagePass[int_draw_line].str_stop_sec != "" && flg_end_eff_text_stop == false)
			{
				// The first pass turns the pause code into a frame count, returns, and nothing
				// below runs during the pause. S1 to S9 give 12 frames per step, SA gives 120, SB
				// 180 and SC 240, and later passes return until int_cycle_text_eff_stop_cnt
				// reaches that count.
				if (int_cycle_text_eff_stop == 0)
				{
					string str_stop_sec = DrawPagePass[int_draw_line].str_stop_sec;

					if (str_stop_sec == "S1") int_cycle_text_eff_stop = 12;
					else if (str_stop_sec == "S2") int_cycle_text_eff_stop = 24;
					else if (str_stop_sec == "S3") int_cycle_text_eff_stop = 36;
					else if (str_stop_sec == "S4") int_cycle_text_eff_stop = 48;
					else if (str_stop_sec == "S5") int_cycle_text_eff_stop = 60;
					else if (str_stop_sec == "S6") int_cycle_text_eff_stop = 72;
					else if (str_stop_sec == "S7") int_cycle_text_eff_stop = 84;
					else if (str_stop_sec == "S8") int_cycle_text_eff_stop = 96;
					else if (str_stop_sec == "S9") int_cycle_text_eff_stop = 108;
					else if (str_stop_sec == "SA") int_cycle_text_eff_stop = 120;
					else if (str_stop_sec == "SB") int_cycle_text_eff_stop = 180;
					else if (str_stop_sec == "SC") int_cycle_text_eff_stop = 240;

					return;
				}

				else
				{
					if(int_cycle_text_eff_stop_cnt >= int_cycle_text_eff_stop)
					{
						int_cycle_text_eff_stop = 0;

						flg_end_eff_text_stop = true;
					}
					else
					{
						return;
					}
				}
			}

			//最終行
			if (DrawPagePass[int_draw_line].flg_draw_line == false)
			{
				// A line that is not drawn ends all effects and fetches the next line, then steps
				// int_draw_line back by one, not below 0.
				flg_end_eff_text = true;
				flg_end_eff_bgi = true;
				flg_end_eff_cha = true;

				GetNextLine(int_draw_line);

				int_draw_line--;

				if (int_draw_line < 0) int_draw_line = 0;
			}

			//速度リセット (改行)
			if (DrawPagePass[int_draw_line].str_txt_eff == "RI" & flg_end_eff_text == false)
			{
				// RI shows the whole line at once.
				int_draw_char = DrawPagePass[int_draw_line].str_txt.Length;

				flg_end_eff_text = true;
			}

			if (DrawPagePass[int_draw_line].str_txt_eff == "FI" | DrawPagePass[int_draw_line].str_txt_eff == "FA" | DrawPagePass[int_draw_line].str_txt_eff == "CI" | DrawPagePass[int_draw_line].str_txt_eff == "CA")
			{
				// Fade-in codes show every character at once and raise alpha by 20 per cycle, so
				// 13 cycles take it from 0 to the clamp at 255.
				int_draw_char = DrawPagePass[int_draw_line].str_txt.Length;

				if (int_cycle_text_eff_fi_cnt >= int_cycle_text_eff_fi)
				{
					int_cycle_text_eff_fi_cnt = 0;

					DrawInfo.alpha_text += 20;

					if (DrawInfo.alpha_text >= 255)
					{
						DrawInfo.alpha_text = 255;

						flg_end_eff_text = true;
					}

					//Alt演出のとき　変化なし
					if (int_state != 221) int_text_alpha[int_draw_line] = DrawInfo.alpha_text;
				}
			}

			else if (int_state == 220) DrawInfo.alpha_text = 255;

			//コンフィグ・テキストフェードイン　回想モード(221)ではやらない
			if (int_state != 221)
			{
				//画面効果
				if (int_alpha_back != 0)
				{
					// While the backdrop fades in, every line dims to match, so a backdrop alpha
					// of 255 leaves the text fully transparent.
					for (int i = 0; i < int_text_alpha.Length; i++) int_text_alpha[i] = 255 - int_alpha_back;

					DrawInfo.alpha_text = 255 - int_alpha_back;
				}

				else if (int_state == 231) DrawInfo.alpha_text = 255;

				int_text_alpha[int_draw_line] = DrawInfo.alpha_text;
			}

			//メッセージスキップ・ダッシュ表示
			if (DrawPagePass[int_draw_line].str_txt_eff != "")
			{
				if (DrawPagePass[int_draw_line].str_txt_eff.Substring(1, 1) == "Q")
				{
					// The normal speed is saved once, with -1 meaning nothing is saved. Q then
					// uses 5 and D uses 1 while the line is still revealing, and the saved value
					// comes back when the line ends.
					if (int_cycle_text_keep == -1) int_cycle_text_keep = int_cycle_text;

					if (flg_end_eff_text == true)
						int_cycle_text = int_cycle_text_keep;
					else
						int_cycle_text = 5;
				}
				else if (DrawPagePass[int_draw_line].str_txt_eff.Substring(1, 1) == "D")
				{
					if (int_cycle_text_keep == -1) int_cycle_text_keep = int_cycle_text;

					if (flg_end_eff_text == true)
						int_cycle_text = int_cycle_text_keep;
					else
						int_cycle_text = 1;
				}
			}

			//文字描画演出
			if (int_cycle_text_cnt >= int_cycle_text)
			{
				int_cycle_text_cnt = 0;

				// Plain, FO and CO lines with int_text_sp 0 finish at once instead of revealing
				// one character at a time.
				if ((DrawPagePass[int_draw_line].str_txt_eff == "" | DrawPagePass[int_draw_line].str_txt_eff == "FO" | DrawPagePass[int_draw_line].str_txt_eff == "CO") && int_text_sp == 0)
				{
					flg_end_eff_text = true;
				}

				if (flg_end_eff_text == true)
				{
					int_draw_char = DrawPagePass[int_draw_line].str_txt.Length;

					//1行ずつ改行マーク表示 or 遷移演出中　改行しない
					if (DrawPagePass[int_draw_line].flg_click == false)
					{
						// The next line is fetched automatically only when the line needs no
						// click, no panel is active, and the background and character effects are
						// done.
						if (int_sub_state == 0 & flg_end_eff_bgi == true && flg_end_eff_cha == true) GetNextLine(int_draw_line);
					}
				}

				else if (int_draw_char < DrawPagePass[int_draw_line].str_txt.Length) int_draw_char++;
				else if (DrawInfo.alpha_text >= 255) flg_end_eff_text = true;
			}

			//改行マーク演出
			if (int_cycle_next_mark_cnt >= int_cycle_next_mark)
			{
				int_cycle_next_mark_cnt = 0;

				if (flg_end_eff_text == true)
				{
					int_draw_next_mark++;

					// The next-line mark cycles through frames 0 to 5 only while the line is
					// complete.
					if (int_draw_next_mark >= 6) int_draw_next_mark = 0;
				}
			}
		}

		/// <summary>
		/// Runs the page-end fade-out. Once every line up to int_draw_line is clear, it sets state
		/// 220, keeps 221, and fetches the next line.
		/// </summary>
		static void EffPageEnd()
		{
			for (int i = 0; i < DrawPagePass.Length; i++)
			{
				// Only the first CO or CA line found decides input; null entries are skipped.
				if (DrawPagePass[i] == null) continue;

				//改ページ次移行中ページ終了文字対応
				if (DrawPagePass[i].str_txt_eff == "CO" | DrawPagePass[i].str_txt_eff == "CA")
				{
					if (flg_end_eff_text_fo == true)
						flg_can_input = true;
					else
						flg_can_input = false;

					break;
				}
			}

			//文字消去演出
			if (int_cycle_text_eff_fo_cnt >= int_cycle_text_eff_fo)
			{
				int_cycle_text_eff_fo_cnt = 0;

				int end_count = 0;

				for (int i = 0; i < int_draw_line + 1; i++)
				{
					// Lines not flagged for fade-out vanish at once, while flagged ones lose 20
					// per cycle, taking 13 cycles from 255.
					if (flg_text_fo[i] == false)
					{
						int_text_alpha[i] = 0;

						end_count++;
					}
					else
					{
						int_text_alpha[i] -= 20;

						if (int_text_alpha[i] <= 0)
						{
							int_text_alpha[i] = 0;

							end_count++;
						}
					}
				}

				if (end_count > int_draw_line) flg_end_eff_text_fo = true;

				if (flg_end_eff_text_fo == true)
				{
					int_state_keep = 221;

					int_state = 220;

					GetNextLine(int_draw_line);
				}
			}
		}
	}
}
