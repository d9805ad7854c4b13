/*
 * Builds the display and sound state for the current script line and runs the main loop and the
 * special-menu screens. SetBGI, SetChara, SetBGM and SetSE read DrawPagePass[int_draw_line] into
 * DrawInfo. When the line has only a colour entry, or nothing, they take values from PrevInfo.
 * When int_state_keep is 131 or 220, they first copy DrawInfo into PrevInfo. Main loops on
 * int_state ranges until flg_dead is set. Special() sends states 400–479 to state machines that
 * load resources, fade int_alpha_back in steps of 5, handle input and move to other states on
 * confirmation.
 */
using System;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.DirectSound;
using Microsoft.DirectX.AudioVideoPlayback;

namespace ad4
{
	public partial class Program
	{
		#region define

		/// <summary>
		/// Sets the background in DrawInfo from the current page line. A picture name selects a
		/// texture slot and starts at alpha 1. A same-effect entry keeps the current texture and
		/// continues PrevInfo's alpha. With neither entry, every background field is copied from
		/// PrevInfo.
		/// </summary>
		private static void SetBGI()
		{
			string str_bgi;
			string str_bgi_col;
			string str_bgi_chng_eff;
			string str_bgi_same_eff;
			bool flg_found = false;


			// States 270, 299, 479, 259 and 279 start with the background effect marked finished.
			// The branches below can still override this flag.
			if (int_state_keep == 270 | int_state_keep == 299 | int_state_keep == 479 | int_state_keep == 259 | int_state_keep == 279) {

				//特殊終わり
				flg_end_eff_bgi = true;
			}
			else {

				//特殊終了してない
				flg_end_eff_bgi = false;
			}

			//現在の情報を直前にセット(特殊メニューor履歴)。
			if (int_state_keep == 131 | int_state_keep == 220) {

				// PrevInfo is refreshed from the live DrawInfo here. This means the branches
				// below, which all read PrevInfo, carry over what is currently drawn.
				PrevInfo.tex_bgi_num = DrawInfo.tex_bgi_num;
				PrevInfo.alpha_bgi = DrawInfo.alpha_bgi;
				PrevInfo.flg_white = DrawInfo.flg_white;
				PrevInfo.white_a = DrawInfo.white_a;
				PrevInfo.col_r = DrawInfo.col_r;
				PrevInfo.col_g = DrawInfo.col_g;
				PrevInfo.col_b = DrawInfo.col_b;
			}


			//現在の情報を一時保管。
			str_bgi = DrawPagePass[int_draw_line].str_bgi_pic;
			str_bgi_col = DrawPagePass[int_draw_line].str_bgi_col;
			str_bgi_chng_eff = DrawPagePass[int_draw_line].str_bgi_chng_eff;
			str_bgi_same_eff = DrawPagePass[int_draw_line].str_bgi_same_eff;

			// Both operands of & are evaluated, which is harmless because comparing a null string
			// does not throw. A null or empty name falls through to the same-effect check.
			if (str_bgi != null & str_bgi != "") {

				//新規表示
				for (int i = 0; i < str_use_tex_bgi.Length; i++) {
					// There is no break, so if the name appears more than once the last match
					// wins. A match whose texture is null still counts as found but uses the first
					// dummy slot.
					if (str_bgi == str_use_tex_bgi[i]) {

						flg_found = true;
						if (DX.tex_bgi[i] != null) DrawInfo.tex_bgi_num = i;
						else						DrawInfo.tex_bgi_num = int_dummy_bgi_no[0];
					}
				}

				//画像自体がなかったらダミー画像を表示しておく。
				if (!flg_found) {

					DrawInfo.tex_bgi_num = int_dummy_bgi_no[0];
				}

				// The new picture restarts at alpha 1. Its tint is inherited from PrevInfo, and
				// the shake offset and counter are reset. white_a is not touched in this branch.
				DrawInfo.alpha_bgi = 1;

				DrawInfo.flg_white = PrevInfo.flg_white;
				DrawInfo.col_r = PrevInfo.col_r;
				DrawInfo.col_g = PrevInfo.col_g;
				DrawInfo.col_b = PrevInfo.col_b;

				DrawInfo.posx_shk = 0;
				DrawInfo.shk_cnt = 0;

			}
			else if (str_bgi_same_eff != null & str_bgi_same_eff != "") {


				// This branch leaves tex_bgi_num as it already is in DrawInfo. It forces the
				// effect to count as unfinished, whatever the state check above decided.
				flg_end_eff_bgi = false;

				DrawInfo.flg_white = PrevInfo.flg_white;
				DrawInfo.col_r = PrevInfo.col_r;
				DrawInfo.col_g = PrevInfo.col_g;
				DrawInfo.col_b = PrevInfo.col_b;
				DrawInfo.posx_shk = 0;
				DrawInfo.shk_cnt = 0;

				// Alpha continues from PrevInfo instead of restarting at 1, unlike the new-picture
				// branch.
				DrawInfo.alpha_bgi = PrevInfo.alpha_bgi;//やむなく。
			}
			else {

				//前回のものを引き継ぐ。
				//うつす
				flg_end_eff_bgi = true;

				// The fields are copied one by one. posx_shk and shk_cnt are not among them, so
				// they keep their current values.
				DrawInfo.tex_bgi_num = PrevInfo.tex_bgi_num;
				DrawInfo.alpha_bgi = PrevInfo.alpha_bgi;
				DrawInfo.flg_white = PrevInfo.flg_white;
				DrawInfo.white_a = PrevInfo.white_a;
				DrawInfo.col_r = PrevInfo.col_r;
				DrawInfo.col_g = PrevInfo.col_g;
				DrawInfo.col_b = PrevInfo.col_b;
			}
		}

