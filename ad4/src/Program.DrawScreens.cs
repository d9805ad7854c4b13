/*
 * Renders one frame for each of several screens of a visual-novel engine through Direct3D: a
 * loading screen, normal novel playback, a short notice screen, the save/load manager and the
 * config screen. Each screen method clears the back buffer to black, draws between BeginScene and
 * EndScene, batches images inside DX.sprite Begin/End, and finishes with Present. What appears is
 * chosen from shared static state on the partial Program class, chiefly int_state and
 * int_sub_state plus flags, counters and per-slot arrays. Images come from DX.tex_sys by fixed
 * index, and positions are scaled by DX.dbl_zoom or ConvWinSize_ItoI. Text drawing and yes/no
 * dialogs run after sprite.End, with dialogs in a second scene after the first EndScene.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.DirectSound;
using Buffer = Microsoft.DirectX.DirectSound.Buffer;
using Device = Microsoft.DirectX.Direct3D.Device;
using Font = Microsoft.DirectX.Direct3D.Font;
using SysColor = System.Drawing.Color;
using Rectangle = System.Drawing.Rectangle;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;
using Cursor = System.Windows.Forms.Cursor;
using Matrix = Microsoft.DirectX.Matrix;
using Path = System.IO.Path;
using Vector2 = Microsoft.DirectX.Vector2;

//	インアマージュ　フュース ～Image Fuse～

namespace ad4
{
	public partial class Program
	{

		/// <summary>
		/// Draws the loading screen, where each line types itself out: only the first
		/// int_load_char_cnt[n] characters of str_load_string[n] are shown, so each count must stay
		/// between 0 and that string's length or Substring throws.
		/// </summary>
		static void DrawLoadTS()
		{
			DX.device_3d.Clear(ClearFlags.Target | ClearFlags.ZBuffer, SysColor.Black, 1f, 0);
			DX.device_3d.BeginScene();

			// ゲームデータ読込
			DrawTextPos(DX.font_goth, 14, 20, 20, SysColor.Lime, 255, str_load_string[0].Substring(0, int_load_char_cnt[0]), DX.dbl_zoom);
			DrawTextPos(DX.font_goth, 14, 20, 40, SysColor.White, 255, str_load_string[1].Substring(0, int_load_char_cnt[1]), DX.dbl_zoom);
			DrawTextPos(DX.font_goth, 14, 20, 60, SysColor.White, 255, str_load_string[2].Substring(0, int_load_char_cnt[2]), DX.dbl_zoom);
			DrawTextPos(DX.font_goth, 14, 20, 80, SysColor.White, 255, str_load_string[3].Substring(0, int_load_char_cnt[3]), DX.dbl_zoom);

			// 準備
			int addx = 730;
			// At a 1280-wide back buffer the column moves 25 pixels right, for example 730 becomes
			// 755.
			if(DX.pp.BackBufferWidth == 1280) addx += 25;
			DrawTextPos(DX.font_goth, 14, addx, 600, SysColor.Lime, 255, str_load_string[4].Substring(0, int_load_char_cnt[4]), DX.dbl_zoom);

			// States up to 201 show two progress rows (strings 5 and 6) and states from 202 up
			// show four (strings 5 to 8). The two tests cover every int, so load_step is never
			// left at 0.
			int load_step = 0;
			if(int_state <= 201) load_step = 2;
			else if(int_state >= 202) load_step = 4;

			int i;
			for(i = 0; i < load_step; i++)
			{
				// Rows whose label is empty or a single space are skipped entirely, including
				// their bar and percentage.
				if((str_load_string[5 + i] != "") && (str_load_string[5 + i] != " "))
				{
					var n = 0;
					addx = 742;
					if(DX.pp.BackBufferWidth == 1280) addx += 25;

					DrawTextPos(DX.font_goth, 14, addx, 620 + (20 * i), SysColor.White, 255, str_load_string[5 + i].Substring(0, int_load_char_cnt[5 + i]), DX.dbl_zoom);

					// The bar and percentage for a row appear only once its label has fully typed
					// out.
					if(int_load_char_cnt[5 + i] >= str_load_string[5 + i].Length)
					{
						var load_progress = int_load_progress[i];
						// Progress is clamped to 100 and the bar is drawn only above 1, one "|"
						// per two percent: 37 gives 18 bars and 100 gives 50.
						if(load_progress > 100) load_progress = 100;
						if(load_progress > 1)
						{
							var progress_string = "";
							n = 0;
							for(; n < load_progress / 2; n++)
							{
								progress_string += "|";
							}

							addx = 832;
							if(DX.pp.BackBufferWidth == 1280) addx += 25;

							DrawTextPos(DX.font_goth, 14, addx, 620 + (20 * i), SysColor.Lime, 255, progress_string, DX.dbl_zoom);
						}

						var progress_string2 = "";
						// The number is padded to three characters: 100 gives "100", 37 gives "
						// 37" and 5 gives "  5".
						if(load_progress >= 100) progress_string2 = "100";
						else if(load_progress >= 10) progress_string2 = " " + load_progress;
						else progress_string2 = "  " + load_progress;

						// These two x positions are fixed and are not shifted for the 1280-wide
						// buffer like the columns above.
						DrawTextPos(DX.font_goth, 14, 1210, 620 + (20 * i), SysColor.White, 255, "… " + progress_string2, DX.dbl_zoom);
						DrawTextPos(DX.font_goth, 14, 1260, 620 + (20 * i), SysColor.White, 255, "%", DX.dbl_zoom);
					}
				}
			}

			DX.device_3d.EndScene();
			// Any exception from Present is caught and ignored, so that frame is dropped and the
			// loop carries on.
			try
			{
				DX.device_3d.Present();
			}
			catch { }
		}

		// ゲーム画面描画処理
		static void DrawPlayingNovel()
		{
			// Paints back to front in a single sprite batch: previous background, current
			// background, characters, whiteout, Auto mark, text window, click-wait mark and black
			// overlay. Text is drawn after the batch ends so it sits above every sprite.
			DX.device_3d.Clear(ClearFlags.Target | ClearFlags.ZBuffer, SysColor.Black, 1f, 0);
			DX.device_3d.BeginScene();
			DX.sprite.Begin(SpriteFlags.AlphaBlend);

			// 背景色
			var prev_bgi_color = SysColor.FromArgb(PrevInfo.col_r, PrevInfo.col_g, PrevInfo.col_b);
			// PrevInfo holds the outgoing scene and DrawInfo the incoming one. The previous
			// background is drawn underneath only while the background effect is still running and
			// this is not the first line, and only if its texture exists and is not disposed.
			var bgi_color = SysColor.FromArgb(DrawInfo.col_r, DrawInfo.col_g, DrawInfo.col_b);

			// 背景以外
			if(!flg_end_eff_bgi && !flg_first_line)
			{
				// 背景
				if(DX.tex_bgi[PrevInfo.tex_bgi_num] != null)
					if(!DX.tex_bgi[PrevInfo.tex_bgi_num].Disposed) DrawBGI(PrevInfo.tex_bgi_num, PrevInfo.alpha_bgi, prev_bgi_color);
			}

			// The current background is always drawn, with its own alpha and tint, over whatever
			// was drawn before it.
			DrawBGI(DrawInfo.tex_bgi_num, DrawInfo.alpha_bgi, bgi_color);

			// Walks the character slots of the current page, where -1 means an empty slot. The
			// previous character in a slot is drawn only while the character effect runs and its
			// alpha is above 0. The current character takes its position from the page data, not
			// from DrawInfo, and both are tinted with the current background colour.
			for(int i = 0; i < DrawPagePass[int_draw_line].str_cha_pic.Length; i++)
			{
				// 前キャラの描画
				if(!flg_end_eff_cha)
				{
					// 既存ではない
					if(PrevInfo.tex_cha_num[i] != -1 && PrevInfo.alpha_cha[i] > 0)
						DrawChara(PrevInfo.tex_cha_num[i], PrevInfo.pos_x_cha[i], PrevInfo.pos_z_cha[i], PrevInfo.alpha_cha[i], bgi_color);
				}

				// 存在は両方にあるものに限る（新規処理無し）
				if(DrawInfo.tex_cha_num[i] != -1)
					DrawChara(DrawInfo.tex_cha_num[i], DrawPagePass[int_draw_line].int_cha_posx[i], DrawPagePass[int_draw_line].int_cha_posz[i], DrawInfo.alpha_cha[i], bgi_color);
			}

			// #EFF1			ホワイトアウト
			if(DrawInfo.flg_white)
			{
				// Margins centre the scaled 1280x720 area in the client. For example, a client
				// 1480 wide at zoom 1 gives point_x = 100.
				var point_x = (MainForm.ClientSize.Width - ConvWinSize_ItoI(1280)) / 2;
				var point_y = (MainForm.ClientSize.Height - ConvWinSize_ItoI(720)) / 2;

				// Drawn from the origin with a size of margin plus scaled width/height, so the
				// white texture stretches to the far edge of the centred area. Its opacity comes
				// from DrawInfo.white_a.
				DX.sprite.Draw2D(DX.tex_sys[int_dummy_sys_no[1]], Rectangle.Empty, new System.Drawing.SizeF(point_x + Convert.ToInt16(1280 * DX.dbl_zoom), point_y + Convert.ToInt16(720 * DX.dbl_zoom)), new Point(0, 0), 0f, new Point(0, 0), SysColor.FromArgb(DrawInfo.white_a, SysColor.White));
			}

			// Autoモード
			if(flg_auto)
				DrawImage(DX.tex_sys[215], int_alpha_auto, 512, 16, ConvWinSize_ItoI(1280) - ConvWinSize_ItoI(360), ConvWinSize_ItoI(20) - ConvWinSize_ItoI(11), SysColor.White);

			// テキストウィンドウ
			if(flg_draw_text_win) DrawTextWindow();

			// 文章部分（メッセージウィンドウ、テキスト等）
			if(flg_draw_text)
			{
				// クリック待ち中の処理
				if(!(int_state == 221) && (int_state < 230) && flg_end_eff_text)
				{
					// クリック待ちの表示
					if(DrawPagePass[int_draw_line].flg_click & DrawPagePass[int_draw_line].flg_draw_line && DrawPagePass[int_draw_line].flg_next_mark)
					{
						// Reached only outside state 221, below 230, after the text effect ends
						// and when the page asks for a click mark. The first argument is true when
						// the page names a next script, or when the next line index would run past
						// the end of PlayTS or DrawPageAll; otherwise it is false.
						if(DrawPagePass[int_draw_line].str_next_ts_name != "" && !(DrawPagePass[int_draw_line].str_next_ts_name == null)) DrawNextMark(true, int_draw_line, int_draw_next_mark);
						else if(!(int_set_line + 1 < PlayTS.Length)) DrawNextMark(true, int_draw_line, int_draw_next_mark);
						else if(!(int_set_line + 1 < DrawPageAll.Length)) DrawNextMark(true, int_draw_line, int_draw_next_mark);
						else DrawNextMark(false, int_draw_line, int_draw_next_mark);
					}
				}
			}

			// 暗転（一番上に描画がよい）
			if((int_sub_state >= 11 && int_sub_state <= 17) || ((int_state == 220 || int_state == 230 || int_state == 231) && int_alpha_back > 0)) DrawImage(DX.tex_sys[999], int_alpha_back, 1280, 760, 0, 0, SysColor.White);

			// ここまでターゲット画像は白/黒で塗りつぶされた状態のみ

			DX.sprite.End();

			// Page text is drawn after sprite.End so it is not covered by sprites. Sub-states 21
			// and 22 also draw the transition text for int_transit_page.
			if(flg_draw_text) DrawText();
			if(int_sub_state >= 21 && int_sub_state <= 22) DrawTransitText(int_transit_page);

			// DrawSub and the debug overlay run after this EndScene and before Present.
			DX.device_3d.EndScene();

			if(int_sub_state > 0) DrawSub();

			// DEBUG情報表示
			if(flg_draw_text)
				if(flg_debug | flg_debug_fps) DrawDebug();

			// Errors from Present are swallowed here too, so a failed frame is skipped.
			try
			{
				DX.device_3d.Present();
			}
			catch { }
		}
		// Karte
		static void DrawAddSpecialMessage()
		{
			// Shows a notice over black. For the first frames, while int_loop_wk is 24 or less,
			// only blank frames are presented. After that a message box appears with the
			// menu-added notice, or failing that a KARTE-item notice.
			DX.device_3d.Clear(ClearFlags.Target | ClearFlags.ZBuffer, SysColor.Black, 1f, 0);
			DX.device_3d.BeginScene();

			if(int_loop_wk > 24)
			{
				DX.sprite.Begin(SpriteFlags.AlphaBlend);
				ShowMessageBoxSimple();
				DX.sprite.End();

				if(flg_karte_menu_upd)
					ShowTextSimple("PLAY MENU に「KARTE」が追加されました", 1, 1);
				else if(flg_transit_kar_text_upd)
				{
					// Only the first non-null entry of str_transit_kar_cha is appended to the
					// notice. If every entry is null, the box is shown with no text.
					for(int i = 0; i < str_transit_kar_cha.Length; i++)
					{
						if(str_transit_kar_cha[i] == null) continue;
						else
						{
							ShowTextSimple("KARTE に項目が追加されました" + str_transit_kar_cha[i], 1, 1);
							break;
						}
					}
				}
			}

			DX.device_3d.EndScene();
			DX.device_3d.Present();
		}

		// セーブ
		// ロード
		static void DrawManageSaveData()
		{
			// Draws the save and load manager: ten tabs of ten slots each, with save states
			// 243-259, load states 263-279 and state 299. Each tab t is texture 311+t-1 drawn at
			// its own horizontal offset int_posx_save_tab[t-1]. Slot data for tab t lives at
			// str_save_data_ep[(t-1)*10] to [(t-1)*10+9].
			DX.device_3d.Clear(ClearFlags.Target | ClearFlags.ZBuffer, SysColor.Black, 1f, 0);
			DX.device_3d.BeginScene();
			DX.sprite.Begin(SpriteFlags.AlphaBlend);

			// デフォルト位置 1020 605
			var addx = (int)(1020 * DX.dbl_zoom);
			var addy = (int)(605 * DX.dbl_zoom);

			// XYの初期値
			var def_x = (int)(40 * DX.dbl_zoom);
			var def_y = (int)(144 * DX.dbl_zoom);

			int i;
			// In state 299 the load background and every tab are drawn, then the top tab again so
			// it lies above the rest, then the arrow and a black overlay whose opacity is
			// int_alpha_back.
			if(int_state == 299)
			{
				// 全般背景
				// コチラは背後の暗転再度
				DrawImage(DX.tex_sys[301 + 1], 255, 1280, 720, 0, 0, SysColor.White);

				// タブ部分(チップのみ-暗転表示できず)
				for(i = 311; i <= 320; i++)
				{
					if(i == int_top_save_tab) continue;
					DrawImage(DX.tex_sys[i], 255, 1280, 720, 0, 0, SysColor.White);
				}
				// int_top_save_tab is 1-based: tab 1 maps to texture 311 and tab 10 to texture
				// 320.
				DrawImage(DX.tex_sys[311 + int_top_save_tab - 1], 255, 1280, 720, 0, 0, SysColor.White);

				// ↓
				DrawImage(DX.tex_sys[6], 255, 256, 32, addx, addy, SysColor.White);

				DrawImage(DX.tex_sys[999], int_alpha_back, 1280, 720, 0, 0, SysColor.White);
			}
			else if(int_state >= 243 && int_state <= 259 || int_state >= 263 && int_state <= 279)
			{
				if(int_state >= 243 && int_state <= 259)
				{
					// save			全般背景
					// コチラは背後の暗転再度
					DrawImage(DX.tex_sys[301], 255, 1280, 720, 0, 0, SysColor.White);
				}
				else if(int_state >= 263 && int_state <= 279)
				{
					// load			全般背景
					DrawImage(DX.tex_sys[301 + 1], 255, 1280, 720, 0, 0, SysColor.White);
				}

				// 空けたタブを描画(枠上部分も引き伸ばす必要あり)
				var pad_tab_num = int_top_save_tab;
				// pad_tab_num is the tab drawn in front and last_tab_num the one drawn just behind
				// it. In 246/266 the top tab is in front of the open tab, in 248/268 the roles
				// swap, and in other states last_tab_num stays 0.
				var last_tab_num = 0;
				if(int_state == 246 | int_state == 266)
				{
					pad_tab_num = int_top_save_tab;
					last_tab_num = int_open_save_tab;
				}
				else if(int_state == 248 | int_state == 268)
				{
					pad_tab_num = int_open_save_tab;
					last_tab_num = int_top_save_tab;
				}

				// セーブデータ存在チェック用
				var data_get_num = 0;
				// Tabs are drawn from 10 down to 1, so lower numbers land on top. Because & binds
				// tighter than |, the test reads (i != pad) | (state 248/268 and i != last).
				// Outside 248/268 every tab except the front one is drawn here; inside them every
				// tab is drawn unless front and last are the same tab.
				for(i = 10; i > 0; i--)
				{
					if(i != pad_tab_num | (int_state == 248 | int_state == 268) & i != last_tab_num)
						DrawImage(DX.tex_sys[311 + i - 1], 255, 1280, 720, int_posx_save_tab[i - 1], 0, SysColor.White);
				}

				int image_addx;
				if(int_state == 246 || int_state == 266)
				{
					// In 246/266 the open tab is drawn again above all the others.
					DrawImage(DX.tex_sys[311 + last_tab_num - 1], 255, 1280, 720, int_posx_save_tab[last_tab_num - 1], 0, SysColor.White);
				}
				else if(int_state == 248 || int_state == 268)
				{
					// 開いている変数の位置取得
					image_addx = int_posx_save_data[last_tab_num - 1];

					// 開くタブを描画
					DrawImage(DX.tex_sys[311 + last_tab_num - 1], 255, 1280, 720, image_addx, 0, SysColor.White);

					// Tab t reads entries from (t-1)*10: tab 3 gives 20 to 29.
					data_get_num = (last_tab_num - 1) * 10;

					// chip内XY座標の初期化（開く時はxは引かない）
					def_x = (int)(40 * DX.dbl_zoom);
					def_y = (int)(144 * DX.dbl_zoom);

					int k;
					i = 1;
					for(; i <= 10; i++)
					{
						// A null or empty entry is an empty slot and draws nothing. Otherwise a
						// chip frame is drawn, with texture 303 through DrawImage at zoom 1 and
						// texture 304 through DrawSaveImage at other zooms.
						if(str_save_data_ep[data_get_num + i - 1] != null)
						{
							if(str_save_data_ep[data_get_num + i - 1] != "")
							{
								if(DX.dbl_zoom == 1)
								{
									DrawImage(DX.tex_sys[303], 255, 256, 256, def_x, def_y, SysColor.White);
								}
								else
								{
									DrawSaveImage(DX.tex_sys[304], 255, 256, 256, def_x, def_y, SysColor.White);
								}

								// The slot's stored name is matched against str_use_tex_sys to
								// find the thumbnail's texture index k, and the first match wins.
								// Characters 19-21 of that name choose the size: "etc" or "end"
								// draws 256x256 and anything else 240x115, so a matched name must
								// be at least 22 characters long.
								for(k = 0; k < str_use_tex_sys.Length; k++)
								{
									if(str_save_data_ep[data_get_num + i - 1] == str_use_tex_sys[k])
									{
										if(str_save_data_ep[data_get_num + i - 1].Substring(19, 3) == "etc" || str_save_data_ep[data_get_num + i - 1].Substring(19, 3) == "end")
										{
											DrawImage(DX.tex_sys[k], 255, 256, 256, def_x, def_y + 2, SysColor.White);
										}
										else
										{
											DrawImage(DX.tex_sys[k], 255, 240, 115, def_x, def_y + 2, SysColor.White);
										}

										break;
									}
								}

								// In save states 244-259 marker texture 308 is placed 213 scaled
								// pixels right and 2 down from the chip corner, shifted by the
								// tab's offset.
								if(int_state >= 244 && int_state <= 259)
								{
									DrawImage(DX.tex_sys[308], 255, 32, 16, int_posx_save_tab[last_tab_num - 1] + def_x + (int)(213 * DX.dbl_zoom), def_y + (int)(2 * DX.dbl_zoom), SysColor.White);
								}
							}
						}

						// Slots run five per row, 240 scaled pixels apart, and after slot 5 x
						// resets to 40 and y moves from 144 to 374. At zoom 1 slot 3 sits at
						// (520,144) and slot 6 at (40,374).
						if(i == 5)
						{
							def_x = (int)(40 * DX.dbl_zoom);
							def_y = (int)(374 * DX.dbl_zoom);
						}
						else
						{
							def_x += (int)(240 * DX.dbl_zoom);
						}
					}
				}

				// 全てのタブを描画したものの最後尾にタブを移動、またcloseへ以降したらそのタブを開く描画に変更
				// セーブ時の↑はこの状態
				if(int_state == 248 || int_state == 268)
					DrawImage(DX.tex_sys[6], 255, 256, 32, addx, addy, SysColor.White);

				// セーブtop tab描写
				DrawImage(DX.tex_sys[311 + pad_tab_num - 1], 255, 1280, 720, int_posx_save_tab[pad_tab_num - 1], 0, SysColor.White);

				// セーブデータの内容描画
				def_x = (int)(40 * DX.dbl_zoom);
				def_y = (int)(144 * DX.dbl_zoom);

				// Chips follow the front tab's offset: the top tab, or the open tab in 248/268.
				image_addx = int_posx_save_tab[int_top_save_tab - 1];
				if(int_state == 248 || int_state == 268)
					image_addx = int_posx_save_tab[int_open_save_tab - 1];

				// 最後ループ保存を開く
				data_get_num = (pad_tab_num - 1) * 10;
				for(i = 1; i <= 10; i++)
				{
					if(str_save_data_ep[data_get_num + i - 1] != null)
					{
						if(str_save_data_ep[data_get_num + i - 1] != "")
						{
							if(DX.dbl_zoom == 1)
							{
								DrawImage(DX.tex_sys[303], 255, 256, 256, image_addx + def_x, def_y, SysColor.White);
							}
							else
							{
								DrawSaveImage(DX.tex_sys[304], 255, 256, 256, image_addx + def_x, def_y, SysColor.White);
							}

							// In 240-259 each filled slot shows texture 307 when flg_sel_del is
							// set for its position (0-9 within the tab), and 308 otherwise.
							if(int_state >= 240 && int_state <= 259)
							{
								if(flg_sel_del[i - 1])
									DrawImage(DX.tex_sys[307], 255, 32, 16, image_addx + def_x + (int)(213 * DX.dbl_zoom), def_y + (int)(2 * DX.dbl_zoom), SysColor.White);
								else
									DrawImage(DX.tex_sys[308], 255, 32, 16, image_addx + def_x + (int)(213 * DX.dbl_zoom), def_y + (int)(2 * DX.dbl_zoom), SysColor.White);
							}

							// chip内image
							for(int k = 0; k < str_use_tex_sys.Length; k++)
							{
								if(str_save_data_ep[data_get_num + i - 1] == str_use_tex_sys[k])
								{
									// オーバーロードは無駄なのでそのまま書く
									if(str_save_data_ep[data_get_num + i - 1].Substring(19, 3) == "etc" || str_save_data_ep[data_get_num + i - 1].Substring(19, 3) == "end")
									{
										DrawImage(DX.tex_sys[k], 255, 256, 256, image_addx + def_x, def_y + 2, SysColor.White);
									}
									else
									{
										DrawImage(DX.tex_sys[k], 255, 240, 115, image_addx + def_x, def_y + 2, SysColor.White);
									}

									break;
								}
							}
						}
					}

					if(i == 5)
					{
						def_x = (int)(40 * DX.dbl_zoom);
						def_y = (int)(374 * DX.dbl_zoom);
					}
					else
					{
						def_x += (int)(240 * DX.dbl_zoom);
					}
				}

				// ←←←の表示
				if((int_state == 248 || int_state == 268) && int_posx_save_tab[pad_tab_num - 1] < (int)(1020 * DX.dbl_zoom))
				{
					DrawImage(DX.tex_sys[6], 255, 256, 32, int_posx_save_tab[pad_tab_num - 1] + addx, addy, SysColor.White);
				}
				else
				{
					if(flg_sel_cancel)
						DrawImage(DX.tex_sys[5], 255, 256, 32, int_posx_save_tab[pad_tab_num - 1] + addx, addy, SysColor.White);
					else
						DrawImage(DX.tex_sys[6], 255, 256, 32, int_posx_save_tab[pad_tab_num - 1] + addx, addy, SysColor.White);
				}

				// 選択chip表示
				def_x = (int)(40 * DX.dbl_zoom);
				def_y = (int)(144 * DX.dbl_zoom);

				// The selection frame marks slot int_sel_save_data (1-10) at the unshifted grid
				// position. Any other value draws no frame.
				for(i = 1; i <= 10; i++)
				{
					if(int_sel_save_data == i)
						DrawImage(DX.tex_sys[310], 255, 240, 206, def_x, def_y, SysColor.White);

					if(i == 5)
					{
						def_x = (int)(40 * DX.dbl_zoom);
						def_y = (int)(374 * DX.dbl_zoom);
					}
					else
					{
						def_x += (int)(240 * DX.dbl_zoom);
					}
				}
			}

			DX.sprite.End();

			// Slot dates and texts are drawn after the sprite batch, only in the save and load
			// ranges.
			if(int_state >= 243 && int_state <= 259 || int_state >= 263 && int_state <= 279) DrawTextManageSaveData();

			DX.device_3d.EndScene();

			// Yes/no prompts go in a second scene drawn over the finished first one.
			if(int_state == 249 | int_state == 251 | int_state == 258 | int_state == 269 | int_state == 278)
			{
				// テキスト枠 現在確認中
				DX.device_3d.BeginScene();
				DX.sprite.Begin(SpriteFlags.AlphaBlend);

				ShowMessageBoxYESNO();

				DX.sprite.End();

				// The overwrite question depends on whether the slot file exists. Its name is the
				// two-digit tab then the two-digit slot: tab 3 slot 7 gives
				// ./objects/dat/0307.dat.
				if(int_state == 249)
				{
					// 保存確認
					if(File.Exists("./objects/dat/" + int_top_save_tab.ToString("00") + int_sel_save_data.ToString("00") + ".dat"))
						ShowTextYESNO("データを上書きしますか？");
					else
						ShowTextYESNO("データを保存しますか？");
				}
				else if(int_state == 251)
					ShowTextYESNO("データを削除しますか？");
				else if(int_state == 258)
					ShowTextYESNO("セーブ画面から戻りますか？");
				else if(int_state == 269)
					ShowTextYESNO("データをロードますか？");
				else if(int_state == 278)
					ShowTextYESNO("ロード画面から戻りますか？");

				DX.device_3d.EndScene();
			}
			else if(int_state == 243 | int_state == 259 | int_state == 263 | int_state == 270 | int_state == 279)
			{
				// 戻る
				DX.device_3d.BeginScene();
				DX.sprite.Begin(SpriteFlags.AlphaBlend);

				DrawImage(DX.tex_sys[999], int_alpha_back, 1280, 720, 0, 0, SysColor.White);

				DX.sprite.End();

				DX.device_3d.EndScene();
			}

			try
			{
				DX.device_3d.Present();
			} catch { }
		}

		/// <summary>
		/// Draws each slot's date and a two-line text excerpt into the current scene. The per-slot
		/// arrays are indexed 0-9 directly, unlike str_save_data_ep, which is offset by tab.
		/// </summary>
		static void DrawTextManageSaveData()
		{
			// XYの初期値
			var def_x = (int)(40 * DX.dbl_zoom);
			var def_y = (int)(144 * DX.dbl_zoom);

			var posx = 0;
			int int_save_tab_num;
			// In states 247/248/267/268 the text follows the open tab's offset, and in all other
			// states the top tab's.
			if(int_state == 248 || int_state == 268 || int_state == 267 || int_state == 247)
			{
				int_save_tab_num = int_open_save_tab * 10 - 10;
				posx = int_posx_save_tab[int_open_save_tab - 1];
			}
			else
			{
				int_save_tab_num = int_top_save_tab * 10 - 10;
				posx = int_posx_save_tab[int_top_save_tab - 1];
			}

			def_x += posx;

			var mess = "";
			var mess2 = "";

			// Sizes and offsets are scaled here, so DrawTextPos gets a scale of 1. At zoom 1.5 the
			// font is 30 and the date sits at (def_x+102, def_y+37).
			var font01_size = (int)(20 * DX.dbl_zoom);
			var font02_size = (int)(68 * DX.dbl_zoom);
			var font03_size = (int)(25 * DX.dbl_zoom);
			var font04_size = (int)(33 * DX.dbl_zoom);
			var font05_size = (int)(144 * DX.dbl_zoom);
			var font06_size = (int)(33 * DX.dbl_zoom);
			var font07_size = (int)(163 * DX.dbl_zoom);

			for(int i = 0; i < 10; i++)
			{
				if(str_save_data_date[i] != null)
				{
					if(str_save_data_date[i] != "")
					{
						DrawTextPos(DX.font_goth, font01_size, def_x + font02_size, def_y + font03_size, SysColor.Black, int_save_data_alpha[i], str_save_data_date[i], 1);

						// The text is cut into a first piece by GetTextByteLength with limit 20,
						// and a second piece is cut the same way from the remainder; anything
						// beyond that is not shown. A non-empty date needs non-null text, or
						// Length throws.
						mess = GetTextByteLength(str_save_data_text[i], 0, 20);
						if(str_save_data_text[i].Length > mess.Length) mess2 = GetTextByteLength(str_save_data_text[i].Substring(mess.Length), 0, 20);
						else mess2 = "";

						var yy = font05_size;
						// At zoom 1 the text lines drop one pixel.
						if(DX.dbl_zoom == 1) yy++;
						DrawTextPos(DX.font_goth, font01_size, def_x + font04_size, def_y + yy, SysColor.Black, int_save_data_alpha[i], mess, 1);
						DrawTextPos(DX.font_goth, font01_size, def_x + font04_size, def_y + yy + font01_size, SysColor.Black, int_save_data_alpha[i], mess2, 1);
					}
				}

				// Index 4 is the fifth slot, so the row wraps there and the tab offset is added
				// back to x.
				if(i == 4)
				{
					def_x = (int)(40 * DX.dbl_zoom);
					def_y = (int)(374 * DX.dbl_zoom);
					def_x += posx;
				}
				else
				{
					def_x += (int)(240 * DX.dbl_zoom);
				}
			}
		}
		static void DrawSettingConfig()
		{
			// Draws the config screen for states 283-299. Most options use texture triples: base N
			// is the active look, N+1 the inactive look, and N+2 an overlay where the cursor sits.
			// Row labels use pairs highlighted by str_sel_config_menu. Positions are scaled by
			// ConvWinSize_ItoI, but image sizes are not.
			DX.device_3d.Clear(ClearFlags.Target | ClearFlags.ZBuffer, SysColor.Black, 1f, 0);
			DX.device_3d.BeginScene();
			DX.sprite.Begin(SpriteFlags.AlphaBlend);

			// デフォルト位置 屏幕
			var name_x = ConvWinSize_ItoI(130);
			var name_y1 = ConvWinSize_ItoI(150);
			var name_y2 = ConvWinSize_ItoI(250);
			var name_y3 = ConvWinSize_ItoI(350);
			var name_y4 = ConvWinSize_ItoI(450);
			var name_y5 = ConvWinSize_ItoI(550);

			var def_y = 32;
			var def_x1 = 256;
			var def_x2 = 64;
			var def_x3 = 256;
			var def_x4 = 128;
			var def_x5 = 128;

			var screen_x1 = ConvWinSize_ItoI(400);
			var screen_x2 = ConvWinSize_ItoI(900);
			var screen_y = ConvWinSize_ItoI(154);
			var set_x1 = ConvWinSize_ItoI(592);
			var set_x2 = ConvWinSize_ItoI(640);
			var set_x3 = ConvWinSize_ItoI(700);
			var set_x4 = ConvWinSize_ItoI(760);
			var set_x5 = ConvWinSize_ItoI(820);
			var set_x6 = ConvWinSize_ItoI(400);
			var set_x7 = ConvWinSize_ItoI(254);
			var set_x8 = ConvWinSize_ItoI(880);
			var set_x9 = ConvWinSize_ItoI(354);
			var set_x10 = ConvWinSize_ItoI(454);
			var set_x11 = ConvWinSize_ItoI(400);
			var set_x12 = ConvWinSize_ItoI(940);
			var set_x13 = ConvWinSize_ItoI(554);
			var set_num1 = 512;
			var set_num2 = 256;
			var set_num3 = 16;
			var set_num4 = 64;
			var set_num5 = 64;
			var set_num6 = 64;
			var set_num7 = 64;
			var set_num8 = 256;
			var set_num9 = 128;
			var set_num10 = 512;
			var set_num11 = 128;

			var def_x6 = ConvWinSize_ItoI(830);
			var def_x7 = ConvWinSize_ItoI(1000);
			var def_y1 = ConvWinSize_ItoI(643);
			var def_num1 = 128;
			var def_num2 = 256;

			if(int_state >= 283 && int_state <= 299)
			{
				// 全般背景
				var select_num = 501;
				DrawImage(DX.tex_sys[select_num], 255, 1280, 720, 0, 0, SysColor.White);// 開始背景

				// Config設定の枠
				select_num = 502;
				// The label uses its lower index (502) when this row is selected and 503 when it
				// is not; the other four rows follow the same rule.
				if(str_sel_config_menu != "screen") select_num += 1;
				DrawImage(DX.tex_sys[select_num], 255, def_x1, def_y, name_x, name_y1, SysColor.White);

				select_num = 504;
				if(str_sel_config_menu != "volume") select_num += 1;
				DrawImage(DX.tex_sys[select_num], 255, def_x2, def_y, name_x, name_y2, SysColor.White);

				select_num = 506;
				if(str_sel_config_menu != "text_sp") select_num += 1;
				DrawImage(DX.tex_sys[select_num], 255, def_x3, def_y, name_x, name_y3, SysColor.White);

				select_num = 508;
				if(str_sel_config_menu != "auto_sp") select_num += 1;
				DrawImage(DX.tex_sys[select_num], 255, def_x4, def_y, name_x, name_y4, SysColor.White);

				select_num = 510;
				if(str_sel_config_menu != "skip") select_num += 1;
				DrawImage(DX.tex_sys[select_num], 255, def_x5, def_y, name_x, name_y5, SysColor.White);

				// screen設定
				select_num = 512;
				// Exactly one of the full-screen and window options shows as active, according to
				// flg_full_screen. The cursor overlay follows str_sel_config_screen.
				if(!flg_full_screen) select_num += 1;
				DrawImage(DX.tex_sys[select_num], 255, set_num1, def_y, screen_x1, screen_y, SysColor.White);
				if(str_sel_config_screen == "full")
				{
					DrawImage(DX.tex_sys[514], 255, set_num1, def_y, screen_x1, screen_y, SysColor.White);
				}

				select_num = 515;
				if(flg_full_screen) select_num += 1;
				DrawImage(DX.tex_sys[select_num], 255, set_num2, def_y, screen_x2, screen_y, SysColor.White);
				if(str_sel_config_screen == "window")
				{
					DrawImage(DX.tex_sys[517], 255, set_num2, def_y, screen_x2, screen_y, SysColor.White);
				}

				// volume設定
				select_num = 533;
				// Volume has steps 0-5: step 0 uses 533-535 at set_x6, and steps 1-5 use triples
				// 518 to 530. set_x7 is passed as the y coordinate for the whole row.
				if(int_set_volume != 0) select_num += 1;
				DrawImage(DX.tex_sys[select_num], 255, set_num8, def_y, set_x6, set_x7, SysColor.White);
				if(int_sel_config_volume == 0)
				{
					DrawImage(DX.tex_sys[535], 255, set_num8, def_y, set_x6, set_x7, SysColor.White);
				}

				select_num = 518;
				if(int_set_volume != 1) select_num += 1;
				DrawImage(DX.tex_sys[select_num], 255, set_num3, def_y, set_x1, set_x7, SysColor.White);
				if(int_sel_config_volume == 1)
				{
					DrawImage(DX.tex_sys[520], 255, set_num3, def_y, set_x1, set_x7, SysColor.White);
				}

				select_num = 521;
				if(int_set_volume != 2) select_num += 1;
				DrawImage(DX.tex_sys[select_num], 255, set_num4, def_y, set_x2, set_x7, SysColor.White);
				if(int_sel_config_volume == 2)
				{
					DrawImage(DX.tex_sys[523], 255, set_num4, def_y, set_x2, set_x7, SysColor.White);
				}

				select_num = 524;
				if(int_set_volume != 3) select_num += 1;
				DrawImage(DX.tex_sys[select_num], 255, set_num5, def_y, set_x3, set_x7, SysColor.White);
				if(int_sel_config_volume == 3)
				{
					DrawImage(DX.tex_sys[526], 255, set_num5, def_y, set_x3, set_x7, SysColor.White);
				}

				select_num = 527;
				if(int_set_volume != 4) select_num += 1;
				DrawImage(DX.tex_sys[select_num], 255, set_num6, def_y, set_x4, set_x7, SysColor.White);
				if(int_sel_config_volume == 4)
				{
					DrawImage(DX.tex_sys[529], 255, set_num6, def_y, set_x4, set_x7, SysColor.White);
				}

				select_num = 530;
				if(int_set_volume != 5) select_num += 1;
				DrawImage(DX.tex_sys[select_num], 255, set_num7, def_y, set_x5, set_x7, SysColor.White);
				if(int_sel_config_volume == 5)
				{
					DrawImage(DX.tex_sys[532], 255, set_num7, def_y, set_x5, set_x7, SysColor.White);
				}

				// text_sp設定
				select_num = 518;
				// Text speed reuses the 518-530 triples for 1-5, and value 0 uses 536-538 placed
				// at set_x8, to the right.
				if(int_text_sp != 1) select_num += 1;
				DrawImage(DX.tex_sys[select_num], 255, set_num3, def_y, set_x1, set_x9, SysColor.White);
				if(int_sel_config_text_sp == 1)
				{
					DrawImage(DX.tex_sys[520], 255, set_num3, def_y, set_x1, set_x9, SysColor.White);
				}

				select_num = 521;
				if(int_text_sp != 2) select_num += 1;
				DrawImage(DX.tex_sys[select_num], 255, set_num4, def_y, set_x2, set_x9, SysColor.White);
				if(int_sel_config_text_sp == 2)
				{
					DrawImage(DX.tex_sys[523], 255, set_num4, def_y, set_x2, set_x9, SysColor.White);
				}

				select_num = 524;
				if(int_text_sp != 3) select_num += 1;
				DrawImage(DX.tex_sys[select_num], 255, set_num5, def_y, set_x3, set_x9, SysColor.White);
				if(int_sel_config_text_sp == 3)
				{
					DrawImage(DX.tex_sys[526], 255, set_num5, def_y, set_x3, set_x9, SysColor.White);
				}

				select_num = 527;
				if(int_text_sp != 4) select_num += 1;
				DrawImage(DX.tex_sys[select_num], 255, set_num6, def_y, set_x4, set_x9, SysColor.White);
				if(int_sel_config_text_sp == 4)
				{
					DrawImage(DX.tex_sys[529], 255, set_num6, def_y, set_x4, set_x9, SysColor.White);
				}

				select_num = 530;
				if(int_text_sp != 5) select_num += 1;
				DrawImage(DX.tex_sys[select_num], 255, set_num7, def_y, set_x5, set_x9, SysColor.White);
				if(int_sel_config_text_sp == 5)
				{
					DrawImage(DX.tex_sys[532], 255, set_num7, def_y, set_x5, set_x9, SysColor.White);
				}

				select_num = 536;
				if(int_text_sp != 0) select_num += 1;
				DrawImage(DX.tex_sys[select_num], 255, set_num9, def_y, set_x8, set_x9, SysColor.White);
				if(int_sel_config_text_sp == 0)
				{
					DrawImage(DX.tex_sys[538], 255, set_num9, def_y, set_x8, set_x9, SysColor.White);
				}

				// auto_sp設定
				select_num = 518;
				// Auto speed offers only values 1-5. If int_auto_sp is 0, every step draws
				// inactive.
				if(int_auto_sp != 1) select_num += 1;
				DrawImage(DX.tex_sys[select_num], 255, set_num3, def_y, set_x1, set_x10, SysColor.White);
				if(int_sel_config_auto_sp == 1)
				{
					DrawImage(DX.tex_sys[520], 255, set_num3, def_y, set_x1, set_x10, SysColor.White);
				}

				select_num = 521;
				if(int_auto_sp != 2) select_num += 1;
				DrawImage(DX.tex_sys[select_num], 255, set_num4, def_y, set_x2, set_x10, SysColor.White);
				if(int_sel_config_auto_sp == 2)
				{
					DrawImage(DX.tex_sys[523], 255, set_num4, def_y, set_x2, set_x10, SysColor.White);
				}

				select_num = 524;
				if(int_auto_sp != 3) select_num += 1;
				DrawImage(DX.tex_sys[select_num], 255, set_num5, def_y, set_x3, set_x10, SysColor.White);
				if(int_sel_config_auto_sp == 3)
				{
					DrawImage(DX.tex_sys[526], 255, set_num5, def_y, set_x3, set_x10, SysColor.White);
				}

				select_num = 527;
				if(int_auto_sp != 4) select_num += 1;
				DrawImage(DX.tex_sys[select_num], 255, set_num6, def_y, set_x4, set_x10, SysColor.White);
				if(int_sel_config_auto_sp == 4)
				{
					DrawImage(DX.tex_sys[529], 255, set_num6, def_y, set_x4, set_x10, SysColor.White);
				}

				select_num = 530;
				if(int_auto_sp != 5) select_num += 1;
				DrawImage(DX.tex_sys[select_num], 255, set_num7, def_y, set_x5, set_x10, SysColor.White);
				if(int_sel_config_auto_sp == 5)
				{
					DrawImage(DX.tex_sys[532], 255, set_num7, def_y, set_x5, set_x10, SysColor.White);
				}

				// skip設定
				select_num = 539;
				// flg_skip_all false makes 539 active, and true makes 542 active. The cursor
				// overlays follow str_sel_config_skip as "transit" or "all".
				if(flg_skip_all) select_num += 1;
				DrawImage(DX.tex_sys[select_num], 255, set_num1, def_y, set_x11, set_x13, SysColor.White);
				if(str_sel_config_skip == "transit")
				{
					DrawImage(DX.tex_sys[541], 255, set_num10, def_y, set_x11, set_x13, SysColor.White);
				}

				select_num = 542;
				if(!flg_skip_all) select_num += 1;
				DrawImage(DX.tex_sys[select_num], 255, set_num2, def_y, set_x12, set_x13, SysColor.White);
				if(str_sel_config_skip == "all")
				{
					DrawImage(DX.tex_sys[544], 255, set_num11, def_y, set_x12, set_x13, SysColor.White);
				}

				// ok/cancel 設定
				select_num = 11;
				// OK shows texture 11 when flg_sel_save is set and 12 otherwise, and Cancel
				// likewise shows 5 or 6 from flg_sel_cancel.
				if(!flg_sel_save) select_num += 1;
				DrawImage(DX.tex_sys[select_num], 255, def_num1, def_y, def_x6, def_y1, SysColor.White);

				select_num = 5;
				if(!flg_sel_cancel) select_num += 1;
				DrawImage(DX.tex_sys[select_num], 255, def_num2, def_y, def_x7, def_y1, SysColor.White);
			}

			DX.sprite.End();

			DX.device_3d.EndScene();

			// State 285 asks to save and exit and 298 asks to exit without saving, both in a
			// second scene. States 283 and 299 only lay the black overlay.
			if(int_state == 285 | int_state == 298)
			{
				// テキスト枠 現在確認中
				DX.device_3d.BeginScene();
				DX.sprite.Begin(SpriteFlags.AlphaBlend);

				ShowMessageBoxYESNO();

				DX.sprite.End();

				if(int_state == 285)
					ShowTextYESNO("設定を保存して終了しますか？");
				else if(int_state == 298)
					ShowTextYESNO("設定を変更せず終了しますか？");

				DX.device_3d.EndScene();
			}
			else if(int_state == 283 | int_state == 299)
			{
				// 戻る
				DX.device_3d.BeginScene();
				DX.sprite.Begin(SpriteFlags.AlphaBlend);

				DrawImage(DX.tex_sys[999], int_alpha_back, 1280, 720, 0, 0, SysColor.White);

				DX.sprite.End();

				DX.device_3d.EndScene();
			}

			try
			{
				DX.device_3d.Present();
			}
			catch { }
		}
	}
}
