/*
 * Reads the per-frame mouse, wheel and key flags and moves int_sub_state through the in-game menu,
 * its yes/no confirmations, and the page-by-page transition text. A press is taken only once: the
 * code checks a down flag against its keep flag, then sets the keep flag when it uses the press,
 * so a held button fires a single time. Wheel flags are cleared instead and counted in
 * int_wheel_cnt. InputKeysSub hands confirmation states to InputMessageBoxYESNO and transition
 * notices to InputMessageBoxSimple, and turns their integer results into new states;
 * InputMessageBoxComment returns typed text to its caller. Hit boxes and pointer jumps scale base
 * coordinates through DX.dbl_zoom, and the two name converters translate between script names and
 * real file names using shared parallel tables.
 */
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.DirectSound;
using System.Drawing;
using System.Windows.Forms;

namespace ad4
{
    public partial class Program
    {
        //=========================================================
        //
        //                  メニュー
        //
        //=========================================================

        /// <summary>
        /// メニューキー処理
        /// </summary>
        private static void InputKeysSub()
        {
            // Menu states are found by range, so every state from Wait through CancelSelect in
            // SequenceSub is handled in this branch. The enumeration's order must keep Select,
            // CursorSetSelectLeft, the yes/no states and CancelSelect inside that span.
            if (int_sub_state >= (int)SequenceSub.Wait & int_sub_state <= (int)SequenceSub.CancelSelect)
            {
                //選択
                if (int_sub_state == (int)SequenceSub.Select)
                {
                    // Right button or right Shift switches Select to CancelSelect. The keep flag
                    // is set at once so the CancelSelect branch does not read the same press on
                    // the next frame and switch straight back to Select.
                    if (flg_click[(int)EnumMouse.Right] & !flg_clickkeep[(int)EnumMouse.Right])
                    {//マウスの右ボタン
                        flg_clickkeep[(int)EnumMouse.Right] = true;
                        int_sub_state = (int)SequenceSub.CancelSelect;
                        PlaySound(1, SoundNo.Cancel);
                    }
                    else if (flg_keys[(int)EnumKey.RShift] & !flg_keyskeep[(int)EnumKey.RShift])
                    {//RSHIFTキー
                        flg_keyskeep[(int)EnumKey.RShift] = true;
                        int_sub_state = (int)SequenceSub.CancelSelect;
                        PlaySound(1, SoundNo.Cancel);
                    }
                }//マウスカーソル位置から選択ステートにする
                else if (int_sub_state == (int)SequenceSub.CursorSetSelectLeft)
                {
                    // Hit-tests ten menu rows. Each row is int_lh tall, the first starts 17 scaled
                    // pixels down, and all reach from the left edge stored in int_posx_left_click
                    // to the scaled 1280. At zoom 1.0, row i covers y from 17+40i to 57+40i, so a
                    // pointer at y=100 lies in row 2 and selects config.
                    int int_lh = ConvWinSize_ItoI(40);
                    bool flg_sel = false;
                    int int_posx = int_posx_left_click;
                    int int_sizex = ConvWinSize_ItoI(1280);
                    int int_posy = ConvWinSize_ItoI(17);
                    int int_sizey = int_posy + int_lh;
                    for (int i = 0; i < 10; i++)
                    {
                        // Both edges are inclusive, so a y on the border shared by two rows
                        // matches the upper row, because the loop breaks at the first hit.
                        if (int_mouse_posx >= int_posx & int_mouse_posx <= int_sizex & (int_mouse_posy >= int_posy & int_mouse_posy <= int_sizey))
                        {
                            if (i == 0)
                            {
                                // The hover sound plays only when the selection changes, not on
                                // every frame the pointer rests on the same row.
                                if (str_sel_left_click != "save") PlaySound(1, SoundNo.MenuSelectLeft);
                                str_sel_left_click = "save";
                                flg_sel = true;
                                break;
                            }
                            else if (i == 1)
                            {
                                if (str_sel_left_click != "load") PlaySound(1, SoundNo.MenuSelectLeft);
                                str_sel_left_click = "load";
                                flg_sel = true;
                                break;
                            }
                            else if (i == 2)
                            {
                                if (str_sel_left_click != "config") PlaySound(1, SoundNo.MenuSelectLeft);
                                str_sel_left_click = "config";
                                flg_sel = true;
                                break;
                            }
                            else if (i == 3 & flg_special == true)
                            {
                                // Row 3 counts only while flg_special is set. Otherwise no branch
                                // matches for that row, the loop runs on without a hit, and the
                                // selection is cleared below.
                                if (str_sel_left_click != "karte") PlaySound(1, SoundNo.MenuSelectLeft);
                                str_sel_left_click = "karte";
                                flg_sel = true;
                                break;
                            }
                            else if (i == 4)
                            {
                                if (str_sel_left_click != "display") PlaySound(1, SoundNo.MenuSelectLeft);
                                str_sel_left_click = "display";
                                flg_sel = true;
                                break;
                            }
                            else if (i == 5)
                            {
                                if (str_sel_left_click != "auto") PlaySound(1, SoundNo.MenuSelectLeft);
                                str_sel_left_click = "auto";
                                flg_sel = true;
                                break;
                            }
                            else if (i == 6)
                            {
                                if (str_sel_left_click != "skip") PlaySound(1, SoundNo.MenuSelectLeft);
                                str_sel_left_click = "skip";
                                flg_sel = true;
                                break;
                            }
                            else if (i == 7 & flg_flag == true)
                            {
                                // Row 7 counts only while flg_flag is set; with the flag off, a
                                // pointer over it selects nothing.
                                if (str_sel_left_click != "chart") PlaySound(1, SoundNo.MenuSelectLeft);
                                str_sel_left_click = "chart";
                                flg_sel = true;
                                break;
                            }
                            else if (i == 8)
                            {
                                if (str_sel_left_click != "title") PlaySound(1, SoundNo.MenuSelectLeft);
                                str_sel_left_click = "title";
                                flg_sel = true;
                                break;
                            }
                            else if (i == 9)
                            {
                                if (str_sel_left_click != "exit") PlaySound(1, SoundNo.MenuSelectLeft);
                                str_sel_left_click = "exit";
                                flg_sel = true;
                                break;
                            }
                        }
                        // Both bounds advance together, so each pass tests the next row down.
                        int_posy += int_lh;
                        int_sizey += int_lh;
                    }
                    // Clearing the selection when no row is hit makes a later click or Return fall
                    // into the default case and cancel the menu.
                    if (flg_sel == false) str_sel_left_click = "";//全部範囲外だったら


                    // The selection is refreshed before the buttons are read, so a click acts on
                    // the row under the pointer in this same frame.
                    if (flg_click[(int)EnumMouse.Right] & !flg_clickkeep[(int)EnumMouse.Right])
                    {//マウスの右ボタン
                        flg_clickkeep[(int)EnumMouse.Right] = true;
                        int_sub_state = (int)SequenceSub.CancelSelect;
                        PlaySound(1, SoundNo.Cancel);
                    }
                    else if (flg_keys[(int)EnumKey.RShift] & !flg_keyskeep[(int)EnumKey.RShift])
                    {//RSHIFTキー
                        flg_keyskeep[(int)EnumKey.RShift] = true;
                        int_sub_state = (int)SequenceSub.CancelSelect;
                        PlaySound(1, SoundNo.Cancel);
                    }
                    else if (flg_click[(int)EnumMouse.Left] & !flg_clickkeep[(int)EnumMouse.Left])
                    {//マウスの左ボタン
                        flg_clickkeep[(int)EnumMouse.Left] = true;
                        // Each confirmable item moves to its own yes/no state, which is handled
                        // later through InputMessageBoxYESNO. display, auto and skip act at once
                        // with no confirmation.
                        switch (str_sel_left_click)
                        {
                            case "save":
                                int_sub_state = (int)SequenceSub.SaveYOrN;
                                PlaySound(1, SoundNo.Decision);
                                break;
                            case "load":
                                int_sub_state = (int)SequenceSub.LoadYOrN;
                                PlaySound(1, SoundNo.Decision);
                                break;
                            case "config":
                                int_sub_state = (int)SequenceSub.ConfigYOrN;
                                PlaySound(1, SoundNo.Decision);
                                break;
                            case "karte":
                                // karte checks flg_special again here; when the flag is off, the
                                // press cancels instead of opening the dialog.
                                if (flg_special == false)
                                {
                                    int_sub_state = (int)SequenceSub.CancelSelect;
                                    PlaySound(1, SoundNo.Cancel);
                                }
                                else
                                {
                                    int_sub_state = (int)SequenceSub.KarteYOrN;
                                    PlaySound(1, SoundNo.Decision);
                                }
                                break;
                            case "display":
                                // display toggles the text layer. It toggles the text window too,
                                // but only when the current DrawPagePass entry has one. The state
                                // is left unchanged, so the menu stays in CursorSetSelectLeft.
                                if (DrawPagePass[int_draw_line].flg_txtwin == true)
                                {
                                    if (flg_draw_text_win == true) flg_draw_text_win = false;
                                    else flg_draw_text_win = true;
                                }
                                if (flg_draw_text == true) flg_draw_text = false;
                                else flg_draw_text = true;
                                PlaySound(1, SoundNo.Decision);
                                break;
                            case "auto":
                                // Turning auto on resets int_alpha_auto to 255. Either way, text
                                // hidden by display is shown again before returning to the game,
                                // so auto does not resume with the text hidden.
                                if (flg_auto == false) { flg_auto = true; int_alpha_auto = 255; }
                                else flg_auto = false;

                                if (flg_draw_text == false)
                                {
                                    if (DrawPagePass[int_draw_line].flg_txtwin == true) flg_draw_text_win = true;
                                    flg_draw_text = true;
                                }
                                int_sub_state = (int)SequenceSub.ReturnGame;
                                PlaySound(1, SoundNo.Decision);
                                break;
                            case "skip":
                                // Skip is toggled and auto is always switched off, so choosing
                                // skip here cannot leave both modes on.
                                if (flg_skip == false) flg_skip = true;
                                else flg_skip = false;
                                int_sub_state = (int)SequenceSub.ReturnGame;
                                PlaySound(1, SoundNo.Decision);
                                flg_auto = false;
                                break;
                            case "chart":
                                // chart checks flg_flag again, in the same way karte checks
                                // flg_special.
                                if (flg_flag == false)
                                {
                                    int_sub_state = (int)SequenceSub.CancelSelect;
                                    PlaySound(1, SoundNo.Cancel);
                                }
                                else
                                {
                                    int_sub_state = (int)SequenceSub.ChartYOrN;
                                    PlaySound(1, SoundNo.Decision);
                                }
                                break;
                            case "title":
                                int_sub_state = (int)SequenceSub.TitleYOrN;
                                PlaySound(1, SoundNo.Decision);
                                break;
                            case "exit":
                                int_sub_state = (int)SequenceSub.ExitYOrN;
                                PlaySound(1, SoundNo.Decision);
                                break;
                            default:
                                // An empty selection, meaning a click outside every row, cancels
                                // the menu with the cancel sound.
                                int_sub_state = (int)SequenceSub.CancelSelect;
                                PlaySound(1, SoundNo.Cancel);
                                break;
                        }
                    }
                    else if (flg_keys[(int)EnumKey.Return] & !flg_keyskeep[(int)EnumKey.Return])
                    {//RETURNキー
                        // Return runs the same dispatch as the left button on whatever row
                        // str_sel_left_click holds. The arrow-key branches below choose that row
                        // by moving the real pointer.
                        flg_keyskeep[(int)EnumKey.Return] = true;
                        switch (str_sel_left_click)
                        {
                            case "save":
                                int_sub_state = (int)SequenceSub.SaveYOrN;
                                PlaySound(1, SoundNo.Decision);
                                break;
                            case "load":
                                int_sub_state = (int)SequenceSub.LoadYOrN;
                                PlaySound(1, SoundNo.Decision);
                                break;
                            case "config":
                                int_sub_state = (int)SequenceSub.ConfigYOrN;
                                PlaySound(1, SoundNo.Decision);
                                break;
                            case "karte":
                                if (flg_special == false)
                                {
                                    int_sub_state = (int)SequenceSub.CancelSelect;
                                    PlaySound(1, SoundNo.Cancel);
                                }
                                else
                                {
                                    int_sub_state = (int)SequenceSub.KarteYOrN;
                                    PlaySound(1, SoundNo.Decision);
                                }
                                break;
                            case "display":
                                if (DrawPagePass[int_draw_line].flg_txtwin == true)
                                {
                                    if (flg_draw_text_win == true) flg_draw_text_win = false;
                                    else flg_draw_text_win = true;
                                }
                                if (flg_draw_text == true) flg_draw_text = false;
                                else flg_draw_text = true;
                                PlaySound(1, SoundNo.Decision);
                                break;
                            case "auto":
                                if (flg_auto == false) { flg_auto = true; int_alpha_auto = 255; }
                                else flg_auto = false;

                                if (flg_draw_text == false)
                                {
                                    if (DrawPagePass[int_draw_line].flg_txtwin == true) flg_draw_text_win = true;
                                    flg_draw_text = true;
                                }

                                int_sub_state = (int)SequenceSub.ReturnGame;
                                PlaySound(1, SoundNo.Decision);
                                break;
                            case "skip":
                                if (flg_skip == false) flg_skip = true;
                                else flg_skip = false;
                                int_sub_state = (int)SequenceSub.ReturnGame;
                                PlaySound(1, SoundNo.Decision);
                                flg_auto = false;
                                break;
                            case "chart":
                                if (flg_flag == false)
                                {
                                    int_sub_state = (int)SequenceSub.CancelSelect;
                                    PlaySound(1, SoundNo.Cancel);
                                }
                                else
                                {
                                    int_sub_state = (int)SequenceSub.ChartYOrN;
                                    PlaySound(1, SoundNo.Decision);
                                }
                                break;
                            case "title":
                                int_sub_state = (int)SequenceSub.TitleYOrN;
                                PlaySound(1, SoundNo.Decision);
                                break;
                            case "exit":
                                int_sub_state = (int)SequenceSub.ExitYOrN;
                                PlaySound(1, SoundNo.Decision);
                                break;
                            default:
                                int_sub_state = (int)SequenceSub.CancelSelect;
                                PlaySound(1, SoundNo.Cancel);
                                break;
                        }
                    }//カーソルを上下に動かす
                    else if (flg_keys[(int)EnumKey.Up] & !flg_keyskeep[(int)EnumKey.Up])
                    {
                        // Up moves the system mouse pointer, not the selection; the next frame's
                        // hit-test then selects the row the pointer lands on. A y of int_lh*k
                        // falls inside row k-1: at zoom 1.0, y=160 lies in row 3, which spans 137
                        // to 177.
                        flg_keyskeep[(int)EnumKey.Up] = true;
                        int_posx = int_posx_left_click + ConvWinSize_ItoI(20);
                        int_posy = ConvWinSize_ItoI(35);
                        int_lh = ConvWinSize_ItoI(40);
                        string[] str_menus = { "save", "load", "config", "karte", "display", "auto", "skip", "chart", "title", "exit" };
                        const int int_limited_index = 10;
                        string[] str_menus_full = new string[int_limited_index];
                        for (int i = 0; i < int_limited_index; i++)
                            str_menus_full[i] = str_menus[i];
                        bool flg_cursor_set = false;
                        // Starts at int_lh*9, inside row 8. That is the target when exit is
                        // selected. The loop then steps one row up for each item it passes while
                        // walking from exit toward load.
                        int_posy = int_lh * 9;//一番下の項目からカウント
                        // The loop stops before index 0, so save is never matched here. When save
                        // is selected, or nothing is, the pointer wraps to the bottom row after
                        // the loop.
                        for (int i = str_menus_full.Length - 1; i > 0; --i)
                        {
                            if (str_sel_left_click == str_menus_full[i])
                            {
                                // The item above display is karte. When flg_special hides karte,
                                // one extra step lands on config: at zoom 1.0, y goes from 160 to
                                // 120, inside row 2.
                                if (i == 4)
                                {//aboveが回想かアイコンのとき
                                    if (flg_special == false)
                                    {//回想アイコンがなかったら
                                        int_posy -= int_lh;
                                        Cursor.Position = MainForm.PointToScreen(new Point(int_posx, int_posy));
                                        flg_cursor_set = true;
                                        break;
                                    }
                                    else
                                    {
                                        Cursor.Position = MainForm.PointToScreen(new Point(int_posx, int_posy));
                                        flg_cursor_set = true;
                                        break;
                                    }
                                }
                                else if (i == 8)
                                {//aboveがチャートかコレクションアイコンのとき
                                    // The item above title is chart. When flg_flag hides chart,
                                    // the pointer goes one more row up, to skip.
                                    if (flg_flag == false)
                                    {//チャートアイコンがなかったら
                                        int_posy -= int_lh;
                                        Cursor.Position = MainForm.PointToScreen(new Point(int_posx, int_posy));
                                        flg_cursor_set = true;
                                        break;
                                    }
                                    else
                                    {
                                        Cursor.Position = MainForm.PointToScreen(new Point(int_posx, int_posy));
                                        flg_cursor_set = true;
                                        break;
                                    }
                                }
                                else
                                {
                                    Cursor.Position = MainForm.PointToScreen(new Point(int_posx, int_posy));
                                    flg_cursor_set = true;
                                    break;
                                }
                            }
                            else if (i != 1) int_posy -= int_lh;
                        }
                        // With save or nothing selected, the pointer wraps to exit: at zoom 1.0,
                        // 40 + 360 = 400, inside row 9 (377 to 417).
                        if (flg_cursor_set == false) Cursor.Position = MainForm.PointToScreen(new Point(int_posx, int_posy + (int_lh * 9)));
                    }//カーソルを上下に動かす
                    else if (flg_keys[(int)EnumKey.Down] & !flg_keyskeep[(int)EnumKey.Down])
                    {
                        // Down walks from the top and adds int_lh before each comparison, so the
                        // pointer lands one row below the selected item. At zoom 1.0, save gives
                        // 35 + 40 = 75, inside row 1 (57 to 97).
                        flg_keyskeep[(int)EnumKey.Down] = true;
                        int_posx = int_posx_left_click + ConvWinSize_ItoI(20);
                        int_posy = ConvWinSize_ItoI(35);
                        int_lh = ConvWinSize_ItoI(40);
                        string[] str_menus = { "save", "load", "config", "karte", "display", "auto", "skip", "chart", "title", "exit" };
                        const int int_limited_index = 10;
                        string[] str_menus_full = new string[int_limited_index];
                        for (int i = 0; i < int_limited_index; i++)
                            str_menus_full[i] = str_menus[i];
                        bool flg_cursor_set = false;

                        for (int i = 0; i < str_menus_full.Length; ++i)
                        {
                            int_posy += int_lh;
                            if (str_sel_left_click == str_menus_full[i])
                            {
                                // The item below config is karte. When flg_special hides it, one
                                // more step lands on display, at y=195 for zoom 1.0.
                                if (i == 2)
                                {//まだ下があるとき
                                    if (flg_special == false)
                                    {//回想アイコンがなかったら
                                        int_posy += int_lh;
                                        Cursor.Position = MainForm.PointToScreen(new Point(int_posx, int_posy));
                                        flg_cursor_set = true;
                                        break;
                                    }
                                    else
                                    {
                                        Cursor.Position = MainForm.PointToScreen(new Point(int_posx, int_posy));
                                        flg_cursor_set = true;
                                        break;
                                    }
                                }
                                else if (i == 6)
                                {//下がチャートアイコンのとき
                                    // The item below skip is chart. When flg_flag hides it, the
                                    // pointer jumps on to title, at y=355 for zoom 1.0.
                                    if (flg_flag == false)
                                    {//チャートアイコンがなかったら
                                        int_posy += int_lh;
                                        Cursor.Position = MainForm.PointToScreen(new Point(int_posx, int_posy));
                                        flg_cursor_set = true;
                                        break;
                                    }
                                    else
                                    {
                                        Cursor.Position = MainForm.PointToScreen(new Point(int_posx, int_posy));
                                        flg_cursor_set = true;
                                        break;
                                    }
                                }
                                else if (i == 9)
                                {//一番下の項目のとき
                                    // From exit, the pointer wraps to the top row at the scaled
                                    // 35.
                                    int_posy = ConvWinSize_ItoI(35);
                                    Cursor.Position = MainForm.PointToScreen(new Point(int_posx, int_posy));
                                    flg_cursor_set = true;
                                    break;
                                }
                                else
                                {
                                    Cursor.Position = MainForm.PointToScreen(new Point(int_posx, int_posy));
                                    flg_cursor_set = true;
                                    break;
                                }
                            }
                        }
                        // With nothing selected, the pointer goes to save at the top.
                        if (flg_cursor_set == false) Cursor.Position = MainForm.PointToScreen(new Point(int_posx, ConvWinSize_ItoI(35)));
                    }
                }
                else if (int_sub_state >= (int)SequenceSub.SaveYOrN & int_sub_state <= (int)SequenceSub.ExitYOrN)
                {
                    // InputMessageBoxYESNO returns 0 while undecided, 1 for no or cancel, and 2
                    // for yes. No returns to the menu. Yes adds 8, so SequenceSub must place each
                    // action state exactly eight entries after its yes/no state, from SaveYOrN
                    // through ExitYOrN.
                    int int_mes = InputMessageBoxYESNO();
                    switch (int_mes)
                    {
                        case 0: break;
                        case 1: int_sub_state = (int)SequenceSub.CursorSetSelectLeft; break;
                        case 2: int_sub_state += 8; break;
                        default: break;
                    }
                }
                else if (int_sub_state == (int)SequenceSub.CancelSelect)
                {
                    // CancelSelect goes back to Select only on right button or right Shift; this
                    // branch ignores every other input.
                    if (flg_click[(int)EnumMouse.Right] & !flg_clickkeep[(int)EnumMouse.Right])
                    {//マウスの右ボタン
                        flg_clickkeep[(int)EnumMouse.Right] = true;
                        int_sub_state = (int)SequenceSub.Select;
                        PlaySound(1, SoundNo.Cancel2);
                    }
                    else if (flg_keys[(int)EnumKey.RShift] & !flg_keyskeep[(int)EnumKey.RShift])
                    {//RSHIFTキー
                        flg_keyskeep[(int)EnumKey.RShift] = true;
                        int_sub_state = (int)SequenceSub.Select;
                        PlaySound(1, SoundNo.Cancel2);
                    }
                }
            }
            else if (int_sub_state >= (int)SequenceSub.TransitBegin & int_sub_state <= (int)SequenceSub.TransitEnd)
            {// 遷移型
                //フェーズ進行中
                if (int_sub_state == (int)SequenceSub.Transit)
                {
                    // While transition text is being read, right button, right Shift, left button
                    // and Return all end reading the same way: text drawing is turned back on and
                    // the state goes to Wait.
                    if (flg_click[(int)EnumMouse.Right] & !flg_clickkeep[(int)EnumMouse.Right])
                    {//マウスの右ボタン
                        flg_clickkeep[(int)EnumMouse.Right] = true;
                        flg_draw_text = true;
                        int_sub_state = (int)SequenceSub.Wait;
                    }
                    else if (flg_keys[(int)EnumKey.RShift] & !flg_keyskeep[(int)EnumKey.RShift])
                    {//RSHIFTキー
                        flg_keyskeep[(int)EnumKey.RShift] = true;
                        flg_draw_text = true;
                        int_sub_state = (int)SequenceSub.Wait;
                    }
                    else if (flg_click[(int)EnumMouse.Left] & !flg_clickkeep[(int)EnumMouse.Left])
                    {
                        flg_clickkeep[(int)EnumMouse.Left] = true;
                        flg_draw_text = true;
                        int_sub_state = (int)SequenceSub.Wait;
                    }//RETURNキー
                    else if (flg_keys[(int)EnumKey.Return] & !flg_keyskeep[(int)EnumKey.Return])
                    {
                        flg_keyskeep[(int)EnumKey.Return] = true;
                        flg_draw_text = true;
                        int_sub_state = (int)SequenceSub.Wait;
                    }//ホイールを回す(上に)
                    else if (flg_wheel[(int)EnumMouse.Wheel_Up] == true)
                    {
                        // Wheel flags are one-off events, not held states, so they are cleared and
                        // counted here rather than paired with a keep flag.
                        flg_wheel[(int)EnumMouse.Wheel_Up] = false;
                        int_wheel_cnt[(int)EnumMouse.Wheel_Up]++;
                        int_transit_page--;
                        // Scrolling above page 0 stays on page 0 and raises the notice box once.
                        // int_sub_state_keep records that the box came from Transit. After the box
                        // closes, int_sub_state_keep holds TransitMessageBox, so further scrolling
                        // up no longer reopens it.
                        if (int_transit_page < 0)
                        {
                            int_transit_page = 0;
                            if (int_sub_state_keep != (int)SequenceSub.TransitMessageBox)
                            {
                                int_sub_state_keep = (int)SequenceSub.Transit;
                                int_sub_state = (int)SequenceSub.TransitMessageBox;
                            }
                        }
                    }//ホイールを回す(下に)
                    else if (flg_wheel[(int)EnumMouse.Wheel_Down] == true)
                    {
                        flg_wheel[(int)EnumMouse.Wheel_Down] = false;
                        int_wheel_cnt[(int)EnumMouse.Wheel_Down]++;
                        int_transit_page++;
                        // Scrolling past the last entry of TransitPage stays on that entry and
                        // ends reading, just like a confirm press.
                        if (int_transit_page >= TransitPage.Length)
                        {
                            int_transit_page = TransitPage.Length - 1;
                            flg_draw_text = true;
                            int_sub_state = (int)SequenceSub.Wait;
                        }
                    }//ページアップ(PageUp)キー
                    else if (flg_keys[(int)EnumKey.PageUp] & !flg_keyskeep[(int)EnumKey.PageUp])
                    {
                        // PageUp and PageDown repeat the wheel logic, but use keep flags so each
                        // key press moves one page.
                        flg_keyskeep[(int)EnumKey.PageUp] = true;
                        int_transit_page--;
                        if (int_transit_page < 0)
                        {
                            int_transit_page = 0;
                            if (int_sub_state_keep != (int)SequenceSub.TransitMessageBox)
                            {
                                int_sub_state_keep = (int)SequenceSub.Transit;
                                int_sub_state = (int)SequenceSub.TransitMessageBox;
                            }
                        }
                    }//ページダウン(PageDown)キー
                    else if (flg_keys[(int)EnumKey.PageDown] & !flg_keyskeep[(int)EnumKey.PageDown])
                    {
                        flg_keyskeep[(int)EnumKey.PageDown] = true;
                        int_transit_page++;
                        if (int_transit_page >= TransitPage.Length)
                        {
                            int_transit_page = TransitPage.Length - 1;
                            flg_draw_text = true;
                            int_sub_state = (int)SequenceSub.Wait;
                        }
                    }
                }
                else if (int_sub_state == (int)SequenceSub.TransitMessageBox | int_sub_state == (int)SequenceSub.TransitMessageBox + 1)
                {
                    // Both TransitMessageBox and the state right after it are handled here. Any
                    // nonzero result from InputMessageBoxSimple closes the box. It goes back to
                    // Transit when the box was raised by scrolling, and on to Wait otherwise.
                    int int_mes = InputMessageBoxSimple();
                    if (int_mes > 0)
                    {
                        if (int_sub_state_keep == (int)SequenceSub.Transit)
                        {
                            int_sub_state_keep = (int)SequenceSub.TransitMessageBox;
                            int_sub_state = (int)SequenceSub.Transit;
                        }
                        else int_sub_state = (int)SequenceSub.Wait;
                    }
                }
            }
        }

