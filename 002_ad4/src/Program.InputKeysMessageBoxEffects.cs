/*
 * Handles per-call input for an in-game menu, a history view and small message boxes, and advances
 * text, page-end and background effects by updating shared static fields. Input is edge-triggered:
 * a branch acts when a flg_keys or flg_click entry is set and its keep partner is not, then sets
 * the keep flag so the held press is not handled again; wheel flags are cleared on use instead.
 * InputKeysSub drives int_sub_state, hit-tests menu rows against the mouse position, and hands
 * confirm dialogs to InputMessageBoxYESNO and notices to InputMessageBoxSimple. EffText,
 * EffPageEnd and EffBGI compare counters against thresholds, raise or lower alpha values, reveal
 * characters and set flg_end_eff_* flags that gate flg_can_input and the calls to GetNextLine.
 * ProcEnd disposes graphics and sound objects and then sets int_state to 999.
 */
using System;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using D3D = Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.DirectSound;
using DSound = Microsoft.DirectX.DirectSound;
using System.Drawing;
using System.Xml.Serialization;
using System.IO.Compression;
using Microsoft.DirectX.AudioVideoPlayback;

namespace ad4
{
	public partial class Program
	{
        /**
        *@brief     キー入力処理：サブ画面
        */
        private static void InputKeysSub()
        {
            // int_sub_state 0-19 belongs to the menu: 1 waits on entry, 2 is the live menu, 3-9
            // show a yes/no confirm and 19 waits on exit; the values 10-18 that the menu sets are
            // not handled in this method. 20-29 belong to the history view, where 21 is browsing
            // and 22 or 23 shows a notice.
            if (int_sub_state >= 0 && int_sub_state <= 19)
            {
                // In entry state 1, right-click or Shift moves to 19; state 19 sends the same two
                // inputs back to 1, so the pair toggles between the two states.
                if (int_sub_state == 1)//サブ画面エントリー
                {
                    if ((flg_click[1] == true) && (flg_clickkeep[1] == false))//右クリック
                    {
                        flg_clickkeep[1] = true;
                        int_sub_state = 19;
                        // Sound 95 goes with closing and 94 with reopening, 91 with confirming a
                        // menu choice and 90 with a change of hovered row.
                        PlaySound(1, 95);
                    }
                    else if ((flg_keys[(int)KEY.SHIFT] == true) && (flg_keyskeep[(int)KEY.SHIFT] == false))//Shift
                    {
                        flg_keyskeep[(int)KEY.SHIFT] = true;
                        int_sub_state = 19;
                        PlaySound(1, 95);
                    }
                }
                else if (int_sub_state == 2)//サブ画面：メイン
                {
                    // Each menu row is 40 units tall scaled by DX.dbl_zoom. At a zoom of 1.0 the
                    // first row starts at y=17 and row i spans y 17+40i to 57+40i, so row 9 (exit)
                    // spans 377-417.
                    int adjust_posy = (int)(40.0f * DX.dbl_zoom);//座標Y補正値
                    // Set when some selectable row is under the pointer; if it stays false the
                    // selection is cleared after the loop.
                    bool flg_choce_keys = false;//カーソルが持つのはどのカテゴリかを示すフラグ上下キー用

                    // Hit box for the current row: x from int_posx_left_click to 1280 scaled
                    // units, y from sl_y to sl_y2. Bounds are inclusive on both ends, so a point
                    // on a shared edge goes to the lower index when that row is selectable.
                    int sl_x = int_posx_left_click;
                    int sl_x2 = (int)(1280.0f * DX.dbl_zoom);
                    int sl_y = (int)(17.0f * DX.dbl_zoom);
                    int sl_y2 = sl_y + adjust_posy;
                    // Rows map by index to save, load, config, karte, display, auto, skip, chart,
                    // title and exit. The loop breaks on the first selectable match, so at most
                    // one row is taken per call.
                    for (int i = 0; i < 10; i++)
                    {
                        if (int_mouse_posx >= sl_x && int_mouse_posx <= sl_x2 && int_mouse_posy >= sl_y && int_mouse_posy <= sl_y2)
                        {
                            if (i == 0)
                            {
                                // The hover sound plays only when the hovered row differs from the
                                // previous str_sel_left_click, so resting on one row plays it
                                // once.
                                if (str_sel_left_click != "save") { PlaySound(1, 90); }
                                str_sel_left_click = "save";
                                flg_choce_keys = true;
                                break;
                            }
                            else if (i == 1)
                            {
                                if (str_sel_left_click != "load") { PlaySound(1, 90); }
                                str_sel_left_click = "load";
                                flg_choce_keys = true;
                                break;
                            }
                            else if (i == 2)
                            {
                                if (str_sel_left_click != "config") { PlaySound(1, 90); }
                                str_sel_left_click = "config";
                                flg_choce_keys = true;
                                break;
                            }
                            else if (i == 3)
                            {
                                // Row 3 is selectable only while flg_special is set; otherwise the
                                // loop moves on to the next row and, unless that one matches, the
                                // selection ends up cleared.
                                if (flg_special == true)
                                {
                                    if (str_sel_left_click != "karte") { PlaySound(1, 90); }
                                    str_sel_left_click = "karte";
                                    flg_choce_keys = true;
                                    break;
                                }
                            }
                            else if (i == 4)
                            {
                                if (str_sel_left_click != "display") { PlaySound(1, 90); }
                                str_sel_left_click = "display";
                                flg_choce_keys = true;
                                break;
                            }
                            else if (i == 5)
                            {
                                if (str_sel_left_click != "auto") { PlaySound(1, 90); }
                                str_sel_left_click = "auto";
                                flg_choce_keys = true;
                                break;
                            }
                            else if (i == 6)
                            {
                                if (str_sel_left_click != "skip") { PlaySound(1, 90); }
                                str_sel_left_click = "skip";
                                flg_choce_keys = true;
                                break;
                            }
                            else if (i == 7)
                            {
                                // Row 7 likewise needs flg_flag to be set before it can be
                                // hovered.
                                if (flg_flag == true)
                                {
                                    if (str_sel_left_click != "chart") { PlaySound(1, 90); }
                                    str_sel_left_click = "chart";
                                    flg_choce_keys = true;
                                    break;
                                }
                            }
                            else if (i == 8)
                            {
                                if (str_sel_left_click != "title") { PlaySound(1, 90); }
                                str_sel_left_click = "title";
                                flg_choce_keys = true;
                                break;
                            }
                            else if (i == 9)
                            {
                                if (str_sel_left_click != "exit") { PlaySound(1, 90); }
                                str_sel_left_click = "exit";
                                flg_choce_keys = true;
                                break;
                            }
                        }

                        // Rows have a fixed pitch, so the box for row i+1 is the box for row i
                        // moved down by adjust_posy.
                        sl_y += adjust_posy;
                        sl_y2 += adjust_posy;
                    }

                    //カーソルを持ってなければ初期化
                    if (flg_choce_keys == false) { str_sel_left_click = ""; }

                    // Only one input is acted on per call, in this order: right-click, Shift,
                    // left-click, Enter, then the Up and Down keys. Right-click and Shift close
                    // the menu to state 19 whatever is hovered.
                    if ((flg_click[1] == true) && (flg_clickkeep[1] == false))//右クリック
                    {
                        flg_clickkeep[1] = true;
                        int_sub_state = 19;
                        PlaySound(1, 95);
                    }
                    else if ((flg_keys[(int)KEY.SHIFT] == true) && (flg_keyskeep[(int)KEY.SHIFT] == false))//Shift
                    {
                        flg_keyskeep[(int)KEY.SHIFT] = true;
                        int_sub_state = 19;
                        PlaySound(1, 95);
                    }
                    else if ((flg_click[0] == true) && (flg_clickkeep[0] == false))//左クリック
                    {
                        // Left-click acts on the row hovered during this call; with nothing
                        // hovered (pointer outside every selectable row) the menu closes with
                        // sound 95. The Enter branch below repeats this dispatch line for line, so
                        // a change here has to be made there too.
                        flg_clickkeep[0] = true;
                        if (str_sel_left_click == "save")
                        {
                            // save, load, config and karte go straight to 11, 12, 13 and 14 (base
                            // plus 8), the same values confirm states 3-6 would reach on ○, so
                            // these four never pass through the 3-9 confirm states.
                            int_sub_state = 3;
                            int_sub_state += 8;
                            PlaySound(1, 91);
                        }
                        else if (str_sel_left_click == "load")
                        {
                            int_sub_state = 4;
                            int_sub_state += 8;
                            PlaySound(1, 91);
                        }
                        else if (str_sel_left_click == "config")
                        {
                            int_sub_state = 5;
                            int_sub_state += 8;
                            PlaySound(1, 91);
                        }
                        else if (str_sel_left_click == "karte")
                        {
                            // karte is checked against flg_special again at click time; if the
                            // flag is clear the menu closes with sound 95 instead of opening it.
                            if (flg_special == false)
                            {
                                int_sub_state = 19;
                                PlaySound(1, 95);
                            }
                            else
                            {
                                int_sub_state = 6;
                                int_sub_state += 8;
                                PlaySound(1, 91);
                            }
                        }
                        else if (str_sel_left_click == "display")
                        {
                            //文章ウィンドウが非表示にならないモードの時は特殊表示OFF外しなし
                            if (DrawPagePass[int_draw_line].flg_txtwin == true)
                            {
                                // flg_draw_text_win flips only when the current page's flg_txtwin
                                // is set, while flg_draw_text flips every time; int_sub_state is
                                // left unchanged, so the menu stays open after display.
                                if (flg_draw_text_win == true) { flg_draw_text_win = false; }
                                else { flg_draw_text_win = true; }
                            }

                            if (flg_draw_text == true) { flg_draw_text = false; }
                            else { flg_draw_text = true; }
                            PlaySound(1, 91);
                        }
                        else if (str_sel_left_click == "auto")
                        {
                            // Turning auto on also sets int_alpha_auto to 255; turning it off
                            // leaves that value alone. Either way hidden text is shown again, and
                            // the menu moves to state 10.
                            if (flg_auto == false)
                            {
                                flg_auto = true;
                                int_alpha_auto = 255;
                            }
                            else { flg_auto = false; }
                            if (flg_draw_text == false)
                            {
                                //文章ウィンドウが非表示にならないモードの時は特殊表示OFF外しなし
                                if (DrawPagePass[int_draw_line].flg_txtwin == true) { flg_draw_text_win = true; }
                                flg_draw_text = true;
                            }

                            int_sub_state = 10;
                            PlaySound(1, 91);
                        }
                        else if (str_sel_left_click == "skip")
                        {
                            // skip toggles flg_skip and clears flg_auto on every press, so this
                            // path never leaves auto on beside a fresh skip.
                            if (flg_skip == false) { flg_skip = true; }
                            else { flg_skip = false; }
                            int_sub_state = 10;
                            PlaySound(1, 91);
                            flg_auto = false;
                        }
                        else if (str_sel_left_click == "chart")
                        {
                            // chart with flg_flag set goes to 7, a confirm state handled by the
                            // 3-9 branch; title and exit likewise go to 8 and 9, while chart with
                            // the flag clear closes the menu.
                            if (flg_flag == false)
                            {
                                int_sub_state = 19;
                                PlaySound(1, 95);
                            }
                            else
                            {
                                int_sub_state = 7;
                                PlaySound(1, 91);
                            }
                        }
                        else if (str_sel_left_click == "title")
                        {
                            int_sub_state = 8;
                            PlaySound(1, 91);
                        }
                        else if (str_sel_left_click == "exit")
                        {
                            int_sub_state = 9;
                            PlaySound(1, 91);
                        }
                        else
                        {
                            // Clicking with no row selected closes the menu, which makes a click
                            // outside the list act like right-click.
                            int_sub_state = 19;
                            PlaySound(1, 95);
                        }
                    }
                    else if ((flg_keys[(int)KEY.RETURN] == true) && (flg_keyskeep[(int)KEY.RETURN] == false))//ENTER
                    {
                        // Mirrors the left-click dispatch above; Enter selects whatever row the
                        // pointer is hovering, including one the arrow keys placed it on.
                        flg_keyskeep[(int)KEY.RETURN] = true;
                        if (str_sel_left_click == "save")
                        {
                            int_sub_state = 3;
                            int_sub_state += 8;
                            PlaySound(1, 91);
                        }
                        else if (str_sel_left_click == "load")
                        {
                            int_sub_state = 4;
                            int_sub_state += 8;
                            PlaySound(1, 91);
                        }
                        else if (str_sel_left_click == "config")
                        {
                            int_sub_state = 5;
                            int_sub_state += 8;
                            PlaySound(1, 91);
                        }
                        else if (str_sel_left_click == "karte")
                        {
                            if (flg_special == false)
                            {
                                int_sub_state = 19;
                                PlaySound(1, 95);
                            }
                            else
                            {
                                int_sub_state = 6;
                                int_sub_state += 8;
                                PlaySound(1, 91);
                            }
                        }
                        else if (str_sel_left_click == "display")
                        {
                            //文章ウィンドウが非表示にならないモードの時は特殊表示OFF外しなし
                            if (DrawPagePass[int_draw_line].flg_txtwin == true)
                            {
                                if (flg_draw_text_win == true) { flg_draw_text_win = false; }
                                else { flg_draw_text_win = true; }
                            }

                            if (flg_draw_text == true) { flg_draw_text = false; }
                            else { flg_draw_text = true; }
                            PlaySound(1, 91);
                        }
                        else if (str_sel_left_click == "auto")
                        {
                            if (flg_auto == false)
                            {
                                flg_auto = true;
                                int_alpha_auto = 255;
                            }
                            else { flg_auto = false; }

                            //特殊表示OFFで普通にオートを押された場合は特殊表示外しなし
                            if (flg_draw_text == false)
                            {
                                //文章ウィンドウが非表示にならないモードの時は特殊表示OFF外しなし
                                if (DrawPagePass[int_draw_line].flg_txtwin == true) { flg_draw_text_win = true; }
                                flg_draw_text = true;
                            }

                            int_sub_state = 10;
                            PlaySound(1, 91);
                        }
                        else if (str_sel_left_click == "skip")
                        {
                            if (flg_skip == false) { flg_skip = true; }
                            else { flg_skip = false; }
                            int_sub_state = 10;
                            PlaySound(1, 91);
                            flg_auto = false;
                        }
                        else if (str_sel_left_click == "chart")
                        {
                            if (flg_flag == false)
                            {
                                int_sub_state = 19;
                                PlaySound(1, 95);
                            }
                            else
                            {
                                int_sub_state = 7;
                                PlaySound(1, 91);
                            }
                        }
                        else if (str_sel_left_click == "title")
                        {
                            int_sub_state = 8;
                            PlaySound(1, 91);
                        }
                        else if (str_sel_left_click == "exit")
                        {
                            int_sub_state = 9;
                            PlaySound(1, 91);
                        }
                        else
                        {
                            int_sub_state = 19;
                            PlaySound(1, 95);
                        }
                    }
                    else
                    {
                        // The arrow keys do not set the selection directly: they move the system
                        // cursor onto the target row through Cursor.Position, and the hover loop
                        // picks that row up on the next call. X is the list's left edge plus 20
                        // scaled units.
                        int sl_posx;//X座標を一時保管
                        int sl_posy;//Y座標を一時保管
                        bool flg_seled;//カテゴリが選択されていたかの判定用フラグ
                        string[] sl_str;
                        if ((flg_keys[(int)KEY.UP] == true) && (flg_keyskeep[(int)KEY.UP] == false))//↑
                        {
                            flg_keyskeep[(int)KEY.UP] = true;
                            sl_posx = int_posx_left_click + (int)(20.0f * DX.dbl_zoom);
                            sl_posy = (int)(35.0f * DX.dbl_zoom);
                            adjust_posy = (int)(40.0f * DX.dbl_zoom);
                            sl_str = new string[10] { "save", "load", "config", "karte", "display", "auto", "skip", "chart", "title", "exit" };
                            flg_seled = false;

                            // Up: sl_posy starts at 9 rows and drops one row per unmatched index
                            // from 9 down to 2, so at index i it equals i*adjust_posy. At zoom 1.0
                            // that is y=40i, inside row i-1; for example skip (i=6) moves the
                            // cursor to y=240, on the auto row.
                            sl_posy = adjust_posy * 9;

                            //カーソルが持っているカテゴリ名を圧縮済みの文字列配列に含まれているカテゴリから見付ける
                            for (int i = sl_str.Length - 1; i > 0; i--)
                            {
                                //現在カーソルが持っているカテゴリか
                                if (str_sel_left_click == sl_str[i])
                                {
                                    //現在の行より1行前の場所カーソルを移動させる
                                    if (i == 0)//一番上 一番上からでキーを入力した場合は一番左下に行かせて終わりにする
                                    {
                                        sl_posy += adjust_posy * 9;
                                        Cursor.Position = MainForm.PointToScreen(new Point(sl_posx, sl_posy)); flg_seled = true; break;
                                    }
                                    else if (i == 4)//display
                                    {
                                        if (flg_special == true)//特殊表示なら
                                        {
                                            Cursor.Position = MainForm.PointToScreen(new Point(sl_posx, sl_posy)); flg_seled = true; break;
                                        }
                                        else//特殊表示モードではないなら
                                        {
                                            // From display (i=4) with flg_special clear, one extra
                                            // row up passes over karte: y=120 lands on config.
                                            sl_posy -= adjust_posy;//もう1行上に行かせて終わりにする
                                            Cursor.Position = MainForm.PointToScreen(new Point(sl_posx, sl_posy)); flg_seled = true; break;
                                        }
                                    }
                                    else if (i == 8)//時空図
                                    {
                                        if (flg_flag == true)//時空旅行機能がアクティブなら
                                        {
                                            Cursor.Position = MainForm.PointToScreen(new Point(sl_posx, sl_posy)); flg_seled = true; break;
                                        }
                                        else//時空旅行機能が無効ならば
                                        {
                                            // From title (i=8) with flg_flag clear, one extra row
                                            // up passes over chart: y=280 lands on skip.
                                            sl_posy -= adjust_posy;//もう1行上に行かせて終わりにする
                                            Cursor.Position = MainForm.PointToScreen(new Point(sl_posx, sl_posy)); flg_seled = true; break;
                                        }
                                    }
                                    else//その他は上に行かせて終わりにする
                                    {
                                        Cursor.Position = MainForm.PointToScreen(new Point(sl_posx, sl_posy)); flg_seled = true; break;
                                    }
                                }
                                else
                                {
                                    // The loop stops after index 1 and does not step there, so
                                    // after a full miss sl_posy is one row (40 at zoom 1.0); the
                                    // fallback then adds 9 rows to reach y=400, the exit row.
                                    // Index 0 is not visited, so save and an empty selection both
                                    // wrap to exit this way.
                                    if (i != 1) { sl_posy -= adjust_posy; }//一個上に補正
                                }
                            }
                            //カーソルを持たせていなければ一番下へ
                            if (flg_seled == false) { Cursor.Position = MainForm.PointToScreen(new Point(sl_posx, sl_posy + adjust_posy * 9)); }
                        }
                        else if ((flg_keys[(int)KEY.DOWN] == true) && (flg_keyskeep[(int)KEY.DOWN] == false))//↓
                        {
                            flg_keyskeep[(int)KEY.DOWN] = true;
                            sl_posx = int_posx_left_click + (int)(20.0f * DX.dbl_zoom);
                            sl_posy = (int)(35.0f * DX.dbl_zoom);
                            adjust_posy = (int)(40.0f * DX.dbl_zoom);
                            sl_str = new string[10] { "save", "load", "config", "karte", "display", "auto", "skip", "chart", "title", "exit" };
                            flg_seled = false;

                            //カーソルが持っているカテゴリ名を圧縮済みの文字列配列に含まれているカテゴリから見付ける
                            for (int i = 0; i < sl_str.Length; i++)
                            {
                                // Down: sl_posy starts at 35 scaled units and gains one row before
                                // each test, so at index i it is 35+40(i+1) at zoom 1.0, which
                                // lies inside row i+1; for example save (i=0) moves to y=75, on
                                // load.
                                sl_posy += adjust_posy;
                                //現在カーソルが持っているカテゴリか
                                if (str_sel_left_click == sl_str[i])
                                {
                                    //現在の行より1行後の場所カーソルを移動させる
                                    if (i == 2)//config
                                    {
                                        if (flg_special == true)//特殊表示なら
                                        {
                                            Cursor.Position = MainForm.PointToScreen(new Point(sl_posx, sl_posy)); flg_seled = true; break;
                                        }
                                        else//特殊表示モードではないなら
                                        {
                                            // config (i=2) with flg_special clear moves two rows,
                                            // to y=195 on display, passing over karte.
                                            sl_posy += adjust_posy;//もう1行下に行かせて終わりにする
                                            Cursor.Position = MainForm.PointToScreen(new Point(sl_posx, sl_posy)); flg_seled = true; break;
                                        }
                                    }
                                    else if (i == 6)//時空図
                                    {
                                        if (flg_flag == true)//時空旅行機能がアクティブなら
                                        {
                                            Cursor.Position = MainForm.PointToScreen(new Point(sl_posx, sl_posy)); flg_seled = true; break;
                                        }
                                        else//時空旅行機能が無効ならば
                                        {
                                            // skip (i=6) with flg_flag clear moves two rows, to
                                            // y=355 on title, passing over chart.
                                            sl_posy += adjust_posy;//もう1行下に行かせて終わりにする
                                            Cursor.Position = MainForm.PointToScreen(new Point(sl_posx, sl_posy)); flg_seled = true; break;
                                        }
                                    }
                                    else if (i == 9)//終了
                                    {
                                        // exit wraps to the first row at y=35 (zoom 1.0), on save;
                                        // the fallback after the loop uses the same y when nothing
                                        // is selected.
                                        sl_posy = (int)(35.0f * DX.dbl_zoom);
                                        Cursor.Position = MainForm.PointToScreen(new Point(sl_posx, sl_posy)); flg_seled = true; break;
                                    }
                                    else//その他は下に行かせて終わりにする
                                    {
                                        Cursor.Position = MainForm.PointToScreen(new Point(sl_posx, sl_posy)); flg_seled = true; break;
                                    }
                                }
                            }
                            //カーソルを持たせていなければ一番上へ
                            if (flg_seled == false) { Cursor.Position = MainForm.PointToScreen(new Point(sl_posx, (int)(35.0f * DX.dbl_zoom))); }
                        }
                    }
                }
                else if (int_sub_state >= 3 && int_sub_state <= 9)//サブ画面：セーブ確認～メニューに戻る確認
                {
                    // InputMessageBoxYESNO returns 0 while undecided, 1 for ×, right-click or
                    // Shift, and 2 for ○. 1 returns to the menu; 2 adds 8, so chart 7 becomes 15,
                    // title 8 becomes 16 and exit 9 becomes 17.
                    int result = InputMessageBoxYESNO();
                    if (result == 1) { int_sub_state = 2; }//○を押した
                    else if (result == 2) { int_sub_state += 8; }//×を押した
                }
                else if (int_sub_state == 19)//サブ画面終了
                {
                    if ((flg_click[1] == true) && (flg_clickkeep[1] == false))//右クリック
                    {
                        flg_clickkeep[1] = true;
                        int_sub_state = 1;
                        PlaySound(1, 94);
                    }
                    else if ((flg_keys[(int)KEY.SHIFT] == true) && (flg_keyskeep[(int)KEY.SHIFT] == false))//Shift
                    {
                        flg_keyskeep[(int)KEY.SHIFT] = true;
                        int_sub_state = 1;
                        PlaySound(1, 94);
                    }
                }
            }
            else if (int_sub_state >= 20 && int_sub_state <= 29)
            {
                // While browsing, right-click, Shift, left-click or Enter each leave to state 0
                // and restore flg_draw_text; these exits play no sound.
                if (int_sub_state == 21)//履歴画面エントリー
                {
                    if ((flg_click[1] == true) && (flg_clickkeep[1] == false))//右クリック
                    {
                        flg_clickkeep[1] = true;
                        flg_draw_text = true;
                        int_sub_state = 0;
                    }
                    else if ((flg_keys[(int)KEY.SHIFT] == true) && (flg_keyskeep[(int)KEY.SHIFT] == false))//Shift
                    {
                        flg_keyskeep[(int)KEY.SHIFT] = true;
                        flg_draw_text = true;
                        int_sub_state = 0;
                    }
                    else if ((flg_click[0] == true) && (flg_clickkeep[0] == false))//左クリック
                    {
                        flg_clickkeep[0] = true;
                        flg_draw_text = true;
                        int_sub_state = 0;
                    }
                    else if ((flg_keys[(int)KEY.RETURN] == true) && (flg_keyskeep[(int)KEY.RETURN] == false))//ENTER
                    {
                        flg_keyskeep[(int)KEY.RETURN] = true;
                        flg_draw_text = true;
                        int_sub_state = 0;
                    }
                    else if (flg_wheel[0] == true)//↑
                    {
                        // Wheel flags are cleared rather than latched, and int_wheel_cnt counts
                        // each consumed notch. int_transit_page indexes TransitPage and is held
                        // within 0 to Length-1.
                        flg_wheel[0] = false;
                        int_wheel_cnt[0]++;
                        int_transit_page--;
                        if (int_transit_page < 0)//経過済みページより上に行った場合
                        {
                            int_transit_page = 0;//0を保持
                            // Reaching the top shows notice state 22 only once: int_sub_state_keep
                            // is set to 21 here and to 22 when the notice is dismissed, after
                            // which scrolling past the top only clamps while it stays 22.
                            if (int_sub_state_keep != 22)//メッセージ表示中以外
                            {
                                int_sub_state_keep = 21;
                                int_sub_state = 22;//メッセージ
                                PlaySound(1, 103);
                            }
                        }
                    }
                    else if (flg_wheel[1] == true)//↓
                    {
                        flg_wheel[1] = false;
                        int_wheel_cnt[1]++;
                        int_transit_page++;
                        // Scrolling past the last page clamps to it and leaves the history view
                        // with sound 100; for example with 5 pages, page 4 plus one notch becomes
                        // 5, is set back to 4 and the state goes to 0.
                        if (int_transit_page >= TransitPage.Length)//順に送りすぎた場合は現在進行しているページ番号に補正して処理を終う
                        {
                            int_transit_page = TransitPage.Length - 1;
                            flg_draw_text = true;
                            int_sub_state = 0;
                            PlaySound(1, 100);
                        }
                    }
                    else if ((flg_keys[(int)KEY.PRIOR] == true) && (flg_keyskeep[(int)KEY.PRIOR] == false))//PgUp
                    {
                        // PgUp and PgDn repeat the wheel-up and wheel-down branches but use the
                        // keep latch instead of clearing a wheel flag.
                        flg_keyskeep[(int)KEY.PRIOR] = true;
                        int_transit_page--;
                        if (int_transit_page < 0)//経過済みページより上に行った場合
                        {
                            int_transit_page = 0;//0を保持
                            if (int_sub_state_keep != 22)//メッセージ表示中以外
                            {
                                int_sub_state_keep = 21;
                                int_sub_state = 22;//メッセージ
                                PlaySound(1, 103);
                            }
                        }
                    }
                    else if ((flg_keys[(int)KEY.NEXT] == true) && (flg_keyskeep[(int)KEY.NEXT] == false))//PgDn
                    {
                        flg_keyskeep[(int)KEY.NEXT] = true;
                        int_transit_page++;
                        if (int_transit_page >= TransitPage.Length)//順に送りすぎた場合は現在進行しているページ番号に補正して処理を終う
                        {
                            int_transit_page = TransitPage.Length - 1;
                            flg_draw_text = true;
                            int_sub_state = 0;
                            PlaySound(1, 100);
                        }
                    }
                }
                else if (int_sub_state == 22 || int_sub_state == 23)//上限到達画面：下限到達画面
                {
                    //戻りフラグが上がっているか
                    if (InputMessageBoxSimple() > 0)
                    {
                        // Any InputMessageBoxSimple result above 0 dismisses the notice. Coming
                        // from browsing (keep 21) it returns to state 21 and marks keep as 22;
                        // otherwise it goes to state 0.
                        if (int_sub_state_keep == 21)
                        {
                            int_sub_state_keep = 22;
                            int_sub_state = 21;//履歴画面に戻す
                        }
                        else
                        {
                            int_sub_state = 0;//シーンを終了させて処理を終わる
                        }
                    }
                }
            }
        }

