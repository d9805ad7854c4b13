/*
 * Keeps the shared static state for playing a named time sheet (PlayTS) whose rows carry text,
 * background, character, music and sound-effect names, and it drives that playback.
 * InitializeNomal finds the sheet with GetTSInfo, flags the images and sounds its rows name,
 * disposes unflagged ones and sets the loading messages. LoadUseImage and LoadUseSound are meant
 * to be called repeatedly, each loading at most one flagged file per call and updating
 * int_load_progress. NovelProc steps int_state from 210 through 211 and 219 into 220–237, using
 * SetNextPage, SetDrawPage and SetText to cut the sheet into pages and ready each line.
 */
using System;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace ad4
{
    public partial class Program
    {
        static int int_win_size = 1;                                                                                //ウィンドウサイズ
        static Boolean flg_debug = false;                                                                           //デバッグ実行フラグ
        static Boolean flg_debug_fps = false;                                                                       //デバッグFPS表示フラグ
        static Boolean flg_double = false;                                                                          //画面ダブルクリックフラグ

        static Boolean flg_dead = false;                                                                            //アプリ終了フラグ

        static Boolean flg_skip_quick = false;                                                                      //早送りスキップフラグ
        static Boolean flg_skip_delay = false;                                                                      //ディレイスキップフラグ

        /// <summary>
        /// NovelProc matches int_state against exact values: 210 reads a page, 211 checks it, 219
        /// picks normal or choice drawing, 220–237 run the effects every call, and 238–239 only
        /// count int_loop_wk. Any other value makes NovelProc do nothing.
        /// </summary>
        static int int_state = -1;                                                                                  //メインステート
        static int int_state_prev = -1;                                                                             //前回のメインステート
        /// <summary>
        /// Several methods branch on int_state_keep. With 131 or 220, InitializeNomal, SetNextPage
        /// and NovelProc reset and re-evaluate pages. With 259, 270, 279, 299 or 479, SetText shows
        /// text without its effect and SetUseSound_TS keeps DX.bgm_eff and DX.se_eff. With 0,
        /// LoadUseSound keeps int_load_file_cnt when it finishes the BGM phase.
        /// </summary>
        static int int_state_keep = -1;                                                                             //保持メインステート
        static int int_sub_state = -1;                                                                              //サブステート
        static int int_sub_state_prev = -1;                                                                         //前回のサブステート
        static int int_sub_state_keep = -1;                                                                         //保持サブステート

        static double dbl_milsec_init;                                                                              //起動からの経過時間
        static double dbl_milsec_now;                                                                               //今回計測の経過時間
        static double dbl_milsec_run;                                                                               //前ループ計測の経過時間
        static double dbl_milsec_wait;                                                                              //前ループから今回経過の時間間隔
        static double dbl_milsec_next;                                                                              //次ループ処理を実行する時間間隔

        static Decimal dec_milsec_init;                                                                             //起動からの経過時間
        static Decimal dec_milsec_now;                                                                              //今回計測の経過時間
        static Decimal dec_milsec_run;                                                                              //前ループ計測の経過時間
        static Decimal dec_milsec_wait;                                                                             //前ループから今回経過の時間間隔
        static Decimal dec_milsec_next;                                                                             //次ループ処理を実行する時間間隔

        static int int_loop_all = 0;                                                                                //全体ループ回数
        static int int_loop_state = 0;                                                                              //ステートループ回数
        static int int_loop_sub_state = 0;                                                                          //サブステートループ回数
        static int int_loop_proc = 0;                                                                               //処理回数
        static int int_loop_wk = 0;                                                                                 //ループ用工数

        static int int_skip_quick = 1;                                                                              //早送りスキップ速度
        static int int_skip_delay = 1;                                                                              //ディレイスキップ速度

        static int int_fps_proc = 0;                                                                                //FPS計測用
        static int int_fps_proc_wk = 0;                                                                             //FPS計測用ワーク
        static int int_fps_draw = 0;                                                                                //FPS計測用
        static int int_fps_draw_wk = 0;                                                                             //FPS計測用ワーク
        static int int_sec_cnt = 0;                                                                                 //1S範囲ループ分岐用

        static int int_cycle_text = 0;                                                                              //テキスト出力サイクル
        static int int_cycle_text_cnt = 0;                                                                          //テキスト出力カウンタ
        static int int_cycle_text_keep = 0;                                                                         //テキスト出力サイクル保持
        static int int_cycle_text_eff_stop = 0;                                                                     //ページ操作待ち演出開始サイクル
        static int int_cycle_text_eff_stop_cnt = 0;                                                                 //ページ操作待ち演出カウンタ
        static int int_cycle_text_eff_fi = 0;                                                                       //テキストエフェクトフェードインサイクル
        static int int_cycle_text_eff_fi_cnt = 0;                                                                   //テキストエフェクトフェードインカウンタ
        static int int_cycle_text_eff_fo = 0;                                                                       //テキストエフェクトフェードアウトサイクル
        static int int_cycle_text_eff_fo_cnt = 0;                                                                   //テキストエフェクトフェードアウトカウンタ
        static int int_cycle_next_mark = 0;                                                                         //ページ操作卍サイクル
        static int int_cycle_next_mark_cnt = 0;                                                                     //ページ操作卍カウンタ
        static int int_cycle_bgi_cng = 0;                                                                           //背景切替演出サイクル
        static int int_cycle_bgi_cng_cnt = 0;                                                                       //背景切替演出カウンタ
        static int int_cycle_bgi_sam = 0;                                                                           //背景同一待ち演出サイクル
        static int int_cycle_bgi_sam_cnt = 0;                                                                       //背景同一待ち演出カウンタ
        static int int_cycle_bgm = 0;                                                                               //BGM演出サイクル
        static int int_cycle_bgm_cnt = 0;                                                                           //BGM演出カウンタ

        /// <summary>
        /// int_cycle_auto_cnt is zeroed by SetText for every new line, so auto progress always
        /// counts from the start of the line being shown.
        /// </summary>
        static int int_auto_wait = 0;                                                                               //自動再生時の待ちページ数
        static int int_cycle_auto = 3;                                                                              //自動再生サイクル
        static int int_cycle_auto_cnt = 0;                                                                          //自動再生カウンタ

        static int int_mouse_posx;                                                                                  //マウスカーソル位置X
        static int int_mouse_posy;                                                                                  //マウスカーソル位置Y

        /// <summary>
        /// int_file_cnt is recounted from the use flags on every load call, with dummy slots left
        /// out. int_load_file_cnt keeps growing across calls and is zeroed when a phase finishes.
        /// Progress is their truncated ratio, e.g. 3 loaded of 8 flagged gives (int)(0.375 * 100) =
        /// 37.
        /// </summary>
        static int int_file_cnt;                                                                                    //ファイル数（全体）
        static int int_load_file_cnt;                                                                               //ファイル数（種別）
        /// <summary>
        /// This amount is added to a progress slot on the call whose scan finds nothing left to
        /// load. At 200, any starting value of 0 or more reaches 100, so the phase completes on
        /// that same call: 37 + 200 = 237, which is clamped to 100.
        /// </summary>
        static int int_load_sp_dummy = 200;                                                                         //ロード進捗観測用ダミー数

        /// <summary>
        /// NovelProc lowers int_alpha_back by 4 per call in states 220–237 while the sub state is
        /// outside 10–18, with a floor of 0. Starting from 255 it reaches 0 after 64 calls.
        /// </summary>
        static int int_alpha_back;                                                                                  //背景α
        static int int_alpha_base;                                                                                  //タイトル台
        static int int_alpha_title;                                                                                 //タイトル文字

        static System.String str_sel_title_menu = "";                                                              //メニュー選択状態
        static Boolean flg_circle_skip = false;                                                                     //クリックスキップ音再生フラグ
        static Boolean flg_flag = false;                                                                            //開始フラグ
        static Boolean flg_special = false;                                                                         //開始フラグ
        static int int_title_menu_sp;                                                                               //メニュー 行間スペース

        static Boolean flg_sel_cancel = false;                                                                      //メニューキャンセルフラグ
        static System.String str_sel_mes = "";                                                                     //メッセージ選択状態
        static System.String str_sel_left_click = "";                                                              //クリック選択状態
        static int int_posx_left_click;                                                                             //クリック選択位置

        static Boolean flg_auto = false;                                                                            //オート再生フラグ
        static int int_alpha_auto;                                                                                  //オート再生α
        static int int_auto_cnt;                                                                                    //オート再生カウンタ
        static Boolean flg_auto_fi = false;                                                                         //オート再生フェード

        static Boolean flg_skip = false;                                                                            //スキップフラグ
        static Boolean flg_skip_btn = false;                                                                        //スキップボタン押下フラグ

        static Boolean flg_special_upd = false;                                                                     //特殊メニュー更新フラグ
        static Boolean flg_karte_menu_upd = false;                                                                  //カルテメニュー更新フラグ
        static Boolean flg_flag_upd = false;                                                                        //フラグメニュー更新フラグ

        static System.String str_sel_sp_menu = "";                                                                 //特殊メニュー選択状態
        static int int_sel_sp_eve_page;                                                                             //シーン選択ページ
        static int int_sel_sp_eve_pic;                                                                              //シーン選択画面ページ
        static int int_posx_sp_eve_page_top;                                                                        //シーン選択ページ移動先X
        static int int_posx_sp_eve_page_sec;                                                                        //シーン選択ページ移動先X
        static Boolean flg_sel_sp_eve_draw = false;                                                                 //シーン選択・クリア済み背景描画タイプ
        static Boolean flg_sel_arrow_next = false;                                                                  //シーン選択・色付き▲描画タイプ
        static Boolean flg_sel_arrow_prev = false;                                                                  //シーン選択・色付き▼描画タイプ
        static Boolean flg_transit_eve_upd = false;                                                                 //シーン再生更新フラグ

        static int int_sel_sp_bgm;                                                                                  //BGM選択位置
        static int int_play_sp_bgm;                                                                                 //BGM再生位置
        static Boolean flg_transit_bgm_upd = false;                                                                 //BGM更新フラグ

        static int int_sel_sp_kar_cha;                                                                              //キャラ切替選択位置
        static int int_top_sp_kar_cha;                                                                              //キャラ切替先頭位置
        static int int_sec_sp_kar_cha;                                                                              //キャラ切替2番目位置
        static int int_top_sp_kar_page;                                                                             //項目切替先頭ページ
        static int int_sec_sp_kar_page;                                                                             //項目切替2番目ページ
        static int int_posx_sp_kar_page;                                                                            //項目切替移動先X

        static int[] int_kar_page_draw_max;                                                                         //項目切替ページ表示数

        static System.String[] str_top_sp_kar_text;                                                                 //説明文先頭位置
        static System.String[] str_sec_sp_kar_text;                                                                 //説明文2番目位置
        static System.String[][][] str_kar_text;                                                                    //表示カルテ説明文
        static Boolean flg_transit_kar_text_upd = false;                                                            //カルテ再生更新フラグ
        static System.String[] str_transit_kar_cha;                                                                 //フラグ表示キャラ名
        static UpdKarte[] AddKarte;

        static System.String str_sel_config_menu = "";                                                             //コンフィグ選択状態
        static System.String str_sel_config_screen = "";                                                            //スクリーン設定
        static int int_sel_config_volume;                                                                           //音量調整
        static int int_sel_config_text_sp;                                                                          //テキスト速度
        static int int_sel_config_auto_sp;                                                                          //オート速度
        static System.String str_sel_config_skip = "";                                                             //スキップ設定
        static Boolean flg_sel_save = false;                                                                        //セーブ選択フラグ

        static Boolean flg_full_screen = false;                                                                     //デバッグ フルスクリーンフラグ
        static int int_set_volume = 100;                                                                            //デバッグ ボリューム
        static int int_set_volume_keep;                                                                             //デバッグ ボリューム保持
        static Boolean flg_change_volume = false;                                                                   //デバッグ ボリューム変更フラグ
        static int int_volume = 1;                                                                                  //ボリューム設定
        static int int_text_sp = 2;                                                                                 //テキスト速度
        static int int_auto_sp = 1;                                                                                 //オート速度
        static Boolean flg_skip_all = false;                                                                        //すべての画面からスキップ設定

        static int int_open_save_tab = 1;                                                                           //開いているセーブタブ
        static int int_top_save_tab = 1;                                                                            //セーブタブ先頭位置
        static int int_wk_save_tab;                                                                                 //セーブタブ更新時工数
        static int int_wk_save_state;                                                                               //セーブデータ更新時工数
        static int int_sel_save_tab;                                                                                //セーブタブ選択位置
        static int int_sel_save_data;                                                                               //セーブボックス選択位置
        static int int_sel_save_del;                                                                                //セーブ状態
        static System.Windows.Forms.TextBox TBcomment;                                                              //セーブテキスト

        static int int_load_ts_cnt = 0;                                                                             //タイムシートロード数

        /// <summary>
        /// Each dummy count is the number of trailing array slots left out of the counting loops
        /// and the dispose loops. With 1, index Length-1 of each flag array is never counted into
        /// int_file_cnt and never disposed by DisposeUnuseImage or DisposeUnuseSound.
        /// </summary>
        static int int_dummy_sys_cnt = 1;                                                                           //ダミー分除く システム画像数
        static int int_dummy_bgi_cnt = 1;                                                                           //ダミー分除く 背景画像数
        static int int_dummy_cha_cnt = 1;                                                                           //ダミー分除く キャラ画像数
        static int int_dummy_bgm_cnt = 1;                                                                           //ダミー分除く BGMサウンド数
        static int int_dummy_se_cnt = 1;                                                                            //ダミー分除く 効果音サウンド数

        static int int_draw_next_mark;                                                                              //次ページ操作描画位置選択
        /// <summary>
        /// SetText copies this from the line it readies, and resets int_draw_next_mark to 0 at the
        /// same time.
        /// </summary>
        static Boolean flg_next_mark = false;                                                                       //Page終了クリック時 卍描画フラグ 現在のページの情報をもとに判定
        
        static System.String str_sel_no = "";                                                                       //選択肢描画フラグ
        
        static System.String[] str_var;                                                                             //変数名
        static int[] int_val;                                                                                       //変数値
        
        static int int_transit_page;                                                                                //シーン遷移先Page

        /// <summary>
        /// The PlayTS index of the last row already taken into a page. SetNextPage reads from
        /// int_read_line + 1 and then advances it by the page length.
        /// </summary>
        static int int_read_line = 0;                                                                               //先読み位置
        /// <summary>
        /// The position where SetDrawPage resumes its scan of DrawPageAll. It is set to the matched
        /// row itself, not to the row after it.
        /// </summary>
        static int int_set_line = 0;                                                                                //格納Page先読み位置
        /// <summary>
        /// The DrawPagePass slot that SetDrawPage fills and SetText reads. In choice mode NovelProc
        /// sets it to the page's last slot.
        /// </summary>
        static int int_draw_line = 0;                                                                               //描画Page先読み位置
        static int int_draw_char;                                                                                   //描画Text切替位置

        /// <summary>
        /// SetNextPage reallocates these three per-line arrays to DrawPageAll.Length, so they are
        /// indexed by line position within the current page.
        /// </summary>
        static int[] int_text_alpha;                                                                                //テキストα値
        static int[] int_text_size;                                                                                 //テキストサイズ
        static Boolean[] flg_text_fo;                                                                               //テキストエフェクト有無フラグ

        static Boolean flg_end_eff_text = false;                                                                    //テキスト演出終了フラグ
        static Boolean flg_end_eff_text_fo = false;                                                                 //テキスト演出終了フラグ 表示中エフェクト用
        static Boolean flg_end_eff_text_stop = false;                                                               //テキスト演出終了フラグ

        static Boolean flg_end_eff_cha = false;                                                                     //キャラ演出終了フラグ
        static Boolean flg_end_eff_bgi = false;                                                                     //背景演出終了フラグ

        static Boolean flg_end_eff_se = false;

        static Boolean flg_draw_text = false;                                                                       //テキスト描画フラグ
        static Boolean flg_draw_text_win = false;                                                                   //テキストウィンドウ描画フラグ
        /// <summary>
        /// SetText sets this to true each time it readies a line.
        /// </summary>
        static Boolean flg_can_input = false;                                                                       //選択肢・マウスクリック等 入力可能判定

        /// <summary>
        /// InitializeNomal clears this on every call and sets it again only when it resets the read
        /// positions.
        /// </summary>
        static Boolean flg_first_line = false;                                                                      //遷移直後ページ フラグ

        /// <summary>
        /// Names the sheet to play. InitializeNomal fills it with the first non-empty sheet's name
        /// when it is empty, and clears it when GetTSInfo finds no match.
        /// </summary>
        static System.String str_load_ep = "";                                                                      //ロード時 再生エピソード名

        #region 録画対象メソッド
        #region タイムシート取得
        /// <summary>
        /// 文字列からタイムシートを特定 メモリ上に格納されているか確認
        /// </summary>
        /// <param name="ts_name"></param>
        /// <returns></returns>
        static int GetTSInfo(System.String ts_name)
        {
            // Returns 0 and points PlayTS at the first sheet whose first row's str_ts_name equals
            // ts_name. Returns 1 and leaves PlayTS unchanged when none match. Empty sheets are
            // skipped before [0] is read, so an empty entry never throws here. The comparison is
            // string ==, which is ordinal and case-sensitive.
            int int_flg = 0;
            Boolean wk_flg_get = false;

            for (int i = 0; i < TS.Length; i++)
            {
                if (TS[i].Length > 0 && TS[i][0].str_ts_name == ts_name)
                {
                    wk_flg_get = true;
                    PlayTS = TS[i];
                    break;
                }
            }

            if (!wk_flg_get) int_flg = 1;   //エラーフラグ セット

            return int_flg;                 //エラーフラグ返却
        }
        #endregion

        #region ファイル解析
        /// <summary>
        /// 使用する画像&サウンドフラグ初期化
        /// </summary>
        /// <param name="page">0：起動 1：taitle.ep 2：通常TS</param>
        static void SetUseImage_TS(int page)
        {
            // Page 1 rebuilds the sys, cha and bgi use flags from false, while page 2 only adds
            // flags for the rows of PlayTS; any other page value changes nothing. InitializeNomal
            // calls 1 then 2, so the title set and the sheet's set end up flagged together.
            if (page == 1)                      //タイトル用なので画像使用フラグを全消し
            {
                InitializeArrayFlg(flg_use_tex_sys, false, (int_dummy_sys_cnt));
                InitializeArrayFlg(flg_use_tex_cha, false, (int_dummy_cha_cnt));
                InitializeArrayFlg(flg_use_tex_bgi, false, (int_dummy_bgi_cnt));

                InitializeArrayFlg(flg_use_tex_sys_load, false, 2);
                InitializeArrayFlg(flg_use_tex_cha_load, false, 2);
                InitializeArrayFlg(flg_use_tex_bgi_load, false, 1);

                //タイトル用素材分は残す dummy含まず
                for (int i = 0; i < flg_use_tex_cha.Length; i++)
                {
                    // Indices 1–10, 71–76, 81–86, 201–219 and 222–225 set flg_use_tex_sys back to
                    // true, so DisposeUnuseImage keeps those textures after the reset above.
                    if ((i >= 1 && i <= 10) || //Agi表示用
                        (i >= 201 && i <= 219) ||  //abi表示用
                        (i >= 222 && i <= 225) ||  //fk2dx.ini_wait表示用
                        (i >= 71 && i <= 76) ||  //CG画面左上表示キャラ用
                        (i >= 81 && i <= 86)    //CG画面左上ハテナ表示
                        ) 
                    {
                        flg_use_tex_sys[i] = true;
                    }
                }
            }
            else if (page == 2)                 //PlayTSのシーン作成用
            {
                // In each row, every non-empty character picture name is looked up by exact string
                // match in str_use_tex_cha and the first matching index is flagged. Names with no
                // match are skipped without error.
                for (int i = 0; i < PlayTS.Length; i++)
                {
                    //キャラ表示
                    for (int j = 0; j < PlayTS[i].str_cha_pic.Length; j++)
                    {
                        if (PlayTS[i].str_cha_pic[j] != "" && PlayTS[i].str_cha_pic[j] != null)
                        {
                            for (int x = 0; x < str_use_tex_cha.Length; x++)
                            {
                                if (str_use_tex_cha[x] == PlayTS[i].str_cha_pic[j])
                                {
                                    flg_use_tex_cha[x] = true;
                                    break;
                                }
                            }
                        }
                    }

                    //背景表示
                    if (PlayTS[i].str_bgi_pic != "" && PlayTS[i].str_bgi_pic != null)
                    {
                        // The row's single background name is matched the same way against
                        // str_use_tex_bgi, and only its first matching index is flagged.
                        for (int x = 0; x < str_use_tex_bgi.Length; x++)
                        {
                            if (str_use_tex_bgi[x] == PlayTS[i].str_bgi_pic)
                            {
                                flg_use_tex_bgi[x] = true;
                                break;
                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// フラグの立っている画像データをメモリに読み込み
        /// </summary>
        /// <param name="int_load_page">0：起動 1：taitle.ep 2：通常TS</param>
        /// <returns></returns>
        static int LoadUseImage(int int_load_page)
        {
            // int_flg starts at 1, meaning work remains. It becomes 0 only when a scan finds
            // nothing left to load. A failed GetUseImage sets an error code instead: -1 for sys,
            // -2 for cha, 3 for bgi.
            int int_flg = 1;

            // Rebuilt below on every call, so the total follows the current flags and includes
            // entries that are already loaded.
            int_file_cnt = 0;

            int wk_file_num = 0;  //ロード対象ファイル数
            if (int_load_page == 0 || int_load_page == 1)
            {
                // Pages 0 and 1 both scan only the sys flags below. Before that scan, bgi slot 99
                // is loaded through GetUseImage whenever it is null or disposed, on every call.
                if (int_load_page == 0) wk_file_num = flg_use_tex_sys.Length + flg_use_tex_cha.Length + flg_use_tex_bgi.Length;
                else if (int_load_page == 1) wk_file_num = flg_use_tex_sys.Length;
                //ダミー画像読み込み
                if (DX.tex_bgi[99] == null) GetUseImage(2, 99);
                else if (DX.tex_bgi[99].Disposed) GetUseImage(2, 99);

                //ロード予定総数 確認
                for (int i = 0; i < flg_use_tex_sys.Length - int_dummy_sys_cnt; i++) { if (flg_use_tex_sys[i]) int_file_cnt++; }

                // Each call loads only the first flagged sys texture not yet marked loaded, then
                // breaks. The last-index check below runs only on a call where nothing was
                // pending; a texture pending at the last index breaks before that check. Example:
                // flags at 3 and 7, neither loaded: call one loads 3, call two loads 7, call three
                // reaches the end and completes.
                for (int i = 0; i < flg_use_tex_sys.Length; i++)
                {
                    //未ロード画像ならロード
                    if (flg_use_tex_sys[i] == true && flg_use_tex_sys_load[i] == false)
                    {
                        int int_flg_worker = GetUseImage(0, i);
                        if (int_flg_worker == 0)
                        {
                            flg_use_tex_sys_load[i] = true;     //ロード済フラグON

                            int_load_file_cnt++;  //ロード済みカウント+1
                            // Progress is loaded over total, truncated: 1 of 4 gives 25 in
                            // int_load_progress[0].
                            int_load_progress[0] = (int)(((double)int_load_file_cnt / (double)int_file_cnt) * 100);   //個数から算出
                        }
                        else if (int_flg_worker < 0) int_flg = -1;
                        else int_flg = 1;
                        break;
                    }

                    //ＬＯＡＤ時付き合わせるため ダミー分終了待ち
                    if (i == flg_use_tex_sys.Length - 1) 
                    {
                        // Adding int_load_sp_dummy pushes progress past 100 in one step. Clamping
                        // it to 100 and zeroing both counters marks the sys phase done, so the
                        // next phase starts its own count from zero.
                        int_load_progress[0] += int_load_sp_dummy;
                        if (int_load_progress[0] >= 100)
                        {
                            int_load_progress[0] = 100;
                            int_file_cnt = 0;
                            int_load_file_cnt = 0;

                            int_flg = 0;
                        }
                    }
                }
            }
            else if (int_load_page == 2)
            {
                // Page 2 loads characters first and then backgrounds, both into
                // int_load_progress[1]. wk_load_flg is local and starts at 1 on each call, so
                // every call rescans the characters. It moves on to backgrounds in the same call
                // only once that scan finds nothing left.
                int wk_load_flg = 1;    //ロード対象フラグ キャラ→背景
                wk_file_num = flg_use_tex_cha.Length + flg_use_tex_bgi.Length;

                //ロード予定総数 確認
                for (int i = 0; i < flg_use_tex_cha.Length - int_dummy_cha_cnt; i++) { if (flg_use_tex_cha[i]) int_file_cnt++; }

                for (int i = 0; i < flg_use_tex_cha.Length; i++)
                {
                    if (flg_use_tex_cha[i] == true && flg_use_tex_cha_load[i] == false)
                    {
                        // A character failure sets -2 and breaks with wk_load_flg still 1, so
                        // backgrounds are not tried on that call.
                        int int_flg_worker = GetUseImage(wk_load_flg, i);
                        if (int_flg_worker == 0)
                        {
                            flg_use_tex_cha_load[i] = true;     //ロード済フラグON

                            int_load_file_cnt++;  //ロード済みカウント+1
                            int_load_progress[1] = (int)(((double)int_load_file_cnt / (double)int_file_cnt) * 100);   //個数から算出
                        }
                        else int_flg = -2;
                        break;
                    }

                    //全テクスチャクリアなら背景へ
                    if (i == flg_use_tex_cha.Length - 1)
                    {
                        // Besides clamping, this switches wk_load_flg to 2 and zeroes the
                        // counters, so the background scan below counts from 0 within the same
                        // call.
                        int_load_progress[1] += int_load_sp_dummy;
                        if (int_load_progress[1] >= 100)
                        {
                            int_load_progress[1] = 100;
                            wk_load_flg = 2;
                            int_file_cnt = 0;
                            int_load_file_cnt = 0;
                        }
                    }
                }

                // The background phase works like the character phase: one texture per call, 3 on
                // failure, and 0 once the scan reaches the last index with nothing pending.
                if (wk_load_flg == 2)
                {
                    //背景へ移行
                    //ロード予定総数 確認
                    for (int i = 0; i < flg_use_tex_bgi.Length - int_dummy_bgi_cnt; i++) { if (flg_use_tex_bgi[i]) int_file_cnt++; }

                    for (int i = 0; i < flg_use_tex_bgi.Length; i++)
                    {
                        if (flg_use_tex_bgi[i] == true && flg_use_tex_bgi_load[i] == false)
                        {
                            int int_flg_worker = GetUseImage(wk_load_flg, i);
                            if (int_flg_worker == 0)
                            {
                                flg_use_tex_bgi_load[i] = true;     //ロード済フラグON

                                int_load_file_cnt++;  //ロード済みカウント+1
                                int_load_progress[1] = (int)(((double)int_load_file_cnt / (double)int_file_cnt) * 100);   //個数から算出
                            }
                            else int_flg = 3;
                            break;
                        }

                        //ＬＯＡＤ時付き合わせるため ダミー分終了待ち
                        if (i == flg_use_tex_bgi.Length - 1)
                        {
                            int_load_progress[1] += int_load_sp_dummy;
                            if (int_load_progress[1] >= 100)
                            {
                                int_load_progress[1] = 100;
                                int_flg = 0;
                            }
                        }
                    }
                }
            }
            return int_flg;
        }

        /// <summary>
        /// フラグの立っていないデータをメモリから破棄
        /// </summary>
        static void DisposeUnuseImage()
        {
            //利用フラグが立っていないファイルはメモリから削除
            for (int i = 0; i < flg_use_tex_sys.Length - int_dummy_sys_cnt; i++)
            {
                // The loop runs only over indices below Length minus the dummy count, so the
                // trailing dummy slots are always kept.
                if (flg_use_tex_sys[i] == false)
                {
                    if (DX.tex_sys[i] != null)
                    {
                        // sys and cha textures are disposed but their array slots keep the object.
                        // GetUseImage reloads any slot whose Disposed is true, so a later flag
                        // brings the texture back.
                        DX.tex_sys[i].Dispose();
                    }
                }
            }

            for (int i = 0; i < flg_use_tex_cha.Length - int_dummy_cha_cnt; i++)
            {
                if (flg_use_tex_cha[i] == false)
                {
                    if (DX.tex_cha[i] != null)
                    {
                        DX.tex_cha[i].Dispose();
                    }
                }
            }

            for (int i = 0; i < flg_use_tex_bgi.Length - int_dummy_bgi_cnt; i++)
            {
                if (flg_use_tex_bgi[i] == false)
                {
                    if (DX.tex_bgi[i] != null)
                    {
                        DX.tex_bgi[i].Dispose();
                        // Background slots are also set to null after disposal. GetUseImage treats
                        // null the same as a disposed slot.
                        DX.tex_bgi[i] = null;
                    }
                }
            }

            // Forces a full collection right after the Dispose calls instead of waiting for the
            // runtime to run one.
            GC.Collect();
        }
        /// <summary>
        /// 画像データをメモリに読み込む
        /// </summary>
        /// <param name="type"></param>
        /// <param name="num"></param>
        /// <returns></returns>
        static int GetUseImage(int type, int num)
        {
            // type 0, 1 and 2 select the sys, cha and bgi arrays. A slot that already holds an
            // undisposed texture is left alone and 0 is returned, so asking for a resident texture
            // is a no-op. The file name is ConvName_OtoN of the stored name plus ".bin". Any other
            // type returns 0 without loading.
            int int_flg = 0;
            if (type == 0)
            {
                if (DX.tex_sys[num] == null)
                {
                    int int_load_flg_sys;
                    int_load_flg_sys = DX.LoadImageFile(num, 0, ConvName_OtoN(str_use_tex_sys[num]) + ".bin");
                    // A negative result from DX.LoadImageFile gives -1. A result of 1 disposes the
                    // sys slot at once, and the method returns 0.
                    if (int_load_flg_sys < 0)
                    {
                        int_flg = -1;
                        ConvName_OtoN(str_use_tex_sys[num]);
                    }
                    else if (int_load_flg_sys == 1) DX.tex_sys[num].Dispose();
                }
                else if (DX.tex_sys[num].Disposed)
                {
                    int int_load_flg_sys;
                    int_load_flg_sys = DX.LoadImageFile(num, 0, ConvName_OtoN(str_use_tex_sys[num]) + ".bin");
                    if (int_load_flg_sys < 0) int_flg = -1;
                    else if (int_load_flg_sys == 1) DX.tex_sys[num].Dispose();
                }
            }
            else if (type == 1)
            {
                if (DX.tex_cha[num] == null)
                {
                    int int_load_flg_cha;
                    int_load_flg_cha = DX.LoadImageFile(num, 1, ConvName_OtoN(str_use_tex_cha[num]) + ".bin");
                    if (int_load_flg_cha < 0) int_flg = -1;
                }
                else if (DX.tex_cha[num].Disposed)
                {
                    int int_load_flg_cha;
                    int_load_flg_cha = DX.LoadImageFile(num, 1, ConvName_OtoN(str_use_tex_cha[num]) + ".bin");
                    if (int_load_flg_cha < 0) int_flg = -1;
                }
            }
            else if (type == 2)
            {
                if (DX.tex_bgi[num] == null)
                {
                    int int_load_flg_bgi;
                    int_load_flg_bgi = DX.LoadImageFile(num, 2, ConvName_OtoN(str_use_tex_bgi[num]) + ".bin");
                    // Background failures return -2, unlike the -1 used for sys and cha, so the
                    // two cases stay apart.
                    if (int_load_flg_bgi < 0) int_flg = -2;
                }
                else if (DX.tex_bgi[num].Disposed)
                {
                    int int_load_flg_bgi;
                    int_load_flg_bgi = DX.LoadImageFile(num, 2, ConvName_OtoN(str_use_tex_bgi[num]) + ".bin");
                    if (int_load_flg_bgi < 0) int_flg = -2;
                }
            }
            return int_flg;
        }


        /// <summary>
        /// 使用する音楽データのフラグを設定
        /// </summary>
        static void SetUseSound_TS()
        {
            // Flags are rebuilt on each call: the four sound flag arrays are initialized to false,
            // then the fixed indices and the sheet's sounds are set.
            InitializeArrayFlg(flg_use_bgm, false, 1);
            InitializeArrayFlg(flg_use_bgm_load, false, 1);
            InitializeArrayFlg(flg_use_se, false, 1);
            InitializeArrayFlg(flg_use_se_load, false, 1);

            //オート時など連続再生時 効果音 複数同時再生時には停止しない 保持する
            if (int_state_keep != 259 && 
                int_state_keep != 270 && 
                int_state_keep != 279 && 
                int_state_keep != 299 && 
                int_state_keep != 479)
            {
                InitializeArrayStr(DX.bgm_eff, "", 0);
                InitializeArrayStr(DX.se_eff, "", 0);
            }
            //カーソル移動 タイトル画面設定↑↓
            flg_use_se[89] = true;
            // These effect indices are flagged on every call regardless of the sheet, so the
            // DisposeUnuseSound that follows in InitializeNomal keeps them.
            flg_use_se[90] = true;
            flg_use_se[91] = true;
            flg_use_se[92] = true;
            flg_use_se[94] = true;
            flg_use_se[95] = true;

            flg_use_se[98] = true;

            // Each row contributes its one BGM name and all its non-empty effect names, matched by
            // exact string against str_use_bgm and str_use_se. The first matching index is flagged
            // and unmatched names are skipped.
            for (int i = 0; i < PlayTS.Length; i++)
            {
                //BGM使用
                if (PlayTS[i].str_bgm != "" && PlayTS[i].str_bgm != null)
                {
                    for(int j = 0;j < str_use_bgm.Length ; j++)
                    {
                        if (str_use_bgm[j] == PlayTS[i].str_bgm)
                        {
                            flg_use_bgm[j] = true;
                            break;
                        }
                    }
                }

                //SE再生 同時再生対応
                for (int j = 0; j < PlayTS[i].str_se.Length; j++)
                {
                    if (PlayTS[i].str_se[j] != "" && PlayTS[i].str_se[j] != null)
                    {
                        for (int x = 0; x < str_use_se.Length; x++)
                        {
                            if (str_use_se[x] == PlayTS[i].str_se[j])
                            {
                                flg_use_se[x] = true;
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// フラグの立っている音楽データをメモリに読み込み
        /// </summary>
        /// <returns></returns>
        static int LoadUseSound()
        {
            // Loads one sound per call, BGM first into int_load_progress[2], then effects into
            // int_load_progress[3]. int_flg is 1 while anything remains, including after a BGM
            // load failure. It is 0 only when both scans end with nothing pending, and 2 when an
            // effect fails to load.
            int int_flg = 1;

            int_file_cnt = 0;
            int wk_load_flg = 0;  //ロード対象種別
            int wk_file_num = flg_use_bgm.Length;  //ロード対象ファイル数

            //ロード予定総数 確認
            for (int i = 0; i < flg_use_bgm.Length - int_dummy_bgm_cnt; i++) { if (flg_use_bgm[i]) int_file_cnt++; }

            Boolean wk_res_bgm = false;
            int wk_res_bgm_cnt = 0;
            // The scan stops at the first flagged, not-yet-loaded BGM whose slot is null or
            // disposed. A flagged entry whose slot is still alive is passed over without being
            // marked loaded; if it is not playing, its volume is first set to -10000.
            for (int i = 0; i < flg_use_bgm.Length - int_dummy_bgm_cnt; i++)
            {
                //未ロードならロード
                if (flg_use_bgm[i] == true && flg_use_bgm_load[i] == false)
                {
                    if (DX.bgm[i] != null && DX.bgm[i].Disposed == false && DX.bgm[i].Playing == false) DX.bgm[i].Volume = -10000;

                    if (DX.bgm[i] == null)
                    {
                        wk_res_bgm_cnt = i;
                        wk_res_bgm = true;
                        break;
                    }
                    else if (DX.bgm[i].Disposed)
                    {
                        wk_res_bgm_cnt = i;
                        wk_res_bgm = true;
                        break;
                    }
                }

                //ＬＯＡＤ時付き合わせるため ダミー分終了待ち
                if (i == flg_use_bgm.Length - int_dummy_bgm_cnt - 1)
                {
                    // Reached only when the scan gets to the last non-dummy index without
                    // breaking. Adding int_load_sp_dummy and clamping completes the BGM phase,
                    // sets int_flg to 0, and switches wk_load_flg to 1 so effects are scanned in
                    // the same call. int_load_file_cnt is kept when int_state_keep is 0.
                    int_load_progress[2] += int_load_sp_dummy;
                    if (int_load_progress[2] >= 100)
                    {
                        int_load_progress[2] = 100;
                        wk_load_flg = 1;
                        int_flg = 0;
                        int_file_cnt = 0;
                        if (int_state_keep != 0)
                        { 
                            int_load_file_cnt = 0;
                        }
                        //se格納へ移行
                        wk_file_num = flg_use_se.Length;
                    }
                }
            }

            // The index found above is loaded with GetUseSound(0, …) only after the loop. A failed
            // load leaves its loaded flag false and int_flg at 1, so the same index is tried again
            // on the next call.
            if (wk_res_bgm)
            {
                int int_flg_worker = GetUseSound(wk_load_flg, wk_res_bgm_cnt);
                if (int_flg_worker == 0)
                {
                    //ロード済み音が鳴り始めないよう音量最小
                    if (DX.bgm[wk_res_bgm_cnt].Playing == false) DX.bgm[wk_res_bgm_cnt].Volume = -10000;

                    flg_use_bgm_load[wk_res_bgm_cnt] = true;     //ロード済フラグON

                    int_load_file_cnt++;  //ロード済みカウント+1
                    int_load_progress[2] = (int)(((double)int_load_file_cnt / (double)int_file_cnt) * 100);   //個数から算出
                }
                else int_flg = 1;
            }

            // Effects are scanned only on the call where BGM finished. int_file_cnt was zeroed
            // above, so it now counts effects alone.
            if (wk_load_flg == 1)
            {
                //seセット開始
                //ロード予定総数 確認
                for (int i = 0; i < flg_use_se.Length - int_dummy_se_cnt; i++) { if (flg_use_se[i]) int_file_cnt++; }

                wk_res_bgm = false;
                wk_res_bgm_cnt = 0;
                for (int i = 0; i < flg_use_se.Length - int_dummy_se_cnt; i++)
                {
                    //未ロードならロード
                    if (flg_use_se[i] == true && flg_use_se_load[i] == false)
                    {
                        if (DX.se[i] == null)
                        {
                            wk_res_bgm_cnt = i;
                            wk_res_bgm = true;
                            break;
                        }
                        else if (DX.se[i].Disposed)
                        {
                            wk_res_bgm_cnt = i;
                            wk_res_bgm = true;
                            break;
                        }
                    }

                    //ＬＯＡＤ時付き合わせるため ダミー分終了待ち
                    if (i == flg_use_se.Length - int_dummy_se_cnt - 1)
                    {
                        // Effects finish the same way as BGM: the dummy step clamps
                        // int_load_progress[3] to 100 and sets int_flg to 0.
                        int_load_progress[3] += int_load_sp_dummy;
                        if (int_load_progress[3] >= 100)
                        {
                            int_load_progress[3] = 100;                        
                            int_flg = 0;
                        }
                    }
                }

                if (wk_res_bgm)
                {
                    int int_flg_worker = GetUseSound(wk_load_flg, wk_res_bgm_cnt);
                    if (int_flg_worker == 0)
                    {
                        flg_use_se_load[wk_res_bgm_cnt] = true;     //ロード済フラグON
                        // Loading an effect sets int_flg back to 1, so a call that loaded
                        // something never returns 0, even for the last effect. Completion shows on
                        // the next call's empty scan.
                        int_flg = 1;                                //残りは次回ロード

                        int_load_file_cnt++;  //ロード済みカウント+1
                        int_load_progress[3] = (int)(((double)int_load_file_cnt / (double)int_file_cnt) * 100);   //個数から算出
                    }
                    else int_flg = 2;
                }
            }
            return int_flg;
        }

        /// <summary>
        /// フラグの立っていないデータをメモリから破棄
        /// </summary>
        static void DisposeUnuseSound()
        {
            // Disposes every unflagged BGM and effect below the dummy slots. The slots keep their
            // disposed objects, which GetUseSound treats as needing a reload.
            for (int i = 0; i < flg_use_bgm.Length - int_dummy_bgm_cnt; i++)
            {
                if (flg_use_bgm[i] == false)
                {
                    if (DX.bgm[i] != null)
                    {
                        DX.bgm[i].Dispose();
                    }
                }
            }

            for (int i = 0; i < flg_use_se.Length - int_dummy_se_cnt; i++)
            {
                if (flg_use_se[i] == false)
                {
                    if (DX.se[i] != null) DX.se[i].Dispose();
                }
            }

            GC.Collect();
        }

        static int GetUseSound(int type, int num)
        {
            // Follows the GetUseImage pattern with ".dat" files. Type 0 is BGM and returns -3 on a
            // negative load result; type 1 is an effect and returns -4. A resident undisposed
            // sound, or any other type, returns 0 without loading.
            int int_flg = 0;
            if (type == 0)
            {
                if (DX.bgm[num] == null)
                {
                    int int_load_flg_bgm = DX.LoadSoundFile(num, 0, ConvName_OtoN(str_use_bgm[num]) + ".dat");
                    if (int_load_flg_bgm < 0) int_flg = -3;
                }
                else if (DX.bgm[num].Disposed)
                {
                    int int_load_flg_bgm = DX.LoadSoundFile(num, 0, ConvName_OtoN(str_use_bgm[num]) + ".dat");
                    if (int_load_flg_bgm < 0) int_flg = -3;
                }
            }
            else if (type == 1)
            {
                if (DX.se[num] == null)
                {
                    int int_load_flg_se = DX.LoadSoundFile(num, 1, ConvName_OtoN(str_use_se[num]) + ".dat");
                    if (int_load_flg_se < 0) int_flg = -4;
                }
                else if (DX.se[num].Disposed)
                {
                    int int_load_flg_se = DX.LoadSoundFile(num, 1, ConvName_OtoN(str_use_se[num]) + ".dat");
                    if (int_load_flg_se < 0) int_flg = -4;
                }
            }
            return int_flg;
        }
        #endregion

        #region 段取り
        /// <summary>
        /// 通常モードの初期化処理
        /// </summary>
        static int InitializeNomal()
        {
            // Prepares a playback run. Returns 0, or 1 when str_load_ep matches no sheet. The
            // flag, dispose and loading-message steps below run in both cases.
            int int_flg = 0;

            flg_draw_text = true;   //テキスト描画フラグ
            flg_auto = false;       //自動再生フラグ
            // These flags are cleared on every call, before the reset-state check.
            flg_first_line = false;
            DrawInfo.flg_white = false;
            flg_end_eff_se = false;

            // Only for int_state_keep 131 or 220 are the read positions, PrevInfo, DrawInfo and
            // the two 50-entry played-flag arrays reset. Other states continue from their current
            // positions.
            if((int_state_keep == 131) || (int_state_keep == 220))
            {
                //画面に格納する 既読文量をリセット
                int_read_line = 0;      //先読み位置 
                int_set_line = 0;       //格納Page先読み位置
                int_draw_line = 0;      //描画Page先読み位置
                int_draw_char = 0;

                flg_first_line = true;

                //比較用の再生情報初期化
                PrevInfo.Reset();
                DrawInfo.Reset();

                //音楽再生情報
                flg_transit_bgm_app = new bool[50];  //再生済フラグ BGMの数+α
                flg_transit_eve_app = new bool[50];  //再生済フラグ シーンの数+α

                // An empty str_load_ep falls back to the first sheet with at least one row. If
                // every sheet is empty it stays empty and the lookup below fails.
                if (str_load_ep == "")
                {
                    //最初に該当するepを取得して再生
                    for (int i = 0; i < TS.Length; i++)
                    {
                        if (TS[i].Length > 0)
                        {
                            str_load_ep = TS[i][0].str_ts_name;
                            break;
                        }
                    }
                }
            }

            //iniの記載通りならOK
            if (GetTSInfo(str_load_ep) == 0)
            {
                // GetTSInfo has just set PlayTS. SetUseImage_TS(2), SetUseSound_TS and later
                // SetNextPage all read it.
                UpdGlobalData_EP(str_load_ep);
            }
            else
            {
                str_load_ep = "";   //マッチしない再生EPならエラー
                int_flg = 1;
            }

            GetUseMemory("ファイルメモリ解放前");

            //メモリに保持する必要のない画像を削除
            SetUseImage_TS(1);      //TitleのEPについてメモリに格納しておく画像ファイルを設定する 不要なデータもここでフラグをＯＦＦ
            // Page 1 initializes the image flags, so it must come first. Calling it after page 2
            // would wipe the flags that page 2 sets for the sheet.
            SetUseImage_TS(2);      //再生するEPについてメモリに格納しておく画像ファイルを設定する 不要なデータもここでフラグをＯＦＦ

            // Disposal uses the flags just set, so it has to follow both SetUseImage_TS calls. The
            // sound steps below follow the same flag-then-dispose order.
            DisposeUnuseImage();    //フラグの立っていないファイル画像をメモリから解放
            GetUseMemory("画像ファイルメモリ解放");

            //メモリに保持する必要のないサウンドを削除
            SetUseSound_TS();       //再生するEPについてメモリに格納しておく音声ファイルを設定する 不要なデータもここでフラグをＯＦＦ
            DisposeUnuseSound();    //フラグの立っていないサウンドをメモリから解放
            GetUseMemory("サウンドファイルメモリ解放");

            // Cleared on every run start, whatever int_state_keep is.
            flg_skip = false;

            //NowLoading表示文をランダムに選択
            Random rd = new Random();
            // Random.Next(10) returns 0 to 9, so str_load_string_rand needs at least ten entries.
            // Each needs four strings, with entries 2 and 3 wrapping the sheet name.
            int int_rand = rd.Next(10);
            SetLoadingMessageLeft("overlay \"" + str_load_ep + "\".", str_load_string_rand[int_rand][0],
                str_load_string_rand[int_rand][1], str_load_string_rand[int_rand][2] + str_load_ep + str_load_string_rand[int_rand][3]);

            SetLoadingMessageRight("NowLoading...  1/2", "category_A：　　　　　　　　　　", "category_B：　　　　　　　　　　", "", "");
            return int_flg;
        }

        /// <summary>
        /// 通常ノベル用ナビゲーション
        /// </summary>
        static int NovelProc()
        {
            // Runs one step of the page state machine per call and always returns 0.
            int int_flg = 0;

            if (int_state == 210)
            {
                // State 210 always moves on to 211 after SetNextPage.
                SetNextPage();                      //前ページ取り出し　次ページ取り出し
                int_state = 211;                    //文字送り1文章描画前 条件チェックへ
            }
            else if (int_state == 211)              //文字送り1文章描画前 条件チェック
            {
                Boolean wk_chk = false;
                // Outside int_state_keep 131 and 220 the condition check is skipped and the page
                // counts as passed.
                if (int_state_keep == 131 || int_state_keep == 220) wk_chk = SetDrawPage();       //表示予定Page格納
                else wk_chk = true;

                if (wk_chk == false)
                {
                    // No row of DrawPageAll from int_set_line onward passed its condition, so the
                    // next call fetches the following page.
                    int_state = 210;                //条件文が全滅したらもう一度ページ取得に戻る
                }
                else
                {
                    // Background and characters, then music and effects (only in the reset
                    // states), are set before SetText, which readies the line at int_draw_line.
                    SetBGI();                       //背景の描画タイミング決定
                    SetChara();                     //キャラ表示描画決定

                    if (int_state_keep == 131 || int_state_keep == 220)
                    {
                        SetBGM();
                        SetSE();
                    }
                    SetText();                      //文字送り描画決定
                    
                    int_state = 219;                //次ループから文字列表示開始
                }
            }
            else if (int_state == 219)              //文字送り描画開始
            {
                // The page's first row decides the mode: an empty str_select_num gives normal
                // drawing at 220, otherwise choice drawing at 230.
                if (DrawPageAll[0].str_select_num == "") int_state = 220;       //通常描画へ
                else int_state = 230;               //選択肢描画へ
            }
            //文字送り描画宣言後
            else if (int_state >= 220 && int_state <= 237)
            {
                // In auto mode int_alpha_auto pulses in steps of 4. From 64 it takes 48 calls to
                // pass 255. It then holds at 255 until int_auto_cnt reaches 120, counting the call
                // that clamped it, and falls back to 64 in another 48 calls.
                if (flg_auto)
                {
                    if (flg_auto_fi)
                    {
                        int_alpha_auto += 4;
                        if (int_alpha_auto > 255)
                        {
                            int_alpha_auto = 255;
                            int_auto_cnt++;
                            if (int_auto_cnt == 120)
                            {
                                int_auto_cnt = 0;
                                flg_auto_fi = false;
                            }
                        }
                    }
                    else
                    {
                        int_alpha_auto -= 4;
                        if (int_alpha_auto < 64)
                        {
                            int_alpha_auto = 64;
                            flg_auto_fi = true;
                        }
                    }
                }

                //選択肢描画時 全文を一括表示
                if(int_state == 230) 
                {
                    // Taken before DrawPagePass is replaced. Both arrays have DrawPageAll's
                    // length, since SetNextPage sizes DrawPagePass that way, so this points at the
                    // page's last line. Afterwards DrawPagePass refers to the same array as
                    // DrawPageAll.
                    int_draw_line = DrawPagePass.Length - 1;
                    int_set_line = int_draw_line;
                    DrawPagePass = DrawPageAll;

                    for (int i = 0; i < DrawPagePass.Length; i++)
                    {
                        int_text_size[i] = System.Convert.ToInt16(DrawPagePass[i].dbl_txt_size);
                    }

                    // Every line gets full alpha and the text effect is marked ended. State then
                    // moves to 231, so this block runs once per choice page.
                    for (int i = 0; i < int_text_alpha.Length; i++) int_text_alpha[i] = 255;
                    flg_end_eff_text = true;
                    str_sel_no = "";    //選択判定値初期化
                    int_state = 231;
                }

                // Music and effects run on every call in 220–237, even while the sub state is
                // 10–18, which pauses only background, character and text output.
                EffBGM();
                EffSE();        //音楽出力

                //モード毎可変処理
                if (int_sub_state < 10 || int_sub_state > 18)
                {
                    EffBGI();       //背景出力
                    EffChara();     //キャラ出力
                    EffText();      //文章出力

                    int_alpha_back -= 4;        //α値
                    if (int_alpha_back <= 0) int_alpha_back = 0;
                }

                // EffPageEnd runs only in state 221. EffSubMenu runs whenever a sub state above 0
                // is set.
                if(int_state == 221) EffPageEnd();

                if (int_sub_state > 0) EffSubMenu();

            }
            //終了時クリック
            else if (int_state == 238 ||
                    int_state == 239)    //クリック→カウント→終了
            {
                // States 238 and 239 only count calls in int_loop_wk. NovelProc itself never
                // changes int_state from here.
                int_loop_wk++;
            }

            return int_flg;
        }
        #endregion

        #region 文章送り
        
        /// <summary>
        /// 前ページを格納し 次ページを取得
        /// </summary>
        static void SetNextPage()                                                                       //---- 前ページ格納・次ページ取得
        {
            // Moves the page read on the previous call into DrawPageAll and reads the next page
            // from PlayTS into NextPage, so pages are read one call ahead. On the first call
            // DrawPageAll ends up null and only NextPage is filled. Before that, the drawn lines
            // of the outgoing page are appended to TransitPage.
            GetUseMemory("ページ取得前");

            //プログラム稼働時のみ格納前破棄
            if (int_state_keep == 131 ||
                int_state_keep == 220)
            {
                // Only in the reset states is the old PrevPage dropped before the copy below. In
                // other states it is replaced anyway once DrawPagePass is non-null.
                PrevPage = null;
                GC.Collect();
            }
            GetUseMemory("前ページ 明示解放");

            if (DrawPagePass != null)
            {
                int int_page_cnt;
                // DrawPagePass is filled slot by slot, so its used part ends at the first null,
                // and PrevPage copies just that prefix. Example: 4 slots with slots 0 and 1 set
                // give a 2-line PrevPage.
                for (int_page_cnt = 0; int_page_cnt < DrawPagePass.Length; int_page_cnt++)
                    if (DrawPagePass[int_page_cnt] == null) break;

                PrevPage = new TimeSheet[int_page_cnt];
                for (int i = 0; i < int_page_cnt; i++) PrevPage[i] = DrawPagePass[i];

                if (PrevPage.Length > 0)
                {
                    int int_msg_line;
                    int int_msg_cnt = 0;
                    // int_msg_cnt counts lines not drawn. A page is stored only when at least one
                    // line has flg_draw_line true.
                    for (int_msg_line = 0; int_msg_line < PrevPage.Length; int_msg_line++)
                    {
                        if (PrevPage[int_msg_line].flg_draw_line == false) int_msg_cnt++;
                    }

                    //終了位置でなければテキスト格納
                    if (int_msg_cnt < PrevPage.Length)
                    {
                        int wk_tr_cnt = TransitPage.Length;

                        Array.Resize(ref TransitPage, wk_tr_cnt + 1);

                        TransitPage[wk_tr_cnt] = new TransitPage[PrevPage.Length];
                        for (int i = 0; i < TransitPage[wk_tr_cnt].Length; i++)
                        {
                            TransitPage[wk_tr_cnt][i] = new TransitPage();

                            if (PrevPage[i].flg_draw_line == true)
                            {
                                TransitPage[wk_tr_cnt][i].str_txt = PrevPage[i].str_txt;
                                TransitPage[wk_tr_cnt][i].dbl_txt_size = PrevPage[i].dbl_txt_size;
                                TransitPage[wk_tr_cnt][i].int_txt_posx = PrevPage[i].int_txt_posx;
                                TransitPage[wk_tr_cnt][i].int_txt_posy = PrevPage[i].int_txt_posy;
                            }
                        }
                    }
                }
            }
            GetUseMemory("前ページ格納");


            // Cleared before reassignment, so DrawPageAll stays null when NextPage is null.
            DrawPageAll = null;
            GC.Collect();
            GetUseMemory("描画ページ 明示解放");

            if (NextPage != null)
            {
                // The page read on the previous call becomes the page to draw. The per-line fade
                // flags, alphas and sizes are reallocated to its length.
                DrawPageAll = NextPage;

                flg_text_fo = new bool[DrawPageAll.Length];
                int_text_alpha = new int[DrawPageAll.Length];
                int_text_size = new int[DrawPageAll.Length];

                InitializeArrayFlg(flg_text_fo, false, 0);
                InitializeArrayInt(int_text_alpha, 0, 0);
                InitializeArrayInt(int_text_size, 0, 0);

                flg_end_eff_text_fo = true;
            }

            DrawPagePass = null;
            GC.Collect();

            // DrawPagePass starts as an all-null array of the same length, filled later by
            // SetDrawPage.
            if (DrawPageAll != null) DrawPagePass = new TimeSheet[DrawPageAll.Length];
            GetUseMemory("描画ページ格納");
            // Cleared here so NextPage only ever holds the page read below.
            NextPage = null;
            GC.Collect();
            GetUseMemory("次ページ 明示解放");

            // When int_read_line is already at or past the last row, int_page_num stays 0 and
            // NextPage becomes an empty array.
            int int_page_num = 0;
            //Pageは最終行だと区切りが参照できないので場合分け
            if (int_read_line < PlayTS.Length - 1)
            {
                //Pageを読み込む
                for (int i = 1; i < PlayTS.Length; i++)
                {
                    //改ページチェックボックスが入っている場合、Pageを区切る
                    if (PlayTS[int_read_line + i].flg_next_page == true || int_read_line + i + 1 >= PlayTS.Length)
                    {
                        // A page ends at a row marked flg_next_page, which is included, or at the
                        // last row of PlayTS. Example: with int_read_line 0 and row 3 marked, rows
                        // 1–3 form the page and int_read_line becomes 3. With six rows and
                        // int_read_line 3, i = 2 reaches row 5, the last, so rows 4–5 form the
                        // page. This check comes first so the two below never read past the end.
                        int_page_num = i;
                        break;
                    }

                    //選択肢発生から選択肢完了タイミングまで格納、選択肢関連以降の文は含まない
                    if (PlayTS[int_read_line + i].str_select_num == "" && PlayTS[int_read_line + i + 1].str_select_num != "")
                    {
                        // A page also ends just before a run of choice rows starts. The choice run
                        // ends its own page when the next row has no str_select_num, so each
                        // choice block sits in a page of its own.
                        int_page_num = i;
                        break;
                    }
                    if (PlayTS[int_read_line + i].str_select_num != "" && PlayTS[int_read_line + i + 1].str_select_num == "")
                    {
                        int_page_num = i;
                        break;
                    }
                }
            }


            //Pageを格納
            NextPage = new TimeSheet[int_page_num];
            int int_page = 0;
            int int_cnt = int_read_line;
            for (int i = 0; i < int_page_num; i++, int_page++, int_cnt++)
            {
                // The page holds rows int_read_line+1 through int_read_line+int_page_num.
                // Consecutive rows with the same str_select_num take str_pass_cond_chng from the
                // entry before, so a whole choice group carries its first row's value.
                NextPage[int_page] = PlayTS[int_cnt+1];

                //条件判定セット
                if (int_page > 0 && NextPage[int_page].str_select_num != "" ) 
                {
                    //選択肢・その他全文参照して比較すると意味が被る場合有のため、選択肢は行番号で参照する
                    if (NextPage[int_page].str_select_num == NextPage[int_page - 1].str_select_num)
                        NextPage[int_page].str_pass_cond_chng = NextPage[int_page - 1].str_pass_cond_chng;
                }
            }

            //Article数更新
            int_read_line += int_page_num;

            GetUseMemory("次ページ格納");
        }

        /// <summary>
        /// 画面ロード時の条件を処理
        /// </summary>
        static Boolean SetDrawPage()
        {
            // Finds the first row of DrawPageAll from int_set_line onward whose str_pass_cond
            // passes CheckPassCond, stores it in DrawPagePass[int_draw_line] and returns true.
            // Returns false and changes nothing when none pass. int_set_line becomes the matched
            // row, so calling again without moving it finds the same row.
            Boolean wkflg = false;
            //画面表示条件足切り
            for (int i = int_set_line; i < DrawPageAll.Length; i++)
            {
                if (CheckPassCond(DrawPageAll[i].str_pass_cond))
                {
                    //描画行と条件通過行が連番になるよう扱い
                    DrawPagePass[int_draw_line] = DrawPageAll[i];
                    int_set_line = i;                                                                    //描画条件通過Pageの位置格納
                    wkflg = true;
                    break;
                }
            }

            return wkflg;
        }

        /// <summary>
        /// 通常描画状態セット
        /// </summary>
        static void SetText()
        {
            // Readies the line at DrawPagePass[int_draw_line]. It resets every text cycle counter,
            // copies the line's next-mark flag, window flag and text size, and parses its pass
            // condition into DrawInfo. The slot must be non-null, as set by SetDrawPage or by
            // NovelProc's choice branch.
            int_draw_next_mark = 0;                                                                    //ページ進行描画位置クリア
            flg_next_mark = DrawPagePass[int_draw_line].flg_next_mark;

            //エフェクトなしの場合、一気にロード
            if (int_state_keep == 270 || 
                int_state_keep == 299 || 
                int_state_keep == 479 || 
                int_state_keep == 259 || 
                int_state_keep == 279)
            {
                // In these states the text effect is marked finished at once, so the line appears
                // without its gradual reveal.
                flg_end_eff_text = true;
            }
            else
            {
                flg_end_eff_text = false;
            }

            flg_end_eff_text_stop = false;
            flg_can_input = true;

            // Convert.ToInt16 rounds dbl_txt_size to the nearest integer, with halves going to
            // even: 24.5 gives 24 and 25.5 gives 26.
            int_text_size[int_draw_line] = Convert.ToInt16(DrawPagePass[int_draw_line].dbl_txt_size); //取得文字サイズへ戻す

            int_cycle_text_cnt = 0;                                                                  //文字出力カウンタの進捗
            int_cycle_auto_cnt = 0;                                                                  //オート進捗
            int_cycle_text_keep = -1;       
            int_cycle_text_eff_fi_cnt = 0;                                                           //文字フェードインカウンタ
            int_cycle_text_eff_fo_cnt = 0;                                                           //文字フェードアウトカウンタ
            int_cycle_text_eff_stop_cnt = 0;                                                         //ページ操作待ち演出カウンタ

            flg_draw_text_win = DrawPagePass[int_draw_line].flg_txtwin;

            DrawInfo.alpha_text = 1;                                                               //文字色指定を初期化

            // FO, FA, CO and CA are the effect codes that set the line's flg_text_fo. Any other
            // code, including empty, leaves it false.
            if (DrawPagePass[int_draw_line].str_txt_eff == "FO" || DrawPagePass[int_draw_line].str_txt_eff == "FA" || DrawPagePass[int_draw_line].str_txt_eff == "CO" || DrawPagePass[int_draw_line].str_txt_eff == "CA")
            {
                flg_text_fo[int_draw_line] = true;    //文字エフェクト フラグTRUE
            }

            //条件設定
            System.String wk_word_pass_cond = DrawPagePass[int_draw_line].str_pass_cond;
            System.String[] var_pass;
            if (wk_word_pass_cond != "" && wk_word_pass_cond != null)
            {
                // The condition is split on the first operator found, checked in the order =, <,
                // >, and only the first two parts are used. For example, "flag<3" gives variable
                // "flag" and value 3. With no operator the variable is empty and the value 0. A
                // non-numeric or out-of-range value makes Convert.ToInt16 throw.
                if (wk_word_pass_cond.IndexOf("=") >= 0) var_pass = wk_word_pass_cond.Split('='); 
                else if (wk_word_pass_cond.IndexOf("<") >= 0) var_pass = wk_word_pass_cond.Split('<');
                else if (wk_word_pass_cond.IndexOf(">") >= 0) var_pass = wk_word_pass_cond.Split('>');
                else var_pass = new string [] { "", "0" };

                DrawInfo.str_pass_var = var_pass[0];
                DrawInfo.int_pass_val = Convert.ToInt16(var_pass[1]);
            }
            else
            {
                DrawInfo.str_pass_var = "";             //条件設定
                DrawInfo.int_pass_val = 0;              //条件値
            }
        }
        #endregion
        #endregion

    }
}
