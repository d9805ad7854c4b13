/*
 * Draws the special karte browsing screen and handles each frame's input for novel playback.
 * DrawSpecialKarte builds one frame from several scenes in a fixed order: first the background,
 * entry tabs, page arrows and back button, and for some states a second page's heading and text;
 * then the current page's number image and text at a movable x position; then an optional
 * confirmation dialog or full-screen overlay; and finally a single Present. InputNovelProc
 * refreshes the pointer and hands every frame to InputKeysSub while int_sub_state is nonzero.
 * Otherwise it branches on int_state: 220–229 show text and advance it, 231–237 select among
 * choice rows, and 238/239 confirm leaving. Presses act once through the flg_keyskeep and
 * flg_clickkeep latches, and CanSkip reads the Global transit tables to decide whether a line may
 * be skipped.
 */
using System.Drawing;
using System.Windows.Forms;
using Microsoft.DirectX.AudioVideoPlayback;
using Microsoft.DirectX.DirectSound;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX;

namespace ad4
{
    public partial class Program
    {
        /// <summary>
        /// ----------Special_Karte描画-----------
        /// </summary>
        private static void DrawSpecialKarte()
        {
            // The clear runs once before the first scene; each later block opens its own
            // BeginScene/EndScene pair, so all layers draw into the same back buffer until Present
            // at the end.
            DX.device_3d.Clear(ClearFlags.Target | ClearFlags.ZBuffer, Color.Black, 1f, 0);
            DX.device_3d.BeginScene();
            DX.sprite.Begin(SpriteFlags.AlphaBlend);

            // Six tab positions, one per entry index 0–5, in 1280x720 design units that
            // ConvWinSize_ItoI then scales to the window.
            int[] int_spi_posy = new int[6];
            int[] int_spi_posx = new int[6];

            for (int i = 0; i < int_spi_posy.Length; i++)
            {
                // Tabs alternate between 26 and 56 on the coordinate held in int_spi_posy and step
                // by 60 on the other; for example i=3 gives 56 and 176+180=356 before scaling.
                if (i % 2 == 0)
                    int_spi_posy[i] = ConvWinSize_ItoI(26);
                else
                    int_spi_posy[i] = ConvWinSize_ItoI(56);
                
                int_spi_posx[i] = ConvWinSize_ItoI(176 + 60 * i);
            }


            // Only positions go through ConvWinSize_ItoI; the widths and heights below are passed
            // to DrawImage unscaled.
            int int_arrow_page_posx = ConvWinSize_ItoI(450);
            int int_arrow_page_posy = ConvWinSize_ItoI(29);
            int int_text_margin_x = ConvWinSize_ItoI(35);

            // The prev and next arrows sit 50 design units on either side of 640, the horizontal
            // middle of the 1280-wide layout.
            int int_arrow_prev_posx = ConvWinSize_ItoI(640 - 50);
            int int_arrow_prev_posy = ConvWinSize_ItoI(643 + 40);
            int int_arrow_next_posx = ConvWinSize_ItoI(640 + 50);
            int int_arrow_next_posy = ConvWinSize_ItoI(643 + 40);
            int int_back_posx = ConvWinSize_ItoI(1000);
            int int_back_posy = ConvWinSize_ItoI(643);
            int int_arrow_width = 512;
            int int_arrow_height = 64;

            int int_pagenum_width = 512;
            int int_pagenum_height = 1024;
            
            int int_arrow_karte_width = 128;

            int int_back_width = 256;
            int int_button_height = 32;

            // The full-screen background is drawn first at alpha 255 so every later sprite blends
            // over it.
            DrawImage(DX.tex_sys[679], 255, 1280, 720, 0, 0, Color.White);

            // Entry i uses texture 682+2i when it is the top entry and 683+2i otherwise; for
            // example i=2 picks 686 or 687.
            int int_tex_rotation = 682;

            for (int i = 0; i < int_spi_posy.Length; i++)
            {
                // An entry whose int_kar_page_draw_max value is negative gets no tab at all, but
                // the texture index still advances below so later entries keep their own pairs.
                if (int_kar_page_draw_max[i] >= 0)
                {
                    if (i == int_top_sp_kar_cha)
                        DrawImage(DX.tex_sys[int_tex_rotation], 255, int_arrow_width, int_arrow_height, int_spi_posy[i], int_spi_posx[i], Color.White);
                    else
                        DrawImage(DX.tex_sys[int_tex_rotation + 1], 255, int_arrow_width, int_arrow_height, int_spi_posy[i], int_spi_posx[i], Color.White);
                    
                    // Texture 694 is drawn after the tab itself, so it layers over the tab of the
                    // entry matching int_sel_sp_kar_cha.
                    if (i == int_sel_sp_kar_cha)
                        DrawImage(DX.tex_sys[694], 255, int_arrow_width, int_arrow_height, int_spi_posy[i], int_spi_posx[i], Color.White);
                }

                int_tex_rotation += 2;
            }

            // In states 466, 468 and 470 the second page described by the int_sec_* fields is also
            // shown, with its own page image and text at design x 450.
            if (int_state == 466 | int_state == 468 | int_state == 470)
            {
                // Texture 680 is used once the second page index is past the first page, and 681
                // on page 0.
                if (int_sec_sp_kar_page > 0)
                    DrawImage(DX.tex_sys[680], 255, int_pagenum_width, int_pagenum_height, int_arrow_page_posx, int_arrow_page_posy, Color.White);
                else
                    DrawImage(DX.tex_sys[681], 255, int_pagenum_width, int_pagenum_height, int_arrow_page_posx, int_arrow_page_posy, Color.White);
            }

            // フラグ等判別によって表示切り替え
            if (int_top_sp_kar_page > 0)
            {
                // The prev arrow has two live textures chosen by flg_sel_arrow_prev while the
                // current page is past 0; on page 0 it always shows texture 15.
                if (flg_sel_arrow_prev) 
                    DrawImage(DX.tex_sys[13], 255, int_arrow_karte_width, int_button_height, int_arrow_prev_posx, int_arrow_prev_posy, Color.White);
                else
                    DrawImage(DX.tex_sys[14], 255, int_arrow_karte_width, int_button_height, int_arrow_prev_posx, int_arrow_prev_posy, Color.White);
            }
            else
            {
                DrawImage(DX.tex_sys[15], 255, int_arrow_karte_width, int_button_height, int_arrow_prev_posx, int_arrow_prev_posy, Color.White);
            }
            
            // The current page is compared with the page maximum of the top entry, so
            // int_top_sp_kar_cha must be 0–5 here; for example, with a maximum of 2, pages 0 and 1
            // show texture 16 or 17, and page 2 shows 18.
            if (int_top_sp_kar_page < int_kar_page_draw_max[int_top_sp_kar_cha])
            {
                if (flg_sel_arrow_next)
                    DrawImage(DX.tex_sys[16], 255, int_arrow_karte_width, int_button_height, int_arrow_next_posx, int_arrow_next_posy, Color.White);
                else
                    DrawImage(DX.tex_sys[17], 255, int_arrow_karte_width, int_button_height, int_arrow_next_posx, int_arrow_next_posy, Color.White);
            }
            else
            {
                DrawImage(DX.tex_sys[18], 255, int_arrow_karte_width, int_button_height, int_arrow_next_posx, int_arrow_next_posy, Color.White);
            }

            // The back button shows texture 5 when flg_sel_cancel is set and texture 6 when it is
            // not.
            int int_scale_tex = 5;
            if (!flg_sel_cancel) 
                int_scale_tex = 6;

            DrawImage(DX.tex_sys[int_scale_tex], 255, int_back_width, int_button_height, int_back_posx, int_back_posy, Color.White);


            // The sprite batch is closed before the text calls, so text from this scene is drawn
            // after all its sprites.
            DX.sprite.End();

            // selの文字描画
            string str_wk = "";
            // int_margin adds an extra vertical gap partway down page 0; it restarts at 0 for each
            // block of text.
            int int_margin = 0;
            if (int_state == 466 | int_state == 468 | int_state == 470)
            {
                // The heading comes from int_sec_sp_kar_cha; a value outside 0–5 leaves it empty.
                if (int_sec_sp_kar_cha == 0) str_wk = "府川　楓";
                else if (int_sec_sp_kar_cha == 1) str_wk = "初鹿　茜";
                else if (int_sec_sp_kar_cha == 2) str_wk = "柏村　脩";
                else if (int_sec_sp_kar_cha == 3) str_wk = "三品　アサト";
                else if (int_sec_sp_kar_cha == 4) str_wk = "米沢　麻由";
                else if (int_sec_sp_kar_cha == 5) str_wk = "松丸　涼華";

                // タイトル切替
                DrawTextPos(DX.font, 28, 450 + int_text_margin_x, 50, Color.Black, 255, str_wk, DX.dbl_zoom);

                for (int i = 0; i < str_sec_sp_kar_text.Length; i++)
                {
                    DrawTextPos(DX.font, 16, 450 + int_text_margin_x, 108 + 20 * i + int_margin, Color.Black, 255, str_sec_sp_kar_text[i], DX.dbl_zoom);

                    if (i == 10 & int_sec_sp_kar_page == 0) int_margin = 30;
                }

            }

            // The first scene ends here; the current page is drawn in a scene of its own.
            DX.device_3d.EndScene();

            DX.device_3d.BeginScene();
            DX.sprite.Begin(SpriteFlags.AlphaBlend);

            // The page image follows int_posx_sp_kar_page, so the current page block can sit at a
            // different x than the fixed second page at 450.
            if (int_top_sp_kar_page > 0)
                DrawImage(DX.tex_sys[680], 255, int_pagenum_width, int_pagenum_height, ConvWinSize_ItoI(int_posx_sp_kar_page), int_arrow_page_posy, Color.White);
            else
                DrawImage(DX.tex_sys[681], 255, int_pagenum_width, int_pagenum_height, ConvWinSize_ItoI(int_posx_sp_kar_page), int_arrow_page_posy, Color.White);

            DX.sprite.End();

            // The heading string is reset before it is reused, so an int_top_sp_kar_cha outside
            // 0–5 draws an empty heading rather than the second page's heading.
            str_wk = "";
            if (int_top_sp_kar_cha == 0) str_wk = "府川　楓";
            else if (int_top_sp_kar_cha == 1) str_wk = "初鹿　茜";
            else if (int_top_sp_kar_cha == 2) str_wk = "柏村　脩";
            else if (int_top_sp_kar_cha == 3) str_wk = "三品　アサト";
            else if (int_top_sp_kar_cha == 4) str_wk = "米沢　麻由";
            else if (int_top_sp_kar_cha == 5) str_wk = "松丸　涼華";

            // タイトル切替
            DrawTextPos(DX.font, 28, int_posx_sp_kar_page + int_text_margin_x, 50, Color.Black, 255, str_wk, DX.dbl_zoom);


                // 文字描画
            int_margin = 0;
            for (int i = 0; i < str_top_sp_kar_text.Length; i++)
            {
                DrawTextPos(DX.font, 16, int_posx_sp_kar_page + int_text_margin_x, 108 + 20 * i + int_margin, Color.Black, 255, str_top_sp_kar_text[i], DX.dbl_zoom);

                if (i == 10 & int_top_sp_kar_page == 0) int_margin = 30;
            }

            // Any confirmation dialog or overlay that follows gets its own scene, so it draws over
            // both page blocks.
            DX.device_3d.EndScene();

            // 以下に最終結果をだす。
            if (int_state == 478)
            {
                // In state 478 the dialog box sprite goes inside the sprite batch and its question
                // text is drawn after End, so the text lands on the box.
                DX.device_3d.BeginScene();
                DX.sprite.Begin(SpriteFlags.AlphaBlend);

                //メッセージ表示
                ShowMessageBoxYESNO();

                DX.sprite.End();

                ShowTextYESNO("カルテの閲覧を終了しますか？");
                DX.device_3d.EndScene();
            }
            else if (int_state == 463 | int_state == 479)
            {
                // States 463 and 479 cover the whole screen with texture 999 at alpha
                // int_alpha_back.
                DX.device_3d.BeginScene();
                DX.sprite.Begin(SpriteFlags.AlphaBlend);

                DrawImage(DX.tex_sys[999], int_alpha_back, 1280, 720, 0, 0, Color.White);

                DX.sprite.End();
                DX.device_3d.EndScene();
            }

            // Any exception from Present is discarded, so the frame is not shown and the loop
            // carries on.
            try
            {
                DX.device_3d.Present();
            }
            catch { }

        }



