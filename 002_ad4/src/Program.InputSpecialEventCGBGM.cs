/*
 * Handles one call's worth of input for two gallery screens: the special event CG viewer and the
 * special BGM player. Each routine reads the pointer, rebuilds its hit rectangles from fixed
 * layout numbers passed through ConvWinSize_ItoI, and updates selection state shared through
 * static fields. Hovering an unlocked entry selects it and plays a cursor sound. Left click or
 * Enter acts on the selection or on an arrow or back button, while right click or Shift returns to
 * the previous screen by changing int_state. Arrow keys only move the system cursor onto a target,
 * and the hover test of a later call turns that into a selection.
 */
using ELNEVEX.BASE;
using System.Windows.Forms;

namespace ad4 {
    public partial class Program {

        //特殊イベントCG鑑賞画面入力
        static void InputSpecialEventCG() {
            // Called first so every hit test below compares against the pointer position it stores
            // in int_mouse_posx and int_mouse_posy.
            GetPointerPosition();

            // Both arrays are sized like the unlock flags so one slot number indexes all three
            // alike. Index 0 is never written, and the loop below writes up to index 40, so
            // flg_transit_eve needs at least 41 entries.
            int[] int_select_btn_x = new int[flg_transit_eve.Length];
            int[] int_select_btn_y = new int[flg_transit_eve.Length];

            //X,Yの格納
            int int_posx = 61;
            // Every group of ten slots gets the same three-four-three grid, because int_posx never
            // changes with i. Row y=76 holds slots 1-3 at x 61, 367 and 673; row y=276 holds slots
            // 4-7 at x 61 to 979; row y=476 holds slots 8-10 at x 367 to 979, all on a 306 pitch.
            // Slot 13 therefore sits exactly where slot 3 does.
            for (int i = 0; i < 4; i++) {
                int_select_btn_x[(i * 10) + 1] = ConvWinSize_ItoI(int_posx);
                int_select_btn_y[(i * 10) + 1] = ConvWinSize_ItoI(76);
                int_select_btn_x[(i * 10) + 2] = ConvWinSize_ItoI(int_posx + 306);
                int_select_btn_y[(i * 10) + 2] = ConvWinSize_ItoI(76);
                int_select_btn_x[(i * 10) + 3] = ConvWinSize_ItoI(int_posx + (306 * 2));
                int_select_btn_y[(i * 10) + 3] = ConvWinSize_ItoI(76);

                int_select_btn_x[(i * 10) + 4] = ConvWinSize_ItoI(int_posx);
                int_select_btn_y[(i * 10) + 4] = ConvWinSize_ItoI(276);
                int_select_btn_x[(i * 10) + 5] = ConvWinSize_ItoI(int_posx + 306);
                int_select_btn_y[(i * 10) + 5] = ConvWinSize_ItoI(276);
                int_select_btn_x[(i * 10) + 6] = ConvWinSize_ItoI(int_posx + (306 * 2));
                int_select_btn_y[(i * 10) + 6] = ConvWinSize_ItoI(276);
                int_select_btn_x[(i * 10) + 7] = ConvWinSize_ItoI(int_posx + (306 * 3));
                int_select_btn_y[(i * 10) + 7] = ConvWinSize_ItoI(276);

                int_select_btn_x[(i * 10) + 8] = ConvWinSize_ItoI(int_posx + 306);
                int_select_btn_y[(i * 10) + 8] = ConvWinSize_ItoI(476);
                int_select_btn_x[(i * 10) + 9] = ConvWinSize_ItoI(int_posx + (306 * 2));
                int_select_btn_y[(i * 10) + 9] = ConvWinSize_ItoI(476);
                int_select_btn_x[(i * 10) + 10] = ConvWinSize_ItoI(int_posx + (306 * 3));
                int_select_btn_y[(i * 10) + 10] = ConvWinSize_ItoI(476);
            }
            //CG枠用のX,Yの格納
            int[] int_select_icon_x = new int[flg_transit_eve.Length];
            int[] int_select_icon_y = new int[flg_transit_eve.Length];
            // Each icon frame is inset 2 from its button: a 256x144 icon inside a 260x148 button.
            // The keyboard code aims at icon centres, so at scale 1 slot 1's centre is x
            // 63+128=191, y 78+72=150.
            for (int i = 0; i < int_select_icon_x.Length; i++) {
                int_select_icon_x[i] = int_select_btn_x[i] + 2;
                int_select_icon_y[i] = int_select_btn_y[i] + 2; ;
            }

            //入力情報処理
            int int_cancel_posx = ConvWinSize_ItoI(1155);
            int int_cancel_posy = ConvWinSize_ItoI(18);
            int int_prev_posx = ConvWinSize_ItoI(1142);
            int int_prev_posy = ConvWinSize_ItoI(48);
            int int_decision_posx = ConvWinSize_ItoI(1000);
            int int_decision_posy = ConvWinSize_ItoI(643);
            int int_btn_width = ConvWinSize_ItoI(260);
            int int_btn_height = ConvWinSize_ItoI(148);
            int int_icon_width = ConvWinSize_ItoI(256);
            int int_icon_height = ConvWinSize_ItoI(144);
            int int_cancel_width = ConvWinSize_ItoI(66);
            int int_other_width = ConvWinSize_ItoI(177);
            int int_other_height = ConvWinSize_ItoI(27);

            //マウスカーソルがボタン上にあるか？
            bool flg_mouse_on_button = false;
            // Only the current page's ten slots are tested, e.g. page 1 checks 11 to 20. Locked
            // slots (flg_transit_eve false) are skipped and the first hit wins. The cursor sound
            // plays only when the hovered slot differs from the one stored on the previous call,
            // so resting on a slot stays silent.
            for (int i = (10 * int_sel_sp_eve_page) + 1; i <= 10 * (int_sel_sp_eve_page + 1); i++) {
                if (flg_transit_eve[i]) {
                    if ((int_mouse_posx >= int_select_btn_x[i]) & (int_mouse_posx <= int_select_btn_x[i] + int_btn_width)) {
                        if ((int_mouse_posy >= int_select_btn_y[i]) & (int_mouse_posy <= int_select_btn_y[i] + int_btn_height)) {
                            if (int_sel_sp_eve_pic != i)
                                PlaySound((int)SoundType.SystemSE, (int)SEs.Sys_SelCursor);

                            int_sel_sp_eve_pic = i;
                            flg_mouse_on_button = true;
                            break;
                        }
                    }
                }
            }
            // -1 means nothing is hovered. The click and Enter loops compare slot numbers against
            // it, so they choose nothing in that case.
            if (!flg_mouse_on_button)
                int_sel_sp_eve_pic = -1;

            //トグルの判定
            if (int_sel_sp_eve_page > 0) {
                //前へ
                if ((int_mouse_posx >= int_prev_posx) & (int_mouse_posx <= int_prev_posx + int_cancel_width)) {
                    // The prev flag can only become true above page 0. The sound plays only on its
                    // false-to-true edge, and leaving the arrow clears the flag.
                    if ((int_mouse_posy >= int_prev_posy) & (int_mouse_posy <= int_prev_posy + int_other_height)) {
                        if (!flg_sel_arrow_prev)
                            PlaySound((int)SoundType.SystemSE, (int)SEs.Sys_SelCursor);

                        flg_sel_arrow_prev = true;
                    } else
                        flg_sel_arrow_prev = false;
                } else
                    flg_sel_arrow_prev = false;
            } else
                flg_sel_arrow_prev = false;
            // The next arrow is live only below page 2. Together with the prev test above, arrow
            // paging keeps int_sel_sp_eve_page within 0 to 2, and an arrow outside that range has
            // its flag forced false so clicking it does nothing.
            if (int_sel_sp_eve_page < 2) {
                //次へ
                if ((int_mouse_posx >= int_cancel_posx) & (int_mouse_posx <= int_cancel_posx + int_cancel_width)) {
                    if ((int_mouse_posy >= int_cancel_posy) & (int_mouse_posy <= int_cancel_posy + int_other_height)) {
                        if (!flg_sel_arrow_next)
                            PlaySound((int)SoundType.SystemSE, (int)SEs.Sys_SelCursor);

                        flg_sel_arrow_next = true;
                    } else
                        flg_sel_arrow_next = false;
                } else
                    flg_sel_arrow_next = false;
            } else
                flg_sel_arrow_next = false;

            //戻るボタンの判定
            if ((int_mouse_posx >= int_decision_posx) & (int_mouse_posx <= int_decision_posx + int_other_width)) {
                // The back button follows the same edge rule: one sound on entering, flag cleared
                // on leaving.
                if ((int_mouse_posy >= int_decision_posy) & (int_mouse_posy <= int_decision_posy + int_other_height)) {
                    if (!flg_sel_cancel)
                        PlaySound((int)SoundType.SystemSE, (int)SEs.Sys_SelCursor);

                    flg_sel_cancel = true;
                } else
                    flg_sel_cancel = false;
            } else
                flg_sel_cancel = false;

            // At most one input is handled per call, in this order: left click, Enter, right
            // click, Shift, then arrow keys. Setting the keep flag makes the press act once,
            // because the branch is skipped while the keep flag stays set even if the button is
            // still down.
            if (flg_click[0] & !flg_clickkeep[0]) { //クリックした際に
                flg_clickkeep[0] = true;
                // This finds a slot only while one is hovered, since int_sel_sp_eve_pic is -1
                // otherwise and no slot number is negative.
                for (int i = (10 * int_sel_sp_eve_page) + 1; i <= 10 * (int_sel_sp_eve_page + 1); i++) {
                    if (i == int_sel_sp_eve_pic) {
                        PlaySound((int)SoundType.SystemSE, (int)SEs.Sys_Decision);
                        int int_eve_no = i;
                        // Slot numbers from 30 upward are shifted by one before the image lookup.
                        // Slot 29 stays 29, slot 30 becomes 31 and slot 40 becomes 41, so number
                        // 30 is never requested from here.
                        if (int_eve_no >= 30)
                            int_eve_no++;
                        // GetUseImage receives group 2 and the adjusted number. The state then
                        // switches to EVE_SP_CONF_Y with int_alpha_back at 255, unlike the back
                        // path, which uses 0.
                        GetUseImage(2, int_eve_no);

                        int_state = (int)States.EVE_SP_CONF_Y;
                        int_alpha_back = 255;
                        break;
                    }
                }
                // These checks run even after a slot was chosen. At scale 1 their areas never
                // overlap the slot rows (arrows end at y 75, slots span 76 to 624, back starts at
                // 643), so normally only one action applies. Prev and next reset the page offsets
                // for the scroll state: top at 0, second at -1280 for prev or 1280 for next.
                if (flg_sel_arrow_prev) { //前へ
                    PlaySound((int)SoundType.SystemSE, (int)SEs.Sys_Decision);
                    int_posx_sp_eve_page_top = 0;
                    int_posx_sp_eve_page_sec = -1280;
                    int_state = (int)States.EVE_SP_SCRROL_P;
                } else if (flg_sel_arrow_next) { //次へ
                    PlaySound((int)SoundType.SystemSE, (int)SEs.Sys_Decision);
                    int_posx_sp_eve_page_top = 0;
                    int_posx_sp_eve_page_sec = 1280;
                    int_state = (int)States.EVE_SP_SCRROL_N;
                } else if (flg_sel_cancel) { //前の画面へ
                    PlaySound((int)SoundType.SystemSE, (int)SEs.Sys_Decision);
                    int_alpha_back = 0;
                    int_state = (int)States.SP_TIT;
                }
            } else if ((flg_keys[(int)Keys.Enter] & !flg_keyskeep[(int)Keys.Enter])) { //エンターキーが押された際に
                flg_keyskeep[(int)Keys.Enter] = true;
                for (int i = (10 * int_sel_sp_eve_page) + 1; i <= 10 * (int_sel_sp_eve_page + 1); i++) {
                    if (i == int_sel_sp_eve_pic) {
                        PlaySound((int)SoundType.SystemSE, (int)SEs.Sys_Decision);
                        int int_eve_no = i;
                        if (int_eve_no >= 30)
                            int_eve_no++;
                        GetUseImage(2, int_eve_no);

                        int_state = (int)States.EVE_SP_CONF_Y;
                        int_alpha_back = 255;
                        break;
                    }
                }
                if (flg_sel_arrow_prev) { //前へ
                    PlaySound((int)SoundType.SystemSE, (int)SEs.Sys_Decision);
                    int_posx_sp_eve_page_top = 0;
                    int_posx_sp_eve_page_sec = -1280;
                    int_state = (int)States.EVE_SP_SCRROL_P;
                } else if (flg_sel_arrow_next) { //次へ
                    PlaySound((int)SoundType.SystemSE, (int)SEs.Sys_Decision);
                    int_posx_sp_eve_page_top = 0;
                    int_posx_sp_eve_page_sec = 1280;
                    int_state = (int)States.EVE_SP_SCRROL_N;
                } else if (flg_sel_cancel) { //前の画面へ
                    PlaySound((int)SoundType.SystemSE, (int)SEs.Sys_Decision);
                    int_alpha_back = 0;
                    int_state = (int)States.SP_TIT;
                }
            } else if (flg_click[1] & !flg_clickkeep[1]) { //前の画面へ
                flg_clickkeep[1] = true;
                PlaySound((int)SoundType.SystemSE, (int)SEs.Sys_Decision);
                int_alpha_back = 0;
                int_state = (int)States.SP_TIT;
            } else if (flg_keys[(int)Keys.ShiftKey] & !flg_keyskeep[(int)Keys.ShiftKey]) { //前の画面へ
                flg_keyskeep[(int)Keys.ShiftKey] = true;
                PlaySound((int)SoundType.SystemSE, (int)SEs.Sys_Decision);
                int_alpha_back = 0;
                int_state = (int)States.SP_TIT;
            } else {
                // Arrow keys choose a target point from where the pointer is and move the system
                // cursor there. Rows are recognised by y alone, using page-one slots 1, 4 and 8,
                // which share positions with every page. A target may be a locked slot: the cursor
                // lands there, but the hover test will not select it.
                if (flg_keys[(int)Keys.Up] & !flg_keyskeep[(int)Keys.Up]) { //上が押されたら
                    flg_keyskeep[(int)Keys.Up] = true;
                    int int_sel_posx = int_mouse_posx;
                    int int_sel_posy = int_mouse_posy;
                    // Up from the next arrow wraps to the back button at the bottom.
                    if ((int_mouse_posx >= int_cancel_posx) & (int_mouse_posx <= int_cancel_posx + int_cancel_width) & (int_mouse_posy >= int_cancel_posy) & (int_mouse_posy <= int_cancel_posy + int_other_height)) {
                        int_sel_posx = int_decision_posx + (int_other_width / 2);
                        int_sel_posy = int_decision_posy + (int_other_height / 2);
                    } else if ((int_mouse_posx >= int_prev_posx) & (int_mouse_posx <= int_prev_posx + int_cancel_width) & (int_mouse_posy >= int_prev_posy) & (int_mouse_posy <= int_prev_posy + int_other_height)) {
                        // Up from prev goes to next while next is live (page below 2), otherwise
                        // to back.
                        if (int_sel_sp_eve_page < 2) {
                            int_sel_posx = int_cancel_posx + (int_cancel_width / 2);
                            int_sel_posy = int_cancel_posy + (int_other_height / 2);
                        } else {
                            int_sel_posx = int_decision_posx + (int_other_width / 2);
                            int_sel_posy = int_decision_posy + (int_other_height / 2);
                        }
                    } else if ((int_mouse_posy >= int_select_btn_y[1]) & (int_mouse_posy <= int_select_btn_y[1] + int_btn_height)) {
                        if (int_sel_sp_eve_page > 0) {
                            int_sel_posx = int_prev_posx + (int_cancel_width / 2);
                            int_sel_posy = int_prev_posy + (int_other_height / 2);
                        } else {
                            int_sel_posx = int_cancel_posx + (int_cancel_width / 2);
                            int_sel_posy = int_cancel_posy + (int_other_height / 2);
                        }
                    } else if ((int_mouse_posy >= int_select_btn_y[4]) & (int_mouse_posy <= int_select_btn_y[4] + int_btn_height)) {
                        if ((int_mouse_posx >= int_select_btn_x[4]) & (int_mouse_posx <= int_select_btn_x[4] + int_btn_width)) {
                            int_sel_posx = int_select_icon_x[1] + (int_icon_width / 2);
                        } else if ((int_mouse_posx >= int_select_btn_x[5]) & (int_mouse_posx <= int_select_btn_x[5] + int_btn_width)) {
                            int_sel_posx = int_select_icon_x[2] + (int_icon_width / 2);
                        } else if ((int_mouse_posx >= int_select_btn_x[6]) & (int_mouse_posx <= int_select_btn_x[6] + int_btn_width)) {
                            int_sel_posx = int_select_icon_x[3] + (int_icon_width / 2);
                        } else if ((int_mouse_posx >= int_select_btn_x[7]) & (int_mouse_posx <= int_select_btn_x[7] + int_btn_width)) {
                            int_sel_posx = int_select_icon_x[3] + (int_icon_width / 2);
                        }

                        int_sel_posy = int_select_icon_y[1] + (int_icon_height / 2);
                    } else if ((int_mouse_posy >= int_select_btn_y[8]) & (int_mouse_posy <= int_select_btn_y[8] + int_btn_height)) {
                        if ((int_mouse_posx >= int_select_btn_x[8]) & (int_mouse_posx <= int_select_btn_x[8] + int_btn_width)) {
                            int_sel_posx = int_select_icon_x[5] + (int_icon_width / 2);
                        } else if ((int_mouse_posx >= int_select_btn_x[9]) & (int_mouse_posx <= int_select_btn_x[9] + int_btn_width)) {
                            int_sel_posx = int_select_icon_x[6] + (int_icon_width / 2);
                        } else if ((int_mouse_posx >= int_select_btn_x[10]) & (int_mouse_posx <= int_select_btn_x[10] + int_btn_width)) {
                            int_sel_posx = int_select_icon_x[7] + (int_icon_width / 2);
                        }

                        int_sel_posy = int_select_icon_y[5] + (int_icon_height / 2);
                    } else if (flg_sel_cancel) {
                        int_sel_posx = int_select_icon_x[10] + (int_icon_width / 2);
                        int_sel_posy = int_select_icon_y[10] + (int_icon_height / 2);
                    } else {
                        int_sel_posx = int_select_icon_x[10] + (int_icon_width / 2);
                        int_sel_posy = int_select_icon_y[10] + (int_icon_height / 2);
                    }

                    // The target is in the same coordinates as the hit tests and is converted with
                    // MainForm.PointToScreen before the cursor is moved.
                    System.Windows.Forms.Cursor.Position = MainForm.PointToScreen(new System.Drawing.Point(int_sel_posx, int_sel_posy));
                } else if (flg_keys[(int)Keys.Down] & !flg_keyskeep[(int)Keys.Down]) { //下が押されたら
                    flg_keyskeep[(int)Keys.Down] = true;
                    int int_sel_posx = int_mouse_posx;
                    int int_sel_posy = int_mouse_posy;
                    // Down from the next arrow goes to prev when prev is live, otherwise to slot
                    // 1.
                    if ((int_mouse_posx >= int_cancel_posx) & (int_mouse_posx <= int_cancel_posx + int_cancel_width) & (int_mouse_posy >= int_cancel_posy) & (int_mouse_posy <= int_cancel_posy + int_other_height)) {
                        if (int_sel_sp_eve_page > 0) {
                            int_sel_posx = int_prev_posx + (int_cancel_width / 2);
                            int_sel_posy = int_prev_posy + (int_other_height / 2);
                        } else {
                            int_sel_posx = int_select_icon_x[1] + (int_icon_width / 2);
                            int_sel_posy = int_select_icon_y[1] + (int_icon_height / 2);
                        }
                    } else if ((int_mouse_posx >= int_prev_posx) & (int_mouse_posx <= int_prev_posx + int_cancel_width) & (int_mouse_posy >= int_prev_posy) & (int_mouse_posy <= int_prev_posy + int_other_height)) {
                        // Down from the prev arrow goes to slot 1.
                        int_sel_posx = int_select_icon_x[1] + (int_icon_width / 2);
                        int_sel_posy = int_select_icon_y[1] + (int_icon_height / 2);
                    } else if ((int_mouse_posy >= int_select_btn_y[1]) & (int_mouse_posy <= int_select_btn_y[1] + int_btn_height)) {
                        if ((int_mouse_posx >= int_select_btn_x[1]) & (int_mouse_posx <= int_select_btn_x[1] + int_btn_width)) {
                            int_sel_posx = int_select_icon_x[4] + (int_icon_width / 2);
                        } else if ((int_mouse_posx >= int_select_btn_x[2]) & (int_mouse_posx <= int_select_btn_x[2] + int_btn_width)) {
                            int_sel_posx = int_select_icon_x[5] + (int_icon_width / 2);
                        } else if ((int_mouse_posx >= int_select_btn_x[3]) & (int_mouse_posx <= int_select_btn_x[3] + int_btn_width)) {
                            int_sel_posx = int_select_icon_x[6] + (int_icon_width / 2);
                        }

                        int_sel_posy = int_select_icon_y[4] + (int_icon_height / 2);
                    } else if ((int_mouse_posy >= int_select_btn_y[4]) & (int_mouse_posy <= int_select_btn_y[4] + int_btn_height)) {
                        if ((int_mouse_posx >= int_select_btn_x[4]) & (int_mouse_posx <= int_select_btn_x[4] + int_btn_width)) {
                            int_sel_posx = int_select_icon_x[8] + (int_icon_width / 2);
                        } else if ((int_mouse_posx >= int_select_btn_x[5]) & (int_mouse_posx <= int_select_btn_x[5] + int_btn_width)) {
                            int_sel_posx = int_select_icon_x[8] + (int_icon_width / 2);
                        } else if ((int_mouse_posx >= int_select_btn_x[6]) & (int_mouse_posx <= int_select_btn_x[6] + int_btn_width)) {
                            int_sel_posx = int_select_icon_x[9] + (int_icon_width / 2);
                        } else if ((int_mouse_posx >= int_select_btn_x[7]) & (int_mouse_posx <= int_select_btn_x[7] + int_btn_width)) {
                            int_sel_posx = int_select_icon_x[10] + (int_icon_width / 2);
                        }

                        int_sel_posy = int_select_icon_y[8] + (int_icon_height / 2);
                    } else if ((int_mouse_posy >= int_select_btn_y[8]) & (int_mouse_posy <= int_select_btn_y[8] + int_btn_height)) {
                        int_sel_posx = int_decision_posx + (int_other_width / 2);
                        int_sel_posy = int_decision_posy + (int_other_height / 2);
                    } else if (flg_sel_cancel) {
                        // Down from back wraps to the top right: next if the page is below 2, else
                        // prev.
                        if (int_sel_sp_eve_page < 2) {
                            int_sel_posx = int_cancel_posx + (int_cancel_width / 2);
                            int_sel_posy = int_cancel_posy + (int_other_height / 2);
                        } else {
                            int_sel_posx = int_prev_posx + (int_cancel_width / 2);
                            int_sel_posy = int_prev_posy + (int_other_height / 2);
                        }
                    } else {
                        // From anywhere else, Down goes to slot 1.
                        int_sel_posx = int_select_icon_x[1] + (int_icon_width / 2);
                        int_sel_posy = int_select_icon_y[1] + (int_icon_height / 2);
                    }

                    System.Windows.Forms.Cursor.Position = MainForm.PointToScreen(new System.Drawing.Point(int_sel_posx, int_sel_posy));
                } else if (flg_keys[(int)Keys.Left] & !flg_keyskeep[(int)Keys.Left]) { //左が押されたら
                    flg_keyskeep[(int)Keys.Left] = true;
                    int int_sel_posx = int_mouse_posx;
                    int int_sel_posy = int_mouse_posy;
                    // Left between the arrows moves next→prev only above page 0 and prev→next only
                    // below page 2. Otherwise, and on the back button or empty space, no branch
                    // changes the target, so the cursor is set to where it already is.
                    if ((int_mouse_posx >= int_cancel_posx) & (int_mouse_posx <= int_cancel_posx + int_cancel_width) & (int_mouse_posy >= int_cancel_posy) & (int_mouse_posy <= int_cancel_posy + int_other_height)) {
                        if (int_sel_sp_eve_page > 0) {
                            int_sel_posx = int_prev_posx + (int_cancel_width / 2);
                            int_sel_posy = int_prev_posy + (int_other_height / 2);
                        }
                    } else if ((int_mouse_posx >= int_prev_posx) & (int_mouse_posx <= int_prev_posx + int_cancel_width) & (int_mouse_posy >= int_prev_posy) & (int_mouse_posy <= int_prev_posy + int_other_height)) {
                        if (int_sel_sp_eve_page < 2) {
                            int_sel_posx = int_cancel_posx + (int_cancel_width / 2);
                            int_sel_posy = int_cancel_posy + (int_other_height / 2);
                        }
                    } else if ((int_mouse_posy >= int_select_btn_y[1]) & (int_mouse_posy <= int_select_btn_y[1] + int_btn_height)) {
                        if ((int_mouse_posx >= int_select_btn_x[1]) & (int_mouse_posx <= int_select_btn_x[1] + int_btn_width)) {
                            int_sel_posx = int_select_icon_x[3] + (int_icon_width / 2);
                        } else if ((int_mouse_posx >= int_select_btn_x[2]) & (int_mouse_posx <= int_select_btn_x[2] + int_btn_width)) {
                            int_sel_posx = int_select_icon_x[1] + (int_icon_width / 2);
                        } else if ((int_mouse_posx >= int_select_btn_x[3]) & (int_mouse_posx <= int_select_btn_x[3] + int_btn_width)) {
                            int_sel_posx = int_select_icon_x[2] + (int_icon_width / 2);
                        }

                        int_sel_posy = int_select_icon_y[1] + (int_icon_height / 2);
                    } else if ((int_mouse_posy >= int_select_btn_y[4]) & (int_mouse_posy <= int_select_btn_y[4] + int_btn_height)) {
                        if ((int_mouse_posx >= int_select_btn_x[4]) & (int_mouse_posx <= int_select_btn_x[4] + int_btn_width)) {
                            int_sel_posx = int_select_icon_x[7] + (int_icon_width / 2);
                        } else if ((int_mouse_posx >= int_select_btn_x[5]) & (int_mouse_posx <= int_select_btn_x[5] + int_btn_width)) {
                            int_sel_posx = int_select_icon_x[4] + (int_icon_width / 2);
                        } else if ((int_mouse_posx >= int_select_btn_x[6]) & (int_mouse_posx <= int_select_btn_x[6] + int_btn_width)) {
                            int_sel_posx = int_select_icon_x[5] + (int_icon_width / 2);
                        } else if ((int_mouse_posx >= int_select_btn_x[7]) & (int_mouse_posx <= int_select_btn_x[7] + int_btn_width)) {
                            int_sel_posx = int_select_icon_x[6] + (int_icon_width / 2);
                        }

                        int_sel_posy = int_select_icon_y[4] + (int_icon_height / 2);
                    } else if ((int_mouse_posy >= int_select_btn_y[8]) & (int_mouse_posy <= int_select_btn_y[8] + int_btn_height)) {
                        if ((int_mouse_posx >= int_select_btn_x[8]) & (int_mouse_posx <= int_select_btn_x[8] + int_btn_width)) {
                            int_sel_posx = int_select_icon_x[10] + (int_icon_width / 2);
                        } else if ((int_mouse_posx >= int_select_btn_x[9]) & (int_mouse_posx <= int_select_btn_x[9] + int_btn_width)) {
                            int_sel_posx = int_select_icon_x[8] + (int_icon_width / 2);
                        } else if ((int_mouse_posx >= int_select_btn_x[10]) & (int_mouse_posx <= int_select_btn_x[10] + int_btn_width)) {
                            int_sel_posx = int_select_icon_x[9] + (int_icon_width / 2);
                        }

                        int_sel_posy = int_select_icon_y[8] + (int_icon_height / 2);
                    }

                    System.Windows.Forms.Cursor.Position = MainForm.PointToScreen(new System.Drawing.Point(int_sel_posx, int_sel_posy));
                } else if (flg_keys[(int)Keys.Right] & !flg_keyskeep[(int)Keys.Right]) { //右が押されたら
                    flg_keyskeep[(int)Keys.Right] = true;
                    int int_sel_posx = int_mouse_posx;
                    int int_sel_posy = int_mouse_posy;
                    // Right handles the arrows exactly as Left does, so on the top bar either key
                    // toggles between next and prev where both are live.
                    if ((int_mouse_posx >= int_cancel_posx) & (int_mouse_posx <= int_cancel_posx + int_cancel_width) & (int_mouse_posy >= int_cancel_posy) & (int_mouse_posy <= int_cancel_posy + int_other_height)) {
                        if (int_sel_sp_eve_page > 0) {
                            int_sel_posx = int_prev_posx + (int_cancel_width / 2);
                            int_sel_posy = int_prev_posy + (int_other_height / 2);
                        }
                    } else if ((int_mouse_posx >= int_prev_posx) & (int_mouse_posx <= int_prev_posx + int_cancel_width) & (int_mouse_posy >= int_prev_posy) & (int_mouse_posy <= int_prev_posy + int_other_height)) {
                        if (int_sel_sp_eve_page < 2) {
                            int_sel_posx = int_cancel_posx + (int_cancel_width / 2);
                            int_sel_posy = int_cancel_posy + (int_other_height / 2);
                        }
                    } else if ((int_mouse_posy >= int_select_btn_y[1]) & (int_mouse_posy <= int_select_btn_y[1] + int_btn_height)) {
                        if ((int_mouse_posx >= int_select_btn_x[1]) & (int_mouse_posx <= int_select_btn_x[1] + int_btn_width)) {
                            int_sel_posx = int_select_icon_x[2] + (int_icon_width / 2);
                        } else if ((int_mouse_posx >= int_select_btn_x[2]) & (int_mouse_posx <= int_select_btn_x[2] + int_btn_width)) {
                            int_sel_posx = int_select_icon_x[3] + (int_icon_width / 2);
                        } else if ((int_mouse_posx >= int_select_btn_x[3]) & (int_mouse_posx <= int_select_btn_x[3] + int_btn_width)) {
                            int_sel_posx = int_select_icon_x[1] + (int_icon_width / 2);
                        }

                        int_sel_posy = int_select_icon_y[1] + (int_icon_height / 2);
                    } else if ((int_mouse_posy >= int_select_btn_y[4]) & (int_mouse_posy <= int_select_btn_y[4] + int_btn_height)) {
                        if ((int_mouse_posx >= int_select_btn_x[4]) & (int_mouse_posx <= int_select_btn_x[4] + int_btn_width)) {
                            int_sel_posx = int_select_icon_x[5] + (int_icon_width / 2);
                        } else if ((int_mouse_posx >= int_select_btn_x[5]) & (int_mouse_posx <= int_select_btn_x[5] + int_btn_width)) {
                            int_sel_posx = int_select_icon_x[6] + (int_icon_width / 2);
                        } else if ((int_mouse_posx >= int_select_btn_x[6]) & (int_mouse_posx <= int_select_btn_x[6] + int_btn_width)) {
                            int_sel_posx = int_select_icon_x[7] + (int_icon_width / 2);
                        } else if ((int_mouse_posx >= int_select_btn_x[7]) & (int_mouse_posx <= int_select_btn_x[7] + int_btn_width)) {
                            int_sel_posx = int_select_icon_x[4] + (int_icon_width / 2);
                        }

                        int_sel_posy = int_select_icon_y[4] + (int_icon_height / 2);
                    } else if ((int_mouse_posy >= int_select_btn_y[8]) & (int_mouse_posy <= int_select_btn_y[8] + int_btn_height)) {
                        if ((int_mouse_posx >= int_select_btn_x[8]) & (int_mouse_posx <= int_select_btn_x[8] + int_btn_width)) {
                            int_sel_posx = int_select_icon_x[9] + (int_icon_width / 2);
                        } else if ((int_mouse_posx >= int_select_btn_x[9]) & (int_mouse_posx <= int_select_btn_x[9] + int_btn_width)) {
                            int_sel_posx = int_select_icon_x[10] + (int_icon_width / 2);
                        } else if ((int_mouse_posx >= int_select_btn_x[10]) & (int_mouse_posx <= int_select_btn_x[10] + int_btn_width)) {
                            int_sel_posx = int_select_icon_x[8] + (int_icon_width / 2);
                        }

                        int_sel_posy = int_select_icon_y[8] + (int_icon_height / 2);
                    }

                    System.Windows.Forms.Cursor.Position = MainForm.PointToScreen(new System.Drawing.Point(int_sel_posx, int_sel_posy));
                }
            }
        }