        /**
       *@brief	キー入力処理：簡易メッセージボックス
       */
        private static int InputMessageBoxSimple()
        {
            // Returns 0 when nothing was pressed, otherwise a code for the input: 1 left-click, 2
            // Enter, 3 right-click, 4 Shift, 5 wheel down, 6 PgDn. They are checked in that order,
            // so only the first is consumed per call; wheel up and PgUp are not accepted. Each
            // accepted input plays sound 92.
            int result = 0;

            if ((flg_click[0] == true) && (flg_clickkeep[0] == false))//左クリック
            {
                flg_clickkeep[0] = true;
                result = 1;
                PlaySound(1, 92);
            }
            else if ((flg_keys[(int)KEY.RETURN] == true) && (flg_keyskeep[(int)KEY.RETURN] == false))//ENTER
            {
                flg_keyskeep[(int)KEY.RETURN] = true;
                result = 2;
                PlaySound(1, 92);
            }
            else if ((flg_click[1] == true) && (flg_clickkeep[1] == false))//右クリック
            {
                flg_clickkeep[1] = true;
                result = 3;
                PlaySound(1, 92);
            }
            else if ((flg_keys[(int)KEY.SHIFT] == true) && (flg_keyskeep[(int)KEY.SHIFT] == false))//Shift
            {
                flg_keyskeep[(int)KEY.SHIFT] = true;
                result = 4;
                PlaySound(1, 92);
            }
            else if (flg_wheel[1] == true)//↓
            {
                flg_wheel[1] = false;
                int_wheel_cnt[1]++;
                result = 5;
                PlaySound(1, 92);
            }
            else if ((flg_keys[(int)KEY.NEXT] == true) && (flg_keyskeep[(int)KEY.NEXT] == false))//PgDn
            {
                flg_keyskeep[(int)KEY.NEXT] = true;
                result = 6;
                PlaySound(1, 92);
            }

            return result;
        }

