/*
 * Runs the title sequence as a per-frame state machine keyed on int_state. It types out the
 * loading messages (100), loads images, time sheets and sounds (101–103), fades the circle logo
 * and title logo (110–121), fades in a shuffled menu (122), waits for a choice (123), and then
 * fades out into another mode's state or 800. Most states treat int_loop_state == 0 as their first
 * pass and reset int_loop_wk there as their own counter, so they rely on int_loop_state reading 0
 * on the first frame after int_state changes. The leaving states write int_state_keep, which
 * InitializeTitle and state 101 read to tell a first run from a return. Shared static fields and
 * structs for the Program class follow.
 */
using System;
using System.Windows.Forms;

namespace ad4
{
    public partial class Program
    {
        /****************************************
        システム処理
        ****************************************/

        // タイトル
        private static string[] str_load_string = new string[9];
        private static string[][] str_load_string_rand = new string[0][];
        /// <summary>
        /// Count of characters revealed so far for each of the nine loading-message lines. Title
        /// clamps each count to its line's length, so a line is finished exactly when the two are
        /// equal.
        /// </summary>
        private static int[] int_load_char_cnt = new int[9];
        private static string[] str_load_progress = new string[4];
        private static int[] int_load_progress = new int[4];
        /// <summary>
        /// Display names of the six menu entries, indexed by entry number; ChangeAlphaTitleMenu
        /// compares them against "flag" and "special".
        /// </summary>
        private static string[] str_title_menu = new string[6];
        /// <summary>
        /// Current alpha of each menu entry, indexed by entry number rather than by screen
        /// position.
        /// </summary>
        private static int[] int_alpha_title_menu = new int[6];
        /// <summary>
        /// Per screen position: the alpha the entry at that position must reach before the entry at
        /// the next position starts fading in. State 122 fills it with random values from 0 to 254.
        /// </summary>
        private static int[] int_alpha_title_menu_next = new int[6];
        /// <summary>
        /// Screen position to entry number. InitializeTitle resets it to 0..5 and state 122
        /// shuffles it.
        /// </summary>
        private static int[] int_array_title_menu = new int[6];

        // ＴＳ再生
        private static bool[] flg_transit_eve = new bool[100];
        private static bool[] flg_transit_eve_app = new bool[100];
        private static int[] int_alpha_sp_bgm = new int[50];
        private static bool[] flg_transit_bgm = new bool[50];
        private static bool[] flg_transit_bgm_app = new bool[50];
        private static bool[][][] flg_transit_kar_text = new bool[0][][];

