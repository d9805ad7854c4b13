/*
 * Stops sounds, reads the mouse position, applies simple variable commands, and draws the extras
 * screens: a top menu, an event CG gallery, a BGM player and a character chart viewer. DrawSpecial
 * picks one of the four renderers from the 20-wide state block int_state falls in. Each renderer
 * clears the device, draws the page in one sprite pass, and may add a second scene: a yes/no
 * dialog or a full-screen fade image whose alpha is int_alpha_back. It then calls Present. All of
 * them read shared static selection, page and slide-position fields, which other code updates
 * between frames.
 */
using System;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using MDXAV = Microsoft.DirectX.AudioVideoPlayback;

namespace ad4
{
	public partial class Program
	{
		/// <summary>
		/// Type 0 addresses DX.bgm and type 1 addresses DX.se; any other type does nothing. Null or
		/// disposed entries are skipped. The position is rewound to 0 so the next play starts from
		/// the beginning. The play flag is cleared so the rest of the program sees the slot as
		/// stopped.
		/// </summary>
		private static void StopSound(int type, int no)
		{
			if (type == 0)
			{
				if ((DX.bgm[no] != null))
				{
					if (!DX.bgm[no].Disposed)
					{
						DX.bgm[no].Stop();
						DX.bgm[no].CurrentPosition = 0;
						// Only BGM also gets its volume set, through ChangeVolume(-10000); sound
						// effects keep their volume.
						DX.bgm[no].Volume = ChangeVolume(-10000);
						DX.bgm_play[no] = false;
					}
				}
			}
			else if (type == 1)
			{
				if ((DX.se[no] != null))
				{
					if (!DX.se[no].Disposed)
					{
						DX.se[no].Stop();
						DX.se[no].CurrentPosition = 0;
						DX.se_play[no] = false;
					}
				}
			}
		}
        
		/// <summary>
		/// The pointer position is refreshed every call, but key handling through InputKeysSub runs
		/// only while int_sub_state is above zero.
		/// </summary>
		private static void InputFlagControlMode()
		{
			GetPointerPosition();
			if (int_sub_state > 0)
			{
				InputKeysSub();
			}
		}
        
		private static void InputSpecial()
		{
			GetPointerPosition();
		}