        /**
        *@brief	キー入力処理：YESNOメッセージボックス
        */
        private static int InputMessageBoxYESNO()
        {
            // Result codes: 0 undecided, 1 back or ×, 2 ○. str_sel_mes carries the hovered button
            // between calls and is recomputed from the pointer on every call.
            int result = 0;

            // Called ahead of the hover test, which reads int_mouse_posx and int_mouse_posy.
            GetPointerPosition();

            //座標計算
            int mes_posx = (int)(640.0f * DX.dbl_zoom) - 175;
            // The dialog corner is the scaled screen centre minus fixed offsets, and the button
            // offsets and sizes are not scaled. At zoom 1.0: mes_posx 465, mes_posy 285, ○ spans x
            // 527-629, × spans x 653-755, both y 385-412.
            int mes_posy = (int)(360.0f * DX.dbl_zoom) - 75;
            int base_posx1 = mes_posx + 62;
            int base_posx2 = mes_posx + 188;
            int base_posy = mes_posy + 100;
            int check_sizey = 27;
            int check_sizex = 102;

            //カーソルで判定
            if (int_mouse_posx >= base_posx1 && int_mouse_posx <= base_posx1 + check_sizex &&
                int_mouse_posy >= base_posy && int_mouse_posy <= base_posy + check_sizey)
            {
                // The hover sound plays only when the hovered button changes.
                if (str_sel_mes != "○") { PlaySound(1, 90); }
                str_sel_mes = "○";
            }
            else if (int_mouse_posx >= base_posx2 && int_mouse_posx <= base_posx2 + check_sizex &&
                     int_mouse_posy >= base_posy && int_mouse_posy <= base_posy + check_sizey)
            {
                if (str_sel_mes != "×") { PlaySound(1, 90); }
                str_sel_mes = "×";
            }
            else { str_sel_mes = ""; }

            if ((flg_click[1] == true) && (flg_clickkeep[1] == false))//右クリック
            {
                // Right-click and Shift cancel whatever is hovered and clear the selection.
                flg_clickkeep[1] = true;
                PlaySound(1, 92);
                str_sel_mes = "";
                result = 1;//戻る
            }
            else if ((flg_keys[(int)KEY.SHIFT] == true) && (flg_keyskeep[(int)KEY.SHIFT] == false))//Shift
            {
                flg_keyskeep[(int)KEY.SHIFT] = true;
                PlaySound(1, 92);
                str_sel_mes = "";
                result = 1;//戻る
            }
            else if ((flg_click[0] == true) && (flg_clickkeep[0] == false))//左クリック
            {
                // With no button hovered the click is consumed and result stays 0; the Enter
                // branch behaves the same.
                flg_clickkeep[0] = true;
                if (str_sel_mes == "○") { PlaySound(1, 91); result = 2; }
                else if (str_sel_mes == "×") { PlaySound(1, 92); result = 1; }
            }
            else if ((flg_keys[(int)KEY.RETURN] == true) && (flg_keyskeep[(int)KEY.RETURN] == false))//ENTER
            {
                flg_keyskeep[(int)KEY.RETURN] = true;
                if (str_sel_mes == "○") { PlaySound(1, 91); result = 2; }
                else if (str_sel_mes == "×") { PlaySound(1, 92); result = 1; }
            }
            else if ((flg_keys[(int)KEY.LEFT] == true) && (flg_keyskeep[(int)KEY.LEFT] == false))//←
            {
                //座標再計算
                mes_posx = (int)(640.0f * DX.dbl_zoom) - 175;
                // Left and Right recompute the same coordinates and move the cursor to the centre
                // of a button, 51 and 13 from its corner; at zoom 1.0 the ○ centre is (578, 398)
                // and the × centre is (704, 398). The new hover is read on the next call.
                mes_posy = (int)(360.0f * DX.dbl_zoom) - 75;
                base_posx1 = mes_posx + 62;
                base_posx2 = mes_posx + 188;
                base_posy = mes_posy + 100;
                check_sizey = 27;
                check_sizex = 102;

                flg_keyskeep[(int)KEY.LEFT] = true;
                // Left swaps between the two buttons and picks ○ when nothing is hovered.
                if (str_sel_mes == "○")
                {
                    Cursor.Position = MainForm.PointToScreen(new Point(base_posx2 + check_sizex / 2, base_posy + check_sizey / 2));
                }
                else if (str_sel_mes == "×")
                {
                    Cursor.Position = MainForm.PointToScreen(new Point(base_posx1 + check_sizex / 2, base_posy + check_sizey / 2));
                }
                else if (str_sel_mes == "")
                {
                    Cursor.Position = MainForm.PointToScreen(new Point(base_posx1 + check_sizex / 2, base_posy + check_sizey / 2));
                }
            }
            else if ((flg_keys[(int)KEY.RIGHT] == true) && (flg_keyskeep[(int)KEY.RIGHT] == false))//→
            {
                //座標再計算
                mes_posx = (int)(640.0f * DX.dbl_zoom) - 175;
                mes_posy = (int)(360.0f * DX.dbl_zoom) - 75;
                base_posx1 = mes_posx + 62;
                base_posx2 = mes_posx + 188;
                base_posy = mes_posy + 100;
                check_sizey = 27;
                check_sizex = 102;

                flg_keyskeep[(int)KEY.RIGHT] = true;
                // Right also swaps between the buttons; it differs from Left only with nothing
                // hovered, where it picks ×.
                if (str_sel_mes == "○")
                {
                    Cursor.Position = MainForm.PointToScreen(new Point(base_posx2 + check_sizex / 2, base_posy + check_sizey / 2));
                }
                else if (str_sel_mes == "×")
                {
                    Cursor.Position = MainForm.PointToScreen(new Point(base_posx1 + check_sizex / 2, base_posy + check_sizey / 2));
                }
                else if (str_sel_mes == "")
                {
                    Cursor.Position = MainForm.PointToScreen(new Point(base_posx2 + check_sizex / 2, base_posy + check_sizey / 2));
                }
            }

            return result;
        }

