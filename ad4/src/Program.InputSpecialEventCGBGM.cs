/*
 * Handles one frame of input for two bonus screens: an event-picture gallery with ten slots per
 * page, and a music room with 22 track slots. Each call reads the pointer through
 * GetPointerPosition and rebuilds hit boxes scaled by ConvWinSize_ItoI. It then updates shared
 * hover state (the selected slot and the arrow and cancel flags), which the rest of the same call
 * acts on. At most one press is handled per call, and the click and key latches in flg_clickkeep
 * and flg_keyskeep stop a held input from repeating. Arrow keys never change the selection
 * directly; they move the system cursor onto a target box, and the hover test on the next call
 * picks it up.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Security.Cryptography;
namespace ad4
{
    public partial class Program
    {
        //===================================================================
        //特別CGの状態
        //===================================================================
        static void InputSpecialEventCG()
        {
            //マウス座標を取得
            GetPointerPosition();

            //各CGの座標
            int[] ipx = new int[flg_transit_eve.Length];
            int[] ipy = new int[flg_transit_eve.Length];
            int ix = 61;
            // Fills slots 10*z+1 to 10*z+10 for z = 0 to 3 with the same layout, so a slot's box
            // depends only on its place within a page: slot 13 has the same box as slot 3. This
            // needs flg_transit_eve.Length of at least 41, because z = 3 writes index 40. Index 0
            // is never written and stays at 0,0.
            for (int z = 0; z < 4; z++)
            {
                // Row one has three slots 306 unscaled units apart, starting at x = 61, y = 76.
                // Row two (slots 4 to 7) adds a fourth slot at 61 + 918 = 979, with y = 276. Row
                // three (slots 8 to 10) drops the leftmost slot, so it starts at 367, with y =
                // 476.
                ipx[z * 10 + 1] = ConvWinSize_ItoI(ix); ipy[z * 10 + 1] = ConvWinSize_ItoI(76);
                ipx[z * 10 + 2] = ConvWinSize_ItoI(ix + 306); ipy[z * 10 + 2] = ConvWinSize_ItoI(76);
                ipx[z * 10 + 3] = ConvWinSize_ItoI(ix + 612); ipy[z * 10 + 3] = ConvWinSize_ItoI(76);
                ipx[z * 10 + 4] = ConvWinSize_ItoI(ix); ipy[z * 10 + 4] = ConvWinSize_ItoI(276);
                ipx[z * 10 + 5] = ConvWinSize_ItoI(ix + 306); ipy[z * 10 + 5] = ConvWinSize_ItoI(276);
                ipx[z * 10 + 6] = ConvWinSize_ItoI(ix + 612); ipy[z * 10 + 6] = ConvWinSize_ItoI(276);
                ipx[z * 10 + 7] = ConvWinSize_ItoI(ix + 918); ipy[z * 10 + 7] = ConvWinSize_ItoI(276);
                ipx[z * 10 + 8] = ConvWinSize_ItoI(ix + 306); ipy[z * 10 + 8] = ConvWinSize_ItoI(476);
                ipx[z * 10 + 9] = ConvWinSize_ItoI(ix + 612); ipy[z * 10 + 9] = ConvWinSize_ItoI(476);
                ipx[z * 10 + 10] = ConvWinSize_ItoI(ix + 918); ipy[z * 10 + 10] = ConvWinSize_ItoI(476);
            }

            //各CGの鍵の座標
            int[] ilx = new int[flg_transit_eve.Length];
            int[] ily = new int[flg_transit_eve.Length];
            // Each key box is offset by a fixed 2 after scaling and is 256 by 144 against the
            // slot's 260 by 148, so it sits close to the slot's middle. Cursor moves from the
            // arrow keys aim at the centers of these boxes.
            for (int z = 0; z < ilx.Length; z++)
            { ilx[z] = ipx[z] + 2; ily[z] = ipy[z] + 2; }

            //次へ矢印と前に戻る矢印、キャンセルのXYを取得
            int ipx_arrow_next = ConvWinSize_ItoI(1155);
            int ipy_arrow_next = ConvWinSize_ItoI(18);
            int ipx_arrow_prev = ConvWinSize_ItoI(1142);
            int ipy_arrow_prev = ConvWinSize_ItoI(48);
            int ipx_sel_cancel = ConvWinSize_ItoI(1000);
            int ipy_sel_cancel = ConvWinSize_ItoI(643);
            int iszx_sel_bg = ConvWinSize_ItoI(260), iszy_sel_bg = ConvWinSize_ItoI(148);//選択バック
            int iszx_sel_key = ConvWinSize_ItoI(256), iszy_sel_key = ConvWinSize_ItoI(144);//選択時の鍵
            int iszx_arrow_next = ConvWinSize_ItoI(66);//矢印
            int iszy_arrow_next = ConvWinSize_ItoI(27);//矢印
            int iszx_sel_cancel = ConvWinSize_ItoI(177);//キャンセル
            int iszy_sel_cancel = ConvWinSize_ItoI(27);//キャンセル

            //選択バックに乗っているか判定
            bool flg_flag = false;
            // Hover test over the current page only; for int_sel_sp_eve_page = 1 it checks slots
            // 11 to 20. Locked slots (flg_transit_eve false) are skipped, and the first box
            // containing the pointer wins. Edges count as inside, because both bounds use >= and
            // <=.
            for (int z = (10 * int_sel_sp_eve_page + 1); z <= (10 * (int_sel_sp_eve_page + 1)); z++)
            {
                if (flg_transit_eve[z])
                {
                    if (int_mouse_posx >= ipx[z] & int_mouse_posx <= (ipx[z] + iszx_sel_bg) &
                        int_mouse_posy >= ipy[z] & int_mouse_posy <= (ipy[z] + iszy_sel_bg))
                    {
                        // The sound plays only when the hovered slot changes, so resting on one
                        // slot plays it once.
                        if (int_sel_sp_eve_pic != z) { PlaySound(1, 90); }
                        int_sel_sp_eve_pic = z;
                        flg_flag = true;
                        break;
                    }
                }
            }
            // Outside every unlocked box the selection is cleared to -1, which the click and Enter
            // handlers below never match.
            if (flg_flag == false) { int_sel_sp_eve_pic = -1; }

            //前に戻る矢印に乗っているか判定
            if (int_sel_sp_eve_page > 0)
            {
                // The previous arrow is live only from page 1 onward. On page 0 its flag is forced
                // false even when the pointer is over its box, so a click there does nothing.
                if (int_mouse_posx >= ipx_arrow_prev & int_mouse_posx <= (ipx_arrow_prev + iszx_arrow_next) &
                    int_mouse_posy >= ipy_arrow_prev & int_mouse_posy <= (ipy_arrow_prev + iszy_arrow_next))
                {
                    if (flg_sel_arrow_prev == false) { PlaySound(1, 90); }
                    flg_sel_arrow_prev = true;
                }
                else { flg_sel_arrow_prev = false; }
            }
            else { flg_sel_arrow_prev = false; }

            //次へ矢印に乗っているか判定
            if (int_sel_sp_eve_page < 2)
            {
                // Pages run 0 to 2: the next arrow is live only while int_sel_sp_eve_page is below
                // 2, mirroring the previous arrow's check.
                if (int_mouse_posx >= ipx_arrow_next & int_mouse_posx <= (ipx_arrow_next + iszx_arrow_next) &
                    int_mouse_posy >= ipy_arrow_next & int_mouse_posy <= (ipy_arrow_next + iszy_arrow_next))
                {
                    if (flg_sel_arrow_next == false) { PlaySound(1, 90); }
                    flg_sel_arrow_next = true;
                }
                else { flg_sel_arrow_next = false; }
            }
            else { flg_sel_arrow_next = false; }

            //キャンセルに乗っているか判定
            if (int_mouse_posx >= ipx_sel_cancel & int_mouse_posx <= (ipx_sel_cancel + iszx_sel_cancel) &
                int_mouse_posy >= ipy_sel_cancel & int_mouse_posy <= (ipy_sel_cancel + iszy_sel_cancel))
            {
                // Same enter-once pattern as the arrows: the flag remembers whether the pointer
                // was over cancel on the last call, so the sound plays only on entry.
                if (flg_sel_cancel == false) { PlaySound(1, 90); }
                flg_sel_cancel = true;
            }
            else { flg_sel_cancel = false; }

            //特別CGの表示
            int ix_use_e;
            //左クリックを検知
            if (flg_click[0] == true & flg_clickkeep[0] == false)
            {
                // Latching flg_clickkeep[0] makes one press act once. While it stays true this
                // branch is skipped, and the hover state above keeps updating without repeating
                // the action.
                flg_clickkeep[0] = true;

                //表示
                for (int z = (10 * int_sel_sp_eve_page + 1); z <= (10 * (int_sel_sp_eve_page + 1)); z++)
                {
                    // int_sel_sp_eve_pic already came from this page's hover test, so this loop
                    // only confirms it lies within slots 10*page+1 to 10*page+10; a value of -1
                    // never matches.
                    if (z == int_sel_sp_eve_pic)
                    {
                        PlaySound(1, 91);
                        //特殊67Dagoonを修正
                        ix_use_e = z; if (ix_use_e >= 30) { ix_use_e = ix_use_e + 1; }
                        GetUseImage(2, ix_use_e);
                        // int_state 425 hands control to the picture view, with int_alpha_back set
                        // to full 255.
                        int_state = 425;
                        int_alpha_back = 255;
                        break;
                    }
                }

                //次へ次へ次へ次へ次へ次へ次へ次へ次へ
                if (flg_sel_arrow_next == true)
                {
                    // These branches form an else-if chain, so next beats previous, which beats
                    // cancel. They run after the picture loop, so if both fire, the last int_state
                    // written wins.
                    PlaySound(1, 91);
                    // Page scroll setup: the current page starts at offset 0 and the incoming page
                    // at 1280, then int_state 428 takes over. The previous-arrow branch mirrors
                    // this with -1280 and state 426. The page index itself is not changed here.
                    int_posx_sp_eve_page_top = 0;
                    int_posx_sp_eve_page_sec = 1280;
                    int_state = 428;
                }

                //前に戻る←←←←←←←←←←←←←←←←←←←←←←←←←←←←←
                else if (flg_sel_arrow_prev == true)
                {
                    PlaySound(1, 91);
                    int_posx_sp_eve_page_top = 0;
                    int_posx_sp_eve_page_sec = -1280;
                    int_state = 426;
                }

                //キャンセルを押すと
                else if (flg_sel_cancel == true)
                {
                    PlaySound(1, 91);
                    // int_state 438 is the exit target shared by the cancel box, right click and
                    // flg_keys[16].
                    int_state = 438;
                }
            }

            //EnterかSpaceキーが押されたときにも表示
            //これがないと、選択が何もないのにEnterを押すと、何も選択されません
            else if (flg_keys[13] == true & flg_keyskeep[13] == false)
            {
                // Enter repeats the left-click actions in the same order, reading the same hover
                // flags, so a keyboard confirm acts on whatever the pointer currently sits over.
                flg_keyskeep[13] = true;
                for (int z = (10 * int_sel_sp_eve_page + 1); z <= (10 * (int_sel_sp_eve_page + 1)); z++)
                {
                    if (z == int_sel_sp_eve_pic)
                    {
                        PlaySound(1, 91);
                        //特殊67Dagoonを修正
                        ix_use_e = z; if (ix_use_e >= 30) { ix_use_e = ix_use_e + 1; }
                        // Same slot-number shift as in the click path.
                        GetUseImage(2, ix_use_e);
                        int_state = 425;
                        int_alpha_back = 255;
                        break;
                    }
                }

                if (flg_sel_arrow_next == true)
                {
                    PlaySound(1, 91);
                    int_posx_sp_eve_page_top = 0;
                    int_posx_sp_eve_page_sec = 1280;
                    int_state = 428;
                }

                else if (flg_sel_arrow_prev == true)
                {
                    PlaySound(1, 91);
                    int_posx_sp_eve_page_top = 0;
                    int_posx_sp_eve_page_sec = -1280;
                    int_state = 426;
                }

                else if (flg_sel_cancel == true)
                {
                    PlaySound(1, 91);
                    int_state = 438;
                }
            }

            //右クリックでも戻れる（SEあり）
            else if (flg_click[1] == true & flg_clickkeep[1] == false)
            {
                // Right click exits whatever is hovered, since this branch tests no hover flag.
                flg_clickkeep[1] = true;
                PlaySound(1, 91);
                int_state = 438;
            }

            //Escキーでも戻れる（SEあり）
            else if (flg_keys[16] == true & flg_keyskeep[16] == false)
            {
                // Same exit as right click, with its own key latch.
                flg_keyskeep[16] = true;
                PlaySound(1, 91);
                int_state = 438;
            }

            //キー入力で移動しますよ【↑】
            else if (flg_keys[38] == true & flg_keyskeep[38] == false)
            {
                // Up key: the box under the pointer is found in the order next arrow, previous
                // arrow, row one, row two, row three, then cancel, and a target point is written.
                // The target starts at the pointer's own position, so an x between slots inside a
                // matched row is kept unchanged.
                flg_keyskeep[38] = true;
                int ix_set; int iy_set;
                ix_set = int_mouse_posx;
                iy_set = int_mouse_posy;

                // From the next arrow, up wraps to the middle of the cancel button at the bottom.
                if (int_mouse_posx >= ipx_arrow_next & int_mouse_posx <= (ipx_arrow_next + iszx_arrow_next) &
                    int_mouse_posy >= ipy_arrow_next & int_mouse_posy <= (ipy_arrow_next + iszy_arrow_next))
                {
                    ix_set = ipx_sel_cancel + iszx_sel_cancel / 2;
                    iy_set = ipy_sel_cancel + iszy_sel_cancel / 2;
                }

                else if (int_mouse_posx >= ipx_arrow_prev & int_mouse_posx <= (ipx_arrow_prev + iszx_arrow_next) &
                         int_mouse_posy >= ipy_arrow_prev & int_mouse_posy <= (ipy_arrow_prev + iszy_arrow_next))//前に戻る←矢印
                {
                    // From the previous arrow, up goes to the next arrow, or straight to cancel on
                    // page 2, where the next arrow is disabled.
                    if (int_sel_sp_eve_page < 2)
                    {
                        ix_set = ipx_arrow_next + iszx_arrow_next / 2;
                        iy_set = ipy_arrow_next + iszy_arrow_next / 2;
                    }
                    else
                    {
                        ix_set = ipx_sel_cancel + iszx_sel_cancel / 2;
                        iy_set = ipy_sel_cancel + iszy_sel_cancel / 2;
                    }
                }

                //1段目
                else if (int_mouse_posy >= ipy[1] & int_mouse_posy <= (ipy[1] + iszy_sel_bg))
                {
                    // Rows are matched by their y band only, so any x in the band counts. Up from
                    // row one goes to the previous arrow on pages 1 and 2, and to the next arrow
                    // on page 0.
                    if (int_sel_sp_eve_page > 0)
                    {
                        ix_set = ipx_arrow_prev + iszx_arrow_next / 2;
                        iy_set = ipy_arrow_prev + iszy_arrow_next / 2;
                    }
                    else
                    {
                        ix_set = ipx_arrow_next + iszx_arrow_next / 2;
                        iy_set = ipy_arrow_next + iszy_arrow_next / 2;
                    }
                }

                //2段目
                else if (int_mouse_posy >= ipy[4] & int_mouse_posy <= (ipy[4] + iszy_sel_bg))
                {
                    // Row two has four slots under row one's three. Slots 4, 5 and 6 go to the key
                    // boxes of slots 1, 2 and 3, and slot 7 also goes to slot 3. Indices 1 to 10
                    // serve every page because the boxes repeat per page.
                    if (int_mouse_posx >= ipx[4] & int_mouse_posx <= (ipx[4] + iszx_sel_bg))
                    { ix_set = ilx[1] + iszx_sel_key / 2; }
                    else if (int_mouse_posx >= ipx[5] & int_mouse_posx <= (ipx[5] + iszx_sel_bg))
                    { ix_set = ilx[2] + iszx_sel_key / 2; }
                    else if (int_mouse_posx >= ipx[6] & int_mouse_posx <= (ipx[6] + iszx_sel_bg))
                    { ix_set = ilx[3] + iszx_sel_key / 2; }
                    else if (int_mouse_posx >= ipx[7] & int_mouse_posx <= (ipx[7] + iszx_sel_bg))
                    { ix_set = ilx[3] + iszx_sel_key / 2; }
                    // The y is row one's key center, whether or not an x matched.
                    iy_set = ily[1] + iszy_sel_key / 2;
                }

                //3段目
                else if (int_mouse_posy >= ipy[8] & int_mouse_posy <= (ipy[8] + iszy_sel_bg))
                {
                    // Row three's slots 8, 9 and 10 go up to slots 5, 6 and 7, the ones with the
                    // same x.
                    if (int_mouse_posx >= ipx[8] & int_mouse_posx <= (ipx[8] + iszx_sel_bg))
                    { ix_set = ilx[5] + iszx_sel_key / 2; }
                    else if (int_mouse_posx >= ipx[9] & int_mouse_posx <= (ipx[9] + iszx_sel_bg))
                    { ix_set = ilx[6] + iszx_sel_key / 2; }
                    else if (int_mouse_posx >= ipx[10] & int_mouse_posx <= (ipx[10] + iszx_sel_bg))
                    { ix_set = ilx[7] + iszx_sel_key / 2; }
                    iy_set = ily[5] + iszy_sel_key / 2;
                }

                //キャンセルの上
                else if (flg_sel_cancel == true)
                {
                    // From cancel, and from any point not matched above, up lands on slot 10, the
                    // bottom-right picture.
                    ix_set = ilx[10] + iszx_sel_key / 2;
                    iy_set = ily[10] + iszy_sel_key / 2;
                }

                //デフォルトポジション
                else
                {
                    ix_set = ilx[10] + iszx_sel_key / 2;
                    iy_set = ily[10] + iszy_sel_key / 2;
                }
                // Cursor.Position takes screen coordinates, so the client-area point is converted
                // with MainForm.PointToScreen. The hover test at the top of the next call then
                // selects whatever lies there.
                Cursor.Position = MainForm.PointToScreen(new Point(ix_set, iy_set));
            }

            //キー入力で移動しますよ【↓】
            else if (flg_keys[40] == true & flg_keyskeep[40] == false)
            {
                // Down key mirrors up: the arrows lead into the grid, rows step down, row three
                // goes to cancel, and cancel wraps back to the arrows.
                flg_keyskeep[40] = true;
                int ix_set; int iy_set;
                ix_set = int_mouse_posx;
                iy_set = int_mouse_posy;

                if (int_mouse_posx >= ipx_arrow_next & int_mouse_posx <= (ipx_arrow_next + iszx_arrow_next) &
                    int_mouse_posy >= ipy_arrow_next & int_mouse_posy <= (ipy_arrow_next + iszy_arrow_next))//次へ矢印
                {
                    // From the next arrow, down goes to the previous arrow when it is live (page 1
                    // or 2), and to slot 1 on page 0.
                    if (int_sel_sp_eve_page > 0)
                    {
                        ix_set = ipx_arrow_prev + iszx_arrow_next / 2;
                        iy_set = ipy_arrow_prev + iszy_arrow_next / 2;
                    }
                    else
                    {
                        ix_set = ilx[1] + iszx_sel_key / 2;
                        iy_set = ily[1] + iszy_sel_key / 2;
                    }
                }

                else if (int_mouse_posx >= ipx_arrow_prev & int_mouse_posx <= (ipx_arrow_prev + iszx_arrow_next) &
                         int_mouse_posy >= ipy_arrow_prev & int_mouse_posy <= (ipy_arrow_prev + iszy_arrow_next))//前に戻る←矢印
                {
                    // The previous arrow sits below the next arrow, so down from it enters the
                    // grid at slot 1.
                    ix_set = ilx[1] + iszx_sel_key / 2;
                    iy_set = ily[1] + iszy_sel_key / 2;
                }

                //1段目
                else if (int_mouse_posy >= ipy[1] & int_mouse_posy <= (ipy[1] + iszy_sel_bg))
                {
                    // Slots 1, 2 and 3 go down to slots 4, 5 and 6, which share their x values.
                    if (int_mouse_posx >= ipx[1] & int_mouse_posx <= (ipx[1] + iszx_sel_bg))
                    { ix_set = ilx[4] + iszx_sel_key / 2; }
                    else if (int_mouse_posx >= ipx[2] & int_mouse_posx <= (ipx[2] + iszx_sel_bg))
                    { ix_set = ilx[5] + iszx_sel_key / 2; }
                    else if (int_mouse_posx >= ipx[3] & int_mouse_posx <= (ipx[3] + iszx_sel_bg))
                    { ix_set = ilx[6] + iszx_sel_key / 2; }
                    iy_set = ily[4] + iszy_sel_key / 2;
                }

                //2段目
                else if (int_mouse_posy >= ipy[4] & int_mouse_posy <= (ipy[4] + iszy_sel_bg))
                {
                    // Row three has no slot under slot 4, so both 4 and 5 go to slot 8; 6 goes to
                    // 9 and 7 goes to 10.
                    if (int_mouse_posx >= ipx[4] & int_mouse_posx <= (ipx[4] + iszx_sel_bg))
                    { ix_set = ilx[8] + iszx_sel_key / 2; }
                    else if (int_mouse_posx >= ipx[5] & int_mouse_posx <= (ipx[5] + iszx_sel_bg))
                    { ix_set = ilx[8] + iszx_sel_key / 2; }
                    else if (int_mouse_posx >= ipx[6] & int_mouse_posx <= (ipx[6] + iszx_sel_bg))
                    { ix_set = ilx[9] + iszx_sel_key / 2; }
                    else if (int_mouse_posx >= ipx[7] & int_mouse_posx <= (ipx[7] + iszx_sel_bg))
                    { ix_set = ilx[10] + iszx_sel_key / 2; }
                    iy_set = ily[8] + iszy_sel_key / 2;
                }

                //3段目
                else if (int_mouse_posy >= ipy[8] & int_mouse_posy <= (ipy[8] + iszy_sel_bg))
                {
                    // Any point in row three's band goes to the middle of cancel.
                    ix_set = ipx_sel_cancel + iszx_sel_cancel / 2;
                    iy_set = ipy_sel_cancel + iszy_sel_cancel / 2;
                }

                //キャンセルの下
                else if (flg_sel_cancel == true)
                {
                    // Down from cancel wraps to the top right: the next arrow, or the previous
                    // arrow on page 2, where the next arrow is disabled.
                    if (int_sel_sp_eve_page < 2)
                    {
                        ix_set = ipx_arrow_next + iszx_arrow_next / 2;
                        iy_set = ipy_arrow_next + iszy_sel_cancel / 2;
                    }
                    else
                    {
                        ix_set = ipx_arrow_prev + iszx_arrow_next / 2;
                        iy_set = ipy_arrow_prev + iszy_arrow_next / 2;
                    }
                }

                //デフォルトポジション
                else
                {
                    // With the pointer anywhere else, down starts the grid at slot 1.
                    ix_set = ilx[1] + iszx_sel_key / 2;
                    iy_set = ily[1] + iszy_sel_key / 2;
                }
                Cursor.Position = MainForm.PointToScreen(new Point(ix_set, iy_set));
            }

            //キー入力で移動しますよ【←】
            else if (flg_keys[37] & flg_keyskeep[37] == false)
            {
                // Left key: the two arrows swap with each other while both are live, and each row
                // wraps around within itself. There is no default case, so a pointer outside every
                // box is set back where it was.
                flg_keyskeep[37] = true;
                int ix_set; int iy_set;
                ix_set = int_mouse_posx;
                iy_set = int_mouse_posy;

                if (int_mouse_posx >= ipx_arrow_next & int_mouse_posx <= (ipx_arrow_next + iszx_arrow_next) &
                    int_mouse_posy >= ipy_arrow_next & int_mouse_posy <= (ipy_arrow_next + iszy_arrow_next))
                {
                    // From the next arrow, left moves to the previous arrow only when page > 0.
                    // Otherwise ix_set and iy_set keep the pointer's own position.
                    if (int_sel_sp_eve_page > 0)
                    {
                        ix_set = ipx_arrow_prev + iszx_arrow_next / 2;
                        iy_set = ipy_arrow_prev + iszy_arrow_next / 2;
                    }
                    //何もしない
                }

                else if (int_mouse_posx >= ipx_arrow_prev & int_mouse_posx <= (ipx_arrow_prev + iszx_arrow_next) &
                         int_mouse_posy >= ipy_arrow_prev & int_mouse_posy <= (ipy_arrow_prev + iszy_arrow_next))
                {
                    if (int_sel_sp_eve_page < 2)
                    {
                        ix_set = ipx_arrow_next + iszx_arrow_next / 2;
                        iy_set = ipy_arrow_next + iszy_arrow_next / 2;
                    }
                    //何もしない
                }

                //1段目
                else if (int_mouse_posy >= ipy[1] & int_mouse_posy <= (ipy[1] + iszy_sel_bg))
                {
                    // Row one wraps: slot 1 goes to 3, 2 goes to 1, and 3 goes to 2.
                    if (int_mouse_posx >= ipx[1] & int_mouse_posx <= (ipx[1] + iszx_sel_bg))
                    { ix_set = ilx[3] + iszx_sel_key / 2; }
                    else if (int_mouse_posx >= ipx[2] & int_mouse_posx <= (ipx[2] + iszx_sel_bg))
                    { ix_set = ilx[1] + iszx_sel_key / 2; }
                    else if (int_mouse_posx >= ipx[3] & int_mouse_posx <= (ipx[3] + iszx_sel_bg))
                    { ix_set = ilx[2] + iszx_sel_key / 2; }
                    iy_set = ily[1] + iszy_sel_key / 2;
                }

                //2段目
                else if (int_mouse_posy >= ipy[4] & int_mouse_posy <= (ipy[4] + iszy_sel_bg))
                {
                    // Row two wraps over four slots: 4 goes to 7, 5 to 4, 6 to 5, and 7 to 6.
                    if (int_mouse_posx >= ipx[4] & int_mouse_posx <= (ipx[4] + iszx_sel_bg))
                    { ix_set = ilx[7] + iszx_sel_key / 2; }
                    else if (int_mouse_posx >= ipx[5] & int_mouse_posx <= (ipx[5] + iszx_sel_bg))
                    { ix_set = ilx[4] + iszx_sel_key / 2; }
                    else if (int_mouse_posx >= ipx[6] & int_mouse_posx <= (ipx[6] + iszx_sel_bg))
                    { ix_set = ilx[5] + iszx_sel_key / 2; }
                    else if (int_mouse_posx >= ipx[7] & int_mouse_posx <= (ipx[7] + iszx_sel_bg))
                    { ix_set = ilx[6] + iszx_sel_key / 2; }
                    iy_set = ily[4] + iszy_sel_key / 2;
                }

                //3段目
                else if (int_mouse_posy >= ipy[8] & int_mouse_posy <= (ipy[8] + iszy_sel_bg))
                {
                    // Row three wraps: 8 goes to 10, 9 to 8, and 10 to 9.
                    if (int_mouse_posx >= ipx[8] & int_mouse_posx <= (ipx[8] + iszx_sel_bg))
                    { ix_set = ilx[10] + iszx_sel_key / 2; }
                    else if (int_mouse_posx >= ipx[9] & int_mouse_posx <= (ipx[9] + iszx_sel_bg))
                    { ix_set = ilx[8] + iszx_sel_key / 2; }
                    else if (int_mouse_posx >= ipx[10] & int_mouse_posx <= (ipx[10] + iszx_sel_bg))
                    { ix_set = ilx[9] + iszx_sel_key / 2; }
                    iy_set = ily[8] + iszy_sel_key / 2;
                }

                // Always written, even when nothing matched, which leaves the pointer in place.
                Cursor.Position = MainForm.PointToScreen(new Point(ix_set, iy_set));
            }

            //キー入力で移動しますよ【→】
            else if (flg_keys[39] & flg_keyskeep[39] == false)
            {
                // Right key mirrors left. The arrow cases are the same swap, and each row steps to
                // the next slot, wrapping from its last slot back to its first.
                flg_keyskeep[39] = true;
                int ix_set; int iy_set;
                ix_set = int_mouse_posx;
                iy_set = int_mouse_posy;

                if (int_mouse_posx >= ipx_arrow_next & int_mouse_posx <= (ipx_arrow_next + iszx_arrow_next) &
                    int_mouse_posy >= ipy_arrow_next & int_mouse_posy <= (ipy_arrow_next + iszy_arrow_next))
                {
                    if (int_sel_sp_eve_page > 0)
                    {
                        ix_set = ipx_arrow_prev + iszx_arrow_next / 2;
                        iy_set = ipy_arrow_prev + iszy_arrow_next / 2;
                    }
                    //何もしない
                }

                else if (int_mouse_posx >= ipx_arrow_prev & int_mouse_posx <= (ipx_arrow_prev + iszx_arrow_next) &
                         int_mouse_posy >= ipy_arrow_prev & int_mouse_posy <= (ipy_arrow_prev + iszy_arrow_next))
                {
                    if (int_sel_sp_eve_page < 2)
                    {
                        ix_set = ipx_arrow_next + iszx_arrow_next / 2;
                        iy_set = ipy_arrow_next + iszy_arrow_next / 2;
                    }
                    //何もしない
                }

                //1段目
                else if (int_mouse_posy >= ipy[1] & int_mouse_posy <= (ipy[1] + iszy_sel_bg))
                {
                    // Slot 1 goes to 2, 2 goes to 3, and 3 goes back to 1.
                    if (int_mouse_posx >= ipx[1] & int_mouse_posx <= (ipx[1] + iszx_sel_bg))
                    { ix_set = ilx[2] + iszx_sel_key / 2; }
                    else if (int_mouse_posx >= ipx[2] & int_mouse_posx <= (ipx[2] + iszx_sel_bg))
                    { ix_set = ilx[3] + iszx_sel_key / 2; }
                    else if (int_mouse_posx >= ipx[3] & int_mouse_posx <= (ipx[3] + iszx_sel_bg))
                    { ix_set = ilx[1] + iszx_sel_key / 2; }
                    iy_set = ily[1] + iszy_sel_key / 2;
                }

                //2段目
                else if (int_mouse_posy >= ipy[4] & int_mouse_posy <= (ipy[4] + iszy_sel_bg))
                {
                    // Slot 4 goes to 5, 5 to 6, 6 to 7, and 7 back to 4.
                    if (int_mouse_posx >= ipx[4] & int_mouse_posx <= (ipx[4] + iszx_sel_bg))
                    { ix_set = ilx[5] + iszx_sel_key / 2; }
                    else if (int_mouse_posx >= ipx[5] & int_mouse_posx <= (ipx[5] + iszx_sel_bg))
                    { ix_set = ilx[6] + iszx_sel_key / 2; }
                    else if (int_mouse_posx >= ipx[6] & int_mouse_posx <= (ipx[6] + iszx_sel_bg))
                    { ix_set = ilx[7] + iszx_sel_key / 2; }
                    else if (int_mouse_posx >= ipx[7] & int_mouse_posx <= (ipx[7] + iszx_sel_bg))
                    { ix_set = ilx[4] + iszx_sel_key / 2; }
                    iy_set = ily[4] + iszy_sel_key / 2;
                }

                //3段目
                else if (int_mouse_posy >= ipy[8] & int_mouse_posy <= (ipy[8] + iszy_sel_bg))
                {
                    // Slot 8 goes to 9, 9 to 10, and 10 back to 8.
                    if (int_mouse_posx >= ipx[8] & int_mouse_posx <= (ipx[8] + iszx_sel_bg))
                    { ix_set = ilx[9] + iszx_sel_key / 2; }
                    else if (int_mouse_posx >= ipx[9] & int_mouse_posx <= (ipx[9] + iszx_sel_bg))
                    { ix_set = ilx[10] + iszx_sel_key / 2; }
                    else if (int_mouse_posx >= ipx[10] & int_mouse_posx <= (ipx[10] + iszx_sel_bg))
                    { ix_set = ilx[8] + iszx_sel_key / 2; }
                    iy_set = ily[8] + iszy_sel_key / 2;
                }

                Cursor.Position = MainForm.PointToScreen(new Point(ix_set, iy_set));
            }
        }

        //===================================================================
        //特別BGMの状態
        //===================================================================
        static void InputSpecialBGM()
        {
            //マウス座標を取得
            GetPointerPosition();

            //各BGMの座標
            int[] ipx = new int[flg_transit_bgm.Length];
            int[] ipy = new int[flg_transit_bgm.Length];
            int ix = 77, iy = 159;
            // Lays out four columns 300 apart from x = 77, with six rows 75 apart. Even columns
            // start at y = 159 and odd ones at 196, so neighbouring columns are staggered by 37.
            // Slot numbers run down each column (column one is slots 1 to 6, column two is 7 to
            // 12), so slot 8, in column two, row two, sits at 377, 271 before scaling.
            for (int cx = 0; cx < 4; cx++)
            {
                ix = 77 + 300 * cx;
                if (cx % 2 == 0) { iy = 159; }
                else { iy = 196; }
                for (int cy = 0; cy < 6; cy++)
                {
                    // The highest index written is 1 + 18 + 5 = 24, so flg_transit_bgm needs at
                    // least 25 entries. Only slots 1 to 22 are tested below, which leaves the last
                    // column with four usable rows.
                    ipx[1 + 6 * cx + cy] = ConvWinSize_ItoI(ix);
                    ipy[1 + 6 * cx + cy] = ConvWinSize_ItoI(iy);
                    iy = iy + 75;
                }
            }
            //一番右下は、キャンセル

            //キャンセル座標
            int ipx_sel_cancel = ConvWinSize_ItoI(1000);
            int ipy_sel_cancel = ConvWinSize_ItoI(643);
            int iszx_sel_bg = ConvWinSize_ItoI(225), iszy_sel_bg = ConvWinSize_ItoI(26);//選択バック
            int iszx_sel_cancel = ConvWinSize_ItoI(177);//キャンセル
            int iszy_sel_cancel = ConvWinSize_ItoI(27);//キャンセル

            //選択バックに乗っているか判定
            bool flg_flag = false;
            // Hover test over slots 1 to 22, skipping locked ones. The first match wins, and the
            // sound plays only when the hovered track changes.
            for (int z = 1; z <= 22; z++)
            {
                if (flg_transit_bgm[z] == true)
                {
                    if (int_mouse_posx >= ipx[z] & int_mouse_posx <= (ipx[z] + iszx_sel_bg) &
                        int_mouse_posy >= ipy[z] & int_mouse_posy <= (ipy[z] + iszy_sel_bg))
                    {
                        if (int_sel_sp_bgm != z) { PlaySound(1, 90); }
                        int_sel_sp_bgm = z;
                        flg_flag = true;
                        break;
                    }
                }
            }
            // -1 means no track is hovered, which sends a click on to the cancel check.
            if (flg_flag == false) { int_sel_sp_bgm = -1; }

            //キャンセルに乗っているか判定
            if (int_mouse_posx >= ipx_sel_cancel & int_mouse_posx <= (ipx_sel_cancel + iszx_sel_cancel) &
                int_mouse_posy >= ipy_sel_cancel & int_mouse_posy <= (ipy_sel_cancel + iszy_sel_cancel))
            {
                if (flg_sel_cancel == false) { PlaySound(1, 90); }
                flg_sel_cancel = true;
            }
            else { flg_sel_cancel = false; }

            //特別BGM試聴
            //左クリックを検知
            if (flg_click[0] == true & flg_clickkeep[0] == false)
            {
                // One action per press, as in the gallery.
                flg_clickkeep[0] = true;

                // Only a hovered, unlocked track reaches here, since int_sel_sp_bgm is -1
                // otherwise.
                if (int_sel_sp_bgm >= 0)
                {
                    //演奏開始
                    PlaySound(1, 91);//SE
                    // Every BGM index is stopped first, so any track started earlier is silenced.
                    // int_play_sp_bgm then works as a toggle: picking a new track starts it and
                    // records it, while picking the playing track leaves everything stopped and
                    // resets the record to 0.
                    for (int z = 0; z < flg_transit_bgm.Length; z++)
                    { StopSound(0, z); }//BGM止める
                    //ユーザーが聴くためのBGM
                    if (int_play_sp_bgm != int_sel_sp_bgm)
                    {
                        // The volume is set on the DX.bgm entry before PlaySound, so the track
                        // starts at the ChangeVolume(0) level.
                        DX.bgm[int_sel_sp_bgm].Volume = ChangeVolume(0);
                        PlaySound(0, int_sel_sp_bgm);
                        int_play_sp_bgm = int_sel_sp_bgm;
                    }
                    else { int_play_sp_bgm = 0; }
                }

                //キャンセルを押すと
                else
                {
                    // Cancel is reached only when no track is hovered. int_state 458 is the same
                    // target used by right click and flg_keys[16].
                    if (flg_sel_cancel == true)
                    {
                        PlaySound(1, 91);//SE
                        int_state = 458;
                    }
                }
            }

            //EnterかSpaceキーが押されたときにも表示
            //これがないと、選択が何もないのにEnterを押すと、何も選択されません
            else if (flg_keys[13] == true & flg_keyskeep[13] == false)
            {
                // Enter repeats the click logic exactly, using the hover state computed above.
                flg_keyskeep[13] = true;

                if (int_sel_sp_bgm >= 0)
                {
                    //演奏開始
                    PlaySound(1, 91);//SE
                    for (int z = 0; z < flg_transit_bgm.Length; z++)
                    { StopSound(0, z); }//BGM止める
                    //ユーザーが聴くためのBGM
                    if (int_play_sp_bgm != int_sel_sp_bgm)
                    {
                        DX.bgm[int_sel_sp_bgm].Volume = ChangeVolume(0);
                        PlaySound(0, int_sel_sp_bgm);
                        int_play_sp_bgm = int_sel_sp_bgm;
                    }
                    else { int_play_sp_bgm = 0; }
                }

                //キャンセルを押すと
                else
                {
                    if (flg_sel_cancel == true)
                    {
                        PlaySound(1, 91);//SE
                        int_state = 458;
                    }
                }
            }

            //右クリックでも戻れる（SEあり）
            else if (flg_click[1] == true & flg_clickkeep[1] == false)
            {
                // Right click leaves without any StopSound call, so a track playing from this
                // screen is not stopped here.
                flg_clickkeep[1] = true;
                PlaySound(1, 91);
                int_state = 458;
            }

            //Escキーでも戻れる（SEあり）
            else if (flg_keys[16] == true & flg_keyskeep[16] == false)
            {
                flg_keyskeep[16] = true;
                PlaySound(1, 91);
                int_state = 458;
            }

            //キー入力で移動しますよ【↑】
            else if (flg_keys[38] == true & flg_keyskeep[38] == false)
            {
                // Up key: the pointer is matched against each slot's box stretched one box height
                // upward. For slot 1 that is y = 133 to 185 before scaling, so a pointer just
                // above a slot still counts.
                flg_keyskeep[38] = true;
                int ix_set; int iy_set;
                ix_set = int_mouse_posx;
                iy_set = int_mouse_posy;

                //BGMの上（4つに分かれている）
                flg_flag = false;
                // This loop does not check flg_transit_bgm, so the pointer can be moved onto a
                // locked track; the hover test then leaves int_sel_sp_bgm at -1 there.
                for (int z = 1; z <= 22; z++)
                {
                    if (int_mouse_posx >= ipx[z] & int_mouse_posx <= (ipx[z] + iszx_sel_bg) &
                        int_mouse_posy >= ipy[z] - iszy_sel_bg & int_mouse_posy <= (ipy[z] + iszy_sel_bg))
                    {
                        // Slots 1, 7 and 13 are column tops and wrap to their column's bottom at z
                        // + 5 (for example 7 goes to 12). Slot 19, the top of the short last
                        // column, goes to cancel, and every other slot moves one up.
                        if (z == 1 | z == 7 | z == 13)
                        {
                            ix_set = ipx[z + 5] + iszx_sel_bg / 2;
                            iy_set = ipy[z + 5] + iszy_sel_bg / 2;
                        }
                        else if (z == 19)
                        {
                            ix_set = ipx_sel_cancel + iszx_sel_cancel / 2;
                            iy_set = ipy_sel_cancel + iszy_sel_cancel / 2;
                        }
                        else
                        {
                            ix_set = ipx[z - 1] + iszx_sel_bg / 2;
                            iy_set = ipy[z - 1] + iszy_sel_bg / 2;
                        }
                        flg_flag = true;
                        break;
                    }
                }

                //キャンセルの上
                if (flg_sel_cancel == true)
                {
                    // Cancel overrides the loop: up from cancel goes to slot 22, the bottom of the
                    // last column.
                    ix_set = ipx[22] + iszx_sel_bg / 2;
                    iy_set = ipy[22] + iszy_sel_bg / 2;
                }

                //デフォルトポジション
                else if (flg_flag == false)
                {
                    // With nothing matched, up lands on cancel.
                    ix_set = ipx_sel_cancel + iszx_sel_cancel / 2;
                    iy_set = ipy_sel_cancel + iszy_sel_cancel / 2;
                }
                Cursor.Position = MainForm.PointToScreen(new Point(ix_set, iy_set));
            }

            //キー入力で移動しますよ【↓】
            else if (flg_keys[40] == true & flg_keyskeep[40] == false)
            {
                // Down key: the match area runs from the slot's top to two box heights down (159
                // to 211 for slot 1 before scaling), so a pointer just under a slot still counts.
                flg_keyskeep[40] = true;
                int ix_set; int iy_set;
                ix_set = int_mouse_posx;
                iy_set = int_mouse_posy;

                //BGMの下（4つに分かれている）
                flg_flag = false;
                for (int z = 1; z <= 22; z++)
                {
                    if (int_mouse_posx >= ipx[z] & int_mouse_posx <= (ipx[z] + iszx_sel_bg) &
                        int_mouse_posy >= ipy[z] & int_mouse_posy <= (ipy[z] + iszy_sel_bg * 2))
                    {
                        // Slots 6, 12 and 18 wrap to their column's top at z - 5. Slot 22 goes to
                        // cancel, and every other slot moves one down.
                        if (z == 6 | z == 12 | z == 18)
                        {
                            ix_set = ipx[z - 5] + iszx_sel_bg / 2;
                            iy_set = ipy[z - 5] + iszy_sel_bg / 2;
                        }
                        else if (z == 22)
                        {
                            ix_set = ipx_sel_cancel + iszx_sel_cancel / 2;
                            iy_set = ipy_sel_cancel + iszy_sel_cancel / 2;
                        }
                        else
                        {
                            ix_set = ipx[z + 1] + iszx_sel_bg / 2;
                            iy_set = ipy[z + 1] + iszy_sel_bg / 2;
                        }
                        flg_flag = true;
                        break;
                    }
                }

                //キャンセルの上
                if (flg_sel_cancel == true)
                {
                    // Down from cancel wraps to slot 19, the top of the last column.
                    ix_set = ipx[19] + iszx_sel_bg / 2;
                    iy_set = ipy[19] + iszy_sel_bg / 2;
                }

                //デフォルトポジション
                else if (flg_flag == false)
                {
                    // With nothing matched, down lands on slot 1.
                    ix_set = ipx[1] + iszx_sel_bg / 2;
                    iy_set = ipy[1] + iszy_sel_bg / 2;
                }
                Cursor.Position = MainForm.PointToScreen(new Point(ix_set, iy_set));
            }

            //キー入力で移動しますよ【←】
            else if (flg_keys[37] & flg_keyskeep[37] == false)
            {
                // Left key moves six slots back, which is one column left in the same row, and
                // wraps from the first column to the last.
                flg_keyskeep[37] = true;
                int ix_set; int iy_set;
                ix_set = int_mouse_posx;
                iy_set = int_mouse_posy;

                //BGMの右（4つに分かれている）
                flg_flag = false;
                for (int z = 1; z <= 22; z++)
                {
                    if (int_mouse_posx >= ipx[z] & int_mouse_posx <= (ipx[z] + iszx_sel_bg) &
                        int_mouse_posy >= ipy[z] & int_mouse_posy <= (ipy[z] + iszy_sel_bg * 2))
                    {
                        // Slots 1 to 4 wrap to 19 to 22 in the last column. Slots 5 and 6 have no
                        // row in that column, so they go to 17 and 18 instead, and the rest go to
                        // z - 6 (for example 14 goes to 8).
                        if (z >= 1 & z <= 4)
                        {
                            ix_set = ipx[z + 18] + iszx_sel_bg / 2;
                            iy_set = ipy[z + 18] + iszy_sel_bg / 2;
                        }
                        else if (z >= 5 & z <= 6)
                        {
                            ix_set = ipx[z + 12] + iszx_sel_bg / 2;
                            iy_set = ipy[z + 12] + iszy_sel_bg / 2;
                        }
                        else
                        {
                            ix_set = ipx[z - 6] + iszx_sel_bg / 2;
                            iy_set = ipy[z - 6] + iszy_sel_bg / 2;
                        }
                        flg_flag = true;
                        break;
                    }
                }

                //デフォルトポジション
                if (flg_flag == false & flg_sel_cancel == false)
                {
                    // Only when nothing matched and the pointer is not on cancel does left go to
                    // slot 19. From cancel the pointer stays where it is.
                    ix_set = ipx[19] + iszx_sel_bg / 2;
                    iy_set = ipy[19] + iszy_sel_bg / 2;
                }
                Cursor.Position = MainForm.PointToScreen(new Point(ix_set, iy_set));
            }

            //キー入力で移動しますよ【→】
            else if (flg_keys[39] & flg_keyskeep[39] == false)
            {
                // Right key is the reverse: six slots forward, wrapping from the last column to
                // the first.
                flg_keyskeep[39] = true;
                int ix_set; int iy_set;
                ix_set = int_mouse_posx;
                iy_set = int_mouse_posy;

                //BGMの左（4つに分かれている）
                flg_flag = false;
                for (int z = 1; z <= 22; z++)
                {
                    if (int_mouse_posx >= ipx[z] & int_mouse_posx <= (ipx[z] + iszx_sel_bg) &
                        int_mouse_posy >= ipy[z] & int_mouse_posy <= (ipy[z] + iszy_sel_bg * 2))
                    {
                        // Slots 19 to 22 wrap to 1 to 4. Slots 17 and 18, whose rows the last
                        // column lacks, go to 5 and 6, and the rest go to z + 6 (for example 8
                        // goes to 14).
                        if (z >= 19 & z <= 22)
                        {
                            ix_set = ipx[z - 18] + iszx_sel_bg / 2;
                            iy_set = ipy[z - 18] + iszy_sel_bg / 2;
                        }
                        else if (z >= 17 & z <= 18)
                        {
                            ix_set = ipx[z - 12] + iszx_sel_bg / 2;
                            iy_set = ipy[z - 12] + iszy_sel_bg / 2;
                        }
                        else
                        {
                            ix_set = ipx[z + 6] + iszx_sel_bg / 2;
                            iy_set = ipy[z + 6] + iszy_sel_bg / 2;
                        }
                        flg_flag = true;
                        break;
                    }
                }

                //デフォルトポジション
                if (flg_flag == false & flg_sel_cancel == false)
                {
                    // Unmatched and not on cancel, right starts at slot 1; on cancel the pointer
                    // is left in place.
                    ix_set = ipx[1] + iszx_sel_bg / 2;
                    iy_set = ipy[1] + iszy_sel_bg / 2;
                }
                Cursor.Position = MainForm.PointToScreen(new Point(ix_set, iy_set));
            }
        }
    }
}