        /// <summary>
        /// Always returns 0. Its real output is the change it makes to int_state and the alpha
        /// fields, and it advances at most one state per call.
        /// </summary>
        private static int Title()
        {
            int ret = 0;
            int i;

            // ロード処理
            if (int_state == 100)
            {
                // 初回初期化
                if (int_loop_state == 0) InitializeTitle();

                // メッセージ背景ロード
                for (i = 0; i < str_load_string.Length - 5; i++)
                {
                    // An empty line never advances, but the clamp below sets its count to 0, which
                    // equals its length. It therefore counts as finished and lets the next line
                    // start.
                    if (str_load_string[i].Length > 0)
                    {
                        if (i == 0)
                        {
                            int_load_char_cnt[i]++;
                        }
                        else
                        {
                            if (int_load_char_cnt[i - 1] >= str_load_string[i - 1].Length)
                                int_load_char_cnt[i]++;
                        }
                    }
                    // Caps the count at the line length so the completion check below can test for
                    // equality.
                    if (int_load_char_cnt[i] >= str_load_string[i].Length)
                        int_load_char_cnt[i] = str_load_string[i].Length;
                }

                // メッセージテキストロード
                if (int_loop_state % 2 == 0)
                {
                    for (i = 4; i < str_load_string.Length; i++)
                    {
                        if (str_load_string[i].Length > 0)
                        {
                            if (i == 4)
                            {
                                int_load_char_cnt[i]++;
                            }
                            else
                            {
                                if (int_load_char_cnt[i - 1] >= str_load_string[i - 1].Length)
                                    int_load_char_cnt[i]++;
                            }
                        }
                        if (int_load_char_cnt[i] >= str_load_string[i].Length)
                            int_load_char_cnt[i] = str_load_string[i].Length;
                    }
                    
                    // Counts the lines whose counts equal their lengths. The load only moves to
                    // state 101 when all nine are complete, and this check happens only on even
                    // frames.
                    i = 0;
                    int cnt = 0;
                    for (i = 0; i < str_load_string.Length; i++)
                    {
                        if (int_load_char_cnt[i] == str_load_string[i].Length)
                            cnt++;
                        // cnt can reach int_load_char_cnt.Length (9) only on the last iteration,
                        // so the state changes once, after every line has been checked.
                        if (cnt == int_load_char_cnt.Length)
                            int_state = 101;
                    }
                }
            }

            // 画像読み込み
            else if (int_state == 101)
            {
                // A return of 0 means finished and a negative value goes to the exit state. Any
                // positive value leaves int_state unchanged, so the call repeats on the next
                // frame.
                int ret_ = LoadUseImage(0);
                if (ret_ == 0)
                {
                    GetUseMemory("システム画像読み込み");
                    // int_state_keep is zero on a first run. The leaving states below set it
                    // nonzero, and then the time-sheet load in 102 is skipped and the flow goes
                    // straight to sound loading.
                    if (int_state_keep == 0)
                    {
                        // Counter for LoadAllTS, reset so the time-sheet load in state 102 begins
                        // from zero.
                        int_load_ts_cnt = 0;
                        int_state = 102;
                    }
                    else
                    {
                        int_state = 103;
                    }
                    // Cleared so that state 103 begins counting its ready frames.
                    flg_skip_delay = false;
                }
                else if (ret_ < 0)
                {
                    int_state = 800;                            // 終了判定
                }
            }

            // 譜面読み込み
            else if (int_state == 102)
            {
                // 0 means all time sheets are loaded. A positive value stays in 102 and calls
                // again next frame, and a negative value leaves both int_state and flg_skip_delay
                // unchanged.
                int ret_ = LoadAllTS();
                if (ret_ >= 0)
                {
                    if (ret_ == 0) int_state = 103;
                    flg_skip_delay = false;
                }
            }

            // 音源読み込み
            else if (int_state == 103)
            {
                // Example: LoadUseSound returns 0 on a frame with flg_skip_delay false, and
                // int_loop_wk becomes 1. On the next such frame it becomes 2, which exceeds 1, so
                // the title moves on. The ready result must be seen on two counted frames.
                if (int_loop_state == 0) int_loop_wk = 0;
                int ret_ = LoadUseSound();
                if (ret_ == 0)
                {
                    if (!flg_skip_delay)
                    {
                        int_loop_wk++;
                        if (int_loop_wk > 1)
                        {
                            GetUseMemory("サウンド読み込み");

                            // Empties the loading text and its counters so the messages from state
                            // 100 are no longer shown.
                            InitializeArrayStr(str_load_progress, "", 0);
                            InitializeArrayStr(str_load_string, "", 0);
                            InitializeArrayInt(int_load_progress, 0, 0);
                            InitializeArrayInt(int_load_char_cnt, 0, 0);
                            // flg_circle_skip is set the first time through, so the circle logo
                            // appears only once. Later passes through state 103 go directly to the
                            // title logo.
                            if (!flg_circle_skip)
                            {
                                int_state = 110;                        // サークルロゴ
                                flg_circle_skip = true;
                            }
                            else
                            {
                                int_state = 120;                        // タイトルロゴ
                            }
                        }
                    }
                }
                flg_skip_delay = false;
            }

            // サークルロゴ処理
            else if (int_state == 110)
            {
                // int_alpha_back starts at 0 from InitializeTitle. The fade begins once
                // int_loop_state reaches 120 or int_loop_wk is above 0, then rises by 1 per frame
                // (255 frames) and holds for 30 frames.
                if (int_loop_state == 0) int_loop_wk = 0;
                int drag = InputTitlecircle();
                // A click sets the alpha to 255 and int_loop_wk to 180. That same frame the alpha
                // clamps to 255, int_loop_wk becomes 181 (at least 30), and the state changes to
                // 120 at once.
                if (drag == 1)
                {
                    int_alpha_back = 255;
                    int_loop_wk = 180;
                }
                if (int_loop_state >= 120 | int_loop_wk > 0)
                {
                    int_alpha_back++;
                    if (int_alpha_back >= 255)
                    {
                        int_alpha_back = 255;       // 終端値
                        int_loop_wk++;
                        if (int_loop_wk >= 30)
                            int_state = 120;
                    }
                }
            }

            // タイトルロゴ処理
            else if (int_state == 120)
            {
                if (int_loop_state == 0) int_loop_wk = 0;
                // +3 per frame from 0 reaches 255 on the 85th frame. The logo then holds for 90
                // more frames, after which int_alpha_back is zeroed and 121 begins.
                int_alpha_base += 3;
                if (int_alpha_base >= 255)
                {
                    int_alpha_base = 255;
                    int_loop_wk++;
                    if (int_loop_wk >= 90)
                    {
                        int_alpha_back = 0;
                        int_state++;
                    }
                }
                // A click at either logo stage shows both logos at full alpha, sets the menu fade
                // speed to 8 instead of the 4 set in InitializeTitle, and jumps past 121 to the
                // menu.
                int drag = InputTitlecircle();
                if (drag == 1)
                {
                    int_alpha_base = 255;
                    int_alpha_title = 255;
                    int_title_menu_sp = 8;
                    int_state = 122;
                }
            }

            // タイトルロゴ継続処理
            else if (int_state == 121)
            {
                if (int_loop_state == 0) int_loop_wk = 0;
                // +1 per frame, so 255 frames of fade followed by a 90-frame hold before moving to
                // 122.
                int_alpha_title++;
                if (int_alpha_title >= 255)
                {
                    int_alpha_title = 255;
                    int_loop_wk++;
                    if (int_loop_wk >= 90)
                        int_state++;
                }
                int drag = InputTitlecircle();
                if (drag == 1)
                {
                    int_alpha_base = 255;
                    int_alpha_title = 255;
                    int_title_menu_sp = 8;
                    int_state = 122;
                }
            }

            // タイトル機能前処理
            else if (int_state == 122)
            {
                if (int_loop_state == 0)      // 初回
                {
                    // タイトルメニューランダム
                    System.Random randam = new System.Random();
                    // Fisher–Yates shuffle of the display order. Each position from the last down
                    // to 1 swaps with a random position from 0 to itself, so every ordering of the
                    // six entries is possible.
                    for (i = int_array_title_menu.Length - 1; i > 0; i--)
                    {
                        int swap = randam.Next(i + 1);
                        int wk_swap = int_array_title_menu[swap];
                        int_array_title_menu[swap] = int_array_title_menu[i];
                        int_array_title_menu[i] = wk_swap;
                    }
                    // Random thresholds from 0 to 254 (the upper bound of Next is exclusive), so
                    // each entry reaches its threshold before it reaches 255.
                    for (i = 0; i < int_alpha_title_menu_next.Length; i++)
                        int_alpha_title_menu_next[i] = randam.Next(0, 255);
                    int_loop_wk = 0;
                }
                int drag = InputTitlecircle();
                // A click during the fade sets the speed to 8, which roughly halves the remaining
                // fade time.
                if (drag == 1)
                    int_title_menu_sp = 8;
                // Moves to 123 only when every entry has reached full alpha in the same call.
                if (ChangeAlphaTitleMenu())
                    int_state++;
            }

            // タイトル機能待機処理
            else if (int_state == 123)
            {
                // Results 1, 2, 4, 5 and 6 each select a fade-out state. Values with no branch
                // here, including 3, keep the menu waiting. int_alpha_back is reset before the
                // fade in either case.
                int ret_ = InputTitleMenu();
                if (ret_ > 0)
                {
                    int_alpha_back = 0;
                    if (ret_ == 1) int_state = 130;         // スタート
                    else if (ret_ == 2) int_state = 140;    // ロード
                    else if (ret_ == 4) int_state = 160;    // スペシャル
                    else if (ret_ == 5) int_state = 170;    // コンフィグ
                    else if (ret_ == 6) int_state = 190;    // エグジット
                }
            }

            // スタート処理
            else if (int_state == 130)
            {
                if (int_loop_state == 0) int_loop_wk = 0;
                // +7 per frame from 0 first exceeds 255 on the 37th frame (259), where it clamps.
                // int_loop_wk must then exceed 30, so the screen holds at full alpha for 31
                // frames.
                int_alpha_back += 7;
                if (int_alpha_back > 255)
                {
                    int_alpha_back = 255;       // 終端値
                    int_loop_wk++;
                    if (int_loop_wk > 30)       // システム画像読み込み解放用
                        int_state = 131;
                }
            }

            // スタート継続処理
            else if (int_state == 131)
            {
                // On the first pass the logo and menu alphas drop to 0, so only the backdrop fades
                // back out.
                if (int_loop_state == 0)
                {
                    int_alpha_base = 0;          // システム画像に切替
                    int_alpha_title = 0;         // システム画像に切替
                    for (i = 0; i < int_alpha_title_menu.Length; i++)
                        int_alpha_title_menu[i] = 0;
                }
                // From 255, twenty per frame goes below zero on the 13th frame (255 − 260 = −5).
                // There it clamps to 0, records 131 in int_state_keep and hands control to state
                // 200.
                int_alpha_back -= 20;
                if (int_alpha_back < 0)
                {
                    int_alpha_back = 0;
                    int_state_keep = 131;
                    int_state = 200;            // スタート処理
                }
            }

            // ロード処理
            else if (int_state == 140)
            {
                // Same timing as the start fade: 37 frames to pass 255, then 31 frames at full
                // alpha.
                if (int_loop_state == 0) int_loop_wk = 0;
                int_alpha_back += 7;
                if (int_alpha_back > 255)
                {
                    int_alpha_back = 255;       // 終端値
                    int_loop_wk++;
                    if (int_loop_wk > 30)       // システム画像読み込み解放用
                        int_state = 141;
                }
            }

            // ロード終了処理
            else if (int_state == 141)
            {
                if (int_loop_state == 0)
                {
                    int_alpha_base = 0;          // システム画像に切替
                    int_alpha_title = 0;         // システム画像に切替
                    for (i = 0; i < int_alpha_title_menu.Length; i++)
                        int_alpha_title_menu[i] = 0;
                }
                // Same fade-out as 131. It records 141 in int_state_keep before going to state
                // 260, and that nonzero value later makes the title skip its time-sheet reload.
                int_alpha_back -= 20;
                if (int_alpha_back < 0)
                {
                    int_alpha_back = 0;
                    int_state_keep = 141;
                    int_state = 260;             // ロード処理
                }
            }

            // スペシャル処理
            else if (int_state == 160)
            {
                if (int_loop_state == 0) int_loop_wk = 0;
                // Same timing as the start fade, leading to 161.
                int_alpha_back += 7;
                if (int_alpha_back > 255)
                {
                    int_alpha_back = 255;       // 終端値
                    int_loop_wk++;
                    if (int_loop_wk > 30)       // システム画像読み込み解放用
                        int_state = 161;
                }
            }

            // スペシャル終了処理
            else if (int_state == 161)
            {
                if (int_loop_state == 0)
                {
                    int_alpha_base = 0;          // システム画像に切替
                    int_alpha_title = 0;         // システム画像に切替
                    for (i = 0; i < int_alpha_title_menu.Length; i++)
                        int_alpha_title_menu[i] = 0;
                }
                // After the 13-frame fade-out it records 161 and enters state 400.
                int_alpha_back -= 20;
                if (int_alpha_back < 0)
                {
                    int_alpha_back = 0;
                    int_state_keep = 161;
                    int_state = 400;             // スペシャル処理
                }
            }

            // コンフィグ処理
            else if (int_state == 170)
            {
                if (int_loop_state == 0) int_loop_wk = 0;
                // Same timing as the start fade, leading to 171.
                int_alpha_back += 7;
                if (int_alpha_back > 255)
                {
                    int_alpha_back = 255;       // 終端値
                    int_loop_wk++;
                    if (int_loop_wk > 30)       // システム画像読み込み解放用
                        int_state = 171;
                }
            }

            // コンフィグ終了処理
            else if (int_state == 171)
            {
                if (int_loop_state == 0)
                {
                    int_alpha_base = 0;          // システム画像に切替
                    int_alpha_title = 0;         // システム画像に切替
                    for (i = 0; i < int_alpha_title_menu.Length; i++)
                        int_alpha_title_menu[i] = 0;
                }
                // After the 13-frame fade-out it records 171 and enters state 280.
                int_alpha_back -= 20;
                if (int_alpha_back < 0)
                {
                    int_alpha_back = 0;
                    int_state_keep = 171;
                    int_state = 280;             // コンフィグ処理
                }
            }

            // エグジット処理
            else if (int_state == 190)
            {
                if (int_loop_state == 0) int_loop_wk = 0;
                // Slower than the other fades: +5 per frame first exceeds 255 on frame 52 (260).
                // It then waits 61 frames before state 800, the same state a failed image load
                // goes to.
                int_alpha_back += 5;
                if (int_alpha_back > 255)
                {
                    int_alpha_back = 255;       // 終端値
                    int_loop_wk++;
                    if (int_loop_wk > 60)       // システム画像読み込み解放用
                        int_state = 800;
                }
            }

            // ret is never reassigned, so the caller always receives 0.
            return ret;
        }

