/*
 * Runs the medical-record viewer's state machine and routes each frame's drawing by game state,
 * with a setup path for the music-browsing screen alongside. The two Initialize routines set the
 * loading-screen text, reset selection state, rebuild the texture and sound use lists through the
 * matching SetUseData_* helper and then call DisposeUnuseImage. SpecialKarte moves int_state
 * through 460–479: loading message, image load, sound load, fade-in, input, page-slide animations,
 * a yes/no prompt and a fade-out that returns to 200 or 400. DrawMain checks the Direct3D device
 * every frame and then picks the title, novel, flag, special or shutdown drawing routine by
 * int_state's hundreds band; ProcEnd disposes the DirectX objects once int_state is 910 or more.
 * Everything is passed through static fields of the partial Program class, so the order in which
 * states and flags are set is what links these methods.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Threading;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.DirectSound;
using Microsoft.DirectX.AudioVideoPlayback;

namespace ad4
{
    public partial class Program
    {
        /// <summary>
        /// Prepares the music-browsing screen: fills the left and right loading-text blocks, sets
        /// the selected and playing indices to -1 so no track starts chosen or playing, and clears
        /// the cancel flag so the screen opens with no cancel pending.
        /// </summary>
        static void InitializeSpecialBGM()
        {
            // --- 登録文字列 --- //
            SetLoadingMessageLeft("find -name \"*.music\".", "The background music file "
                                                    + "which can be appreciated is searched.",
                                                    "Will be the sound of the corresponding overlay", "by selecting the item of your selection.");
            SetLoadingMessageRight("NowLoading...", "category_A：　　　　　　　　　　",
                                                    "", "", "category_B：　　　　　　　　　　");
            // --- ゲーム状態 --- //
            int_sel_sp_bgm = -1;
            int_play_sp_bgm = -1;
            flg_sel_cancel = false;

            // --- 透過度情報 --- //
            for (int i = 0; i < flg_transit_bgm.Length; i++)
            {
                // A track marked in flg_transit_bgm is drawn fully opaque (255); an unmarked one
                // gets 128, about half strength, so the two kinds look different in the list.
                if (flg_transit_bgm[i])
                {
                    int_alpha_sp_bgm[i] = 255;
                }
                else
                {
                    int_alpha_sp_bgm[i] = 128;
                }
            }

            // --- 使用リストの設定 --- //
            SetUseData_SpecialBGM();
            // Runs after the use flags have been rebuilt, so it works from this screen's list and
            // not from the previous screen's.
            DisposeUnuseImage();
        }

        /// <summary>
        /// Clears all six texture-use flag arrays, then marks the system textures this screen
        /// needs, every music track flagged in flg_transit_bgm and sound effects 90–92.
        /// </summary>
        static void SetUseData_SpecialBGM()
        {
            InitializeArrayFlg(flg_use_tex_sys, false, int_dummy_sys_cnt);
            InitializeArrayFlg(flg_use_tex_cha, false, int_dummy_cha_cnt);
            InitializeArrayFlg(flg_use_tex_bgi, false, int_dummy_bgi_cnt);
            InitializeArrayFlg(flg_use_tex_sys_load, false, 2);
            InitializeArrayFlg(flg_use_tex_cha_load, false, 2);
            InitializeArrayFlg(flg_use_tex_bgi_load, false, 1);
            for (int i = 0; i < flg_use_tex_cha.Length; i++)
            {
                // Uses non-short-circuit | and & on bools, which gives the same result as || and
                // &&. Example: i = 1 is kept, 4 is not, 12 is kept, 13 is not, and 612 through 678
                // are kept.
                if (i == 1 | (i >= 5 & i <= 12) | (i >= 612 & i <= 678))           // --- フッタ部分と、各台詞窓、[コメント]文字 --- //
                {
                    flg_use_tex_sys[i] = true;
                }
            }
            for (int i = 0; i < flg_transit_bgm.Length; i++)                        // --- 履歴情報 --- //
            {
                // flg_use_bgm is not cleared in this method; the loop only turns on tracks that
                // are marked.
                if (flg_transit_bgm[i]) flg_use_bgm[i] = true;
            }
            // Sound effects 90, 91 and 92 stay in the use list on this screen.
            flg_use_se[90] = true;
            flg_use_se[91] = true;
            flg_use_se[92] = true;
        }

        /// <summary>
        /// Same as the parameterless version except that the second system range is widened to
        /// 5–18, so seven more textures stay loaded.
        /// </summary>
        static void SetUseData_SpecialBGM(int page)
        {
            InitializeArrayFlg(flg_use_tex_sys, false, int_dummy_sys_cnt);
            InitializeArrayFlg(flg_use_tex_cha, false, int_dummy_cha_cnt);
            InitializeArrayFlg(flg_use_tex_bgi, false, int_dummy_bgi_cnt);
            InitializeArrayFlg(flg_use_tex_sys_load, false, 2);
            InitializeArrayFlg(flg_use_tex_cha_load, false, 2);
            InitializeArrayFlg(flg_use_tex_bgi_load, false, 1);
            for (int i = 0; i < flg_use_tex_cha.Length; i++)
            {
                if (i == 1 | (i >= 5 & i <= 18) | (i >= 612 & i <= 678))           // --- フッタ部分と、各台詞窓、[]コメント文字 --- //
                {
                    flg_use_tex_sys[i] = true;
                }
            }
            for (int i = 0; i < flg_transit_bgm.Length; i++)                        // --- 履歴情報 --- //
            {
                if (flg_transit_bgm[i]) flg_use_bgm[i] = true;
            }
            flg_use_se[90] = true;
            flg_use_se[91] = true;
            flg_use_se[92] = true;
        }

        /// <summary>
        /// Advances the record viewer by one step on each call. int_loop_state is read as a counter
        /// for the current state: zero triggers one-time setup, and the slide states move by twice
        /// its value.
        /// </summary>
        static void SpecialKarte()
        {
            int flg_ret = 0;
            if (int_state == 460)
            {
                // Setup runs only on the first pass through state 460, so later calls keep typing
                // the message without resetting it.
                if (int_loop_state == 0) InitializeSpecialKarte();
                flg_ret = PutLoadingMessage();
                // Only a return of 2 moves on to image loading; any other value keeps the message
                // running.
                if (flg_ret == 2) int_state = 461;
            }
            else if (int_state == 461)
            {
                // A return of 0 means the images are done and the viewer moves to sound loading. A
                // negative return sends the program to 800, the shutdown-preparation band that
                // DrawPrepareEnd draws. A positive return repeats this state.
                flg_ret = LoadUseImage(0);
                if (flg_ret == 0)
                {
                    int_state = 462;
                    flg_skip_delay = false;
                }
                else if (flg_ret < 0) int_state = 800;
            }
            else if (int_state == 462)
            {
                // int_loop_wk counts how many times LoadUseSound has returned 0. Two such returns
                // are needed: the first 0 makes the count 1 and stays here, and the second makes
                // it 2 and moves on.
                if (int_loop_state == 0) int_loop_wk = 0;
                flg_ret = LoadUseSound();
                if (flg_ret == 0)
                {
                    flg_skip_delay = false;
                    int_loop_wk++;
                    if (int_loop_wk >= 2)
                    {
                        // Clears the loading text and counters so the next loading screen starts
                        // empty. The strings become " ", which the draw loops treat as blank rows
                        // with no bar or percentage.
                        InitializeArrayStr(str_load_progress, "", 0);
                        InitializeArrayStr(str_load_string, " ", 0);
                        InitializeArrayInt(int_load_progress, 0, 0);
                        InitializeArrayInt(int_load_char_cnt, 0, 0);
                        // Starts the cover at full opacity so state 463 can fade it out.
                        int_alpha_back = 255;
                        int_state = 463;
                    }
                }
            }
            else if (int_state == 463)
            {
                // Lowers the cover by 5 per call, so going from 255 to 0 takes 51 calls. It is
                // clamped at 0 and control passes to the input state.
                int_alpha_back -= 5;
                if (int_alpha_back <= 0)
                {
                    int_alpha_back = 0;
                    int_state = 464;
                }
            }
            else if (int_state == 464)
            {
                // State 464 is the idle state that waits for input. Every animation state in this
                // method returns here once it finishes.
                InputSpecialKarte();
            }
            else if (int_state == 465)
            {
                // --- 2枚目の台詞用変数を作成（初期ページ） --- //
                int_sec_sp_kar_page = int_top_sp_kar_page - 1;
                // State 465 steps back a page. The second sheet takes page int_top_sp_kar_page - 1
                // of the same character, so int_top_sp_kar_page must be at least 1; at 0 the index
                // would be -1.
                int_sec_sp_kar_cha = int_top_sp_kar_cha;
                int i = int_sec_sp_kar_cha;
                int x = int_sec_sp_kar_page;
                // The new array has one slot for each line on that page, so index y matches the
                // line index in str_kar_text and flg_transit_kar_text.
                str_sec_sp_kar_text = new string[str_kar_text[i][x].Length];
                for (int y = 0; y < str_sec_sp_kar_text.Length; y++)
                {
                    // Only lines whose transit flag is set are copied. Lines not yet reached
                    // become empty strings and are never shown.
                    if (flg_transit_kar_text[i][x][y])
                    {
                        str_sec_sp_kar_text[y] = str_kar_text[i][x][y];
                    }
                    else str_sec_sp_kar_text[y] = "";
                }

                // --- 1枚目のX座標の初期化 --- //
                int_posx_sp_kar_page = 450;
                // The top sheet starts at x = 450, its resting position, and state 466 slides it
                // off to the right.
                int_state = 466;
            }
            else if (int_state == 466)
            {
                // Moves the top sheet right by twice int_loop_state, for example 40 pixels when
                // the counter is 20. Once x passes 1280 the sheet is off screen, so the page index
                // drops by one, the uncovered text becomes the top sheet and x goes back to 450.
                int_posx_sp_kar_page += (2 * int_loop_state);
                if (int_posx_sp_kar_page > 1280)
                {
                    int_posx_sp_kar_page = 450;
                    int_top_sp_kar_page--;
                    // Both fields now refer to the same array object; this is a reference
                    // assignment, not a copy.
                    str_top_sp_kar_text = str_sec_sp_kar_text;
                    int_state = 464;
                }
            }
            else if (int_state == 467)
            {
                // --- 2枚目の台詞用変数を作成（次ページ） --- //
                int_sec_sp_kar_page = int_top_sp_kar_page;
                // State 467 steps forward a page. The current top sheet becomes the second sheet,
                // and the top moves to the next page of the same character, which must exist in
                // str_kar_text for that character.
                int_sec_sp_kar_cha = int_top_sp_kar_cha;
                str_sec_sp_kar_text = str_top_sp_kar_text;

                // --- 1枚目の台詞用変数を作成 --- //
                int_top_sp_kar_page++;
                int i = int_sec_sp_kar_cha;
                int x = int_top_sp_kar_page;
                str_top_sp_kar_text = new string[str_kar_text[i][x].Length];
                for (int y = 0; y < str_top_sp_kar_text.Length; y++)
                {
                    if (flg_transit_kar_text[i][x][y])
                    {
                        str_top_sp_kar_text[y] = str_kar_text[i][x][y];
                    }
                    else str_top_sp_kar_text[y] = "";
                }

                // --- 1枚目のX座標の初期化 --- //
                int_posx_sp_kar_page = 1280;
                // The new top sheet starts at x = 1280, off screen to the right, and state 468
                // slides it in over the old page.
                int_state = 468;
            }
            else if (int_state == 468)
            {
                // Moves left by twice int_loop_state. Once x falls below 450 it is snapped back to
                // 450 so the sheet stops exactly at its resting position.
                int_posx_sp_kar_page -= (2 * int_loop_state);
                if (int_posx_sp_kar_page < 450)
                {
                    int_posx_sp_kar_page = 450;
                    int_state = 464;
                }
            }
            else if (int_state == 469)
            {
                // --- 1枚目の台詞用変数を作成（次キャラが存在しない場合） --- //
                int_sec_sp_kar_page = int_top_sp_kar_page;
                // State 469 switches character. The current sheet is kept as the second sheet, and
                // the top sheet shows page 0 of the character stored in int_sel_sp_kar_cha.
                int_sec_sp_kar_cha = int_top_sp_kar_cha;
                str_sec_sp_kar_text = str_top_sp_kar_text;

                // --- 1枚目の台詞用変数を作成 --- //
                int_top_sp_kar_page = 0;
                int_top_sp_kar_cha = int_sel_sp_kar_cha;
                int i = int_top_sp_kar_cha;
                int x = 0;
                str_top_sp_kar_text = new string[str_kar_text[i][x].Length];
                for (int y = 0; y < str_top_sp_kar_text.Length; y++)
                {
                    if (flg_transit_kar_text[i][x][y])
                    {
                        str_top_sp_kar_text[y] = str_kar_text[i][x][y];
                    }
                    else str_top_sp_kar_text[y] = "";
                }

                // --- 1枚目のX座標の初期化 --- //
                int_posx_sp_kar_page = 1280;
                // Like a forward page turn, the new character's sheet enters from x = 1280 and
                // slides in during state 470.
                int_state = 470;
            }
            else if (int_state == 470)
            {
                // Uses the same leftward slide and clamp to 450 as state 468, then returns to the
                // input state.
                int_posx_sp_kar_page -= (2 * int_loop_state);
                if (int_posx_sp_kar_page < 450)
                {
                    int_posx_sp_kar_page = 450;
                    int_state = 464;
                }
            }
            else if (int_state == 478)
            {
                // A return of 1 goes back to browsing and a return of 2 starts the exit fade from
                // a fully transparent cover. Any other return leaves the prompt open.
                int flg_msgbox = InputMessageBoxYESNO();
                if (flg_msgbox == 1)
                {
                    int_state = 464;
                }
                else if (flg_msgbox == 2)
                {
                    int_alpha_back = 0;
                    int_state = 479;
                }
            }
            else if (int_state == 479)                                          // --- 終了間際 --- //
            {
                // Raises the cover by 5 per call, so going from 0 to 255 takes 51 calls, then
                // clamps it at 255.
                int_alpha_back += 5;
                if (int_alpha_back >= 255)
                {
                    int_alpha_back = 255;
                    // While flg_skip_delay is set, the state stays at 479 with the cover held
                    // fully opaque.
                    if (flg_skip_delay == false)
                    {
                        // If the saved state is in 220–239, the band DrawNomalMode draws as novel
                        // playback, every text alpha and DrawInfo.alpha_text is zeroed, 479 is
                        // stored as the state being left, and control goes to 200. Otherwise it
                        // returns to 400.
                        if (int_state_keep >= 220 & int_state_keep <= 239)
                        {
                            for (int i = 0; i < int_text_alpha.Length; i++)
                            {
                                int_text_alpha[i] = 0;
                            }
                            DrawInfo.alpha_text = 0;
                            int_state_keep = 479;
                            int_state = 200;
                        }
                        else
                        {
                            int_state = 400;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Prepares the record viewer: sets the loading text, clears the arrow and cancel flags,
        /// places the top sheet at x = 450 on page 0, works out per character how far the seen
        /// lines reach, and fills the first sheet's text.
        /// </summary>
        static void InitializeSpecialKarte()
        {
            // --- 登録文字列 --- //
            SetLoadingMessageLeft("less *.karte.", "The medical record which can be appreciated is searched.",
                                                   "We pray through the cure, you can see all the items.", "");
            SetLoadingMessageRight("NowLoading...", "category_A：　　　　　　　　　　",
                                                    "", "", "category_B：　　　　　　　　　　");
            // --- ゲーム状態 --- //
            flg_sel_arrow_prev = false;
            flg_sel_arrow_next = false;
            flg_sel_cancel = false;

            // --- 画面位置情報 --- //
            int_posx_sp_kar_page = 450;

            // --- 初期ページ情報と初期キャラ情報 --- //
            int_sel_sp_kar_cha = -1;
            int_top_sp_kar_cha = -1;
            int_top_sp_kar_page = 0;

            // --- キャラクタの各ページにおける最大表示ページ数の計算 --- //
            int_kar_page_draw_max = new int[6];
            InitializeArrayInt(int_kar_page_draw_max, -1, 0);
            // For each character i and each page x, the first seen line writes x into
            // int_kar_page_draw_max[i]. Later pages overwrite it, so the value ends up as the last
            // page that has any seen line; for example, seen lines on pages 0 and 2 leave 2.
            for (int i = 0; i < flg_transit_kar_text.Length; i++)
            {
                // --- 一番上のキャラクタ数 --- //
                for (int x = 0; x < flg_transit_kar_text[i].Length; x++)
                {
                    // --- 各キャラクタが持つページ数 --- //
                    for (int y = 0; y < flg_transit_kar_text[i][x].Length; y++)
                    {
                        // --- 各ページにおける各台詞の履歴 --- //
                        if (flg_transit_kar_text[i][x][y])
                        {
                            int_kar_page_draw_max[i] = x;
                            // int_top_sp_kar_cha is set only while it is still -1, so it becomes
                            // the lowest-numbered character that has any seen line.
                            if (int_top_sp_kar_cha == -1) int_top_sp_kar_cha = i;
                            // This break leaves only the line loop; the page and character loops
                            // keep going.
                            break;
                        }
                    }
                }
            }

            // --- 初期表示文字列（台詞のある先頭キャラ、無ければ先頭キャラ） --- //
            if (int_top_sp_kar_cha == -1) int_top_sp_kar_cha = 0;
            // If no character has a seen line, character 0 is used. Every flag is then false, so
            // all of its page-0 lines come out as empty strings.
            str_top_sp_kar_text = new string[str_kar_text[int_top_sp_kar_cha][0].Length];
            for (int i = 0; i < str_top_sp_kar_text.Length; i++)
            {
                if (flg_transit_kar_text[int_top_sp_kar_cha][0][i])
                {
                    str_top_sp_kar_text[i] = str_kar_text[int_top_sp_kar_cha][0][i];
                }
                else str_top_sp_kar_text[i] = "";
            }

            // --- 使用リストの設定 --- //
            SetUseData_SpecialKarte();

            // Runs only after SetUseData_SpecialKarte has rebuilt the use flags for this screen.
            DisposeUnuseImage();
        }

        /// <summary>
        /// Clears the texture-use arrays, then marks system textures 1, 5–18 and 679–694 plus sound
        /// effects 90–92. It does not change any music flag.
        /// </summary>
        static void SetUseData_SpecialKarte()
        {
            InitializeArrayFlg(flg_use_tex_sys, false, int_dummy_sys_cnt);
            InitializeArrayFlg(flg_use_tex_cha, false, int_dummy_cha_cnt);
            InitializeArrayFlg(flg_use_tex_bgi, false, int_dummy_bgi_cnt);
            InitializeArrayFlg(flg_use_tex_sys_load, false, 2);
            InitializeArrayFlg(flg_use_tex_cha_load, false, 2);
            InitializeArrayFlg(flg_use_tex_bgi_load, false, 1);
            for (int i = 0; i < flg_use_tex_cha.Length; i++)
            {
                if (i == 1 | (i >= 5 & i <= 18) | (i >= 679 & i <= 694))           // --- フッタ部分と、各台詞窓、[]仕様説明文、[]各キャラ説明文 --- //
                {
                    flg_use_tex_sys[i] = true;
                }
            }

            flg_use_se[90] = true;
            flg_use_se[91] = true;
            flg_use_se[92] = true;
        }

        /// <summary>
        /// Marks the same textures as the parameterless version and adds sound effects 94 and 95 to
        /// the use list.
        /// </summary>
        static void SetUseData_SpecialKarte(int cha, int page)
        {
            InitializeArrayFlg(flg_use_tex_sys, false, int_dummy_sys_cnt);
            InitializeArrayFlg(flg_use_tex_cha, false, int_dummy_cha_cnt);
            InitializeArrayFlg(flg_use_tex_bgi, false, int_dummy_bgi_cnt);
            InitializeArrayFlg(flg_use_tex_sys_load, false, 2);
            InitializeArrayFlg(flg_use_tex_cha_load, false, 2);
            InitializeArrayFlg(flg_use_tex_bgi_load, false, 1);
            for (int i = 0; i < flg_use_tex_cha.Length; i++)
            {
                if (i == 1 | (i >= 5 & i <= 18) | (i >= 679 & i <= 694))           // --- フッタ部分と、各台詞窓、[]仕様説明文、[]各キャラ説明文 --- //
                {
                    flg_use_tex_sys[i] = true;
                }
            }

            flg_use_se[90] = true;
            flg_use_se[91] = true;
            flg_use_se[92] = true;
            flg_use_se[94] = true;
            flg_use_se[95] = true;
        }


        /// <summary>
        /// Disposes the DirectX objects only when int_state is 910 or more; in every case it
        /// finishes by setting int_state to 999. Each array element is checked for null, so slots
        /// that were never loaded are skipped.
        /// </summary>
        static void ProcEnd()
        {
            if (int_state >= 910)
            {
                for (int i = 0; i < DX.tex_sys.Length; i++)
                {
                    if (DX.tex_sys[i] != null)
                    {
                        DX.tex_sys[i].Dispose();
                    }
                }
                for (int i = 0; i < DX.tex_cha.Length; i++)
                {
                    if (DX.tex_cha[i] != null)
                    {
                        DX.tex_cha[i].Dispose();
                    }
                }
                for (int i = 0; i < DX.tex_bgi.Length; i++)
                {
                    if (DX.tex_bgi[i] != null)
                    {
                        DX.tex_bgi[i].Dispose();
                    }
                }
                for (int i = 0; i < DX.font.Length; i++)
                {
                    if (DX.font[i] != null)
                    {
                        DX.font[i].Dispose();
                    }
                }

                // The sprite, textures and fonts are disposed before device_3d, the device they
                // draw through. The sound buffers are disposed after it.
                if (DX.sprite != null)
                {
                    DX.sprite.Dispose();
                }
                if (DX.device_3d != null)
                {
                    DX.device_3d.Dispose();
                }
                for (int i = 0; i < DX.se.Length; i++)
                {
                    if (DX.se[i] != null)
                    {
                        DX.se[i].Dispose();
                    }
                }
                for (int i = 0; i < DX.bgm.Length; i++)
                {
                    if (DX.bgm[i] != null)
                    {
                        DX.bgm[i].Dispose();
                    }
                }
            }
            // This runs whether or not anything was disposed.
            int_state = 999;
        }


        /// <summary>
        /// Checks the device before drawing. If the device is lost, it sleeps 10 ms and skips the
        /// frame. If the device needs a reset, it resets with the saved present parameters and then
        /// draws. Any other failure sends the program to state 800. States 500–799 and 900 and
        /// above draw nothing here.
        /// </summary>
        static void DrawMain()
        {
            int result_drawmain = 0;

            bool flg_cooplevel = DX.device_3d.CheckCooperativeLevel(out result_drawmain);
            if (flg_cooplevel == false)
            {
                ResultCode result = (ResultCode)result_drawmain;
                switch (result)
                {
                    case ResultCode.DeviceLost:
                        // The short sleep keeps a lost device from turning every frame into a
                        // tight loop.
                        Thread.Sleep(10);
                        return;
                    case ResultCode.DeviceNotReset:
                        // After this reset the switch breaks out instead of returning, so the same
                        // call goes on to draw the frame.
                        DX.device_3d.Reset(new PresentParameters[] { DX.pp });
                        break;
                    default: int_state = 800; return;
                }
            }
            if (int_state >= 100 & int_state <= 199)                        // --- タイトル画面 --- //
            {
                DrawTitle();
            }
            else if (int_state >= 200 & int_state <= 299)                   // --- ノベル再生画面 --- //
            {
                DrawNomalMode();
            }
            else if (int_state >= 300 & int_state <= 399)                   // --- フラグ制御モード画面 --- //
            {
                DrawFlagControlMode();
            }
            else if (int_state >= 400 & int_state <= 499)                   // --- 特殊再生モード画面 --- //
            {
                DrawSpecial();
            }
            else if (int_state >= 800 & int_state <= 899)                   // --- 終了準備 --- //
            {
                DrawPrepareEnd();
            }
        }








        /// <summary>
        /// Has three modes: the loading text in states 100–103 (only while int_loop_state is above
        /// 0), the warning image in 110–119, and the title menu with its overlays in 120–199.
        /// </summary>
        static void DrawTitle()
        {
            if (int_state >= 100 & int_loop_state > 0 & int_state <= 103)  // --- Now Loading --- //
            {
                DX.device_3d.Clear(ClearFlags.Target | ClearFlags.ZBuffer, Color.Black, 1.0f, 0);
                DX.device_3d.BeginScene();

                // Each line is drawn as its first int_load_char_cnt characters, so text appears to
                // be typed as the counts grow. A count must never be larger than its string's
                // length, or Substring throws.
                DrawTextPos(DX.font_goth, 14, 20, 20, Color.Lime, 255, str_load_string[0].Substring(0, int_load_char_cnt[0]), DX.dbl_zoom);
                DrawTextPos(DX.font_goth, 14, 20, 40, Color.White, 255, str_load_string[1].Substring(0, int_load_char_cnt[1]), DX.dbl_zoom);
                DrawTextPos(DX.font_goth, 14, 20, 60, Color.White, 255, str_load_string[2].Substring(0, int_load_char_cnt[2]), DX.dbl_zoom);
                DrawTextPos(DX.font_goth, 14, 20, 80, Color.White, 255, str_load_string[3].Substring(0, int_load_char_cnt[3]), DX.dbl_zoom);
                // On a 1280-wide back buffer the right column moves 25 pixels further right.
                int x = 730;
                if (DX.pp.BackBufferWidth == 1280) x += 25;
                DrawTextPos(DX.font_goth, 14, x, 600, Color.Lime, 255, str_load_string[4].Substring(0, int_load_char_cnt[4]), DX.dbl_zoom);

                // dat_line counts only the rows that are actually drawn, so skipped rows leave no
                // gap. Row 2 is always skipped. When int_state_keep is not 0, rows 0 and 3 go at y
                // 620 and 640; when it is 0, rows 0, 1 and 3 go at 620, 640 and 660.
                for (int i = 0, dat_line = 0; i < 4; i++, dat_line++)
                {
                    if (int_state_keep != 0)
                    {
                        if (i == 1) { dat_line--; continue; }           // --- SystemGraphic_Zakka  --- //
                    }
                    if (i == 2) { dat_line--; continue; }           // --- SystemGraphic_CGTable  --- //
                    x = 742;
                    if (DX.pp.BackBufferWidth == 1280) x += 25;
                    DrawTextPos(DX.font_goth, 14, x, 620 + (20 * dat_line), Color.White, 255, str_load_string[5 + i].Substring(0, int_load_char_cnt[5 + i]), DX.dbl_zoom);        // --- add 按分説明文  --- //
                    // A row whose text is "" or " " counts as blank and gets no bar or percentage.
                    if (str_load_string[5 + i] == "" | str_load_string[5 + i] == " ")
                    {
                        // --- 何もしない --- //
                    }
                    else
                    {
                        // The bar and the percentage appear only after the row's label has been
                        // fully typed.
                        if (int_load_char_cnt[5 + i] >= str_load_string[5 + i].Length)
                        {
                            int dat_progress = int_load_progress[i];
                            if (dat_progress > 100)dat_progress = 100;

                            if (dat_progress > 1)
                            {
                                string str_graph = "";
                                // One bar is drawn for every 2 percent, so 37 gives 18 bars and
                                // 100 gives 50. Progress of 0 or 1 draws no bar at all.
                                for (int y = 0; y < (dat_progress / 2); y++)
                                {
                                    str_graph += "|";
                                }
                                x = 832;
                                if (DX.pp.BackBufferWidth == 1280) x += 25;
                                DrawTextPos(DX.font_goth, 14, x, 620 + (20 * dat_line), Color.Lime, 255, str_graph, DX.dbl_zoom);        // --- add 进行状況  --- //
                            }

                            string str_draw = "";
                            // Pads the number to three characters, so 7 becomes "  7", 42 becomes
                            // " 42" and 100 stays "100", keeping the numbers lined up.
                            if (dat_progress >= 100) str_draw = 100 + "";
                            else if (dat_progress >= 10) str_draw = " " + dat_progress;
                            else str_draw = "  " + dat_progress;
                            // The percentage is placed at fixed x positions 1210 and 1260, which
                            // do not get the 25-pixel shift that the label and the bar get.
                            DrawTextPos(DX.font_goth, 14, 1210, 620 + (20 * dat_line), Color.White, 255, "… " + str_draw, DX.dbl_zoom);
                            DrawTextPos(DX.font_goth, 14, 1260, 620 + (20 * dat_line), Color.White, 255, "%", DX.dbl_zoom);
                        }
                    }
                }

                DX.device_3d.EndScene();
                // Any exception from Present is caught and ignored, so that frame is simply not
                // shown.
                try { DX.device_3d.Present(); }
                catch { }
            }

            else if (int_state >= 110 & int_state <= 119)        // --- 初回起動時警告文 --- //
            {
                // Draws only the warning image, with int_alpha_back as its opacity.
                DX.device_3d.Clear(ClearFlags.Target | ClearFlags.ZBuffer, Color.Black, 1.0f, 0);
                DX.device_3d.BeginScene();
                DX.sprite.Begin(SpriteFlags.AlphaBlend);


                // --- 警告文 --- //
                DrawImage(DX.tex_sys[120], int_alpha_back, 512, 64, (int)(430.0 * DX.dbl_zoom), (int)(335.0 * DX.dbl_zoom), Color.White);


                DX.sprite.End();
                DX.device_3d.EndScene();
                if (flg_debug | flg_debug_fps) DrawDebug();
                try { DX.device_3d.Present(); }
                catch { }
            }
            else if (int_state >= 120 & int_state <= 199)
            {
                DX.device_3d.Clear(ClearFlags.Target | ClearFlags.ZBuffer, Color.Black, 1.0f, 0);
                DX.device_3d.BeginScene();
                DX.sprite.Begin(SpriteFlags.AlphaBlend);

                // At state 120 the warning image is drawn first, so the background and menu are
                // drawn over it.
                if (int_state == 120)
                {
                    // --- 警告文 --- //
                    DrawImage(DX.tex_sys[120], int_alpha_back, 512, 64, (int)(430.0 * DX.dbl_zoom), (int)(335.0 * DX.dbl_zoom), Color.White);
                }
                // --- 背景 --- //
                DrawImage(DX.tex_sys[100], int_alpha_base, 1280, 720, 0, 0, Color.White);    // --- バックデータ --- //

                // --- メニュー本体 --- //
                DrawImage(DX.tex_sys[101], int_alpha_title, 1024, 256, (int)(163.0 * DX.dbl_zoom), (int)(265.0 * DX.dbl_zoom), Color.White);  // --- タイトル --- //

                // Positions are multiplied by DX.dbl_zoom and cast to int; menu_pos_y is the first
                // row (start, load, flag) and top_pos_y the second row (config, exit).
                int menu_pos_y = (int)(436.0 * DX.dbl_zoom);
                int top_pos_y = (int)(476.0 * DX.dbl_zoom);
                int item_posy = 32;
                int item_sizex = 256;
                int item_sizex_wide = 256;
                int skin_size = 1024;
                int skin_size_wide = 512;
                int version_sizex = 256;
                // Each item uses its highlighted texture when str_sel_title_menu names it and the
                // plain one otherwise. The flag item appears only when flg_flag is true.
                if (str_sel_title_menu == "start") DrawImage(DX.tex_sys[103], int_alpha_title_menu[0], item_sizex, item_posy, (int)(108.0 * DX.dbl_zoom), menu_pos_y, Color.White);
                else                                  DrawImage(DX.tex_sys[102], int_alpha_title_menu[0], item_sizex, item_posy, (int)(108.0 * DX.dbl_zoom), menu_pos_y, Color.White);
                if (str_sel_title_menu == "load") DrawImage(DX.tex_sys[105], int_alpha_title_menu[1], item_sizex_wide, item_posy, (int)(392.0 * DX.dbl_zoom), menu_pos_y, Color.White);
                else DrawImage(DX.tex_sys[104], int_alpha_title_menu[1], item_sizex_wide, item_posy, (int)(392.0 * DX.dbl_zoom), menu_pos_y, Color.White);
                if (flg_flag == true)
                {
                    if (str_sel_title_menu == "flag") DrawImage(DX.tex_sys[107], int_alpha_title_menu[2], skin_size, item_posy, (int)(625.0 * DX.dbl_zoom), menu_pos_y, Color.White);
                    else DrawImage(DX.tex_sys[106], int_alpha_title_menu[2], skin_size, item_posy, (int)(625.0 * DX.dbl_zoom), menu_pos_y, Color.White);
                }
                if (str_sel_title_menu == "config") DrawImage(DX.tex_sys[111], int_alpha_title_menu[4], skin_size_wide, item_posy, (int)(563.0 * DX.dbl_zoom), top_pos_y, Color.White);
                else DrawImage(DX.tex_sys[110], int_alpha_title_menu[4], skin_size_wide, item_posy, (int)(563.0 * DX.dbl_zoom), top_pos_y, Color.White);
                if (str_sel_title_menu == "exit") DrawImage(DX.tex_sys[113], int_alpha_title_menu[5], version_sizex, item_posy, (int)(896.0 * DX.dbl_zoom), top_pos_y, Color.White);
                else DrawImage(DX.tex_sys[112], int_alpha_title_menu[5], version_sizex, item_posy, (int)(896.0 * DX.dbl_zoom), top_pos_y, Color.White);

                // The full-screen overlay is drawn last, on top of everything, with int_alpha_back
                // as its opacity: texture 998 in states 130–179 and texture 999 in 190–199. States
                // 120–129 and 180–189 have no overlay.
                if ((int_state >= 130 & int_state <= 139) | (int_state >= 140 & int_state <= 149) | (int_state >= 150 & int_state <= 159) |
                    (int_state >= 160 & int_state <= 169) | (int_state >= 170 & int_state <= 179))
                {
                    DrawImage(DX.tex_sys[998], int_alpha_back, 1280, 720, 0, 0, Color.White);    // --- バックデータ --- //
                }
                else if (int_state >= 190 & int_state <= 199)
                {
                    DrawImage(DX.tex_sys[999], int_alpha_back, 1280, 720, 0, 0, Color.White);    // --- バックデータ --- //
                }

                DX.sprite.End();
                DX.device_3d.EndScene();
                // Debug output is drawn after EndScene and before Present, so it appears on the
                // same frame.
                if (flg_debug | flg_debug_fps) DrawDebug();
                try { DX.device_3d.Present(); }
                catch { }
            }
        }

        /// <summary>
        /// Routes states 200–299: the loading screen in 200–209 (only while int_loop_state is above
        /// 0), the novel scene in 220–237, the added bottom message in 238–239, and then the save,
        /// load and config bands. In each of those three bands the first three states draw the
        /// loading screen.
        /// </summary>
        static void DrawNomalMode()
        {
            if (int_state >= 200 & int_state <= 209 & int_loop_state > 0)            // --- Now Loading --- //
            {
                DrawLoadTS();
            }
            else if (int_state >= 220 & int_state <= 239)
            {
                if (int_state >= 220 & int_state <= 237)                            // --- 3D描画シーン --- //
                {
                    DrawPlayingNovel();
                }
                else if (int_state >= 238 & int_state <= 239)                       // --- メッセージ追加（ボトム） --- //
                {
                    DrawAddSpecialMessage();
                }
            }
            else if (int_state >= 240 & int_state <= 259)       // --- セーブ機能 --- //
            {
                // States 240–242 draw the loading screen; the else branch covers the rest of the
                // band.
                if (int_state >= 240 & int_state <= 242)        // --- 当該画面初期化実行中 --- //
                {
                    DrawLoading();
                }
                else if (int_state >= 243 | int_state <= 259)       // --- セーブ画面へ --- //
                {
                    DrawManageSaveData();
                }
            }
            else if (int_state >= 260 & int_state <= 279)       // --- ロード機能 --- //
            {
                if (int_state >= 260 & int_state <= 262)        // --- 当該画面初期化実行中 --- //
                {
                    DrawLoading();
                }
                else if (int_state >= 263 | int_state <= 279)       // --- ロード画面へ --- //
                {
                    DrawManageSaveData();
                }
            }
            else if (int_state >= 280 & int_state <= 299)       // --- CONFIG機能 --- //
            {
                if (int_state >= 280 & int_state <= 282)        // --- 当該画面初期化実行中 --- //
                {
                    DrawLoading();
                }
                else if (int_state >= 283 | int_state <= 299)       // --- CONFIG機能選択中 --- //
                {
                    DrawSettingConfig();
                }
            }
        }

        /// <summary>
        /// Uses the same layout as the title's loading screen, but rows 1 and 2 are always skipped,
        /// so only rows 0 and 3 are drawn, at y 620 and 640.
        /// </summary>
        static void DrawLoading()
        {
            DX.device_3d.Clear(ClearFlags.Target | ClearFlags.ZBuffer, Color.Black, 1.0f, 0);
            DX.device_3d.BeginScene();

            DrawTextPos(DX.font_goth, 14, 20, 20, Color.Lime, 255, str_load_string[0].Substring(0, int_load_char_cnt[0]), DX.dbl_zoom);
            DrawTextPos(DX.font_goth, 14, 20, 40, Color.White, 255, str_load_string[1].Substring(0, int_load_char_cnt[1]), DX.dbl_zoom);
            DrawTextPos(DX.font_goth, 14, 20, 60, Color.White, 255, str_load_string[2].Substring(0, int_load_char_cnt[2]), DX.dbl_zoom);
            DrawTextPos(DX.font_goth, 14, 20, 80, Color.White, 255, str_load_string[3].Substring(0, int_load_char_cnt[3]), DX.dbl_zoom);
            int x = 730;

            if (DX.pp.BackBufferWidth == 1280) x += 25;
            DrawTextPos(DX.font_goth, 14, x, 600, Color.Lime, 255, str_load_string[4].Substring(0, int_load_char_cnt[4]), DX.dbl_zoom);

            for (int i = 0, dat_line = 0; i < 4; i++, dat_line++)
            {
                if (i == 1 | i == 2)       // --- 直前に回している為、今回は特に処理なし --- //
                {
                    dat_line--;
                    continue;
                }
                x = 742;
                if (DX.pp.BackBufferWidth == 1280) x += 25;
                DrawTextPos(DX.font_goth, 14, x, 620 + (20 * dat_line), Color.White, 255, str_load_string[5 + i].Substring(0, int_load_char_cnt[5 + i]), DX.dbl_zoom);        // --- add 按分説明文  --- //

                if (str_load_string[5 + i] == "" | str_load_string[5 + i] == " ")
                {
                    // --- 何もしない --- //
                }
                else
                {
                    if (int_load_char_cnt[5 + i] >= str_load_string[5 + i].Length)
                    {
                        if (str_load_string[5 + i] == "") continue;
                        int dat_progress = int_load_progress[i];
                        if (dat_progress > 100) dat_progress = 100;

                        if (dat_progress > 1)
                        {
                            string str_graph = "";
                            for (int y = 0; y < (dat_progress / 2); y++)
                            {
                                str_graph += "|";
                            }
                            x = 832;
                            if (DX.pp.BackBufferWidth == 1280) x += 25;
                            DrawTextPos(DX.font_goth, 14, x, 620 + (20 * dat_line), Color.Lime, 255, str_graph, DX.dbl_zoom);        // --- add 进行状況  --- //
                        }

                        string str_draw = "";
                        if (dat_progress >= 100) str_draw = 100 + "";
                        else if (dat_progress >= 10) str_draw = " " + dat_progress;
                        else str_draw = "  " + dat_progress;
                        // Unlike the other loading screens, the percentage is drawn only when the
                        // row's character count is above zero.
                        if (int_load_char_cnt[5 + i] > 0)
                        {
                            DrawTextPos(DX.font_goth, 14, 1210, 620 + (20 * dat_line), Color.White, 255, "… " + str_draw, DX.dbl_zoom);
                            DrawTextPos(DX.font_goth, 14, 1260, 620 + (20 * dat_line), Color.White, 255, "%", DX.dbl_zoom);
                        }
                    }
                }
            }


            DX.device_3d.EndScene();
            try { DX.device_3d.Present(); }
            catch { }
        }





        static void DrawFlagControlMode()
        {
        }




        /// <summary>
        /// Draws the shutdown loading screen while int_loop_state is above 0. Only progress row 0
        /// is drawn, at y 620; from state 803 onward a closing line is added at y 640.
        /// </summary>
        static void DrawPrepareEnd()
        {
            if (int_state >= 800 & int_state <= 899 & int_loop_state > 0)         // --- Now Loading --- //
            {
                DX.device_3d.Clear(ClearFlags.Target | ClearFlags.ZBuffer, Color.Black, 1.0f, 0);
                DX.device_3d.BeginScene();

                DrawTextPos(DX.font_goth, 14, 20, 20, Color.Lime, 255, str_load_string[0].Substring(0, int_load_char_cnt[0]), DX.dbl_zoom);
                DrawTextPos(DX.font_goth, 14, 20, 40, Color.White, 255, str_load_string[1].Substring(0, int_load_char_cnt[1]), DX.dbl_zoom);
                DrawTextPos(DX.font_goth, 14, 20, 60, Color.White, 255, str_load_string[2].Substring(0, int_load_char_cnt[2]), DX.dbl_zoom);
                DrawTextPos(DX.font_goth, 14, 20, 80, Color.White, 255, str_load_string[3].Substring(0, int_load_char_cnt[3]), DX.dbl_zoom);
                int x = 730;
                if (DX.pp.BackBufferWidth == 1280) x += 25;
                DrawTextPos(DX.font_goth, 14, x, 600, Color.Lime, 255, str_load_string[4].Substring(0, int_load_char_cnt[4]), DX.dbl_zoom);

                for (int i = 0, dat_line = 0; i < 4; i++, dat_line++)
                {
                    // Rows 1, 2 and 3 are skipped, so dat_line stays at 0 and row 0 sits on the
                    // first line.
                    if (i == 1 | i == 2 | i == 3)                                       // --- 直前に回している為、今回は特に処理なし --- //
                    {
                        dat_line--;
                        continue;
                    }
                    x = 742;
                    if (DX.pp.BackBufferWidth == 1280) x += 25;
                    DrawTextPos(DX.font_goth, 14, x, 620 + (20 * dat_line), Color.White, 255, str_load_string[5 + i].Substring(0, int_load_char_cnt[5 + i]), DX.dbl_zoom);        // --- add 按分説明文  --- //

                    if (str_load_string[5 + i] == "" | str_load_string[5 + i] == " ")
                    {
                        // --- 何もしない --- //
                    }
                    else
                    {
                        if (int_load_char_cnt[5 + i] >= str_load_string[5 + i].Length)
                        {
                            int dat_progress = int_load_progress[i];
                            if (dat_progress > 100) dat_progress = 100;

                            if (dat_progress > 1)
                            {
                                string str_graph = "";
                                for (int y = 0; y < (dat_progress / 2); y++)
                                {
                                    str_graph += "|";
                                }
                                x = 832;
                                if (DX.pp.BackBufferWidth == 1280) x += 25;
                                DrawTextPos(DX.font_goth, 14, x, 620 + (20 * dat_line), Color.Lime, 255, str_graph, DX.dbl_zoom);        // --- add 进行状況  --- //
                            }

                            string str_draw = "";
                            if (dat_progress >= 100) str_draw = 100 + "";
                            else if (dat_progress >= 10) str_draw = " " + dat_progress;
                            else str_draw = "  " + dat_progress;
                            DrawTextPos(DX.font_goth, 14, 1210, 620 + (20 * dat_line), Color.White, 255, "… " + str_draw, DX.dbl_zoom);
                            DrawTextPos(DX.font_goth, 14, 1260, 620 + (20 * dat_line), Color.White, 255, "%", DX.dbl_zoom);
                        }
                    }
                }
                // The closing line appears at y 640, the line below row 0's progress, from state
                // 803 through the end of the band.
                if (int_state >= 803) DrawTextPos(DX.font_goth, 14, 1210, 640, Color.White, 255, "See you.", DX.dbl_zoom);

                DX.device_3d.EndScene();
                try { DX.device_3d.Present(); }
                catch { }
            }
        }
    }
}