		/// <summary>
		/// Fills each character slot i from the current page line. Position and colour are always
		/// set. A picture name loads a texture and starts alpha at 1. A colour-only entry continues
		/// the PrevInfo slot at the same x and z. Otherwise the slot is emptied with texture -1.
		/// </summary>
		private static void SetChara()
		{
			string str_cha;
			string str_cha_col;
			bool flg_found = false;

			if (int_state_keep == 270 | int_state_keep == 299 | int_state_keep == 479
			 | int_state_keep == 259 | int_state_keep == 279) {

				//特殊終わり
				flg_end_eff_cha = true;
			}
			else {

				//特殊終了してない
				flg_end_eff_cha = false;
			}

			//現在の情報を直前にセット(特殊メニューor履歴)。
			if (int_state_keep == 131 | int_state_keep == 220) {

				// The snapshot runs only once PrevInfo.tex_cha_num exists. It also resets
				// PrevInfo's speed to step 7 every 1 cycle, which is the default speed used below.
				if (PrevInfo.tex_cha_num != null) {
					// The length of str_cha_pic sets the slot count, so every DrawInfo and
					// PrevInfo per-slot array must be at least that long.
					for (int i = 0; i < DrawPagePass[int_draw_line].str_cha_pic.Length; i++) {

						PrevInfo.cycle_cha_cnt[i] = DrawInfo.cycle_cha_cnt[i];
						PrevInfo.tex_cha_num[i] = DrawInfo.tex_cha_num[i];
						PrevInfo.col_cha[i] = DrawInfo.col_cha[i];
						PrevInfo.pos_x_cha[i] = DrawInfo.pos_x_cha[i];
						PrevInfo.pos_z_cha[i] = DrawInfo.pos_z_cha[i];
						PrevInfo.alpha_cha_end[i] = DrawInfo.alpha_cha_end[i];
						PrevInfo.alpha_cha[i] = DrawInfo.alpha_cha[i];
						PrevInfo.alpha_cha_add[i] = 7;
						PrevInfo.cycle_cha[i] = 1;
					}
				}
			}


			//現在の情報を一時保管。
			for (int i = 0; i < DrawPagePass[int_draw_line].str_cha_pic.Length; i++) {
				
				str_cha = DrawPagePass[int_draw_line].str_cha_pic[i];
				str_cha_col = DrawPagePass[int_draw_line].str_cha_col[i];

				//キャラ情報のセット2
				DrawInfo.col_cha[i] = str_cha_col;
				// Position is written before branching so the colour-only path can match PrevInfo
				// slots against the new x and z.
				DrawInfo.pos_x_cha[i] = DrawPagePass[int_draw_line].int_cha_posx[i];
				DrawInfo.pos_z_cha[i] = DrawPagePass[int_draw_line].int_cha_posz[i];

				// The flag is reset for every slot, so one slot's match does not carry over to the
				// next.
				flg_found = false;

				if (str_cha != null & str_cha != "") {

					//キャラ情報のセット
					for (int j = 0; j < str_use_tex_cha.Length; j++) {
						// Here a null texture does not count as found, so that case drops to the
						// dummy int_dummy_cha_no[1]. There is no break, so the last usable match
						// wins.
						if (str_cha == str_use_tex_cha[j]) {
							if (DX.tex_cha[j] != null) {
								DrawInfo.tex_cha_num[i] = j;
								flg_found = true;
							}
						}
					}

					if (!flg_found) {

						DrawInfo.tex_cha_num[i] = int_dummy_cha_no[1];
					}

					//Alphaのセット
					string str_cha_alpha = DrawPagePass[int_draw_line].str_cha_alpha[i];
					// "A" plus a number gives tenths of full alpha. "A5" gives 5 / 10.0 * 255.0 =
					// 127.5, which truncates to 127. "A0" and "A10" both give 255. Empty gives
					// 255. Other text without the "A" prefix leaves alpha_cha_end unchanged.
					// Convert.ToInt16 throws on non-numeric digits.
					if (str_cha_alpha != "") {
						if (str_cha_alpha.Substring(0, 1) == "A") {

							DrawInfo.alpha_cha_end[i] = System.Convert.ToInt16(str_cha_alpha.Substring(1));
							if (DrawInfo.alpha_cha_end[i] == 0) DrawInfo.alpha_cha_end[i] = 255;
							else								DrawInfo.alpha_cha_end[i] = (int)(DrawInfo.alpha_cha_end[i] / 10.0 * 255.0);
						}
					}
					else {

						DrawInfo.alpha_cha_end[i] = 255;
					}


					//表示速度のセット
					string	str_cha_spd = DrawPagePass[int_draw_line].str_cha_spd[i];

					// An optional leading "S" is stripped, so "S3" and "3" select the same speed.
					if (str_cha_spd != "") {
						if (str_cha_spd.Substring(0, 1) == "S") {
							str_cha_spd = str_cha_spd.Substring(1);
						}
					}

					// Codes "1"–"9" and "A"–"C" each choose a cycle_cha and alpha_cha_add pair.
					// For example, "8" gives cycle 3 with step 8. Any other value, including
					// empty, gives cycle 1 with step 7, the same as "3".
					if (str_cha_spd == "1") {

						DrawInfo.cycle_cha[i] = 1;
						DrawInfo.alpha_cha_add[i] = 21;
					}
					else if (str_cha_spd == "2") {

						DrawInfo.cycle_cha[i] = 1;
						DrawInfo.alpha_cha_add[i] = 11;
					}
					else if (str_cha_spd == "3") {

						DrawInfo.cycle_cha[i] = 1;
						DrawInfo.alpha_cha_add[i] = 7;
					}
					else if (str_cha_spd == "4") {

						DrawInfo.cycle_cha[i] = 2;
						DrawInfo.alpha_cha_add[i] = 11;
					}
					else if (str_cha_spd == "5") {

						DrawInfo.cycle_cha[i] = 1;
						DrawInfo.alpha_cha_add[i] = 4;
					}
					else if (str_cha_spd == "6") {

						DrawInfo.cycle_cha[i] = 2;
						DrawInfo.alpha_cha_add[i] = 7;
					}
					else if (str_cha_spd == "7") {

						DrawInfo.cycle_cha[i] = 1;
						DrawInfo.alpha_cha_add[i] = 3;
					}
					else if (str_cha_spd == "8") {

						DrawInfo.cycle_cha[i] = 3;
						DrawInfo.alpha_cha_add[i] = 8;
					}
					else if (str_cha_spd == "9") {

						DrawInfo.cycle_cha[i] = 3;
						DrawInfo.alpha_cha_add[i] = 7;
					}
					else if (str_cha_spd == "A") {

						DrawInfo.cycle_cha[i] = 5;
						DrawInfo.alpha_cha_add[i] = 11;
					}
					else if (str_cha_spd == "B") {

						DrawInfo.cycle_cha[i] = 5;
						DrawInfo.alpha_cha_add[i] = 7;
					}
					else if (str_cha_spd == "C") {

						DrawInfo.cycle_cha[i] = 1;
						DrawInfo.alpha_cha_add[i] = 1;
					}
					else {

						DrawInfo.cycle_cha[i] = 1;
						DrawInfo.alpha_cha_add[i] = 7;
					}

					// Any slot that starts a new picture marks the character effect unfinished,
					// overriding the state check at the top.
					flg_end_eff_cha = false;
					
					// Alpha starts at 1, and the cycle counter is loaded with the full cycle value
					// chosen above.
					DrawInfo.alpha_cha[i] = 1;
					DrawInfo.cycle_cha_cnt[i] = DrawInfo.cycle_cha[i];
				}
				else if (str_cha_col != null & str_cha_col != "") {
					
					// A colour-only entry keeps a picture by position rather than by name. It
					// looks for a PrevInfo slot at the same place.
					bool flg_found2 = false;

					//被り検索
					for (int j = 0; j < PrevInfo.tex_cha_num.Length; j++) {

						// Both x and z must match. The first matching PrevInfo slot is used and
						// the search stops.
						if (PrevInfo.pos_x_cha[j] == DrawInfo.pos_x_cha[i] & PrevInfo.pos_z_cha[j] == DrawInfo.pos_z_cha[i]) {

							DrawInfo.tex_cha_num[i] = PrevInfo.tex_cha_num[j];
							DrawInfo.alpha_cha[i] = PrevInfo.alpha_cha[j];

							// The matched PrevInfo slot's alpha is zeroed after it is taken. A
							// later slot that matches the same position therefore inherits alpha
							// 0.
							PrevInfo.alpha_cha[j] = 0;

							//Alphaのセット
							string str_cha_alpha = DrawPagePass[int_draw_line].str_cha_alpha[i];
							if (str_cha_alpha != "") {
								if (str_cha_alpha.Substring(0, 1) == "A") {

									DrawInfo.alpha_cha_end[i] = System.Convert.ToInt16(str_cha_alpha.Substring(1));
									if (DrawInfo.alpha_cha_end[i] == 0) DrawInfo.alpha_cha_end[i] = 255;
									else								DrawInfo.alpha_cha_end[i] = (int)(DrawInfo.alpha_cha_end[i] / 10.0 * 255.0);

								}
							}
							else {

								// In this path an empty alpha entry keeps the previous target
								// instead of defaulting to 255.
								DrawInfo.alpha_cha_end[i] = PrevInfo.alpha_cha_end[j];
							}

							//表示速度のセット
							string str_cha_spd = DrawPagePass[int_draw_line].str_cha_spd[i];

							if (str_cha_spd != "") {

								if (str_cha_spd.Substring(0, 1) == "S") {

									str_cha_spd = str_cha_spd.Substring(1);
								}
							}


							// This speed table must stay identical to the one in the new-picture
							// branch. Any change has to be made in both places.
							if (str_cha_spd == "1") {

								DrawInfo.cycle_cha[i] = 1;
								DrawInfo.alpha_cha_add[i] = 21;
							}
							else if (str_cha_spd == "2") {

								DrawInfo.cycle_cha[i] = 1;
								DrawInfo.alpha_cha_add[i] = 11;
							}
							else if (str_cha_spd == "3") {

								DrawInfo.cycle_cha[i] = 1;
								DrawInfo.alpha_cha_add[i] = 7;
							}
							else if (str_cha_spd == "4") {

								DrawInfo.cycle_cha[i] = 2;
								DrawInfo.alpha_cha_add[i] = 11;
							}
							else if (str_cha_spd == "5") {

								DrawInfo.cycle_cha[i] = 1;
								DrawInfo.alpha_cha_add[i] = 4;
							}
							else if (str_cha_spd == "6") {

								DrawInfo.cycle_cha[i] = 2;
								DrawInfo.alpha_cha_add[i] = 7;
							}
							else if (str_cha_spd == "7") {

								DrawInfo.cycle_cha[i] = 1;
								DrawInfo.alpha_cha_add[i] = 3;
							}
							else if (str_cha_spd == "8") {

								DrawInfo.cycle_cha[i] = 3;
								DrawInfo.alpha_cha_add[i] = 8;
							}
							else if (str_cha_spd == "9") {

								DrawInfo.cycle_cha[i] = 3;
								DrawInfo.alpha_cha_add[i] = 7;
							}
							else if (str_cha_spd == "A") {

								DrawInfo.cycle_cha[i] = 5;
								DrawInfo.alpha_cha_add[i] = 11;
							}
							else if (str_cha_spd == "B") {

								DrawInfo.cycle_cha[i] = 5;
								DrawInfo.alpha_cha_add[i] = 7;
							}
							else if (str_cha_spd == "C") {

								DrawInfo.cycle_cha[i] = 1;
								DrawInfo.alpha_cha_add[i] = 1;
							}
							else {

								DrawInfo.cycle_cha[i] = 1;
								DrawInfo.alpha_cha_add[i] = 7;
							}

							flg_end_eff_cha = false;
							// Alpha is not reset here, so the fade continues from the value taken
							// from PrevInfo.
							DrawInfo.cycle_cha_cnt[i] = DrawInfo.cycle_cha[i];

							flg_found2 = true;
							break;
						}
					}

					//被ってなかったら
					if (!flg_found2) {

						// No slot at the same position means the slot is emptied exactly as for a
						// line with no entry. The texture is -1, alpha and steps are 0, and cycle
						// is 99999.
						DrawInfo.tex_cha_num[i] = -1;
						DrawInfo.alpha_cha[i] = 0;
						DrawInfo.cycle_cha[i] = 99999;
						DrawInfo.cycle_cha_cnt[i] = 0;
						DrawInfo.alpha_cha_add[i] = 0;
						DrawInfo.alpha_cha_end[i] = 0;
					}
				}
				else {

					DrawInfo.tex_cha_num[i] = -1;
					DrawInfo.alpha_cha[i] = 0;
					DrawInfo.cycle_cha[i] = 99999;
					DrawInfo.cycle_cha_cnt[i] = 0;
					DrawInfo.alpha_cha_add[i] = 0;
					DrawInfo.alpha_cha_end[i] = 0;
				}
			}
		}