        /// <summary>
        /// Runs on the first pass of state 100. It reads int_state_keep to choose the welcome text
        /// or the return text, so that value must still hold the last leaving state when this runs.
        /// </summary>
        private static void InitializeTitle()
        {
            // ロードメッセージ
            if (int_state_keep == 0)
            {
                // The first-run text. The right-hand lines are padded with ideographic spaces
                // (U+3000), so each takes many frames to type out in state 100.
                SetLoadingMessageLeft("Welcome.",
                    "You will have a glimpse of the talk of a psychiatrist and the patient from now on.",
                    "Based on what the patients will say, can you become a good adviser?",
                    "Welcome to  \"Kitamori Shintoshi\".");
                SetLoadingMessageRight("NowLoading...",
                    "category_A：\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000",
                    "category_B：\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000",
                    "",
                    "category_C：\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000");
            }
            else
            {
                // The return text. Its empty strings count as finished at once in state 100, so
                // fewer lines wait to be typed.
                SetLoadingMessageLeft("cd ../Title.",
                    "A current directory is changed to the root.",
                    "After a shift, the initialization processing is performed.",
                    "");
                SetLoadingMessageRight("NowLoading...",
                    "category_A：\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000",
                    "",
                    "",
                    "category_B：\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000");
            }
            // ロードアルファ値
            int_alpha_back = 0;
            // All three title alphas start at 0, so the logo states fade in from fully
            // transparent.
            int_alpha_base = 0;
            int_alpha_title = 0;

            // タイトルメニュー
            str_title_menu[0] = "start";
            // The "flag" and "special" names are matched literally in ChangeAlphaTitleMenu, so
            // renaming them changes which entries skip their fade.
            str_title_menu[1] = "load";
            str_title_menu[2] = "flag";
            str_title_menu[3] = "special";
            str_title_menu[4] = "config";
            str_title_menu[5] = "exit";
            // Resets the display order to the identity so that state 122 shuffles from a known
            // start.
            int_array_title_menu = new int[] { 0, 1, 2, 3, 4, 5 };
            InitializeArrayInt(int_alpha_title_menu, 0, 0);
            // Default fade speed of 4: an entry needs 64 calls to go from 0 to 255 (4 × 64 = 256,
            // clamped).
            int_title_menu_sp = 4;
            str_sel_title_menu = "";

            //------------------------------
            // ロードシステム
            // ロードエピ
            str_load_ep = "";
            // グローバル変数
            InitializeArrayStr(str_var, "", 0);
            // Global variables are emptied on every entry to the title, including returns from
            // other modes.
            InitializeArrayInt(int_val, 0, 0);
            // テクスチャフラグ
            InitializeArrayFlg(flg_use_tex_sys, false, int_dummy_sys_cnt);
            // All use flags are cleared here, and then only the title's entries are set true just
            // before the matching Dispose call. At disposal time exactly the title set is marked.
            InitializeArrayFlg(flg_use_tex_cha, false, int_dummy_cha_cnt);
            InitializeArrayFlg(flg_use_tex_bgi, false, int_dummy_bgi_cnt);
            InitializeArrayFlg(flg_use_tex_sys_load, false, 2);
            InitializeArrayFlg(flg_use_tex_cha_load, false, 2);
            InitializeArrayFlg(flg_use_tex_bgi_load, false, 1);
            
            // ファイルメモリ解放
            GetUseMemory("ファイルメモリ解放前");
            // Marking must come before DisposeUnuseImage, because that call runs on whatever flags
            // are set at that moment.
            SetUseImage_Title();
            DisposeUnuseImage();
            GetUseMemory("画像ファイルメモリ解放");
            // SetUseSound_Title clears and sets its own flags, so the sound marking needs no
            // separate clear here.
            SetUseSound_Title();
            DisposeUnuseSound();
            GetUseMemory("サウンドファイルメモリ解放");
        }