        /**
        *@brief	キー入力処理：コメントメッセージボックス
        */
        private static string InputMessageBoxComment()
        {
            // Returns an empty string until the single ○ button is confirmed, then the text of
            // TBcomment; empty text becomes one space so a confirmed blank comment can still be
            // told apart from no decision.
            string result = "";

            GetPointerPosition();

            //座標計算
            int mes_posx = (int)(640.0f * DX.dbl_zoom) - 175;
            int mes_posy = (int)(360.0f * DX.dbl_zoom) - 75;
            // The ○ button sits 224 right of the dialog corner; at zoom 1.0 it spans x 689-791 and
            // y 385-412.
            int base_posx = mes_posx + 224;
            int base_posy = mes_posy + 100;
            int check_sizey = 27;
            int check_sizex = 102;

            //カーソルで判定
            if (int_mouse_posx >= base_posx && int_mouse_posx <= base_posx + check_sizex &&
                int_mouse_posy >= base_posy && int_mouse_posy <= base_posy + check_sizey)
            {
                if (str_sel_mes != "○") { PlaySound(1, 90); }
                str_sel_mes = "○";
            }
            else { str_sel_mes = ""; }

            //左クリック
            if ((flg_click[0] == true) && (flg_clickkeep[0] == false))
            {
                // A left-click off the button is consumed and returns the empty string.
                flg_clickkeep[0] = true;
                if (str_sel_mes == "○")
                {
                    PlaySound(1, 91);
                    result = TBcomment.Text;
                    if (result == "") { result = " "; }
                }
            }
            //ENTER
            else if ((flg_keys[(int)KEY.RETURN] == true) && (flg_keyskeep[(int)KEY.RETURN] == false))
            {
                flg_keyskeep[(int)KEY.RETURN] = true;

                if (str_sel_mes == "○")
                {
                    PlaySound(1, 91);
                    result = TBcomment.Text;
                    if (result == "") { result = " "; }
                }
                else
                {
                    // Enter with the pointer off the button moves the cursor to the button's
                    // centre, so a second Enter confirms.
                    Cursor.Position = MainForm.PointToScreen(new Point(base_posx + check_sizex / 2, base_posy + check_sizey / 2));
                }
            }

            return result;
        }