		/// <summary>
		/// Chooses the background music index. A named track maps to its position in str_use_bgm,
		/// or to the dummy track if the name is missing or the track is null or disposed. A
		/// colour-only entry keeps PrevInfo's track and volume. An empty entry sets index -1 and
		/// volume 0.
		/// </summary>
		private static void SetBGM()
		{
			string str_bgmsnd;
			string str_bgm_col;
			bool flg_found = false;

			//現在の情報を直前にセット(特殊メニューor履歴)。
			if (int_state_keep == 131 | int_state_keep == 220) {

				PrevInfo.snd_bgm_num = DrawInfo.snd_bgm_num;
				PrevInfo.snd_bgm_vol = DrawInfo.snd_bgm_vol;
			}

			//現在の情報を一時保管。
			str_bgmsnd = DrawPagePass[int_draw_line].str_bgm;
			str_bgm_col = DrawPagePass[int_draw_line].str_bgm_col;

			if (str_bgmsnd != null & str_bgmsnd != "") {

				for (int i = 0; i < str_use_bgm.Length; i++) {
					if (str_bgmsnd == str_use_bgm[i]) {

						flg_found = true;
						if (DX.bgm[i] != null) {

							DrawInfo.snd_bgm_num = i;

							if (!DX.bgm[i].Disposed)
								DrawInfo.snd_bgm_num = i;
							else
								DrawInfo.snd_bgm_num = int_dummy_bgm_no[0];

						}
						else
								DrawInfo.snd_bgm_num = int_dummy_bgm_no[0];
						// Unlike the picture lookups, the first match wins here.
						break;
					}
				}

				if (!flg_found) {

					DrawInfo.snd_bgm_num = int_dummy_bgm_no[0];
				}

				// The slot's old effect string is saved to bgm_eff_keep before the page's effect
				// replaces it. This also happens when the dummy track was chosen.
				DX.bgm_eff_keep[DrawInfo.snd_bgm_num] = DX.bgm_eff[DrawInfo.snd_bgm_num];
				DX.bgm_eff[DrawInfo.snd_bgm_num] = DrawPagePass[int_draw_line].str_bgm_eff;
				
			}
			else if (str_bgm_col != null & str_bgm_col != "") {

				DrawInfo.snd_bgm_num = PrevInfo.snd_bgm_num;
				DrawInfo.snd_bgm_vol = PrevInfo.snd_bgm_vol;

				// PrevInfo may hold -1 after a line with no music. The guard keeps that value from
				// indexing the effect arrays.
				if (DrawInfo.snd_bgm_num > -1) {

					DX.bgm_eff_keep[DrawInfo.snd_bgm_num] = DX.bgm_eff[DrawInfo.snd_bgm_num];
					DX.bgm_eff[DrawInfo.snd_bgm_num] = DrawPagePass[int_draw_line].str_bgm_eff;
				}
			}
			else {
				DrawInfo.snd_bgm_num = -1;
				DrawInfo.snd_bgm_vol = 0;
			}
		}