        //=========================================================
        //
        //                  メッセージボックス
        //
        //=========================================================

        //シンプルメッセージボックス(OK)
        /// <returns>押されたボタン</returns>
        private static int InputMessageBoxSimple()
        {
            // Reports the first new input found, in a fixed priority order: 1 left button, 2
            // Return, 3 right button, 4 right Shift, 5 wheel down, 6 PageDown, and 0 for none.
            // Only the reported input has its keep flag set or its wheel flag cleared.
            int int_return = 0;
            if (flg_click[(int)EnumMouse.Left] & !flg_clickkeep[(int)EnumMouse.Left])
            {
                flg_clickkeep[(int)EnumMouse.Left] = true;
                int_return = 1;
            }
            else if (flg_keys[(int)EnumKey.Return] & !flg_keyskeep[(int)EnumKey.Return])
            {
                flg_keyskeep[(int)EnumKey.Return] = true;
                int_return = 2;
            }
            else if (flg_click[(int)EnumMouse.Right] & !flg_clickkeep[(int)EnumMouse.Right])
            {
                flg_clickkeep[(int)EnumMouse.Right] = true;
                int_return = 3;
            }
            else if (flg_keys[(int)EnumKey.RShift] & !flg_keyskeep[(int)EnumKey.RShift])
            {
                flg_keyskeep[(int)EnumKey.RShift] = true;
                int_return = 4;
            }
            else if (flg_wheel[(int)EnumMouse.Wheel_Down] == true)
            {
                flg_wheel[(int)EnumMouse.Wheel_Down] = false;
                int_wheel_cnt[(int)EnumMouse.Wheel_Down]++;
                int_return = 5;
            }//ページダウン(PageDown)キー
            else if (flg_keys[(int)EnumKey.PageDown] & !flg_keyskeep[(int)EnumKey.PageDown])
            {
                flg_keyskeep[(int)EnumKey.PageDown] = true;
                int_return = 6;
            }
            return int_return;
        }

