/*
 * Handles one pass of input on the special-sheet selection screen. It reads the pointer, tests it
 * against six row rectangles, a previous-page arrow, a next-page arrow and a back button, and
 * stores which one is hovered in shared fields. A left click or Enter then acts on the hovered
 * target by setting int_state to 469, 465, 467 or 479, while a right click or Shift always goes to
 * 479. The four arrow keys never change the selection themselves: they compute a new point from
 * the current pointer position and move the real cursor there, so the hover tests pick it up when
 * they next run. Only one input is acted on per call, in the order left click, Enter, right click,
 * Shift, up, down, left, right.
 */
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.DirectSound;
using System.Drawing;
using System.Windows.Forms;
using CameraClass;
using AudioVideoPlayback;

namespace ad4
{
    public partial class Program
    {
        /// <summary>
        /// 必殺シートの選択操作
        /// </summary>
        static void InputSpecialKarte()
        {
            // Every hit test below reads int_mouse_posx and int_mouse_posy, so the pointer
            // position is taken before any rectangle is checked.
            GetPointerPosition();
            //選択判定範囲
            int startx01 = ConvWinSize_ItoI(26);
            int startx02 = ConvWinSize_ItoI(56);
            // Despite their names, starty holds each row's left x and endy its top y; every hit
            // test compares starty with the pointer's x and endy with its y.
            int[] starty = new int[6];
            int[] endy = new int[6];
            for (int i = 0; i < starty.Length; i++)
            {
                // Even rows start at base x 26 and odd rows at base x 56, so alternate rows are
                // staggered 30 base units apart horizontally.
                if (i % 2 == 0)
                    starty[i] = startx01;
                else
                    starty[i] = startx02;
                // Rows are stacked 60 base units apart from y 176, so row 0 is at 176 and row 5 at
                // 476. With a row height of 47 that leaves a 13-unit gap between rows.
                endy[i] = ConvWinSize_ItoI(176 + 60 * i);
            }
            int endx01 = ConvWinSize_ItoI(450);
            int startx03 = ConvWinSize_ItoI(29);
            // The previous and next arrows share base y 683 and sit 100 units apart. With width
            // 66, the previous arrow spans x 590–656 and the next spans 690–756 in base units.
            int prevarrowx = ConvWinSize_ItoI(590);
            int prevarrowy = ConvWinSize_ItoI(683);
            int nextarrowx = ConvWinSize_ItoI(690);
            int nextarrowy = ConvWinSize_ItoI(683);
            // upperarrowx and upperarrowy place the back button tracked by flg_sel_cancel. Its hit
            // width is unnecess_length_x rather than arrow_length_x, while its height is
            // arrow_length_y.
            int upperarrowx = ConvWinSize_ItoI(1000);
            int upperarrowy = ConvWinSize_ItoI(643);
            // cancely is the x offset into a row at which keyboard navigation drops the pointer;
            // the y used is the row's vertical middle.
            int cancely = ConvWinSize_ItoI(45);//マウスポインタの位置に強い影響
            // Every row rectangle is length_x wide and length_y tall, measured from its
            // starty/endy corner.
            int length_x = ConvWinSize_ItoI(319);
            int length_y = ConvWinSize_ItoI(47);
            int endx02 = ConvWinSize_ItoI(451);
            int length_x02 = ConvWinSize_ItoI(626);//必殺シートキャンセルボタンとの除外用
            int arrow_length_x = ConvWinSize_ItoI(66);//矢印ボタン
            int arrow_length_y = ConvWinSize_ItoI(37);

            int unnecess_length_x = ConvWinSize_ItoI(177);

            //マウス座標によるカーソル位置判定
            bool flg_inarea = false;
            // The first row whose rectangle contains the pointer wins. A row counts only if its
            // int_kar_page_draw_max entry is 0 or more, so a negative entry marks a row that can
            // be neither hovered nor selected. The loop indexes int_kar_page_draw_max with 0..5,
            // so that array needs at least six entries.
            for (int i = 0; i < starty.Length; i++)
            {
                if (int_mouse_posx >= starty[i] && int_mouse_posx <= starty[i] + length_x
                    && int_mouse_posy >= endy[i] && int_mouse_posy <= endy[i] + length_y)
                {
                    if (int_kar_page_draw_max[i] >= 0)
                    {
                        // The hover sound plays only when the selection changes, not on every call
                        // while the pointer rests on the same row.
                        if (int_sel_sp_kar_cha != i) PlaySound(1, 90);
                        int_sel_sp_kar_cha = i;
                        flg_inarea = true;
                        break;
                    }
                }
            }
            // Leaving every enabled row resets the selection to -1, which the click and Enter
            // handlers read as no row. Resting on a row whose entry is negative has the same
            // effect.
            if (!flg_inarea) int_sel_sp_kar_cha = -1;
            // The previous arrow is live only past page 0. On page 0 its flag is forced false even
            // under the pointer, so a click on it there does nothing.
            if (int_top_sp_kar_page > 0)
            {
                if (int_mouse_posx >= prevarrowx && int_mouse_posx <= prevarrowx + arrow_length_x
                    && int_mouse_posy >= prevarrowy && int_mouse_posy <= prevarrowy + arrow_length_y)
                {
                    if (!flg_sel_arrow_prev) PlaySound(1, 90);
                    flg_sel_arrow_prev = true;
                }
                else
                {
                    flg_sel_arrow_prev = false;
                }
            }
            else
            {
                flg_sel_arrow_prev = false;
            }
            // The next arrow is live only while the shown page is below the top character's last
            // page index; int_top_sp_kar_cha must be a valid index here. Example: with an
            // int_kar_page_draw_max of 2, the arrow works on pages 0 and 1 and turns off on page
            // 2.
            if (int_top_sp_kar_page < int_kar_page_draw_max[int_top_sp_kar_cha])
            {
                if (int_mouse_posx >= nextarrowx && int_mouse_posx <= nextarrowx + arrow_length_x
                    && int_mouse_posy >= nextarrowy && int_mouse_posy <= nextarrowy + arrow_length_y)
                {
                    if (!flg_sel_arrow_next) PlaySound(1, 90);
                    flg_sel_arrow_next = true;
                }
                else
                {
                    flg_sel_arrow_next = false;
                }
            }
            else
            {
                flg_sel_arrow_next = false;
            }
            // The back button has no page condition and is hit-tested on every call.
            if (int_mouse_posx >= upperarrowx && int_mouse_posx <= upperarrowx + unnecess_length_x && //矢印ボタン削除
                int_mouse_posy >= upperarrowy && int_mouse_posy <= upperarrowy + arrow_length_y)
            {
                if (!flg_sel_cancel) PlaySound(1, 90);
                flg_sel_cancel = true;
            }
            else
            {
                flg_sel_cancel = false;
            }

            // Each input fires once per press: the first call that sees the press sets the keep
            // flag, and while it stays set later calls skip this branch. Because the inputs form
            // one else-if chain, a left click arriving in the same call as a key press is the only
            // one acted on.
            if (flg_click[0] && !flg_clickkeep[0])
            {//左クリックによるもの
                flg_clickkeep[0] = true;
                if (int_sel_sp_kar_cha != -1)
                {
                    // Clicking the row already shown plays nothing and leaves the state alone.
                    // Because this test sits inside the row branch, the arrow and back branches
                    // are not tried either.
                    if (int_sel_sp_kar_cha != int_top_sp_kar_cha)
                    {
                        //プレビューページ移動
                        PlaySound(1, 91);
                        int_state = 469;
                    }
                }
                else if (flg_sel_arrow_prev)
                {
                    //上へ矢印
                    PlaySound(1, 91);
                    int_state = 465;
                }
                else if (flg_sel_arrow_next)
                {
                    //下へ矢印
                    PlaySound(1, 91);
                    int_state = 467;
                }
                else if (flg_sel_cancel)
                {
                    //戻る
                    PlaySound(1, 91);
                    // int_alpha_back is zeroed on every path into state 479: here and in the
                    // Enter, right-click and Shift branches.
                    int_alpha_back = 0;
                    int_state = 479;
                }
            }
            else if (flg_keys[13] && !flg_keyskeep[13])
            {//エンターキーによるもの
                // Enter mirrors the left-click branch step for step and acts on whatever the
                // pointer hovers. A keyboard user therefore moves the pointer with the arrow keys
                // first and then confirms.
                flg_keyskeep[13] = true;
                if (int_sel_sp_kar_cha != -1)
                {
                    if (int_sel_sp_kar_cha != int_top_sp_kar_cha)
                    {
                        //プレビューページ移動
                        PlaySound(1, 91);
                        int_state = 469;
                    }
                }
                else if (flg_sel_arrow_prev)
                {
                    //上へ矢印
                    PlaySound(1, 91);
                    int_state = 465;
                }
                else if (flg_sel_arrow_next)
                {
                    //下へ矢印
                    PlaySound(1, 91);
                    int_state = 467;
                }
                else if (flg_sel_cancel)
                {
                    //戻る
                    PlaySound(1, 91);
                    int_alpha_back = 0;
                    int_state = 479;
                }
            }
            else if (flg_click[1] && !flg_clickkeep[1])
            {//右クリックによるもの
                // A right click goes back whatever is hovered, without checking any hover flag.
                flg_clickkeep[1] = true;
                {
                    //戻る
                    PlaySound(1, 91);
                    int_alpha_back = 0;
                    int_state = 479;
                }
            }
            else if (flg_keys[16] && !flg_keyskeep[16])
            {//Shiftキーによるもの
                // Shift behaves exactly like a right click.
                flg_keyskeep[16] = true;
                //戻る
                PlaySound(1, 91);
                int_alpha_back = 0;
                int_state = 479;
            }
            else if (flg_keys[38] && !flg_keyskeep[38])
            {//上キーによるもの
                flg_keyskeep[38] = true;
                // mouse_x and mouse_y start at the current pointer, so any case below that sets
                // nothing moves the cursor to where it already is.
                int mouse_x = int_mouse_posx;
                int mouse_y = int_mouse_posy;
                flg_inarea = false;
                // Up from row 0 goes to the page arrows if the top character has more than one
                // page, otherwise it wraps to the last enabled row. Up from a lower row goes to
                // the nearest enabled row above, falling back to the arrows when there is none.
                for (int i = 0; i < starty.Length; i++)
                {
                    if (int_mouse_posx >= starty[i] && int_mouse_posx <= starty[i] + length_x
                        && int_mouse_posy >= endy[i] && int_mouse_posy <= endy[i] + length_y)
                    {
                        if (i == 0)
                        {
                            // A value above 0 means the top character has pages beyond page 0. The
                            // previous arrow is preferred when it is live. Otherwise the next
                            // arrow is chosen only if the page is below the last index of
                            // str_kar_text for int_sec_sp_kar_cha; if neither holds, the cursor
                            // stays put.
                            if (int_kar_page_draw_max[int_top_sp_kar_cha] > 0)
                            {
                                if (int_top_sp_kar_page > 0)
                                {
                                    mouse_x = prevarrowx + arrow_length_x / 2;
                                    mouse_y = prevarrowy + arrow_length_y / 2;
                                }
                                else
                                {
                                    if (int_top_sp_kar_page < str_kar_text[int_sec_sp_kar_cha].Length - 1)
                                    {
                                        mouse_x = nextarrowx + arrow_length_x / 2;
                                        mouse_y = nextarrowy + arrow_length_y / 2;
                                    }
                                }
                            }
                            else
                            {
                                //2上
                                int startpos = -1;
                                // Wrapping searches from the last row upward for the first entry
                                // of 0 or more; with no such entry, startpos stays -1 and the
                                // pointer is not moved.
                                for (int j = int_kar_page_draw_max.Length - 1; j >= 0; j--)
                                {
                                    if (int_kar_page_draw_max[j] >= 0)
                                    {
                                        startpos = j;
                                        break;
                                    }
                                }
                                if (startpos >= 0)
                                {
                                    // A row's landing point is cancely in from its left edge and
                                    // half its height down. Example with unscaled values: row 3
                                    // starts at x 56, y 356, so the pointer goes to (101, 379).
                                    mouse_x = starty[startpos] + cancely;
                                    mouse_y = endy[startpos] + length_y / 2;
                                }
                            }
                        }
                        else
                        {
                            int startpos = -1;
                            // Scan upward from the row just above, skipping rows whose entry is
                            // negative.
                            for (int j = i - 1; j >= 0; j--)
                            {
                                if (int_kar_page_draw_max[j] >= 0)
                                {
                                    startpos = j;
                                    break;
                                }
                            }
                            if (startpos >= 0)
                            {
                                mouse_x = starty[startpos] + cancely;
                                mouse_y = endy[startpos] + length_y / 2;
                            }
                            else
                            {
                                // This fallback tests for 0 or more rather than above 0. So even
                                // when the top character has only page 0, it can still move to the
                                // next arrow if the str_kar_text test passes.
                                if (int_kar_page_draw_max[int_top_sp_kar_cha] >= 0)
                                {
                                    if (int_top_sp_kar_page > 0)
                                    {
                                        mouse_x = prevarrowx + arrow_length_x / 2;
                                        mouse_y = prevarrowy + arrow_length_y / 2;
                                    }
                                    else
                                    {
                                        if (int_top_sp_kar_page < str_kar_text[int_sec_sp_kar_cha].Length - 1)
                                        {
                                            mouse_x = nextarrowx + arrow_length_x / 2;
                                            mouse_y = nextarrowy + arrow_length_y / 2;
                                        }
                                    }
                                }
                            }
                        }
                        flg_inarea = true;
                        break;
                    }
                }
                // These tests use the raw arrow rectangles, not the live flags, and run after the
                // row loop. In base units the rows end at y 523 and the arrows start at 683, so
                // the row cases and these arrow cases do not overlap. From either arrow, up goes
                // to the last enabled row.
                if (int_mouse_posx >= prevarrowx && int_mouse_posx <= prevarrowx + arrow_length_x
                    && int_mouse_posy >= prevarrowy && int_mouse_posy <= prevarrowy + arrow_length_y)
                {
                    // startpos defaults to 0 here, so with no enabled row the pointer goes to row
                    // 0.
                    int startpos = 0;
                    for (int i = int_kar_page_draw_max.Length-1; i >= 0; i--)
                    {
                        if (int_kar_page_draw_max[i] >= 0)
                        {
                            startpos = i;
                            break;
                        }
                    }
                    mouse_x = starty[startpos] + cancely;
                    mouse_y = endy[startpos] + length_y / 2;
                }
                else
                {
                    if (int_mouse_posx >= nextarrowx && int_mouse_posx <= nextarrowx + arrow_length_x
                    && int_mouse_posy >= nextarrowy && int_mouse_posy <= nextarrowy + arrow_length_y)
                    {
                        int startpos = 0;
                        for (int i = int_kar_page_draw_max.Length - 1; i >= 0; i--)
                        {
                            if (int_kar_page_draw_max[i] >= 0)
                            {
                                startpos = i;
                                break;
                            }
                        }
                        mouse_x = starty[startpos] + cancely;
                        mouse_y = endy[startpos] + length_y / 2;
                    }
                    else if (!flg_inarea && !flg_sel_cancel)
                    {
                        if (int_kar_page_draw_max[int_top_sp_kar_cha] > 0)
                        {
                            if (int_top_sp_kar_page > 0)
                            {
                                mouse_x = prevarrowx + arrow_length_x / 2;
                                mouse_y = prevarrowy + arrow_length_y / 2;
                            }
                            else
                            {
                                if (int_top_sp_kar_page < str_kar_text[int_sec_sp_kar_cha].Length - 1)
                                {
                                    mouse_x = nextarrowx + arrow_length_x / 2;
                                    mouse_y = nextarrowy + arrow_length_y / 2;
                                }
                            }
                        }
                    }
                }
                // PointToScreen turns the client-space point into screen coordinates for
                // Cursor.Position. The keyboard selection takes effect only through this pointer
                // move, when the hover tests at the top next run.
                Cursor.Position = MainForm.PointToScreen(new Point(mouse_x, mouse_y));
            }
            else if (flg_keys[40] && !flg_keyskeep[40])
            {//下キーによるもの
                flg_keyskeep[40] = true;
                int mouse_x = int_mouse_posx;
                int mouse_y = int_mouse_posy;
                // Down mirrors up. From row 5 it goes to the arrows when the top character has
                // more than one page, else it wraps to the first enabled row. From a higher row it
                // tries the next enabled row below, then the arrows, then the first enabled row.
                flg_inarea = false;
                for (int i = 0; i < starty.Length; i++)
                {
                    if (int_mouse_posx >= starty[i] && int_mouse_posx <= starty[i] + length_x
                        && int_mouse_posy >= endy[i] && int_mouse_posy <= endy[i] + length_y)
                    {
                        if (i == 5)
                        {
                            if (int_kar_page_draw_max[int_top_sp_kar_cha] > 0)
                            {
                                if (int_top_sp_kar_page > 0)
                                {
                                    mouse_x = prevarrowx + arrow_length_x / 2;
                                    mouse_y = prevarrowy + arrow_length_y / 2;
                                }
                                else
                                {
                                    if (int_top_sp_kar_page < str_kar_text[int_sec_sp_kar_cha].Length - 1)
                                    {
                                        mouse_x = nextarrowx + arrow_length_x / 2;
                                        mouse_y = nextarrowy + arrow_length_y / 2;
                                    }
                                }
                            }
                            else
                            {
                                //2下
                                int startpos = -1;
                                for (int j = 0; j < int_kar_page_draw_max.Length; j++)
                                {
                                    if (int_kar_page_draw_max[j] >= 0)
                                    {
                                        startpos = j;
                                        break;
                                    }
                                }
                                if (startpos >= 0)
                                {
                                    mouse_x = starty[startpos] + cancely;
                                    mouse_y = endy[startpos] + length_y / 2;
                                }
                            }
                        }
                        else
                        {
                            bool flg_find = false;
                            int nextpos = i + 1;
                            // j runs from i to 4 and tests row j+1, so the search covers every row
                            // below i and never reads past index 5. Example: from row 1, with rows
                            // 2 and 3 negative and row 4 enabled, nextpos becomes 4.
                            for (int j = i; j < starty.Length - 1; j++)
                            {
                                if (int_kar_page_draw_max[j + 1] >= 0)
                                {
                                    flg_find = true;
                                    nextpos = j + 1;
                                    break;
                                }
                            }
                            if (flg_find)
                            {
                                mouse_x = starty[nextpos] + cancely;
                                mouse_y = endy[nextpos] + length_y / 2;
                            }
                            else
                            {
                                // When no enabled row lies below, a multi-page top character sends
                                // the pointer to its arrows; otherwise the pointer wraps to the
                                // first enabled row from the top.
                                if (int_kar_page_draw_max[int_top_sp_kar_cha] > 0)
                                {
                                    if (int_top_sp_kar_page > 0)
                                    {
                                        mouse_x = prevarrowx + arrow_length_x / 2;
                                        mouse_y = prevarrowy + arrow_length_y / 2;
                                    }
                                    else
                                    {
                                        if (int_top_sp_kar_page < str_kar_text[int_sec_sp_kar_cha].Length - 1)
                                        {
                                            mouse_x = nextarrowx + arrow_length_x / 2;
                                            mouse_y = nextarrowy + arrow_length_y / 2;
                                        }
                                    }
                                }
                                else
                                {
                                    int startpos = -1;
                                    for (int j = 0; j < int_kar_page_draw_max.Length; j++)
                                    {
                                        if (int_kar_page_draw_max[j] >= 0)
                                        {
                                            startpos = j;
                                            break;
                                        }
                                    }
                                    if (startpos >= 0)
                                    {
                                        mouse_x = starty[startpos] + cancely;
                                        mouse_y = endy[startpos] + length_y / 2;
                                    }
                                }
                            }
                        }
                        flg_inarea = true;
                        break;
                    }
                }
                if (int_mouse_posx >= prevarrowx && int_mouse_posx <= prevarrowx + arrow_length_x
                    && int_mouse_posy >= prevarrowy && int_mouse_posy <= prevarrowy + arrow_length_y)
                {
                    // From either arrow, down wraps to the first enabled row; with none, startpos
                    // stays -1 and the pointer stays.
                    int startpos = -1;
                    for (int i = 0; i < int_kar_page_draw_max.Length; i++)
                    {
                        if (int_kar_page_draw_max[i] >= 0)
                        {
                            startpos = i;
                            break;
                        }
                    }
                    if (startpos >= 0)
                    {
                        mouse_x = starty[startpos] + cancely;
                        mouse_y = endy[startpos] + length_y / 2;
                    }
                }
                else
                {
                    if (int_mouse_posx >= nextarrowx && int_mouse_posx <= nextarrowx + arrow_length_x
                    && int_mouse_posy >= nextarrowy && int_mouse_posy <= nextarrowy + arrow_length_y)
                    {
                        int startpos = -1;
                        for (int i = 0; i < int_kar_page_draw_max.Length; i++)
                        {
                            if (int_kar_page_draw_max[i] >= 0)
                            {
                                startpos = i;
                                break;
                            }
                        }
                        if (startpos >= 0)
                        {
                            mouse_x = starty[startpos] + cancely;
                            mouse_y = endy[startpos] + length_y / 2;
                        }
                    }
                    else if (!flg_inarea && !flg_sel_cancel)
                    {
                        // From empty space, down goes to the first enabled row after
                        // int_top_sp_kar_cha. If none follows, startpos keeps 0 and the pointer
                        // goes to row 0 whether or not that row is enabled. Example: with top
                        // character 2, rows 3 and 4 negative and row 5 enabled, the pointer lands
                        // on row 5.
                        int startpos = 0;
                        for (int i = int_top_sp_kar_cha + 1; i < int_kar_page_draw_max.Length; i++)
                        {
                            if (int_kar_page_draw_max[i] >= 0)
                            {
                                startpos = i;
                                break;
                            }
                        }
                        mouse_x = starty[startpos] + cancely;
                        mouse_y = endy[startpos] + length_y / 2;
                    }
                }
                Cursor.Position = MainForm.PointToScreen(new Point(mouse_x, mouse_y));
            }
            else if (flg_keys[37] && !flg_keyskeep[37])
            {//左キーによるもの
                flg_keyskeep[37] = true;
                int mouse_x = int_mouse_posx;
                int mouse_y = int_mouse_posy;
                // Left and right move around a loop of rows, previous arrow, next arrow and back
                // button. Left goes from any row to the back button, from the previous arrow to
                // the top character's row, and from the next arrow to the previous arrow when that
                // arrow is live.
                flg_inarea = false;
                for (int i = 0; i < starty.Length; i++)
                {
                    if (int_mouse_posx >= starty[i] && int_mouse_posx <= starty[i] + length_x
                        && int_mouse_posy >= endy[i] && int_mouse_posy <= endy[i] + length_y)
                    {
                        mouse_x = upperarrowx + unnecess_length_x / 2;
                        mouse_y = upperarrowy + arrow_length_y / 2;
                        flg_inarea = true;
                        break;
                    }
                }
                if (int_mouse_posx >= prevarrowx && int_mouse_posx <= prevarrowx + arrow_length_x
                    && int_mouse_posy >= prevarrowy && int_mouse_posy <= prevarrowy + arrow_length_y)
                {
                    // int_top_sp_kar_cha indexes starty and endy directly here, so it must lie in
                    // 0..5.
                    mouse_x = starty[int_top_sp_kar_cha] + cancely;
                    mouse_y = endy[int_top_sp_kar_cha] + length_y / 2;
                }
                else
                {
                    if (int_mouse_posx >= nextarrowx && int_mouse_posx <= nextarrowx + arrow_length_x
                    && int_mouse_posy >= nextarrowy && int_mouse_posy <= nextarrowy + arrow_length_y)
                    {
                        // The previous arrow is a target only when it is live, meaning more than
                        // one page and past page 0. Otherwise, left from the next arrow falls back
                        // to the top character's row.
                        if (int_kar_page_draw_max[int_top_sp_kar_cha] > 0)
                        {
                            if (int_top_sp_kar_page > 0)
                            {
                                mouse_x = prevarrowx + arrow_length_x / 2;
                                mouse_y = prevarrowy + arrow_length_y / 2;
                            }
                            else
                            {
                                mouse_x = starty[int_top_sp_kar_cha] + cancely;
                                mouse_y = endy[int_top_sp_kar_cha] + length_y / 2;
                            }
                        }
                        else
                        {
                            mouse_x = starty[int_top_sp_kar_cha] + cancely;
                            mouse_y = endy[int_top_sp_kar_cha] + length_y / 2;
                        }
                    }
                    else
                    {
                        // From the back button, left picks the rightmost live page arrow, trying
                        // next before previous. It falls back to the top character's row when
                        // neither is live.
                        if (flg_sel_cancel)
                        {
                            if (int_kar_page_draw_max[int_top_sp_kar_cha] > 0)
                            {
                                if (int_top_sp_kar_page < int_kar_page_draw_max[int_top_sp_kar_cha])
                                {
                                    mouse_x = nextarrowx + arrow_length_x / 2;
                                    mouse_y = nextarrowy + arrow_length_y / 2;
                                }
                                else
                                {
                                    if (int_top_sp_kar_page > 0)
                                    {
                                        mouse_x = prevarrowx + arrow_length_x / 2;
                                        mouse_y = prevarrowy + arrow_length_y / 2;
                                    }
                                    else
                                    {
                                        mouse_x = starty[int_top_sp_kar_cha] + cancely;
                                        mouse_y = endy[int_top_sp_kar_cha] + length_y / 2;
                                    }
                                }
                            }
                            else
                            {
                                mouse_x = starty[int_top_sp_kar_cha] + cancely;
                                mouse_y = endy[int_top_sp_kar_cha] + length_y / 2;
                            }
                        }
                        else
                        {
                            // From empty space, left goes to the back button; a pointer in a row
                            // already got that target from the loop above.
                            if (!flg_inarea)
                            {
                                mouse_x = upperarrowx + unnecess_length_x / 2;
                                mouse_y = upperarrowy + arrow_length_y / 2;
                            }
                        }
                    }
                }
                Cursor.Position = MainForm.PointToScreen(new Point(mouse_x, mouse_y));
            }
            else if (flg_keys[39] && !flg_keyskeep[39])
            {//右キーによるもの
                flg_keyskeep[39] = true;
                int mouse_x = int_mouse_posx;
                int mouse_y = int_mouse_posy;
                flg_inarea = false;
                // From a row, right goes to a live page arrow when the top character has more than
                // one page, or to the back button when it has only one.
                for (int i = 0; i < starty.Length; i++)
                {
                    if (int_mouse_posx >= starty[i] && int_mouse_posx <= starty[i] + length_x
                        && int_mouse_posy >= endy[i] && int_mouse_posy <= endy[i] + length_y)
                    {
                        if (int_kar_page_draw_max[int_top_sp_kar_cha] > 0)
                        {
                            if (int_top_sp_kar_page > 0)
                            {
                                mouse_x = prevarrowx + arrow_length_x / 2;
                                mouse_y = prevarrowy + arrow_length_y / 2;
                            }
                            else
                            {
                                // On page 0 the next arrow is chosen only if the page is below the
                                // last index of str_kar_text for int_sec_sp_kar_cha; otherwise the
                                // pointer stays.
                                if (int_top_sp_kar_page < str_kar_text[int_sec_sp_kar_cha].Length - 1)
                                {
                                    mouse_x = nextarrowx + arrow_length_x / 2;
                                    mouse_y = nextarrowy + arrow_length_y / 2;
                                }
                            }
                        }
                        else
                        {
                            mouse_x = upperarrowx + unnecess_length_x / 2;
                            mouse_y = upperarrowy + arrow_length_y / 2;
                        }
                        flg_inarea = true;
                        break;
                    }
                }
                if (int_mouse_posx >= prevarrowx && int_mouse_posx <= prevarrowx + arrow_length_x
                    && int_mouse_posy >= prevarrowy && int_mouse_posy <= prevarrowy + arrow_length_y)
                {
                    // From the previous arrow, right goes to the next arrow while it is live and
                    // otherwise skips ahead to the back button.
                    if (int_kar_page_draw_max[int_top_sp_kar_cha] > 0)
                    {
                        if (int_top_sp_kar_page < int_kar_page_draw_max[int_top_sp_kar_cha])
                        {
                            mouse_x = nextarrowx + arrow_length_x / 2;
                            mouse_y = nextarrowy + arrow_length_y / 2;
                        }
                        else
                        {
                            mouse_x = upperarrowx + unnecess_length_x / 2;
                            mouse_y = upperarrowy + arrow_length_y / 2;
                        }
                    }
                    else
                    {
                        mouse_x = upperarrowx + unnecess_length_x / 2;
                        mouse_y = upperarrowy + arrow_length_y / 2;
                    }
                }
                else
                {
                    if (int_mouse_posx >= nextarrowx && int_mouse_posx <= nextarrowx + arrow_length_x
                        && int_mouse_posy >= nextarrowy && int_mouse_posy <= nextarrowy + arrow_length_y)
                    {
                        // From the next arrow, right always goes to the back button.
                        mouse_x = upperarrowx + unnecess_length_x / 2;
                        mouse_y = upperarrowy + arrow_length_y / 2;
                    }
                    else
                    {
                        // From the back button, right wraps around to the top character's row, and
                        // so does a pointer resting on nothing.
                        if (flg_sel_cancel)
                        {
                            mouse_x = starty[int_top_sp_kar_cha] + cancely;
                            mouse_y = endy[int_top_sp_kar_cha] + length_y / 2;
                        }
                        else
                        {
                            if (!flg_inarea)
                            {
                                mouse_x = starty[int_top_sp_kar_cha] + cancely;
                                mouse_y = endy[int_top_sp_kar_cha] + length_y / 2;
                            }
                        }
                    }
                }
                Cursor.Position = MainForm.PointToScreen(new Point(mouse_x, mouse_y));
            }
        }
    }
}
