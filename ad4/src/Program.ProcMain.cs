/*
 * Runs a state machine for a DirectX game, where each call to ProcMain handles one step chosen by
 * int_state. Ranges of int_state pick the mode: 100s title, 200s normal play and its menus, 300s,
 * 400s and the 800s exit sequence. NomalMode walks through loading, novel play, two save/load
 * menus and config, moving int_state forward as each step finishes. Shared static fields carry
 * progress between calls: int_loop_state, int_state_keep, flg_skip_delay, int_alpha_back and the
 * loading arrays. int_state_keep records where a menu was opened from, so its closing fade knows
 * where to return. Helpers play and stop sounds, read the mouse position and apply "name=n",
 * "name+n" or "name-n" commands to the str_var/int_val variable tables.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using Microsoft.DirectX;
using Microsoft.DirectX.AudioVideoPlayback;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.DirectSound;
using Font = Microsoft.DirectX.Direct3D.Font;
using Rectangle = System.Drawing.Rectangle;

namespace ad4
{
	public partial class Program
	{
		//----------------------------------------------------------------------------------------------------
		// ゲーム関連
		//====================================================================================================
		// サウンド再生
		//----------------------------------------------------------------------------------------------------
		private static void PlaySound(int type, int no)
		{
			// A negative number means no sound and returns before any array is indexed. Type 0
			// addresses the BGM array and type 1 the SE array; any other type does nothing.
			if (no < 0) return;

			if (type == 0)
			{
				// Rewinding to 0 makes a repeated call restart the track from the beginning.
				// bgm_play records that the slot is playing.
				DX.bgm[no].CurrentPosition = 0;
				DX.bgm[no].Play();
				DX.bgm_play[no] = true;
			}
			else if (type == 1)
			{
				// The SE volume is set from ChangeVolume(0) on every play, then the buffer is
				// rewound so the effect always starts from the beginning.
				DX.se[no].Volume = ChangeVolume(0);
				DX.se[no].CurrentPosition = 0;
				DX.se[no].Play();
			}
		}
		//----------------------------------------------------------------------------------------------------
		// サウンド停止
		//----------------------------------------------------------------------------------------------------
		private static void StopSound(int type, int no)
		{
			// The null and Disposed checks let callers loop over every slot, as state 270 does,
			// even when some slots were never loaded or were already released.
			if (type == 0)
			{
				if (DX.bgm[no] != null)
				{
					if (!DX.bgm[no].Disposed)
					{
						DX.bgm[no].Stop();
						DX.bgm[no].CurrentPosition = 0;
						// A stopped BGM is also rewound and its volume set from
						// ChangeVolume(-10000). The SE branch below leaves the volume unchanged.
						DX.bgm[no].Volume = ChangeVolume(-10000);
						DX.bgm_play[no] = false;
					}
				}
			}
			else if (type == 1)
			{
				if (DX.se[no] != null)
				{
					if (!DX.se[no].Disposed)
					{
						// Stopping an SE clears se_play but, unlike BGM, does not touch its
						// volume.
						DX.se[no].Stop();
						DX.se[no].CurrentPosition = 0;
						DX.se_play[no] = false;
					}
				}
			}
		}

		//----------------------------------------------------------------------------------------------------
		// フォルダコントロールメイン
		//====================================================================================================
		private static void InputFlagControlMode()
		{
			// マウスカーソル位置の取得
			GetPointerPosition();

			// Sub-state input is read only while int_sub_state is positive; at 0 only the pointer
			// position is updated.
			if (int_sub_state > 0)
			{
				InputKeysSub();
			}
		}

		//----------------------------------------------------------------------------------------------------
		// 特殊フォルダメイン
		//====================================================================================================
		private static void InputSpecial()
		{
			// マウスカーソル位置の取得
			GetPointerPosition();
		}

		//==============================================================================================================================
		// マウスカーソル取得
		//==============================================================================================================================
		private static void GetPointerPosition()
		{
			// ウィンドウとマウスの座標を取得
			if (Form.ActiveForm == MainForm)
			{
				// The position is updated only when the main form is active and the cursor lies
				// inside its client area, edges included. Otherwise int_mouse_posx/posy keep their
				// previous values. The non-short-circuit & evaluates all four PointToClient calls.
				if (MainForm.PointToClient(Cursor.Position).X >= 0 &
					MainForm.PointToClient(Cursor.Position).X <= MainForm.ClientSize.Width &
					MainForm.PointToClient(Cursor.Position).Y >= 0 &
					MainForm.PointToClient(Cursor.Position).Y <= MainForm.ClientSize.Height)
				{
					// ウィンドウ・それ以外
					if (!flg_full_screen)
					{
						// Windowed mode stores client-relative coordinates.
						int_mouse_posx = Convert.ToInt32(MainForm.PointToClient(Cursor.Position).X);
						int_mouse_posy = Convert.ToInt32(MainForm.PointToClient(Cursor.Position).Y);
					}
					else
					{
						// Full-screen mode stores raw screen coordinates from Cursor.Position.
						int_mouse_posx = Cursor.Position.X;
						int_mouse_posy = Cursor.Position.Y;
					}
				}
			}
		}

		//==============================================================================================================================
		// 変数設定
		//==============================================================================================================================
		private static void SetChangeVariable(string var)
		{
			// Applies one command of the form name=value, name+value or name-value to the str_var
			// name table and its parallel int_val value table.
			string type = "";
			string s_var = "";
			Int16 wk_var = 0;
			string[] wk_val = new string[0];
			bool tmp_var;
			int s1, s2;

			// 設定値の分離
			if (var != "" & var != null)
			{
				// Separators are tried in the order =, +, -. So "a=-1" splits on '=' and gives the
				// value -1, while "a-5" splits on '-'.
				if (var.IndexOf("=") >= 0)
				{
					wk_val = var.Split('=');
					type = "=";
				}
				else if (var.IndexOf("+") >= 0)
				{
					wk_val = var.Split('+');
					type = "+";
				}
				else if (var.IndexOf("-") >= 0)
				{
					wk_val = var.Split('-');
					type = "-";
				}

				// Part 0 is the variable name and part 1 the Int16 value; any further parts are
				// ignored. Example: "hp+10" gives s_var "hp", wk_var 10 and type "+".
				s_var = wk_val[0];
				wk_var = Convert.ToInt16(wk_val[1]);
			}
			else
			{
				// An empty or null command only clears the DrawInfo change fields and returns
				// without touching any variable.
				DrawInfo.str_change_proc = "";
				DrawInfo.str_change_var = "";
				DrawInfo.int_change_val = 0;
				return;
			}

			// 変数検索
			tmp_var = false;
			// The search stops at the first empty name, so str_var is treated as filled from the
			// front. s1 keeps the index of the match.
			s1 = 0;
			s2 = 0;
			for (s2 = 0; s2 < str_var.Length; s2++)
			{
				if (s_var == str_var[s2])
				{
					tmp_var = true;
					s1 = s2;
					break;
				}
				else if (str_var[s2] == "")
				{
					break;
				}
			}

			// 空変数設定
			if (!tmp_var & type == "=")
			{
				// Only "=" can create a variable, in the first empty slot. "+" or "-" on an
				// unknown name changes nothing, and so does "=" when no empty slot is left.
				for (s2 = 0; s2 < str_var.Length; s2++)
				{
					if (str_var[s2] == "")
					{
						str_var[s2] = s_var;
						s1 = s2;
						tmp_var = true;
						break;
					}
				}
			}

			// 設定値変更
			if (tmp_var)
			{
				// Example: if int_val[s1] holds 5, the command "hp-2" leaves 3 and "hp=7" leaves
				// 7.
				if (type == "=") int_val[s1] = wk_var;
				else if (type == "+") int_val[s1] += wk_var;
				else if (type == "-") int_val[s1] -= wk_var;
			}
		}

		//----------------------------------------------------------------------------------------------------
		// 処理メイン
		//====================================================================================================
		private static void ProcMain()
		{
			// Dispatches on the hundreds range of int_state; values outside the listed ranges,
			// such as 910, do nothing here. A nonzero result from Title, FlagControlMode or
			// Special sends the game to exit at 800.
			int r;

            //画面最小化したら終了処理へ
            if (!MainForm.Visible) int_state = 910;

			// タイトル
			if (int_state >= 100 & int_state <= 199)
			{
				r = Title();
				if (r != 0) int_state = 800;
			}

			// ノーマルモード
			else if (int_state >= 200 & int_state <= 299)
			{
				// From NomalMode, a result of 1 returns to the title at 100, a negative result
				// goes to exit at 800, and 0 stays in the current state.
				r = NomalMode();
				if (r == 1) int_state = 100;
				else if (r < 0) int_state = 800;
			}

			// ディレクトリモード
			else if (int_state >= 300 & int_state <= 399)
			{
				if (FlagControlMode() != 0) int_state = 800;
			}

			// 特殊モード
			else if (int_state >= 400 & int_state <= 499)
			{
				if (Special() != 0) int_state = 800;
			}

			// Exit
			else if (int_state >= 800 & int_state <= 899)
			{
				// PrepareEnd is called once per call. A result of 4 jumps to 910, any other
				// positive result advances one exit sub-step, and 0 repeats next call.
				r = 0;
				r = PrepareEnd();
				if (r == 4) int_state = 910;
				else if (r > 0) int_state++;
			}
		}
		//----------------------------------------------------------------------------------------------------
		// ノーマルモード
		//====================================================================================================
		private static int NomalMode()
		{
			// 変数設定
			int r = 0;
			// r2 is what ProcMain receives from this method.
			int r2 = 0;

			int s, t;

			// 処理分岐
			if (int_state == 200)
			{
				// 初期設定
				if (int_loop_state == 0)
				{
					// The first pass in state 200 (int_loop_state 0) resets the sub-state. A
					// positive result from InitializeNomal sends the game back to the title.
					int_sub_state = 0;
					if (InitializeNomal() > 0) int_state = 100;
				}

				// ロード文字表示（カウンタ/参照値カウント）
				for (s = 0; s < str_load_string.Length - 5; s++)
				{
					if (str_load_string[s].Length > 0)
					{
						if (s == 0) int_load_char_cnt[s] += 1;
						else if (int_load_char_cnt[s - 1] >= str_load_string[s - 1].Length) int_load_char_cnt[s] += 1;
					}
					if (int_load_char_cnt[s] >= str_load_string[s].Length) int_load_char_cnt[s] = str_load_string[s].Length;
				}

				// ロード文字表示（スキップ参照値カウント）
				if (int_loop_state % 2 == 0)
				{
					// Lines from index 4 on advance only when int_loop_state is even, so they
					// reveal at half speed using the same chaining rule.
					for (s = 4; s < str_load_string.Length; s++)
					{
						if (str_load_string[s].Length > 0)
						{
							if (s == 4) int_load_char_cnt[s] += 1;
							else if (int_load_char_cnt[s - 1] >= str_load_string[s - 1].Length) int_load_char_cnt[s] += 1;
						}
						if (int_load_char_cnt[s] >= str_load_string[s].Length) int_load_char_cnt[s] = str_load_string[s].Length;
					}

					s = 0;
					t = 0;
					// t counts lines that are fully shown. State 201 is entered once that count
					// equals the length of int_load_char_cnt, meaning every line is complete.
					for (s = 0; s < str_load_string.Length; s++)
					{
						if (int_load_char_cnt[s] == str_load_string[s].Length) t++;
						if (t == int_load_char_cnt.Length) int_state = 201;
					}
				}
			}

			// イメージ読み込み
			else if (int_state == 201)
			{
				// Each call of LoadUseImage(1) that returns 0 adds 4 to progress slot 1, so 25
				// such calls reach 100 and move to 202. A negative result goes to exit; other
				// results retry next call.
				r = LoadUseImage(1);
				if (r == 0)
				{
					int_load_progress[1] += 4;
					if (int_load_progress[1] >= 100)
					{
						// flg_skip_delay is cleared at each stage change, and later stages such as
						// 205 proceed only while it is false.
						flg_skip_delay = false;

						int_load_progress[1] = 100;
						int_state = 202;
					}
				}
				else if (r < 0) int_state = 800;
			}

			// ロード文字表示
			else if (int_state == 202)
			{
				if (int_loop_state == 0) SetLoadingMessageRight("NowLoading...  2/2", "category_C：　　　　　　　　　　", "category_D：　　　　　　　　　　", "category_E：　　　　　　　　　　", "category_F：　　　　　　　　　　");
				if (int_loop_state % 2 == 0)
				{
					for (s = 4; s < str_load_string.Length; s++)
					{
						if (str_load_string[s].Length > 0)
						{
							if (s == 0) int_load_char_cnt[s] += 1;
							else if (int_load_char_cnt[s - 1] >= str_load_string[s - 1].Length) int_load_char_cnt[s] += 1;
						}
						if (int_load_char_cnt[s] >= str_load_string[s].Length) int_load_char_cnt[s] = str_load_string[s].Length;
					}

					s = 0;
					t = 0;
					for (s = 0; s < str_load_string.Length; s++)
					{
						if (int_load_char_cnt[s] == str_load_string[s].Length) t++;
						// When every line is shown, state 203 begins the second image set.
						if (t == int_load_char_cnt.Length)
						{
							flg_skip_delay = false;
							int_state = 203;
						}
					}
				}
			}
			else if (int_state == 203)
			{
				// Image set 2 loads until LoadUseImage returns 0. Memory use is then logged with
				// GetUseMemory and sound loading starts.
				r = LoadUseImage(2);
				if (r == 0)
				{
					GetUseMemory("立ち絵・背景画像読み込み");
					int_state = 204;
					flg_skip_delay = false;
				}
				else if (r < 0) int_state = 800;
			}

			// サウンド読み込み
			else if (int_state == 204)
			{
				// Unlike the image states, any nonzero result from LoadUseSound, negative
				// included, just repeats the call.
				r = LoadUseSound();
				if (r == 0)
				{
					GetUseMemory("サウンド読み込み");
					int_state = 205;
					flg_skip_delay = false;
				}
			}

			// ロード終了
			else if (int_state == 205)
			{
				// スクリプト読み込み
				if (int_state_keep == 131 | int_state_keep == 220)
				{
					// Only when entered from state 131 or 220 (int_state_keep) is the script page
					// for NextPage rebuilt from PlayTS, and only on the first pass.
					if (int_loop_state == 0)
					{
						// 変数初期化
						TransitPage = null;
						// Old page buffers are dropped and GC.Collect runs before the new NextPage
						// array is built, releasing the previous page data first.
						TransitPage = new TransitPage[0][];
						DrawPagePass = null;
						GC.Collect();
						NextPage = null;

						// 読み込むページ取得
						int s1 = 0;
						// s1 ends at the first PlayTS entry that has flg_next_page set or whose
						// next entry has a select number, or else at the last entry. Example: 5
						// entries with flg_next_page on entry 2 give s1 = 2 and a 3-slot NextPage.
						for (s = 0; s < PlayTS.Length; s++, s1++)
						{
							if (s + 1 >= PlayTS.Length)
							{
								break;
							}

							if (PlayTS[s].flg_next_page | PlayTS[s + 1].str_select_num != "")
							{
								break;
							}
						}

						// 読み込み用変数初期化
						NextPage = new TimeSheet[s1 + 1];

						// 読み込み開始行取得
						for (t = int_read_line; t <= s1; t++) NextPage[t] = PlayTS[t];
						// NextPage is filled by absolute index from int_read_line to s1, so slots
						// before the old int_read_line stay null. int_read_line then moves to s1
						// for the next load.
						int_read_line = s1;
					}
				}

				// Completion waits until flg_skip_delay is false. Loading text is then reset to
				// single spaces, and the game moves to 210 if a script page was built or to 211
				// otherwise.
				if (!flg_skip_delay)
				{
					InitializeArrayStr(str_load_progress, "", 0);
					InitializeArrayStr(str_load_string, " ", 0);
					InitializeArrayInt(int_load_progress, 0, 0);
					InitializeArrayInt(int_load_char_cnt, 0, 0);

					if (int_state_keep == 131 | int_state_keep == 220) int_state = 210;
					else int_state = 211;
				}
			}

			// スクリプト読み込みを行わない読み込み終了
			else if (int_state >= 210 & int_state <= 239)
			{
				// フォルダキーチェック
				if (int_state >= 220) InputNovelProc();

				// 無操作処理
				if (int_state == int_state_prev & int_sub_state == int_sub_state_prev) NovelProc();
			}

			//----------------------------------------------------------------------------------------------------
			// セーブ・ロード
			//====================================================================================================
			else if (int_state >= 240 & int_state <= 259)
			{
				// 初期設定
				if (int_state == 240)
				{
					// Save/load menu opened from play. It initialises on the first pass and waits
					// until PutLoadingMessage reports step 2.
					if (int_loop_state == 0) InitializeManageSaveData();

					if (PutLoadingMessage() == 2) int_state = 241; // ステップ2（タブ番号、参照日時の初期化）
				}

				// 次要素の読み込み
				else if (int_state == 241)
				{
					if (int_loop_state == 0)
					{
						// The top tab defaults to 1. The start date 0001/01/01 00:00 lets any
						// valid save date replace it.
						int_top_save_tab = 1;
						string tmp_date = "0001/01/01 00:00";

						// データ類の取り込み
						InitializeArrayStr(str_save_data_date, "", 0);
						InitializeArrayStr(str_save_data_text, "", 0);
						InitializeArrayStr(str_save_data_comm, "", 0);

						Program.SaveData tmp_data;
						// Scans all 100 slot files, named by a two-digit tab and a two-digit slot:
						// tab 3, slot 7 is ./objects/dat/0307.dat. ParseExact needs dates in the
						// form yyyy/MM/dd HH:mm. Because >= is used, ties go to the later file in
						// scan order, and the newest save's tab becomes both the top tab and the
						// open tab.
						for (s = 1; s <= 10; s++)
						{
							for (t = 1; t <= 10; t++)
							{
								if (File.Exists("./objects/dat/" + s.ToString("00") + t.ToString("00") + ".dat"))
								{
									// データ取得
									tmp_data = GetSaveData(s, t);

									if (DateTime.ParseExact(tmp_data.date, "yyyy/MM/dd HH:mm", null) >= DateTime.ParseExact(tmp_date, "yyyy/MM/dd HH:mm", null))
									{
										int_top_save_tab = s;
										int_open_save_tab = s;
										tmp_date = tmp_data.date;
									}


									//人物ID取得
									for (int i = 321; i < str_use_tex_sys.Length; i++)
									{
										// l is the flat slot index: tab 3, slot 7 gives (3-1)*10 +
										// (7-1) = 26. A ts shorter than 14 characters, or
										// containing "tryal" anywhere after its first character,
										// is marked "dummy".
										int l = (s - 1) * 10 + (t - 1);

										if (tmp_data.ts.Length < 14)
										{
											str_save_data_ep[l] = "dummy";
											break;
										}
										if (tmp_data.ts.IndexOf("tryal") > 0)
										{
											str_save_data_ep[l] = "dummy";
											break;
										}
										if (str_use_tex_sys[i].Length < 14) continue;

                                        // A ts of at least 16 characters is matched against
                                        // str_use_tex_sys[i] from character 19 on. It first tries
                                        // ts characters 9–13 plus character 15, then characters
                                        // 11–15. A shorter ts compares characters 9–13 only.
                                        // Texture entries shorter than 14 characters are skipped,
                                        // and the search starts at index 321.
                                        if (tmp_data.ts.Length >= 16)
                                        {
                                            //レイヤーがあるのなら
                                            if (tmp_data.ts.Substring(9, 5).ToLower() + tmp_data.ts.Substring(15, 1).ToLower() == str_use_tex_sys[i].Substring(19).ToLower())
                                            {
                                                // The stored id is "SYSTEM-", the three-digit
                                                // texture index, "-DATA_id_" and the lower-cased ts
                                                // part. For index 325 it begins
                                                // "SYSTEM-325-DATA_id_". This layered form appends
                                                // everything from ts character 15 on.
                                                str_save_data_ep[l] = "SYSTEM-" + i.ToString("000") + "-DATA_id_" + tmp_data.ts.Substring(9, 5).ToLower() + tmp_data.ts.Substring(15).ToLower();
                                                break;
                                            }

                                            //レイヤーがないのなら
                                            if (tmp_data.ts.Substring(11, 5).ToLower() == str_use_tex_sys[i].Substring(19).ToLower())
                                            {
                                                str_save_data_ep[l] = "SYSTEM-" + i.ToString("000") + "-DATA_id_" + tmp_data.ts.Substring(11, 5).ToLower();
                                                break;
                                            }
                                        }
                                        else
                                        {
                                            //最後ならまっさら
                                            if (tmp_data.ts.IndexOf("tryal") > 0)
                                            {
                                                break;
                                            }
                                            if (tmp_data.ts.Substring(9, 5).ToLower() == str_use_tex_sys[i].Substring(19).ToLower())
                                            {
                                                str_save_data_ep[l] = "SYSTEM-" + i.ToString("000") + "-DATA_id_" + tmp_data.ts.Substring(9, 5).ToLower();
                                                break;
                                            }
                                        }
                                    }
								}
							}
						}

						// 参照ファイル日時取得
						for (t = 1; t <= 10; t++)
						{
							// Date, text and comment are loaded only for the chosen top tab's ten
							// slots, at index slot-1. Null fields keep the "" set when the arrays
							// were cleared.
							if (File.Exists("./objects/dat/" + int_top_save_tab.ToString("00") + t.ToString("00") + ".dat"))
							{
								// データ取得
								tmp_data = GetSaveData(int_top_save_tab, t);

								if (tmp_data.date != null) str_save_data_date[t - 1] = tmp_data.date;
								if (tmp_data.text != null) str_save_data_text[t - 1] = tmp_data.text;
								if (tmp_data.comm != null) str_save_data_comm[t - 1] = tmp_data.comm;
							}
						}

						// 使用データ設定
						SetUseData_ManageSaveData();
						DisposeUnuseImage();
					}

					// 基礎画像の読み込み終了
					r = LoadUseImage(0);
					if (r == 0)
					{
						int_state = 242;
						flg_skip_delay = false;
					}
					else if (r < 0) int_state = 800;
				}

				// ロード処理
				else if (int_state == 242)
				{
					// int_loop_wk counts calls in which LoadUseSound returned 0 while
					// flg_skip_delay was false. After 2 such calls the loading arrays are cleared,
					// the back layer is set to alpha 255 and the fade-out begins.
					if (int_loop_state == 0) int_loop_wk = 0;

					r = LoadUseSound();
					if (r == 0)
					{
						if (!flg_skip_delay)
						{
							int_loop_wk++;
							if (int_loop_wk >= 2)
							{
								InitializeArrayStr(str_load_progress, "", 0);
								InitializeArrayStr(str_load_string, " ", 0);
								InitializeArrayInt(int_load_progress, 0, 0);
								InitializeArrayInt(int_load_char_cnt, 0, 0);

								int_alpha_back = 255;
								int_state = 243;
							}
						}
					}
				}

				// フェードアウト
				else if (int_state == 243)
				{
					// Alpha falls by 5 per call, so 255 reaches 0 after 51 calls.
					int_alpha_back -= 5;
					if (int_alpha_back <= 0)
					{
						int_alpha_back = 0;
						int_state = 244;
					}
				}

				// セーブ・ロードメニュー描写
				else if (int_state == 244)
				{
					// State 244 lasts one call and then hands over to input at 245.
					int_state = 245;
				}

				// キーチェック
				else if (int_state == 245)
				{
					// This method never sets states 246–249, 251 or 258 itself.
					InputManageSaveData();
				}

				// 左側タブ移動
				else if (int_state == 246)
				{
					MoveTabToLeft();
				}

				// サム、ヘッダ読み込み
				else if (int_state == 247)
				{
					LoadTabImage();
				}

				// 中央に移動
				else if (int_state == 248)
				{
					MoveTabToCenter();
				}

				// メッセージボックスモード（ロード）
				else if (int_state == 249)
				{
					// A result of 1 returns to the menu and 2 confirms the load; any other result
					// keeps the box waiting.
					r = InputMessageBoxYESNO();
					if (r == 1) int_state = 245;
					else if (r == 2) int_state = 250;
				}

				// ロード処理
				else if (int_state == 250)
				{
					// 変数初期化
					CreateSaveData();
					CreateGlobalData();
					flg_skip_delay = false;

					if (File.Exists("./objects/dat/" + int_top_save_tab.ToString("00") + int_sel_save_data.ToString("00") + ".dat"))
					{
						// ロード内容を格納
						Program.SaveData tmp_data;
						tmp_data = GetSaveData(int_top_save_tab, int_sel_save_data);

						//人物ID取得
						for (int i = 321; i < str_use_tex_sys.Length; i++)
						{
							// Matching is the same as in the scan at 241, except that texture
							// entries shorter than 16 characters are skipped. A matched texture
							// that is not in use and for which GetUseImage(0, i) returns 0 is
							// flagged in flg_use_tex_sys_load.
							int l = (int_top_save_tab - 1) * 10 + (int_sel_save_data - 1);

							if (tmp_data.ts.Length < 14)
							{
								str_save_data_ep[l] = "dummy";
								break;
							}
							if (tmp_data.ts.IndexOf("tryal") > 0)
							{
								str_save_data_ep[l] = "dummy";
								break;
							}
							if (str_use_tex_sys[i].Length < 16) continue;

                            if (tmp_data.ts.Length >= 16)
                            {
                                //レイヤーがあるのなら
                                if (tmp_data.ts.Substring(9, 5).ToLower() + tmp_data.ts.Substring(15, 1).ToLower() == str_use_tex_sys[i].Substring(19).ToLower())
                                {
                                    str_save_data_ep[l] = "SYSTEM-" + i.ToString("000") + "-DATA_id_" + tmp_data.ts.Substring(9, 5).ToLower() + tmp_data.ts.Substring(15).ToLower();
                                    //該当するイメージが使われていなければ先読みリストへ
                                    if (!flg_use_tex_sys[i]) if (GetUseImage(0, i) == 0) flg_use_tex_sys_load[i] = true;
                                    break;
                                }

                                //レイヤーがないのなら
                                if (tmp_data.ts.Substring(11, 5).ToLower() == str_use_tex_sys[i].Substring(19).ToLower())
                                {
                                    str_save_data_ep[l] = "SYSTEM-" + i.ToString("000") + "-DATA_id_" + tmp_data.ts.Substring(11, 5).ToLower();
                                    //該当するイメージが使われていなければ先読みリストへ
                                    if (!flg_use_tex_sys[i]) if (GetUseImage(0, i) == 0) flg_use_tex_sys_load[i] = true;

                                    // For a no-layer match, a texture name whose part from
                                    // character 19 starts with "etc05" also flags texture 441. Any
                                    // other name starting with "etc" flags 443, under the same
                                    // in-use and GetUseImage checks.
                                    if (str_use_tex_sys[i].Substring(19, 5) == "etc05")
                                    {
                                        //該当するイメージが使われていなければ先読みリストへ
                                        if (!flg_use_tex_sys[441]) if (GetUseImage(0, 441) == 0) flg_use_tex_sys_load[441] = true;
                                    }
                                    else if (str_use_tex_sys[i].Substring(19, 3) == "etc")
                                    {
                                        //該当するイメージが使われていなければ先読みリストへ
                                        if (!flg_use_tex_sys[443]) if (GetUseImage(0, 443) == 0) flg_use_tex_sys_load[443] = true;
                                    }

                                    break;
                                }
                            }
                            else
                            {
                                if (tmp_data.ts.IndexOf("tryal") > 0)
                                {
                                    break;
                                }
                                if (tmp_data.ts.Substring(9, 5).ToLower() == str_use_tex_sys[i].Substring(19).ToLower())
                                {
                                    str_save_data_ep[l] = "SYSTEM-" + i.ToString("000") + "-DATA_id_" + tmp_data.ts.Substring(9, 5).ToLower();
                                    //該当するイメージが使われていなければ先読みリストへ
                                    if (!flg_use_tex_sys[i]) if (GetUseImage(0, i) == 0) flg_use_tex_sys_load[i] = true;
                                    break;
                                }
                            }
                        }

						// The display arrays hold only the current tab, so the slot number alone
						// indexes them. Afterwards the menu returns to input at 245.
						if (tmp_data.date != null) str_save_data_date[int_sel_save_data - 1] = tmp_data.date;
						if (tmp_data.text != null) str_save_data_text[int_sel_save_data - 1] = tmp_data.text;
						if (tmp_data.comm != null) str_save_data_comm[int_sel_save_data - 1] = tmp_data.comm;
					}
					int_state = 245;
				}

				// メッセージボックスモード（削除）
				else if (int_state == 251)
				{
					r = InputMessageBoxYESNO();
					if (r == 1) int_state = 245;
					else if (r == 2) int_state = 252;
				}

				// 削除処理
				else if (int_state == 252)
				{
					// セーブ内容を消去
					int l = (int_top_save_tab - 1) * 10 + (int_sel_save_data - 1);
					// Deletion clears the flat id entry and the current tab's display strings,
					// removes the file if present and clears the slot's delete flag.
					str_save_data_ep[l] = "";
					str_save_data_date[int_sel_save_data - 1] = "";
					str_save_data_text[int_sel_save_data - 1] = "";
					str_save_data_comm[int_sel_save_data - 1] = "";

					//ファイル存在チェック
					if (File.Exists("./objects/dat/" + int_top_save_tab.ToString("00") + int_sel_save_data.ToString("00") + ".dat")) File.Delete("./objects/dat/" + int_top_save_tab.ToString("00") + int_sel_save_data.ToString("00") + ".dat");

					flg_sel_del[int_sel_save_data - 1] = false;
					int_state = 245;
				}

				// セーブ・ロード終了確認
				else if (int_state == 258)
				{
					// Confirming the exit (result 2) starts the fade-in at 259; result 1 returns
					// to the menu.
					r = InputMessageBoxYESNO();
					if (r == 1) int_state = 245;
					else if (r == 2) int_state = 259;
				}

				// フェードイン
				else if (int_state == 259)
				{
					// Alpha rises by 5 per call to 255. Once flg_skip_delay is false,
					// int_state_keep 141 returns to the title, and 220–239 clear the text alpha
					// and re-enter normal mode at 200. For any other int_state_keep, int_state
					// stays at 259.
					int_alpha_back += 5;
					if (int_alpha_back >= 255)
					{
						int_alpha_back = 255;

						if (!flg_skip_delay)
						{
							//ロードの場合は一括処理へ
							if (int_state_keep == 141) int_state = 100;

							//セーブの場合はゲーム中へ復帰
							else if (int_state_keep >= 220 & int_state_keep <= 239)
							{
								for (s = 0; s < int_text_alpha.Length; s++) int_text_alpha[s] = 0;
								DrawInfo.alpha_text = 0;

								int_state = 200;
							}

							// int_state_keep becomes 259 so the mode that is resumed can tell it
							// came back from this menu.
							int_state_keep = 259;
						}
					}
				}

				// ビジー処理
				EffBGM();
				EffSE();
			}

			//====================================================================================================
			// セーブ・ロード（常設メニュー）
			//====================================================================================================
			else if (int_state >= 260 & int_state <= 279)
			{
				// 初期設定
				if (int_state == 260)
				{
					// Save/load menu reached from the permanent menu; the flow mirrors 240–259 but
					// uses 260–279.
					if (int_loop_state == 0) InitializeManageSaveData();

					if (PutLoadingMessage() == 2) int_state = 261; // ステップ2（タブ番号、参照日時の初期化）
				}

				// 次要素の読み込み
				else if (int_state == 261)
				{
					if (int_loop_state == 0)
					{
						// The scan matches 241 except that the layered comparison runs only when
						// ts has no "tryal".
						int_top_save_tab = 1;
						string tmp_date = "0001/01/01 00:00";

						// データ類の取り込み
						InitializeArrayStr(str_save_data_date, "", 0);
						InitializeArrayStr(str_save_data_text, "", 0);
						InitializeArrayStr(str_save_data_comm, "", 0);

						Program.SaveData tmp_data;
						for (s = 1; s <= 10; s++)
						{
							for (t = 1; t <= 10; t++)
							{
								if (File.Exists("./objects/dat/" + s.ToString("00") + t.ToString("00") + ".dat"))
								{
									// データ取得
									tmp_data = GetSaveData(s, t);

									if (DateTime.ParseExact(tmp_data.date, "yyyy/MM/dd HH:mm", null) >= DateTime.ParseExact(tmp_date, "yyyy/MM/dd HH:mm", null))
									{
										int_top_save_tab = s;
										int_open_save_tab = s;
										tmp_date = tmp_data.date;
									}

									//人物ID取得
									for (int i = 321; i < str_use_tex_sys.Length; i++)
									{
										int l = (s - 1) * 10 + (t - 1);

										if (tmp_data.ts.Length < 14)
										{
											str_save_data_ep[l] = "dummy";
											break;
										}
										if (tmp_data.ts.IndexOf("tryal") > 0)
										{
											str_save_data_ep[l] = "dummy";
											break;
										}
										if (str_use_tex_sys[i].Length < 14) continue;

                                        if (tmp_data.ts.Length >= 16)
                                        {
                                            //レイヤーがあるのなら
                                            if (tmp_data.ts.IndexOf("tryal") < 0)
                                            {
                                                if (tmp_data.ts.Substring(9, 5).ToLower() + tmp_data.ts.Substring(15, 1).ToLower() == str_use_tex_sys[i].Substring(19).ToLower())
                                                {
                                                    str_save_data_ep[l] = "SYSTEM-" + i.ToString("000") + "-DATA_id_" + tmp_data.ts.Substring(9, 5).ToLower() + tmp_data.ts.Substring(15).ToLower();
                                                    break;
                                                }

                                                //レイヤーがないのなら
                                                if (tmp_data.ts.Substring(11, 5).ToLower() == str_use_tex_sys[i].Substring(19).ToLower())
                                                {
                                                    str_save_data_ep[l] = "SYSTEM-" + i.ToString("000") + "-DATA_id_" + tmp_data.ts.Substring(11, 5).ToLower();
                                                    break;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            //最後ならまっさら
                                            if (tmp_data.ts.IndexOf("tryal") > 0)
                                            {
                                                break;
                                            }
                                            if (tmp_data.ts.Substring(9, 5).ToLower() == str_use_tex_sys[i].Substring(19).ToLower())
                                            {
                                                str_save_data_ep[l] = "SYSTEM-" + i.ToString("000") + "-DATA_id_" + tmp_data.ts.Substring(9, 5).ToLower();
                                                break;
                                            }
                                        }
									}
								}
							}
						}

						// 参照ファイル日時取得
						for (t = 1; t <= 10; t++)
						{
							if (File.Exists("./objects/dat/" + int_top_save_tab.ToString("00") + t.ToString("00") + ".dat"))
							{
								// データ取得
								tmp_data = GetSaveData(int_top_save_tab, t);

								if (tmp_data.date != null) str_save_data_date[t - 1] = tmp_data.date;
								if (tmp_data.text != null) str_save_data_text[t - 1] = tmp_data.text;
								if (tmp_data.comm != null) str_save_data_comm[t - 1] = tmp_data.comm;
							}
						}

						// 使用データ設定
						SetUseData_ManageSaveData();
						DisposeUnuseImage();
					}

					// 基礎画像の読み込み終了
					r = LoadUseImage(0);
					if (r == 0)
					{
						int_state = 262;
						flg_skip_delay = false;
					}
					else if (r < 0) int_state = 800;
				}

				// ロード処理
				else if (int_state == 262)
				{
					// LoadUseSound is called, and only if it returns 0 is it called a second time,
					// so a call can run it twice. The same two-success counter as in 242 then
					// starts the fade-out.
					if (int_loop_state == 0) int_loop_wk = 0;

					if (LoadUseSound() == 0)
					{
						r = LoadUseSound();
						if (r == 0)
						{
							if (!flg_skip_delay)
							{
								int_loop_wk++;
								if (int_loop_wk >= 2)
								{
									InitializeArrayStr(str_load_progress, "", 0);
									InitializeArrayStr(str_load_string, " ", 0);
									InitializeArrayInt(int_load_progress, 0, 0);
									InitializeArrayInt(int_load_char_cnt, 0, 0);

									int_alpha_back = 255;
									int_state = 263;
								}
							}
						}
					}
				}

				// フェードアウト
				else if (int_state == 263)
				{
					// Fade-out of 51 calls, as in 243.
					int_alpha_back -= 5;
					if (int_alpha_back <= 0)
					{
						int_alpha_back = 0;
						int_state = 264;
					}
				}

				// セーブ・ロードメニュー描写
				else if (int_state == 264)
				{
					int_state = 265;
				}

				// キーチェック
				else if (int_state == 265)
				{
					// Input for this menu; as in 245, the states 266–269 and 278 are not set in
					// this method.
					InputManageSaveData();
				}

				// 左側タブ移動
				else if (int_state == 266)
				{
					MoveTabToLeft();
				}

				// サム、ヘッダ読み込み
				else if (int_state == 267)
				{
					LoadTabImage();
				}

				// 中央に移動
				else if (int_state == 268)
				{
					MoveTabToCenter();
				}

				// メッセージボックスモード（ロード）
				else if (int_state == 269)
				{
					// Result 2 confirms loading the selected slot, which happens at the end of the
					// fade at 270.
					r = InputMessageBoxYESNO();
					if (r == 1) int_state = 265;
					else if (r == 2) int_state = 270;
				}

				// フェードイン
				else if (int_state == 270)
				{
					int_alpha_back += 5;
					if (int_alpha_back >= 255)
					{
						int_alpha_back = 255;

						//セーブ情報取得
						Program.SaveData tmp_data = GetSaveData(int_top_save_tab, int_sel_save_data);

						// 変数初期化
						int_read_line = tmp_data.int_read_line; // スクリプト読み込み行格納
						int_set_line = tmp_data.int_set_line; // イベント更新行格納
						int_draw_line = tmp_data.int_draw_line; // 表示行格納
						int_draw_char = tmp_data.int_draw_char; // 表示済み文字数格納

						flg_text_fo = tmp_data.flg_text_fo; //メッセージウィンドウフラグを格納
						int_text_alpha = tmp_data.int_text_alpha; //メッセージウィンドウフラグを格納
						int_text_size = tmp_data.int_text_size; //メッセージウィンドウサイズを格納

						str_load_ep = tmp_data.ts; // 読み込み中のセーブファイルを格納

						// BGM effect data is replaced only when the save holds some; SE effect
						// data is always replaced.
						if (tmp_data.bgm_eff != null) DX.bgm_eff = tmp_data.bgm_eff; //BGM、SE
						DX.se_eff = tmp_data.se_eff; //BGM、SE
						int_val = tmp_data.int_val; //セーブ中の変数値を格納
						str_var = tmp_data.str_var; //セーブ中の変数値を格納
						DrawInfo = tmp_data.PI_Draw; // 描写情報を格納
						PrevInfo = tmp_data.PI_Prev; // 事前情報を格納

						DrawPageAll = tmp_data.draw_page_all; //全体描写文章の格納
						DrawPagePass = tmp_data.draw_page_pas; //足りない読み込み行の格納
						NextPage = tmp_data.next_page; // 次のページの読み込み文格納
						PrevPage = tmp_data.prev_page; // 前のページの読み込み文格納
						TransitPage = tmp_data.transit_page; // 格納
						flg_transit_eve_app = tmp_data.transit_eve_app; //♪コマンド取得してるか
						flg_transit_bgm_app = tmp_data.transit_bgm_app; //リピートコマンドを取得済みか

						//サウンドの停止
						for (s = 0; s < DX.bgm.Length; s++) StopSound(0, s);
						for (s = 0; s < DX.se.Length; s++) StopSound(1, s);

						//フォント情報の初期化
						if (int_text_alpha != null) for (s = 0; s < int_text_alpha.Length; s++) int_text_alpha[s] = 0;

						// int_state_keep 270 is neither 131 nor 220, so state 205 moves on to 211
						// without rebuilding NextPage, keeping the restored page.
						int_state_keep = 270;
						int_state = 200;
					}
				}

				// セーブ・ロード終了確認
				else if (int_state == 278)
				{
					// Exit confirmation: result 2 fades in at 279, result 1 returns to input at
					// 265.
					r = InputMessageBoxYESNO();
					if (r == 1) int_state = 265;
					else if (r == 2) int_state = 279;
				}

				// フェードイン
				else if (int_state == 279)
				{
					// After the 51-call fade, int_state_keep 141 returns to the title and only 220
					// or 231 resume play at 200, unlike 259, which accepts 220–239.
					int_alpha_back += 5;
					if (int_alpha_back >= 255)
					{
						int_alpha_back = 255;

						if (!flg_skip_delay)
						{
							// メニュー終了
							if (int_state_keep == 141) int_state = 100;
							else if (int_state_keep == 220 | int_state_keep == 231)
							{
								for (s = 0; s < int_text_alpha.Length; s++) int_text_alpha[s] = 0;
								DrawInfo.alpha_text = 0;

								int_state = 200;
							}

							int_state_keep = 279;
						}
					}
				}

				// ビジー処理
				if (int_state != 100 & int_state_keep != 141 & int_state != 200)
				{
					// The effects are skipped on the call in which int_state has just become 100
					// or 200, and while int_state_keep is 141.
					EffBGM();
					EffSE();
				}
			}

			//====================================================================================================
			// コンフィグ
			//====================================================================================================
			else if (int_state >= 280 & int_state <= 299)
			{
				// 初期設定
				if (int_state == 280)
				{
					// Config screen: it initialises on the first pass, then loads images and
					// sounds before fading out.
					if (int_loop_state == 0) InitializeSettingConfig();

					if (PutLoadingMessage() == 2) int_state = 281; // ステップ2
				}

				// 次要素の読み込み
				else if (int_state == 281)
				{
					r = LoadUseImage(0);
					if (r == 0)
					{
						int_state = 282;
						flg_skip_delay = false;
					}
					else if (r < 0) int_state = 800;
				}

				// サウンド読み込み
				else if (int_state == 282)
				{
					if (int_loop_state == 0) int_loop_wk = 0;

					// Unlike 242, flg_skip_delay is cleared after each successful LoadUseSound, so
					// two successes always start the fade-out.
					r = LoadUseSound();
					if (r == 0)
					{
						flg_skip_delay = false;
						int_loop_wk++;
						if (int_loop_wk >= 2)
						{
							InitializeArrayStr(str_load_progress, "", 0);
							InitializeArrayStr(str_load_string, " ", 0);
							InitializeArrayInt(int_load_progress, 0, 0);
							InitializeArrayInt(int_load_char_cnt, 0, 0);

							int_alpha_back = 255;
							int_state = 283;
						}
					}
				}

				// フェードアウト
				else if (int_state == 283)
				{
					// Alpha falls by 5 per call until it reaches 0.
					int_alpha_back -= 5;
					if (int_alpha_back <= 0)
					{
						int_alpha_back = 0;
						int_state = 284;
					}
				}

				// 読み込み終了
				else if (int_state == 284)
				{
					// Config input runs from state 284.
					InputSettingConfig();
				}

				//====================================================================================================
				// コンフィグ（サブルーチン）
				//====================================================================================================
				// メッセージボックスモード
				else if (int_state == 285)
				{
					// Result 2 goes to 286, where CreateConfigData runs and the config closes
					// through 299; result 1 returns to input.
					r = InputMessageBoxYESNO();
					if (r == 1) int_state = 284;
					else if (r == 2) int_state = 286;
				}

				// セーブ処理
				else if (int_state == 286)
				{
					// セーブデータ初期化
					CreateConfigData();

					// コンフィグ終了
					int_state = 299;
				}

				//====================================================================================================
				// ゲーム中コンフィグ
				//====================================================================================================
				// ゲーム中メッセージボックスモード
				else if (int_state == 298)
				{
					// For the config opened during play, result 2 copies the CDwk working values
					// into the live settings before closing.
					r = InputMessageBoxYESNO();
					if (r == 1) int_state = 284;
					else if (r == 2)
					{
						// 画面モード適用
						if (flg_full_screen != CDwk.full_screen)
						{
							// The display device is rebuilt only when the full-screen choice
							// changed. SetDeviceD3D is followed by a Reset with DX.pp. Windowed
							// mode gets a fixed border, a client size equal to the back buffer and
							// a position of 30,30.
							flg_full_screen = CDwk.full_screen;
							DX.SetDeviceD3D(MainForm, int_win_size, flg_full_screen, out MainForm);
							DX.device_3d.Reset(new[] { DX.pp });

							if (flg_full_screen) MainForm.FormBorderStyle = FormBorderStyle.None;
							else
							{
								MainForm.FormBorderStyle = FormBorderStyle.FixedSingle;
								MainForm.ClientSize = new Size(DX.pp.BackBufferWidth, DX.pp.BackBufferHeight);
								MainForm.Top = 30;
								MainForm.Left = 30;
							}
						}

						// 音量適用
						int_set_volume = CDwk.volume;
						// The new volume is applied through SetMaxVolume and flagged by
						// flg_change_volume.
						SetMaxVolume(int_set_volume);
						flg_change_volume = true;

						// テキストスピード適用
						int_text_sp = CDwk.text_sp;
						// Text speed 0 gives a cycle of 0; otherwise the cycle is 6 minus the
						// speed, so speed 5 gives 1 and speed 1 gives 5.
						if (int_text_sp == 0) int_cycle_text = 0;
						else int_cycle_text = 6 - int_text_sp;

						// オートモードスピード適用
						int_auto_sp = CDwk.auto_sp;
						// The auto cycle scales int_auto_wait by 6 minus the speed. Example: a
						// wait of 10 at speed 2 gives 40.
						int_cycle_auto = int_auto_wait * (6 - int_auto_sp);

						// 既読スキップ
						flg_skip_all = CDwk.skip_all;

						//  コンフィグ終了
						int_state = 299;
					}
				}

				//====================================================================================================
				// コンフィグ終了処理
				//====================================================================================================
				// フェードイン
				else if (int_state == 299)
				{
					// Once alpha reaches 255 and flg_skip_delay is false, int_state_keep 171
					// returns to the title, and 220 or 231 clear the text alpha and resume play at
					// 200. Any other value leaves the state at 299.
					int_alpha_back += 5;
					if (int_alpha_back >= 255)
					{
						int_alpha_back = 255;

						if (!flg_skip_delay)
						{
							switch (int_state_keep)
							{
								case 171: // メニュー終了
									int_state = 100;
									break;
								case 220: // フォルダ中のメニュー終了
								case 231: // オートモード中のメニュー終了
									for (s = 0; s < int_text_alpha.Length; s++) int_text_alpha[s] = 0;
									DrawInfo.alpha_text = 0;

									int_state = 200;
									break;
							}

							int_state_keep = 299;
						}
					}
				}

				// ビジー処理
				if (int_state != 100 & int_state_keep != 171)
				{
					// The effects are skipped on the call in which int_state has just become 100,
					// and while int_state_keep is 171.
					EffBGM();
					EffSE();
				}
			}

			// 戻り値
			return r2;
		}
	}
}