		/// <summary>
		/// Sets the sound-effect number for each channel of the page line, then applies the line's
		/// per-channel effect strings in a second pass.
		/// </summary>
		private static void SetSE()
		{
			string str_se;
			string str_se_col;
			bool flg_found = false;

			// This method never marks the sound effect finished. It only clears the flag.
			flg_end_eff_se = false;

			//現在の情報を一時保管。
			for (int i = 0; i < DrawPagePass[int_draw_line].str_se.Length; i++) {

				// The snapshot is taken per channel inside the loop, before channel i is
				// overwritten.
				if (int_state_keep == 131 | int_state_keep == 220) {
					PrevInfo.snd_se_num[i] = DrawInfo.snd_se_num[i];
				}

				str_se = DrawPagePass[int_draw_line].str_se[i];
				str_se_col = DrawPagePass[int_draw_line].str_se_col[i];

				flg_found = false;

				if (str_se != null & str_se != "") {

					for (int j = 0; j < str_use_se.Length; j++) {
						if (str_se == str_use_se[j]) {

							flg_found = true;
							if (DX.se[j] != null) {
								if (!DX.se[j].Disposed)
									DrawInfo.snd_se_num[i] = j;
								else
									DrawInfo.snd_se_num[i] = int_dummy_se_no[0];
							}
							else
								DrawInfo.snd_se_num[i] = int_dummy_se_no[0];
							// The first matching name wins. A null or disposed sound uses the
							// first dummy sound instead.
							break;
						}
					}

					if (!flg_found) {

						DrawInfo.snd_se_num[i] = int_dummy_se_no[0];
					}
					
				}
				else if (str_se_col != null & str_se_col != "") {

					//色差が発行された時はひとつ前の情報を使用
					DrawInfo.snd_se_num[i] = PrevInfo.snd_se_num[i];
					
				}
				else {
					int snd_se_num;
					snd_se_num = DrawInfo.snd_se_num[i];

					// On an empty entry, a sound whose effect is "LP" keeps its number and has its
					// effect changed to "QS". Any other sound is dropped by setting the channel to
					// -1.
					if (snd_se_num >= 0) {
						if (DX.se_eff[snd_se_num] == "LP") {

							//ループ再生を行っているとき
							DX.se_eff[snd_se_num] = "QS";
						}
						else {

							//SE止める
							DrawInfo.snd_se_num[i] = -1;
						}
					}
				}
			}
			// The second pass runs after every channel number is settled. Entry i of str_se_eff
			// applies to channel i. A non-empty entry replaces whatever effect was set above,
			// including the "QS" switch, and channels at -1 are skipped.
			for (int i = 0; i < DrawPagePass[int_draw_line].str_se_eff.Length; i++) {

				string str_se_eff = DrawPagePass[int_draw_line].str_se_eff[i];
				if (str_se_eff != "") {

					int snd_se_num;
					snd_se_num = DrawInfo.snd_se_num[i];
					if (snd_se_num >= 0)
						DX.se_eff[snd_se_num] = str_se_eff;

				}
			}
		}