		/// <summary>
		/// Updates int_mouse_posx/posy only while the main form is active and the cursor lies in
		/// its client area. Both bounds are inclusive, so x equal to ClientSize.Width still counts.
		/// Otherwise the previous position is kept.
		/// </summary>
		private static void GetPointerPosition()
		{
			if (System.Windows.Forms.Form.ActiveForm == MainForm)
			{
				if ((System.Convert.ToInt32(MainForm.PointToClient(System.Windows.Forms.Cursor.Position).X) >= 0 & System.Convert.ToInt32(MainForm.PointToClient(System.Windows.Forms.Cursor.Position).X) <= MainForm.ClientSize.Width & System.Convert.ToInt32(MainForm.PointToClient(System.Windows.Forms.Cursor.Position).Y) >= 0 & System.Convert.ToInt32(MainForm.PointToClient(System.Windows.Forms.Cursor.Position).Y) <= MainForm.ClientSize.Height))
				{
					// In a window the position is converted to client coordinates. In full screen
					// the raw screen coordinates are stored as they are.
					if (!flg_full_screen)
					{
						int_mouse_posx = System.Convert.ToInt32(MainForm.PointToClient(System.Windows.Forms.Cursor.Position).X);
						int_mouse_posy = System.Convert.ToInt32(MainForm.PointToClient(System.Windows.Forms.Cursor.Position).Y);
					}
					else
					{
						int_mouse_posx = System.Windows.Forms.Cursor.Position.X;
						int_mouse_posy = System.Windows.Forms.Cursor.Position.Y;
					}
				}
			}
		}
		/// <summary>
		/// Applies one command of the form name=value, name+value or name-value to the parallel
		/// tables str_var (names) and int_val (values). The operator is chosen by the first match
		/// in the order '=', '+', '-'. For example, "hp+3" has no '=', so it splits on '+' into
		/// "hp" and 3, and the value stored under "hp" grows by 3.
		/// </summary>
		private static void SetChangeVariable(string var)
		{
			string op = "";
			string vr = "";
			int va = 0;
			string[] st = new string[0];
			if (var != "" & var != null)
			{
				if (var.IndexOf("=") >= 0)
				{
					st = var.Split('=');
					op = "=";
				}
				else if (var.IndexOf("+") >= 0)
				{
					st = var.Split('+');
					op = "+";
				}
				else if (var.IndexOf("-") >= 0)
				{
					st = var.Split('-');
					op = "-";
				}
				vr = st[0];
				// The right-hand side is parsed with Convert.ToInt16, so it must be a whole number
				// in -32768..32767.
				va = System.Convert.ToInt16(st[1]);
			}
			else
			{
				// An empty or null command resets the DrawInfo change fields instead of touching
				// any variable.
				DrawInfo.str_change_proc = "";
				DrawInfo.str_change_var = "";
				DrawInfo.int_change_val = 0;
				return;
			}
			bool flg_exist = false;
			int num = 0;
			// Names are packed from the start of str_var, so the search stops at the first empty
			// slot: nothing after a gap is looked at.
			for (int i = 0; i <= str_var.Length - 1; i++)
			{
				if (vr == str_var[i])
				{
					flg_exist = true;
					num = i;
					break;
				}
				else if (str_var[i] == "")
				{
					break;
				}
			}
			// Only '=' creates a variable, in the first empty slot. '+' or '-' on an unknown name
			// changes nothing, and so does '=' when no slot is free.
			if (!flg_exist & op == "=")
			{
				for (int i = 0; i <= str_var.Length - 1; i++)
				{
					if (str_var[i] == "")
					{
						str_var[i] = vr;
						num = i;
						flg_exist = true;
						break;
					}
				}
			}
			if (flg_exist)
			{
				if (op == "=")
				{
					int_val[num] = va;
				}
				else if (op == "+")
				{
					int_val[num] += va;
				}
				else if (op == "-")
				{
					int_val[num] -= va;
				}
			}
		}
		/// <summary>
		/// Each screen owns a block of 20 states (menu 400-419, event CG 420-439, BGM 440-459,
		/// chart 460-479). The first three states of each block draw nothing here, so, for example,
		/// state 441 leaves the previous frame on screen.
		/// </summary>
		private static void DrawSpecial()
		{
			if (int_state >= 400 & int_state <= 419)
			{
				if (int_state >= 403 & int_state <= 419)
				{
					DrawSpecialMenu();
				}
			}
			else if (int_state >= 420 & int_state <= 439)
			{
				if (int_state >= 423 & int_state <= 439)
				{
					DrawSpecialEventCG();
				}
			}
			else if (int_state >= 440 & int_state <= 459)
			{
				if (int_state >= 443 & int_state <= 459)
				{
					DrawSpecialBGM();
				}
			}
			else if (int_state >= 460 & int_state <= 479)
			{
				if (int_state >= 463 & int_state <= 479)
				{
					DrawSpecialKarte();
				}
			}
		}
		private static void DrawSpecialMenu_bkp()
		{
		}
		private static void DrawSpecialMenu()
		{
			DX.device_3d.Clear(ClearFlags.Target | ClearFlags.ZBuffer, System.Drawing.Color.Black, 1f, 0);
			DX.device_3d.BeginScene();
			DX.sprite.Begin(SpriteFlags.AlphaBlend);
			int r_posx = 105;
			int r_posy = 164;
			int e_posx = 255;
			int e_posy = 234;
			int k_posx = 410;
			int k_posy = 304;
			int o_posx = 1000;
			int o_posy = 643;
			DrawImageTrim(601, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, 0, 0, System.Drawing.Color.White, DX.dbl_zoom);
			DrawImageTrim(603, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, r_posx, r_posy, System.Drawing.Color.White, DX.dbl_zoom);
			// Each button is drawn in its normal image first; the highlighted image is drawn over
			// it only when str_sel_sp_menu names that button.
			if (str_sel_sp_menu == "event")
				DrawImageTrim(602, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, r_posx, r_posy, System.Drawing.Color.White, DX.dbl_zoom);
			DrawImageTrim(605, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, e_posx, e_posy, System.Drawing.Color.White, DX.dbl_zoom);
			if (str_sel_sp_menu == "bgm")
				DrawImageTrim(604, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, e_posx, e_posy, System.Drawing.Color.White, DX.dbl_zoom);
			DrawImageTrim(607, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, k_posx, k_posy, System.Drawing.Color.White, DX.dbl_zoom);
			if (str_sel_sp_menu == "karte")
				DrawImageTrim(606, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, k_posx, k_posy, System.Drawing.Color.White, DX.dbl_zoom);

			// The return button uses image 5 while flg_sel_cancel is set and image 6 otherwise;
			// the gallery, BGM and chart screens use the same rule.
			int no = 5;
			if (!flg_sel_cancel)
				no += 1;
			DrawImageTrim(no, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, o_posx, o_posy, System.Drawing.Color.White, DX.dbl_zoom);
			DX.sprite.End();
			DX.device_3d.EndScene();

			// The confirmation states get a second scene. The sprite batch is closed before
			// ShowTextYESNO, so the prompt text is drawn in the scene but outside the sprite pass.
			if (int_state == 405 | int_state == 407 | int_state == 409 | int_state == 418)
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
			else if (int_state == 403 | int_state == 406 | int_state == 408 | int_state == 410 | int_state == 419)
			{
				DX.device_3d.BeginScene();
				DX.sprite.Begin(SpriteFlags.AlphaBlend);
				DrawImageTrim(999, DX.tex_sys, (int)int_alpha_back, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, 0, 0, 1280, 720, System.Drawing.Color.White, DX.dbl_zoom);
				DX.sprite.End();
				DX.device_3d.EndScene();
			}
			// Any exception from Present is swallowed, so a failed present only drops that frame.
			try
			{
				DX.device_3d.Present();
			}
			catch
			{
			}
		}
		private static void DrawSpecialEventCG_bkp()
		{
		}
		private static void DrawSpecialEventCG()
		{
			DX.device_3d.Clear(ClearFlags.Target | ClearFlags.ZBuffer, System.Drawing.Color.Black, 1f, 0);
			DX.device_3d.BeginScene();
			DX.sprite.Begin(SpriteFlags.AlphaBlend);
			// Builds one page layout of 10 slots and repeats it for four pages at slot indexes
			// 1..40, so flg_transit_eve needs at least 41 entries. The rows are three slots at y
			// 76, four at y 276, and three at y 476 starting in the second column. Columns sit 306
			// px apart from x 61.
			int[] fix_sx = new int[flg_transit_eve.Length];
			int[] fix_sy = new int[flg_transit_eve.Length];
			int fs_x = 61;
			for (int pl = 0; pl < 4; pl++)
			{
				fix_sx[pl * 10 + 1] = fs_x;
				fix_sy[pl * 10 + 1] = 76;
				fix_sx[pl * 10 + 2] = fs_x + 306;
				fix_sy[pl * 10 + 2] = 76;
				fix_sx[pl * 10 + 3] = fs_x + 612;
				fix_sy[pl * 10 + 3] = 76;
				fix_sx[pl * 10 + 4] = fs_x;
				fix_sy[pl * 10 + 4] = 276;
				fix_sx[pl * 10 + 5] = fs_x + 306;
				fix_sy[pl * 10 + 5] = 276;
				fix_sx[pl * 10 + 6] = fs_x + 612;
				fix_sy[pl * 10 + 6] = 276;
				fix_sx[pl * 10 + 7] = fs_x + 918;
				fix_sy[pl * 10 + 7] = 276;
				fix_sx[pl * 10 + 8] = fs_x + 306;
				fix_sy[pl * 10 + 8] = 476;
				fix_sx[pl * 10 + 9] = fs_x + 612;
				fix_sy[pl * 10 + 9] = 476;
				fix_sx[pl * 10 + 10] = fs_x + 918;
				fix_sy[pl * 10 + 10] = 476;
			}

			// Thumbnails sit 2 px right of and below their frame.
			int[] fix_s_sx = new int[flg_transit_eve.Length];
			int[] fix_s_sy = new int[flg_transit_eve.Length];
			for (int pl = 0; pl < fix_s_sx.Length; pl++)
			{
				fix_s_sx[pl] = fix_sx[pl] + 2;
				fix_s_sy[pl] = fix_sy[pl] + 2;
			}
			int ox_left = 1142;
			int oy_left = 48;
			int ox_right = 1155;
			int oy_right = 18;
			int r_posx = 1000;
			int r_posy = 643;

			DrawImage(DX.tex_sys[int_sys_tex_no[608]], 255, 1280, 720, 0, 0, System.Drawing.Color.White);
			// Page p shows slots 10p+1 to 10p+10; page 1, for instance, shows 11..20. Every slot
			// is offset by int_posx_sp_eve_page_top so the page can slide.
			for (int pl = (10 * int_sel_sp_eve_page) + 1; pl <= (10 * (int_sel_sp_eve_page + 1)); pl++)
			{
				if (flg_transit_eve[pl])
				{
					// Unlocked slots get frame 609 when selected and 610 otherwise; locked slots
					// get 611 and no thumbnail.
					if (int_sel_sp_eve_pic == pl)
						DrawImageTrim(609, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, int_posx_sp_eve_page_top + fix_sx[pl], fix_sy[pl], System.Drawing.Color.White, DX.dbl_zoom);
					else
						DrawImageTrim(610, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, int_posx_sp_eve_page_top + fix_sx[pl], fix_sy[pl], System.Drawing.Color.White, DX.dbl_zoom);

					// Thumbnail images start at 694 + slot number but skip one index from slot 30
					// up. Slot 29 uses 723, slot 30 uses 725, and image 724 is never used here.
					// The full-view texture index below skips in the same way.
					int att = pl;
					if (att >= 30)
						att += 1;
					DrawImageTrim(694 + att, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, int_posx_sp_eve_page_top + fix_s_sx[pl], fix_s_sy[pl], System.Drawing.Color.White, DX.dbl_zoom);
				}
				else
				{
					DrawImageTrim(611, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, int_posx_sp_eve_page_top + fix_sx[pl], fix_sy[pl], System.Drawing.Color.White, DX.dbl_zoom);
				}
			}
			// During a page slide the page being left or entered is drawn too, at
			// int_posx_sp_eve_page_sec: state 426 draws the previous page and 428 the next one.
			if (int_state == 426)
			{
				for (int pl = (10 * (int_sel_sp_eve_page - 1)) + 1; pl <= (10 * int_sel_sp_eve_page); pl++)
				{
					if (flg_transit_eve[pl])
					{
						if (int_sel_sp_eve_pic == pl)
							DrawImageTrim(609, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, int_posx_sp_eve_page_sec + fix_sx[pl], fix_sy[pl], System.Drawing.Color.White, DX.dbl_zoom);
						else
							DrawImageTrim(610, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, int_posx_sp_eve_page_sec + fix_sx[pl], fix_sy[pl], System.Drawing.Color.White, DX.dbl_zoom);

						int att = pl;
						if (att >= 30)
							att += 1;
						DrawImageTrim(694 + att, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, int_posx_sp_eve_page_sec + fix_s_sx[pl], fix_s_sy[pl], System.Drawing.Color.White, DX.dbl_zoom);
					}
					else
					{
						DrawImageTrim(611, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, int_posx_sp_eve_page_sec + fix_sx[pl], fix_sy[pl], System.Drawing.Color.White, DX.dbl_zoom);
					}
				}
			}
			else if (int_state == 428)
			{
				for (int pl = (10 * (int_sel_sp_eve_page + 1)) + 1; pl <= (10 * (int_sel_sp_eve_page + 2)); pl++)
				{
					if (flg_transit_eve[pl])
					{
						if (int_sel_sp_eve_pic == pl)
							DrawImageTrim(609, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, int_posx_sp_eve_page_sec + fix_sx[pl], fix_sy[pl], System.Drawing.Color.White, DX.dbl_zoom);
						else
							DrawImageTrim(610, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, int_posx_sp_eve_page_sec + fix_sx[pl], fix_sy[pl], System.Drawing.Color.White, DX.dbl_zoom);

						int att = pl;
						if (att >= 30)
							att += 1;
						DrawImageTrim(694 + att, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, int_posx_sp_eve_page_sec + fix_s_sx[pl], fix_s_sy[pl], System.Drawing.Color.White, DX.dbl_zoom);
					}
					else
					{
						DrawImageTrim(611, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, int_posx_sp_eve_page_sec + fix_sx[pl], fix_sy[pl], System.Drawing.Color.White, DX.dbl_zoom);
					}
				}
			}
			// The previous arrow is active only above page 0 and the next arrow only below page 2,
			// so the gallery has pages 0..2. Within the active case, image 13 versus 14 (16 versus
			// 17) follows the hover flag; 15 and 18 are the disabled looks.
			if (int_sel_sp_eve_page > 0 & flg_sel_arrow_prev)
				DrawImageTrim(13, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, ox_left, oy_left, System.Drawing.Color.White, DX.dbl_zoom);
			else if (int_sel_sp_eve_page > 0 & !flg_sel_arrow_prev)
				DrawImageTrim(14, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, ox_left, oy_left, System.Drawing.Color.White, DX.dbl_zoom);
			else
				DrawImageTrim(15, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, ox_left, oy_left, System.Drawing.Color.White, DX.dbl_zoom);
			if (int_sel_sp_eve_page < 2 & flg_sel_arrow_next)
				DrawImageTrim(16, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, ox_right, oy_right, System.Drawing.Color.White, DX.dbl_zoom);
			else if (int_sel_sp_eve_page < 2 & !flg_sel_arrow_next)
				DrawImageTrim(17, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, ox_right, oy_right, System.Drawing.Color.White, DX.dbl_zoom);
			else
				DrawImageTrim(18, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, ox_right, oy_right, System.Drawing.Color.White, DX.dbl_zoom);

			int nmb = 5;
			if (!flg_sel_cancel)
				nmb += 1;
			DrawImageTrim(nmb, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, r_posx, r_posy, System.Drawing.Color.White, DX.dbl_zoom);
			// State 425 draws the selected CG full screen from DX.tex_bgi, faded with
			// int_alpha_back.
			if (int_state == 425)
			{
				int sign_no = int_sel_sp_eve_pic;
				if (int_sel_sp_eve_pic >= 30)
					sign_no += 1;
				DrawImage(DX.tex_bgi[sign_no], (int)int_alpha_back, 1280, 720, 0, 0, System.Drawing.Color.White);
			}

			DX.sprite.End();
			DX.device_3d.EndScene();

			// Only state 438 opens the dialog here, so the exit prompt is the only text this block
			// shows.
			if (int_state == 438)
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
			else if (int_state == 423 | int_state == 427 | int_state == 429 | int_state == 439)
			{
				DX.device_3d.BeginScene();
				DX.sprite.Begin(SpriteFlags.AlphaBlend);
				DrawImageTrim(999, DX.tex_sys, (int)int_alpha_back, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, 0, 0, 1280, 720, System.Drawing.Color.White, DX.dbl_zoom);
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
		private static void DrawSpecialBGM_bkp()
		{
		}
		private static void DrawSpecialBGM()
		{
			DX.device_3d.Clear(ClearFlags.Target | ClearFlags.ZBuffer, System.Drawing.Color.Black, 1f, 0);
			DX.device_3d.BeginScene();
			DX.sprite.Begin(SpriteFlags.AlphaBlend);
			// Lays out 4 columns by 6 rows as slots 1..24, so flg_transit_bgm needs at least 25
			// entries. Column c sits at x 77+300c and rows are 75 px apart. Odd columns start 37
			// px lower. For example, slot 7 is column 1, row 0, at (377, 196).
			int[] fix_sx = new int[flg_transit_bgm.Length];
			int[] fix_sy = new int[flg_transit_bgm.Length];
			int fs_x = 77;
			int fs_y = 159;
			for (int pl = 0; pl < 4; pl++)
			{
				fs_x = 77 + (300 * pl);
				if ((pl % 2) == 0)
					fs_y = 159;
				else
					fs_y = 196;
				for (int cl = 0; cl < 6; cl++)
				{
					fix_sx[(1 + 6 * pl) + cl] = fs_x;
					fix_sy[(1 + 6 * pl) + cl] = fs_y;
					fs_y += 75;
				}
			}
			int r_posx = 1000;
			int r_posy = 643;

			DrawImage(DX.tex_sys[int_sys_tex_no[612]], 255, 1280, 720, 0, 0, System.Drawing.Color.White);
			int fmt = 613;
			// Only tracks 1..22 are drawn. Each track uses three consecutive images starting at
			// 613: playing, idle and selection highlight. Track 3 therefore uses 619, 620 and 621.
			for (int pl = 1; pl <= 22; pl++)
			{
				if (int_play_sp_bgm == pl)
				{
					DrawImageTrim(fmt, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, fix_sx[pl], fix_sy[pl], System.Drawing.Color.White, DX.dbl_zoom);
				}
				else
				{
					// A track that is not playing is drawn with its own alpha from
					// int_alpha_sp_bgm, letting tracks fade individually.
					DrawImageTrim(fmt + 1, DX.tex_sys, int_alpha_sp_bgm[pl], 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, fix_sx[pl], fix_sy[pl], System.Drawing.Color.White, DX.dbl_zoom);
				}
				if (int_sel_sp_bgm == pl)
				{
					DrawImageTrim(fmt + 2, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, fix_sx[pl], fix_sy[pl], System.Drawing.Color.White, DX.dbl_zoom);
				}
				fmt += 3;
			}

			int nmb = 5;
			if (!flg_sel_cancel)
				nmb += 1;
			DrawImageTrim(nmb, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, r_posx, r_posy, System.Drawing.Color.White, DX.dbl_zoom);

			DX.sprite.End();
			DX.device_3d.EndScene();

			if (int_state == 458)
			{
				DX.device_3d.BeginScene();
				DX.sprite.Begin(SpriteFlags.AlphaBlend);
				ShowMessageBoxYESNO();
				DX.sprite.End();
				ShowTextYESNO("BGMの鑑賞を終了しますか？");
				DX.device_3d.EndScene();
			}
			else if (int_state == 443 | int_state == 459)
			{
				DX.device_3d.BeginScene();
				DX.sprite.Begin(SpriteFlags.AlphaBlend);
				DrawImageTrim(999, DX.tex_sys, (int)int_alpha_back, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, 0, 0, 1280, 720, System.Drawing.Color.White, DX.dbl_zoom);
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
		private static void DrawSpecialKarte_bkp()
		{
		}
		private static void DrawSpecialKarte()
		{
			DX.device_3d.Clear(ClearFlags.Target | ClearFlags.ZBuffer, System.Drawing.Color.Black, 1f, 0);
			DX.device_3d.BeginScene();
			DX.sprite.Begin(SpriteFlags.AlphaBlend);
			// Character tabs are stacked 60 px apart from y 176. Even tabs take their x from
			// ConvWinSize_ItoI(26) and odd tabs use a fixed 56, giving a zigzag.
			int[] fix_cha_sx = new int[6];
			int[] fix_cha_sy = new int[6];
			for (int pl = 0; pl < fix_cha_sx.Length; pl++)
			{
				if ((pl % 2) == 0)
					fix_cha_sx[pl] = ConvWinSize_ItoI(26);
				else
					fix_cha_sx[pl] = 56;
				fix_cha_sy[pl] = 176 + (60 * pl);
			}
			int fix_so_sx = 450;
			int fix_so_sy = 29;
			int fh_fix = 35;
			int ox_left = 590;
			int oy_left = 683;
			int ox_right = 690;
			int oy_right = 683;
			int r_posx = 1000;
			int r_posy = 643;

			DrawImageTrim(679, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, 0, 0, System.Drawing.Color.White, DX.dbl_zoom);
			int fmt = 682;
			// A character whose int_kar_page_draw_max entry is negative gets no tab. Each
			// character owns two images from 682: the first when it is the shown character, the
			// second otherwise. Image 694 marks the selected tab.
			for (int pl = 0; pl < fix_cha_sx.Length; pl++)
			{
				if (int_kar_page_draw_max[pl] >= 0)
				{
					if (pl == int_top_sp_kar_cha)
					{
						DrawImageTrim(fmt, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, fix_cha_sx[pl], fix_cha_sy[pl], System.Drawing.Color.White, DX.dbl_zoom);
					}
					else
					{
						DrawImageTrim(fmt + 1, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, fix_cha_sx[pl], fix_cha_sy[pl], System.Drawing.Color.White, DX.dbl_zoom);
					}
					if (pl == int_sel_sp_kar_cha)
					{
						DrawImageTrim(694, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, fix_cha_sx[pl], fix_cha_sy[pl], System.Drawing.Color.White, DX.dbl_zoom);
					}
				}
				fmt += 2;
			}

			// In the slide states 466, 468 and 470 the outgoing chart sheet stays at the fixed
			// position fix_so_sx. Image 680 is used when its page is above 0 and 681 for the first
			// page.
			if (int_state == 466 | int_state == 468 | int_state == 470)
			{
				if (int_sec_sp_kar_page > 0)
					DrawImageTrim(680, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, fix_so_sx, fix_so_sy, System.Drawing.Color.White, DX.dbl_zoom);
				else
					DrawImageTrim(681, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, fix_so_sx, fix_so_sy, System.Drawing.Color.White, DX.dbl_zoom);
			}
			if (int_top_sp_kar_page > 0)
			{
				if (flg_sel_arrow_prev)
					DrawImageTrim(13, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, ox_left, oy_left, System.Drawing.Color.White, DX.dbl_zoom);
				else
					DrawImageTrim(14, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, ox_left, oy_left, System.Drawing.Color.White, DX.dbl_zoom);
			}
			else
			{
				DrawImageTrim(15, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, ox_left, oy_left, System.Drawing.Color.White, DX.dbl_zoom);
			}
			// The next arrow is active while the shown page is below the last page index recorded
			// for the shown character.
			if (int_top_sp_kar_page < int_kar_page_draw_max[int_top_sp_kar_cha])
			{
				if (flg_sel_arrow_next)
					DrawImageTrim(16, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, ox_right, oy_right, System.Drawing.Color.White, DX.dbl_zoom);
				else
					DrawImageTrim(17, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, ox_right, oy_right, System.Drawing.Color.White, DX.dbl_zoom);
			}
			else
			{
				DrawImageTrim(18, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, ox_right, oy_right, System.Drawing.Color.White, DX.dbl_zoom);
			}

			fmt = 5;
			if (!flg_sel_cancel)
				fmt += 1;
			DrawImageTrim(fmt, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, r_posx, r_posy, System.Drawing.Color.White, DX.dbl_zoom);

			DX.sprite.End();

			// The outgoing sheet's name and lines are drawn now, before the scene is restarted, so
			// the incoming sheet drawn afterwards covers them while it slides.
			string mtx = "";
			int sl_p = 0;
			if (int_state == 466 | int_state == 468 | int_state == 470)
			{
				if (int_sec_sp_kar_cha == 0)
					mtx = "府川　楓";
				else if (int_sec_sp_kar_cha == 1)
					mtx = "初鹿　茜";
				else if (int_sec_sp_kar_cha == 2)
					mtx = "柏村　脩";
				else if (int_sec_sp_kar_cha == 3)
					mtx = "三品　アサト";
				else if (int_sec_sp_kar_cha == 4)
					mtx = "米沢　麻由";
				else if (int_sec_sp_kar_cha == 5)
					mtx = "松丸　涼華";
				DrawTextPos(DX.font, 28, fix_so_sx + fh_fix, 50, System.Drawing.Color.Black, 255, mtx, DX.dbl_zoom);
				for (int pl = 0; pl <= str_sec_sp_kar_text.Length - 1; pl++)
				{
					DrawTextPos(DX.font, 16, fix_so_sx + fh_fix, 108 + (20 * pl) + sl_p, System.Drawing.Color.Black, 255, str_sec_sp_kar_text[pl], DX.dbl_zoom);
					if (pl == 10 & int_sec_sp_kar_page == 0)
					{
						sl_p = 30;
					}
				}
			}
			// Ending and reopening the scene orders the draws: the incoming sheet's sprites and
			// text land on top of everything drawn so far.
			DX.device_3d.EndScene();
			DX.device_3d.BeginScene();
			DX.sprite.Begin(SpriteFlags.AlphaBlend);
			if (int_top_sp_kar_page > 0)
				DrawImageTrim(680, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, int_posx_sp_kar_page, fix_so_sy, System.Drawing.Color.White, DX.dbl_zoom);
			else
				DrawImageTrim(681, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, int_posx_sp_kar_page, fix_so_sy, System.Drawing.Color.White, DX.dbl_zoom);
			DX.sprite.End();
			mtx = "";
			if (int_top_sp_kar_cha == 0)
				mtx = "府川　楓";
			else if (int_top_sp_kar_cha == 1)
				mtx = "初鹿　茜";
			else if (int_top_sp_kar_cha == 2)
				mtx = "柏村　脩";
			else if (int_top_sp_kar_cha == 3)
				mtx = "三品　アサト";
			else if (int_top_sp_kar_cha == 4)
				mtx = "米沢　麻由";
			else if (int_top_sp_kar_cha == 5)
				mtx = "松丸　涼華";
			// The incoming sheet follows int_posx_sp_kar_page. Its name and text are offset by
			// fh_fix so they move with the sheet.
			DrawTextPos(DX.font, 28, int_posx_sp_kar_page + fh_fix, 50, System.Drawing.Color.Black, 255, mtx, DX.dbl_zoom);
			sl_p = 0;
			for (int pl = 0; pl <= str_top_sp_kar_text.Length - 1; pl++)
			{
				DrawTextPos(DX.font, 16, int_posx_sp_kar_page + fh_fix, 108 + (20 * pl) + sl_p, System.Drawing.Color.Black, 255, str_top_sp_kar_text[pl], DX.dbl_zoom);
				if (pl == 10 & int_top_sp_kar_page == 0)
				{
					sl_p = 30;
				}
			}
			DX.device_3d.EndScene();

			if (int_state == 478)
			{
				DX.device_3d.BeginScene();
				DX.sprite.Begin(SpriteFlags.AlphaBlend);
				ShowMessageBoxYESNO();
				DX.sprite.End();
				ShowTextYESNO("カルテの閲覧を終了しますか？");
				DX.device_3d.EndScene();
			}
			else if (int_state == 463 | int_state == 479)
			{
				DX.device_3d.BeginScene();
				DX.sprite.Begin(SpriteFlags.AlphaBlend);
				DrawImageTrim(999, DX.tex_sys, (int)int_alpha_back, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, 0, 0, 1280, 720, System.Drawing.Color.White, DX.dbl_zoom);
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

		/// <summary>
		/// Finds the first group in TS whose first entry has the given str_ts_name, assigns that
		/// group to PlayTS and returns 0. Empty groups are skipped. When nothing matches it returns
		/// 1 and PlayTS keeps its previous value.
		/// </summary>
		private static int GetTSInfo(string ts_name)
		{
			int ret = 0;
			bool ts_found = false;
			for (int i = 0; i < TS.Length; i++)
			{
				if (TS[i].Length > 0 && TS[i][0].str_ts_name == ts_name)
				{
					ts_found = true;
					PlayTS = TS[i];
					break;
				}
			}
			if (!ts_found)
			{
				ret = 1;
			}

			return ret;
		}
	}
}