        /// <summary>
        /// Sets fifteen system texture flags (100–113 and 120) and one background flag (99). Every
        /// other flag keeps the false value set by InitializeTitle.
        /// </summary>
        private static void SetUseImage_Title()
        {
            // システム
            flg_use_tex_sys[100] = true;
            flg_use_tex_sys[101] = true;
            flg_use_tex_sys[120] = true;
            flg_use_tex_sys[102] = true;
            flg_use_tex_sys[103] = true;
            flg_use_tex_sys[104] = true;
            flg_use_tex_sys[105] = true;
            flg_use_tex_sys[106] = true;
            flg_use_tex_sys[107] = true;
            flg_use_tex_sys[108] = true;
            flg_use_tex_sys[109] = true;
            flg_use_tex_sys[110] = true;
            flg_use_tex_sys[111] = true;
            flg_use_tex_sys[112] = true;
            flg_use_tex_sys[113] = true;

            // 背景
            flg_use_tex_bgi[99] = true;
        }

        private static void SetUseSound_Title()
        {
            // Clears the BGM and sound-effect use and load flags before marking, so entries from
            // the previous mode are dropped.
            InitializeArrayFlg(flg_use_bgm, false, 1);
            InitializeArrayFlg(flg_use_bgm_load, false, 1);
            InitializeArrayFlg(flg_use_se, false, 1);
            InitializeArrayFlg(flg_use_se_load, false, 1);

            // 効果音クリア
            InitializeArrayStr(DX.bgm_eff, "", 0);
            InitializeArrayStr(DX.se_eff, "", 0);

            // Only three sound effects are marked and no BGM, so the title runs with just these
            // sounds kept.
            flg_use_se[90] = true;
            flg_use_se[91] = true;
            flg_use_se[98] = true;
        }