		/// <summary>
		/// Tests a single-variable condition such as "flag=2", "flag&lt;5" or "flag&gt;0" against
		/// the pairs in str_var and int_val. An empty condition always passes.
		/// </summary>
		private static bool CheckPassCond(string cond)
		{
			bool flg_ok = true;

			//条件式がない時は成功すりゃあいいのだ。
			if (cond == "")
				return flg_ok;

			string str_op_sig = "";
			// The operators are tried in the order =, <, >, and only the first one found is used.
			// For example, "x<=3" splits on = into "x<" and "3".
			string[] str_ope = new string[] { "", "0" };

			//演算子を発見することがここでのひとつの試み
			if (cond.IndexOf("=") >= 0) {

				str_op_sig = "=";
				str_ope = cond.Split('=');
			}
			else if (cond.IndexOf("<") >= 0) {

				str_op_sig = "<";
				str_ope = cond.Split('<');
			}
			else if (cond.IndexOf(">") >= 0) {

				str_op_sig = ">";
				str_ope = cond.Split('>');
			}

			// Names are scanned in order. A match decides the result and stops the scan. An empty
			// name before any match fails the condition. A name not found in an array with no
			// empty entries passes. With no operator the left operand is "", so the result is
			// false if str_var has an empty entry and true otherwise.
			for (int i = 0; i < str_var.Length; i++) {

				if (str_var[i] == "") {

					flg_ok = false;
					break;
				}

				if (str_var[i] == str_ope[0]) {

					if (str_op_sig == "=") {

						// Worked example: "flag<5" passes when the value is 4 and fails when it is
						// 5. The right side is parsed with Convert.ToInt16, which throws on
						// non-numeric text.
						if (int_val[i] != System.Convert.ToInt16(str_ope[1])) flg_ok = false;
					}
					else if (str_op_sig == "<") {

						if (int_val[i] >= System.Convert.ToInt16(str_ope[1])) flg_ok = false;
					}
					else if (str_op_sig == ">") {

						if (int_val[i] <= System.Convert.ToInt16(str_ope[1])) flg_ok = false;
					}
					break;
				}
			}

			return flg_ok;
		}


		/// <summary>
		/// アプリケーションのメイン エントリ ポイントです。
		/// </summary>
		[System.STAThread]
		static void Main()
		{
			// Main runs a loop. Each pass first calls one of the two check routines, chosen by
			// flg_double, and then, unless flg_skip_quick is set, dispatches on int_state.
			InitializeVariable();

			do {
				if (flg_double) {
					CheckExecuteProcDbl();
				}
				else {
					CheckExecuteProcDec();
				}


				///高速スリップ
				if (flg_skip_quick) {

				}
				else {

					///初期化処理
					if (int_state >= 0 & int_state <= 99) {

						// States 0–99 run initialisation processing and drawing on every pass.
						ProcInit();

						DrawInit();
					}

					///通f常f処f理f
					///スタートと終了の間はここ
					else if (int_state >= 100 & int_state <= 899) {

						// States 100–899 cover everything from start to end. DrawMain is skipped
						// while flg_skip_delay is set.
						ProcMain();

						//ディレイである四はカット。
						if (!flg_skip_delay) DrawMain();
					}

					///終f了f処f理f
					else {

						ProcEnd();

						// Only state 999 stops the loop. Other end states keep calling ProcEnd on
						// every pass.
						if (int_state == 999) flg_dead = true;
					}

					// The wheel flags are cleared after each processed pass, so a wheel event is
					// seen for one pass only.
					if (flg_wheel[0]) flg_wheel[0] = false;
					if (flg_wheel[1]) flg_wheel[1] = false;

					// This call pumps Windows messages. A pass with flg_skip_quick set skips it,
					// and the wheel reset, entirely.
					Application.DoEvents();
				}
				
			} while (!flg_dead);
		}