        //メッセージボックスYESNO
        /// <returns>押されたボタン</returns>
        private static int InputMessageBoxYESNO()
        {
            // Each call refreshes the pointer, hover mark and buttons, so the caller polls it once
            // per frame until it returns nonzero: 0 undecided, 1 no or cancel, 2 yes.
            int int_return = 0;
            GetPointerPosition();//マウスカーソルの位置を取得して設定する

            // The dialog is anchored at the scaled screen centre (640, 360) minus a fixed 175 and
            // 75, and the button offsets and sizes are not scaled. At zoom 1.0, yes spans x 527 to
            // 629 and no spans x 653 to 755, both at y 385 to 412.
            int posx = (int)(640 * DX.dbl_zoom) - 175;
            int posy = (int)(360 * DX.dbl_zoom) - 75;
            int posx_yes = posx + 62;
            int posx_no = posx + 188;
            int posy_btn = posy + 100;
            int size_y = 27;
            int size_x = 102;


            // str_sel_mes holds ○ while the pointer is over yes, × while it is over no, and an
            // empty string over neither. The hover sound plays only when this changes.
            if (int_mouse_posx >= posx_yes & int_mouse_posx <= posx_yes + size_x & (int_mouse_posy >= posy_btn & int_mouse_posy <= posy_btn + size_y))
            {//はいのところ
                if (str_sel_mes != "○") PlaySound(1, SoundNo.MenuSelectLeft);
                str_sel_mes = "○";
            }
            else if (int_mouse_posx >= posx_no & int_mouse_posx <= posx_no + size_x & (int_mouse_posy >= posy_btn & int_mouse_posy <= posy_btn + size_y))
            {//いいえのところ
                if (str_sel_mes != "×") PlaySound(1, SoundNo.MenuSelectLeft);
                str_sel_mes = "×";
            }
            else str_sel_mes = "";


            // Right button or right Shift always answer no, whatever is hovered, and clear the
            // hover mark.
            if (flg_click[(int)EnumMouse.Right] & !flg_clickkeep[(int)EnumMouse.Right])
            {//マウスの右ボタン
                flg_clickkeep[(int)EnumMouse.Right] = true;
                PlaySound(1, SoundNo.MessageCancel);
                str_sel_mes = "";
                int_return = 1;
            }
            else if (flg_keys[(int)EnumKey.RShift] & !flg_keyskeep[(int)EnumKey.RShift])
            {//RSHIFTキー
                flg_keyskeep[(int)EnumKey.RShift] = true;
                PlaySound(1, SoundNo.MessageCancel);
                str_sel_mes = "";
                int_return = 1;
            }
            else if (flg_click[(int)EnumMouse.Left] & !flg_clickkeep[(int)EnumMouse.Left])
            {//マウスの左ボタン
                // A click over neither button uses up the press but returns 0, so the dialog stays
                // open.
                flg_clickkeep[(int)EnumMouse.Left] = true;
                switch (str_sel_mes)
                {
                    case "○": PlaySound(1, SoundNo.Decision); int_return = 2; break;
                    case "×": PlaySound(1, SoundNo.MessageCancel); int_return = 1; break;
                }
            }
            else if (flg_keys[(int)EnumKey.Return] & !flg_keyskeep[(int)EnumKey.Return])
            {//RETURNキー
                // Return behaves like the left button: it needs the pointer to be over a button
                // first.
                flg_keyskeep[(int)EnumKey.Return] = true;
                switch (str_sel_mes)
                {
                    case "○": PlaySound(1, SoundNo.Decision); int_return = 2; break;
                    case "×": PlaySound(1, SoundNo.MessageCancel); int_return = 1; break;
                }
            }//カーソルを左右に動かす
            else if (flg_keys[(int)EnumKey.Left] & !flg_keyskeep[(int)EnumKey.Left])
            {
                // Left and Right each move the pointer to the centre of the other button; yes's
                // centre is 578,398 at zoom 1.0. With nothing hovered, Left picks yes and Right
                // picks no. The hover mark itself changes on the next call, when the hit-test sees
                // the moved pointer.
                flg_keyskeep[(int)EnumKey.Left] = true;

                posx = (int)(640 * DX.dbl_zoom) - 175;
                posy = (int)(360 * DX.dbl_zoom) - 75;
                posx_yes = posx + 62;
                posx_no = posx + 188;
                posy_btn = posy + 100;
                size_y = 27;
                size_x = 102;

                if (str_sel_mes == "○")
                {
                    Cursor.Position = MainForm.PointToScreen(new Point(posx_no + (size_x / 2), posy_btn + (size_y / 2)));
                }
                else if (str_sel_mes == "×")
                {
                    Cursor.Position = MainForm.PointToScreen(new Point(posx_yes + (size_x / 2), posy_btn + (size_y / 2)));
                }
                else if (str_sel_mes == "")
                {
                    Cursor.Position = MainForm.PointToScreen(new Point(posx_yes + (size_x / 2), posy_btn + (size_y / 2)));
                }
            }//カーソルを左右に動かす
            else if (flg_keys[(int)EnumKey.Right] & !flg_keyskeep[(int)EnumKey.Right])
            {
                flg_keyskeep[(int)EnumKey.Right] = true;

                posx = (int)(640 * DX.dbl_zoom) - 175;
                posy = (int)(360 * DX.dbl_zoom) - 75;
                posx_yes = posx + 62;
                posx_no = posx + 188;
                posy_btn = posy + 100;
                size_y = 27;
                size_x = 102;

                if (str_sel_mes == "○")
                {
                    Cursor.Position = MainForm.PointToScreen(new Point(posx_no + (size_x / 2), posy_btn + (size_y / 2)));
                }
                else if (str_sel_mes == "×")
                {
                    Cursor.Position = MainForm.PointToScreen(new Point(posx_yes + (size_x / 2), posy_btn + (size_y / 2)));
                }
                else if (str_sel_mes == "")
                {
                    Cursor.Position = MainForm.PointToScreen(new Point(posx_no + (size_x / 2), posy_btn + (size_y / 2)));
                }
            }

            return int_return;
        }