        /// <summary>
        /// Advances the staggered menu fade by one step. It returns true only when all six screen
        /// positions are at 255 after this call, and done flags are rebuilt from scratch on each
        /// call.
        /// </summary>
        private static bool ChangeAlphaTitleMenu()
        {
            // Per screen position, true when the entry at that position has finished its fade this
            // call.
            bool[] kaihi = new bool[int_array_title_menu.Length];
            InitializeArrayFlg(kaihi, false, 0);
            for (int i = 0; i < int_array_title_menu.Length; i++)
            {
                if (i == 0)
                {
                    // The first position fades on every call without any precondition.
                    int_alpha_title_menu[int_array_title_menu[i]] += int_title_menu_sp;
                    // & binds tighter than |, so this reads (flag && !flg_flag) || (special &&
                    // !flg_special). A hidden-mode entry jumps straight to 255 instead of fading.
                    if (str_title_menu[int_array_title_menu[i]] == "flag" & !flg_flag | str_title_menu[int_array_title_menu[i]] == "special" & !flg_special)
                        int_alpha_title_menu[int_array_title_menu[i]] = 255;
                    if (int_alpha_title_menu[int_array_title_menu[i]] >= 255)
                    {
                        int_alpha_title_menu[int_array_title_menu[i]] = 255; // 終端値
                        kaihi[i] = true;
                    }
                }
                else
                {
                    // Example: at speed 4 with a threshold of 100 for position 0, the entry at
                    // position 1 begins on the 25th call, when position 0 reaches 100. Alphas only
                    // rise, so once started it keeps going.
                    if (int_alpha_title_menu[int_array_title_menu[i - 1]] >= int_alpha_title_menu_next[i - 1])
                    {
                        int_alpha_title_menu[int_array_title_menu[i]] += int_title_menu_sp;
                        if (str_title_menu[int_array_title_menu[i]] == "flag" & !flg_flag | str_title_menu[int_array_title_menu[i]] == "special" & !flg_special)
                            int_alpha_title_menu[int_array_title_menu[i]] = 255;
                        if (int_alpha_title_menu[int_array_title_menu[i]] >= 255)
                        {
                            int_alpha_title_menu[int_array_title_menu[i]] = 255; // 終端値
                            kaihi[i] = true;
                        }
                    }
                }
            }
            bool ret = false;
            int cnt = 0;
            for (int i = 0; i < kaihi.Length; i++)
                if (kaihi[i]) cnt++;
            // The count is compared with the fixed value 6, which matches the six-entry menu
            // arrays.
            if (cnt == 6) ret = true;
            return ret;
        }