		#endregion


		#region special

		/// <summary>
		/// Routes special-menu states by range to the matching screen. States outside 400–479 do
		/// nothing, and the result is always 0.
		/// </summary>
		private static int Special()
		{
			int ret = 0;

			//特殊メニュー
			if (int_state >= 400 & int_state <= 419) SpecialMenu();
			//イベントCG再生
			else if (int_state >= 420 & int_state <= 439) SpecialEventCG();
			//BGM再生
			else if (int_state >= 440 & int_state <= 459) SpecialBGM();
			//体験版確認
			else if (int_state >= 460 & int_state <= 479) SpecialKarte();

			return ret;
		}

		/// <summary>
		/// Runs the special menu as a state machine in which each call handles one step. 400 shows
		/// the loading message. 401 loads images and 402 sounds. 403 fades in and 404 takes input.
		/// Pairs 405/406, 407/408, 409/410 and 418/419 confirm and then fade out to states 420,
		/// 440, 460 or 100.
		/// </summary>
		private static void SpecialMenu()
		{
			int er = 0;

			if (int_state == 400) {

				// Initialisation runs only on a pass where int_loop_state is 0. The state stays at
				// 400 until PutLoadingMessage returns 2.
				if (int_loop_state == 0) InitializeSpecialMenu();

				if (PutLoadingMessage() == 2) int_state = 401;
			}
			else if (int_state == 401) {

				er = LoadUseImage(0);
				// A result of 0 advances, and a negative result goes to state 800. Any positive
				// result keeps state 401, so loading is retried on the next pass.
				if (er == 0) {

					int_state = 402;
					flg_skip_delay = false;
				}
				else if (er < 0) int_state = 800;
			}
			else if (int_state == 402) {

				// int_loop_wk counts successful LoadUseSound results. Two are needed before the
				// load displays are cleared and the fade begins.
				if (int_loop_state == 0) int_loop_wk = 0;

				er = LoadUseSound();
				if (er == 0) {

					flg_skip_delay = false;
					int_loop_wk++;

					if (int_loop_wk >= 2) {

						InitializeArrayStr(str_load_progress, "", 0);
						InitializeArrayStr(str_load_string, " ", 0);
						InitializeArrayInt(int_load_progress, 0, 0);
						InitializeArrayInt(int_load_char_cnt, 0, 0);

						int_alpha_back = 255;
						int_state = 403;
					}
				}
			}
			else if (int_state == 403) {

				// A fade from 255 down to 0 in steps of 5 takes 51 passes and is clamped at 0.
				int_alpha_back -= 5;

				if (int_alpha_back <= 0) {

					int_alpha_back = 0;
					int_state = 404;
				}
			}
			else if (int_state == 404) {

				InputSpecialMenu();
			}
			else if (int_state == 405) {

				// A result of 1 returns to the menu input state and 2 starts the fade-out. Any
				// other value repeats this state.
				int i = InputMessageBoxYESNO();

				if (i == 1) int_state = 404;
				else if (i == 2) {

					int_alpha_back = 0;
					int_state = 406;
				}
			}
			else if (int_state == 406) {

				// The fade-out stops at 255. The jump to the event-CG screen waits until
				// flg_skip_delay is clear, so the state stays here until then.
				int_alpha_back += 5;

				if (int_alpha_back >= 255) {

					int_alpha_back = 255;

					if (!flg_skip_delay) int_state = 420;
				}
			}
			else if (int_state == 407) {

				int i = InputMessageBoxYESNO();

				if (i == 1) int_state = 404;
				else if (i == 2) {

					int_alpha_back = 0;
					int_state = 408;
				}
			}
			else if (int_state == 408) {

				int_alpha_back += 5;

				if (int_alpha_back >= 255) {

					int_alpha_back = 255;

					if (!flg_skip_delay) int_state = 440;
				}
			}
			else if (int_state == 409) {

				int i = InputMessageBoxYESNO();

				if (i == 1) int_state = 404;
				else if (i == 2) {

					int_alpha_back = 0;
					int_state = 410;
				}
			}
			else if (int_state == 410) {

				int_alpha_back += 5;

				if (int_alpha_back >= 255) {

					int_alpha_back = 255;

					if (!flg_skip_delay) {

						int_state = 460;
					}
				}
			}
			else if (int_state == 418) {

				int i = InputMessageBoxYESNO();

				if (i == 1) int_state = 404;
				else if (i == 2) {

					int_alpha_back = 0;
					int_state = 419;
				}
			}
			else if (int_state == 419) {

				int_alpha_back += 5;

				if (int_alpha_back >= 255) {

					int_alpha_back = 255;

					if (!flg_skip_delay) int_state = 100;
				}
			}
		}

		/// <summary>
		/// Sets the loading texts and resets the menu selection and cancel flag. Then it rebuilds
		/// the use flags and immediately calls DisposeUnuseImage.
		/// </summary>
		private static void InitializeSpecialMenu()
		{
			SetLoadingMessageLeft("cd ./SpecialObjects.",
								  "A current directory is changed to the SpecialObjects.",
								  "After a shift, please select the items you wish to watch.",
								  "");
		
			SetLoadingMessageRight("NowLoading...",
								   "category_A：\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000",
								   "",
								   "",
								   "category_B：\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000");

			str_sel_sp_menu = "";
			flg_sel_cancel = false;

			//最後にこれ。
			SetUseData_SpecialMenu();
			DisposeUnuseImage();

		}