        private static string InputMessageBoxComment()
        {
            // Returns the text of TBcomment when the single OK button is confirmed, and an empty
            // string otherwise. A confirmed empty comment is returned as one space, so the caller
            // can tell it apart from no answer yet.
            string str_return = "";
            GetPointerPosition();//マウスカーソルの位置を取得して設定する

            int posx = (int)(640 * DX.dbl_zoom) - 175;
            int posy = (int)(360 * DX.dbl_zoom) - 75;
            // The OK button sits 224 unscaled pixels right of the anchor; at zoom 1.0 it covers x
            // 689 to 791 and y 385 to 412.
            int posx_btn = posx + 224;
            int posy_btn = posy + 100;
            int size_y = 27;
            int size_x = 102;


            if (int_mouse_posx >= posx_btn & int_mouse_posx <= posx_btn + size_x & (int_mouse_posy >= posy_btn & int_mouse_posy <= posy_btn + size_y))
            {//はいのところ
                if (str_sel_mes != "○") PlaySound(1, SoundNo.MenuSelectLeft);
                str_sel_mes = "○";
            }
            else  str_sel_mes = "";

            // A click away from the button uses up the press without effect.
            if (flg_click[(int)EnumMouse.Left] & !flg_clickkeep[(int)EnumMouse.Left])
            {//マウスの左ボタン
                flg_clickkeep[(int)EnumMouse.Left] = true;
                switch (str_sel_mes)
                {
                    case "○":
                        PlaySound(1, SoundNo.Decision);
                        str_return = TBcomment.Text;
                        if (str_return == "") str_return = " ";
                        break;
                }
            }
            else if (flg_keys[(int)EnumKey.Return] & !flg_keyskeep[(int)EnumKey.Return])
            {//RETURNキー
                flg_keyskeep[(int)EnumKey.Return] = true;
                switch (str_sel_mes)
                {
                    case "○":
                        PlaySound(1, SoundNo.Decision);
                        str_return = TBcomment.Text;
                        if (str_return == "") str_return = " ";
                        break;
                    default:
                        // Return with the pointer off the button moves the pointer to the button's
                        // centre, so a second Return confirms.
                        Cursor.Position = MainForm.PointToScreen(new Point(posx_btn + (size_x / 2), posy_btn + (size_y / 2)));
                        break;
                }
            }

            return str_return;
        }