        /**
        *@brief	プログラム終了（アセットの解放）
        */
        private static void ProcEnd()
        {
            // Disposal runs only when int_state is at least 910. Every array slot is null-checked,
            // so empty slots are skipped; textures, fonts and the sprite are disposed before
            // device_3d.
            if (int_state >= 910)
            {
                //テクスチャを破棄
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
                //フォントを破棄
                for (int i = 0; i < DX.font.Length; i++)
                {
                    if (DX.font[i] != null)
                    {
                        DX.font[i].Dispose();
                    }
                }
                //スプライトを破棄
                if (DX.sprite != null)
                {
                    DX.sprite.Dispose();
                }
                //DirectXを破棄
                if (DX.device_3d != null)
                {
                    DX.device_3d.Dispose();
                }
                //SEを破棄
                for (int i = 0; i < DX.se.Length; i++)
                {
                    if (DX.se[i] != null)
                    {
                        DX.se[i].Dispose();
                        // Only the SE and BGM slots are set to null after Dispose; texture, font,
                        // sprite and device references stay as they were.
                        DX.se[i] = null;
                    }
                }
                //BGMを破棄
                for (int i = 0; i < DX.bgm.Length; i++)
                {
                    if (DX.bgm[i] != null)
                    {
                        DX.bgm[i].Dispose();
                        DX.bgm[i] = null;
                    }
                }
            }
            // Set whether or not the disposal block ran.
            int_state = 999;
        }