        /****************************************
        システム処理
        ****************************************/

        // クラス
        private static MainForm MainForm = new MainForm();
        private static DirectX DX = new DirectX();

        // キー情報
        private static bool[] flg_keys = new bool[256];
        private static bool[] flg_keyskeep = new bool[256];
        private static long[] lng_keystime = new long[256];

        // クリック情報
        private static bool[] flg_click = new bool[3];
        private static bool[] flg_clickkeep = new bool[3];
        private static long[] flg_clicktime = new long[3];

        // ホイール情報
        private static bool[] flg_wheel = new bool[2];
        private static int[] int_wheel_cnt = new int[2];

        // プレイ情報
        public struct PlayInfo
        {
            //global.変数
            public string str_pass_var;
            public int int_pass_val;
            public string str_change_var;
            public int int_change_val;
            public string str_change_proc;
            //ｔｅｘｔ
            public int alpha_text;
            //cha
            public int[] cycle_cha;
            public int[] cycle_cha_cnt;
            public int[] tex_cha_num;
            public string[] col_cha;
            public int[] alpha_cha;
            public int[] alpha_cha_add;
            public int[] alpha_cha_end;
            public int[] pos_x_cha;
            public int[] pos_z_cha;
            //bgi
            public int tex_bgi_num;
            public int alpha_bgi;
            //col
            public bool flg_white;
            public int white_a;
            public int col_r;
            public int col_g;
            public int col_b;
            //shk
            public int posx_shk;
            public int shk_cnt;
            //snd
            public int snd_bgm_num;
            public int snd_bgm_vol;
            public int[] snd_se_num;
            //実行
            public void Reset()
            {
                cycle_cha = new int[27];
                cycle_cha_cnt = new int[27];
                tex_cha_num = new int[27];
                col_cha = new string[27];
                alpha_cha = new int[27];
                alpha_cha_add = new int[27];
                alpha_cha_end = new int[27];
                pos_x_cha = new int[27];
                pos_z_cha = new int[27];
                snd_se_num = new int[5];
                // 実行群専用
                col_r = 255;
                col_g = 255;
                col_b = 255;
            }
        }
        /// <summary>
        /// A default-constructed PlayInfo has null arrays until Reset is called on it.
        /// </summary>
        private static PlayInfo PrevInfo = new PlayInfo();
        private static PlayInfo DrawInfo = new PlayInfo();

