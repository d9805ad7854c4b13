/*
 * Drives the per-call visual and audio effects and the startup sequence, all through static
 * Program state. EffBGI pairs EffBGI_Change, which fades in the new background's alpha, with
 * EffBGI_Same, which tints, overlays white on or shakes the current background through
 * EffBGI_MultiplicationOn/Off. EffChara fades the previous and current sprite layers, and EffBGM
 * and EffSE step music and sound effect volumes, all keyed off the page row
 * DrawPagePass[int_draw_line]. Once an end flag is set, each effect snaps to its final values.
 * ProcInit moves int_state one step per call, and LoadAllTS parses one scenario file per call into
 * TS.
 */
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.AudioVideoPlayback;
using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ad4{
	public partial class Program{

		//背景エフェクト
		private static void EffBGI(){
			// Both helpers run on every call, even after one has finished, because each helper
			// writes final values by itself once flg_end_eff_bgi is set.
			bool bln_change = false;
			string str_chng_eff = DrawPagePass[Program.int_draw_line].str_bgi_chng_eff;
			bln_change = EffBGI_Change(str_chng_eff);
			bool bln_same = false;
			string str_same_eff = DrawPagePass[Program.int_draw_line].str_bgi_same_eff;
			bln_same = EffBGI_Same(str_same_eff);
			// Both results come from the same call, so the end flag is set only on a call where
			// both report completion; EffBGI_Change reports true again only on a call where its
			// counter lets it step past 255.
			if(bln_change && bln_same) {
				flg_end_eff_bgi = true;
			}
		}

		//背景エフェクト:変更
		private static bool EffBGI_Change(string eff){

			bool flg_end=false;

			// QI shows the new background at full opacity at once; any other value, including
			// empty, fades it in.
			if(eff == "QI"){
				DrawInfo.alpha_bgi = 255;
				flg_end = true;
			}
			else{
				if(!flg_end_eff_bgi){
					// Alpha steps only on calls where int_cycle_bgi_cng_cnt has reached
					// int_cycle_bgi_cng; this method resets that counter but never increments it.
					if(int_cycle_bgi_cng_cnt >= int_cycle_bgi_cng){
						int_cycle_bgi_cng_cnt = 0;
						DrawInfo.alpha_bgi += 7;
					}
					// From 0 the alpha rises by 7, so the 37th step gives 259, which is clamped to
					// 255 and ends the fade; a call that leaves alpha at exactly 255 without
					// stepping still returns false.
					if(DrawInfo.alpha_bgi > 255) {
						DrawInfo.alpha_bgi = 255;
						flg_end = true;
					}
				}
				else {
					// Once the combined background effect is over, the alpha is forced to full and
					// completion is reported.
					DrawInfo.alpha_bgi = 255;
					flg_end = true;
				}
			}

			return flg_end;
		}

		//背景エフェクト:同背景
		private static bool EffBGI_Same(string eff){

			bool flg_end=false;

			// Matching is by substring, so QIW, FIB and the like go to the tint-on helper and QOA,
			// FOW and the like to the tint-off helper; eff must not be null, since IndexOf is
			// called on it.
			if(eff.IndexOf("QI") >= 0 || eff.IndexOf("FI") >= 0) {
				flg_end = EffBGI_MultiplicationOn(eff);
			}
			else if(eff.IndexOf("QO") >= 0 || eff.IndexOf("FO") >= 0) {
				flg_end = EffBGI_MultiplicationOff(eff);
			}
			else if(eff == "SHK"){
				if(!flg_end_eff_bgi){
					// The offset changes only every 3rd count: counts divisible by 6 set a new
					// offset and the rest of those divisible by 3 (3, 9, 15…) reset it to 0, so
					// the background holds out for 3 calls and returns for 3.
					if(DrawInfo.shk_cnt % 3 == 0) {
						if(DrawInfo.shk_cnt % 6 == 0) {
							// The loop only finds the i equal to shk_cnt, so offsets exist only
							// for counts 0 to 59.
							for(int i=0; i<60; i++){
								if(DrawInfo.shk_cnt == i) {
									double doub = 128 * DX.dbl_zoom;
									// doub − doub/(60/i) equals 128·zoom·(1 − i/60), a shrinking
									// amplitude: at zoom 1.0, i=0 gives −128, i=6 gives 115.2 →
									// 115, and i=12 gives 102.4, negated to −102 because 12 % 12
									// == 0.
									if(i > 0) doub -= doub / Convert.ToDouble(60f / i);
									if(i % 12 == 0){
										doub *= -1;
									}
									DrawInfo.posx_shk = Convert.ToInt16(doub);
								}
							}
						}
						else {
							DrawInfo.posx_shk = 0;
						}
					}
					// shk_cnt is only incremented here, so it must be back at 0 before a new
					// shake; a shake lasts 60 calls.
					DrawInfo.shk_cnt++;
					if(DrawInfo.shk_cnt >= 60) {
						flg_end = true;
					}
				}
				else{
					// After the overall background effect ends, the offset is cleared, but this
					// branch still returns false.
					DrawInfo.posx_shk = 0;
				}
			}
			else {
				// Any other value, including an empty string, needs no work and counts as finished
				// at once.
				flg_end = true;
			}

			return flg_end;
		}

		//背景エフェクト:同背景の乗算ON
		private static bool EffBGI_MultiplicationOn(string eff){
			bool flg_end=false;
			// The Q variants apply the final tint in one call: W draws a white overlay at alpha
			// 128 over full colour, B multiplies by a 64 grey, R keeps only red and G keeps only
			// green.
			if(eff == "QIW") {
				DrawInfo.flg_white = true;
				DrawInfo.white_a = 128;
				DrawInfo.col_r = 255;
				DrawInfo.col_g = 255;
				DrawInfo.col_b = 255;
				flg_end = true;
			}
			else if(eff == "QIB") {
				DrawInfo.flg_white = false;
				DrawInfo.white_a = 0;
				DrawInfo.col_r = 64;
				DrawInfo.col_g = 64;
				DrawInfo.col_b = 64;
				flg_end = true;
			}
			else if(eff == "QIR"){
				DrawInfo.flg_white = false;
				DrawInfo.white_a = 0;
				DrawInfo.col_r = 255;
				DrawInfo.col_g = 0;
				DrawInfo.col_b = 0;
				flg_end = true;
			}
			else if(eff == "QIG"){
				DrawInfo.flg_white = false;
				DrawInfo.white_a = 0;
				DrawInfo.col_r = 0;
				DrawInfo.col_g = 255;
				DrawInfo.col_b = 0;
				flg_end = true;
			}
			else if(eff == "FIW"){
				// The F variants step by 3 only on calls where int_cycle_bgi_sam_cnt has reached
				// int_cycle_bgi_sam; all other calls return false.
				if(int_cycle_bgi_sam_cnt >= int_cycle_bgi_sam){
					int_cycle_bgi_sam_cnt = 0;
					if(!flg_end_eff_bgi){
						DrawInfo.flg_white = true;
						DrawInfo.white_a += 3;
						// From 0 the overlay reaches 129 after 43 steps and is clamped to 128,
						// which ends the fade.
						if(DrawInfo.white_a > 128) {
							DrawInfo.white_a = 128;
							flg_end = true;
						}
						DrawInfo.col_r = 255;
						DrawInfo.col_g = 255;
						DrawInfo.col_b = 255;
					}
					else {
						// Once the overall effect has ended, the final values are written on each
						// step without reporting completion.
						DrawInfo.flg_white = true;
						DrawInfo.white_a = 128;
						DrawInfo.col_r = 255;
						DrawInfo.col_g = 255;
						DrawInfo.col_b = 255;
					}
				}
			}
			else if(eff == "FIB"){
				if(int_cycle_bgi_sam_cnt >= int_cycle_bgi_sam){
					int_cycle_bgi_sam_cnt = 0;
					if(!flg_end_eff_bgi){
						DrawInfo.flg_white = false;
						DrawInfo.white_a = 0;
						DrawInfo.col_r -= 3;
						// From 255, each channel drops below 64 on the 64th step (255 − 192 = 63)
						// and is clamped; any channel crossing ends the fade.
						if(DrawInfo.col_r < 64) {
							DrawInfo.col_r = 64;
							flg_end = true;
						}
						DrawInfo.col_g -= 3;
						if(DrawInfo.col_g < 64) {
							DrawInfo.col_g = 64;
							flg_end = true;
						}
						DrawInfo.col_b -= 3;
						if(DrawInfo.col_b < 64) {
							DrawInfo.col_b = 64;
							flg_end = true;
						}
					}
					else {
						DrawInfo.flg_white = false;
						DrawInfo.white_a = 0;
						DrawInfo.col_r = 64;
						DrawInfo.col_g = 64;
						DrawInfo.col_b = 64;
					}
				}
			}
			else if(eff == "FIR"){
				if(int_cycle_bgi_sam_cnt >= int_cycle_bgi_sam){
					int_cycle_bgi_sam_cnt = 0;
					if(!flg_end_eff_bgi){
						DrawInfo.flg_white = false;
						DrawInfo.white_a = 0;
						// Red is held at 255 while green and blue fall from 255 by 3 and are
						// clamped at 0 on the 86th step (255 − 258).
						DrawInfo.col_r = 255;
						DrawInfo.col_g -= 3;
						if(DrawInfo.col_g < 0) {
							DrawInfo.col_g = 0;
							flg_end = true;
						}
						DrawInfo.col_b -= 3;
						if(DrawInfo.col_b < 0) {
							DrawInfo.col_b = 0;
							flg_end = true;
						}
					}
					else {
						DrawInfo.flg_white = false;
						DrawInfo.white_a = 0;
						DrawInfo.col_r = 255;
						DrawInfo.col_g = 0;
						DrawInfo.col_b = 0;
					}
				}
			}
			else if(eff == "FIG"){
				if(int_cycle_bgi_sam_cnt >= int_cycle_bgi_sam){
					int_cycle_bgi_sam_cnt = 0;
					if(!flg_end_eff_bgi){
						DrawInfo.flg_white = false;
						DrawInfo.white_a = 0;
						DrawInfo.col_r -= 3;
						if(DrawInfo.col_r < 0) {
							DrawInfo.col_r = 0;
							flg_end = true;
						}
						// Mirrors FIR, with green held at 255 instead of red.
						DrawInfo.col_g = 255;
						DrawInfo.col_b -= 3;
						if(DrawInfo.col_b < 0) {
							DrawInfo.col_b = 0;
							flg_end = true;
						}
					}
					else {
						DrawInfo.flg_white = false;
						DrawInfo.white_a = 0;
						DrawInfo.col_r = 0;
						DrawInfo.col_g = 255;
						DrawInfo.col_b = 0;
					}
				}
			}
			return flg_end;
		}

		//背景エフェクト:同背景の乗算OFF
		private static bool EffBGI_MultiplicationOff(string eff){
			bool flg_end=false;
			// QOA removes any overlay and tint at once, restoring full colour.
			if(eff == "QOA"){
				DrawInfo.flg_white = false;
				DrawInfo.white_a = 0;
				DrawInfo.col_r = 255;
				DrawInfo.col_g = 255;
				DrawInfo.col_b = 255;
				flg_end = true;
			}
			else if(eff.IndexOf("FO") >= 0){
				// FO variants fade back toward neutral by 3, stepping only when
				// int_cycle_bgi_sam_cnt has reached int_cycle_bgi_sam.
				if(int_cycle_bgi_sam_cnt >= int_cycle_bgi_sam){
					int_cycle_bgi_sam_cnt = 0;
					if(!flg_end_eff_bgi){
						if(eff == "FOW"){
							DrawInfo.white_a -= 3;
							// From the 128 overlay left by FIW or QIW, the 43rd step reaches −1,
							// which is clamped to 0 and turns the overlay off.
							if(DrawInfo.white_a < 0) {
								DrawInfo.white_a = 0;
								DrawInfo.flg_white = false;
								flg_end = true;
							}
							DrawInfo.col_r = 255;
							DrawInfo.col_g = 255;
							DrawInfo.col_b = 255;
						}
						else if(eff == "FOB"){
							if(!flg_end_eff_bgi){
								DrawInfo.white_a = 0;
								DrawInfo.flg_white = false;
								DrawInfo.col_r += 3;
								// From the 64 grey left by FIB or QIB, the channels reach 256
								// after 64 steps and are clamped to 255.
								if(DrawInfo.col_r > 255) {
									DrawInfo.col_r = 255;
									flg_end = true;
								}
								DrawInfo.col_g += 3;
								if(DrawInfo.col_g > 255) {
									DrawInfo.col_g = 255;
									flg_end = true;
								}
								DrawInfo.col_b += 3;
								if(DrawInfo.col_b > 255) {
									DrawInfo.col_b = 255;
									flg_end = true;
								}
							}
						}
						else if(eff == "FOR"){
							if(!flg_end_eff_bgi){
								DrawInfo.white_a = 0;
								DrawInfo.flg_white = false;
								DrawInfo.col_r = 255;
								// From 0, green and blue reach 258 after 86 steps and are clamped
								// to 255.
								DrawInfo.col_g += 3;
								if(DrawInfo.col_g > 255) {
									DrawInfo.col_g = 255;
									flg_end = true;
								}
								DrawInfo.col_b += 3;
								if(DrawInfo.col_b > 255) {
									DrawInfo.col_b = 255;
									flg_end = true;
								}
							}
						}
						else if(eff == "FOG"){
							if(!flg_end_eff_bgi){
								DrawInfo.white_a = 0;
								DrawInfo.flg_white = false;
								DrawInfo.col_r += 3;
								if(DrawInfo.col_r > 255) {
									DrawInfo.col_r = 255;
									flg_end = true;
								}
								DrawInfo.col_g = 255;
								DrawInfo.col_b += 3;
								if(DrawInfo.col_b > 255) {
									DrawInfo.col_b = 255;
									flg_end = true;
								}
							}
						}
					}
					else {
						// After the overall effect has ended, each step forces the neutral state
						// without reporting completion.
						DrawInfo.white_a = 0;
						DrawInfo.flg_white = false;
						DrawInfo.col_r = 255;
						DrawInfo.col_g = 255;
						DrawInfo.col_b = 255;
					}
				}
			}
			else {
				// Any other value containing QO, such as QO alone, counts as finished immediately
				// and leaves the tint unchanged.
				flg_end = true;
			}
			return flg_end;
		}

		//立ち絵エフェクト
		private static void EffChara(){

			int int_for;
			int int_ref=0;
			bool flg_reffind=false;

			// In the first pass, previous-page sprites marked ○ in col_cha are faded or hidden;
			// each entry steps only when its own cycle_cha_cnt has reached cycle_cha.
			for(int_for=0; int_for<PrevInfo.alpha_cha.Length; int_for++){

				if(PrevInfo.cycle_cha_cnt[int_for] >= PrevInfo.cycle_cha[int_for]){
					PrevInfo.cycle_cha_cnt[int_for] = 0;

					if(PrevInfo.col_cha[int_for] == "○"){
						int_ref = 0;
						flg_reffind = false;
						// Looks for a current sprite at the same x and z position, and uses the
						// first match.
						for(int int_for2=0; int_for2<DrawInfo.alpha_cha.Length; int_for2++){
							if(PrevInfo.pos_x_cha[int_for] == DrawInfo.pos_x_cha[int_for2] && PrevInfo.pos_z_cha[int_for] == DrawInfo.pos_z_cha[int_for2]){
								int_ref = int_for2;
								flg_reffind = true;
								break;
							}
						}

						if(flg_reffind){
							// If the sprite at that position uses QO, QI or FO, the old one is
							// hidden at once so only the new effect shows; if the matched slot has
							// a col_cha value and an empty str_cha_pic on this page, the old copy
							// is also cleared at once.
							if(DrawPagePass[int_draw_line].str_cha_eff[int_ref] == "QO") PrevInfo.alpha_cha[int_for] = 0;
							else if(DrawPagePass[int_draw_line].str_cha_eff[int_ref] == "QI") PrevInfo.alpha_cha[int_for] = 0;
							else if(DrawPagePass[int_draw_line].str_cha_eff[int_ref] == "FO") PrevInfo.alpha_cha[int_for] = 0;
							else if(DrawInfo.col_cha[int_ref] == null || DrawPagePass[int_draw_line].str_cha_pic[int_ref] != ""){
								if(!flg_end_eff_cha){
									// Each fade-out step is alpha_cha_add × 2 scaled by the
									// entry's target alpha: add 15 with end 255 removes 30 per
									// step, and with end 128 it removes round(15.06) = 15.
									PrevInfo.alpha_cha[int_for] -= (int)Math.Round(PrevInfo.alpha_cha_add[int_for] * 2 * ((double)PrevInfo.alpha_cha_end[int_for] / 255));
									if(PrevInfo.alpha_cha[int_for] < 0) PrevInfo.alpha_cha[int_for] = 0;
								}
								else PrevInfo.alpha_cha[int_for] = 0;
							}
							else PrevInfo.alpha_cha[int_for] = 0;
						}

						else {
							// A previous sprite with nothing at its position on the new page fades
							// out the same way.
							if(!flg_end_eff_cha){
								PrevInfo.alpha_cha[int_for] -= (int)Math.Round(PrevInfo.alpha_cha_add[int_for] * 2 * ((double)PrevInfo.alpha_cha_end[int_for] / 255));
								if(PrevInfo.alpha_cha[int_for] < 0) PrevInfo.alpha_cha[int_for] = 0;
							}
							else PrevInfo.alpha_cha[int_for] = 0;
						}
					}

				}

			}

			// Holds this page's effect per slot and is indexed by DrawInfo slot, so str_cha_eff
			// must be at least as long as DrawInfo.alpha_cha.
			string[] str_eff_cha = new string[DrawPagePass[int_draw_line].str_cha_eff.Length];

			for(int_for=0; int_for<DrawInfo.alpha_cha.Length; int_for++){
				if(DrawInfo.cycle_cha_cnt[int_for] >= DrawInfo.cycle_cha[int_for]){
					DrawInfo.cycle_cha_cnt[int_for] = 0;

					// Only slots with a texture (tex_cha_num ≥ 0) are animated.
					if(DrawInfo.tex_cha_num[int_for] >= 0){
						str_eff_cha[int_for] = DrawPagePass[int_draw_line].str_cha_eff[int_for];

						if(str_eff_cha[int_for] == "QI") {
							// A target alpha of 0 or less means full opacity, here and in the
							// fade-in clamp.
							if(DrawInfo.alpha_cha_end[int_for] > 0) {
								DrawInfo.alpha_cha[int_for] = DrawInfo.alpha_cha_end[int_for];
							}
							else{
								DrawInfo.alpha_cha[int_for] = 255;
							}
						}

						else if(str_eff_cha[int_for] == "QO") DrawInfo.alpha_cha[int_for] = 0;

						else if(str_eff_cha[int_for] == "FO") {
							// The current-page fade-out uses the same doubled, target-scaled step,
							// but flg_end_eff_cha does not cut it short.
							DrawInfo.alpha_cha[int_for] -= (int)Math.Round(DrawInfo.alpha_cha_add[int_for] * 2 * ((double)DrawInfo.alpha_cha_end[int_for] / 255));
							if(DrawInfo.alpha_cha[int_for] < 0) DrawInfo.alpha_cha[int_for] = 0;
						}

						else{

							if(!flg_end_eff_cha){
								// Fade-in uses the single step: add 10 with end 255 gives +10 per
								// step, so from 0 the 26th step reaches 260 and is clamped to 255.
								DrawInfo.alpha_cha[int_for] += (int)Math.Round(DrawInfo.alpha_cha_add[int_for] * ((double)DrawInfo.alpha_cha_end[int_for] / 255));
								if(DrawInfo.alpha_cha_end[int_for] > 0) {
									if(DrawInfo.alpha_cha[int_for] > DrawInfo.alpha_cha_end[int_for]) DrawInfo.alpha_cha[int_for] = DrawInfo.alpha_cha_end[int_for];
								}
								else{
									if(DrawInfo.alpha_cha[int_for] > 255) DrawInfo.alpha_cha[int_for] = 255;
								}
							}
							else {
								// Once the character effect has ended, the sprite snaps to its
								// target alpha.
								DrawInfo.alpha_cha[int_for] = DrawInfo.alpha_cha_end[int_for];
							}

						}

					}

				}
			}

			// Counts settled entries: previous sprites at 0, and current sprites at 0, 255 or
			// their target alpha.
			int int_endchk=0;

			for(int_for=0; int_for<PrevInfo.alpha_cha.Length; int_for++){
					if(PrevInfo.alpha_cha[int_for] == 0) int_endchk++;
			}
			for(int_for=0; int_for<DrawInfo.alpha_cha.Length; int_for++){
				if(DrawInfo.alpha_cha[int_for] == 0) {int_endchk++;}
				else if(DrawInfo.alpha_cha[int_for] == 255) {int_endchk++;}
				else if(DrawInfo.alpha_cha[int_for] == DrawInfo.alpha_cha_end[int_for]){int_endchk++;}
			}

			// The end flag needs exactly 18*3 = 54 settled entries across both arrays, so it is
			// set only when the two arrays together hold that many and every one is settled.
			if(int_endchk == 18*3) {
				flg_end_eff_cha = true;
			}

		}

		//BGMエフェクト
		private static void EffBGM(){

			// All channels step together once int_cycle_bgm is reached; this method resets the
			// counter but does not increment it. Volumes use the DirectX audio scale, where 0 is
			// loudest and −10000 is silent.
			if(int_cycle_bgm_cnt >= int_cycle_bgm){
				int_cycle_bgm_cnt = 0;
				// The effect branches come before the page-state branches, so a fading track is
				// not stopped by the checks that end non-current tracks. Sound kind 0 addresses
				// DX.bgm.
				for(int int_for=0; int_for<DX.bgm.Length; int_for++){
					if(DX.bgm[int_for] != null){
						if(!DX.bgm[int_for].Disposed){
							if(DX.bgm_eff[int_for] == "FI") {
								// A fade-in starts playback itself when needed and begins at
								// −5000.
								if(!DX.bgm_play[int_for] || !DX.bgm[int_for].Playing) {
									PlaySound(0, int_for);
									DX.bgm[int_for].Volume = -5000;
								}

								int int_volume = DX.bgm[int_for].Volume;
								int int_volume_max = -10000;

								// Maps int_set_volume values 1 to 5 to thresholds of −4000, −3500,
								// −3000, −2500 and −2000; any other setting leaves −10000.
								for(int int_for2=1, int_for3=-4000; int_for2<=5; int_for2++, int_for3+=500){
									if(int_set_volume == int_for2) {
										int_volume_max = int_for3;
										break;
									}
								}

								// Below the threshold the volume rises by 100 per cycle, and above
								// it by 50 until it passes ChangeVolume(0), where it is clamped
								// and the effect is cleared; with setting 3, a start at −5000
								// takes 20 fast steps to reach −3000.
								if(int_volume < int_volume_max) {
									int_volume += 100;
								}
								else {
									int_volume  += 50;
									if(int_volume > ChangeVolume(0)) {
										int_volume = ChangeVolume(0);
										DX.bgm_eff[int_for] = "";
									}
								}

								DX.bgm[int_for].Volume = int_volume;
							}

							else if(DX.bgm_eff[int_for] == "FO") {
								int int_volume = DX.bgm[int_for].Volume;
								// Fade-out lowers the volume by 50 per cycle; the step that would
								// drop below ChangeVolume(-10000) stops the track instead of being
								// applied.
								int_volume -= 50;
								if(int_volume < ChangeVolume(-10000)) {
									StopSound(0, int_for);
									DX.bgm_eff[int_for] = "";
								}
								else {
									DX.bgm[int_for].Volume = int_volume;
								}
							}

							else if(DX.bgm_eff[int_for] == "QS") {
								StopSound(0, int_for);
								DX.bgm_eff[int_for] = "";
							}

							else if(int_for == DrawInfo.snd_bgm_num && DX.bgm[int_for].State != StateFlags.Running && DrawPagePass[int_draw_line].str_bgm_eff != "FO") {
								DX.bgm[int_for].Volume = ChangeVolume(0);
								PlaySound(0, int_for);
							}

							else if(DrawPagePass[int_draw_line].str_bgm_col == "" && DX.bgm[int_for].State == StateFlags.Running) {
								StopSound(0, int_for);
							}

							else if(DrawInfo.snd_bgm_num != int_for && DX.bgm[int_for].State == StateFlags.Running) {
								StopSound(0, int_for);
							}

							else if(int_for == DrawInfo.snd_bgm_num && DX.bgm[int_for].State == StateFlags.Running) {
								// A fade-out left pending in bgm_eff_keep stops the current track.
								if(DX.bgm_eff_keep[int_for] == "FO"){
									StopSound(0, int_for);
									DX.bgm_eff_keep[int_for] = "";
								}

								if(int_set_volume > 0 && DX.bgm[int_for].Volume <= -10000) DX.bgm[int_for].Volume = -1000;

								int int_temp = DX.bgm[int_for].Volume;
								int int_target = ChangeVolume(0);

								// The volume moves toward ChangeVolume(0) by 100 for each step of
								// difference between int_set_volume and int_set_volume_keep, and
								// is clamped so it never passes the target.
								if(int_temp < int_target) {
									if(int_temp < -3000 ) int_temp = -3000;
									int_temp += 100 * (int_set_volume - int_set_volume_keep);
									if(int_temp > int_target) {
										int_temp = int_target;
									}

									DX.bgm[int_for].Volume = int_temp;
								}
								else if(int_temp > int_target) {
									if(int_temp > -3000 ) int_temp = -10000;
									int_temp -= 100 * (int_set_volume_keep - int_set_volume);
									if(int_temp < int_target) {
										int_temp = int_target;
									}

									DX.bgm[int_for].Volume = int_temp;
								}

							}
						}
					}
				}
			}

		}

		//SEエフェクト
		private static void EffSE(){

			// Sound effects are started once per page: the first call walks the list and sets
			// flg_end_eff_se, and later calls only reapply volume while flg_change_volume is set.
			// Sound kind 1 addresses DX.se.
			if(!flg_end_eff_se) {
				// snd_se_num holds one SE slot per entry; negative values mean no SE and are
				// skipped.
				for(int int_for=0; int_for < DrawInfo.snd_se_num.Length; int_for++) {
					int int_keep = DrawInfo.snd_se_num[int_for];

					if(int_keep < 0) { }

					else if(DX.se_eff[int_keep] == "QS") {
						if(!flg_end_eff_se) {
							StopSound(1, int_keep);
							DX.se_eff[int_keep] = "";
						}
					}

					else if(DX.se_eff[int_keep] == "LP" && !DX.se_play[int_keep]) {
						// A looping SE not yet marked as playing is set to normal volume and
						// either rewound if already running or started; se_play then keeps later
						// calls from touching it.
						DX.se[int_keep].Volume = ChangeVolume(0);
						if(DX.se[int_keep].State == StateFlags.Running) DX.se[int_keep].CurrentPosition = 0;
						else PlaySound(1, int_keep);
						DX.se_play[int_keep] = true;
					}

					else if(int_state_keep == 131 || int_state_keep == 220) {
						if(DX.se[int_keep] != null) {
							if(!DX.se[int_keep].Disposed) {
								if(!DX.se_play[int_keep]) {
									DX.se[int_keep].Volume = ChangeVolume(0);
									PlaySound(1, int_keep);
								}
							}
						}
					}
				}
				flg_end_eff_se = true;
			}
			else if(flg_change_volume) {
				for(int int_for=0; int_for < DrawInfo.snd_se_num.Length; int_for++) {
					int int_keep = DrawInfo.snd_se_num[int_for];

					if(int_keep < 0) { }

					else if(DX.se_eff[int_keep] == "LP") {
						// Only looping SEs get the new volume; one-shot sounds keep the volume
						// they started with.
						DX.se[int_keep].Volume = ChangeVolume(0);
					}
				}
				// flg_change_volume is not cleared here, so this branch runs on every call while
				// it stays set.
				flg_end_eff_se = true;
			}

		}

		//描画前処理
		private static void ProcInit(){

			//画面描画準備処理
            //ウィンドウサイズの選択
            if (int_state == 0) {

                // Each call does one step of int_state and returns; step 0 asks for the window
                // size, and Cancel sends the sequence to 909.
                if (SelectWindowSize() == 0) { int_state = 1; }
                else { int_state = 909; }

            }

            //コンフィグ設定の読み込み
            else if (int_state >= 1 && int_state <= 9) {

                LoadConfigFile();

                int_state = 10;
            }

            //Direct3D関連　初期化
            else if (int_state >= 10 && int_state <= 19) {

                // Device parameters are first set for a window; CreateDeviceD3D runs only if that
                // returned 0 or more, and any negative result goes to 909.
                int int_ret = DX.SetDeviceD3D(MainForm, int_win_size, false, out MainForm);

                if (int_ret >= 0) int_ret = DX.CreateDeviceD3D(MainForm, flg_full_screen, out MainForm);

                if (int_ret >= 0) {
                    // The sprite and font need the device, so they are created only after it
                    // exists.
                    DX.sprite = new Sprite(DX.device_3d);
                    DX.CreateFont();

                    int_state = 20;
                }
                else int_state = 909;

            }

            //ウィンドウの描画
            else if (int_state >= 20 && int_state <= 29) {

                if (ShowWindow() == 0) {

                    // Full screen is applied after the window is shown: the parameters are rebuilt
                    // with flg_full_screen and the device is reset with DX.pp.
                    if (flg_full_screen) {
                        DX.SetDeviceD3D(MainForm, int_win_size, flg_full_screen, out MainForm);
                        DX.device_3d.Reset(new PresentParameters[] { DX.pp });
                        if (flg_full_screen) MainForm.FormBorderStyle = FormBorderStyle.None;
                    }

                    int_state = 30;
                }
                else {
                    int_state = 900;
                }
            }

            //ダミー素材の読み込み
            else if (int_state >= 30 && int_state <= 39) {
                // State 30 only moves to 31, spending one call before the dummy image is loaded.
                if (int_state == 30) {
                    int_state = 31;
                }

                else if(int_state == 31) {
                    // LoadDummyImg must return exactly 0, while LoadDummySound may return any
                    // value of 0 or more; failures go to 901 and 902.
                    if (LoadDummyImg() == 0)	//ok(戻り0)、ng(戻り-1)
                    {
                        int_state = 32;
                    }
                    else {
                        int_state = 901;
                    }

                }

                else if(int_state == 32) {
                    if (LoadDummySound() >= 0)
                    {
                        int_state = 40;
                    }
                    else
                    {
                        int_state = 902;
                    }
                }

                else {
                    // States 33 to 39 are not expected here and go to 903.
                    int_state = 903;
                }

            }

            //イベント関連　初期化
            else if (int_state >= 40 && int_state <= 49) {

                CreateEvent();

                int_state = 99;
            }

            //初期処理終了、次の工程に移行
            else if (int_state <= 99) {
                // States 50 to 99 wait here, and the move to 100 is held while flg_skip_delay is
                // set; states above 99, including the 900-range codes, match no branch.
                if(!flg_skip_delay) int_state = 100;
            }

        }

		//描画準備開始時点で、３Ｄ画像が描画されない点の対策処理
		private static void DrawInit(){
			//描画する
			if(int_state >= 30 && int_state <= 99){
				// For states 30 to 99, an empty black frame is presented on each call; any
				// exception from Present is ignored so startup continues.
				DX.device_3d.Clear(ClearFlags.ZBuffer | ClearFlags.Target, Color.Black, 1.0f, 0);
				DX.device_3d.BeginScene();
				DX.device_3d.EndScene();
				try{
					DX.device_3d.Present();
				}
				catch{}
			}

		}

		//ウィンドウサイズ選択
		private static int SelectWindowSize(){
			// Returns 0 once a size is chosen and −1 on Cancel; int_win_size is cleared first, so
			// Cancel leaves it at 0.
			int r = 0;
			int_win_size = 0;

            int int_primary_width = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
            int int_primary_height = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;

            DialogResult dr;

            //モニター解像度が1280x720以上の場合
            if (int_primary_width >= 1280 && int_primary_height >= 720) {
                dr = MessageBox.Show("ウィンドウモードのサイズを指定して下さい。\n\n【 はい 】1280x720で起動　【いいえ】1024x576で起動",
                    "ウィンドウサイズ選択",
                    MessageBoxButtons.YesNoCancel,
                    MessageBoxIcon.Asterisk,
                    MessageBoxDefaultButton.Button1);

                if(dr == DialogResult.Yes) {
                    int_win_size = 1;
                    DX.dbl_zoom = 1.0d;
                }
                else if(dr == DialogResult.No){
                    int_win_size = 2;
                    DX.dbl_zoom = 0.8d;
                }
                else {
                    r = -1;
                }
            }

            else {
                int_win_size = 2;
                DX.dbl_zoom = 0.8d;
            }

            return r;
		}

		//コンフィグファイルの存在チェック
		private static int LoadConfigFile(){

			// Each later check overwrites r, so the value returned is always 4 or 5, from the
			// global-data step.
			int r = 0;

			//ディレクトリの存在チェック
			if(!Directory.Exists("./objects/dat/")){
				Directory.CreateDirectory("./objects/dat/");
				r = 1;
			}

			//ファイルの存在チェック：env.dat
			if(!File.Exists("./objects/dat/env.dat")){
				str_sel_config_screen= "window";

				//初期設定
				int_set_volume = 3;
				SetMaxVolume(int_set_volume);
				int_text_sp = 3;
				// The text cycle is 6 minus the speed (speed 3 gives 3); speed 0 gives a cycle of
				// 0.
				if(int_text_sp == 0) int_cycle_text=0;
				else int_cycle_text = 6 - int_text_sp;
				int_auto_sp = 3;
				// The auto cycle scales int_auto_wait by 6 minus the speed, here 3 ×
				// int_auto_wait.
				int_cycle_auto = int_auto_wait * (6 - int_auto_sp);
				flg_skip_all = false;

				// CreateConfigData writes out these defaults, while an existing env.dat is read by
				// GetConfigData instead.
				CreateConfigData();
				r = 2;
			}
			else{
				GetConfigData();
				r = 3;
			}



			//グローバルデータの読み込み
			if(!File.Exists("./objects/dat/glb.dat")){

				// Fresh global data has 100 episode entries and 50 BGM and 50 event flags, all
				// starting null or false.
				Global.transit_ep = new string[100];
				Global.transit_line = new bool[100][];
				flg_transit_bgm = new bool[50];
				flg_transit_eve = new bool[50];
				flg_flag = false;
				flg_special = false;

				// Builds flg_transit_kar_text in the same jagged shape as str_kar_text by growing
				// each level one element at a time; Array.Resize creates a null inner array, and
				// bool entries start false. An empty inner array in str_kar_text leaves the
				// matching entry null.
				flg_transit_kar_text = new bool[0][][];
				for(int int_for=0; int_for<str_kar_text.Length; int_for++){
					Array.Resize(ref flg_transit_kar_text, int_for + 1);
					for(int int_for2=0; int_for2<str_kar_text[int_for].Length; int_for2++){
						Array.Resize(ref flg_transit_kar_text[int_for], int_for2 + 1);
						for(int int_for3=0; int_for3<str_kar_text[int_for][int_for2].Length; int_for3++){
							Array.Resize(ref flg_transit_kar_text[int_for][int_for2], int_for3 + 1);
						}
					}
				}


				CreateGlobalData();
				r = 4;
			}
			else{

				GetGlobalData();
				r = 5;
			}

			return r;
		}

		//ウィンドウの描画
		private static int ShowWindow(){

			// Always returns 0; it sets the caption, disables maximizing, uses a borderless frame
			// for full screen or a fixed 3D border otherwise, and places the window at (80, 30)
			// before showing it.
			int r = 0;

            MainForm.Text = "薄鈍アドベント - tryal version2";
            MainForm.MaximizeBox = false;

            if(flg_full_screen) MainForm.FormBorderStyle = FormBorderStyle.None;
            else MainForm.FormBorderStyle = FormBorderStyle.Fixed3D;

            MainForm.Top = 30;
            MainForm.Left = 80;

			MainForm.Show();

			return r;
		}

		//テキスト読み込み全ファイル
		private static int LoadAllTS(){
			// Loads one scenario file per call and returns 1 while files remain; on the call after
			// all are loaded it returns 0 if any file has rows or −2 if all are empty, and −1 if
			// the folder is missing. With 4 files, calls 1 to 4 load one each (progress 25, 50,
			// 75, 100) and call 5 returns 0.
			int int_ret = 1;

            string str_dir_dat = "./objects/sys20/";

            if (!Directory.Exists(str_dir_dat)) int_ret = -1;
            else {

                string[] str_files;
                str_files = Directory.GetFiles(str_dir_dat, "*.bin");
                if (str_files.Length == 0) int_ret = -2;
                Array.Sort(str_files, StringComparer.Ordinal);

                // The arrays are sized only on the first call, so the folder must list the same
                // files in the same order on later calls.
                if (int_load_ts_cnt == 0) {
                    TS = new TimeSheet[str_files.Length][];
                    flg_load_ts = new bool[str_files.Length];
                    InitializeArrayFlg(flg_load_ts, false, 0);
                }

                for(int int_for=0; int_for<str_files.Length; int_for++){

                    if (flg_load_ts[int_for]) {
                        if(int_for == str_files.Length-1) {
                            int_ret = 0;
                            bool flg_readcheck = false;

                            for(int int_for2 =0; int_for2<str_files.Length; int_for2++) {
                                if(TS[int_for2].Length > 0) {
                                    flg_readcheck = true;
                                    break;
                                }
                            }
                            if(!flg_readcheck) int_ret = -2;
                            break;
                        }
                    }

                    else {

                        // DecodeTextFile yields one string per row, and each row becomes one
                        // TimeSheet.
                        string[] str_csv = DecodeTextFile(str_files[int_for], "");
                        TS[int_for] = new TimeSheet[str_csv.Length];

                        for(int int_for2=0; int_for2<str_csv.Length; int_for2++) {
                            TS[int_for][int_for2] = new TimeSheet();

                            //試用版では0010： 0775の直前からで問題ないので追加
                            TS[int_for][int_for2].str_ts_name = str_files[int_for];
                            // The sheet name is the file name after the last '/', stripped of .bin
                            // and passed through ConvName_NtoO.
                            TS[int_for][int_for2].str_ts_name = str_files[int_for].Substring(str_files[int_for].LastIndexOf("/")+1);
                            TS[int_for][int_for2].str_ts_name = ConvName_NtoO(TS[int_for][int_for2].str_ts_name.Replace(".bin", ""));
                            //試用版　ここまで

                            //テキストの内容を格納
                            string[] str_temp = new string[0];
                            // Columns are split on every comma outside "...", and the GetTS_ helpers read fixed
                            // column positions from the result.
                            str_temp = System.Text.RegularExpressions.Regex.Split(str_csv[int_for2], ",(?=(?:[^\"]*\"[^\"]*\")*[^\"]*$)");

                            //テキスト関連の格納
                            GetTS_TextPart(int_for, int_for2, str_temp);

                            //立ち絵関連の格納
                            int intptri=TS[int_for][int_for2].str_cha_pic.Length-1;
                            // The two counters start at the last index of a new sheet's str_cha_pic
                            // and at 0, and pass through the four layer readers in this order,
                            // each starting from what the previous one returned.
                            int intptro=0;
                            GetTS_PriCharaPart(int_for, int_for2, str_temp, intptri, intptro, out intptri, out intptro);
                            GetTS_FrontCharaPart(int_for, int_for2, str_temp, intptri, intptro, out intptri, out intptro);
                            GetTS_MiddleCharaPart(int_for, int_for2, str_temp, intptri, intptro, out intptri, out intptro);
                            GetTS_BackCharaPart(int_for, int_for2, str_temp, intptri, intptro, out intptri, out intptro);

                            //背景関連の格納
                            GetTS_BGIPart(int_for, int_for2, str_temp);

                            //音関連の格納
                            GetTS_SndPart(int_for, int_for2, str_temp);

                            //選択肢関連の格納
                            GetTS_SelPart(int_for, int_for2, str_temp);

                        }

                        // Marking the file and breaking out ensures only one file is parsed per
                        // call.
                        flg_load_ts[int_for] = true;
                        int_load_ts_cnt++;
                        // Progress is the share of loaded files as a truncated percentage capped
                        // at 100, so 1 of 3 gives 33.
                        int_load_progress[1] = (int)(((double)int_load_ts_cnt / (double)str_files.Length) * 100);
                        if(int_load_progress[1] >= 100) int_load_progress[1] = 100;
                        break;
                    }
                }
            }



			return int_ret;
		}//LoadAllTS

        //TextでファイルからTextの部分を取り出す
        private static void GetTS_TextPart(int file, int line, string[] dat) {
            // Reads fixed columns 0 to 3 and 5 to 12, skipping column 4, so dat needs at least 13
            // entries; fewer throw IndexOutOfRangeException.
            TS[file][line].str_txt = dat[0];
            // Surrounding double quotes are removed only when both are present.
            if(TS[file][line].str_txt.StartsWith("\"") && TS[file][line].str_txt.EndsWith("\"")) {
                TS[file][line].str_txt = TS[file][line].str_txt.Remove(0, 1);
                TS[file][line].str_txt = TS[file][line].str_txt.Remove(TS[file][line].str_txt.Length-1, 1);
            }
            TS[file][line].str_txt_col = dat[1];
            TS[file][line].dbl_txt_size = Convert.ToDouble(dat[2]);
            TS[file][line].int_txt_posx = Convert.ToInt32(dat[3]);
            TS[file][line].str_txt_font = dat[5];
            // Only ○ turns on the page break, while in columns 7 to 10 only × turns the flag off,
            // so an empty cell means off for the page break and on for the others.
            if(dat[6] == "○") TS[file][line].flg_next_page = true;
            else TS[file][line].flg_next_page = false;
            if(dat[7] == "×") TS[file][line].flg_next_mark = false;
            else TS[file][line].flg_next_mark = true;
            if(dat[8] == "×") TS[file][line].flg_click = false;
            else TS[file][line].flg_click = true;
            if(dat[9] == "×") TS[file][line].flg_draw_line = false;
            else TS[file][line].flg_draw_line = true;
            if(dat[10] == "×") TS[file][line].flg_txtwin = false;
	        else TS[file][line].flg_txtwin = true;
	        TS[file][line].str_stop_sec = dat[11];
	        TS[file][line].str_txt_eff = dat[12];
        }

	}//Program Class

}//name space ad4