        /**
        *@brief	文章エフェクトを監視し動作を管理
        */
        private static void EffText()
        {
            //文章エフェクトがCの場合、文字終了処理が終わっているか確認してから入力を再開させる
            //Sの場合入れず、全体効果のを待ってから入力を再開させる
            if (DrawPagePass[int_draw_line].str_txt_eff != "")
            {
                // For a C-prefixed effect other than CO, flg_can_input follows flg_end_eff_text,
                // so input stays blocked until the text effect finishes. The empty-string check
                // above keeps Substring from running on "".
                if (DrawPagePass[int_draw_line].str_txt_eff.Substring(0, 1) == "C")
                {
                    if (DrawPagePass[int_draw_line].str_txt_eff != "CO")
                    {
                        if (flg_end_eff_text == true) { flg_can_input = true; }
                        else { flg_can_input = false; }
                    }
                }
            }

            //止める場合、指定された秒数を消費するまで処理を止める
            if (DrawPagePass[int_draw_line].str_stop_sec != "" && flg_end_eff_text_stop == false)
            {
                //10 = 約1秒
                if (int_cycle_text_eff_stop == 0)
                {
                    //何秒止めるか判定
                    if (DrawPagePass[int_draw_line].str_stop_sec == "S1") { int_cycle_text_eff_stop = 12; }
                    else if (DrawPagePass[int_draw_line].str_stop_sec == "S2") { int_cycle_text_eff_stop = 24; }
                    else if (DrawPagePass[int_draw_line].str_stop_sec == "S3") { int_cycle_text_eff_stop = 36; }
                    else if (DrawPagePass[int_draw_line].str_stop_sec == "S4") { int_cycle_text_eff_stop = 48; }
                    else if (DrawPagePass[int_draw_line].str_stop_sec == "S5") { int_cycle_text_eff_stop = 60; }
                    else if (DrawPagePass[int_draw_line].str_stop_sec == "S6") { int_cycle_text_eff_stop = 72; }
                    else if (DrawPagePass[int_draw_line].str_stop_sec == "S7") { int_cycle_text_eff_stop = 84; }
                    else if (DrawPagePass[int_draw_line].str_stop_sec == "S8") { int_cycle_text_eff_stop = 96; }
                    else if (DrawPagePass[int_draw_line].str_stop_sec == "S9") { int_cycle_text_eff_stop = 108; }
                    else if (DrawPagePass[int_draw_line].str_stop_sec == "SA") { int_cycle_text_eff_stop = 120; }
                    else if (DrawPagePass[int_draw_line].str_stop_sec == "SB") { int_cycle_text_eff_stop = 180; }
                    else if (DrawPagePass[int_draw_line].str_stop_sec == "SC") { int_cycle_text_eff_stop = 240; }
                    // On the first pass the code becomes a target count (S1-S9 give 12 to 108 in
                    // steps of 12, SA 120, SB 180, SC 240) and the call returns, so nothing below
                    // runs during the stop.
                    return;//処理を終わる
                }
                else
                {
                    // int_cycle_text_eff_stop_cnt is compared here, not advanced. For example S3
                    // sets 36; each call returns until the counter reaches 36, then the target
                    // resets to 0 and flg_end_eff_text_stop keeps this block from running again.
                    if (int_cycle_text_eff_stop_cnt >= int_cycle_text_eff_stop)
                    {
                        int_cycle_text_eff_stop = 0;
                        flg_end_eff_text_stop = true;
                    }
                    else { return; }//処理を終わる
                }
            }

            //背景描画を行う行を超えていたら効果を終わらせる
            if (DrawPagePass[int_draw_line].flg_draw_line == false)
            {
                // When the current line has flg_draw_line clear, all three effect-end flags are
                // forced so the later checks treat every effect as finished. GetNextLine is called
                // on the line, then int_draw_line is stepped back by one, not below 0.
                flg_end_eff_text = true;
                flg_end_eff_bgi = true;
                flg_end_eff_cha = true;//タイムワープボタン対策
                GetNextLine(int_draw_line);
                int_draw_line -= 1;
                if (int_draw_line < 0) { int_draw_line = 0; }
            }

            //途中で効果を終了させるor文字を強制的に最後まで表示する
            if (DrawPagePass[int_draw_line].str_txt_eff == "RI" && flg_end_eff_text == false)
            {
                // RI reveals the whole line at once and marks the text effect done; the flag test
                // makes this happen only once.
                int_draw_char = DrawPagePass[int_draw_line].str_txt.Length;
                flg_end_eff_text = true;
            }

            //文はエフェクトで文字追加処理
            if (DrawPagePass[int_draw_line].str_txt_eff == "FI" ||
                DrawPagePass[int_draw_line].str_txt_eff == "FA" ||
                DrawPagePass[int_draw_line].str_txt_eff == "CI" ||
                DrawPagePass[int_draw_line].str_txt_eff == "CA")
            {
                // Fade-in effects show every character at once and raise alpha_text by 20 each
                // time int_cycle_text_eff_fi_cnt reaches int_cycle_text_eff_fi. From 0 that runs
                // 20, 40, and so on up to 240, then 260 is clamped to 255 on the 13th step, which
                // ends the effect.
                int_draw_char = DrawPagePass[int_draw_line].str_txt.Length;
                if (int_cycle_text_eff_fi_cnt >= int_cycle_text_eff_fi)
                {
                    int_cycle_text_eff_fi_cnt = 0;//リセット

                    DrawInfo.alpha_text += 20;//アルファ加算
                    if (DrawInfo.alpha_text >= 255)
                    {
                        DrawInfo.alpha_text = 255;
                        flg_end_eff_text = true;
                    }

                    // State 221 never writes int_text_alpha; the block below follows the same
                    // rule.
                    if (int_state != 221) { int_text_alpha[int_draw_line] = DrawInfo.alpha_text; }//保管用
                }
            }
            else//フェードインより上にすると別のエフェクトで固定されなかった値を保管しないといけない
            {
                // In state 220 a line without a fade-in is drawn at full alpha.
                if (int_state == 220) { DrawInfo.alpha_text = 255; }//履歴からページ戻る場合の対策
            }

            //履歴画面の場合は表示画面の値を参照、それ以外は保管用の値から取る
            if (int_state != 221)
            {
                // While int_alpha_back is non-zero every stored line alpha and alpha_text become
                // 255 minus it; for example 100 gives 155 on all lines. State 231 forces full
                // alpha instead.
                if (int_alpha_back != 0)//早戻し処理中背景を暗くする
                {
                    for (int i = 0; i < int_text_alpha.Length; i++)
                    {
                        int_text_alpha[i] = 255 - int_alpha_back;
                    }
                    DrawInfo.alpha_text = 255 - int_alpha_back;//表示に使う値は常に最新の値を使用する
                }
                else if (int_state == 231) { DrawInfo.alpha_text = 255; }

                // Outside state 221 the current line's stored alpha always follows alpha_text.
                int_text_alpha[int_draw_line] = DrawInfo.alpha_text;//保管用
            }


            //文文字出力エフェクトで速度早いなら切り替えチェックを無視して1にする
            if (DrawPagePass[int_draw_line].str_txt_eff != "")
            {
                // The second character of the effect code picks the reveal interval: Q sets
                // int_cycle_text to 5 and D sets it to 1 while the effect runs. The prior value is
                // saved into int_cycle_text_keep while that is still -1, and put back once
                // flg_end_eff_text is set.
                if (DrawPagePass[int_draw_line].str_txt_eff.Substring(1, 1) == "Q")
                {
                    if (int_cycle_text_keep == (-1)) { int_cycle_text_keep = int_cycle_text; }//エフェクト時間を保持

                    if (flg_end_eff_text == true) { int_cycle_text = int_cycle_text_keep; }//処理終わりで元に戻す
                    else { int_cycle_text = 5; } //5fに1文字追加
                }
                //文は文出力エフェクトで速度が遅いなら切り替えチェックを無視して-にする
                else if (DrawPagePass[int_draw_line].str_txt_eff.Substring(1, 1) == "D")
                {
                    if (int_cycle_text_keep == (-1)) { int_cycle_text_keep = int_cycle_text; }//エフェクト時間を保持

                    if (flg_end_eff_text == true) { int_cycle_text = int_cycle_text_keep; }//処理終わりで元に戻す
                    else { int_cycle_text = 1; } //1fに1文字追加
                }
            }

            //チェックを超えたかのチェック
            if (int_cycle_text_cnt >= int_cycle_text)
            {
                // One reveal step happens each time int_cycle_text_cnt reaches int_cycle_text. An
                // unfinished effect adds one character per step; once all characters are shown it
                // ends only when alpha_text has reached 255, so a running fade keeps it open.
                int_cycle_text_cnt = 0;//リセット

                //エフェクトがなかったら無条件で処理を終わらせる。スキップでも終わる
                if ((DrawPagePass[int_draw_line].str_txt_eff == "" || DrawPagePass[int_draw_line].str_txt_eff == "FO" || DrawPagePass[int_draw_line].str_txt_eff == "CO")
                     && int_text_sp == 0)
                {
                    // An empty, FO or CO effect finishes on the first step, but only while
                    // int_text_sp is 0; otherwise such a line reveals one character per step.
                    flg_end_eff_text = true;
                }

                //文章エフェクトが終わっているなら
                if (flg_end_eff_text == true)
                {
                    // Forces a full reveal, so a finish by RI, fade or the rule above leaves no
                    // partly drawn text.
                    int_draw_char = DrawPagePass[int_draw_line].str_txt.Length;//文章が全て表示された状態にする
                    //クリックフラグがONじゃなければ0の時に次の行にいく
                    if (DrawPagePass[int_draw_line].flg_click == false)
                    {
                        // Lines without flg_click advance on their own, but only with no sub
                        // screen open (int_sub_state 0) and with background and character effects
                        // finished too.
                        if (int_sub_state == 0 && flg_end_eff_bgi == true && flg_end_eff_cha == true) { GetNextLine(int_draw_line); }
                    }
                }
                else //進行中
                {
                    //文を1文字ずつ追加
                    if (int_draw_char < DrawPagePass[int_draw_line].str_txt.Length) { int_draw_char++; }
                    else if (DrawInfo.alpha_text >= 255) flg_end_eff_text = true;//文追加を超えて1文字加算を超えないか
                }
            }

            //文進行マークチェックを超えたかのチェック
            if (int_cycle_next_mark_cnt >= int_cycle_next_mark)
            {
                // The next-page mark cycles through frames 0 to 5 and wraps, and only advances
                // after the text effect has finished.
                int_cycle_next_mark_cnt = 0;//リセット

                if (flg_end_eff_text == true)
                {
                    int_draw_next_mark++;
                    if (int_draw_next_mark >= 6) { int_draw_next_mark = 0; }
                }
            }
        }