        // コンフィグ情報
        public struct ConfigData
        {
            public bool full_screen;
            public int volume;
            public int text_sp;
            public int auto_sp;
            public bool skip_all;
        }
        private static ConfigData CDwk = new ConfigData();

        // クイックセーブ情報
        private static int[] int_posx_save_tab = new int[10];
        private static int[] int_posx_save_data = new int[10];
        private static int[] int_posy_save_data = new int[10];
        private static string[] str_save_data_ep = new string[100];
        private static string[] str_save_data_date = new string[10];
        private static string[] str_save_data_text = new string[10];
        private static string[] str_save_data_comm = new string[10];
        private static int[] int_save_data_alpha = new int[10];
        private static int[] int_array_save_data_alpha = new int[10];
        private static bool[] flg_sel_del = new bool[10];

        // ロード情報
        public struct SaveData
        {
            //SYSTEM,GLOBAL
            public string ts;
            public string date;
            public string text;
            public string comm;
            //行
            public int int_read_line;
            public int int_set_line;
            public int int_draw_line;
            public int int_draw_char;
            //text
            public bool[] flg_text_fo;
            public int[] int_text_alpha;
            public int[] int_text_size;
            //sndeff
            public string[] bgm_eff;
            public string[] se_eff;
            //page
            public TimeSheet[] draw_page_all;
            public TimeSheet[] draw_page_pas;
            public TimeSheet[] next_page;
            public TimeSheet[] prev_page;
            //info
            public PlayInfo PI_Draw;
            public PlayInfo PI_Prev;
            //trans
            public TransitPage[][] transit_page;
            //global vars
            public int[] int_val;
            public string[] str_var;
            // 擬似クリア
            public bool[] transit_eve_app;
            public bool[] transit_bgm_app;
            public bool[][][] transit_kar_text_app;
        }

