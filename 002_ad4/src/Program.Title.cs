/*
 * Runs the title sequence as a state machine keyed on Program.int_state, one branch per call to
 * Title: loading with a typed-out message, sound loading, a circle logo, a logo fade, the title
 * fade, a randomly ordered fade-in of the six menu items, then menu input followed by a fade out
 * and a jump to the chosen target state. InitializeTitle resets the title's alphas, menu labels
 * and display order and sets the image and sound keep flags before the dispose calls run.
 * ChangeAlphaTitleMenu drives the staggered menu fade, and InputSpecialMenu handles pointer and
 * key input for the special sub-menu. All state is shared through static fields of Program, and
 * int_loop_state == 0 is used as the cue for per-state setup.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.AudioVideoPlayback;

namespace ad4 {
    public partial class Program {
        // タイトル
        private static int Title() {
            // Advances the title state machine by one step. Only one branch runs per call, chosen
            // by int_state, and each branch writes the next state, alpha values and int_loop_wk
            // directly. The return value is always 0, since ret is never changed.
            int ret = 0;

            // States 100 to 102 cover loading. Only state 100 moves itself on, to 101; nothing in
            // this method leaves 101 or 102.
            if (Program.int_state >= 100 & Program.int_state <= 102) {
                // ローディング
                if (Program.int_state == 100) {
                    // Runs only on the pass in state 100; setting 101 right after keeps it from
                    // running again on later passes.
                    InitializeTitle();               // タイトル初期化
                    Program.int_state = 101;
                    // Started after InitializeTitle, so the flags and arrays it resets are already
                    // in place when the worker begins.
                    BGwork.RunWorkerAsync();   // 非同期ロード
                }

                // ローディング
                if (Program.int_state_keep == 0) {
                    for (int i = 0; i < str_load_string.Length - 5; i++) {
                        // An empty line is never advanced, but its count of 0 already equals its
                        // length, so the line after it still starts on that pass.
                        if (str_load_string[i].Length > 0) {
                            if (i == 0) {
                                int_load_char_cnt[i] += 1;
                            } else if (int_load_char_cnt[i - 1] >= str_load_string[i - 1].Length) {
                                int_load_char_cnt[i] += 1;
                            }
                        }
                        // Clamp so the count never exceeds the line's length.
                        if (int_load_char_cnt[i] >= str_load_string[i].Length) {
                            int_load_char_cnt[i] = str_load_string[i].Length;
                        }
                    }
                    // On passes where int_loop_state is even, every line from index 4 on is set to
                    // be shown in full at once.
                    if (Program.int_loop_state % 2 == 0) {
                        for (int i = 4; i < str_load_string.Length; i++) {
                            int_load_char_cnt[i] = str_load_string[i].Length;
                        }
                    }
                }
            } else if (Program.int_state == 103) {
                // int_loop_wk is cleared on the pass where int_loop_state is 0, the same setup cue
                // used by the branches below.
                if (int_loop_state == 0) int_loop_wk = 0;

                // A result of 0 lets the title move on; any other result keeps the state at 103,
                // so LoadUseSound is called again on the next pass.
                int int_res1 = LoadUseSound();    // サウンドファイル読み込み
                if (int_res1 == 0) {
                    // flg_skip_delay is cleared at the end of every pass in 103, so a set flag
                    // holds the move back for just one pass.
                    if (!flg_skip_delay) {
                        GetUseMemory("サウンド読み込み");    // メモリ使用状態取得
                        // The loading text and counts are emptied here as well as in
                        // InitializeTitle, which clears them only when int_state_keep is 0.
                        InitializeArrayStr(str_load_progress, "", 0);
                        InitializeArrayStr(str_load_string, "", 0);
                        InitializeArrayInt(int_load_progress, 0, 0);
                        InitializeArrayInt(int_load_char_cnt, 0, 0);

                        // The circle logo (110) is shown only the first time; flg_circle_skip then
                        // sends later visits straight to the logo (120).
                        if (!flg_circle_skip) {
                            int_state = 110;               // サークルロゴ表示
                            flg_circle_skip = true;
                        } else {
                            int_state = 120;               // ロゴ表示
                        }
                    }
                }
                flg_skip_delay = false;
            } else if (int_state == 110) {
                if (int_loop_state == 0) int_loop_wk = 0;

                // A result of 1 skips the circle logo: with int_alpha_back at 255 and int_loop_wk
                // at 180, the fade block below clamps and reaches 120 on this same pass.
                int res1 = InputTitlecircle();
                if (res1 == 1) {
                    int_alpha_back = 255;                  // バック画面アルファ値
                    int_loop_wk = 180;                      // ループカウント
                }

                // The fade starts once int_loop_state reaches 120, or at once after a skip, and
                // int_loop_wk > 0 keeps it going after that. int_alpha_back rises by 1 per pass;
                // from 0 it hits 255 on pass 255, where int_loop_wk becomes 1, so the move to 120
                // comes on pass 284.
                if (int_loop_state >= 120 | int_loop_wk > 0) {
                    int_alpha_back++;
                    if (int_alpha_back >= 255) {
                        int_alpha_back = 255;

                        int_loop_wk++;
                        if (int_loop_wk >= 30) {
                            int_state = 120;               // ロゴ表示
                        }
                    }
                }
            } else if (int_state == 120) {
                if (int_loop_state == 0) int_loop_wk = 0;

                // int_alpha_base rises by 3 per pass and reaches 255 on the 85th pass (3 × 85 =
                // 255); int_loop_wk then counts 90, the first on that same pass, before
                // int_alpha_back is cleared and the state moves to 121.
                int_alpha_base += 3;
                if (int_alpha_base >= 255) {
                    int_alpha_base = 255;
                    int_loop_wk++;
                    if (int_loop_wk >= 90) {
                        int_alpha_back = 0;
                        int_state++;
                    }
                }

                // Skipping is checked after the fade step, so it overrides the move to 121 if both
                // happen on one pass. A skip jumps to 122 with base and title fully shown and the
                // menu fade speed raised from 4 to 8.
                int res1 = InputTitlecircle();
                if (res1 == 1) {
                    int_alpha_base = 255;               // ベース画面アルファ値
                    int_alpha_title = 255;              // タイトル画面アルファ値
                    int_title_menu_sp = 8;              // メニューのα値の変更スピード
                    int_state = 122;
                }
            } else if (int_state == 121) {
                if (int_loop_state == 0) int_loop_wk = 0;

                // The title fades in by 1 per pass; from 0 it is full on pass 255, and with 90
                // counts of int_loop_wk the move to 122 comes on pass 344.
                int_alpha_title++;
                if (int_alpha_title >= 255) {
                    int_alpha_title = 255;
                    int_loop_wk++;
                    if (int_loop_wk >= 90) {
                        int_state++;
                    }
                }

                // Same skip as in state 120; here it cuts short the title fade and hold.
                int res1 = InputTitlecircle();
                if (res1 == 1) {
                    int_alpha_base = 255;                  // ベース画面アルファ値
                    int_alpha_title = 255;                  // タイトル画面アルファ値
                    int_title_menu_sp = 8;                  // メニューのα値の変更スピード
                    int_state = 122;
                }
            } else if (int_state == 122) {
                // Shuffles the menu display order in place (Fisher–Yates): for i from the last
                // index down to 1, entry i is swapped with a random entry in 0..i. InitializeTitle
                // resets the order to 0..5, so each visit shuffles from the same start.
                if (int_loop_state == 0) {
                    Random rnd = new Random();
                    for (int i = int_array_title_menu.Length - 1; i > 0; i--) {
                        int j = rnd.Next(i + 1);
                        int wk = int_array_title_menu[j];
                        int_array_title_menu[j] = int_array_title_menu[i];
                        int_array_title_menu[i] = wk;
                    }
                    // Each position gets a random threshold from 0 to 254, since Next's upper
                    // bound is exclusive; ChangeAlphaTitleMenu starts the next item once the
                    // previous item's alpha reaches it.
                    for (int i = 0; i < int_alpha_title_menu_next.Length; i++) int_alpha_title_menu_next[i] = rnd.Next(0, 255);  // メニュー項目アルファ値の変更
                    int_loop_wk = 0;
                }

                int res2 = InputTitlecircle();
                // A skip here only raises the fade speed to 8; it does not jump ahead.
                if (res2 == 1) int_title_menu_sp = 8;                  // メニューのα値の変更スピード

                // Moves to 123, where menu input is read, once every item is fully shown.
                if (ChangeAlphaTitleMenu()) int_state++;            // メニュー項目アルファ値の変更
            } else if (int_state == 123) {
                // Results 1, 2, 4, 5 and 6 each lead to a fade-out state; any other positive
                // result, such as 3, only clears int_alpha_back and stays in 123.
                int res = InputTitleMenu();
                if (res > 0) {
                    // Cleared so the fade-out branches below start from 0.
                    int_alpha_back = 0;                        // バック画面アルファ値
                    if (res == 1) int_state = 130;
                    else if (res == 2) int_state = 140;
                    else if (res == 4) int_state = 160;
                    else if (res == 5) int_state = 170;
                    else if (res == 6) int_state = 190;
                }
            } else if (int_state == 130) {
                if (int_loop_state == 0) int_loop_wk = 0;

                // Rises by 7 per pass; from 0 it passes 255 on the 37th pass (7 × 37 = 259) and is
                // clamped, then int_loop_wk must exceed 30, that is reach 31, before 131. States
                // 140, 160 and 170 repeat this timing.
                int_alpha_back += 7;
                if (int_alpha_back > 255) {
                    int_alpha_back = 255;
                    int_loop_wk++;
                    if (int_loop_wk > 30) int_state = 131;
                }
            } else if (int_state == 131) {
                // Hides base, title and all menu items on the first pass, then int_alpha_back
                // falls by 20 per pass: from 255 it drops below 0 on the 13th pass (255 − 260 =
                // −5).
                if (int_loop_state == 0) {
                    int_alpha_base = 0;                        // ベース画面アルファ値
                    int_alpha_title = 0;                        // タイトル画面アルファ値
                    for (int i = 0; i < int_alpha_title_menu.Length; i++) int_alpha_title_menu[i] = 0;
                }

                int_alpha_back -= 20;
                if (int_alpha_back < 0) {
                    int_alpha_back = 0;
                    // Records which exit was taken; a nonzero int_state_keep makes InitializeTitle
                    // use its shorter message set and skips the typed-out reveal in the loading
                    // states.
                    int_state_keep = 131;
                    int_state = 200;
                }
            } else if (int_state == 140) {
                // Same fade in and fade out as 130 and 131; this pair ends in state 260 with
                // int_state_keep 141.
                if (int_loop_state == 0) int_loop_wk = 0;

                int_alpha_back += 7;
                if (int_alpha_back > 255) {
                    int_alpha_back = 255;
                    int_loop_wk++;
                    if (int_loop_wk > 30) int_state = 141;
                }
            } else if (int_state == 141) {
                if (int_loop_state == 0) {
                    int_alpha_base = 0;                        // ベース画面アルファ値
                    int_alpha_title = 0;                        // タイトル画面アルファ値
                    for (int i = 0; i < int_alpha_title_menu.Length; i++) int_alpha_title_menu[i] = 0;
                }

                int_alpha_back -= 20;
                if (int_alpha_back < 0) {
                    int_alpha_back = 0;
                    int_state_keep = 141;
                    int_state = 260;
                }
            } else if (int_state == 160) {
                // Same timing again; this pair ends in state 400 with int_state_keep 161.
                if (int_loop_state == 0) int_loop_wk = 0;

                int_alpha_back += 7;
                if (int_alpha_back > 255) {
                    int_alpha_back = 255;
                    int_loop_wk++;
                    if (int_loop_wk > 30) int_state = 161;
                }
            } else if (int_state == 161) {
                if (int_loop_state == 0) {
                    int_alpha_base = 0;                        // ベース画面アルファ値
                    int_alpha_title = 0;                        // タイトル画面アルファ値
                    for (int i = 0; i < int_alpha_title_menu.Length; i++) int_alpha_title_menu[i] = 0;
                }

                int_alpha_back -= 20;
                if (int_alpha_back < 0) {
                    int_alpha_back = 0;
                    int_state_keep = 161;
                    int_state = 400;
                }
            } else if (int_state == 170) {
                // Same timing again; this pair ends in state 280 with int_state_keep 171.
                if (int_loop_state == 0) int_loop_wk = 0;

                int_alpha_back += 7;
                if (int_alpha_back > 255) {
                    int_alpha_back = 255;
                    int_loop_wk++;
                    if (int_loop_wk > 30) int_state = 171;
                }
            } else if (int_state == 171) {
                if (int_loop_state == 0) {
                    int_alpha_base = 0;                        // ベース画面アルファ値
                    int_alpha_title = 0;                        // タイトル画面アルファ値
                    for (int i = 0; i < int_alpha_title_menu.Length; i++) int_alpha_title_menu[i] = 0;
                }

                int_alpha_back -= 20;
                if (int_alpha_back < 0) {
                    int_alpha_back = 0;
                    int_state_keep = 171;
                    int_state = 280;
                }
            } else if (int_state == 190) {
                if (int_loop_state == 0) int_loop_wk = 0;

                // Slower fade of 5 per pass: it passes 255 on the 52nd pass (5 × 52 = 260), then
                // int_loop_wk must exceed 60 before state 800. Unlike the other choices there is
                // no fade-down state and int_state_keep is not set.
                int_alpha_back += 5;                         // バック画面のα値を上げる
                if (int_alpha_back > 255) {
                    int_alpha_back = 255;
                    int_loop_wk++;
                    if (int_loop_wk > 60) int_state = 800;
                }
            }

            return (ret);
        }

        // タイトル初期化
        private static void InitializeTitle() {
            // Resets the title screen for a visit. The loading messages are set first, one set
            // when int_state_keep is 0 and a shorter set otherwise; then the alphas, the six menu
            // labels, the 0..5 display order and the menu fade speed of 4 are reset, and the image
            // and sound flags are rebuilt around the dispose calls.
            if (Program.int_state_keep == 0) {
                InitializeArrayStr(str_load_progress, "", 0);
                InitializeArrayStr(str_load_string, "", 0);
                InitializeArrayInt(int_load_progress, 0, 0);
                InitializeArrayInt(int_load_char_cnt, 0, 0);
                flg_init_load = true;
                SetLoadingMessageLeft("Welcome.", "You will have a glimpse of the talk of a psychiatrist and the patient from now on.", "Based on what the patients will say, can you become a good adviser?", "Welcome to  \"Kitamori Shintoshi\".\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000");
                SetLoadingMessageRight("NowLoading...", "category_A：\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000", "category_B：\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000", "", "category_C：\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000");
            } else {
                SetLoadingMessageLeft("cd ../Title.", "A current directory is changed to the root.", "After a shift, the initialization processing is performed.", "");
                SetLoadingMessageRight("NowLoading...", "category_A：\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000", "", "", "category_B：\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000");
            }

            int_alpha_back = 0;                        // バック画面アルファ値
            int_alpha_base = 0;                        // ベース画面アルファ値
            int_alpha_title = 0;                        // タイトル画面アルファ値
            str_title_menu[0] = "start";                // タイトル画面の選択文字列
            str_title_menu[1] = "load";                 // タイトル画面の選択文字列
            str_title_menu[2] = "flag";                 // タイトル画面の選択文字列
            str_title_menu[3] = "special";                 // タイトル画面の選択文字列
            str_title_menu[4] = "config";               // タイトル画面の選択文字列
            str_title_menu[5] = "exit";                 // タイトル画面の選択文字列
            // A fresh array replaces any order shuffled in state 122; its six entries match the
            // count of 6 that ChangeAlphaTitleMenu checks for.
            int_array_title_menu = new int[] { 0, 1, 2, 3, 4, 5 };    // タイトル画面の項目表示順番用配列
            InitializeArrayInt(int_alpha_title_menu, 0, 0);  // タイトル画面アルファ値
            // Normal menu fade speed; a skip input in states 120 to 122 raises it to 8.
            int_title_menu_sp = 4;                 // メニューのα値の変更スピード
            str_sel_title_menu = "";               // タイトル画面の選択文字列
            str_load_ep = "";               // エピソード文字列
            InitializeArrayStr(str_var, "", 0);
            InitializeArrayInt(int_val, 0, 0);
            InitializeArrayFlg(flg_use_tex_cha, false, int_dummy_cha_cnt);     // フラグ配列
            InitializeArrayFlg(flg_use_tex_bgi, false, int_dummy_bgi_cnt);     // フラグ配列
            InitializeArrayFlg(flg_use_tex_cha_load, false, 2);
            InitializeArrayFlg(flg_use_tex_bgi_load, false, 1);
            // Memory use is read before and after each dispose step, so the readings bracket each
            // release.
            GetUseMemory("ファイルメモリ解放前");  // メモリ使用状態取得
            // The title's image flags are set before DisposeUnuseImage runs, and its sound flags
            // before DisposeUnuseSound.
            SetUseImage_Title();           // タイトル使用画像設定
            DisposeUnuseImage();           // 不必要な画像解放
            GetUseMemory("画像ファイルメモリ解放");  // メモリ使用状態取得
            SetUseSound_Title();           // タイトル使用サウンド設定
            DisposeUnuseSound();           // 不必要なサウンドファイル解放
            GetUseMemory("サウンドファイルメモリ解放");  // メモリ使用状態取得
        }

        // 画像ファイル設定
        private static void SetUseImage_Title() {
            // Marks the five system textures 771 to 775 inclusive and background 99; nothing is
            // cleared here.
            for (int i = 771; i <= 775; i++) flg_use_tex_sys[i] = true;         // コマンド＆カーソル
            flg_use_tex_bgi[99] = true;
        }

        // サウンド設定
        private static void SetUseSound_Title() {
            // Clears the BGM and SE flags and the effect strings, then sets only SE 90, 91 and 98;
            // 90 and 91 are the numbers InputSpecialMenu plays with PlaySound(1, 90) and
            // PlaySound(1, 91).
            InitializeArrayFlg(flg_use_bgm, false, 1);      // サウンドフラグ
            InitializeArrayFlg(flg_use_bgm_load, false, 1); // サウンド読込みフラグ
            InitializeArrayFlg(flg_use_se, false, 1);      // サウンドフラグ
            InitializeArrayFlg(flg_use_se_load, false, 1); // サウンド読込みフラグ
            InitializeArrayStr(DX.bgm_eff, "", 0);
            InitializeArrayStr(DX.se_eff, "", 0);
            flg_use_se[90] = true;       // SE_カーソル
            flg_use_se[91] = true;       // SE_クリック
            flg_use_se[98] = true;       // WINDOW_OPEN
        }

        // タイトル項目アルファ値の変更
        private static bool ChangeAlphaTitleMenu() {
            // Steps the staggered fade-in of the menu items and returns true once all six are at
            // 255. Items are visited in the shuffled display order; int_alpha_title_menu is
            // indexed by item, while flg_wk and int_alpha_title_menu_next are indexed by position
            // in that order.
            bool[] flg_wk = new bool[int_array_title_menu.Length];
            InitializeArrayFlg(flg_wk, false, 0);

            for (int i = 0; i < int_array_title_menu.Length; i++) {
                if (i == 0) {
                    // The first item in display order always advances; at speed 4 it reaches 255
                    // on the 64th pass (4 × 64 = 256, clamped).
                    int_alpha_title_menu[int_array_title_menu[i]] += int_title_menu_sp;
                    // The "flag" item when flg_flag is false and the "special" item when
                    // flg_special is false are set straight to 255 instead of fading.
                    if ((str_title_menu[int_array_title_menu[i]] == "flag" & !flg_flag) |
                        (str_title_menu[int_array_title_menu[i]] == "special" & !flg_special)) int_alpha_title_menu[int_array_title_menu[i]] = 255;
                    if (int_alpha_title_menu[int_array_title_menu[i]] >= 255) {
                        int_alpha_title_menu[int_array_title_menu[i]] = 255;
                        flg_wk[i] = true;
                    }
                } else {
                    // Compares against the previous item's alpha as already updated on this pass.
                    // Example: with speed 4 and a threshold of 100, the second item starts on the
                    // 25th pass, when the first reaches 4 × 25 = 100. Once started, an item keeps
                    // advancing, since the previous alpha never falls and thresholds are at most
                    // 254.
                    if (int_alpha_title_menu[int_array_title_menu[i - 1]] >= int_alpha_title_menu_next[i - 1]) {
                        int_alpha_title_menu[int_array_title_menu[i]] += int_title_menu_sp;
                        if ((str_title_menu[int_array_title_menu[i]] == "flag" & !flg_flag) |
                            (str_title_menu[int_array_title_menu[i]] == "special" & !flg_special)) int_alpha_title_menu[int_array_title_menu[i]] = 255;
                        if (int_alpha_title_menu[int_array_title_menu[i]] >= 255) {
                            int_alpha_title_menu[int_array_title_menu[i]] = 255;
                            flg_wk[i] = true;
                        }
                    }
                }
            }

            bool flg_ret = false;
            int int_wk = 0;

            for (int i = 0; i < flg_wk.Length; i++) {
                if (flg_wk[i]) int_wk++;
            }
            // True only when all six positions were at 255 on this pass; the 6 is fixed.
            if (int_wk == 6) flg_ret = true;

            return (flg_ret);
        }

        // スペシャル
        private static void InputSpecialMenu() {
            // Reads the pointer and keys once per call for the special sub-menu: hovering picks
            // one of three rows or the cancel box, a left click or Enter opens the picked target
            // or returns to the title, a right click or key 16 always returns, and arrow keys move
            // the system cursor onto another target.
            GetPointerPosition();        // マウスポインタ位置取得

            // Positions and sizes are given in base units and scaled to the window by
            // ConvWinSize_ItoI. Each row box spans from its left X over its own width (int_b1,
            // int_b4, int_b5) and is int_s1 tall; the cancel box is int_be wide and int_s2 tall.
            int int_bx1 = ConvWinSize_ItoI(105);  // 空間の左上X座標
            int int_by1 = ConvWinSize_ItoI(164);  // 空間の左上Y座標
            int int_bx4 = ConvWinSize_ItoI(255);  // 空間の左上X座標
            int int_by4 = ConvWinSize_ItoI(234);  // 空間の左上Y座標
            int int_bx5 = ConvWinSize_ItoI(410);  // 空間の左上X座標
            int int_by5 = ConvWinSize_ItoI(304);  // 空間の左上Y座標
            int int_bxe = ConvWinSize_ItoI(1000); // 空間の左上X座標
            int int_bye = ConvWinSize_ItoI(643);  // 空間の左上Y座標
            int int_s1 = ConvWinSize_ItoI(21);    // 空間のサイズ
            int int_b1 = ConvWinSize_ItoI(152);   // 空間の左上X座標
            int int_b4 = ConvWinSize_ItoI(180);   // 空間の左上X座標
            int int_b5 = ConvWinSize_ItoI(294);   // 空間の左上X座標
            int int_s2 = ConvWinSize_ItoI(27);    // 空間のサイズ
            int int_be = ConvWinSize_ItoI(177);   // 空間の左上X座標
            int int_s3 = ConvWinSize_ItoI(60);    // 空間のサイズ
            // The hover sound plays only when the pick changes, since str_sel_sp_menu still holds
            // the previous pass's pick when compared. Leaving all three rows clears the pick
            // without a sound.
            if (int_mouse_posx >= int_bx1 & int_mouse_posx <= int_bx1 + int_b1 & int_mouse_posy >= int_by1 & int_mouse_posy <= int_by1 + int_s1) {
                if (str_sel_sp_menu != "event") PlaySound(1, 90);
                str_sel_sp_menu = "event";
            } else if (int_mouse_posx >= int_bx4 & int_mouse_posx <= int_bx4 + int_b4 & int_mouse_posy >= int_by4 & int_mouse_posy <= int_by4 + int_s1) {
                if (str_sel_sp_menu != "bgm") PlaySound(1, 90);
                str_sel_sp_menu = "bgm";
            } else if (int_mouse_posx >= int_bx5 & int_mouse_posx <= int_bx5 + int_b5 & int_mouse_posy >= int_by5 & int_mouse_posy <= int_by5 + int_s1) {
                if (str_sel_sp_menu != "karte") PlaySound(1, 90);
                str_sel_sp_menu = "karte";
            } else {
                str_sel_sp_menu = "";
            }


            // The cancel box is tested apart from the rows, and its sound likewise plays only on
            // the pass the pointer enters.
            if (int_mouse_posx >= int_bxe & int_mouse_posx <= int_bxe + int_be & int_mouse_posy >= int_bye & int_mouse_posy <= int_bye + int_s2) {
                if (!flg_sel_cancel) PlaySound(1, 90);
                flg_sel_cancel = true;
            } else {
                flg_sel_cancel = false;
            }

            // Only one input is acted on per call, tried in this order: left click, key 13, right
            // click, key 16, then arrows. Each keep flag is set when handled, so a held button or
            // key acts once until that flag is cleared.
            if (flg_click[0] == true & flg_clickkeep[0] == false) {
                flg_clickkeep[0] = true;
                // A picked row wins over cancel; the page values are reset to 0 for the event and
                // karte targets before the state change.
                if (str_sel_sp_menu != "") {
                    PlaySound(1, 91);
                    int_alpha_back = 0;
                    if (str_sel_sp_menu == "event") {
                        int_sel_sp_eve_page = 0;
                        int_state = 406;             // エピソードビューワー
                    } else if (str_sel_sp_menu == "bgm") {
                        int_state = 408;             // BGMプレイヤー
                    } else if (str_sel_sp_menu == "karte") {
                        int_top_sp_kar_page = 0;
                        int_state = 410;             // カルテビューワー
                    }
                } else if (flg_sel_cancel) {
                    PlaySound(1, 91);
                    int_alpha_back = 0;
                    int_state = 419;                   // タイトルへ戻る
                }
            } else if (flg_keys[13] == true & flg_keyskeep[13] == false) {
                flg_keyskeep[13] = true;
                if (str_sel_sp_menu != "") {
                    PlaySound(1, 91);
                    int_alpha_back = 0;
                    if (str_sel_sp_menu == "event") {
                        int_sel_sp_eve_page = 0;
                        int_state = 406;             // エピソードビューワー
                    } else if (str_sel_sp_menu == "bgm") {
                        int_state = 408;             // BGMプレイヤー
                    } else if (str_sel_sp_menu == "karte") {
                        int_top_sp_kar_page = 0;
                        int_state = 410;             // カルテビューワー
                    }
                } else if (flg_sel_cancel) {
                    PlaySound(1, 91);
                    int_alpha_back = 0;
                    int_state = 419;                   // タイトルへ戻る
                }
            } else if (flg_click[1] == true & flg_clickkeep[1] == false) {
                flg_clickkeep[1] = true;

                PlaySound(1, 91);
                int_alpha_back = 0;
                int_state = 419;                   // タイトルへ戻る
            } else if (flg_keys[16] == true & flg_keyskeep[16] == false) {
                flg_keyskeep[16] = true;

                PlaySound(1, 91);
                int_alpha_back = 0;
                int_state = 419;                   // タイトルへ戻る
            } else {
                // Every branch below overwrites x and y. Rows are aimed at int_s3 / 2 in from the
                // left edge and half the row height down, and cancel at the centre of its box, so
                // each point lies inside its hit box.
                int x = 0;
                int y = 0;
                // Key 38 cycles event → cancel → karte → bgm → event; with nothing picked the
                // cursor goes to cancel. If a row and cancel were both set, the row decides.
                if (flg_keys[38] == true & flg_keyskeep[38] == false) {   // 上キー
                    flg_keyskeep[38] = true;
                    x = int_mouse_posx;
                    y = int_mouse_posy;
                    if (str_sel_sp_menu == "event") {
                        x = int_bxe + int_be / 2;
                        y = int_bye + int_s2 / 2;
                    } else if (str_sel_sp_menu == "bgm") {
                        x = int_bx1 + int_s3 / 2;
                        y = int_by1 + int_s1 / 2;
                    } else if (str_sel_sp_menu == "karte") {
                        x = int_bx4 + int_s3 / 2;
                        y = int_by4 + int_s1 / 2;
                    } else if (flg_sel_cancel) {
                        x = int_bx5 + int_s3 / 2;
                        y = int_by5 + int_s1 / 2;
                    } else {
                        x = int_bxe + int_be / 2;
                        y = int_bye + int_s2 / 2;
                    }
                    // PointToScreen turns the client-area point into screen coordinates for
                    // Cursor.Position; the pick itself changes when a later call hit-tests the
                    // moved pointer.
                    Cursor.Position = MainForm.PointToScreen(new System.Drawing.Point(x, y));
                } else if (flg_keys[40] == true & flg_keyskeep[40] == false) {   // 下キー
                    flg_keyskeep[40] = true;
                    x = int_mouse_posx;
                    y = int_mouse_posy;
                    if (str_sel_sp_menu == "event") {
                        x = int_bx4 + int_s3 / 2;
                        y = int_by4 + int_s1 / 2;
                    } else if (str_sel_sp_menu == "bgm") {
                        x = int_bx5 + int_s3 / 2;
                        y = int_by5 + int_s1 / 2;
                    } else if (str_sel_sp_menu == "karte") {
                        x = int_bxe + int_be / 2;
                        y = int_bye + int_s2 / 2;
                    } else if (flg_sel_cancel) {
                        x = int_bx1 + int_s3 / 2;
                        y = int_by1 + int_s1 / 2;
                    } else {
                        x = int_bx1 + int_s3 / 2;
                        y = int_by1 + int_s1 / 2;
                    }
                    Cursor.Position = MainForm.PointToScreen(new System.Drawing.Point(x, y));
                } else if (flg_keys[37] == true & flg_keyskeep[37] == false) {   // 左キー
                    flg_keyskeep[37] = true;
                    x = int_mouse_posx;
                    y = int_mouse_posy;
                    if (str_sel_sp_menu == "event") {
                        x = int_bxe + int_be / 2;
                        y = int_bye + int_s2 / 2;
                    } else if (str_sel_sp_menu == "bgm") {
                        x = int_bx1 + int_s3 / 2;
                        y = int_by1 + int_s1 / 2;
                    } else if (str_sel_sp_menu == "karte") {
                        x = int_bx4 + int_s3 / 2;
                        y = int_by4 + int_s1 / 2;
                    } else if (flg_sel_cancel) {
                        x = int_bx5 + int_s3 / 2;
                        y = int_by5 + int_s1 / 2;
                    } else {
                        x = int_bxe + int_be / 2;
                        y = int_bye + int_s2 / 2;
                    }
                    Cursor.Position = MainForm.PointToScreen(new System.Drawing.Point(x, y));
                } else if (flg_keys[39] == true & flg_keyskeep[39] == false) {   // 右キー
                    flg_keyskeep[39] = true;
                    x = int_mouse_posx;
                    y = int_mouse_posy;
                    if (str_sel_sp_menu == "event") {
                        x = int_bx4 + int_s3 / 2;
                        y = int_by4 + int_s1 / 2;
                    } else if (str_sel_sp_menu == "bgm") {
                        x = int_bx5 + int_s3 / 2;
                        y = int_by5 + int_s1 / 2;
                    } else if (str_sel_sp_menu == "karte") {
                        x = int_bxe + int_be / 2;
                        y = int_bye + int_s2 / 2;
                    } else if (flg_sel_cancel) {
                        x = int_bx1 + int_s3 / 2;
                        y = int_by1 + int_s1 / 2;
                    } else {
                        x = int_bx1 + int_s3 / 2;
                        y = int_by1 + int_s1 / 2;
                    }
                    Cursor.Position = MainForm.PointToScreen(new System.Drawing.Point(x, y));
                }
            }
        }
    }
}