        /**
        *@brief	文章最後のページ効果が区切りエフェクトの場合：フェードアウト効果
        */
        private static void EffPageEnd()
        {
            //文章最後のページ効果を調査し、フェードアウト効果の場合入力を受け付けないように止める
            for (int i = 0; i < DrawPagePass.Length; i++)
            {
                // Only the first non-null line whose effect is CO or CA is looked at; if there is
                // one, input stays blocked until the page fade-out finishes, and the break ignores
                // later matches.
                if (DrawPagePass[i] == null) { continue; }
                else if (DrawPagePass[i].str_txt_eff == "CO" || DrawPagePass[i].str_txt_eff == "CA")
                {
                    if (flg_end_eff_text_fo == true) { flg_can_input = true; }
                    else { flg_can_input = false; }
                    break;
                }
            }

            //ループ
            if (int_cycle_text_eff_fo_cnt >= int_cycle_text_eff_fo)
            {
                int_cycle_text_eff_fo_cnt = 0;//リセット

                int checkend = 0;//fo終わったページ判定用
                for (int i = 0; i < int_draw_line + 1; i++)
                {
                    //文章は非表示状態なら問答無用で文はアルファを0で固定し、加算処理はしない
                    if (flg_text_fo[i] == false)
                    {
                        int_text_alpha[i] = 0;
                        checkend += 1;
                    }
                    else
                    {

                        //foがついているアルファ値を減らす
                        int_text_alpha[i] -= 20;
                        if (int_text_alpha[i] <= 0)
                        {
                            int_text_alpha[i] = 0;
                            checkend += 1;
                        }
                    }
                }

                // checkend counts lines at 0; the fade counts as finished only when all
                // int_draw_line+1 lines are counted.
                if (checkend > int_draw_line) { flg_end_eff_text_fo = true; }

                //処理が終わったらシーン切り替え
                if (flg_end_eff_text_fo == true)
                {
                    // On completion int_state becomes 220 with int_state_keep set to 221, and
                    // GetNextLine is called on the current line.
                    int_state_keep = 221;
                    int_state = 220;
                    GetNextLine(int_draw_line);
                }
            }
        }