        /// <summary>
        ///----------- ノベル 入力処理メイン------------
        /// </summary>
        private static void InputNovelProc()
        {
            // The pointer is read first because the choice branch below hit-tests int_mouse_posy
            // against the row bands.
            GetPointerPosition();

            // 記憶ストーリーの場合はここに入り込む
            if (int_sub_state > 0)
            {
                // While any sub-state is active, all input goes to InputKeysSub and nothing below
                // runs this frame; the handlers below set int_sub_state to 1, 20 or 23 to hand the
                // next frames over to it.
                InputKeysSub();
                return;
            }

            int int_wk = 0;
            // In states 220–229 the else-if chain acts on at most one input per frame, in the
            // order written; the auto-advance and skip checks after the chain run every frame
            // regardless.
            if (int_state >= 220 & int_state <= 229)
            {
                // 初期のα画像が残ってるときは入力禁止
                if (int_alpha_back > 0) return;

                // ---------- 通常画面 ------------
                if (flg_click[1] & !flg_clickkeep[1]) // 右クリック
                {
                    // The latch makes a held button act once; until flg_clickkeep[1] is cleared,
                    // this branch is not entered again.
                    flg_clickkeep[1] = true;
                    if (flg_can_input)
                    {
                        // Right click turns off both skip flags, ends effects and moves to
                        // sub-state 1 with sound 94, but only when the current line's text is not
                        // empty.
                        if (DrawPagePass[int_draw_line].str_txt != "")  // 空文字の場合は行数カウントに含めない（セレクト文字が選択された場合、画面を空文字で上書きするため）
                        {
                            if (flg_skip_btn) flg_skip_btn = false;
                            if (flg_skip) flg_skip = false;
                            EndEffect();
                            str_sel_left_click = ""; // 画像のみ表示の可能性を潰すため、クリックで文章をすっ飛ばした時の記憶用
                            int_sub_state = 1;
                            PlaySound(1, 94);
                        }
                    }
                }
                else if (flg_click[0] & !flg_clickkeep[0] &!flg_keyskeep[17])
                {
                    // Left click is ignored while flg_keyskeep[17], the ControlKey latch set
                    // further down, is true, so holding Ctrl does not also advance by click.
                    flg_clickkeep[0] = true;
                    if (flg_auto) flg_auto = false; // クリック右クリック等で一旦オートを止める
                    if (flg_can_input)
                    {
                        // This two-step pattern repeats for most inputs: if text is hidden, the
                        // first press only shows it (and the window, if the line's flg_txtwin is
                        // set), and only a later press advances through GetNextLine.
                        if (!flg_draw_text)
                        {
                            if(DrawPagePass[int_draw_line].flg_txtwin) flg_draw_text_win = true;
                            flg_draw_text = true;
                        }
                        else
                        {
                            // Advancing by hand clears flg_skip, so skipping stops as soon as the
                            // reader clicks through a line.
                            flg_skip = false; // クリック等でスキップを解除する
                            GetNextLine(int_draw_line);
                        }
                    }
                }
                else if (flg_click[2] & !flg_clickkeep[2])
                {
                    // Middle click never advances: it either reveals hidden text or ends the
                    // running effect.
                    flg_clickkeep[2] = true;
                    if (flg_can_input)
                    {
                        if (!flg_draw_text)
                        {
                            if (DrawPagePass[int_draw_line].flg_txtwin) flg_draw_text_win = true;
                            flg_draw_text = true;
                        }
                        else
                            EndEffect();
                    }
                }
                else if (flg_wheel[1] & !flg_keyskeep[17]) // 下ホイールを回す
                {
                    // Wheel input is consumed by clearing flg_wheel[1] instead of latching, and
                    // each notch is counted in int_wheel_cnt[1].
                    flg_wheel[1] = false;
                    int_wheel_cnt[1] += 1; // 下
                    if (flg_auto) flg_auto = false;
                    if (flg_can_input)
                    {
                        if (!flg_draw_text)
                        {
                            if (DrawPagePass[int_draw_line].flg_txtwin) flg_draw_text_win = true;
                            flg_draw_text = true;
                        }
                        else
                            GetNextLine(int_draw_line);
                    }
                }
                else if (flg_keys[(int)Keys.ShiftKey] & !flg_keyskeep[(int)Keys.ShiftKey]) // 右クリック代替キー
                {
                    // Shift mirrors the right-click branch step for step, including the empty-text
                    // check.
                    flg_keyskeep[(int)Keys.ShiftKey] = true;
                    if (flg_can_input)
                    {
                        if (DrawPagePass[int_draw_line].str_txt != "")  // 空文字の場合は行数カウントに含めない（セレクト文字が選択された場合、画面を空文字で上書きするため）
                        {
                            if (flg_skip_btn) flg_skip_btn = false;
                            if (flg_skip) flg_skip = false;
                            EndEffect();
                            str_sel_left_click = ""; // 画像のみ表示の可能性を潰すため、クリックで文章をすっ飛ばした時の記憶用
                            int_sub_state = 1;
                            PlaySound(1, 94);
                        }
                    }
                }
                else if (flg_keys[(int)Keys.Enter] & !flg_keyskeep[(int)Keys.Enter] & !flg_keyskeep[17])
                {
                    // Enter acts like left click: it stops auto, clears flg_skip when advancing,
                    // and is ignored while the Ctrl latch is set.
                    flg_keyskeep[(int)Keys.Enter] = true;
                    if (flg_auto) flg_auto = false;
                    if (flg_can_input)
                    {
                        if (!flg_draw_text)
                        {
                            if (DrawPagePass[int_draw_line].flg_txtwin) flg_draw_text_win = true;
                            flg_draw_text = true;
                        }
                        else
                        {
                            flg_skip = false;
                            GetNextLine(int_draw_line);
                        }
                    }
                }
                else if (flg_keys[(int)Keys.Space] & !flg_keyskeep[(int)Keys.Space] & !flg_keyskeep[17])
                {
                    // Space stops auto and advances, but unlike Enter it leaves flg_skip as it is.
                    flg_keyskeep[(int)Keys.Space] = true;
                    if (flg_auto) flg_auto = false;
                    if (flg_can_input)
                    {
                        if (!flg_draw_text)
                        {
                            if (DrawPagePass[int_draw_line].flg_txtwin) flg_draw_text_win = true;
                            flg_draw_text = true;
                        }
                        else
                            GetNextLine(int_draw_line);
                    }
                }
                else if (flg_keys[(int)Keys.ControlKey])
                {
                    // Ctrl has no latch test, so flg_skip_btn is set again on every frame it stays
                    // held; the skip check below clears it after each advanced line, so skipping
                    // lasts only while Ctrl is down.
                    flg_keyskeep[(int)Keys.ControlKey] = true;
                    flg_skip = false;
                    flg_skip_btn = true;
                    if (flg_auto) flg_auto = false; // クリック右クリック等で一旦オートを止める
                }
                else if (flg_wheel[0]) //上ホイールを回したらバック
                {
                    // Wheel up reveals hidden text, or ends effects and enters sub-state 20 when
                    // TransitPage has entries, else 23, with int_sub_state_keep reset to 0.
                    flg_wheel[0] = false;
                    int_wheel_cnt[0] += 1;
                    if (flg_can_input)
                    {
                        if (!flg_draw_text)
                        {
                            if (DrawPagePass[int_draw_line].flg_txtwin) flg_draw_text_win = true;
                            flg_draw_text = true;
                        }
                        else
                        {
                            EndEffect();
                            int_sub_state_keep = 0;

                            if (TransitPage.Length > 0)
                                int_sub_state = 20;
                            else
                                int_sub_state = 23;
                            
                        }
                    }
                }
                else if (flg_keys[(int)Keys.PageUp] & !flg_keyskeep[(int)Keys.PageUp]) // Pageキー
                {
                    // PageUp takes the same path as wheel up, but through the key latch instead of
                    // clearing a wheel flag.
                    flg_keyskeep[(int)Keys.PageUp] = true;
                    if (flg_can_input)
                    {
                        if (!flg_draw_text)
                        {
                            if (DrawPagePass[int_draw_line].flg_txtwin) flg_draw_text_win = true;
                            flg_draw_text = true;
                        }
                        else
                        {
                            EndEffect();
                            int_sub_state_keep = 0;

                            if (TransitPage.Length > 0)
                                int_sub_state = 20;
                            else
                                int_sub_state = 23;

                        }
                    }
                }
                else if (flg_keys[(int)Keys.Back] & !flg_keyskeep[(int)Keys.Back]) // Backspaceキー
                {
                    // Backspace, like Escape and PageDown below, only reveals hidden text or ends
                    // the current effect.
                    flg_keyskeep[(int)Keys.Back] = true;
                    if (flg_can_input)
                    {
                        if (!flg_draw_text)
                        {
                            if (DrawPagePass[int_draw_line].flg_txtwin) flg_draw_text_win = true;
                            flg_draw_text = true;
                        }
                        else
                            EndEffect();
                    }
                }
                else if (flg_keys[(int)Keys.Escape] & !flg_keyskeep[(int)Keys.Escape]) // Escキー
                {
                    flg_keyskeep[(int)Keys.Escape] = true;
                    if (flg_can_input)
                    {
                        if (!flg_draw_text)
                        {
                            if (DrawPagePass[int_draw_line].flg_txtwin) flg_draw_text_win = true;
                            flg_draw_text = true;
                        }
                        else
                            EndEffect();
                    }
                }
                else if (flg_keys[(int)Keys.A] & !flg_keyskeep[(int)Keys.A]) // オート
                {
                    // A toggles auto; switching it on also sets int_alpha_auto to 255.
                    flg_keyskeep[(int)Keys.A] = true;
                    if (flg_auto) flg_auto = false; // オフ
                    else
                    {
                        flg_auto = true; // オン
                        int_alpha_auto = 255;   // オートボタン表示
                    }
                }
                else if (flg_keys[(int)Keys.PageDown] & !flg_keyskeep[(int)Keys.PageDown] & !flg_keyskeep[17])
                {
                    // PageDown is blocked while the Ctrl latch is set, just like the advancing
                    // inputs.
                    flg_keyskeep[(int)Keys.PageDown] = true;
                    if (flg_can_input)
                    {
                        if (!flg_draw_text)
                        {
                            if (DrawPagePass[int_draw_line].flg_txtwin) flg_draw_text_win = true;
                            flg_draw_text = true;
                        }
                        else
                            EndEffect();
                    }
                }
                else if (flg_keys[(int)Keys.Up] & !flg_keyskeep[(int)Keys.Up])
                {
                    // The arrow keys do nothing in this state, but latching them still uses up the
                    // press, so a key already held when choices appear does not act there until it
                    // is released.
                    flg_keyskeep[(int)Keys.Up] = true;
                }
                else if (flg_keys[(int)Keys.Down] & !flg_keyskeep[(int)Keys.Down])
                {
                    flg_keyskeep[(int)Keys.Down] = true;
                }
                else if (flg_keys[(int)Keys.Left] & !flg_keyskeep[(int)Keys.Left])  // Leftキー
                {
                    flg_keyskeep[(int)Keys.Left] = true;
                }
                else if (flg_keys[(int)Keys.Right] & !flg_keyskeep[(int)Keys.Right]) // Rightキー
                {
                    flg_keyskeep[(int)Keys.Right] = true;
                }
                else if (flg_keys[(int)Keys.F1] & !flg_keyskeep[(int)Keys.F1])
                {
                    // F1 flips flg_debug only when flg_debug_fps is set.
                    flg_keyskeep[(int)Keys.F1] = true;
                    if (flg_debug_fps)
                    {
                        if (flg_debug) flg_debug = false;
                        else flg_debug = true;
                    }
                }
                //----------- END 通常画面 -------------//
                if (flg_auto & int_cycle_auto_cnt >= int_cycle_auto)
                {
                    // 次 次 と飛ばないために、エフェクトが終わったときにnextする予定にしています
                    if (flg_end_eff_bgi & flg_end_eff_cha & flg_can_input)
                    {
                        // Auto advance fires once int_cycle_auto_cnt reaches int_cycle_auto and
                        // both effect-end flags and flg_can_input are true; unlike a manual press,
                        // it reveals hidden text and advances in the same frame.
                        if (!flg_draw_text)
                        {
                            if (DrawPagePass[int_draw_line].flg_txtwin) flg_draw_text_win = true;
                            flg_draw_text = true;
                        }
                        flg_skip = false;
                        GetNextLine(int_draw_line);
                    }
                }

                // The line index checked by CanSkip is int_read_line + int_set_line, minus
                // (DrawPageAll.Length − 1) and minus NextPage.Length when those arrays exist; for
                // example 50+3 with 10 and 4 entries gives 53−9−4=40.
                int_wk = int_read_line + int_set_line;
                if (DrawPageAll != null) int_wk = int_wk - DrawPageAll.Length + 1;
                if (NextPage != null) int_wk -= NextPage.Length;
                // While either skip flag is set and CanSkip allows it, one line advances per
                // frame; clearing flg_skip_btn means the Ctrl branch must set it again on the next
                // frame.
                if ((flg_skip | flg_skip_btn) & CanSkip(str_load_ep, int_wk))
                {
                    GetNextLine(int_draw_line);
                    flg_skip_btn = false;
                }
            }
            else if (int_state >= 231 & int_state <= 237)
            {
                // 選択but表示中
                if (flg_skip) flg_skip = false;
                // Both skip flags are cleared for as long as choices are shown, so skipping cannot
                // get past a choice.
                if (flg_skip_btn) flg_skip_btn = false;
                //------画面上下0.25なので、選択可能範囲は0.5----------//  
                // 現表示画面の描画バーのYの中央値
                int_wk = 0;
                // The total of all row heights (text size plus 12 spacing each) gives int_wk2, the
                // bottom edge of the choice band, which starts at design y 40.
                for (int i = 0; i < int_text_size.Length; i++)
                    int_wk = int_wk + int_text_size[i] + 12;

                int int_wk2 = (int)((40 + int_wk) * DX.dbl_zoom);
                int_wk = (int)((40) * DX.dbl_zoom);
                // Each row i covers the strict range from int_wk to int_wk+(size+12)*zoom; with
                // zoom 1 and sizes 20, 20, row 0 is 40–72 and row 1 is 72–104, and y=72 itself
                // matches neither row.
                for (int i = 0; i <= int_draw_line; i++)
                {
                    if (int_mouse_posy > int_wk & int_mouse_posy < int_wk + ((int_text_size[i] + 12) * DX.dbl_zoom))
                    {
                        // Several rows can share one str_select_num, so pointing at any of them
                        // selects the whole choice.
                        str_sel_no = DrawPagePass[i].str_select_num;
                        // A click or Enter on a row confirms it by passing that row's index, not
                        // int_draw_line, to GetNextLine.
                        if (flg_click[0] & !flg_clickkeep[0])
                        {
                            flg_clickkeep[0] = true;
                            if (flg_can_input)
                            {
                                if (!flg_draw_text)
                                {
                                    if (DrawPagePass[int_draw_line].flg_txtwin) flg_draw_text_win = true;
                                    flg_draw_text = true;
                                }
                                else
                                    GetNextLine(i);
                            }
                        }
                        else if (flg_keys[(int)Keys.Enter] & !flg_keyskeep[(int)Keys.Enter])
                        {
                            flg_keyskeep[(int)Keys.Enter] = true;
                            if (flg_can_input)
                            {
                                if (!flg_draw_text)
                                {
                                    if (DrawPagePass[int_draw_line].flg_txtwin) flg_draw_text_win = true;
                                    flg_draw_text = true;
                                }
                                else
                                    GetNextLine(i);
                            }
                        }
                    }
                    else if (int_mouse_posy < 40 * DX.dbl_zoom | int_mouse_posy > int_wk2)
                    {
                        // マウスを境界線上へ移動した時にビープ音が鳴らないように区別
                        str_sel_no = "";
                    }
                    // Row tops add up with truncation at each row, so the hit bands can drift
                    // slightly from the int_wk2 total at fractional zoom.
                    int_wk = int_wk + (int)((int_text_size[i] + 12) * DX.dbl_zoom);
                }
                // Up with nothing selected picks the choice of the last row and moves the cursor
                // to its first row. Cursor x is 40*zoom + size*zoom/2, and y is 40*zoom plus the
                // heights of earlier rows plus size*zoom/2.
                if (flg_keys[(int)Keys.Up] & !flg_keyskeep[(int)Keys.Up])
                {
                    flg_keyskeep[(int)Keys.Up] = true;
                    if (!flg_draw_text)
                    {
                        if (DrawPagePass[int_draw_line].flg_txtwin) flg_draw_text_win = true;
                        flg_draw_text = true;
                    }
                    else
                    {
                        if (str_sel_no == "")
                        {
                            str_sel_no = DrawPagePass[int_draw_line].str_select_num;
                            int_wk = (int)((40) * DX.dbl_zoom);
                            int int_wk3 = (int)((40) * DX.dbl_zoom);
                            for (int i = 0; i <= int_draw_line; i++)
                            {
                                if (str_sel_no == DrawPagePass[i].str_select_num)
                                {
                                    int_wk = int_wk + (int)(DrawPagePass[i].dbl_txt_size * DX.dbl_zoom / 2);
                                    int_wk3 = int_wk3 + (int)(DrawPagePass[i].dbl_txt_size * DX.dbl_zoom / 2);
                                    System.Windows.Forms.Cursor.Position = MainForm.PointToScreen(new Point((int)(int_wk), (int)(int_wk3)));
                                    break;
                                }
                                else
                                    int_wk3 = int_wk3 + (int)(DrawPagePass[i].dbl_txt_size * DX.dbl_zoom + 12 * DX.dbl_zoom);
                            }
                        }
                        else
                        {
                            //----------で挟まれた文章は上にカーソルあげれないように処理
                            bool bl_hate_flg = false;                            // 一つ前の文が同じならその前へ
                            bool bl_find_flg = false;                            // 前に見つけたか
                            int_wk = (int)((40) * DX.dbl_zoom);
                            int int_wk3 = (int)((40) * DX.dbl_zoom);
                            for (int i = int_draw_line; i >= 0; i--)
                            {
                                if (str_sel_no == DrawPagePass[i].str_select_num)
                                    bl_hate_flg = true;
                                else if (bl_hate_flg)
                                {
                                    str_sel_no = DrawPagePass[i].str_select_num;

                                    for (int j = 0; j <= i; j++)
                                    {
                                        if (str_sel_no == DrawPagePass[j].str_select_num)
                                        {
                                            bl_find_flg = true;
                                            int_wk = int_wk + (int)(DrawPagePass[j].dbl_txt_size * DX.dbl_zoom / 2);
                                            int_wk3 = int_wk3 + (int)(DrawPagePass[j].dbl_txt_size * DX.dbl_zoom / 2);
                                            System.Windows.Forms.Cursor.Position = MainForm.PointToScreen(new Point((int)(int_wk), (int)(int_wk3)));
                                            break;
                                        }
                                        else
                                            int_wk3 = int_wk3 + (int)(DrawPagePass[j].dbl_txt_size * DX.dbl_zoom + 12 * DX.dbl_zoom);
                                    }
                                    break;
                                }
                            }
                            // When no earlier choice exists, as when the selected choice starts at
                            // row 0, Up wraps to the choice of the last row.
                            if (!bl_find_flg)
                            {
                                str_sel_no = DrawPagePass[int_draw_line].str_select_num;
                                for (int i = 0; i <= int_draw_line; i++)
                                {
                                    if (str_sel_no == DrawPagePass[i].str_select_num)
                                    {
                                        int_wk = int_wk + (int)(DrawPagePass[i].dbl_txt_size * DX.dbl_zoom / 2);
                                        int_wk3 = int_wk3 + (int)(DrawPagePass[i].dbl_txt_size * DX.dbl_zoom / 2);
                                        System.Windows.Forms.Cursor.Position = MainForm.PointToScreen(new Point((int)(int_wk), (int)(int_wk3)));
                                        break;
                                    }
                                    else
                                        int_wk3 = int_wk3 + (int)(DrawPagePass[i].dbl_txt_size * DX.dbl_zoom + 12 * DX.dbl_zoom);
                                }
                            }
                        }
                    }
                }
                else if (flg_keys[(int)Keys.Down] & !flg_keyskeep[(int)Keys.Down])
                {
                    flg_keyskeep[(int)Keys.Down] = true;
                    if (!flg_draw_text)
                    {
                        if (DrawPagePass[int_draw_line].flg_txtwin) flg_draw_text_win = true;
                        flg_draw_text = true;
                    }
                    else
                    {
                        if (str_sel_no == "")
                        {
                            // Down with nothing selected starts at row 0; there the y offset is
                            // only half of that row's size.
                            str_sel_no = DrawPagePass[0].str_select_num;
                            int_wk = (int)((40) * DX.dbl_zoom);
                            int int_wk3 = (int)((40) * DX.dbl_zoom);
                            int_wk = int_wk + (int)(DrawPagePass[0].dbl_txt_size * DX.dbl_zoom / 2);
                            int_wk3 = int_wk3 + (int)(DrawPagePass[0].dbl_txt_size * DX.dbl_zoom / 2);
                            System.Windows.Forms.Cursor.Position = MainForm.PointToScreen(new Point((int)(int_wk), (int)(int_wk3)));
                        }
                        else
                        {
                            //----------で挟まれたところ下げれないように処理
                            bool bl_hate_flg = false;                            // 一つ前の文が同じならその前へ
                            bool bl_find_flg = false;                            // 前に見つけたか
                            int_wk = (int)((40) * DX.dbl_zoom);
                            int int_wk3 = (int)((40) * DX.dbl_zoom);
                            // Down scans from the top and picks the first row after the current
                            // choice's rows, adding each passed row's height to y; when none is
                            // found, it wraps to row 0.
                            for (int i = 0; i <= int_draw_line; i++)
                            {
                                if (str_sel_no == DrawPagePass[i].str_select_num)
                                    bl_hate_flg = true;
                                else if (bl_hate_flg)
                                {
                                    str_sel_no = DrawPagePass[i].str_select_num;
                                    bl_find_flg = true;
                                    int_wk = int_wk + (int)(DrawPagePass[i].dbl_txt_size * DX.dbl_zoom / 2);
                                    int_wk3 = int_wk3 + (int)(DrawPagePass[i].dbl_txt_size * DX.dbl_zoom / 2);
                                    System.Windows.Forms.Cursor.Position = MainForm.PointToScreen(new Point((int)(int_wk), (int)(int_wk3)));
                                    break;
                                }
                                int_wk3 = int_wk3 + (int)(DrawPagePass[i].dbl_txt_size * DX.dbl_zoom + 12 * DX.dbl_zoom);
                            }
                            if (!bl_find_flg)
                            {
                                str_sel_no = DrawPagePass[0].str_select_num;

                                int_wk = (int)((40) * DX.dbl_zoom);
                                int_wk3 = (int)((40) * DX.dbl_zoom);
                                int_wk = int_wk + (int)(DrawPagePass[0].dbl_txt_size * DX.dbl_zoom / 2);
                                int_wk3 = int_wk3 + (int)(DrawPagePass[0].dbl_txt_size * DX.dbl_zoom / 2);
                                System.Windows.Forms.Cursor.Position = MainForm.PointToScreen(new Point((int)(int_wk), (int)(int_wk3)));
                            }
                        }
                    }
                }
                else if (flg_click[1] & !flg_clickkeep[1])
                {
                    // Right click in choice mode drops the selection, restarts int_loop_wk and
                    // enters sub-state 1 with sound 94.
                    flg_clickkeep[1] = true;
                    if (flg_can_input)
                    {
                        int_loop_wk = 0;
                        str_sel_no = "";
                        str_sel_left_click = ""; // 画像のみ表示の可能性を潰すため、クリックで文章をすっ飛ばした時の記憶用
                        int_sub_state = 1;
                        PlaySound(1, 94);
                    }
                }
                else if (flg_keys[(int)Keys.ShiftKey] & !flg_keyskeep[(int)Keys.ShiftKey])
                {
                    // Shift does exactly what right click does in choice mode.
                    flg_keyskeep[(int)Keys.ShiftKey] = true;
                    if (flg_can_input)
                    {
                        int_loop_wk = 0;
                        str_sel_no = "";
                        str_sel_left_click = ""; // 画像のみ表示の可能性を潰すため、クリックで文章をすっ飛ばした時の記憶用
                        int_sub_state = 1;
                        PlaySound(1, 94);
                    }
                }
                else if (flg_wheel[0])
                {
                    // Wheel up and PageUp keep their normal-mode behaviour while choices are
                    // shown.
                    flg_wheel[0] = false;
                    int_wheel_cnt[0] += 1;
                    if (flg_can_input)
                    {
                        if (!flg_draw_text)
                        {
                            if (DrawPagePass[int_draw_line].flg_txtwin) flg_draw_text_win = true;
                            flg_draw_text = true;
                        }
                        else
                        {
                            EndEffect();
                            int_sub_state_keep = 0;

                            if (TransitPage.Length > 0)
                                int_sub_state = 20;
                            else
                                int_sub_state = 23;

                        }
                    }
                }
                else if (flg_keys[(int)Keys.PageUp] & !flg_keyskeep[(int)Keys.PageUp]) // Pageキー
                {
                    flg_keyskeep[(int)Keys.PageUp] = true;
                    if (flg_can_input)
                    {
                        if (!flg_draw_text)
                        {
                            if (DrawPagePass[int_draw_line].flg_txtwin) flg_draw_text_win = true;
                            flg_draw_text = true;
                        }
                        else
                        {
                            EndEffect();
                            int_sub_state_keep = 0;

                            if (TransitPage.Length > 0)
                                int_sub_state = 20;
                            else
                                int_sub_state = 23;

                        }
                    }
                }
            }
            else if (int_state == 238 | int_state == 239)
            {
                // ------ 終了確認______ //
                if (int_loop_wk >= 24)
                {
                    // Input is read only once int_loop_wk has reached 24, and sound 89 plays just
                    // on the frame where it equals 24.
                    if (int_loop_wk == 24) PlaySound(1, 89);

                    // A positive result from InputMessageBoxSimple confirms; the flags below are
                    // cleared before the state is changed.
                    if (InputMessageBoxSimple() > 0)
                    {
                        // 各フラグをすべてfalseに戻して、状態をメニュー画面に戻す

                        bool bl_no_goto_next = false;
                        flg_special_upd = false;
                        flg_flag_upd = false;
                        flg_transit_eve_upd = false;
                        flg_transit_bgm_upd = false;

                        // A pending karte-menu update is cleared first; if karte text is also
                        // pending, the state stays put and the counter restarts, so the dialog
                        // runs again.
                        if (flg_karte_menu_upd)
                        {
                            flg_karte_menu_upd = false;
                            int_loop_wk = 0;

                            if (flg_transit_kar_text_upd) bl_no_goto_next = true;
                        }
                        else if (flg_transit_kar_text_upd)
                        {
                            bool bl_fok = false;

                            // Each confirmation clears only the first non-null str_transit_kar_cha
                            // entry. Entries at 0 and 2 of 3 take two rounds: clearing 0 stays in
                            // the state, and clearing 2 (the last index) ends it. If no entry is
                            // non-null, neither flag changes and the state is left.
                            for (int i = 0; i < str_transit_kar_cha.Length; i++)
                            {
                                if (str_transit_kar_cha[i] != null)
                                {
                                    str_transit_kar_cha[i] = null;
                                    if (i >= str_transit_kar_cha.Length - 1)
                                    {
                                        bl_fok = true;
                                        bl_no_goto_next = false;
                                    }
                                    else
                                    {
                                        int_loop_wk = 0;
                                        bl_no_goto_next = true;
                                    }
                                    break;
                                }
                            }

                            if (bl_fok)
                            {
                                flg_transit_kar_text_upd = false;
                                int_loop_wk = 0;
                            }
                        }


                        // Leaving moves state 238 to 200 and 239 to 100; a pending entry above
                        // keeps the current state.
                        if (!bl_no_goto_next)
                        {
                            if (int_state == 238) int_state = 200;
                            else if (int_state == 239) int_state = 100;

                        }
                    }

                }

            }
        }


        /// <summary>
        /// Returns true when flg_skip_all is set, or when the Global.transit_line row for episode
        /// ep has true at index line.
        /// </summary>
        private static bool CanSkip(string ep, int line)
        {

            bool result = false;

            if (flg_skip_all) return true; // 全部戻ってOKモード

            int wk_pos = 0;
            // The search stops with false at the first null slot, and also on reaching the final
            // slot, before its name is compared, so only earlier slots can match.
            for (int i = 0; i < Global.transit_ep.Length; i++)
            {
                if (Global.transit_ep[i] == null) return result;
                if (i == Global.transit_ep.Length - 1) return result;
                if (Global.transit_ep[i] == ep) // 記憶パスと同じとこを発見
                {
                    wk_pos = i;
                    break;
                }
            }

            // A line index at or past the end of the episode's recorded row returns false instead
            // of reading outside it.
            if (line < Global.transit_line[wk_pos].Length)
            {
                if (Global.transit_line[wk_pos][line]) result = true;
                else result = false;
            }
            else
                result = false;



            return result;
        }

    }
}
