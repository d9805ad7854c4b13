/*
 * Holds the static state of the main class and drives game startup. ProcInit advances int_state
 * one step per call: window-size choice, config and global data loading, Direct3D device creation,
 * showing the window, dummy image and sound loading, and event creation. Failures are parked in
 * the 900s. DrawInit presents a black frame during the loading states. InputTitlecircle and
 * InputTitleMenu turn edge-triggered mouse and key input into return codes; each
 * flg_keys/flg_keyskeep and flg_click/flg_clickkeep pair makes a held key or button count once.
 * LoadAllTS reads the .bin files under ./objects/sys20/ into the TS jagged array one file per
 * call, while LoadTS parses one named file into PlayTS, both feeding comma fields to the GetTS_
 * parsers in a fixed order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Windows.Forms;

using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.AudioVideoPlayback;
using Microsoft.DirectX.DirectSound;
using Device = Microsoft.DirectX.Direct3D.Device;


namespace ad4
{
	public partial class Program
	{
		/*
			実行状態管理 flg_drawing
			ウィンドウサイズ int_win_size
			デバッグモード flg_debug
			
			状態遷移 int_state,int_state_prev
			サブ状態遷移 int_sub_state,int_sub_state_prev
			
			現在時間 dbl_milsec_now
			初期時間 dbl_milsec_init
			実行時間 dbl_milsec_run
			待ち時間 dbl_milsec_wait
			次回時間 dbl_milsec_next
			
			フレーム管理 int_cnt_frm
			
			スキップ状態 int_skip_sub	0=停止 1=やや高速 2=高速
			
			除外リスト レ点
			名前変更リスト レ点
		*/
		
		
		//レ実行状態管理
		
		private static bool flg_drawing;
        //レウィンドウサイズ
        private static int int_win_size;
        //レデバッグモード
        private static bool flg_debug;
		//レdebugコマンドでFPS表示
		private static bool flg_debug_fps;
		//2バッファ機能
		private static bool flg_double;
		//青い画面の状況
		private static bool flg_dead;
		//高速スキップフラグ
		private static bool flg_skip_quick;
		//ｳｪｲﾄ無しスキップフラグ
		private static bool flg_skip_delay;
		
		//レ状態遷移
		private static int int_state;
		private static int int_state_prev;
		private static int int_state_keep;
        //2歩以上前の状態を格納
        //サブ状態遷移
        private static int int_sub_state;
        private static int int_sub_state_prev;
        private static int int_sub_state_keep;
		
		//レ現在時間
		private static double dbl_milsec_init;
		//初期時間
		private static double dbl_milsec_now;
		//実行時間
		private static double dbl_milsec_run;
		//待ち時間
		private static double dbl_milsec_wait;
		//次回時間
		private static double dbl_milsec_next;
		private static decimal dec_milsec_init;
		private static decimal dec_milsec_now;
		private static decimal dec_milsec_run;
		private static decimal dec_milsec_wait;
		private static decimal dec_milsec_next;
		
		private static int int_loop_all;
		private static int int_loop_state;
		private static int int_loop_sub_state;
		private static int int_loop_proc;
		private static int int_loop_wk;
		
		private static int int_skip_quick;
		private static int int_skip_delay;
		
		//レFPSカウンタ
		private static int int_fps_proc;
		//処理
		private static int int_fps_proc_wk;
		//描画
		private static int int_fps_draw;
		//描画
		private static int int_fps_draw_wk;
		//１秒カウンタ
		private static int int_sec_cnt;
		//ｵｰﾄﾓｰﾄﾞ用
		//レ文章表示ｽﾋﾟｰﾄﾞ
		private static int int_cycle_text;
		//文章表示のウェイト
		private static int int_cycle_text_cnt;
		//文章表示ウェイト
		private static int int_cycle_text_keep;
		//文章表示ｳｪｲﾄ一時保管
		//文章停止効果
		private static int int_cycle_text_eff_stop;
		private static int int_cycle_text_eff_stop_cnt;
		//文章フェードイン
		private static int int_cycle_text_eff_fi;
		private static int int_cycle_text_eff_fi_cnt;
		//文章フェードアウト
		private static int int_cycle_text_eff_fo;
		private static int int_cycle_text_eff_fo_cnt;
		//レﾈｸｽﾄﾏｰｸ
		private static int int_cycle_next_mark;
		private static int int_cycle_next_mark_cnt;
		
		//レBGI差分変更空間
		private static int int_cycle_bgi_cng;
		private static int int_cycle_bgi_cng_cnt;
		//ﾚBGIｼｰﾝｻﾝﾌﾟﾙ
		private static int int_cycle_bgi_sam;
		private static int int_cycle_bgi_sam_cnt;
		//BGMフェード用
		private static int int_cycle_bgm;
		private static int int_cycle_bgm_cnt;
		
		//レauto状態の始動
		private static int int_auto_wait;
		//auto状態の感覚
		private static int int_cycle_auto;
		//auto状態のカウント
		private static int int_cycle_auto_cnt;
		
		//レマウスポインタ座標X
		private static int int_mouse_posx;
		//ﾏｳｽﾎﾟｲﾝﾀ座標Y
		private static int int_mouse_posy;
		
		//レ︙︙︙︙︙︙ファイル数カウント︙︙︙︙︙︙︙︙︙
		private static int int_file_cnt;
		//絵システムロード分
		private static int int_load_file_cnt_sys;
		//レ立絵ロード分
		private static int int_load_file_cnt_cha;
		//レ背景ロード分
		private static int int_load_file_cnt_bgi;
		//レBGMロード分
		private static int int_load_file_cnt_bgm;
		//レSEロード分
		private static int int_load_file_cnt_se;
		//ﾚ画像ロード時の画像読み込み用ダミー
		private static int int_load_sp_dummy;
		//レ初期画像ロードフラグ
		private static bool flg_init_load;
		
		//レ背景α値
		private static int int_alpha_back;
		//ベースグラフィックのα値
		private static int int_alpha_base;
		//レタイトルメニューα値
		private static int int_alpha_title;
		
		//レタイトル選択項目
		private static string str_sel_title_menu;
		
		//レ丸印の点滅スキップ用
		private static bool flg_circle_skip;
		
		//レフラグ表示設定
		private static bool flg_flag;
		//ﾚスペシャルメニュー表示設定
		private static bool flg_special;
		
		//レスペシャル時のタイトル選択項目
		private static int int_title_menu_sp;
		
		//レ証明中に一つ前に戻る
		private static bool flg_sel_cancel;
		
		//レ選択証明テキスト
		private static string str_sel_mes;
		
		//ﾚ左クリック持ち上げタイミングリセット用
		private static string str_sel_left_click;
		private static int int_posx_left_click;
		
		//レオート設定
		private static bool flg_auto;
		//レオート線α値
		private static int int_alpha_auto;
		//レauto線λ用
		private static int int_auto_cnt;
		//レオートセーブ時の暗転
		private static bool flg_auto_fi;
		
		//レスキップ設定
		private static bool flg_skip;
		//ﾚSKIPのボタンの押下
		private static bool flg_skip_btn;
		
		//レフラグ更新検知
		private static bool flg_special_upd,flg_karte_menu_upd,flg_flag_upd;
		
		//レスキップ中のフラグに関わるメニューボタンフェードイン処理
		//レフラグアップデート
		//レスペシャルアップデート
		//レカルテアップデート
		
		//レスペシャルメニュー
		private static string str_sel_sp_menu;
		//レ選択スペシャルイベントページ
		private static int int_sel_sp_eve_page;
		//ﾚ選択スペシャルイベント絵
		private static int int_sel_sp_eve_pic;
		//レスペシャルのページ用カウンタ(トップページ)
		private static int int_posx_sp_eve_page_top;
		//レスペシャルのページ用カウンタ(セカンドページ)
		private static int int_posx_sp_eve_page_sec;
		//レ選択中枠の定期発光
		private static bool flg_sel_sp_eve_draw;
		//レｽﾍﾟｼｬﾙ押し込み防止用ｶﾅｼﾓｸ(ﾈｸｽﾄﾍﾟｰｼﾞ)
		private static bool flg_sel_arrow_next;
		//ﾚｽﾍﾟｼｬﾙ押し込み防止用ｶﾅｼﾓｸ(ﾌﾟﾚﾋﾞｳｽﾍﾟｰｼﾞ)
		private static bool flg_sel_arrow_prev;
		//ﾚﾌﾗｯｼｭ防止用UPD(ｽﾍﾟｼｬﾙｲﾍﾞﾝﾄ)
		private static bool flg_transit_eve_upd;
		//ﾚｽﾍﾟｼｬﾙBGMの選択
		private static int int_sel_sp_bgm;
		//ﾚｽﾍﾟｼｬﾙBGMの情報
		private static int int_play_sp_bgm;
		//ﾚﾌﾗｯｼｭ防止用UPD(ｽﾍﾟｼｬﾙBGM)
		private static bool flg_transit_bgm_upd;
		
		//レスぺキャラカルテ選択キャラ
		private static int int_sel_sp_kar_cha;
		//ﾚキャラカルテ選択範囲（先頭）
		private static int int_top_sp_kar_cha;
		//ﾚキャラカルテ選択範囲（終点）
		private static int int_sec_sp_kar_cha;
		//ﾚキャラカルテ選択ページ（先頭）
		private static int int_top_sp_kar_page;
		//ﾚキャラカルテ選択ページ（次頁）
		private static int int_sec_sp_kar_page;
		//ﾚキャラカルテページ用カウンタ
		private static int int_posx_sp_kar_page;
		//カルテの描画上限値
		private static int[] int_kar_page_draw_max;
		//ﾚキャラカルテ解除条件（先頭）
		private static string[] str_top_sp_kar_text;
		//ﾚキャラカルテ解除条件（次頁）
		private static string[] str_sec_sp_kar_text;
		//カルテ文字配列を見失わないように
		private static string[][][] str_kar_text;
		//キャラカルテの解除状態ﾌﾗｯｼｭ防止用UPD
		private static bool flg_transit_kar_text_upd;
		//ﾌﾗｯｼｭ防止用キャラカルテUPD発動
		private static string[] str_transit_kar_cha;
		//ﾌﾗｯｼｭ防止用UPDの追加ｸﾗｽを記載したもの
		private static UpdKarte[] AddKarte;
		
		//レ設定メニュー
		private static string str_sel_config_menu;
		//ﾚ設定時の画面表示
		private static string str_sel_config_screen;
		private static int int_sel_config_volume;
		//ﾚ文章表示スピード
		private static int int_sel_config_text_sp;
		//ﾚオート設定時のスピード
		private static int int_sel_config_auto_sp;
		private static string str_sel_config_skip;
		
		
		
		//レ選択セーブ時の処理
		private static bool flg_sel_save;
		
		//設定値
		//レフルスクリーン表示
		private static bool flg_full_screen;
		//ﾚ音量
		private static int int_set_volume;
		private static int int_set_volume_keep;
		//ﾚ音量の変化をShellに渡すﾌﾗｯｸﾞ
		private static bool flg_change_volume;
		//ﾚ音量実値
		private static int int_volume;
		//ﾚ文章表示スピード
		private static int int_text_sp;
		//ﾚオートスピード
		private static int int_auto_sp;
		//ﾚスキップの確認モード
		private static bool flg_skip_all;
		
		//セーブ・ロード
		private static int int_open_save_tab;		//ｾｰﾌﾞﾀﾌﾞ開閉
		private static int int_top_save_tab;		//先頭ｾｰﾌﾞﾀﾌﾞﾋﾟｯｸｱｯﾌﾟ
		private static int int_wk_save_tab;			//一時保管ｾｰﾌﾞﾀﾌﾞﾋﾟｯｸｱｯﾌﾟ
		private static int int_wk_save_state;		//一時保存用
		private static int int_sel_save_tab;		//選択ｾｰﾌﾞﾀﾌﾞﾋﾟｯｸｱｯﾌﾟ
		private static int int_sel_save_data;		//選択ｾｰｰﾌﾞﾃﾞｰﾀﾋﾟｯｸｱｯﾌﾟ
		private static int int_sel_save_del;		//ｾｰﾌﾞﾃﾞｰﾀ削除ﾋﾟｯｸｱｯﾌﾟ
		
		private static TextBox TBcomment;				//ｾｰﾌﾞｺﾒﾝﾄ
		
		//レ特別な情報で解決するためのカウンタ
		//[][][] まず配列数文ループで引っ張り出し、それを配列数分ループするために加えて[]を付け足している。
		
		//レロードの際に確認しながらクリアに持っていくためのカウンタ
		private static int int_load_ts_cnt;	//タイムシート
		
		//画像ダミー確認画素数用カウンタ
		private static int int_dummy_sys_cnt;		//システム
		private static int int_dummy_bgi_cnt;		//背景
		private static int int_dummy_cha_cnt;		//キャラ
		
		//音用
		private static int int_dummy_bgm_cnt;		//BGM
		private static int int_dummy_se_cnt;		//SE
		
		
		//レ表示中の実行時タイムシートに情報を保存
		private static int int_draw_next_mark;
		//ﾚ改ﾍﾟｰｼﾞマークの有無の表記
		private static bool flg_next_mark;
		//ﾚ同人識別用ｺｰﾄﾞﾍﾞｰﾙ
		private static string str_sel_no;
		//レ変数名
		private static string[] str_var;
		//ﾚ変数に持たせる値
		private static int[] int_val;
		//ﾚﾌﾗｯｼｭ防止用UPD(BGI)
		private static int int_transit_page;
		//ﾚ現在の行数(記述)
		private static int int_read_line;
		//ﾚ現在の行数(記入)
		private static int int_set_line;
		//ﾚ現在の行数(描画用)
		private static int int_draw_line;
		//ﾚ現在の文字数(描画用)
		private static int int_draw_char;
		//レキャラ文章のα値
		private static int[] int_text_alpha;
		//ﾚキャラ文章の大きさ
		private static int[] int_text_size;
		//ﾚフェードアウト用フラグ
		private static bool[] flg_text_fo;
		//行終了演出
		private static bool flg_end_eff_text;
		private static bool flg_end_eff_text_fo;
		private static bool flg_end_eff_text_stop;
		private static bool flg_end_eff_cha;
		private static bool flg_end_eff_bgi;
		private static bool flg_end_eff_se;
		//描画中
		private static bool flg_draw_text;
		private static bool flg_draw_text_win;
		//ロード用キーワード
		private static string str_load_ep;
		
		//オート条件調整用
		private static bool flg_can_input;
		private static bool flg_first_line;
		
		//キー押下
		private static int InputTitlecircle()
		{
			// Returns 1 only on the call where a left click or key code 13 (Enter) is down and its
			// keep flag is still clear. Setting the keep flag marks it consumed, so holding the
			// button returns 0 until that flag is cleared again. The click is tested first, so if
			// both arrive together only the click is consumed and the Enter press stays pending
			// for a later call.
			int flg = 0;
			
			//画像範囲選択
			//画面内クリック
			//マウスDOWN
			if(flg_click[0]==true && flg_clickkeep[0]==false)
			{
				flg_clickkeep[0]=true;
				flg = 1;
			}
			//決定キー
			else if(flg_keys[13]==true && flg_keyskeep[13]==false)
			{
				flg_keyskeep[13]=true;
				flg = 1;
			}
			
			return flg;
		}
		
		//タイトルメニュー選択
		private static int InputTitleMenu()
		{
			// Returns 0 unless an item is confirmed this call. The highlighted item lives in
			// str_sel_title_menu and is decided by where the mouse is, so keyboard input works by
			// moving the real cursor rather than by setting the selection directly.
			int flg_trans = 0;
			
			//カーソル更新
			GetPointerPosition();
			
			//マウスが選択域内に入った時の処理
			//START
			if(int_mouse_posx>=107*DX.dbl_zoom && int_mouse_posx<=356*DX.dbl_zoom
			  && int_mouse_posy>=435*DX.dbl_zoom && int_mouse_posy<=453*DX.dbl_zoom)
			{
				//ステータスが更新された時のみ実施
				if(str_sel_title_menu!="start")
				{
					// Hit boxes are in 1280x720 layout units scaled by DX.dbl_zoom. At zoom 0.8
					// the START box spans x 85.6–284.8 and y 348–362.4. Sound 90 plays only when
					// the selection changes, so resting on an item plays it once.
					str_sel_title_menu = "start";
					PlaySound(1,90);
				}
			}
			//LOAD
			else if(int_mouse_posx>=391*DX.dbl_zoom && int_mouse_posx<=590*DX.dbl_zoom
			  && int_mouse_posy>=435*DX.dbl_zoom && int_mouse_posy<=453*DX.dbl_zoom)
			{
				//ステータスが更新された時のみ実施
				if(str_sel_title_menu!="load")
				{
					str_sel_title_menu = "load";
					PlaySound(1,90);
				}
			}
			//FLAG
			else if(int_mouse_posx>=623*DX.dbl_zoom && int_mouse_posx<=1182*DX.dbl_zoom
			  && int_mouse_posy>=435*DX.dbl_zoom && int_mouse_posy<=453*DX.dbl_zoom)
			{
				//フラグが有効の場合は
				if(flg_flag)
				{
					//ステータスが更新された時のみ実施
					if(str_sel_title_menu!="flag")
					{
						// FLAG can be highlighted only while flg_flag is set; otherwise hovering
						// its box clears the selection, the same as pointing outside every item.
						str_sel_title_menu = "flag";
						PlaySound(1,90);
					}
				}
				else str_sel_title_menu = "";
			}
			//CONFIG
			else if(int_mouse_posx>=561*DX.dbl_zoom && int_mouse_posx<=857*DX.dbl_zoom
			  && int_mouse_posy>=475*DX.dbl_zoom && int_mouse_posy<=493*DX.dbl_zoom)
			{
				//ステータスが更新された時のみ実施
				if(str_sel_title_menu!="config")
				{
					str_sel_title_menu = "config";
					PlaySound(1,90);
				}
			}
			//EXIT
			else if(int_mouse_posx>=894*DX.dbl_zoom && int_mouse_posx<=1090*DX.dbl_zoom
			  && int_mouse_posy>=475*DX.dbl_zoom && int_mouse_posy<=493*DX.dbl_zoom)
			{
				//ステータスが更新された時のみ実施
				if(str_sel_title_menu!="exit")
				{
					str_sel_title_menu = "exit";
					PlaySound(1,90);
				}
			}
			//ポイントが外れている場合
			else str_sel_title_menu = "";
			
			//カーソル移動記録
			int[] START = new int[2]{(int)(233*DX.dbl_zoom),(int)(445*DX.dbl_zoom)};
			// These are target points for the keyboard, in client coordinates at the current zoom.
			// Traced against the boxes above: START (233,445) lands in START, LOAD (490,445) in
			// LOAD, FLAGSP (900,445) in FLAG, EXIT (710,485) in the CONFIG box, DEFALUT (993,485)
			// in the EXIT box, and CONFIG (360,485) in no box.
			int[] LOAD = new int[2]{(int)(490*DX.dbl_zoom),(int)(445*DX.dbl_zoom)};
			int[] FLAGSP = new int[2]{(int)(900*DX.dbl_zoom),(int)(445*DX.dbl_zoom)};
			int[] CONFIG = new int[2]{(int)(360*DX.dbl_zoom),(int)(485*DX.dbl_zoom)};
			int[] EXIT = new int[2]{(int)(710*DX.dbl_zoom),(int)(485*DX.dbl_zoom)};
			int[] DEFALUT = new int[2]{(int)(993*DX.dbl_zoom),(int)(485*DX.dbl_zoom)};
			
			//ｷｰﾎﾞｰﾄﾞ上入力時の処理
			//上キー
			if(flg_keys[38] == true && flg_keyskeep[38] == false)
			{
				// Up and Left share one mapping that steps back through the ring start, load, flag
				// (only with flg_flag), config, exit. From exit the EXIT point selects config.
				// From config the cursor goes to flag or, with flg_flag off, to load. From start
				// or from no selection the DEFALUT point selects exit. The move shows up as a new
				// selection on the next call, when the hover test sees the cursor there.
				flg_keyskeep[38] = true;
				if(str_sel_title_menu == "") Cursor.Position = MainForm.PointToScreen(new Point(DEFALUT[0],DEFALUT[1]));
				else if(str_sel_title_menu == "start") Cursor.Position = MainForm.PointToScreen(new Point(DEFALUT[0],DEFALUT[1]));
				else if(str_sel_title_menu == "load") Cursor.Position = MainForm.PointToScreen(new Point(START[0],START[1]));
				else if(str_sel_title_menu == "flag") Cursor.Position = MainForm.PointToScreen(new Point(LOAD[0],LOAD[1]));
				else if(str_sel_title_menu == "special")
				{
					if(flg_flag) Cursor.Position = MainForm.PointToScreen(new Point(FLAGSP[0],FLAGSP[1]));
					else Cursor.Position = MainForm.PointToScreen(new Point(LOAD[0],LOAD[1]));
				}
				else if(str_sel_title_menu == "config")
				{
					if(flg_flag) Cursor.Position = MainForm.PointToScreen(new Point(FLAGSP[0],FLAGSP[1]));
					else Cursor.Position = MainForm.PointToScreen(new Point(LOAD[0],LOAD[1]));
				}
				else if(str_sel_title_menu == "exit") Cursor.Position = MainForm.PointToScreen(new Point(EXIT[0],EXIT[1]));
			}
			//左キー
			if(flg_keys[37] == true && flg_keyskeep[37] == false)
			{
				// Up stands alone, but Left begins the else-if chain that Down, Right, click and
				// Enter belong to. Those inputs are therefore exclusive with Left but can be
				// handled in the same call as Up.
				flg_keyskeep[37] = true;
				if(str_sel_title_menu == "") Cursor.Position = MainForm.PointToScreen(new Point(DEFALUT[0],DEFALUT[1]));
				else if(str_sel_title_menu == "start") Cursor.Position = MainForm.PointToScreen(new Point(DEFALUT[0],DEFALUT[1]));
				else if(str_sel_title_menu == "load") Cursor.Position = MainForm.PointToScreen(new Point(START[0],START[1]));
				else if(str_sel_title_menu == "flag") Cursor.Position = MainForm.PointToScreen(new Point(LOAD[0],LOAD[1]));
				else if(str_sel_title_menu == "special")
				{
					if(flg_flag) Cursor.Position = MainForm.PointToScreen(new Point(FLAGSP[0],FLAGSP[1]));
					else Cursor.Position = MainForm.PointToScreen(new Point(LOAD[0],LOAD[1]));
				}
				else if(str_sel_title_menu == "config")
				{
					if(flg_flag) Cursor.Position = MainForm.PointToScreen(new Point(FLAGSP[0],FLAGSP[1]));
					else Cursor.Position = MainForm.PointToScreen(new Point(LOAD[0],LOAD[1]));
				}
				else if(str_sel_title_menu == "exit") Cursor.Position = MainForm.PointToScreen(new Point(EXIT[0],EXIT[1]));
			}
			//下キー
			else if(flg_keys[40] == true && flg_keyskeep[40] == false)
			{
				// Down and Right step forward: none to start, start to load, load to flag, flag to
				// config via the EXIT point, config to exit via the DEFALUT point, exit back to
				// start. With flg_flag off, load jumps straight to the EXIT point, which selects
				// config.
				flg_keyskeep[40] = true;
				if(str_sel_title_menu == "") Cursor.Position = MainForm.PointToScreen(new Point(START[0],START[1]));
				else if(str_sel_title_menu == "start") Cursor.Position = MainForm.PointToScreen(new Point(LOAD[0],LOAD[1]));
				else if(str_sel_title_menu == "load")
				{
					if(flg_flag) Cursor.Position = MainForm.PointToScreen(new Point(FLAGSP[0],FLAGSP[1]));
					else Cursor.Position = MainForm.PointToScreen(new Point(EXIT[0],EXIT[1]));
				}
				else if(str_sel_title_menu == "flag")
				{
					Cursor.Position = MainForm.PointToScreen(new Point(EXIT[0],EXIT[1]));
				}
				else if(str_sel_title_menu == "special") Cursor.Position = MainForm.PointToScreen(new Point(EXIT[0],EXIT[1]));		//スペシャルモードもEXITと同様の挙動を取る
				else if(str_sel_title_menu == "config") Cursor.Position = MainForm.PointToScreen(new Point(DEFALUT[0],DEFALUT[1]));
				else if(str_sel_title_menu == "exit") Cursor.Position = MainForm.PointToScreen(new Point(START[0],START[1]));
			}
			//右キー
			else if(flg_keys[39] == true && flg_keyskeep[39] == false)
			{
				flg_keyskeep[39] = true;
				if(str_sel_title_menu == "") Cursor.Position = MainForm.PointToScreen(new Point(START[0],START[1]));
				else if(str_sel_title_menu == "start") Cursor.Position = MainForm.PointToScreen(new Point(LOAD[0],LOAD[1]));
				else if(str_sel_title_menu == "load")
				{
					if(flg_flag) Cursor.Position = MainForm.PointToScreen(new Point(FLAGSP[0],FLAGSP[1]));
					else Cursor.Position = MainForm.PointToScreen(new Point(EXIT[0],EXIT[1]));
				}
				else if(str_sel_title_menu == "flag")
				{
					Cursor.Position = MainForm.PointToScreen(new Point(EXIT[0],EXIT[1]));
				}
				else if(str_sel_title_menu == "special") Cursor.Position = MainForm.PointToScreen(new Point(EXIT[0],EXIT[1]));		//スペシャルモードもEXITと同様の挙動を取る
				else if(str_sel_title_menu == "config") Cursor.Position = MainForm.PointToScreen(new Point(DEFALUT[0],DEFALUT[1]));
				else if(str_sel_title_menu == "exit") Cursor.Position = MainForm.PointToScreen(new Point(START[0],START[1]));
			}
			//マウス決定
			//マウスDOWN
			else if(flg_click[0]==true && flg_clickkeep[0]==false)
			{
				// A click is consumed even when nothing is highlighted. Only a highlighted item
				// plays sound 91 and is mapped to a code: 1 start, 2 load, 3 flag, 4 special, 5
				// config, 6 exit.
				flg_clickkeep[0]=true;
				
				//各項目が決定された場合の処理
				if(str_sel_title_menu != "")
				{
					PlaySound(1,91);
					if(str_sel_title_menu == "start") flg_trans = 1;
					else if(str_sel_title_menu == "load") flg_trans = 2;
					else if(str_sel_title_menu == "flag") flg_trans = 3;
					else if(str_sel_title_menu == "special") flg_trans = 4;
					else if(str_sel_title_menu == "config") flg_trans = 5;
					else if(str_sel_title_menu == "exit") flg_trans = 6;
				}
			}
			//決定キー
			else if(flg_keys[13]==true && flg_keyskeep[13]==false)
			{
				// Enter confirms exactly as a click does, and is only reached when no arrow key or
				// click was handled this call.
				flg_keyskeep[13]=true;
				
				//各項目が決定された場合の処理
				if(str_sel_title_menu != "")
				{
					PlaySound(1,91);
					if(str_sel_title_menu == "start") flg_trans = 1;
					else if(str_sel_title_menu == "load") flg_trans = 2;
					else if(str_sel_title_menu == "flag") flg_trans = 3;
					else if(str_sel_title_menu == "special") flg_trans = 4;
					else if(str_sel_title_menu == "config") flg_trans = 5;
					else if(str_sel_title_menu == "exit") flg_trans = 6;
				}
			}
			
			return flg_trans;
		}
		
		
		//ゲーム起動関連処理
		private static void ProcInit()
		{
			// Each call handles one range of int_state: 0 window size, 1–9 config file, 10–19
			// device, 20–29 showing the window, 30–39 data loading, 40–49 events, and up to 99 a
			// wait before 100. Codes 900–909 mark the failure points.
			if(int_state==0)
			{
				//ウィンドウウィンドウサイズ選択
				if(SelectWindowSize()==0) int_state = 1;
				else
				{
					// Cancelling the size dialog ends in 909, the same code as a failed device
					// setup.
					int_state = 909;
				}
			}
			else if((int_state>=1)&&(int_state<=9))
			{
				//設定ファイル読み込み
				LoadConfigFile();
				
				// The return value of LoadConfigFile is not checked, so state 10 is reached
				// whatever it reports.
				int_state = 10;
			}
			else if((int_state>=10)&&(int_state<=19))
			{
				// The presentation setup first runs in window mode with the chosen size. The
				// device is created only if that returns a non-negative value. MainForm is
				// reassigned through each out parameter. The sprite and font are built after the
				// device because they are made from it.
				int tmp = DX.SetDeviceD3D(MainForm,int_win_size,false,out MainForm);
				if(tmp >= 0) tmp = DX.CreateDeviceD3D(MainForm,flg_full_screen,out MainForm);
				if(tmp >= 0)
				{
					DX.sprite = new Sprite(DX.device_3d);
					DX.CreateFont();
					int_state = 20;
				}
				else
				{
					int_state = 909;
				}
			}
			else if((int_state>=20)&&(int_state<=29))
			{
				if(ShowWindow() == 0)
				{
					if(flg_full_screen)
					{
						// Full screen is applied only after the form is shown. The setup is redone
						// with flg_full_screen, the device is reset with DX.pp, and the border is
						// removed again.
						DX.SetDeviceD3D(MainForm,int_win_size,flg_full_screen,out MainForm);
						DX.device_3d.Reset(new PresentParameters[1]{DX.pp});
						if(flg_full_screen) MainForm.FormBorderStyle = FormBorderStyle.None;
					}
					
					int_state = 30;
				}
				else
				{
					int_state = 900;
				}
			}
			//初期データロード
			else if((int_state>=30)&&(int_state<=39))
			{
				// State 30 does no work and only steps to 31, so the first loading call just lets
				// DrawInit's black frame go out before the image load.
				if(int_state==30)
				{
					int_state = 31;
				}
				else if(int_state==31)
				{
					// Dummy images must return exactly 0, while dummy sound succeeds on any
					// non-negative value. Their failures map to 901 and 902, and any other value
					// from 33 to 39 falls to 903.
					if(LoadDummyImg() == 0)
					{
						int_state = 32;
					}
					else int_state = 901;
				}
				else if(int_state==32)
				{
					if(LoadDummySound()>=0)
					{
						int_state = 40;
					}
					else int_state = 902;
				}
				//読込失敗時
				else int_state = 903;
			}
			else if((int_state>=40)&&(int_state<=49))
			{
				//掲示物ファイル処理
				CreateEvent();
				// CreateEvent runs once, and the state jumps straight to 99.
				int_state = 99;
			}
			else if(int_state<=99)
			{
				// Every state up to 99 not caught above, including 50–98 and negative values,
				// waits here. It advances to 100 only while flg_skip_delay is false.
				if(flg_skip_delay == false)
				int_state = 100;			//元データ実行
			}
		}
		
		//ゲーム起動関連画面更新
		private static void DrawInit()
		{
			// Only states 30–99 draw: the target and Z buffer are cleared to black and an empty
			// scene is presented. Any exception from Present is swallowed, so a failed present
			// does not stop startup.
			if(int_state>=30 && int_state<=99)
			{
				DX.device_3d.Clear(ClearFlags.Target | ClearFlags.ZBuffer, Color.Black, 1.0f, 0);
				DX.device_3d.BeginScene();
				
				DX.device_3d.EndScene();
				try
				{
					DX.device_3d.Present();
				}catch{}
			}
		}
		
		//レ実行ウィンドウサイズ選択
		private static int SelectWindowSize()
		{
			// Returns -1 only when the dialog is cancelled or closed. Every other path returns 0
			// after setting int_win_size and DX.dbl_zoom.
			int error = 0;
			int_win_size = 0;
			DialogResult msg;
			
			//ディスプレイのサイズ取得
			int disp_x = Screen.PrimaryScreen.Bounds.Width;
			int disp_y = Screen.PrimaryScreen.Bounds.Height;
			
			//フルHD用解像度の場合は選択ボタンを出す
			if(disp_x >= 1280 && disp_y >= 720)
			{
				// The choice is offered only when the primary screen is at least 1280x720. Yes
				// gives size 1 at zoom 1. No gives size 2 at zoom 0.8, which turns the 1280x720
				// layout into 1024x576.
				msg = MessageBox.Show("ウィンドウモードのサイズを指定して下さい。\n\n【 はい 】1280x720で起動　【いいえ】1024x576で起動"
				,"ウィンドウサイズ選択"
				,MessageBoxButtons.YesNoCancel
				,MessageBoxIcon.Information
				,MessageBoxDefaultButton.Button1);
				
				//フルHD
				if(msg == DialogResult.Yes)
				{
					int_win_size = 1;
					DX.dbl_zoom = 1;
				}
				//通常
				else if(msg == DialogResult.No)
				{
					int_win_size = 2;
					DX.dbl_zoom = 0.8;
				}
				//さよなら
				else
				{
					error = -1;
				}
			}
			//それ以下の場合は通常で起動
			else
			{
				// Smaller screens get size 2 at zoom 0.8 without being asked.
				int_win_size = 2;
				DX.dbl_zoom = 0.8;
			}
			
			return error;
		}
		
		//レ設定ファイル処理
		private static int LoadConfigFile()
		{
			// Each stage overwrites error, so the value returned is 4 when glb.dat was missing and
			// 5 when it was read.
			int error = 0;
			//ディレクトリがない場合は作る
			if(Directory.Exists("./objects/dat/")==false)
			{
				// A directory created here cannot yet hold env.dat or glb.dat, so both default
				// branches below run on that path.
				Directory.CreateDirectory("./objects/dat/");
				error = 1;
			}
			
			//設定ファイルがない場合
			if(File.Exists("./objects/dat/env.dat")==false)
			{
				//ウィンドウ画面初期値を設定
				str_sel_config_screen = "window";
				
				//音量初期値を設定し、ボリュームをセット
				int_set_volume = 3;
				// The volume default of 3 is pushed into the volume setting before env.dat is
				// written.
				SetMaxVolume(int_set_volume);
				
				//文章初期値を設定し、カウンタをセット
				int_text_sp = 3;
				// The text cycle is 6 minus the speed, so the default 3 gives 3 and speed 5 gives
				// 1. Speed 0 is mapped to 0 rather than 6.
				if(int_text_sp == 0) int_cycle_text = 0;
				else int_cycle_text = 6 - int_text_sp;
				
				//オート初期値を設定し、カウンタをセット
				int_auto_sp = 3;
				// The auto interval scales int_auto_wait by the same 6-minus-speed rule. At speed
				// 3 it is three times whatever int_auto_wait holds when this runs.
				int_cycle_auto = int_auto_wait * (6 - int_auto_sp);
				
				//スキップ全ルートのチェックを取る
				flg_skip_all = false;
				
				//設定ファイルの生成
				CreateConfigData();
				
				error = 2;
			}
			//あった場合は読み込む
			else
			{
				GetConfigData();
				error = 3;
			}
			
			//グローバルデータがない場合
			if(File.Exists("./objects/dat/glb.dat")==false)
			{
				//blobal以下の初期値設定
				Global.transit_ep = new string[100];
				// Episode and line tables get 100 slots, and the BGM and event flag arrays get 50
				// each. The line table's inner arrays are left null here.
				Global.transit_line = new bool[100][];
				//BGMのフラグ
				flg_transit_bgm = new bool[50];		//50は変更可能性あり
				//イベントフラグのフラグ
				flg_transit_eve = new bool[50];		//50は変更可能性あり
				
				//特別記録
				flg_flag = false;
				flg_special = false;
				
				//キャラカルテ
				//まず捕まえる
				flg_transit_kar_text = new bool[0][][];
				//キャラ数を検査
				for(int a=0;a<str_kar_text.Length;a++)
				{
					//大きな枠をまず追加
					Array.Resize(ref flg_transit_kar_text,a+1);
					//次の枠を合わせて追加
					for(int b=0;b<str_kar_text[a].Length;b++)
					{
						// The loops grow flg_transit_kar_text one slot at a time until its three
						// levels match str_kar_text exactly. For example, text shaped [2][3][4]
						// gives flags shaped [2][3][4], all false. str_kar_text must already be
						// filled when this runs.
						Array.Resize(ref flg_transit_kar_text[a],b+1);
						//一番捕まえたいものをキャラ毎に囲む
						for(int c=0;c<str_kar_text[a][b].Length;c++)
						{
							Array.Resize(ref flg_transit_kar_text[a][b],c+1);
						}
					}
				}
				// The defaults above are set before CreateGlobalData is called.
				CreateGlobalData();
				error = 4;
			}
			//あった場合は読み込む
			else
			{
				GetGlobalData();
				error = 5;
			}
			
			return error;
		}
		
		//レ画面表示
		private static int ShowWindow()
		{
			// As written, this always returns 0.
			int error = 0;
			
			//ウィンドウ最大化のチェックボックスを表示しない
			MainForm.Text = "薄鈍アドベント - tryal version2f";					//タイトル
			// The maximize box is disabled, and the border depends on flg_full_screen: none for
			// full screen, a fixed 3D frame otherwise.
			MainForm.MaximizeBox = false;
			if(flg_full_screen) MainForm.FormBorderStyle = FormBorderStyle.None;	//ウィンドウ枠を消す
			else MainForm.FormBorderStyle = FormBorderStyle.Fixed3D;				//ウィンドウ枠の復元
			
			
			//ウィンドウ表示
			MainForm.Top = 30;			//これがあってちょうど上に来る
			
			// The form is placed at screen position 80,30 before it is shown.
			MainForm.Left = 80;
			
			MainForm.Show();
			return error;
		}
		
		//レ総合タイムシートロード
		private static int LoadAllTS()
		{
			// Meant to be called repeatedly. A call that reads an unread file returns 1. A call
			// that finds every file already read returns 0, or -2 if all of those files hold zero
			// lines. A missing directory returns -1.
			int error = 1;		//条件はディレクトリが無い、ないしタイムシートがゼロであること
			string ps = "./objects/sys20/";
			if(Directory.Exists(ps)==false) error = -1;
			else
			{
				string[] tss = Directory.GetFiles(ps,"*.bin");
				if(int_load_ts_cnt==0)
				{
					// The arrays are sized only while int_load_ts_cnt is 0, so TS and flg_load_ts
					// keep their contents between calls. The file list is read again on every
					// call, so its order and count must stay the same for the indexes to match.
					TS = new TimeSheet[tss.Length][];
					flg_load_ts = new bool[tss.Length];
					InitializeArrayFlg(flg_load_ts,false,0);
				}
				for(int i=0;i<tss.Length;i++)
				{
					//文章ファイル検索
					//いずれも読み込み済みの場合は
					if(flg_load_ts[i]==true)
					{
						//一番最後のファイル確認
						if(i==(tss.Length-1))
						{
							//ファイルを全て読み込み終えたことの確認
							error = 0;
							//文章が入っていない場合のエラー確認
							bool flg = false;
							for(int i2=0;i2<TS.Length;i2++)
							{
								// A file with no lines leaves a zero-length row, so -2 means no
								// file contributed any line.
								if(TS[i2].Length>0) {flg=true;break;}
							}
							//フラグが立っていなかった場合は文章データが何も無い場合
							if(flg==false) error = -2;
						}
					}
					//このファイルをまだ読み込んでいない場合は
					else
					{
						//ロード用
						string[] text = DecodeTextFile(tss[i],"");
						//文章量分の配列変数を用意
						TS[i] = new TimeSheet[text.Length];
						for(int j=0;j<text.Length;j++)
						{
							TS[i][j] = new TimeSheet();
							//タイムシートファイル名を中に入れる
							TS[i][j].str_ts_name = tss[i];
							//最後の/より後ろを取得
							TS[i][j].str_ts_name = tss[i].Substring(tss[i].LastIndexOf("/")+1);
							//拡張子tsを取ったもの
							TS[i][j].str_ts_name = ConvName_NtoO(TS[i][j].str_ts_name.Replace(".bin",""));
							
							//箇所ごとに区切り配列化
							string[] dat = new string[0];
							// The split uses only commas followed by an even number of double
							// quotes up to the end of the line, that is, commas outside quoted
							// fields. For example, "a,b",red,1 gives "a,b", red and 1.
							dat = System.Text.RegularExpressions.Regex.Split(text[j], ",(?=(?:[^\"]*\"[^\"]*\")*[^\"]*$)");
							//文章位置
							GetTS_TextPart(i,j,dat);
							//文章以外の残り時間数を算出
							int end = TS[i][j].str_cha_pic.Length;		//キャラ情報
							// end starts at the length of str_cha_pic on the new entry, and sta
							// starts at 0. Each character parser returns the updated pair for the
							// next one, so the four calls must stay in this order.
							int sta = 0;								//開始位置
							//キャラ情報
							GetTS_PriCharaPart(i,j,dat,end,sta,out end,out sta);
							GetTS_FrontCharaPart(i,j,dat,end,sta,out end,out sta);
							GetTS_MiddleCharaPart(i,j,dat,end,sta,out end,out sta);
							GetTS_BackCharaPart(i,j,dat,end,sta,out end,out sta);
							//背景情報
							GetTS_BGIPart(i,j,dat);
							//効果音情報
							GetTS_SndPart(i,j,dat);
							//選択肢情報
							GetTS_SelPart(i,j,dat);
						}
						//ロードしたフラグを入れる
						flg_load_ts[i] = true;
						
						//ファイルの読み込み数を記録
						int_load_ts_cnt++;
						
						//ロード現在地を明記
						int_load_progress[1] = (int)((double)int_load_ts_cnt / tss.Length * 100);
						// Progress is a whole percentage of files read: 3 of 8 files gives 37.5,
						// truncated to 37. It is capped at 100.
						if(int_load_progress[1]>=100) int_load_progress[1] = 100;
						//一つ処理して抜ける
						break;
					}
				}
			}
			return error;
		}
		
		//レ指定タイムシートロード
		private static int LoadTS(string ep)
		{
			// Unlike LoadAllTS, this reads a whole file in one call and replaces PlayTS with it.
			// The file name is ConvName_OtoN of ep plus '.bin', while str_ts_name keeps ep
			// unchanged. Only a missing directory gives -1.
			int error = 0;
			string ps = "./objects/sys20/";
			if(Directory.Exists(ps)==false) error = -1;
			else
			{
				string path = ps + ConvName_OtoN(ep);
				//ロード用
				string[] text = DecodeTextFile(path+".bin","");
				//文章量分の配列変数を用意
				PlayTS = new TimeSheet[text.Length];
				for(int j=0;j<text.Length;j++)
				{
					PlayTS[j] = new TimeSheet();
					//タイムシートファイル名を中に入れる
					PlayTS[j].str_ts_name = ep;
					
					//箇所ごとに区切り配列化
					string[] dat = new string[0];
					dat = System.Text.RegularExpressions.Regex.Split(text[j], ",(?=(?:[^\"]*\"[^\"]*\")*[^\"]*$)");
					//文章位置
					PlayTS[j] = GetTS_TextPart(PlayTS[j],dat);
					//文章以外の残り時間数を算出
					int end = PlayTS[j].str_cha_pic.Length;		//キャラ情報
					int sta = 0;								//開始位置
					//キャラ情報
					PlayTS[j] = GetTS_PriCharaPart(PlayTS[j],dat,end,sta,out end,out sta);
					PlayTS[j] = GetTS_FrontCharaPart(PlayTS[j],dat,end,sta,out end,out sta);
					PlayTS[j] = GetTS_MiddleCharaPart(PlayTS[j],dat,end,sta,out end,out sta);
					PlayTS[j] = GetTS_BackCharaPart(PlayTS[j],dat,end,sta,out end,out sta);
					//背景情報
					PlayTS[j] = GetTS_BGIPart(PlayTS[j],dat);
					//効果音情報
					PlayTS[j] = GetTS_SndPart(PlayTS[j],dat);
					//選択肢情報
					PlayTS[j] = GetTS_SelPart(PlayTS[j],dat);
				}
			}
			return error;
		}
		
		//レ文字データ取得
		private static void GetTS_TextPart(int file, int line, string[] dat)
		{
			//文章(長さに合わせるかも知れないため初期ダイアログに項目できちんと表記しておくこと)
			TS[file][line].str_txt = dat[0];
			
			//"で囲む処理の追加
			//先頭が" と 末尾が"
			if(TS[file][line].str_txt.StartsWith("\"")
			&& TS[file][line].str_txt.EndsWith("\""))
			{
				// A text field wrapped in double quotes, as the comma split leaves it, loses just
				// the outer pair; inner quotes stay.
				TS[file][line].str_txt = TS[file][line].str_txt.Remove(0,1);
				TS[file][line].str_txt = TS[file][line].str_txt.Remove(TS[file][line].str_txt.Length-1,1);
			}
			
			//文章情報(入力時に数値であるかどうかの確認を取れるようにしておくこと)
			TS[file][line].str_txt_col = dat[1];
			// dat needs at least 13 fields. Fields 2 and 3 must parse as a double and an int, or
			// Convert throws. Field 4 is not read.
			TS[file][line].dbl_txt_size = System.Convert.ToDouble(dat[2]);
			TS[file][line].int_txt_posx = Convert.ToInt32(dat[3]);
			//4

			TS[file][line].str_txt_font = dat[5];
			// Field 6 is opt-in: only "○" sets the next-page flag. Fields 7–10 are opt-out: only
			// "×" clears their flag, so an empty cell leaves it true.
			if(dat[6]=="○") TS[file][line].flg_next_page = true;
 			else TS[file][line].flg_next_page = false;
			if(dat[7]=="×") TS[file][line].flg_next_mark = false;
 			else TS[file][line].flg_next_mark = true;
			if(dat[8]=="×") TS[file][line].flg_click = false;
 			else TS[file][line].flg_click = true;
			if(dat[9]=="×") TS[file][line].flg_draw_line = false;
 			else TS[file][line].flg_draw_line = true;
			if(dat[10]=="×") TS[file][line].flg_txtwin = false;
 			else TS[file][line].flg_txtwin = true;
			// The stop time and the text effect are kept as raw strings, unparsed.
			TS[file][line].str_stop_sec = dat[11];
			TS[file][line].str_txt_eff = dat[12];
		}
		/// <summary>
		/// Applies the same parsing as the overload above to the TimeSheet passed in and returns
		/// it. Here the parameter named TS hides the static TS array.
		/// </summary>
		private static TimeSheet GetTS_TextPart(TimeSheet TS, string[] dat)
		{
			//文章(長さに合わせるかも知れないため初期ダイアログに項目できちんと表記しておくこと)
			TS.str_txt = dat[0];
			
			//"で囲む処理の追加
			//先頭が" と 末尾が"
			if(TS.str_txt.StartsWith("\"")
			&& TS.str_txt.EndsWith("\""))
			{
				// Same outer-quote stripping as above: both ends must be quotes for either to be
				// removed.
				TS.str_txt = TS.str_txt.Remove(0,1);
				TS.str_txt = TS.str_txt.Remove(TS.str_txt.Length-1,1);
			}
			
			//文章情報(入力時に数値であるかどうかの確認を取れるようにしておくこと)
			TS.str_txt_col = dat[1];
			// Fields 2 and 3 must be numeric here too, and field 4 is skipped in the same way.
			TS.dbl_txt_size = System.Convert.ToDouble(dat[2]);
			TS.int_txt_posx = Convert.ToInt32(dat[3]);
			//4

			TS.str_txt_font = dat[5];
			// Same rule as above: "○" opts in for field 6, and "×" opts out for fields 7–10.
			if(dat[6]=="○") TS.flg_next_page = true;
 			else TS.flg_next_page = false;
			if(dat[7]=="×") TS.flg_next_mark = false;
 			else TS.flg_next_mark = true;
			if(dat[8]=="×") TS.flg_click = false;
 			else TS.flg_click = true;
			if(dat[9]=="×") TS.flg_draw_line = false;
 			else TS.flg_draw_line = true;
			if(dat[10]=="×") TS.flg_txtwin = false;
 			else TS.flg_txtwin = true;
			TS.str_stop_sec = dat[11];
			TS.str_txt_eff = dat[12];
			
			// The caller must store this return value, as LoadTS does.
			return TS;
		}
	}
}