        /**
        *@brief	背景を監視し動作を管理
        */
        private static void EffBGI()
        {
            //背景切替処理（背景、背景エフェクト、BGM、SE・・・）
            bool flg_eff_bgi_cng = false;
            // Both helpers run on every call, in separate statements, so the change fade and the
            // same-background effect both progress each call; flg_end_eff_bgi is set only when
            // both report done.
            string str_eff_bgi_cng = DrawPagePass[int_draw_line].str_bgi_chng_eff;
            flg_eff_bgi_cng = EffBGI_Change(str_eff_bgi_cng);

            //背景効果処理（背景効果：グラデーションなど２枚で単色だったものを合成する処理、文章が移るとき小さく。全面など画面揺れ・・・）
            bool flg_eff_bgi_same = false;
            string str_eff_bgi_same = DrawPagePass[int_draw_line].str_bgi_same_eff;
            flg_eff_bgi_same = EffBGI_Same(str_eff_bgi_same);

            //切り替え時処理か効果がなにか起きていたら判定し処理を終わる
            if (flg_eff_bgi_cng == true && flg_eff_bgi_same == true) { flg_end_eff_bgi = true; }
        }

        /**
        *@brief	背景切り替え処理
        */
        private static bool EffBGI_Change(string eff)
        {
            // Returns true once the background change has reached full alpha, and false while it
            // is still fading in.
            bool flg_eff_bgi_cng = false;

            //今回の行で切り替える場合は問答無用で即切り替え
            if (eff == "QI")
            {
                // QI jumps to full alpha on the line where it appears, with no fade.
                DrawInfo.alpha_bgi = 255;
                flg_eff_bgi_cng = true;
            }
            else if (flg_end_eff_bgi == false)
            {
                //チェックを超えたかのチェック
                if (int_cycle_bgi_cng_cnt >= int_cycle_bgi_cng)
                {
                    int_cycle_bgi_cng_cnt = 0;//リセット
                    // Gains 7 each time int_cycle_bgi_cng_cnt reaches int_cycle_bgi_cng; from 0 it
                    // passes 255 on the 37th step (259), which is clamped and reported as done.
                    DrawInfo.alpha_bgi += 7;//アルファ加算
                }

                if (DrawInfo.alpha_bgi > 255)
                {
                    DrawInfo.alpha_bgi = 255;
                    flg_eff_bgi_cng = true;
                }
            }
            else
            {
                // Once flg_end_eff_bgi is set, alpha is held at 255 and the change counts as done.
                DrawInfo.alpha_bgi = 255;
                flg_eff_bgi_cng = true;
            }

            return flg_eff_bgi_cng;
        }

        /**
        *@brief	背景エフェクト処理
        */
        private static bool EffBGI_Same(string eff)
        {
            // Codes are matched with IndexOf, so QI or FI anywhere in the string picks the first
            // branch, and that test runs before the QO/FO test. Any other code that is not exactly
            // SHK, the empty one included, reports done at once.
            bool flg_eff_bgi_same = false;

            //下に背景を写す
            if (eff.IndexOf("QI") >= 0 || eff.IndexOf("FI") >= 0)
            {
                flg_eff_bgi_same = EffBGI_MultiplicationOn(eff);
            }
            //下に写していた背景を消す
            else if (eff.IndexOf("QO") >= 0 || eff.IndexOf("FO") >= 0)
            {
                flg_eff_bgi_same = EffBGI_MultiplicationOff(eff);
            }
            //画面を揺らす
            else if (eff == "SHK")
            {
                // SHK runs shk_cnt from 0 to 59 and reports done at 60. At multiples of 6 posx_shk
                // gets a new offset, at the other multiples of 3 it is reset to 0, and on counts
                // in between it keeps its last value.
                if (flg_end_eff_bgi == false)
                {
                    //画面が右に動くフレーム数かの判定
                    if (DrawInfo.shk_cnt % 3 == 0)
                    {
                        if (DrawInfo.shk_cnt % 6 == 0)//画面が左に動くフレーム数かの判定
                        {
                            // The loop only matches shk equal to shk_cnt, so this is a single
                            // evaluation for the current count.
                            for (int shk = 0; shk < 60; shk++)
                            {
                                if (DrawInfo.shk_cnt == shk)
                                {
                                    double calc = 128.0f * DX.dbl_zoom;
                                    // calc works out to 128*zoom*(1 - shk/60), shrinking toward 0,
                                    // and is negated at multiples of 12, so the offset alternates
                                    // sides. At zoom 1.0: shk 0 gives -128, 6 gives 115, 12 gives
                                    // -102, 18 gives 90.
                                    if (shk > 0) { calc -= calc / Convert.ToDouble(60.0f / shk); }
                                    if (shk % 12 == 0) { calc *= -1.0f; }
                                    DrawInfo.posx_shk = Convert.ToInt16(calc);
                                }
                            }
                        }
                        else { DrawInfo.posx_shk = 0; }//リセット
                    }

                    //処理終了チェック
                    DrawInfo.shk_cnt++;
                    // Ten offsets are applied, at counts 0 to 54, before the effect reports done.
                    if (DrawInfo.shk_cnt >= 60) { flg_eff_bgi_same = true; }
                }
                else
                {
                    // With the background effect already finished, the shake offset is held at 0
                    // and false is returned; flg_end_eff_bgi is already set in this case, so
                    // EffBGI needs nothing more.
                    DrawInfo.posx_shk = 0;//リセット
                }
            }
            else
            {
                flg_eff_bgi_same = true;
            }

            return flg_eff_bgi_same;
        }

    }
}