		/// <summary>
		/// Clears every use flag and then marks the system textures and sound effects that the
		/// special menu needs.
		/// </summary>
		private static void SetUseData_SpecialMenu()
		{
			InitializeArrayFlg(flg_use_tex_sys, false, int_dummy_sys_cnt);
			InitializeArrayFlg(flg_use_tex_cha, false, int_dummy_cha_cnt);
			InitializeArrayFlg(flg_use_tex_bgi, false, int_dummy_bgi_cnt);
			InitializeArrayFlg(flg_use_tex_sys_load, false, 2);
			InitializeArrayFlg(flg_use_tex_cha_load, false, 2);
			InitializeArrayFlg(flg_use_tex_bgi_load, false, 1);
			InitializeArrayFlg(flg_use_bgm, false, int_dummy_bgm_cnt);
			InitializeArrayFlg(flg_use_se, false, int_dummy_se_cnt);
			InitializeArrayFlg(flg_use_bgm_load, false, 1);
			InitializeArrayFlg(flg_use_se_load, false, 1);

			for (int i = 0; i < flg_use_tex_cha.Length; i++) {

				// && binds tighter than ||, so this reads as i == 1, or 5 to 12, or 601 to 607.
				if (i == 1
					|| i >= 5
					&& i <= 12
					|| i >= 601
					&& i <= 607) flg_use_tex_sys[i] = true;
			}

			//SE
			flg_use_se[90] = true;
			flg_use_se[91] = true;
			flg_use_se[92] = true;

		}

		/// <summary>
		/// Runs the event-CG viewer. 421 loads image groups 0 and 2. 424 takes input and 425 shows
		/// one picture. 426 and 428 slide between pages, while 427 and 429 fade and reload with a
		/// new page. 438/439 confirm and return to the menu.
		/// </summary>
		private static void SpecialEventCG()
		{
			int er = 0;

			if (int_state == 420) {

				if (int_loop_state == 0) InitializeSpecialEventCG();

				if (PutLoadingMessage() == 2) int_state = 421;
			}
			else if (int_state == 421) {

				er = LoadUseImage(0);
				if (er == 0) {

					// Group 2 loads only after group 0 has returned 0. A negative result from
					// either load goes to state 800.
					er = LoadUseImage(2);
					if (er == 0) {

						int_state = 422;
						flg_skip_delay = false;
					}
					else if (er < 0) int_state = 800;
				}
				else if (er < 0) int_state = 800;
			}
			else if (int_state == 422) {

				if (int_loop_state == 0) int_loop_wk = 0;

				er = LoadUseSound();
				if (er == 0) {

					flg_skip_delay = false;
					int_loop_wk++;

					if (int_loop_wk >= 2) {

						InitializeArrayStr(str_load_progress, "", 0);
						InitializeArrayStr(str_load_string, " ", 0);
						InitializeArrayInt(int_load_progress, 0, 0);
						InitializeArrayInt(int_load_char_cnt, 0, 0);

						int_alpha_back = 255;
						int_state = 423;
					}
				}
			}
			else if (int_state == 423) {

				int_alpha_back -= 5;

				if (int_alpha_back <= 0) {

					int_alpha_back = 0;
					int_state = 424;
				}
			}
			else if (int_state == 424) {

				InputSpecialEventCG();
			}
			else if (int_state == 425) {

				int pic;

				// A press counts only when the input is down now and was not held before. Setting
				// the keep flag makes a held button act once.
				if (flg_click[0] & !flg_clickkeep[0]) {

					flg_clickkeep[0] = true;
					PlaySound(1, 91);
					int_state = 424;

					pic = int_sel_sp_eve_pic;
					// Selected picture numbers of 30 or more are shifted up by one before indexing
					// DX.tex_bgi, so picture 30 uses slot 31. The shown texture is disposed on
					// leaving.
					if (pic >= 30) pic++;
					DX.tex_bgi[pic].Dispose();
				}
				else if (flg_keys[(int)Keys.Enter] & !flg_keyskeep[(int)Keys.Enter]) {

					flg_keyskeep[(int)Keys.Enter] = true;
					PlaySound(1, 91);
					int_state = 424;

					pic = int_sel_sp_eve_pic;
					if (pic >= 30) pic++;
					DX.tex_bgi[pic].Dispose();
				}
				else if (flg_click[1] & !flg_clickkeep[1]) {

					flg_clickkeep[1] = true;
					PlaySound(1, 92);
					int_state = 424;

					pic = int_sel_sp_eve_pic;
					if (pic >= 30) pic++;
					DX.tex_bgi[pic].Dispose();
				}
				else if (flg_keys[(int)Keys.ShiftKey] & !flg_keyskeep[(int)Keys.ShiftKey]) {

					flg_keyskeep[(int)Keys.ShiftKey] = true;
					PlaySound(1, 92);
					int_state = 424;

					pic = int_sel_sp_eve_pic;
					if (pic >= 30) pic++;
					DX.tex_bgi[pic].Dispose();
				}
			}
			else if (int_state == 426) {

				// Both offsets grow by 2 × int_loop_state per pass, for example by 20 when it is
				// 10. Once top exceeds 1280 both reset to 0 and the page number drops by one.
				int_posx_sp_eve_page_top += 2 * int_loop_state;
				int_posx_sp_eve_page_sec += 2 * int_loop_state;

				if (int_posx_sp_eve_page_top > 1280) {

					int_posx_sp_eve_page_top = 0;
					int_posx_sp_eve_page_sec = 0;
					int_sel_sp_eve_page--;
					int_state = 424;
				}
			}
			else if (int_state == 427) {

				int_alpha_back += 5;

				if (int_alpha_back >= 255) {

					int_alpha_back = 255;

					if (!flg_skip_delay) {

						// The page changes before re-entering 420. InitializeSpecialEventCG does
						// not touch int_sel_sp_eve_page, so the new page survives the reload.
						int_sel_sp_eve_page--;
						int_state = 420;
					}
				}
			}
			else if (int_state == 428) {

				int_posx_sp_eve_page_top -= 2 * int_loop_state;
				int_posx_sp_eve_page_sec -= 2 * int_loop_state;

				// This slides the opposite way, starting from sec = 1280 as set at initialisation.
				// It ends when sec goes below 0, then resets both offsets to 0 and moves to the
				// next page.
				if (int_posx_sp_eve_page_sec < 0) {

					int_posx_sp_eve_page_top = 0;
					int_posx_sp_eve_page_sec = 0;
					int_sel_sp_eve_page++;
					int_state = 424;
				}
			}
			else if (int_state == 429) {

				int_alpha_back += 5;

				if (int_alpha_back >= 255) {

					int_alpha_back = 255;

					if (!flg_skip_delay) {

						int_sel_sp_eve_page++;
						int_state = 420;
					}
				}
			}
			else if (int_state == 438) {

				int i = InputMessageBoxYESNO();

				if (i == 1) int_state = 424;
				else if (i == 2) {

					int_alpha_back = 0;
					int_state = 439;
				}
			}
			else if (int_state == 439) {

				int_alpha_back += 5;

				if (int_alpha_back >= 255) {

					int_alpha_back = 255;

					if (!flg_skip_delay) int_state = 400;
				}
			}
		}