        #region ウィンドウサイズ変換

        //Intをコンバート
        /// <param name="val">変換したい値</param>
        /// <returns>変換後の値</returns>
        private static int ConvWinSize_ItoI(int val)
        {
            // Scales a base-layout value by DX.dbl_zoom and truncates toward zero: 17 at zoom 1.5
            // is 25.5 and returns 25. The menu adds several such rounded parts, so an edge can be
            // a pixel off from scaling the whole sum once.
            return (int)(val * DX.dbl_zoom);
        }
        //Intをコンバート
        /// <param name="val">変換したい値</param>
        /// <returns>変換後の値</returns>
        private static double ConvWinSize_ItoD(int val)
        {
            // Keeps the fraction: 17 at zoom 1.5 returns 25.5.
            return (double)(val * DX.dbl_zoom);
        }
        //Doubleをコンバート
        /// <param name="val">変換したい値</param>
        /// <returns>変換後の値</returns>
        private static int ConvWinSize_DtoI(double val)
        {
            // Truncates toward zero like ConvWinSize_ItoI: 2.5 at zoom 1.5 is 3.75 and returns 3.
            return (int)(val * DX.dbl_zoom);
        }
        //Doubleをコンバート
        /// <param name="val">変換したい値</param>
        /// <returns>変換後の値</returns>
        private static double ConvWinSize_DtoD(double val)
        {
            // Keeps the fraction: 2.5 at zoom 1.5 returns 3.75.
            return (double)(val * DX.dbl_zoom);
        }
        #endregion ウィンドウサイズ変換