        //########################
        //####　特別なBGM選択画面入力
        //########################
        static void InputSpecialBGM() {
            // Refreshes the stored pointer position before the hit tests, as in the CG screen.
            GetPointerPosition();

            // Index 0 is unused, and the layout loop writes buttons 1 to 24, so flg_transit_bgm
            // needs at least 25 entries even though only 1 to 22 are tested below.
            int[] int_select_btn_x = new int[flg_transit_bgm.Length];
            int[] int_select_btn_y = new int[flg_transit_bgm.Length];

            //X,Yの格納
            int int_posx = 77;
            int int_posy = 159;
            // Builds four columns of six buttons, numbered down each column. Column i holds
            // buttons 6i+1 to 6i+6 at x 77+300i. Even columns start at y 159 and odd columns at y
            // 196, so neighbouring columns are staggered, and each row drops 75. For example,
            // button 8 is column 1, row 1: x 377, y 196+75 = 271 before scaling.
            for (int i = 0; i < 4; i++) {
                int_posx = 77 + 300 * i;
                if ((i % 2) == 0) int_posy = 159; else int_posy = 196;
                for (int j = 0; j < 6; j++) {
                    int_select_btn_x[(1 + (6 * i)) + j] = ConvWinSize_ItoI(int_posx);
                    int_select_btn_y[(1 + (6 * i)) + j] = ConvWinSize_ItoI(int_posy);
                    int_posy = int_posy + 75;
                }
            }

            //入力情報処理
            int int_decision_posx = ConvWinSize_ItoI(1000);
            int int_decision_posy = ConvWinSize_ItoI(643);
            // Each track's hit box is 225 by 26; the back box matches the CG screen's.
            int int_btn_width = ConvWinSize_ItoI(225);
            int int_btn_height = ConvWinSize_ItoI(26);
            int int_other_height = ConvWinSize_ItoI(27);
            int int_other_width = ConvWinSize_ItoI(177);

            //マウスカーソルがボタン上にあるか？
            bool flg_mouse_on_button = false;
            // Only buttons 1 to 22 can be hovered, so the last column holds just four tracks, 19
            // to 22. Locked tracks are skipped, and the sound plays only when the hovered track
            // changes.
            for (int i = 1; i <= 22; i++) {
                if (!flg_transit_bgm[i])
                    continue;

                if ((int_mouse_posx >= int_select_btn_x[i]) & (int_mouse_posx <= int_select_btn_x[i] + int_btn_width)) {
                    if ((int_mouse_posy >= int_select_btn_y[i]) & (int_mouse_posy <= int_select_btn_y[i] + int_btn_height)) {
                        if (int_sel_sp_bgm != i)
                            PlaySound((int)SoundType.SystemSE, (int)SEs.Sys_SelCursor);

                        int_sel_sp_bgm = i;
                        flg_mouse_on_button = true;
                        break;
                    }
                }
            }
            // -1 means nothing is hovered, so a click then falls through to the back-button test.
            if (!flg_mouse_on_button)
                int_sel_sp_bgm = -1;

            //戻るボタンの判定
            if ((int_mouse_posx >= int_decision_posx) & (int_mouse_posx <= int_decision_posx + int_other_width)) {
                if ((int_mouse_posy >= int_decision_posy) & (int_mouse_posy <= int_decision_posy + int_other_height)) {
                    if (!flg_sel_cancel)
                        PlaySound((int)SoundType.SystemSE, (int)SEs.Sys_SelCursor);

                    flg_sel_cancel = true;
                } else
                    flg_sel_cancel = false;
            } else
                flg_sel_cancel = false;

            // Uses the same priority order and keep-flag edge rule as the CG screen.
            if (flg_click[0] & !flg_clickkeep[0]) { //クリックした際に
                flg_clickkeep[0] = true;
                // A hovered track takes precedence over the back button in this branch.
                if (int_sel_sp_bgm >= 0) {
                    PlaySound((int)SoundType.SystemSE, (int)SEs.Sys_Decision);
                    // Every BGM index from 0 to Length-1 is stopped first, so at most one track
                    // from this screen plays afterwards.
                    for (int i = 0; i < flg_transit_bgm.Length; i++)
                        StopSound((int)SoundType.BGM, i); ///停止

                    // Choosing the track already playing toggles it off: everything has just been
                    // stopped and int_play_sp_bgm becomes 0, a value no hovered track can have
                    // because tracks start at 1. Any other track gets its volume from
                    // ChangeVolume, is played, and is remembered.
                    if (int_play_sp_bgm != int_sel_sp_bgm) {
                        DX.bgm[int_sel_sp_bgm].Volume = ChangeVolume((int)SoundType.BGM);
                        PlaySound((int)SoundType.BGM, int_sel_sp_bgm); ///再生
                        int_play_sp_bgm = int_sel_sp_bgm;
                    } else
                        int_play_sp_bgm = 0;
                } else if (flg_sel_cancel) { //前の画面へ
                    PlaySound((int)SoundType.SystemSE, (int)SEs.Sys_Decision);
                    int_alpha_back = 0;
                    int_state = (int)States.BGM_TIT;
                }
            } else if ((flg_keys[(int)Keys.Enter] & !flg_keyskeep[(int)Keys.Enter])) { //エンターキーが押された際に
                flg_keyskeep[(int)Keys.Enter] = true;
                if (int_sel_sp_bgm >= 0) {
                    PlaySound((int)SoundType.SystemSE, (int)SEs.Sys_Decision);
                    for (int i = 0; i < flg_transit_bgm.Length; i++)
                        StopSound((int)SoundType.BGM, i); ///停止

                    if (int_play_sp_bgm != int_sel_sp_bgm) {
                        DX.bgm[int_sel_sp_bgm].Volume = ChangeVolume((int)SoundType.BGM);
                        PlaySound((int)SoundType.BGM, int_sel_sp_bgm); ///再生
                        int_play_sp_bgm = int_sel_sp_bgm;
                    } else
                        int_play_sp_bgm = 0;
                } else if (flg_sel_cancel) { //前の画面へ
                    PlaySound((int)SoundType.SystemSE, (int)SEs.Sys_Decision);
                    int_alpha_back = 0;
                    int_state = (int)States.BGM_TIT;
                }
            } else if (flg_click[1] & !flg_clickkeep[1]) { //前の画面へ
                flg_clickkeep[1] = true;
                PlaySound((int)SoundType.SystemSE, (int)SEs.Sys_Decision);
                int_alpha_back = 0;
                int_state = (int)States.BGM_TIT;
            } else if (flg_keys[(int)Keys.ShiftKey] & !flg_keyskeep[(int)Keys.ShiftKey]) { //前の画面へ
                flg_keyskeep[(int)Keys.ShiftKey] = true;
                PlaySound((int)SoundType.SystemSE, (int)SEs.Sys_Decision);
                int_alpha_back = 0;
                int_state = (int)States.BGM_TIT;
            } else {
                // Up scans for a button whose column contains the pointer's x and whose band, from
                // one button height above its top to its bottom, contains the pointer's y. The
                // band lets a pointer slightly above a button still count as being on it.
                if (flg_keys[(int)Keys.Up] & !flg_keyskeep[(int)Keys.Up]) { //上が押されたら
                    flg_keyskeep[(int)Keys.Up] = true;
                    int int_sel_posx = int_mouse_posx;
                    int int_sel_posy = int_mouse_posy;
                    bool flg_check = false;
                    for (int i = 1; i <= 22; i++) {
                        if ((int_mouse_posx >= int_select_btn_x[i]) & (int_mouse_posx <= int_select_btn_x[i] + int_btn_width)) {
                            if ((int_mouse_posy >= int_select_btn_y[i] - int_btn_height) & (int_mouse_posy <= int_select_btn_y[i] + int_btn_height)) {
                                // Up wraps inside a column: tops 1, 7 and 13 go to their bottoms
                                // 6, 12 and 18; 19, top of the short last column, goes to back;
                                // every other button goes to i-1.
                                if ((i == 1) | (i == 7) | (i == 13)) {
                                    int_sel_posx = int_select_btn_x[i + 5] + (int_btn_width / 2);
                                    int_sel_posy = int_select_btn_y[i + 5] + (int_btn_height / 2);
                                } else if (i == 19) {
                                    int_sel_posx = int_decision_posx + (int_other_width / 2);
                                    int_sel_posy = int_decision_posy + (int_other_height / 2);
                                } else {
                                    int_sel_posx = int_select_btn_x[i - 1] + (int_btn_width / 2);
                                    int_sel_posy = int_select_btn_y[i - 1] + (int_btn_height / 2);
                                }
                                flg_check = true;
                                break;
                            }
                        }
                    }
                    // The back-button test runs after the scan and overrides it, so Up from back
                    // goes to 22, the last track. With no button found and not on back, Up goes to
                    // back.
                    if (flg_sel_cancel) {
                        int_sel_posx = int_select_btn_x[22] + (int_btn_width / 2);
                        int_sel_posy = int_select_btn_y[22] + (int_btn_height / 2);
                    } else if (!flg_check) {
                        int_sel_posx = int_decision_posx + (int_other_width / 2);
                        int_sel_posy = int_decision_posy + (int_other_height / 2);
                    }

                    System.Windows.Forms.Cursor.Position = MainForm.PointToScreen(new System.Drawing.Point(int_sel_posx, int_sel_posy));
                } else if (flg_keys[(int)Keys.Down] & !flg_keyskeep[(int)Keys.Down]) { //下が押されたら
                    flg_keyskeep[(int)Keys.Down] = true;
                    int int_sel_posx = int_mouse_posx;
                    int int_sel_posy = int_mouse_posy;
                    bool flg_check = false;
                    // Down uses a band from a button's top to two heights below it. At scale 1
                    // that is 52 against a row pitch of 75, so one pointer position never matches
                    // two rows.
                    for (int i = 1; i <= 22; i++) {
                        if ((int_mouse_posx >= int_select_btn_x[i]) & (int_mouse_posx <= int_select_btn_x[i] + int_btn_width)) {
                            if ((int_mouse_posy >= int_select_btn_y[i]) & (int_mouse_posy <= int_select_btn_y[i] + (int_btn_height * 2))) {
                                // Down wraps column bottoms 6, 12 and 18 to their tops (i-5),
                                // sends 22 to back, and moves every other button to i+1.
                                if ((i == 6) | (i == 12) | (i == 18)) {
                                    int_sel_posx = int_select_btn_x[i - 5] + (int_btn_width / 2);
                                    int_sel_posy = int_select_btn_y[i - 5] + (int_btn_height / 2);
                                } else if (i == 22) {
                                    int_sel_posx = int_decision_posx + (int_other_width / 2);
                                    int_sel_posy = int_decision_posy + (int_other_height / 2);
                                } else {
                                    int_sel_posx = int_select_btn_x[i + 1] + (int_btn_width / 2);
                                    int_sel_posy = int_select_btn_y[i + 1] + (int_btn_height / 2);
                                }
                                flg_check = true;
                                break;
                            }
                        }
                    }
                    // From back, Down goes to 19, top of the last column. With nothing found, it
                    // goes to 1.
                    if (flg_sel_cancel) {
                        int_sel_posx = int_select_btn_x[19] + (int_btn_width / 2);
                        int_sel_posy = int_select_btn_y[19] + (int_btn_height / 2);
                    } else if (!flg_check) {
                        int_sel_posx = int_select_btn_x[1] + (int_btn_width / 2);
                        int_sel_posy = int_select_btn_y[1] + (int_btn_height / 2);
                    }

                    System.Windows.Forms.Cursor.Position = MainForm.PointToScreen(new System.Drawing.Point(int_sel_posx, int_sel_posy));
                } else if (flg_keys[(int)Keys.Left] & !flg_keyskeep[(int)Keys.Left]) { //左が押されたら
                    flg_keyskeep[(int)Keys.Left] = true;
                    int int_sel_posx = int_mouse_posx;
                    int int_sel_posy = int_mouse_posy;
                    bool flg_check = false;
                    for (int i = 1; i <= 22; i++) {
                        if ((int_mouse_posx >= int_select_btn_x[i]) & (int_mouse_posx <= int_select_btn_x[i] + int_btn_width)) {
                            if ((int_mouse_posy >= int_select_btn_y[i]) & (int_mouse_posy <= int_select_btn_y[i] + (int_btn_height * 2))) {
                                // Left moves one column back (i-6, e.g. 9→3). From column 0, rows
                                // 1 to 4 wrap to the last column (i+18, e.g. 3→21). Rows 5 and 6
                                // have no partner in the four-track last column, so they wrap to
                                // column 2 (5→17, 6→18).
                                if ((i >= 1) & (i <= 4)) {
                                    int_sel_posx = int_select_btn_x[i + 18] + (int_btn_width / 2);
                                    int_sel_posy = int_select_btn_y[i + 18] + (int_btn_height / 2);
                                } else if ((i >= 5) & (i <= 6)) {
                                    int_sel_posx = int_select_btn_x[i + 12] + (int_btn_width / 2);
                                    int_sel_posy = int_select_btn_y[i + 12] + (int_btn_height / 2);
                                } else {
                                    int_sel_posx = int_select_btn_x[i - 6] + (int_btn_width / 2);
                                    int_sel_posy = int_select_btn_y[i - 6] + (int_btn_height / 2);
                                }
                                flg_check = true;
                                break;
                            }

                        }
                    }
                    // With nothing found and not on back, Left goes to 19. On back, the target
                    // stays at the pointer, so the cursor does not move.
                    if (!flg_check & !flg_sel_cancel) {
                        int_sel_posx = int_select_btn_x[19] + (int_btn_width / 2);
                        int_sel_posy = int_select_btn_y[19] + (int_btn_height / 2);
                    }

                    System.Windows.Forms.Cursor.Position = MainForm.PointToScreen(new System.Drawing.Point(int_sel_posx, int_sel_posy));
                } else if (flg_keys[(int)Keys.Right] & !flg_keyskeep[(int)Keys.Right]) { //右が押されたら
                    flg_keyskeep[(int)Keys.Right] = true;
                    int int_sel_posx = int_mouse_posx;
                    int int_sel_posy = int_mouse_posy;
                    bool flg_check = false;
                    for (int i = 1; i <= 22; i++) {
                        if ((int_mouse_posx >= int_select_btn_x[i]) & (int_mouse_posx <= int_select_btn_x[i] + int_btn_width)) {
                            if ((int_mouse_posy >= int_select_btn_y[i]) & (int_mouse_posy <= int_select_btn_y[i] + (int_btn_height * 2))) {
                                // Right mirrors Left: 19 to 22 wrap to 1 to 4 (i-18); 17 and 18,
                                // which have no right neighbour, wrap to 5 and 6 (i-12); every
                                // other button goes to i+6, e.g. 8→14.
                                if ((i >= 19) & (i <= 22)) {
                                    int_sel_posx = int_select_btn_x[i - 18] + (int_btn_width / 2);
                                    int_sel_posy = int_select_btn_y[i - 18] + (int_btn_height / 2);
                                } else if ((i >= 17) & (i <= 18)) {
                                    int_sel_posx = int_select_btn_x[i - 12] + (int_btn_width / 2);
                                    int_sel_posy = int_select_btn_y[i - 12] + (int_btn_height / 2);
                                } else {
                                    int_sel_posx = int_select_btn_x[i + 6] + (int_btn_width / 2);
                                    int_sel_posy = int_select_btn_y[i + 6] + (int_btn_height / 2);
                                }
                                flg_check = true;
                                break;
                            }

                        }
                    }
                    // Off every button and off back, Right goes to 1. On back, the cursor stays
                    // where it is.
                    if (!flg_check & !flg_sel_cancel) {
                        int_sel_posx = int_select_btn_x[1] + (int_btn_width / 2);
                        int_sel_posy = int_select_btn_y[1] + (int_btn_height / 2);
                    }

                    // The target is converted to screen coordinates through MainForm.PointToScreen
                    // before the cursor moves, as on the CG screen.
                    System.Windows.Forms.Cursor.Position = MainForm.PointToScreen(new System.Drawing.Point(int_sel_posx, int_sel_posy));
                }
            }
        }
    }
}
