/*
 * Runs the frame timing, loading screen, background loading and "special" menu screens of a
 * state-driven loop, where the shared field int_state picks the work for each tick.
 * CheckExecuteProcDec or CheckExecuteProcDbl runs first on a tick: it sets flg_skip_quick and
 * flg_skip_delay, advances the cycle counters and resets int_loop_state to 0 whenever int_state
 * has changed. The state methods use int_loop_state == 0 to run their setup once on entry, and
 * they wait for flg_skip_delay to be false before making their final state change. The loaders
 * return 0 when done and a negative value on error, which sends the state to 800. Special
 * dispatches states 400–479 in bands of twenty to the menu, event-CG, BGM and Karte handlers.
 * Encode and DecodeTextFile encrypt and decrypt files with one fixed password.
 */
using System;
using System.Text;
using System.IO;
using System.Threading;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace ad4
{
	public partial class Program
	{
		// 配列初期化（数値）
		private static void InitializeArrayInt(int[] arr, int dat, int dummy_cnt)
		{
			// Fills the first Length - dummy_cnt slots with dat and zeroes the trailing dummy_cnt
			// slots; e.g. Length 5, dummy_cnt 2, dat 7 gives 7,7,7,0,0. With dummy_cnt 0 every
			// slot gets dat; if dummy_cnt exceeds Length the bound is negative and every slot
			// becomes 0.
			for(int i = 0; i < arr.Length; i++)
			{
				if(i < arr.Length - dummy_cnt)	arr[i] = dat;
				else							arr[i] = 0;		// ダミー要素
			}
		}

		// 配列初期化（文字列）
		private static void InitializeArrayStr(string[] arr, string dat, int dummy_cnt)
		{
			// Unlike the int and bool versions, the trailing dummy_cnt slots are not written at
			// all, so they keep whatever they held before.
			for(int i = 0; i < arr.Length; i++)
			{
				if(i < arr.Length - dummy_cnt)	arr[i] = dat;	// ダミー要素はそのまま
			}
		}

		// 配列初期化（フラグ）
		private static void InitializeArrayFlg(bool[] arr, bool dat, int dummy_cnt)
		{
			// Trailing dummy slots are forced to true whatever dat is, so a caller clearing use
			// flags with false still leaves the dummy entries marked; e.g. Length 4, dummy_cnt 1
			// gives false,false,false,true.
			for(int i = 0; i < arr.Length; i++)
			{
				if(i < arr.Length - dummy_cnt)	arr[i] = dat;
				else							arr[i] = true;	// ダミー要素
			}
		}

		// プロシージャ速度の算出１（ディレイ無し）
		private static void CheckExecuteProcDec()
		{
			// プロシージャスキップフラグ初期化
			flg_skip_quick = false;		// 【用途】 ディレイ制御で処理落ちを避けるため
			// Both flags are cleared on every call, so they describe only the current tick;
			// outside states 100–899 they stay false and no counter or timer changes.
			flg_skip_delay = false;		// 【用途】 処理速度調整のため無処理のループをしてもいいかの判断
			// 更新ステートチェック
			if(	int_state >= 100 && int_state <= 899)	// 100 ＜ int_state ＜ 900
			{
				// ループ回数をカウント
				int_loop_all++;
				// 処理前時間測定
				dec_milsec_now = Environment.TickCount;		// 現在時間
				// Elapsed milliseconds since dec_milsec_init; its whole seconds are compared with
				// int_sec_cnt below to detect when a new second has begun.
				dec_milsec_run = dec_milsec_now - dec_milsec_init;
				// ディレイ確認
				if(dec_milsec_now < dec_milsec_next)		// 次の“処理前時間”より測定されたのが早い場合（処理時間が指定秒未満）
				{
					// プロシージャスキップ
					flg_skip_quick = true;			// 処理をスキップする（主に入力受付）
                    // The tick came before the scheduled time: only int_skip_quick counts it, and
                    // the schedule, cycle counters and state history are left untouched, so
                    // skipped ticks never advance animations.
                    int_skip_quick++;
				}
				else	// ディレイしてなければ処理を実行
				{
					// 次の処理前時間を算出
					if(dec_milsec_now > dec_milsec_next + dec_milsec_wait)	// 処理前時間が次の処理前時間を超えた場合（処理時間が指定秒オーバー）
					{
						// 繰り返し回数系のカウント追加処理を実行（2回ループ目に初めて実行される）
						int_loop_proc++;				// プロシージャ経過回数のカウント追加
						int_cycle_next_mark_cnt++;		// 点滅を次に切り替えるタイミングのカウント追加
						int_cycle_text_cnt++;			// テキスト表示の次の処理へのタイミングが来たかの判断に使うカウント追加（テキストの速度指定に使用）
						int_cycle_text_eff_stop_cnt++;	// テキスト表示の次の処理へのタイミングが来たかの判断に使うカウント追加（演出前のタイミング調整に使用）
						int_cycle_text_eff_fi_cnt++;	// テキスト表示の次の処理へのタイミングが来たかの判断に使うカウント追加（演出時の調整に使用）
						int_cycle_text_eff_fo_cnt++;	// テキスト表示の次の処理へのタイミングが来たかの判断に使うカウント追加（演出後の調整に使用）
						int_cycle_bgi_cng_cnt++;		// 背景切替アニメーションの次の処理へのタイミングが来たかの判断に使うカウント追加
						int_cycle_bgi_sam_cnt++;		// 背景配置調整の次の処理へのタイミングが来たかの判断に使うカウント追加
						int_cycle_bgm_cnt++;			// ＢＧＭ処理の次の処理へのタイミングが来たかの判断に使うカウント追加
						// int_cycle_auto_cnt advances only while flg_end_eff_text is true; the
						// other cycle counters advance on every processed tick.
						if(flg_end_eff_text == true) int_cycle_auto_cnt++;
							// 退避用の情報の処理回数情報にカウント追加
						if(PrevInfo.cycle_cha_cnt != null)
						{
							// The per-character cycle counters of PrevInfo and DrawInfo each
							// advance once per processed tick; a null array is skipped.
							for(int j = 0; j < PrevInfo.cycle_cha_cnt.Length; j++)	PrevInfo.cycle_cha_cnt[j]++;
						}
						// 描画情報の処理回数情報にカウント追加
						if(DrawInfo.cycle_cha_cnt != null)
						{
							for(int j = 0; j < DrawInfo.cycle_cha_cnt.Length; j++)	DrawInfo.cycle_cha_cnt[j]++;
						}
						// ループ回数カウンタをリセットしてカウント
						if(int_state != int_state_prev)		int_loop_state = 0;		else int_loop_state++;		// ループ回数カウンタリセット（ステート別）
						if(int_sub_state != int_sub_state_prev)	int_loop_sub_state = 0;	else int_loop_sub_state++;	// ループ回数カウンタリセット（ステート詳細別）
						// The previous values are saved only on processed ticks, so a state change
						// made during a skipped tick is still seen on the next processed one.
						int_state_prev = int_state;			// 前ループ用のステート記録
						int_sub_state_prev = int_sub_state;	// 前ループ用のステート詳細記録
						// この繰り返しのディレイ確認
						//（時間超過によりディレイ制御ができないが、処理を溜め込まないように毎ループ処理を挟む）
						flg_skip_delay = true;				// ディレイに関わらず無処理のループをする
                        // Late by more than one interval. Within the same whole second the
                        // schedule moves on by just one dec_milsec_wait and only the process count
                        // rises, so the backlog is worked off over several ticks; e.g. wait 16,
                        // next 1000, now 1040: 1040 > 1016, next becomes 1016, still behind, so
                        // the next tick catches up again.
                        int_skip_delay++;
						// 次ディレイ開始時間をセット／フレームレート計測
						if((int)(dec_milsec_run/1000)<=int_sec_cnt)	// 処理前の計測時間系も指定秒以内
						{
							// ディレイ開始時間算出
							//（指定秒のまま加算するだけだと処理先行になりフレームレートに出るため）
							dec_milsec_next = dec_milsec_next + dec_milsec_wait;
							// フレームレートカウント
							int_fps_proc_wk++;
						}
						else		// 前ループでの計測時間系は指定秒を超えたら
						{
							// ディレイ制御しない
							flg_skip_delay = false;
							// 計測時間系が指定秒以上にならないよう調整
							dec_milsec_next = dec_milsec_now + dec_milsec_wait;
							// 描画のフレームレートカウント
							int_fps_draw++;
							// フレームレート測定値確定
							int_fps_proc = int_fps_proc_wk;
							// A new second has begun: the schedule is rebased to now + wait,
							// dropping the backlog, and flg_skip_delay is cleared. The working
							// counts are published and restart at 1 to count this tick, and
							// int_sec_cnt takes the new whole second.
							int_fps_proc_wk = 1;				// プロシージャの値は１で初期化
							int_fps_draw = int_fps_draw_wk;
							int_fps_draw_wk = 1;				// ドローの値も１で初期化
							// 計測時間系のセット
							int_sec_cnt = (int)(dec_milsec_run/1000);
						}
					}
					else	// 処理前時間が次の処理前時間内だったら（ディレイの必要あり）
					{
						// 繰り返し回数系のカウント追加処理を実行（上記と同じ）
						int_loop_proc++;
						// On time, or late by at most one interval: the same counter updates as in
						// the late branch, but flg_skip_delay stays false and the schedule always
						// advances by exactly one interval from the previous target, keeping a
						// steady cadence.
						int_cycle_next_mark_cnt++;
						int_cycle_text_cnt++;
						int_cycle_text_eff_stop_cnt++;
						int_cycle_text_eff_fi_cnt++;
						int_cycle_text_eff_fo_cnt++;
						int_cycle_bgi_cng_cnt++;
						int_cycle_bgi_sam_cnt++;
						int_cycle_bgm_cnt++;
						if(flg_end_eff_text == true) int_cycle_auto_cnt++;
						// 退避用の情報の処理回数情報にカウント追加
						if(PrevInfo.cycle_cha_cnt != null)
						{
							for(int j=0; j<PrevInfo.cycle_cha_cnt.Length; j++)	PrevInfo.cycle_cha_cnt[j]++;
						}
						// 描画情報の処理回数情報にカウント追加
						if(DrawInfo.cycle_cha_cnt != null)
						{
							for(int j=0; j<DrawInfo.cycle_cha_cnt.Length; j++)	DrawInfo.cycle_cha_cnt[j]++;
						}
						// ループ回数カウンタをリセットしてカウント（上記と同じ）
						if(int_state != int_state_prev)		int_loop_state = 0;		else int_loop_state++;	// ループ回数カウンタリセット（ステート別）
						if(int_sub_state != int_sub_state_prev)	int_loop_sub_state = 0;	else int_loop_sub_state++;	// ループ回数カウンタリセット（ステート詳細別）
						int_state_prev = int_state;			// 前ループ用のステート記録
						int_sub_state_prev = int_sub_state;	// 前ループ用のステート詳細記録
						// この繰り返しのディレイ確認
						// （ないとギッチリ詰めて実行してしまうので入れて処理を隙間あけるようにしている）
						// 次ディレイ開始時間をセット
						dec_milsec_next = dec_milsec_next + dec_milsec_wait;
						// フレームレート計測
						if((int)(dec_milsec_run/1000)<=int_sec_cnt)	// 処理前の計測時間系も指定秒以内
						{
							// フレームレートカウント
							int_fps_proc_wk++;
							// Here both the process and the draw working counts rise, while in the
							// late branch only the process count does.
							int_fps_draw_wk++;
						}
						else		// 前ループでの計測時間系は指定秒を超えたら
						{
							// 計測時間系のフレームレートカウントはしない
							// フレームレート測定値確定
							int_fps_proc = int_fps_proc_wk;
							// The new-second rollover differs from the late branch: the schedule
							// has already moved on by one interval, so it is not rebased to now.
							int_fps_proc_wk = 1;				// プロシージャの値は１で初期化
							int_fps_draw = int_fps_draw_wk;
							int_fps_draw_wk = 1;				// ドローの値も１で初期化
							// 計測時間系のセット
							int_sec_cnt = (int)(dec_milsec_run/1000);
						}
					}
				}
			}
		}

		// プロシージャ速度の算出２（ディレイ有り）
		private static void CheckExecuteProcDbl()
		{
			// プロシージャスキップフラグ初期化
			flg_skip_quick = false;		// 【用途】 ディレイ制御で処理落ちを避けるため
			// Same steps as CheckExecuteProcDec, reading and writing the dbl_ timing fields
			// instead. It shares all counters, fps fields and skip flags with that method, so
			// calling both in one tick would advance every counter twice.
			flg_skip_delay = false;		// 【用途】 処理速度調整のため無処理のループをしてもいいかの判断
			// 更新ステートチェック
			if(	int_state >= 100 && int_state <= 899)	// 100 ＜ int_state ＜ 900
			{
				// ループ回数をカウント
				int_loop_all++;
				// 処理前時間測定
				dbl_milsec_now = Environment.TickCount;		// 現在時間
				// Elapsed milliseconds since dbl_milsec_init; it drives the whole-second fps
				// rollover in the same way as the dec_ version.
				dbl_milsec_run = dbl_milsec_now - dbl_milsec_init;
				// ディレイ確認
				if(dbl_milsec_now < dbl_milsec_next)		// 次の“処理前時間”より測定されたのが早い場合（処理時間が指定秒未満）
				{
					// プロシージャスキップ
					flg_skip_quick = true;			// 処理をスキップする（主に入力受付）
                    int_skip_quick++;
				}
				else	// ディレイしてなければ処理を実行
				{
					// 次の処理前時間を算出
					if(dbl_milsec_now > dbl_milsec_next + dbl_milsec_wait)	// 処理前時間が次の処理前時間を超えた場合（処理時間が指定秒オーバー）
					{
						// 繰り返し回数系のカウント追加処理を実行（2回ループ目に初めて実行される）
						int_loop_proc++;				// プロシージャ経過回数のカウント追加
						int_cycle_next_mark_cnt++;		// 点滅を次に切り替えるタイミングのカウント追加
						int_cycle_text_cnt++;			// テキスト表示の次の処理へのタイミングが来たかの判断に使うカウント追加（テキストの速度指定に使用）
						int_cycle_text_eff_stop_cnt++;	// テキスト表示の次の処理へのタイミングが来たかの判断に使うカウント追加（演出前のタイミング調整に使用）
						int_cycle_text_eff_fi_cnt++;	// テキスト表示の次の処理へのタイミングが来たかの判断に使うカウント追加（演出時の調整に使用）
						int_cycle_text_eff_fo_cnt++;	// テキスト表示の次の処理へのタイミングが来たかの判断に使うカウント追加（演出後の調整に使用）
						int_cycle_bgi_cng_cnt++;		// 背景切替アニメーションの次の処理へのタイミングが来たかの判断に使うカウント追加
						int_cycle_bgi_sam_cnt++;		// 背景配置調整の次の処理へのタイミングが来たかの判断に使うカウント追加
						int_cycle_bgm_cnt++;			// ＢＧＭ処理の次の処理へのタイミングが来たかの判断に使うカウント追加
						if(flg_end_eff_text == true) int_cycle_auto_cnt++;
							// 退避用の情報の処理回数情報にカウント追加
						if(PrevInfo.cycle_cha_cnt != null)
						{
							for(int j = 0; j < PrevInfo.cycle_cha_cnt.Length; j++)	PrevInfo.cycle_cha_cnt[j]++;
						}
						// 描画情報の処理回数情報にカウント追加
						if(DrawInfo.cycle_cha_cnt != null)
						{
							for(int j = 0; j < DrawInfo.cycle_cha_cnt.Length; j++)	DrawInfo.cycle_cha_cnt[j]++;
						}
						// ループ回数カウンタをリセットしてカウント
						if(int_state != int_state_prev)		int_loop_state = 0;		else int_loop_state++;		// ループ回数カウンタリセット（ステート別）
						if(int_sub_state != int_sub_state_prev)	int_loop_sub_state = 0;	else int_loop_sub_state++;	// ループ回数カウンタリセット（ステート詳細別）
						int_state_prev = int_state;			// 前ループ用のステート記録
						int_sub_state_prev = int_sub_state;	// 前ループ用のステート詳細記録
						// この繰り返しのディレイ確認
						//（時間超過によりディレイ制御ができないが、処理を溜め込まないように毎ループ処理を挟む）
						flg_skip_delay = true;				// ディレイに関わらず無処理のループをする
                        // Late by more than one interval: flg_skip_delay permits an idle pass. The
                        // dbl_ schedule catches up one interval per tick until a new second
                        // rebases it.
                        int_skip_delay++;
						// 次ディレイ開始時間をセット／フレームレート計測
						if((int)(dbl_milsec_run/1000)<=int_sec_cnt)	// 処理前の計測時間系も指定秒以内
						{
							// ディレイ開始時間算出
							//（指定秒のまま加算するだけだと処理先行になりフレームレートに出るため）
							dbl_milsec_next = dbl_milsec_next + dbl_milsec_wait;
							// フレームレートカウント
							int_fps_proc_wk++;
						}
						else		// 前ループでの計測時間系は指定秒を超えたら
						{
							// ディレイ制御しない
							flg_skip_delay = false;
							// 計測時間系が指定秒以上にならないよう調整
							dbl_milsec_next = dbl_milsec_now + dbl_milsec_wait;
							// 描画のフレームレートカウント
							int_fps_draw++;
							// フレームレート測定値確定
							int_fps_proc = int_fps_proc_wk;
							int_fps_proc_wk = 1;				// プロシージャの値は１で初期化
							int_fps_draw = int_fps_draw_wk;
							int_fps_draw_wk = 1;				// ドローの値も１で初期化
							// 計測時間系のセット
							int_sec_cnt = (int)(dbl_milsec_run/1000);
						}
					}
					else	// 処理前時間が次の処理前時間内だったら（ディレイの必要あり）
					{
						// 繰り返し回数系のカウント追加処理を実行（上記と同じ）
						int_loop_proc++;
						int_cycle_next_mark_cnt++;
						int_cycle_text_cnt++;
						int_cycle_text_eff_stop_cnt++;
						int_cycle_text_eff_fi_cnt++;
						int_cycle_text_eff_fo_cnt++;
						int_cycle_bgi_cng_cnt++;
						int_cycle_bgi_sam_cnt++;
						int_cycle_bgm_cnt++;
						if(flg_end_eff_text == true) int_cycle_auto_cnt++;
						// 退避用の情報の処理回数情報にカウント追加
						if(PrevInfo.cycle_cha_cnt != null)
						{
							for(int j=0; j<PrevInfo.cycle_cha_cnt.Length; j++)	PrevInfo.cycle_cha_cnt[j]++;
						}
						// 描画情報の処理回数情報にカウント追加
						if(DrawInfo.cycle_cha_cnt != null)
						{
							for(int j =0; j<DrawInfo.cycle_cha_cnt.Length; j++)	DrawInfo.cycle_cha_cnt[j]++;
						}
						// ループ回数カウンタをリセットしてカウント（上記と同じ）
						if(int_state != int_state_prev)		int_loop_state = 0;		else int_loop_state++;	// ループ回数カウンタリセット（ステート別）
						if(int_sub_state != int_sub_state_prev)	int_loop_sub_state = 0;	else int_loop_sub_state++;	// ループ回数カウンタリセット（ステート詳細別）
						int_state_prev = int_state;			// 前ループ用のステート記録
						int_sub_state_prev = int_sub_state;	// 前ループ用のステート詳細記録
						// この繰り返しのディレイ確認
						// （ないとギッチリ詰めて実行してしまうので入れて処理を隙間あけるようにしている）
						// 次ディレイ開始時間をセット
						dbl_milsec_next = dbl_milsec_next + dbl_milsec_wait;
						// フレームレート計測
						if((int)(dbl_milsec_run/1000)<=int_sec_cnt)	// 処理前の計測時間系も指定秒以内
						{
							// フレームレートカウント
							int_fps_proc_wk++;
							int_fps_draw_wk++;
						}
						else		// 前ループでの計測時間系は指定秒を超えたら
						{
							// 計測時間系のフレームレートカウントはしない
							// フレームレート測定値確定
							int_fps_proc = int_fps_proc_wk;
							int_fps_proc_wk = 1;				// プロシージャの値は１で初期化
							int_fps_draw = int_fps_draw_wk;
							int_fps_draw_wk = 1;				// ドローの値も１で初期化
							// 計測時間系のセット
							int_sec_cnt = (int)(dbl_milsec_run/1000);
						}
					}
				}
			}
		}

		// Device Lost Eventハンドラ
		private static void DeviceLost(Object sender, EventArgs e)
		{
		}

		// Device Reset Eventハンドラ
		private static void DeviceReset(Object sender, EventArgs e)
		{
		}

		// 最大ボリューム設定
		private static void SetMaxVolume(int set_vol)
		{
			// Maps a setting of 0–5 onto int_volume: 0 gives -10000, marked as silent; any other
			// value loses 500 per step below 5; e.g. 5 → 0, 3 → -1000, 1 → -2000.
			if(set_vol == 0)	int_volume = -10000;				// 無音
			else				int_volume = -500*(5 - set_vol);
		}

		// ボリューム変更
		private static int ChangeVolume(int vol)
		{
			int set_volume = 0;

			// The cases are tried in order. A max setting of 0 forces -10000 for any vol. vol
			// -10000 stays -10000, and vol 0 returns int_volume from SetMaxVolume. Any other vol
			// is scaled by int_set_volume/5.0 and truncated toward zero; e.g. vol -2000 with
			// setting 3 gives -1200.
			if(int_set_volume == 0)				set_volume = -10000;	// 最大ボリューム設定が「0」の場合
			else if(vol == -10000)				set_volume = -10000;	// 無音にする場合
			else if(vol == 0)					set_volume = int_volume;		// 変更無しの場合
			else								set_volume = (int)(vol * (int_set_volume/5.0));	// ボリューム変更に最大ボリューム設定を絡める場合
			return set_volume;
		}

		// ----------------------------------------------------------------------
		// _*ファイル暗号化ほか
		// _Encodeメソッド
		public static void Encode(string infile, string outfile)
		{
			// キーを生成する
			byte[] byt_key;                                    //生成されたキーが入れられる
			byte[] byt_vec;                                    //生成されたベクトルが入れられる
			string str_pass = "PASSWORD_PLACEHOLDER";      //パスワードに使われる文字列
			System.Security.Cryptography.RijndaelManaged rijndael =
				new System.Security.Cryptography.RijndaelManaged();

			// Key and IV both come from this fixed string, passed with the algorithm's own KeySize
			// and BlockSize. DecodeTextFile repeats the same call with the same string, which is
			// what lets it read files written here.
			DX.GenerateKeyFromPassword(
				str_pass,
				rijndael.KeySize,
				rijndael.BlockSize,
				out byt_key,
				out byt_vec);

			// Key and IV are assigned before CreateEncryptor so the transform is built with them
			// rather than with the randomly generated defaults.
			rijndael.Key = byt_key;
			rijndael.IV = byt_vec;

			// ファイルを暗号化して保存するFileStream
			FileStream fileOut = new FileStream(outfile, FileMode.Create, FileAccess.Write);

			System.Security.Cryptography.ICryptoTransform encryptor =
				rijndael.CreateEncryptor();

			// CryptStreamオブジェクトの作成
			System.Security.Cryptography.CryptoStream cst =
				new System.Security.Cryptography.CryptoStream(
					fileOut,
					encryptor,
					System.Security.Cryptography.CryptoStreamMode.Write);
			// 暗号化するファイルを開くFileStream
			FileStream fileIn = new FileStream(infile, FileMode.Open, FileAccess.Read);

			// ファイルから読み取り、暗号化する
			byte[] bytData = new byte[1024];
			int intSize;  //ReadメソッドとWriteメソッドの戻り値（読み取ったバイト数）
			// Plain bytes pass through the CryptoStream in 1024-byte chunks, and intSize limits
			// the write to the bytes actually read. The final block is padded when the stream
			// closes, so even an empty input produces one encrypted block.
			while ((intSize = fileIn.Read(bytData, 0, bytData.Length)) > 0)
			{
				// データを暗号化して書き込む
				cst.Write(bytData, 0, intSize);
			}

			// 閉じる
			fileIn.Close();
			// cst is closed before fileOut because closing the CryptoStream writes the final
			// padded block into fileOut; with the order reversed, that block would not reach the
			// file.
			cst.Close();
			encryptor.Dispose();
			fileOut.Close();
		}

		// DecodeTextFileメソッド
		private static string[] DecodeTextFile(string infile, string outfile)
		{
			// キーを生成する
			byte[] byt_key;                             //生成されたキーが入れられる
			byte[] byt_vec;                             //生成されたベクトルが入れられる
			// Must match the string used in Encode; with a different one, the derived key and IV
			// differ and the padding check fails when decrypting.
			string str_pass = "PASSWORD_PLACEHOLDER"; //パスワードに使われる文字列
			System.Security.Cryptography.RijndaelManaged rijndael =
				new System.Security.Cryptography.RijndaelManaged();

			DX.GenerateKeyFromPassword(
				str_pass,
				rijndael.KeySize,
				rijndael.BlockSize,
				out byt_key,
				out byt_vec);

			rijndael.Key = byt_key;
			rijndael.IV = byt_vec;

			// ファイルに保存された暗号文を復号するFileStream
			FileStream infileStream = new FileStream(infile, FileMode.Open, FileAccess.Read);

			System.Security.Cryptography.ICryptoTransform decryptor =
				rijndael.CreateDecryptor();

			// CryptoStreamオブジェクトの作成
			System.Security.Cryptography.CryptoStream cst =
				new System.Security.Cryptography.CryptoStream(
					infileStream,
					decryptor,
					System.Security.Cryptography.CryptoStreamMode.Read);

			// 復号されたファイルを保存するFileStream
			if(outfile != "")
			{
				// With a non-empty outfile, the decrypted bytes are read from cst in 1024-byte
				// chunks and written to a new file, which overwrites any existing one.
				FileStream outfileStream = new FileStream(outfile, FileMode.Create, FileAccess.Write);

				// ファイルをCryptoStreamから読み取り、保存する
				byte[] bytData = new byte[1024];
				int intSize;  //ReadメソッドとWriteメソッドの戻り値（読み取ったバイト数）
				while ((intSize = cst.Read(bytData, 0, bytData.Length)) > 0)
				{
					outfileStream.Write(bytData, 0, intSize);
				}

				// 閉じる
				outfileStream.Close();
			}

			// 復号した文章を行単位で取得
			System.Collections.ArrayList arraylist = new System.Collections.ArrayList();
			// The decrypted text is decoded as code page 932, and lines are read from the same
			// CryptoStream.
			StreamReader sr = new StreamReader(cst, Encoding.GetEncoding(932));
			arraylist.Add(sr.ReadLine());
			// ReadLine returns null at end of stream. The loop keeps appending until the element
			// it just added is null, so the list always ends in exactly one null, which the copy
			// below drops by using Count - 1. E.g. three lines give four entries and a
			// three-element result, and an empty text gives an empty array.
			for(int i = 0; arraylist[i] != null; i++) arraylist.Add(sr.ReadLine());

			string[] sub_proc = new string[arraylist.Count - 1];
			for(int i = 0; i < arraylist.Count - 1; i++) sub_proc[i] = (string)arraylist[i];

			// 閉じる
			cst.Close();
			// The CryptoStream is closed before the decryptor is disposed and the file stream is
			// closed.
			decryptor.Dispose();
			infileStream.Close();

			return sub_proc;
		}
		// _*ファイル暗号化ほか
		// ----------------------------------------------------------------------

		// ロード画面メッセージ設定左側
		private static void SetLoadingMessageLeft(string title,
										string line_a="", string line_b="", string line_c="")
		{
			// 見出しと文章に背景色が分かる程度に一文字「半角スペース」を追加
			if(title == "")	title = " ";
			if(line_a == "")	line_a = " ";
			if(line_b == "")	line_b = " ";
			if(line_c == "")	line_c = " ";

			// 左側の文字列配列数をセット
			int line_length = 4;

			// 左側の配列の初期化
			str_load_string[0] = title;
			// Rows 0–3 of str_load_string hold the left panel: the title and then three lines.
			// Their progress text, progress values and typed-character counts at indexes 0–3 are
			// reset so typing starts again.
			str_load_string[1] = line_a;
			str_load_string[2] = line_b;
			str_load_string[3] = line_c;
			for(int i = 0; i < line_length; i++)
			{
				str_load_progress[i] = "";
				int_load_char_cnt[i] = 0;
				int_load_progress[i] = 0;
			}
		}

		// ロード画面メッセージ設定右側
		private static void SetLoadingMessageRight(string title,
										string line_a, string line_b="", string line_c="", string line_d="")
		{
			// 見出しと文章に背景色が分かる程度に一文字「半角スペース」を追加
			if(line_a == "")	line_a = " ";
			if(line_b == "")	line_b = " ";
			if(line_c == "")	line_c = " ";
			if(line_d == "")	line_d = " ";

			// 右側の文字列配列数をセット
			int line_length = 5;

			// 配列の初期化
			str_load_string[4] = title;
			// Rows 4–8 hold the right panel, with the title at 4. Unlike the left version, an
			// empty title is not replaced by a space and stays empty.
			str_load_string[5] = line_a;
			str_load_string[6] = line_b;
			str_load_string[7] = line_c;
			str_load_string[8] = line_d;
			// The loop runs four times: it clears str_load_progress and int_load_progress at
			// indexes 0–3 and int_load_char_cnt at 5–8. Index 4, the right title, is cleared after
			// the loop.
			for(int i = 0; i < line_length - 1; i++)
			{
				str_load_progress[i] = "";
				int_load_progress[i] = 0;
				int_load_char_cnt[i + 5] = 0;
			}
			int_load_char_cnt[4] = 0;
			// ダミー要素以外の初期化
			int_file_cnt = 0;
			int_load_file_cnt_sys = 0;	// 現在ロード完了したシステム画像数
			int_load_file_cnt_cha = 0;	// 現在ロード完了した画像数（立ち絵）
			int_load_file_cnt_bgi = 0;	// 現在ロード完了した画像数（背景）
			int_load_file_cnt_bgm = 0;	// 現在ロード完了したＢＧＭ数
			int_load_file_cnt_se = 0;	// 現在ロード完了したＳＥ数
			// The per-category loaded-file counters restart at 0 for the new loading screen.
			int_load_sp_dummy = 100;	// ゲージＭＡＸ値ダミー
		}

		// ロード画面メッセージ掻き出し設定
		private static int PutLoadingMessage()
		{
			// Returns 0 while text is still being typed, 1 when every row is fully shown but this
			// is an idle delay pass, and 2 when every row is shown on a normal pass.
			int end_flg = 0;

			// 文字数カウント
			for(int i = 0; i < str_load_string.Length - 5; i++)
			{
				if((str_load_string[i].Length > 0))
				{
					// Row 0 gains one character per call. Each later left row starts only once the
					// row above is complete, giving a line-by-line typewriter effect; e.g. a
					// one-character title fills on the first call and row 1 begins on the next.
					if (i == 0)	 int_load_char_cnt[i] = int_load_char_cnt[i] + 1;
					// 文字数制限の初期化だけではうまく行かず＋改定が面倒だったので左側だけ特別処理で対処（右は面倒・・）
					else
					{
						if(int_load_char_cnt[i-1] >= str_load_string[i-1].Length)
						{
							int_load_char_cnt[i] = int_load_char_cnt[i] + 1;
						}
					}
				}
				// The count is clamped to the row length so a completed row stops growing; the
				// completion test below compares the two for equality.
				if(int_load_char_cnt[i] >= str_load_string[i].Length)	int_load_char_cnt[i] = str_load_string[i].Length;
			}

			// ループ回数が偶数だったら
			if(int_loop_state % 2 == 0)
			{
				// 右側の文字数カウント
				for(int i = 4; i < str_load_string.Length; i++)
				{
					// Right rows advance only on even int_loop_state, so they type at half the
					// left speed. Row 4 starts at once, and rows 5–8 each wait for the row above.
					if((str_load_string[i].Length > 0))
					{
						if(i == 4) int_load_char_cnt[i] = int_load_char_cnt[i] + 1;
						else
						{
							if(int_load_char_cnt[i-1] >= str_load_string[i-1].Length)
							{
								int_load_char_cnt[i] = int_load_char_cnt[i] + 1;
							}
						}
					}
					if(int_load_char_cnt[i] >= str_load_string[i].Length)	int_load_char_cnt[i] = str_load_string[i].Length;
				}

				// 文字列出力終了（文字配列の数とカウント合計値）確認チェック
				int		int_complete_cnt = 0;
				for(int i = 0; i < str_load_string.Length; i++)
				{
					// The check runs only on even ticks. end_flg becomes 1 when the number of
					// complete rows equals int_load_char_cnt.Length, which requires every row of
					// str_load_string to be full and both arrays to have the same length.
					if(int_load_char_cnt[i] == str_load_string[i].Length)
					{
						int_complete_cnt++;
					}
					if(int_complete_cnt == int_load_char_cnt.Length)	end_flg = 1;
				}
			}

			// 出力完了していたら
			if(end_flg == 1)
			{
				// ロード画面出力中（スキップ有りの判断もココ）
				if(flg_skip_delay == false)		end_flg = 2;		// ディレイ制御の無処理のループでない場合
			}

			return end_flg;
		}

		// メモリ確認
		private static void GetUseMemory(string str)
		{
			// GetTotalMemory(false) returns the current managed heap size without waiting for a
			// collection; the str label is not used in the method.
			long gc_total_memory = GC.GetTotalMemory(false);
		}

		private static void BGwork_DoWork(Object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			// Loops until flg_BGworker is true. States 100–109 and 200–204 clear it at the start
			// of each pass, so the worker keeps polling int_state; any other state leaves it true
			// and the loop ends after one pass.
			bool flg_BGworker = true;

			do
			{
				// ステート別処理
				if(int_state >= 100 && int_state <= 109)		// 非サブスレッドロード処理
				{
					flg_BGworker = false;
					// With a non-zero int_state_keep, the worker spins until flg_drawing is false.
					// On the first such visit it then sets state 110 and raises flg_circle_skip,
					// and on later visits it sets 120, then leaves the loop.
					if(int_state_keep != 0)
					{
						if(flg_circle_skip == false)
						{
							while(!flg_BGworker){
								if(flg_drawing == false)
								{
									flg_BGworker = true;
									int_state = 110;	// 全画像終了ステートへ
									flg_init_load = false;   // ロード状態を未終了へ
								}
							}
							flg_circle_skip = true;
						}
						else
						{
							while(!flg_BGworker){
								if(flg_drawing == false)
								{
									flg_BGworker = true;
									int_state = 120;	// 全画像終了ステートへ
									flg_init_load = false;   // ロード状態を未終了へ
								}
							}
						}
						flg_skip_delay = false;		// ディレイ実行
						break;
					}
					else
					{
						// ステート別タスク
						if(int_state == 101)		// システム画像ロード
						{
							// A result of 0 moves on, and a negative result sends the state to
							// 800. Any positive result leaves int_state at 101, so the next pass
							// calls LoadUseImage(0) again.
							int result = LoadUseImage(0);		// システム画像ロード
							if(result == 0)			// ロード完了していたら
							{
								// ディレイ制御無視
								GetUseMemory("システム画像読み込み");
								if(int_state_keep == 0)
								{
									int_load_ts_cnt = 0;
									int_state = 102;		// ＤＢ・セーブデータファイルロードステートへ
								}
								else
								{
									int_state = 103;	// 全画像ロードステートへ
								}
								flg_skip_delay = false;		// ディレイ実行
							}
							else if(result < 0)
							{
								// エラー終了へ
								int_state = 800;
							}
						}
						else if(int_state == 102)	// ＤＢ・セーブデータファイルロード
						{
							string[] files = Directory.GetFiles("./objects/dat/", "*.dat");	// ディレクトリ内のDatファイルを参照
							int file_real = files.Length;
							// file_real counts the .dat files whose path contains neither env nor
							// glb. Each save found adds round(100/file_real) percent, capped at
							// 100; e.g. 7 files give 14 each. With no such files the step stays
							// 100.
							for(int i = 0; i < files.Length; i++)	if((files[i].IndexOf("env") >= 0)||(files[i].IndexOf("glb") >= 0)) file_real--;
							int file_percent = 100;
							if(file_real > 0) file_percent = (int)Math.Round((100.0/(double)file_real));
							for(int i = 1; i <= 10; i++)	// セーブファイル番号
							{
								for(int j = 1; j <= 10; j++)	// ページ番号
								{
									if(File.Exists("./objects/dat/" + i.ToString("00") + j.ToString("00") + ".dat"))
									{
										// Save number i and page j map to slot (i-1)*10 + (j-1),
										// which covers 0–99; e.g. file 0302.dat goes to slot 21.
										int k = ((i - 1) * 10 + (j - 1));	// 配列番号
										SD[k] = GetSaveData(i, j);			// セーブデータ取得
										int_load_progress[1] = int_load_progress[1] + file_percent;
										if(int_load_progress[1] >= 100)	int_load_progress[1] = 100;
									}
								}
							}
							int_load_progress[1] = 100;		// もし１００％到達できてなかったら追加
							flg_skip_delay = false;		// ディレイ実行
							// Progress row 3 is stepped from 0 to 99 with 5 ms sleeps, about half
							// a second, before being set to 100.
							for(int	i = 0; i < 100; i++)
							{
								int_load_progress[3] = i;
								Thread.Sleep(5);
							}
							int_load_progress[3] = 100;	// もし１００％到達できてなかったら追加
							// Spins until all rows but one are fully typed. The worker never
							// advances int_load_char_cnt itself, so this waits on
							// PutLoadingMessage being called elsewhere.
							int count = 0;
							do
							{
								count = 0;
								for(int i = 0; i < str_load_string.Length; i++)
								{
									if(int_load_char_cnt[i] == str_load_string[i].Length)	count = count + 1;
								}
							}while(count < int_load_char_cnt.Length - 1);
							// 終了
							int_state = 103;	// 全画像ロードステートへ
							flg_BGworker = true;
						}
					}
				}
				else if(int_state >= 200 && int_state <= 204)		// 非サブスレッドロード処理
				{
					flg_BGworker = false;
					// When returning from int_state_keep 259, 279, 299 or 479, no loading is done:
					// the worker waits for flg_drawing to be false, then moves to state 205 and
					// exits.
					if(int_state_keep == 259 || int_state_keep == 279 || int_state_keep == 299 || int_state_keep == 479)
					{
						flg_BGworker = false;
						while(!flg_BGworker){
							if(flg_drawing == false)
							{
								flg_BGworker = true;
								int_state = 205;	// 全画像終了ステートへ
								flg_init_load = false;   // ロード状態を未終了へ
							}
						}
						flg_skip_delay = false;		// ディレイ実行
						break;
					}

					// ステート別タスク
					int result = 0;
					// Only state 203 does work in this range; in states 200–202 flg_BGworker stays
					// false and the worker keeps polling.
					if(int_state == 203)		// 立ち絵・背景ロード
					{
						result = LoadUseImage(2);		// 立ち絵・背景画像ロード
						if(result == 0)			// ロード完了していたら
						{
							// ディレイ制御無視
							GetUseMemory("立ち絵・背景画像読み込み");
							flg_skip_delay = false;	// ディレイ実行
							// Progress rows 2 and 3 are each filled from 0 to 99 with 5 ms sleeps,
							// about one second in total.
							for(int	i = 2; i < 4; i++)
							{
								for(int k = 0; k < 100; k++)
								{
									int_load_progress[i] = k;
									Thread.Sleep(5);
								}
								int_load_progress[i] = 100;		// もし１００％到達できてなかったら追加
							}
							int count = 0;
							do
							{
								count = 0;
								for(int i = 0; i < str_load_string.Length; i++)
								{
									if(int_load_char_cnt[i] == str_load_string[i].Length)	count = count + 1;
								}
							}while(count < int_load_char_cnt.Length);
							// Unless int_state_keep is 131, the finished text stays on screen for
							// one second before state 204 ends the worker loop.
							if(int_state_keep != 131)	Thread.Sleep(1000);	// 出力後に1秒停止
							// 終了
							int_state = 204;	// 全画像ロードステートへ
							flg_BGworker = true;
						}
						else if(result < 0)
						{
							// エラー終了へ
							int_state = 800;
						}
					}
				}
			}while(!flg_BGworker);
		}


		//====================================================================================================================
		//＜＜＜ブロック＞＞＞


		private static int Special()
		{
			// end_flg is never changed, so Special always returns 0. The bands 400–419, 420–439,
			// 440–459 and 460–479 choose the handler, and any other state does nothing.
			int end_flg = 0;

			if((int_state >= 400)&&(int_state <= 419))		SpecialMenu();
			else if((int_state >= 420)&&(int_state <= 439))	SpecialEventCG();
			else if((int_state >= 440)&&(int_state <= 459))	SpecialBGM();
			else if((int_state >= 460)&&(int_state <= 479))	SpecialKarte();

			return end_flg;
		}

		//＜＜＜ブロック＞＞＞
		//====================================================================================================================


		//＜＜＜ブロック＞＞＞
		// ＴＴメニュー処理
		private static void SpecialMenu()
		{
			int	result = 0;
			// ステート別処理

			// 処理開始
			if(int_state == 400)
			{
				// 初期化
				if(int_loop_state == 0)
				{
					// Setup runs only on the first processed tick in state 400, because the timing
					// routine resets int_loop_state when the state changes.
					InitializeSpecialMenu();
				}
				// データ取得
				int_state = 401;
			}
			else if(int_state == 401)		// 画像ロード
			{
				// 初期画像ロード
				result = LoadUseImage(0);		// 初期画像ロード
				// A positive result keeps the state at 401, so loading is retried on the next
				// tick.
				if(result == 0)				// ロード完了していたら
				{
					// 次のステートへ
					int_state = 402;
					// ディレイ制御有効
					flg_skip_delay = false;
				}
				// エラー
				else if(result < 0)			// ロードエラー
				{
					int_state = 800;		// エラー終了
				}
			}
			else if(int_state == 402)		// 音声ロード
			{
				// 初期化
				if(int_loop_state == 0)
				{
					int_loop_wk = 0;
				}

				result = LoadUseSound();		// 音声ロード
				if(result == 0)				// ロード完了していたら
				{
					// ディレイ制御有効
					flg_skip_delay = false;
					// ロード画面初期化
					InitializeArrayStr(str_load_progress	, ""   , 0);
					// Once sounds are loaded, every loading-screen array is reset with a dummy
					// count of 0: rows become a single space and all counts become 0.
					InitializeArrayStr(str_load_string	, " " , 0);
					InitializeArrayInt(int_load_progress	, 0, 0);
					InitializeArrayInt(int_load_char_cnt	, 0, 0);

					int_alpha_back = 255;
					int_state = 403;			// 次のステートへ
				}
			}
			else if(int_state == 403)		// フェードイン
			{
				// 非表示へ変更
				int_alpha_back = int_alpha_back - 5;		// 指定の値ずつ変更
				// Alpha falls by 5 per processed tick, so the fade from 255 to 0 takes 51 ticks.
				if(int_alpha_back <= 0)		// 背景が非表示になったら
				{
					int_alpha_back = 0;						// 背景表示値を０にして処理以外を表示させない
					int_state = 404;						// 二度呼ばれないようにする必要があるため処理実行後に次のステートへ
				}
			}
			else if(int_state == 404)		// 入力受付
			{
				// 入力処理
				InputSpecialMenu();
			}
			else if(int_state == 405)		// キャンセル確認
			{
				// 入力処理
				result = InputMessageBoxYESNO();
				// 1 returns to input state 404 and 2 starts the fade-out; any other result leaves
				// state 405 so the box is asked again on the next tick.
				if(result == 1)
				{
					// 単純キャンセル
					int_state = 404;
				}
				else if(result == 2)
				{
					// 全体をキャンセル
					int_alpha_back = 0;
					// Alpha is reset to 0 so the fade-out climbs from fully transparent to 255 in
					// 51 ticks.
					int_state = 406;
				}
			}
			else if(int_state == 406)		// フェードアウト
			{
				// 見えるようにする
				int_alpha_back = int_alpha_back + 5;		// 指定の値ずつ変更
				if(int_alpha_back >= 255)	// 背景が表示になったら
				{
					int_alpha_back = 255;					// 背景表示値を上範囲最大値にして処理以外を表示させない
					// The jump to 420 waits for a tick where flg_skip_delay is false, so it is not
					// made on an idle catch-up pass; until then alpha stays at 255.
					if(flg_skip_delay == false)
					{
						int_state = 420;	// イベント鑑賞へ
					}
				}
			}
			else if(int_state == 407)		// キャンセル確認
			{
				// 入力処理
				result = InputMessageBoxYESNO();
				// States 407/408 lead to the BGM room at 440 and 409/410 to state 460, with the
				// same confirm-then-fade handling as 405/406.
				if(result == 1)
				{
					// 単純キャンセル
					int_state = 404;
				}
				else if(result == 2)
				{
					// 全体をキャンセル
					int_alpha_back = 0;
					int_state = 408;
				}
			}
			else if(int_state == 408)		// フェードアウト
			{
				// 見えるようにする
				int_alpha_back = int_alpha_back + 5;		// 指定の値ずつ変更
				if(int_alpha_back >= 255)	// 背景が表示になったら
				{
					int_alpha_back = 255;					// 背景表示値を上範囲最大値にして処理以外を表示させない
					if(flg_skip_delay == false)
					{
						int_state = 440;	// 音楽鑑賞へ
					}
				}
			}
			else if(int_state == 409)		// キャンセル確認
			{
				// 入力処理
				result = InputMessageBoxYESNO();
				if(result == 1)
				{
					// 単純キャンセル
					int_state = 404;
				}
				else if(result == 2)
				{
					// 全体をキャンセル
					int_alpha_back = 0;
					int_state = 410;
				}
			}
			else if(int_state == 410)		// フェードアウト
			{
				// 見えるようにする
				int_alpha_back = int_alpha_back + 5;		// 指定の値ずつ変更
				if(int_alpha_back >= 255)	// 背景が表示になったら
				{
					int_alpha_back = 255;					// 背景表示値を上範囲最大値にして処理以外を表示させない
					if(flg_skip_delay == false)
					{
						int_state = 460;	// Ｋａｒｔｅへ
					}
				}
			}
			else if(int_state == 418)		// キャンセル確認
			{
				// 入力処理
				result = InputMessageBoxYESNO();
				if(result == 1)
				{
					// 単純キャンセル
					int_state = 404;
				}
				else if(result == 2)
				{
					// 全体をキャンセル
					int_alpha_back = 0;
					int_state = 419;
				}
			}
			else if(int_state == 419)		// メニューを閉める
			{
				int_alpha_back = int_alpha_back + 5;
				if(int_alpha_back >= 255)
				{
					int_alpha_back = 255;
					if(flg_skip_delay == false)
					{
						// Leaving for state 100 clears the special-button image flag that
						// SetUseData_SpecialMenu set.
						int_state = 100;						// サブ初期スレッドロードステートへ
						flg_use_tex_sys[EVE_SIZE_SL + 0] = false;	// [SP*]			特殊ボタン静止画
					}
				}
			}
		}

		/// <summary>
		/// Sets the loading text, clears the menu selection, marks the assets this screen needs,
		/// and only then calls DisposeUnuseImage, so the use flags are already set when that call
		/// runs.
		/// </summary>
		private static void InitializeSpecialMenu()
		{
			// ロード画面初期化
			SetLoadingMessageLeft ("cd ./SpecialObjects."						,
				"A current directory is changed to the SpecialObjects."					,
				"After a shift, please select the items you wish to watch."			);
			SetLoadingMessageRight("NowLoading..."								,
				"category_A：　　　　　　　　　　"							,
				"",
				"",
				"category_B：　　　　　　　　　　"							);


			// セレクト変数を初期化
			str_sel_sp_menu = "";
			flg_sel_cancel = false;

			// 使用ファイ変数を設定
			SetUseData_SpecialMenu();

			// 不要なの画像（と立ち絵・背景）を除外
			DisposeUnuseImage();
		}

		/// <summary>
		/// All character, background, BGM and SE use flags are cleared, with trailing dummy slots
		/// left true. The load arrays use fixed dummy counts of 2 and 1. Then only the
		/// special-button image and the first three SE slots are marked.
		/// </summary>
		private static void SetUseData_SpecialMenu()
		{
			InitializeArrayFlg(flg_use_tex_cha			, false, int_dummy_cha_cnt);
			InitializeArrayFlg(flg_use_tex_bgi			, false, int_dummy_bgi_cnt);
			InitializeArrayFlg(flg_use_tex_cha_load	, false, 2);
			InitializeArrayFlg(flg_use_tex_bgi_load	, false, 1);
			InitializeArrayFlg(flg_use_bgm				, false, int_dummy_bgm_cnt);
			InitializeArrayFlg(flg_use_se					, false, int_dummy_se_cnt);
			InitializeArrayFlg(flg_use_bgm_load		, false, 1);
			InitializeArrayFlg(flg_use_se_load			, false, 1);

			flg_use_tex_sys[EVE_SIZE_SL + 0] = true;	// [SP*]			特殊ボタン静止画
			// The image is marked in use and its load flag is cleared.
			flg_use_tex_sys_load[EVE_SIZE_SL + 0] = false;	// [SP*]			特殊ボタン静止画

			flg_use_se[EVE_SE_SL + 0] = true;	// [SE*]				ＳＥ／クリック音
			flg_use_se[EVE_SE_SL + 1] = true;	// [SE*]				ＳＥ／カーソル移動
			flg_use_se[EVE_SE_SL + 2] = true;	// [SE*]				ＳＥ／カーソルで選択
		}
		// ＴＴメニュー処理
		//＜＜＜ブロック＞＞＞


		//＜＜＜ブロック＞＞＞
		// ＥＣＧ処理
		private static void SpecialEventCG()
		{
			int	result = 0;

			// ステート別処理

			// 処理開始
			if(int_state == 420)
			{
				// 初期化
				if(int_loop_state == 0)
				{
					InitializeSpecialEventCG();
				}
				// データ取得
				int_state = 421;
			}
			else if(int_state == 421)		// 画像ロード
			{
				// 初期画像ロード
				result = LoadUseImage(0);		// 初期画像ロード
				// Both loads must return 0 in the same tick to move on. If the system images are
				// done but state 2 is still loading, the next tick calls LoadUseImage(0) again
				// before LoadUseImage(2).
				if(result == 0)				// ロード完了していたら
				{
					// ロード開始
					result = LoadUseImage(2);		// 立ち絵・背景画像ロード
					if(result == 0)			// ロード完了していたら
					{
						// 次のステートへ
						int_state = 422;
						// ディレイ制御有効
						flg_skip_delay = false;
					}
					// エラー
					else if(result < 0)			// ロードエラー
					{
						int_state = 800;		// エラー終了
					}
				}
				// エラー
				else if(result < 0)			// ロードエラー
				{
					int_state = 800;		// エラー終了
				}
			}
			else if(int_state == 422)		// 音声ロード
			{
				// 初期化
				if(int_loop_state == 0)
				{
					int_loop_wk = 0;
				}

				result = LoadUseSound();		// 音声ロード
				if(result == 0)				// ロード完了していたら
				{
					// ディレイ制御有効
					flg_skip_delay = false;
					// ロード画面初期化
					InitializeArrayStr(str_load_progress	, ""   , 0);
					InitializeArrayStr(str_load_string	, " " , 0);
					InitializeArrayInt(int_load_progress	, 0, 0);
					InitializeArrayInt(int_load_char_cnt	, 0, 0);

					int_alpha_back = 255;
					int_state = 423;			// 次のステートへ
				}
			}
			else if(int_state == 423)		// フェードイン
			{
				// 非表示へ変更
				int_alpha_back = int_alpha_back - 5;		// 指定の値ずつ変更
				if(int_alpha_back <= 0)		// 背景が非表示になったら
				{
					int_alpha_back = 0;						// 背景表示値を０にして処理以外を表示させない
					int_state = 424;						// 二度呼ばれないようにする必要があるため処理実行後に次のステートへ
				}
			}
			else if(int_state == 424)		// 入力受付
			{
				// 入力処理
				InputSpecialEventCG();
			}
			else if(int_state == 425)		// 再生
			{
				// Left click or Enter plays SE slot 1, and right click or Z plays SE slot 2. Each
				// sets its keep flag so the same press is not handled again, and all four return
				// to state 424.
				if(flg_click[0] == true && flg_clickkeep[0] == false)	// マウス左
				{
					flg_clickkeep[0] = true;
					PlaySound(1, EVE_SE_SL + 1);	// ＳＥ
					// 次へ
					int_state = 424;
					// The selected picture index is mapped to a tex_bgi index that skips 30: 0–29
					// stay the same and 30 or above shift up by one, e.g. 30 → 31. That entry is
					// disposed when playback ends.
					int i = int_sel_sp_eve_pic;
					if(i >= 30) i = i + 1;
					DX.tex_bgi[i].Dispose();
				}
				else if(flg_keys[13] == true && flg_keyskeep[13] == false)				// エンターキー
				{
					flg_keyskeep[13] = true;
					PlaySound(1, EVE_SE_SL + 1);	// ＳＥ
					// 次へ
					int_state = 424;
					int i = int_sel_sp_eve_pic;
					if(i >= 30) i = i + 1;
					DX.tex_bgi[i].Dispose();
				}
				else if(flg_click[1] == true && flg_clickkeep[1] == false)	// マウス右
				{
					flg_clickkeep[1] = true;
					PlaySound(1, EVE_SE_SL + 2);	// ＳＥ
					// 前へ
					int_state = 424;
					int i = int_sel_sp_eve_pic;
					if(i >= 30) i = i + 1;
					DX.tex_bgi[i].Dispose();
				}
				else if(flg_keys[16] == true && flg_keyskeep[16] == false)			// Ｚキー
				{
					flg_keyskeep[16] = true;
					PlaySound(1, EVE_SE_SL + 2);	// ＳＥ
					// 前へ
					int_state = 424;
					int i = int_sel_sp_eve_pic;
					if(i >= 30) i = i + 1;
					DX.tex_bgi[i].Dispose();
				}
			}
			else if(int_state == 426)		// 次へ：ページ送り
			{
				// ステートを保留して指定値まで移動
				int_posx_sp_eve_page_top = int_posx_sp_eve_page_top + 2*int_loop_state;
				int_posx_sp_eve_page_sec = int_posx_sp_eve_page_sec + 2*int_loop_state;
				if(int_posx_sp_eve_page_top > 1280)
				{
					int_posx_sp_eve_page_top = 0;
					int_posx_sp_eve_page_sec = 0;
					int_sel_sp_eve_page--;
					int_state = 424;							// 待機ステートへ
				}
			}
			else if(int_state == 427)		// 次へ：ページ送り
			{
				// メニューを閉める
				int_alpha_back = int_alpha_back + 5;
				if(int_alpha_back >= 255)
				{
					int_alpha_back = 255;
					// States 427 and 429 fade the cover to opaque, change int_sel_sp_eve_page,
					// then return to 420, which runs InitializeSpecialEventCG and the loads again.
					if(flg_skip_delay == false)
					{
						int_sel_sp_eve_page--;
						int_state = 420;							// 再初期化ステートへ
					}
				}
			}
			else if(int_state == 428)		// 戻る：ページ送り
			{
				// ステートを保留して指定値まで移動
				int_posx_sp_eve_page_top = int_posx_sp_eve_page_top - 2*int_loop_state;
				int_posx_sp_eve_page_sec = int_posx_sp_eve_page_sec - 2*int_loop_state;
				// The backward slide shrinks both offsets by the same growing step and ends when
				// the second offset goes below 0; both are then reset to 0.
				if(int_posx_sp_eve_page_sec < 0)
				{
					int_posx_sp_eve_page_top = 0;
					int_posx_sp_eve_page_sec = 0;
					int_sel_sp_eve_page++;
					int_state = 424;							// 待機ステートへ
				}
			}
			else if(int_state == 429)		// 戻る：ページ送り
			{
				// メニューを閉める
				int_alpha_back = int_alpha_back + 5;
				if(int_alpha_back >= 255)
				{
					int_alpha_back = 255;
					if(flg_skip_delay == false)
					{
						int_sel_sp_eve_page++;
						int_state = 420;							// 再初期化ステートへ
					}
				}
			}
			else if(int_state == 438)		// キャンセル確認
			{
				result = InputMessageBoxYESNO();
				// 入力処理
				if(result == 1)
				{
					// 単純キャンセル
					int_state = 424;
				}
				else if(result == 2)
				{
					// 全体をキャンセル
					int_alpha_back = 0;
					int_state = 439;
				}
			}
			else if(int_state == 439)		// メニューを閉める
			{
				int_alpha_back = int_alpha_back + 5;
				if(int_alpha_back >= 255)
				{
					int_alpha_back = 255;
					if(flg_skip_delay == false)
					{
						int_state = 400;						// メニューステートへ
						// Leaving for the menu clears the event-CG image flag set by
						// SetUseData_SpecialEventCG.
						flg_use_tex_sys[EVE_SIZE_SL + 1] = false;	//【EC*】					イベントＣＧ用
					}
				}
			}
		}

		private static void InitializeSpecialEventCG()
		{
			// ロード画面初期化
			SetLoadingMessageLeft ("find -name \"*.image\"."							,
				"The background image file which can be appreciated is searched."	,
				"Will be the location of the corresponding overlay"					,
				"by selecting the thumbnail of your selection.");
			SetLoadingMessageRight("NowLoading...",
				"category_A：　　　　　　　　　　"							,
				"",
				"",
				"category_B：　　　　　　　　　　"							);

			// 現在表示している背景画像をインデックスにセット（無い場合はとりあえず１番目。現状ないけど）
			int_sel_sp_eve_pic = 0;
			// The top page starts at offset 0 and the second page one screen width to the right,
			// at 1280. The page slides in states 426 and 428 move both offsets together.
			int_posx_sp_eve_page_top = 0;
			int_posx_sp_eve_page_sec = 1280;

			// セレクト変数を初期化
			flg_sel_cancel = false;
			flg_sel_arrow_next = false;
			flg_sel_arrow_prev = false;

			// 使用ファイ変数を設定
			SetUseData_SpecialEventCG();

			// 不要なの画像（と立ち絵・背景）を除外
			DisposeUnuseImage();
		}

		/// <summary>
		/// Unlike the menu version, the BGM and SE flags are not cleared here, so earlier SE marks
		/// remain. This version adds SE slots 4 and 5 to the first three.
		/// </summary>
		private static void SetUseData_SpecialEventCG()
		{
			InitializeArrayFlg(flg_use_tex_cha			, false, int_dummy_cha_cnt);
			InitializeArrayFlg(flg_use_tex_bgi			, false, int_dummy_bgi_cnt);
			InitializeArrayFlg(flg_use_tex_cha_load	, false, 2);
			InitializeArrayFlg(flg_use_tex_bgi_load	, false, 1);

			flg_use_tex_sys[EVE_SIZE_SL + 1] = true;	//【EC*】					イベントＣＧ用
			flg_use_tex_sys_load[EVE_SIZE_SL + 1] = false;	//【EC*】					イベントＣＧ用

			flg_use_se[EVE_SE_SL + 0] = true;	// [SE*]				ＳＥ／クリック音
			flg_use_se[EVE_SE_SL + 1] = true;	// [SE*]				ＳＥ／カーソル移動
			flg_use_se[EVE_SE_SL + 2] = true;	// [SE*]				ＳＥ／カーソルで選択
			flg_use_se[EVE_SE_SL + 4] = true;	// [SE*]				ＳＥ／キャンセル音
			flg_use_se[EVE_SE_SL + 5] = true;	// [SE*]
		}
		// ＥＣＧ処理
		//＜＜＜ブロック＞＞＞


		//＜＜＜ブロック＞＞＞
		// ＢＧＭ処理
		private static void SpecialBGM()
		{
			int	result = 0;

			// ステート別処理

			// 処理開始
			if(int_state == 440)
			{
				// 初期化
				if(int_loop_state == 0)
				{
					// Setup runs only on the first processed tick of state 440; the next state is
					// set in the same tick.
					InitializeSpecialBGM();
				}
				// データ取得
				int_state = 441;
			}
			else if(int_state == 441)		// 画像ロード
			{
				// 初期画像ロード
				result = LoadUseImage(0);		// 初期画像ロード
				if(result == 0)				// ロード完了していたら
				{
					// 次のステートへ
					int_state = 442;
					// ディレイ制御有効
					flg_skip_delay = false;
				}
				// エラー
				else if(result < 0)			// ロードエラー
				{
					int_state = 800;		// エラー終了
				}
			}
			else if(int_state == 442)		// 音声ロード
			{
				// 初期化
				if(int_loop_state == 0)
				{
					int_loop_wk = 0;
				}

				// int_loop_wk was cleared on the first tick of this state. LoadUseSound is called
				// each tick until it returns 0.
				result = LoadUseSound();		// 音声ロード
				if(result == 0)				// ロード完了していたら
				{
					// ディレイ制御有効
					flg_skip_delay = false;
					// ロード画面初期化
					InitializeArrayStr(str_load_progress	, ""   , 0);
					InitializeArrayStr(str_load_string	, " " , 0);
					InitializeArrayInt(int_load_progress	, 0, 0);
					InitializeArrayInt(int_load_char_cnt	, 0, 0);

					int_alpha_back = 255;
					int_state = 443;			// 次のステートへ
				}
			}
			else if(int_state == 443)		// フェードイン
			{
				// 非表示へ変更
				int_alpha_back = int_alpha_back - 5;		// 指定の値ずつ変更
				if(int_alpha_back <= 0)		// 背景が非表示になったら
				{
					int_alpha_back = 0;						// 背景表示値を０にして処理以外を表示させない
					int_state = 444;						// 二度呼ばれないようにする必要があるため処理実行後に次のステートへ
				}
			}
			else if(int_state == 444)		// 入力受付
			{
				// 入力処理
				InputSpecialBGM();
			}
			else if(int_state == 458)		// キャンセル確認
			{
				// 入力処理
				result = InputMessageBoxYESNO();
				// 1 returns to input state 444 and 2 starts the closing fade; any other result
				// asks again on the next tick.
				if(result == 1)
				{
					// 単純キャンセル
					int_state = 444;
				}
				else if(result == 2)
				{
					// 全体をキャンセル
					int_alpha_back = 0;
					int_state = 459;
				}
			}
			else if(int_state == 459)		// メニューを閉める
			{
				int_alpha_back = int_alpha_back + 5;
				if(int_alpha_back >= 255)
				{
					int_alpha_back = 255;
					if(flg_skip_delay == false)
					{
						int_state = 400;						// メニューステートへ
						// Leaving the BGM room clears its image flag and calls StopSound(0, i) for
						// every index of flg_transit_bgm.
						flg_use_tex_sys[EVE_SIZE_SL + 2] = false;	//【BM*】					ＢＧＭ用

						// 鳴っているBGMを止める
						for(int	i = 0; i < flg_transit_bgm.Length; i++)	StopSound(0, i);
					}
				}
			}
		}
		// ＢＧＭ処理
		//＜＜＜ブロック＞＞＞
	}
}