		/// <summary>
		/// Sets the loading texts, resets the selected picture, slide offsets and arrow flags, and
		/// rebuilds the use flags before DisposeUnuseImage. The current page number is kept.
		/// </summary>
		private static void InitializeSpecialEventCG()
		{
			SetLoadingMessageLeft("find -name \"*.image\".",
								  "The background image file which can be appreciated is searched.",
								  "Will be the location of the corresponding overlay",
								  "by selecting the thumbnail of your selection.");
		
			SetLoadingMessageRight("NowLoading...",
								   "category_A：\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000",
								   "",
								   "",
								   "category_B：\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000");

			int_sel_sp_eve_pic = 0;
			int_posx_sp_eve_page_top = 0;
			int_posx_sp_eve_page_sec = 1280;
			flg_sel_cancel = false;
			flg_sel_arrow_next = false;
			flg_sel_arrow_prev = false;

			//最後にこれ。
			SetUseData_SpecialEventCG();
			DisposeUnuseImage();

		}

		/// <summary>
		/// Marks system textures 1, 5–18, 608–611 and 695–725, and sound effects 90–92, 94 and 95.
		/// Unlike the menu version, the BGM and SE use flags are not cleared first, so earlier SE
		/// marks stay set.
		/// </summary>
		private static void SetUseData_SpecialEventCG()
		{
			InitializeArrayFlg(flg_use_tex_sys, false, int_dummy_sys_cnt);
			InitializeArrayFlg(flg_use_tex_cha, false, int_dummy_cha_cnt);
			InitializeArrayFlg(flg_use_tex_bgi, false, int_dummy_bgi_cnt);
			InitializeArrayFlg(flg_use_tex_sys_load, false, 2);
			InitializeArrayFlg(flg_use_tex_cha_load, false, 2);
			InitializeArrayFlg(flg_use_tex_bgi_load, false, 1);

			for (int i = 0; i < flg_use_tex_sys.Length; i++) {

				if (i == 1
					|| i >= 5
					&& i <= 18
					|| i >= 608
					&& i <= 611
					|| i >= 695
					&& i <= 725) flg_use_tex_sys[i] = true;
			}


			//SE
			flg_use_se[90] = true;
			flg_use_se[91] = true;
			flg_use_se[92] = true;
			flg_use_se[94] = true;
			flg_use_se[95] = true;
		
		}

		/// <summary>
		/// Runs the music-player screen with the same load and fade sequence as the menu. 444 takes
		/// input, 458 confirms leaving, and 459 fades out and returns to state 400.
		/// </summary>
		private static void SpecialBGM()
		{
			int er = 0;

			if (int_state == 440) {

				if (int_loop_state == 0) InitializeSpecialBGM();

				if (PutLoadingMessage() == 2) int_state = 441;
			}
			else if (int_state == 441) {

				er = LoadUseImage(0);
				if (er == 0) {

					int_state = 442;
					flg_skip_delay = false;
				}
				else if (er < 0) int_state = 800;
			}
			else if (int_state == 442) {

				if (int_loop_state == 0) int_loop_wk = 0;

				er = LoadUseSound();
				if (er == 0) {

					flg_skip_delay = false;
					int_loop_wk++;

					if (int_loop_wk >= 2) {

						InitializeArrayStr(str_load_progress, "", 0);
						InitializeArrayStr(str_load_string, " ", 0);
						InitializeArrayInt(int_load_progress, 0, 0);
						InitializeArrayInt(int_load_char_cnt, 0, 0);

						int_alpha_back = 255;
						int_state = 443;
					}
				}
			}
			else if (int_state == 443) {

				int_alpha_back -= 5;

				if (int_alpha_back <= 0) {

					int_alpha_back = 0;
					int_state = 444;
				}
			}
			else if (int_state == 444) {

				InputSpecialBGM();
			}
			else if (int_state == 458) {

				int i = InputMessageBoxYESNO();

				if (i == 1) int_state = 444;
				else if (i == 2) {

					int_alpha_back = 0;
					int_state = 459;
				}
			}
			else if (int_state == 459) {

				int_alpha_back += 5;

				if (int_alpha_back >= 255) {

					int_alpha_back = 255;

					if (!flg_skip_delay) {

						int_state = 400;
						// On leaving, StopSound is called with first argument 0 for every index of
						// flg_transit_bgm, whatever the flag values are.
						for (int i = 0; i < flg_transit_bgm.Length; i++) StopSound(0, i);
					}
				}
			}
		}

		#endregion
	}
}