        //=========================================================
        //
        //                        その他
        //
        //=========================================================

        /// <summary>
        /// スクリプト内のファイル名を今回実運用するファイル名に変換する
        /// </summary>
        /// <param name="old_name">スクリプト内のファイル名</param>
        /// <returns>変換後ファイル名</returns>
        private static string ConvName_OtoN(string old_name)
        {
            // Looks the script name up in six pairs of parallel tables, in fixed order:
            // str_use_tex_bgi, str_use_tex_cha, str_use_tex_sys, str_use_bgm, str_use_se, then
            // str_ts_name_old. The first match wins, and a name found in no table is returned
            // unchanged.
            string str_return = "";
            string str_get_from_name = "";


            // Each _file array is read at the index found in its name array, so it must be at
            // least as long and aligned entry for entry with it.
            for (int i = 0; i < str_use_tex_bgi.Length; i++)
            {
                if (old_name == str_use_tex_bgi[i])
                {
                    str_get_from_name = str_use_tex_bgi_file[i];
                    break;
                }
            }
            // Later tables are searched only while nothing has been found, so a name present in
            // two tables takes the earlier table's file.
            if (str_get_from_name == "")
            {
                for (int i = 0; i < str_use_tex_cha.Length; i++)
                {
                    if (old_name == str_use_tex_cha[i])
                    {
                        str_get_from_name = str_use_tex_cha_file[i];
                        break;
                    }
                }
            }
            if (str_get_from_name == "")
            {
                for (int i = 0; i < str_use_tex_sys.Length; i++)
                {
                    if (old_name == str_use_tex_sys[i])
                    {
                        str_get_from_name = str_use_tex_sys_file[i];
                        break;
                    }
                }
            }
            if (str_get_from_name == "")
            {
                for (int i = 0; i < str_use_bgm.Length; i++)
                {
                    if (old_name == str_use_bgm[i])
                    {
                        str_get_from_name = str_use_bgm_file[i];
                        break;
                    }
                }
            }
            if (str_get_from_name == "")
            {
                for (int i = 0; i < str_use_se.Length; i++)
                {
                    if (old_name == str_use_se[i])
                    {
                        str_get_from_name = str_use_se_file[i];
                        break;
                    }
                }
            }
            if (str_get_from_name == "")
            {
                // str_ts_name_new is read at the index found in str_ts_name_old, so these two must
                // also stay aligned.
                for (int i = 0; i < str_ts_name_old.Length; i++)
                {
                    if (old_name == str_ts_name_old[i])
                    {
                        str_get_from_name = str_ts_name_new[i];
                        break;
                    }
                }
            }


            // A name in no table passes through as it is.
            if (str_get_from_name != "") str_return = str_get_from_name;
            else str_return = old_name;

            return str_return;
        }

