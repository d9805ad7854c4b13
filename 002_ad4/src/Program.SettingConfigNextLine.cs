/*
 * Handles the settings screen's input on each frame, and advances the story text line by line,
 * finishing pages or switching episodes. InputSettingConfig checks the pointer against five
 * setting rows and the save and cancel buttons. A click or Enter applies whatever option the
 * pointer is over. The arrow keys only move the system cursor, so the same pointer checks pick the
 * target on a later call. GetNextLine first lets EndEffect finish the running animations, and only
 * on a later call moves to the next line, page or episode; EndDrawPage holds it back while
 * fade-type text effects remain. PlaySound starts music or effect sounds by index, and all parts
 * share static state such as int_state, int_state_keep and the flg_end_eff_* flags.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.DirectSound;
using Microsoft.DirectX.AudioVideoPlayback;

namespace ad4 {
    public partial class Program {
        /// <summary>
        /// キー入力(設定画面)
        /// </summary>
        static void InputSettingConfig() {

            //マウスポインタ位置を取得する
            GetPointerPosition();

            //バーの縦座標計算
            int win_enc_y1 = ConvWinSize_ItoI(130);
            // Top edge of the first setting row. The rows follow at a step of
            // ConvWinSize_ItoI(100), so in design units they start at 150, 250, 350, 450 and 550.
            // Every design coordinate goes through ConvWinSize_ItoI. The same converted values
            // serve both the pointer checks and the arrow-key jump targets below.
            int win_base_y1 = ConvWinSize_ItoI(150);
            int win_enc_y2 = ConvWinSize_ItoI(250);
            int win_enc_y3 = ConvWinSize_ItoI(350);
            int win_enc_y4 = ConvWinSize_ItoI(450);
            int win_enc_y5 = ConvWinSize_ItoI(550);
            // Height of each row: a row whose top is y covers y to y + win_widenc_y inclusive, for
            // example 150 to 171 in design units.
            int win_widenc_y = ConvWinSize_ItoI(21);
            // Height of the save and cancel buttons, measured down from win_len_x19 (643 in design
            // units).
            int win_save_y = ConvWinSize_ItoI(27);            //セーブ
            int win_baserec_x1 = ConvWinSize_ItoI(400);
            // The two screen-mode options start at win_baserec_x1 (400, full screen) and
            // win_baserec_x2 (900, window).
            int win_baserec_x2 = ConvWinSize_ItoI(900);
            // Used below as a y value, not an x: it is the first row's jump target, 154 + 21/2 =
            // 164, which lies inside 150 to 171.
            int win_widenc_x1 = ConvWinSize_ItoI(154);
            // x2 to x6 are the left edges of the value marks 1 to 5 (592, 640, 700, 760 and 820 in
            // design units). Each mark's clickable zone reaches halfway into the gap to its
            // neighbours.
            int win_widenc_x2 = ConvWinSize_ItoI(592);
            int win_widenc_x3 = ConvWinSize_ItoI(640);
            int win_widenc_x4 = ConvWinSize_ItoI(700);
            int win_widenc_x5 = ConvWinSize_ItoI(760);
            int win_widenc_x6 = ConvWinSize_ItoI(820);
            // Left edge of volume value 0 at 400, which is wider than the marks at win_len_x20
            // (160).
            int win_slider_x0 = ConvWinSize_ItoI(400);
            // Used as the y value for jumps into the second row: 254 + 10 = 264, inside 250 to
            // 271.
            int win_slider_y0 = ConvWinSize_ItoI(254);
            // Text-speed value 0 is a check box at 880, to the right of mark 5, with width
            // win_len_x14 (120).
            int win_slider_x_Check = ConvWinSize_ItoI(880);                       //スキップ(未読)：☑
            // Like the next value, this is used as a y value for jump targets: 354 and 454 put the
            // pointer inside the third and fourth rows.
            int win_slider_x11 = ConvWinSize_ItoI(354);
            int win_slider_x12 = ConvWinSize_ItoI(454);
            int win_slider_x13 = ConvWinSize_ItoI(400);
            int win_slider_x14 = ConvWinSize_ItoI(940);
            int win_slider_y11 = ConvWinSize_ItoI(554);
            int win_slider_x19 = ConvWinSize_ItoI(420);
            int win_slider_y19 = ConvWinSize_ItoI(241);
            // Mark widths: mark 1 uses win_slider_wide_x (11), and marks 2 to 5 use the 41-unit
            // values that follow.
            int win_slider_wide_x = ConvWinSize_ItoI(11);
            int win_slider_wide_y = ConvWinSize_ItoI(41);
            int win_slider_wide2_y = ConvWinSize_ItoI(41);
            int win_slider_wide3_y = ConvWinSize_ItoI(41);
            int win_len_x = ConvWinSize_ItoI(41);
            int win_len_x20 = ConvWinSize_ItoI(160);
            int win_len_x01 = ConvWinSize_ItoI(120);
            // The skip row has two options: "transit" from 400 with width 457, and "all" from 940
            // with width 120.
            int win_len_x11 = ConvWinSize_ItoI(457);   //スキップ(全てのテキスト)
            int win_len_x14 = ConvWinSize_ItoI(120);
            // Left edges of the save (830) and cancel (1000) buttons.
            int win_sel_save_x = ConvWinSize_ItoI(830);
            int win_sel_cancel_x = ConvWinSize_ItoI(1000);
            int win_len_x19 = ConvWinSize_ItoI(643);
            // These two button widths are used as they stand, unlike the converted values above:
            // save spans 126 and cancel 177 from their converted left edges.
            int win_len_x20_1 = 126;
            int win_len_x20_2 = 177;


            //メニュー選択の選択範囲を決める
            int check_y = win_base_y1;
            // var_i counts the rows 0 to 4, and check_y is the top of the row being tested.
            int var_i = 0;
            // Scans the rows from top to bottom. A hit sets that row's menu name and resets the
            // other four rows' hover values to "" or -1. So at most one hover field is set when a
            // click is handled below. The row under the pointer keeps its own value, which the x
            // tests further down refresh.
            while (var_i < 5) {
                if (int_mouse_posy >= check_y & int_mouse_posy <= check_y + win_widenc_y) {
                    if (var_i == 0) {
                        // Row 0 is screen mode; the rows below are volume, text speed, auto wait
                        // and skip, in that order.
                        str_sel_config_menu = "screen"; int_sel_config_volume = -1; int_sel_config_text_sp = -1; int_sel_config_auto_sp = -1; str_sel_config_skip = "";
                    } else if (var_i == 1) {
                        str_sel_config_menu = "volume"; str_sel_config_screen = ""; int_sel_config_text_sp = -1; int_sel_config_auto_sp = -1; str_sel_config_skip = "";
                    } else if (var_i == 2) {
                        str_sel_config_menu = "text_sp"; str_sel_config_screen = ""; int_sel_config_volume = -1; int_sel_config_auto_sp = -1; str_sel_config_skip = "";
                    } else if (var_i == 3) {
                        str_sel_config_menu = "auto_sp"; str_sel_config_screen = ""; int_sel_config_volume = -1; int_sel_config_text_sp = -1; str_sel_config_skip = "";
                    } else if (var_i == 4) {
                        str_sel_config_menu = "skip"; str_sel_config_screen = ""; int_sel_config_volume = -1; int_sel_config_text_sp = -1; int_sel_config_auto_sp = -1;
                    }
                    // All five names set above are non-empty, so a hit always leaves the loop
                    // here. The reset below therefore runs only when no row contains the pointer.
                    if (str_sel_config_menu != "") break;
                }
                if (int_mouse_posy < check_y | int_mouse_posy > check_y + win_widenc_y) {
                    // Reached only on the last pass with no match. It clears the menu and every
                    // hover value, so a click goes to the save/cancel branch.
                    if (var_i == 4) {
                        str_sel_config_menu = ""; str_sel_config_screen = ""; int_sel_config_volume = -1; int_sel_config_text_sp = -1; int_sel_config_auto_sp = -1; str_sel_config_skip = "";
                    }
                }

                // Moves check_y to the next row's top, 100 design units lower.
                check_y = check_y + ConvWinSize_ItoI(100);
                var_i++;
            }

            //設定の値をマウスポインタから取得
            if (str_sel_config_menu == "screen") {
                if (int_mouse_posx >= win_baserec_x1 & int_mouse_posx <= win_baserec_x1 + win_slider_x19) {
                    // Hover sound 90 plays only on the frame the hovered option changes. The
                    // assignment after it is not part of the if and always runs. Outside both
                    // option ranges, the hovered screen option becomes empty.
                    if (str_sel_config_screen != "full") PlaySound(1, 90); str_sel_config_screen = "full";
                } else if (int_mouse_posx >= win_baserec_x2 & int_mouse_posx <= win_baserec_x2 + win_slider_y19) {
                    if (str_sel_config_screen != "window") PlaySound(1, 90); str_sel_config_screen = "window";
                } else {
                    str_sel_config_screen = "";
                }

            } else if (str_sel_config_menu == "volume") {
                // Volume 0 covers 400 to 560 in design units.
                if (int_mouse_posx >= win_slider_x0 & int_mouse_posx <= win_slider_x0 + win_len_x20) {
                    if (int_sel_config_volume != 0) PlaySound(1, 90); int_sel_config_volume = 0;
                } else if (int_mouse_posx >= win_widenc_x2 - (win_widenc_x3 - (win_widenc_x2 + win_slider_wide_x)) / 2 & int_mouse_posx <= win_widenc_x2 + win_slider_wide_x + (win_widenc_x3 - (win_widenc_x2 + win_slider_wide_x)) / 2) {
                    // Worked in design units: the gap after mark 1 is 640 - (592 + 11) = 37, and
                    // half of it is 18 by integer division. So mark 1's zone is 574 to 621, and
                    // mark 2's starts at 640 - 18 = 622.
                    if (int_sel_config_volume != 1) PlaySound(1, 90); int_sel_config_volume = 1;
                } else if (int_mouse_posx >= win_widenc_x3 - (win_widenc_x3 - (win_widenc_x2 + win_slider_wide_x)) / 2 & int_mouse_posx <= win_widenc_x3 + win_slider_wide_y + (win_widenc_x4 - (win_widenc_x3 + win_slider_wide_y)) / 2) {
                    // Mark 2 ends at 640 + 41 + (700 - 681) / 2 = 690, and mark 3 starts at 700 -
                    // 9 = 691, so neighbouring zones meet without overlap.
                    if (int_sel_config_volume != 2) PlaySound(1, 90); int_sel_config_volume = 2;
                } else if (int_mouse_posx >= win_widenc_x4 - (win_widenc_x4 - (win_widenc_x3 + win_slider_wide_y)) / 2 & int_mouse_posx <= win_widenc_x4 + win_slider_wide2_y + (win_widenc_x5 - (win_widenc_x4 + win_slider_wide2_y)) / 2) {
                    if (int_sel_config_volume != 3) PlaySound(1, 90); int_sel_config_volume = 3;
                } else if (int_mouse_posx >= win_widenc_x5 - (win_widenc_x5 - (win_widenc_x4 + win_slider_wide2_y)) / 2 & int_mouse_posx <= win_widenc_x5 + win_slider_wide3_y + (win_widenc_x6 - (win_widenc_x5 + win_slider_wide3_y)) / 2) {
                    if (int_sel_config_volume != 4) PlaySound(1, 90); int_sel_config_volume = 4;
                } else if (int_mouse_posx >= win_widenc_x6 - (win_widenc_x6 - (win_widenc_x5 + win_slider_wide3_y)) / 2 & int_mouse_posx <= win_widenc_x6 + win_len_x + (win_widenc_x6 - (win_widenc_x5 + win_slider_wide3_y)) / 2) {
                    // Mark 5's right half-gap reuses the gap to mark 4: 820 + 41 + (820 - 801) / 2
                    // = 870 in design units.
                    if (int_sel_config_volume != 5) PlaySound(1, 90); int_sel_config_volume = 5;
                } else {
                    // -1 means no value is hovered. A click then reaches the save/cancel branch
                    // and does nothing unless a button is hovered.
                    int_sel_config_volume = -1;
                }

            } else if (str_sel_config_menu == "text_sp") {
                // Text speed reuses the five mark zones of the volume row.
                if (int_mouse_posx >= win_widenc_x2 - (win_widenc_x3 - (win_widenc_x2 + win_slider_wide_x)) / 2 & int_mouse_posx <= win_widenc_x2 + win_slider_wide_x + (win_widenc_x3 - (win_widenc_x2 + win_slider_wide_x)) / 2) {
                    if (int_sel_config_text_sp != 1) PlaySound(1, 90); int_sel_config_text_sp = 1;
                } else if (int_mouse_posx >= win_widenc_x3 - (win_widenc_x3 - (win_widenc_x2 + win_slider_wide_x)) / 2 & int_mouse_posx <= win_widenc_x3 + win_slider_wide_y + (win_widenc_x4 - (win_widenc_x3 + win_slider_wide_y)) / 2) {
                    if (int_sel_config_text_sp != 2) PlaySound(1, 90); int_sel_config_text_sp = 2;
                } else if (int_mouse_posx >= win_widenc_x4 - (win_widenc_x4 - (win_widenc_x3 + win_slider_wide_y)) / 2 & int_mouse_posx <= win_widenc_x4 + win_slider_wide2_y + (win_widenc_x5 - (win_widenc_x4 + win_slider_wide2_y)) / 2) {
                    if (int_sel_config_text_sp != 3) PlaySound(1, 90); int_sel_config_text_sp = 3;
                } else if (int_mouse_posx >= win_widenc_x5 - (win_widenc_x5 - (win_widenc_x4 + win_slider_wide2_y)) / 2 & int_mouse_posx <= win_widenc_x5 + win_slider_wide3_y + (win_widenc_x6 - (win_widenc_x5 + win_slider_wide3_y)) / 2) {
                    if (int_sel_config_text_sp != 4) PlaySound(1, 90); int_sel_config_text_sp = 4;
                } else if (int_mouse_posx >= win_widenc_x6 - (win_widenc_x6 - (win_widenc_x5 + win_slider_wide3_y)) / 2 & int_mouse_posx <= win_widenc_x6 + win_len_x + (win_widenc_x6 - (win_widenc_x5 + win_slider_wide3_y)) / 2) {
                    if (int_sel_config_text_sp != 5) PlaySound(1, 90); int_sel_config_text_sp = 5;
                } else if (int_mouse_posx >= win_slider_x_Check & int_mouse_posx <= win_slider_x_Check + win_len_x14) {
                    // Speed 0 is the check box from 880 to 1000 in design units.
                    if (int_sel_config_text_sp != 0) PlaySound(1, 90); int_sel_config_text_sp = 0;
                } else {
                    int_sel_config_text_sp = -1;
                }

            } else if (str_sel_config_menu == "auto_sp") {
                // Auto wait has only marks 1 to 5, with no 0 option. This matches the >= 1 test in
                // the click handling.
                if (int_mouse_posx >= win_widenc_x2 - (win_widenc_x3 - (win_widenc_x2 + win_slider_wide_x)) / 2 & int_mouse_posx <= win_widenc_x2 + win_slider_wide_x + (win_widenc_x3 - (win_widenc_x2 + win_slider_wide_x)) / 2) {
                    if (int_sel_config_auto_sp != 1) PlaySound(1, 90); int_sel_config_auto_sp = 1;
                } else if (int_mouse_posx >= win_widenc_x3 - (win_widenc_x3 - (win_widenc_x2 + win_slider_wide_x)) / 2 & int_mouse_posx <= win_widenc_x3 + win_slider_wide_y + (win_widenc_x4 - (win_widenc_x3 + win_slider_wide_y)) / 2) {
                    if (int_sel_config_auto_sp != 2) PlaySound(1, 90); int_sel_config_auto_sp = 2;
                } else if (int_mouse_posx >= win_widenc_x4 - (win_widenc_x4 - (win_widenc_x3 + win_slider_wide_y)) / 2 & int_mouse_posx <= win_widenc_x4 + win_slider_wide2_y + (win_widenc_x5 - (win_widenc_x4 + win_slider_wide2_y)) / 2) {
                    if (int_sel_config_auto_sp != 3) PlaySound(1, 90); int_sel_config_auto_sp = 3;
                } else if (int_mouse_posx >= win_widenc_x5 - (win_widenc_x5 - (win_widenc_x4 + win_slider_wide2_y)) / 2 & int_mouse_posx <= win_widenc_x5 + win_slider_wide3_y + (win_widenc_x6 - (win_widenc_x5 + win_slider_wide3_y)) / 2) {
                    if (int_sel_config_auto_sp != 4) PlaySound(1, 90); int_sel_config_auto_sp = 4;
                } else if (int_mouse_posx >= win_widenc_x6 - (win_widenc_x6 - (win_widenc_x5 + win_slider_wide3_y)) / 2 & int_mouse_posx <= win_widenc_x6 + win_len_x + (win_widenc_x6 - (win_widenc_x5 + win_slider_wide3_y)) / 2) {
                    if (int_sel_config_auto_sp != 5) PlaySound(1, 90); int_sel_config_auto_sp = 5;
                } else {
                    int_sel_config_auto_sp = -1;
                }

            } else if (str_sel_config_menu == "skip") {
                // Transit covers 400 to 857 and all covers 940 to 1060 in design units; between
                // them nothing is hovered.
                if (int_mouse_posx >= win_slider_x13 & int_mouse_posx <= win_slider_x13 + win_len_x11) {
                    if (str_sel_config_skip != "transit") PlaySound(1, 90); str_sel_config_skip = "transit";
                } else if (int_mouse_posx >= win_slider_x14 & int_mouse_posx <= win_slider_x14 + win_len_x14) {
                    if (str_sel_config_skip != "all") PlaySound(1, 90); str_sel_config_skip = "all";
                } else {
                    str_sel_config_skip = "";
                }
            }

            //セーブとキャンセルの選択位置か確認する
            if (int_mouse_posx >= win_sel_save_x & int_mouse_posx <= win_sel_save_x + win_len_x20_1 & int_mouse_posy >= win_len_x19 & int_mouse_posy <= win_len_x19 + win_save_y) {
                if (!flg_sel_save) PlaySound(1, 90); flg_sel_save = true;
            } else {
                flg_sel_save = false;
            }
            if (int_mouse_posx >= win_sel_cancel_x & int_mouse_posx <= win_sel_cancel_x + win_len_x20_2 & int_mouse_posy >= win_len_x19 & int_mouse_posy <= win_len_x19 + win_save_y) {
                if (!flg_sel_cancel) PlaySound(1, 90); flg_sel_cancel = true;
            } else {
                flg_sel_cancel = false;
            }

            //クリック、キー入力判定
            if (flg_click[0] & !flg_clickkeep[0]) {
                // Acts on the press edge only: once the keep flag is set, a held button does not
                // fire again, and this method never clears it. Only one input is handled per call,
                // in this order: left click, Enter, right click, Shift, Up, Down, Left, Right.
                flg_clickkeep[0] = true; //イベント入力保留中フラグを設定

                //イベント発生条件

                //セーブ(フルスクリーン：window)
                if (str_sel_config_screen != "") {
                    // Only the hovered row's field can be set, so this chain runs that row's
                    // action. With none set, the click falls through to save or cancel.
                    PlaySound(1, 93);

                    //全画面
                    if (str_sel_config_screen == "full") {
                        // Nothing happens when that mode is already active, so repeated clicks do
                        // not reset the device.
                        if (!flg_full_screen) {
                            flg_full_screen = true;
                            // DX.SetDeviceD3D receives the new mode and may replace MainForm
                            // through its out parameter. The device is then reset with DX.pp, and
                            // the form is made borderless and sized to DX.pp's back buffer.
                            DX.SetDeviceD3D(MainForm, int_win_size, flg_full_screen, out MainForm);
                            DX.device_3d.Reset(new Microsoft.DirectX.Direct3D.PresentParameters[] { DX.pp });
                            MainForm.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
                            MainForm.ClientSize = new Size(DX.pp.BackBufferWidth, DX.pp.BackBufferHeight);
                        }

                        //ウィンドウ
                    } else if (str_sel_config_screen == "window") {
                        if (flg_full_screen) {

                            //解像度変更
                            flg_full_screen = false;
                            DX.SetDeviceD3D(MainForm, int_win_size, flg_full_screen, out MainForm);
                            DX.device_3d.Reset(new Microsoft.DirectX.Direct3D.PresentParameters[] { DX.pp });

                            // Going back to a window uses a fixed 3D border and places the form's
                            // top-left corner at 30, 30.
                            MainForm.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
                            MainForm.ClientSize = new Size(DX.pp.BackBufferWidth, DX.pp.BackBufferHeight);
                            MainForm.Top = 30;
                            MainForm.Left = 30;
                        }
                    }

                    //音量
                } else if (int_sel_config_volume >= 0) {
                    for (int i = 0; i <= 5; i++) {
                        if (int_sel_config_volume == i) {
                            // The previous level is saved in int_set_volume_keep before
                            // SetMaxVolume applies the new one. The loop over 0 to 5 only matches
                            // the hovered value, which the pointer checks keep within -1 to 5, so
                            // it acts as a direct assignment.
                            int_set_volume_keep = int_set_volume;
                            int_set_volume = i;
                            SetMaxVolume(int_set_volume);
                            flg_change_volume = true;

                            // flg_change_volume stays true only when int_state_keep is 220 or 231.
                            // In any other state it is cleared and sound 93 starts here, then the
                            // call below restarts it from position 0, because PlaySound rewinds
                            // before playing.
                            if (int_state_keep != 220 & int_state_keep != 231) {
                                flg_change_volume = false; //SEは文字なしで鳴らす
                                PlaySound(1, 93);
                            }
                            PlaySound(1, 93);
                            break;
                        }
                    }

                    //テキスト表示速度
                } else if (int_sel_config_text_sp >= 0) {
                    // Speed 0 turns the text cycle off (0). Speeds 1 to 5 map to 5 down to 1; for
                    // example, speed 4 gives 6 - 4 = 2.
                    PlaySound(1, 93);
                    for (int i = 0; i <= 5; i++) {
                        if (int_sel_config_text_sp == i) {
                            int_text_sp = i;
                            if (int_text_sp == 0) int_cycle_text = 0;
                            else int_cycle_text = 6 - int_text_sp;
                            break;
                        }
                    }

                    //オート待ち時間
                } else if (int_sel_config_auto_sp >= 1) {
                    PlaySound(1, 93);
                    for (int i = 1; i <= 5; i++) {
                        if (int_sel_config_auto_sp == i) {
                            int_auto_sp = i;
                            // The wait scales with int_auto_wait, from 5 times it at speed 1 down
                            // to once at speed 5. For example, int_auto_wait 30 at speed 2 gives
                            // 30 * 4 = 120.
                            int_cycle_auto = int_auto_wait * (6 - int_auto_sp);
                            break;
                        }
                    }

                    //スキップ時間
                } else if (str_sel_config_skip != "") {
                    PlaySound(1, 93);
                    // "all" sets flg_skip_all and "transit" clears it. The Up and Down jumps read
                    // this flag to put the cursor on the current choice.
                    if (str_sel_config_skip == "all") flg_skip_all = true;
                    else if (str_sel_config_skip == "transit") flg_skip_all = false;

                    //セーブorキャンセル
                } else {
                    // Both buttons play sound 91 and pass control to a new int_state: 285 for
                    // save, 298 for cancel. The two buttons' x ranges do not overlap, so at most
                    // one of them is flagged.
                    if (flg_sel_save) {
                        PlaySound(1, 91); int_state = 285;
                    } else if (flg_sel_cancel) {
                        PlaySound(1, 91); int_state = 298;
                    }
                }

            } else if (flg_keys[(int)Keys.Enter] & !flg_keyskeep[(int)Keys.Enter]) {
                // Enter runs the same code as a left click and acts on whatever the pointer is
                // over. A keyboard user therefore moves the pointer with the arrow keys first.
                flg_keyskeep[(int)Keys.Enter] = true; //イベント入力保留中フラグを設定

                //イベント発生条件

                //セーブ(フルスクリーン：window)
                if (str_sel_config_screen != "") {
                    PlaySound(1, 93);

                    //全画面
                    if (str_sel_config_screen == "full") {
                        if (!flg_full_screen) {
                            flg_full_screen = true;
                            DX.SetDeviceD3D(MainForm, int_win_size, flg_full_screen, out MainForm);
                            DX.device_3d.Reset(new Microsoft.DirectX.Direct3D.PresentParameters[] { DX.pp });
                            MainForm.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
                            MainForm.ClientSize = new Size(DX.pp.BackBufferWidth, DX.pp.BackBufferHeight);
                        }

                    //ウィンドウ
                    } else if (str_sel_config_screen == "window") {
                        if (flg_full_screen) {

                            //解像度変更
                            flg_full_screen = false;
                            DX.SetDeviceD3D(MainForm, int_win_size, flg_full_screen, out MainForm);
                            DX.device_3d.Reset(new Microsoft.DirectX.Direct3D.PresentParameters[] { DX.pp });

                            MainForm.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
                            MainForm.ClientSize = new Size(DX.pp.BackBufferWidth, DX.pp.BackBufferHeight);
                            MainForm.Top = 30;
                            MainForm.Left = 30;
                        }
                    }

                //音量
                } else if (int_sel_config_volume >= 0) {
                    for (int i = 0; i <= 5; i++) {
                        if (int_sel_config_volume == i) {
                            int_set_volume_keep = int_set_volume;
                            int_set_volume = i;
                            SetMaxVolume(int_set_volume);
                            flg_change_volume = true;

                            if (int_state_keep != 220 & int_state_keep != 231) {
                                flg_change_volume = false; //SEは文字なしで鳴らす
                                PlaySound(1, 93);
                            }
                            PlaySound(1, 93);
                            break;
                        }
                    }

                //テキスト表示速度
                } else if (int_sel_config_text_sp >= 0) {
                    PlaySound(1, 93);
                    for (int i = 0; i <= 5; i++) {
                        if (int_sel_config_text_sp == i) {
                            int_text_sp = i;
                            if (int_text_sp == 0) int_cycle_text = 0;
                            else int_cycle_text = 6 - int_text_sp;
                            break;
                        }
                    }

                //オート待ち時間
                } else if (int_sel_config_auto_sp >= 1) {
                    PlaySound(1, 93);
                    for (int i = 1; i <= 5; i++) {
                        if (int_sel_config_auto_sp == i) {
                            int_auto_sp = i;
                            int_cycle_auto = int_auto_wait * (6 - int_auto_sp);
                            break;
                        }
                    }

                //スキップ時間
                } else if (str_sel_config_skip != "") {
                    PlaySound(1, 93);
                    if (str_sel_config_skip == "all") flg_skip_all = true;
                    else if (str_sel_config_skip == "transit") flg_skip_all = false;

                //セーブorキャンセル
                } else {
                    if (flg_sel_save) {
                        PlaySound(1, 91); int_state = 285;
                    } else if (flg_sel_cancel) {
                        PlaySound(1, 91); int_state = 298;
                    }
                }

            } else if (flg_click[1] & !flg_clickkeep[1]) {
                flg_clickkeep[1] = true; //イベント入力保留中フラグを設定

                //イベント発生条件
                PlaySound(1, 91);
                // A right click cancels whatever is hovered, going to the same state 298 as the
                // cancel button.
                int_state = 298;

            } else if (flg_keys[(int)Keys.ShiftKey] & !flg_keyskeep[(int)Keys.ShiftKey]) {
                flg_keyskeep[(int)Keys.ShiftKey] = true; //イベント入力保留中フラグを設定

                //イベント発生条件
                PlaySound(1, 91);
                // Shift also cancels, like a right click.
                int_state = 298;

            //選択項目変更
            } else if (flg_keys[(int)Keys.Up] & !flg_keyskeep[(int)Keys.Up]) {
                // The arrow keys change no setting. They work out a target point in client
                // coordinates, convert it with PointToScreen and move the system cursor there.
                // Selection then follows through the same pointer checks as mouse movement.
                flg_keyskeep[(int)Keys.Up] = true;

                //イベント発生条件
                int win_key_x = int_mouse_posx;
                int win_key_y = int_mouse_posy;

                if (str_sel_config_menu == "screen") {
                    // Up from the first row wraps around to the cancel button.
                    win_key_x = win_sel_cancel_x + win_len_x20_2 / 2;
                    win_key_y = win_len_x19 + win_save_y / 2;
                } else if (str_sel_config_menu == "volume") {
                    // Up from volume lands on the screen option currently in force, according to
                    // flg_full_screen.
                    if (flg_full_screen) win_key_x = win_baserec_x1 + win_slider_x19 / 2;
                    else win_key_x = win_baserec_x2 + win_slider_y19 / 2;
                    win_key_y = win_widenc_x1 + win_widenc_y / 2;
                } else if (str_sel_config_menu == "text_sp") {
                    // The targets use the applied values (int_set_volume, int_text_sp,
                    // int_auto_sp, flg_skip_all), not the hovered ones, so the cursor lands on the
                    // current setting of the row above.
                    if (int_set_volume == 0) win_key_x = win_slider_x0 + win_len_x20 / 2;
                    else if (int_set_volume == 1) win_key_x = win_widenc_x2 + win_slider_wide_x / 2;
                    else if (int_set_volume == 2) win_key_x = win_widenc_x3 + win_slider_wide2_y / 2;
                    else if (int_set_volume == 3) win_key_x = win_widenc_x4 + win_slider_wide3_y / 2;
                    else if (int_set_volume == 4) win_key_x = win_widenc_x5 + win_len_x / 2;
                    else if (int_set_volume == 5) win_key_x = win_widenc_x6 + win_len_x / 2;
                    win_key_y = win_slider_y0 + win_widenc_y / 2;
                } else if (str_sel_config_menu == "auto_sp") {
                    if (int_text_sp == 0) win_key_x = win_slider_x_Check + win_len_x14 / 2;
                    else if (int_text_sp == 1) win_key_x = win_widenc_x2 + win_slider_wide_x / 2;
                    else if (int_text_sp == 2) win_key_x = win_widenc_x3 + win_slider_wide2_y / 2;
                    else if (int_text_sp == 3) win_key_x = win_widenc_x4 + win_slider_wide3_y / 2;
                    else if (int_text_sp == 4) win_key_x = win_widenc_x5 + win_len_x / 2;
                    else if (int_text_sp == 5) win_key_x = win_widenc_x6 + win_len_x / 2;
                    // 354 + 21/2 = 364 in design units, inside the third row (350 to 371).
                    win_key_y = win_slider_x11 + win_widenc_y / 2;
                } else if (str_sel_config_menu == "skip") {
                    if (int_auto_sp == 1) win_key_x = win_widenc_x2 + win_slider_wide_x / 2;
                    else if (int_auto_sp == 2) win_key_x = win_widenc_x3 + win_slider_wide2_y / 2;
                    else if (int_auto_sp == 3) win_key_x = win_widenc_x4 + win_slider_wide3_y / 2;
                    else if (int_auto_sp == 4) win_key_x = win_widenc_x5 + win_len_x / 2;
                    else if (int_auto_sp == 5) win_key_x = win_widenc_x6 + win_len_x / 2;
                    // 454 + 10 = 464, inside the fourth row (450 to 471).
                    win_key_y = win_slider_x12 + win_widenc_y / 2;
                } else if (flg_sel_save | flg_sel_cancel) {
                    // From a button, Up goes to the current skip choice at 554 + 10 = 564, inside
                    // the last row.
                    if (!flg_skip_all) win_key_x = win_slider_x13 + win_len_x11 / 2;
                    else win_key_x = win_slider_x14 + win_len_x14 / 2;
                    win_key_y = win_slider_y11 + win_widenc_y / 2;
                } else {
                    // With nothing hovered, Up starts at the cancel button.
                    win_key_x = win_sel_cancel_x + win_len_x20_2 / 2;
                    win_key_y = win_len_x19 + win_save_y / 2;
                }

                Cursor.Position = MainForm.PointToScreen(new System.Drawing.Point(win_key_x, win_key_y));

            } else if (flg_keys[(int)Keys.Down] & !flg_keyskeep[(int)Keys.Down]) {
                flg_keyskeep[(int)Keys.Down] = true;

                //イベント発生条件
                int win_key_x = int_mouse_posx;
                int win_key_y = int_mouse_posy;

                if (str_sel_config_menu == "screen") {
                    // Down moves one row lower, onto the current value of the next setting.
                    if (int_set_volume == 0) win_key_x = win_slider_x0 + win_len_x20 / 2;
                    else if (int_set_volume == 1) win_key_x = win_widenc_x2 + win_slider_wide_x / 2;
                    else if (int_set_volume == 2) win_key_x = win_widenc_x3 + win_slider_wide2_y / 2;
                    else if (int_set_volume == 3) win_key_x = win_widenc_x4 + win_slider_wide3_y / 2;
                    else if (int_set_volume == 4) win_key_x = win_widenc_x5 + win_len_x / 2;
                    else if (int_set_volume == 5) win_key_x = win_widenc_x6 + win_len_x / 2;
                    win_key_y = win_slider_y0 + win_widenc_y / 2;
                } else if (str_sel_config_menu == "volume") {
                    if (int_text_sp == 0) win_key_x = win_slider_x_Check + win_len_x14 / 2;
                    else if (int_text_sp == 1) win_key_x = win_widenc_x2 + win_slider_wide_x / 2;
                    else if (int_text_sp == 2) win_key_x = win_widenc_x3 + win_slider_wide2_y / 2;
                    else if (int_text_sp == 3) win_key_x = win_widenc_x4 + win_slider_wide3_y / 2;
                    else if (int_text_sp == 4) win_key_x = win_widenc_x5 + win_len_x / 2;
                    else if (int_text_sp == 5) win_key_x = win_widenc_x6 + win_len_x / 2;
                    win_key_y = win_slider_x11 + win_widenc_y / 2;
                } else if (str_sel_config_menu == "text_sp") {
                    if (int_auto_sp == 1) win_key_x = win_widenc_x2 + win_slider_wide_x / 2;
                    else if (int_auto_sp == 2) win_key_x = win_widenc_x3 + win_slider_wide2_y / 2;
                    else if (int_auto_sp == 3) win_key_x = win_widenc_x4 + win_slider_wide3_y / 2;
                    else if (int_auto_sp == 4) win_key_x = win_widenc_x5 + win_len_x / 2;
                    else if (int_auto_sp == 5) win_key_x = win_widenc_x6 + win_len_x / 2;
                    win_key_y = win_slider_x12 + win_widenc_y / 2;
                } else if (str_sel_config_menu == "auto_sp") {
                    if (!flg_skip_all) win_key_x = win_slider_x13 + win_len_x11 / 2;
                    else win_key_x = win_slider_x14 + win_len_x14 / 2;
                    win_key_y = win_slider_y11 + win_widenc_y / 2;
                } else if (str_sel_config_menu == "skip") {
                    // Down from the skip row goes to the cancel button.
                    win_key_x = win_sel_cancel_x + win_len_x20_2 / 2;
                    win_key_y = win_len_x19 + win_save_y / 2;
                } else if (flg_sel_save | flg_sel_cancel) {
                    // From a button, or with nothing hovered, Down wraps around to the screen row.
                    if (flg_full_screen) win_key_x = win_baserec_x1 + win_slider_x19 / 2;
                    else win_key_x = win_baserec_x2 + win_slider_y19 / 2;
                    win_key_y = win_widenc_x1 + win_widenc_y / 2;
                } else {
                    if (flg_full_screen) win_key_x = win_baserec_x1 + win_slider_x19 / 2;
                    else win_key_x = win_baserec_x2 + win_slider_y19 / 2;
                    win_key_y = win_widenc_x1 + win_widenc_y / 2;
                }

                Cursor.Position = MainForm.PointToScreen(new System.Drawing.Point(win_key_x, win_key_y));

            } else if (flg_keys[(int)Keys.Left] & !flg_keyskeep[(int)Keys.Left]) {
                flg_keyskeep[(int)Keys.Left] = true;

                //イベント発生条件
                int win_key_x = int_mouse_posx;
                int win_key_y = int_mouse_posy;

                if (str_sel_config_menu == "screen") {
                    // Screen mode has two options, so Left and Right both swap between them: full
                    // jumps to window, and anything else jumps to full.
                    if (str_sel_config_screen == "full") win_key_x = win_baserec_x2 + win_slider_y19 / 2;
                    else win_key_x = win_baserec_x1 + win_slider_x19 / 2;
                } else if (str_sel_config_menu == "volume") {
                    // Left steps from the hovered value, not the applied one, and wraps from 0
                    // (the leftmost zone) to mark 5. A hovered -1 matches no case, so x stays put
                    // and only y moves to the row's middle.
                    if (int_sel_config_volume == 0) win_key_x = win_widenc_x6 + win_len_x / 2;
                    else if (int_sel_config_volume == 1) win_key_x = win_slider_x0 + win_len_x20 / 2;
                    else if (int_sel_config_volume == 2) win_key_x = win_widenc_x2 + win_slider_wide_x / 2;
                    else if (int_sel_config_volume == 3) win_key_x = win_widenc_x3 + win_slider_wide2_y / 2;
                    else if (int_sel_config_volume == 4) win_key_x = win_widenc_x4 + win_slider_wide3_y / 2;
                    else if (int_sel_config_volume == 5) win_key_x = win_widenc_x5 + win_len_x / 2;
                    win_key_y = win_slider_y0 + win_widenc_y / 2;
                } else if (str_sel_config_menu == "text_sp") {
                    // On screen the text-speed order is marks 1 to 5 and then the check box (0) on
                    // the right. So Left from 1 wraps to 0, and Left from 0 goes to 5.
                    if (int_sel_config_text_sp == 0) win_key_x = win_widenc_x6 + win_len_x / 2;
                    else if (int_sel_config_text_sp == 1) win_key_x = win_slider_x_Check + win_len_x14 / 2;
                    else if (int_sel_config_text_sp == 2) win_key_x = win_widenc_x2 + win_slider_wide_x / 2;
                    else if (int_sel_config_text_sp == 3) win_key_x = win_widenc_x3 + win_slider_wide2_y / 2;
                    else if (int_sel_config_text_sp == 4) win_key_x = win_widenc_x4 + win_slider_wide3_y / 2;
                    else if (int_sel_config_text_sp == 5) win_key_x = win_widenc_x5 + win_len_x / 2;
                    win_key_y = win_slider_x11 + win_widenc_y / 2;
                } else if (str_sel_config_menu == "auto_sp") {
                    // Auto wait has no 0 option, so Left from 1 wraps to 5.
                    if (int_sel_config_auto_sp == 1) win_key_x = win_widenc_x6 + win_len_x / 2;
                    else if (int_sel_config_auto_sp == 2) win_key_x = win_widenc_x2 + win_slider_wide_x / 2;
                    else if (int_sel_config_auto_sp == 3) win_key_x = win_widenc_x3 + win_slider_wide2_y / 2;
                    else if (int_sel_config_auto_sp == 4) win_key_x = win_widenc_x4 + win_slider_wide3_y / 2;
                    else if (int_sel_config_auto_sp == 5) win_key_x = win_widenc_x5 + win_len_x / 2;
                    win_key_y = win_slider_x12 + win_widenc_y / 2;
                } else if (str_sel_config_menu == "skip") {
                    // The skip row has two options, so both Left and Right swap them.
                    if (str_sel_config_skip != "all") win_key_x = win_slider_x14 + win_len_x14 / 2;
                    else win_key_x = win_slider_x13 + win_len_x11 / 2;
                    win_key_y = win_slider_y11 + win_widenc_y / 2;
                } else if (flg_sel_save) {
                    // Save and cancel swap with each other the same way under Left and Right.
                    win_key_x = win_sel_cancel_x + win_len_x20_2 / 2;
                    win_key_y = win_len_x19 + win_save_y / 2;
                } else if (flg_sel_cancel) {
                    win_key_x = win_sel_save_x + win_len_x20_1 / 2;
                    win_key_y = win_len_x19 + win_save_y / 2;
                }

                Cursor.Position = MainForm.PointToScreen(new System.Drawing.Point(win_key_x, win_key_y));

            } else if (flg_keys[(int)Keys.Right] & !flg_keyskeep[(int)Keys.Right]) {
                flg_keyskeep[(int)Keys.Right] = true;

                //イベント発生条件
                int win_key_x = int_mouse_posx;
                int win_key_y = int_mouse_posy;

                if (str_sel_config_menu == "screen") {
                    if (str_sel_config_screen == "full") win_key_x = win_baserec_x2 + win_slider_y19 / 2;
                    else win_key_x = win_baserec_x1 + win_slider_x19 / 2;
                } else if (str_sel_config_menu == "volume") {
                    // Right mirrors Left, wrapping from volume 5 back to 0 at the left edge.
                    if (int_sel_config_volume == 0) win_key_x = win_widenc_x2 + win_slider_wide_x / 2;
                    else if (int_sel_config_volume == 1) win_key_x = win_widenc_x3 + win_slider_wide2_y / 2;
                    else if (int_sel_config_volume == 2) win_key_x = win_widenc_x4 + win_slider_wide3_y / 2;
                    else if (int_sel_config_volume == 3) win_key_x = win_widenc_x5 + win_len_x / 2;
                    else if (int_sel_config_volume == 4) win_key_x = win_widenc_x6 + win_len_x / 2;
                    else if (int_sel_config_volume == 5) win_key_x = win_slider_x0 + win_len_x20 / 2;
                    win_key_y = win_slider_y0 + win_widenc_y / 2;
                } else if (str_sel_config_menu == "text_sp") {
                    // Right from 5 reaches the check box (0) on the right, and Right from 0 wraps
                    // to mark 1.
                    if (int_sel_config_text_sp == 0) win_key_x = win_widenc_x2 + win_slider_wide_x / 2;
                    else if (int_sel_config_text_sp == 1) win_key_x = win_widenc_x3 + win_slider_wide2_y / 2;
                    else if (int_sel_config_text_sp == 2) win_key_x = win_widenc_x4 + win_slider_wide3_y / 2;
                    else if (int_sel_config_text_sp == 3) win_key_x = win_widenc_x5 + win_len_x / 2;
                    else if (int_sel_config_text_sp == 4) win_key_x = win_widenc_x6 + win_len_x / 2;
                    else if (int_sel_config_text_sp == 5) win_key_x = win_slider_x_Check + win_len_x14 / 2;
                    win_key_y = win_slider_x11 + win_widenc_y / 2;
                } else if (str_sel_config_menu == "auto_sp") {
                    // Right from auto wait 5 wraps back to mark 1.
                    if (int_sel_config_auto_sp == 1) win_key_x = win_widenc_x3 + win_slider_wide2_y / 2;
                    else if (int_sel_config_auto_sp == 2) win_key_x = win_widenc_x4 + win_slider_wide3_y / 2;
                    else if (int_sel_config_auto_sp == 3) win_key_x = win_widenc_x5 + win_len_x / 2;
                    else if (int_sel_config_auto_sp == 4) win_key_x = win_widenc_x6 + win_len_x / 2;
                    else if (int_sel_config_auto_sp == 5) win_key_x = win_widenc_x2 + win_slider_wide_x / 2;
                    win_key_y = win_slider_x12 + win_widenc_y / 2;
                } else if (str_sel_config_menu == "skip") {
                    if (str_sel_config_skip != "all") win_key_x = win_slider_x14 + win_len_x14 / 2;
                    else win_key_x = win_slider_x13 + win_len_x11 / 2;
                    win_key_y = win_slider_y11 + win_widenc_y / 2;
                } else if (flg_sel_save) {
                    win_key_x = win_sel_cancel_x + win_len_x20_2 / 2;
                    win_key_y = win_len_x19 + win_save_y / 2;
                } else if (flg_sel_cancel) {
                    win_key_x = win_sel_save_x + win_len_x20_1 / 2;
                    win_key_y = win_len_x19 + win_save_y / 2;
                }

                Cursor.Position = MainForm.PointToScreen(new System.Drawing.Point(win_key_x, win_key_y));
            }
        }

        /// <summary>指定行の文章、キャラクターの描画を行う</summary>
        /// <parm name="var_line">今のページの行番号</parm>
        static void GetNextLine(int var_line) {
            //次の行を表示する準備に入る
            flg_draw_text = true;
            // DrawPagePass is indexed by int_draw_line here, while var_line is used for the
            // variable changes. This method sets the text-window flag but never clears it.
            flg_first_line = false;
            if (DrawPagePass[int_draw_line].flg_txtwin) flg_draw_text_win = true;   //キャラクターがいない文章だったら文章枠表示フラグon

            //【地の文】の処理が終わっているかどうか
            if (int_state == 221 & !flg_end_eff_text_fo) {
                // State 221 is what EndDrawPage sets when fade-type text effects hold back the
                // page change. Seeing that state here while the flag is still false sets the flag
                // and returns to state 220.
                flg_end_eff_text_fo = true;
                int_state = 220;
            }


            // EndEffect returns true when it had to cut running BGI, character or text animations
            // short. In that case this call only finishes the current line, and the steps below
            // run on a later call once all three flags are done.
            if (!EndEffect()) {
                //読み込み済みファイル行番号
                int line_line = (int_read_line - DrawPageAll.Length + int_set_line + 1);
                if (NextPage != null) line_line -= NextPage.Length;
                UpdGlobalData_Line(str_load_ep, line_line);

                //【未読既読】既読画像に切り替え
                int num_tex_bgi = DrawInfo.tex_bgi_num;
                // The background image and BGM indices are marked as seen only when they lie
                // within their arrays. Negative or too-large values are skipped.
                if (num_tex_bgi >= 0 & num_tex_bgi < flg_transit_eve_app.Length) flg_transit_eve_app[num_tex_bgi] = true;

                //【未読既読】読んだ記録済みアドベンチャーBGMを取得
                int num_snd_bgm = DrawInfo.snd_bgm_num;
                if (num_snd_bgm >= 0 & num_snd_bgm < flg_transit_bgm_app.Length) flg_transit_bgm_app[num_snd_bgm] = true;

                //#次のシナリオファイル名#####################################################################################################
                if (DrawPagePass[int_draw_line].str_next_ts_name != "" & DrawPagePass[int_draw_line].str_next_ts_name != null) {
                    // There are four outcomes, in this order: a next-scenario name on this line,
                    // the end of the loaded script, the last line of the page, or a plain step to
                    // the next line. Each of the first three goes on only when EndDrawPage returns
                    // true. Otherwise EndDrawPage has set int_state to 221 and nothing else
                    // changes.
                    if (EndDrawPage(var_line)) {
                        //【BGM】BGF『>』BGMストップ		
                        for (int i = 0; i < DX.bgm.Length; i++) StopSound(0, i);

                        //【SE】IF『>』SEストップ
                        for (int i = 0; i < DX.se.Length; i++) StopSound(1, i);

                        // Music and effects are stopped on every index, and the skip-delay state
                        // is lifted before the episode changes.
                        flg_skip_delay = false;                                         //【STOP#IF/BGF/START##】のスキップ状態を解除


                        //【未読既読】次のストーリーに切替時、そのページに来たことのあるフラグ全てオフ
                        bool flg_chg_ep = CheckUpdGlobalData();


                        // The next name must be read here, before DrawPagePass is cleared just
                        // below.
                        str_load_ep = DrawPagePass[int_draw_line].str_next_ts_name; //読み込むストーリー名を変更
                        PrevPage = null;
                        DrawPageAll = null;
                        DrawPagePass = null;
                        NextPage = null;
                        TransitPage = null;
                        // Every page array is dropped and a full garbage collection is forced
                        // before the next episode loads. GetUseMemory receives a label for this
                        // point.
                        System.GC.Collect();                                        //最後に読み込んだエピソード解放処理
                        GetUseMemory("ページ情報一括解放");

                        int_state_keep = 220;

                        // When CheckUpdGlobalData reports a change, state 238 runs with
                        // int_loop_wk restarted at 0; otherwise state 200 loads the named episode.
                        // CreateGlobalData runs only after CheckUpdGlobalData's result has been
                        // taken.
                        if (flg_chg_ep) {
                            int_state = 238;
                            int_loop_wk = 0;
                        } else {
                            int_state = 200;                                                //エピソードを読み込む処理に戻る
                        }
                        CreateGlobalData();
                    }

                //場面(エピソード)終了、最初からスタート######################################################################################
                } else if (int_read_line + 1 - (NextPage != null ? NextPage.Length : 0) - DrawPageAll.Length + (int_set_line + 1) >= PlayTS.Length) {
                    // The test equals the line number above plus one reaching PlayTS.Length. For
                    // example, a line number of 39 with 40 script lines gives 40 >= 40, which ends
                    // the episode.
                    if (EndDrawPage(var_line)) {
                        //【BGM】BGF『>』BGMストップ		
                        for (int i = 0; i < DX.bgm.Length; i++) StopSound(0, i);

                        //【SE】IF『>』SEストップ
                        for (int i = 0; i < DX.se.Length; i++) StopSound(1, i);


                        // The teardown matches the scenario switch, except that str_load_ep is
                        // kept and states 239 or 100 take the place of 238 or 200.
                        bool flg_chg_ep = CheckUpdGlobalData();                         //【未読既読】全てのフラグ状態を確認する

                        PrevPage = null;
                        DrawPageAll = null;
                        DrawPagePass = null;
                        NextPage = null;
                        TransitPage = null;
                        System.GC.Collect();                                            //最後に読み込んだエピソード解放処理
                        GetUseMemory("ページ情報一括解放");


                        flg_skip_delay = false;
                        int_state_keep = 220;

                        if (flg_chg_ep) {
                            int_state = 239;
                            int_loop_wk = 0;
                        } else {
                            int_state = 100;                                                //エピソードを読み込む処理に戻る
                        }
                        CreateGlobalData();
                    }

                //パス全て終了#################################################################################################################
                } else if (int_set_line + 1 >= DrawPagePass.Length) {
                    // On the page's last line, the counters return to 0 and state 210 resumes the
                    // normal loop.
                    if (EndDrawPage(var_line)) {
                        //文章のカウンタ、文字数を戻す
                        int_draw_line = 0;                                      //ページ変更
                        int_set_line = 0;                                       //今いるページ内の行数
                        int_draw_next_mark = 0;
                        int_state_keep = 220;
                        int_state = 210;                                        //通常ループに戻る
                    }
                //行変更###################################################################################################################
                } else {
                    // Here the variable changes are applied directly, because EndDrawPage, which
                    // applies them in the other branches, is not called on this path.
                    SetChangeVariable(DrawPagePass[var_line].str_pass_cond_chng);   //変数値変更

                    //文章、テキスト読み上げ、SE、BGI、キャラの描画を終わらせる
                    flg_end_eff_bgi = false; flg_end_eff_cha = false; flg_end_eff_text = false; flg_end_eff_se = false;

                    //文章描画処理微調整
                    int_draw_char = 0;								//行変更にともない文字初期化

                    // int_draw_line and int_set_line advance together. The effect flags cleared
                    // above mean EndEffect treats the new line as still running until they are set
                    // again.
                    int_draw_line++;                                //ページ変更
                    int_set_line++;                                 //今いるページ内の行数

                    int_draw_next_mark = 0;
                    int_state_keep = 220;
                    int_state = 211;								//パスを表示する
                }
            }
        }

        static void ShowAddMessage() {
        }

        /// <summary>途中で文章の行変更、ページ変更、終了処理する時の効果一気に終了</summary>
        static bool EndEffect() {
            // Any one unfinished flag among BGI, character and text triggers the cut.
            // flg_end_eff_se is neither tested nor set.
            bool flg = false;

            //文章描画アニメーション終わってない場合、即座に効果を終わらせる
            if (!flg_end_eff_bgi | !flg_end_eff_cha | !flg_end_eff_text) {
                //文章描画
                        int_draw_char = DrawPagePass[int_draw_line].str_txt.Length;
                        // The text is forced to its full length and full opacity (255). That alpha
                        // is stored per line at int_draw_line, so int_text_alpha needs more than
                        // int_draw_line entries; EndDrawPage sizes it to DrawPageAll.Length.
                        DrawInfo.alpha_text = 255;
                        int_text_alpha[int_draw_line] = DrawInfo.alpha_text; int_cycle_text_eff_stop = 0; flg_end_eff_text_stop = true;

                        //BGIキャラ文章表示終了
                        flg_end_eff_bgi = true; flg_end_eff_cha = true; flg_end_eff_text = true;
                        //途中のアニメーションをスキップ
                        flg = true;    
            }
            // true tells GetNextLine this call was spent finishing the animation, so it stops
            // there.
            return flg;
        }

        /// <summary>パスで設定された条件を元に変数掲示板の値を演算する</summary>
        /// <parm name="var_line">今のページの行番号</parm>
        static bool EndDrawPage(int var_line) {
            // true means the page may end now; false means a fade is still pending.
            bool flg = false;

            flg_end_eff_text_fo = true;
            // Starts by assuming no fade is pending. Unless int_state_keep is already 221, any
            // non-null line on the page with text effect FO, FA, CO or CA clears the flag.
            if (int_state_keep != 221) {
                for (int i = 0; i < DrawPagePass.Length; i++) {
                    if (DrawPagePass[i] == null) continue;
                    if (DrawPagePass[i].str_txt_eff == "FO" | DrawPagePass[i].str_txt_eff == "FA" | DrawPagePass[i].str_txt_eff == "CO" | DrawPagePass[i].str_txt_eff == "CA") {
                        flg_end_eff_text_fo = false;
                    }
                }
            }

            // With no fade pending, the page can end: the variables for var_line are applied, the
            // effect flags are cleared, and the per-line text arrays are rebuilt at
            // DrawPageAll.Length entries, all false or 0.
            if (flg_end_eff_text_fo) {
                //次の行に移るに従い、変数管理
                SetChangeVariable(DrawPagePass[var_line].str_pass_cond_chng);

                //文章、テキスト読み上げ、SE、BGI、キャラの描画を終わらせる
                flg_end_eff_bgi = false; flg_end_eff_cha = false; flg_end_eff_text = false; flg_end_eff_se = false;

                flg_text_fo = new bool[DrawPageAll.Length];
                int_text_alpha = new int[DrawPageAll.Length]; int_text_size = new int[DrawPageAll.Length];
                
                InitializeArrayFlg(flg_text_fo, false, 0);
                InitializeArrayInt(int_text_alpha, 0, 0); InitializeArrayInt(int_text_size, 0, 0);


                //文章描画処理微調整
                int_draw_char = 0;											//行変更にともない文字初期化
                flg = true;
            } else {
                // A fade is pending, so the method sets state 221 and returns false, and the
                // caller skips its page-end work for this call.
                int_state = 221;
            }
            return flg;
        }

        /// <summary>
        /// type 0 plays background music from DX.bgm and type 1 an effect from DX.se; any other
        /// type does nothing. A negative number returns at once, but a number past the array's end
        /// is not checked here.
        /// </summary>
        static void PlaySound(int type, int no) {
            if (no < 0) return;

            if (type == 0) {
                // Rewinding to 0 before Play means a repeated call restarts the sound rather than
                // leaving it where it was.
                DX.bgm[no].CurrentPosition = 0;
                DX.bgm[no].Play();
                // DX.bgm_play records the track as playing; effects keep no such record.
                DX.bgm_play[no] = true;

            } else if (type == 1) {
                // The effect volume is set from ChangeVolume(0) on every call, before rewinding
                // and playing.
                DX.se[no].Volume = ChangeVolume(0);
                DX.se[no].CurrentPosition = 0;
                DX.se[no].Play();
            }
        }
    }
}