        // グローバル情報
        public struct GlobalData
        {
            //回想エピ
            public string[] transit_ep;
            //回想譜面
            public bool[][] transit_line;
            //フラグ
            public bool[] transit_eve;
            //ＢＧＭ
            public bool[] transit_bgm;
            //カルテ
            public bool[][][] transit_kar;
            //スペシャル
            public bool special;
            //フラグ
            public bool flag;
        }
        /// <summary>
        /// Default-constructed, so its array fields are null and both bool fields are false until
        /// assigned.
        /// </summary>
        private static GlobalData Global = new GlobalData();

        // 譜面
        private static TimeSheet[][] TS = new TimeSheet[0][];
        private static TimeSheet[] PlayTS = new TimeSheet[0];
        private static bool[] flg_load_ts = null;
        private static string[] str_ts_name_old = null;
        private static string[] str_ts_name_new = null;

        // 使用予定画像ファイル名情報
        private static string[] str_use_tex_cha = null;
        private static string[] str_use_tex_bgi = null;
        private static string[] str_use_tex_sys = null;

        // 使用予定画像ファイルパス名情報
        private static string[] str_use_tex_cha_file = null;
        private static string[] str_use_tex_bgi_file = null;
        private static string[] str_use_tex_sys_file = null;

        // 使用予定画像ファイルフラグ情報
        private static bool[] flg_use_tex_cha = null;
        private static bool[] flg_use_tex_bgi = null;
        private static bool[] flg_use_tex_sys = null;

        // 使用予定画像ファイル読込フラグ情報
        private static bool[] flg_use_tex_cha_load = null;
        private static bool[] flg_use_tex_bgi_load = null;
        private static bool[] flg_use_tex_sys_load = null;

        // 使用予定音楽ファイル名情報
        private static string[] str_use_bgm = null;
        private static string[] str_use_se = null;

        // 使用予定音楽ファイルパス名情報
        private static string[] str_use_bgm_file = null;
        private static string[] str_use_se_file = null;

        // 使用予定音楽ファイルフラグ情報
        private static bool[] flg_use_bgm = null;
        private static bool[] flg_use_se = null;

        // 使用予定音楽ファイル読み込みフラグ情報
        private static bool[] flg_use_bgm_load = null;
        private static bool[] flg_use_se_load = null;

        // 配列ダミー数情報
        private static int[] int_dummy_sys_no = null;
        private static int[] int_dummy_bgi_no = null;
        private static int[] int_dummy_cha_no = null;
        private static int[] int_dummy_bgm_no = null;
        private static int[] int_dummy_se_no = null;

        // ＴＳ描画用
        private static TimeSheet[] DrawPageAll = new TimeSheet[0];
        private static TimeSheet[] DrawPagePass = new TimeSheet[0];
        private static TimeSheet[] PrevPage = new TimeSheet[0];
        private static TimeSheet[] NextPage = new TimeSheet[0];
        private static TransitPage[][] TransitPage = new TransitPage[0][];

        // カルテUDPデータ用
        public struct UpdKarte
        {
            public string ep;
            public int[][][] add_cha_page_line;
        }
    }
}