        /// <summary>
        /// 現在使用しているバージョンのファイルを、スクリプトで使われる本名に戻す
        /// </summary>
        /// <param name="new_name">通常ファイル名</param>
        /// <returns>変換後ファイル名</returns>
        private static string ConvName_NtoO(string new_name)
        {
            // Runs the same search in reverse, from a real file name back to its script name, in
            // the same table order as ConvName_OtoN.
            string str_return = "";
            string str_get_from_name = "";


            // If several script names map to one file, the lowest index wins, so converting a name
            // forward and back can give a different script name.
            for (int i = 0; i < str_use_tex_bgi_file.Length; i++)
            {
                if (new_name == str_use_tex_bgi_file[i])
                {
                    str_get_from_name = str_use_tex_bgi[i];
                    break;
                }
            }
            if (str_get_from_name == "")
            {
                for (int i = 0; i < str_use_tex_cha_file.Length; i++)
                {
                    if (new_name == str_use_tex_cha_file[i])
                    {
                        str_get_from_name = str_use_tex_cha[i];
                        break;
                    }
                }
            }
            if (str_get_from_name == "")
            {
                for (int i = 0; i < str_use_tex_sys_file.Length; i++)
                {
                    if (new_name == str_use_tex_sys_file[i])
                    {
                        str_get_from_name = str_use_tex_sys[i];
                        break;
                    }
                }
            }
            if (str_get_from_name == "")
            {
                for (int i = 0; i < str_use_bgm_file.Length; i++)
                {
                    if (new_name == str_use_bgm_file[i])
                    {
                        str_get_from_name = str_use_bgm[i];
                        break;
                    }
                }
            }
            if (str_get_from_name == "")
            {
                for (int i = 0; i < str_use_se_file.Length; i++)
                {
                    if (new_name == str_use_se_file[i])
                    {
                        str_get_from_name = str_use_se[i];
                        break;
                    }
                }
            }
            if (str_get_from_name == "")
            {
                // The str_ts tables are searched last here too, and are read in the opposite
                // direction.
                for (int i = 0; i < str_ts_name_new.Length; i++)
                {
                    if (new_name == str_ts_name_new[i])
                    {
                        str_get_from_name = str_ts_name_old[i];
                        break;
                    }
                }
            }


            // A file name found in no table is returned unchanged.
            if (str_get_from_name != "") str_return = str_get_from_name;
            else str_return = new_name;

            return str_return;
        }
    }
}
