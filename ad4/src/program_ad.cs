/*
 * Every routine here anchors its drawing to a 1280x720 design area centred in MainForm's client
 * area. Each call recomputes that area's left and top margin from ClientSize and ConvWinSize_ItoI,
 * then draws through DX.sprite or a DX font array. The image overloads differ only in how the
 * drawn size is scaled (DX.dbl_zoom, a caller factor or none) and in how the source rectangle is
 * trimmed. The text routines read per-line arrays (DrawPagePass, int_text_size, int_text_alpha)
 * and the counters int_draw_line and int_draw_char, and DrawNextMark repeats DrawText's layout
 * arithmetic so the mark lands after the text. DrawDebug opens its own Direct3D scene, while the
 * sprite draws rely on the caller having begun DX.sprite.
 */
namespace ad4 {
    using System;
    using System.Text;
    using System.Drawing;
    using Microsoft.DirectX;
    using System.Windows.Forms;
    using Microsoft.DirectX.Direct3D;
    using Microsoft.DirectX.DirectSound;
    using Microsoft.DirectX.AudioVideoPlayback;
    public partial class Program {
        /// <summary>
        /// Scales the requested size by zoom and uses the result as an index into the font array,
        /// so f must hold a font for every scaled size a caller can produce. x and y are scaled by
        /// the same zoom and added to the centring margin, so callers that already scaled their
        /// values pass zoom 1. Convert.ToInt16 rounds halves to even, so size 27 at zoom 1.5 gives
        /// 40.5 and index 40.
        /// </summary>
        private static void DrawTextPos(Microsoft.DirectX.Direct3D.Font[] f, int size, int x, int y, Color col, int alpha, string text, double zoom) {
            size = Convert.ToInt16(size*zoom);
            // Half the gap between the client width and ConvWinSize_ItoI(1280) centres the design
            // area horizontally, and the next line does the same with 720. For example, a client
            // width of 1600 with a converted width of 1280 gives a margin of 160.
            int posx = (MainForm.ClientSize.Width-ConvWinSize_ItoI(1280))/2;
            int posy = (MainForm.ClientSize.Height-ConvWinSize_ItoI(720))/2;
            // Color.FromArgb(alpha, col) replaces col's own alpha with the given one. The sprite
            // argument is null, so the text is not batched through DX.sprite.
            f[size].DrawText(null, text, posx+Convert.ToInt16(x*zoom), posy+Convert.ToInt16(y*zoom), Color.FromArgb(alpha, col));
        }
        /// <summary>
        /// Stretches the texture to pic_w by pic_h times DX.dbl_zoom. The source rectangle runs
        /// from the origin to the integer sizes that DX.Get2ndPower returns for each dimension.
        /// posx and posy are added to the margin without zoom scaling, unlike the size.
        /// </summary>
        private static void DrawImage(Texture img, int alpha, int pic_w, int pic_h, int posx, int posy, Color eff_col) {
            double imgsizew = 0;
            int imgsize_2ndw = 0;
            int imgsize_2nd_h = 0;
            DX.Get2ndPower(pic_w, out imgsize_2ndw, out imgsizew);
            DX.Get2ndPower(pic_h, out imgsize_2nd_h, out imgsizew);
            // The (int) cast truncates: 401 pixels at zoom 1.5 gives 601.5, which is drawn as 601.
            pic_w = (int)(pic_w*DX.dbl_zoom);
            pic_h = (int)(pic_h*DX.dbl_zoom);
            int w = (MainForm.ClientSize.Width-ConvWinSize_ItoI(1280))/2;
            int h = (MainForm.ClientSize.Height-ConvWinSize_ItoI(720))/2;
            // Only eff_col's RGB is used and its alpha is replaced by the alpha argument. That
            // argument must lie in 0 to 255, or Color.FromArgb throws.
            DX.sprite.Draw2D(img, Rectangle.FromLTRB(0, 0, imgsize_2ndw, imgsize_2nd_h), new SizeF(pic_w, pic_h), new Point(0, 0), 0, new Point(w+posx, h+posy), Color.FromArgb(alpha, eff_col.R, eff_col.G, eff_col.B));
        }
        /// <summary>
        /// Same as the first DrawImage, but pic_w and pic_h are not multiplied by DX.dbl_zoom. The
        /// image is drawn at exactly the passed pixel size while still offset by the centring
        /// margin.
        /// </summary>
        private static void DrawSaveImage(Texture img, int alpha, int pic_w, int pic_h, int posx, int posy, Color eff_col) {
            double imgsizew = 0;
            int imgsize_2ndw = 0;
            int imgsize_2nd_h = 0;
            DX.Get2ndPower(pic_w, out imgsize_2ndw, out imgsizew);
            DX.Get2ndPower(pic_h, out imgsize_2nd_h, out imgsizew);
            int w = (MainForm.ClientSize.Width-ConvWinSize_ItoI(1280))/2;
            int h = (MainForm.ClientSize.Height-ConvWinSize_ItoI(720))/2;
            DX.sprite.Draw2D(img, Rectangle.FromLTRB(0, 0, imgsize_2ndw, imgsize_2nd_h), new SizeF(pic_w, pic_h), new Point(0, 0), 0, new Point(w+posx, h+posy), Color.FromArgb(alpha, eff_col.R, eff_col.G, eff_col.B));
        }
        /// <summary>
        /// Scales the drawn size by the caller's calc factor instead of DX.dbl_zoom; calc 0.5 with
        /// pic_w 400 draws 200 pixels wide.
        /// </summary>
        private static void DrawImage(Texture img, int alpha, int pic_w, int pic_h, int posx, int posy, Color eff_col, double calc) {
            double imgsizew = 0;
            int imgsize_2ndw = 0;
            int imgsize_2nd_h = 0;
            DX.Get2ndPower(pic_w, out imgsize_2ndw, out imgsizew);
            DX.Get2ndPower(pic_h, out imgsize_2nd_h, out imgsizew);
            pic_w = (int)(pic_w*calc);
            pic_h = (int)(pic_h*calc);
            int w = (MainForm.ClientSize.Width-ConvWinSize_ItoI(1280))/2;
            int h = (MainForm.ClientSize.Height-ConvWinSize_ItoI(720))/2;
            DX.sprite.Draw2D(img, Rectangle.FromLTRB(0, 0, imgsize_2ndw, imgsize_2nd_h), new SizeF(pic_w, pic_h), new Point(0, 0), 0, new Point(w+posx, h+posy), Color.FromArgb(alpha, eff_col.R, eff_col.G, eff_col.B));
        }
        /// <summary>
        /// Trimmed variant whose source rectangle runs from texel (1,1) to (trim_x, trim_y) exactly
        /// as passed. The destination is pic_w by pic_h scaled by DX.dbl_zoom.
        /// </summary>
        private static void DrawImage(Texture img, int alpha, int pic_w, int pic_h, int trim_x, int trim_y, int posx, int posy, Color eff_col) {
            double imgsizew = 0;
            double imgsizeh = 0;
            int imgsize_2nd = 0;
            DX.Get2ndPower(pic_w, out imgsize_2nd, out imgsizew);
            DX.Get2ndPower(pic_h, out imgsize_2nd, out imgsizeh);
            pic_w = (int)(pic_w*DX.dbl_zoom);
            pic_h = (int)(pic_h*DX.dbl_zoom);
            int w = (MainForm.ClientSize.Width-ConvWinSize_ItoI(1280))/2;
            int h = (MainForm.ClientSize.Height-ConvWinSize_ItoI(720))/2;
            DX.sprite.Draw2D(img, Rectangle.FromLTRB(1, 1, trim_x, trim_y), new SizeF(pic_w, pic_h), new Point(0, 0), 0, new Point(w+posx, h+posy), Color.FromArgb(alpha, eff_col.R, eff_col.G, eff_col.B));
        }
        /// <summary>
        /// Trimmed variant with a caller scale. trim_x and trim_y are multiplied by the double
        /// factors DX.Get2ndPower returns for pic_w and pic_h, giving a source rectangle from the
        /// origin. The drawn size is pic_w by pic_h times calc.
        /// </summary>
        private static void DrawImage(Texture img, int alpha, int pic_w, int pic_h, int trim_x, int trim_y, int posx, int posy, Color eff_col, double calc) {
            double imgsizew = 0;
            double imgsizeh = 0;
            int imgsize_2nd = 0;
            DX.Get2ndPower(pic_w, out imgsize_2nd, out imgsizew);
            DX.Get2ndPower(pic_h, out imgsize_2nd, out imgsizeh);
            // The (int) cast truncates, so a trim of 301 with a factor of 0.5 gives 150.5 and
            // samples up to 150.
            trim_x = (int)(trim_x*imgsizew);
            trim_y = (int)(trim_y*imgsizeh);
            pic_w = (int)(pic_w*calc);
            pic_h = (int)(pic_h*calc);
            int w = (MainForm.ClientSize.Width-ConvWinSize_ItoI(1280))/2;
            int h = (MainForm.ClientSize.Height-ConvWinSize_ItoI(720))/2;
            DX.sprite.Draw2D(img, Rectangle.FromLTRB(0, 0, trim_x, trim_y), new SizeF(pic_w, pic_h), new Point(0, 0), 0, new Point(w+posx, h+posy), Color.FromArgb(alpha, eff_col.R, eff_col.G, eff_col.B));
        }
        //背景画像表示
        private static void DrawBGI(int tex_num, int alpha, Color col) {
            // DrawInfo.posx_shk is added only to the horizontal position below, so it moves the
            // background sideways and never vertically.
            int posx = (MainForm.ClientSize.Width-ConvWinSize_ItoI(1280))/2;
            int posy = (MainForm.ClientSize.Height-ConvWinSize_ItoI(720))/2;
            try {
                // An empty source rectangle samples the whole texture, stretched to the design
                // size times DX.dbl_zoom. Convert.ToInt32 rounds, so zoom 1.25 gives exactly
                // 1600x900.
                DX.sprite.Draw2D(DX.tex_bgi[tex_num], Rectangle.Empty, new SizeF(Convert.ToInt32(1280*DX.dbl_zoom), Convert.ToInt32(720*DX.dbl_zoom)), new Point(0, 0), 0, new Point(posx+DrawInfo.posx_shk, posy), Color.FromArgb(alpha, col.R, col.G, col.B));
            }
            catch {
                // Any exception during the draw lands here. The user is shown the background number,
                // and int_state becomes 910, which is outside the 200–239 range DrawText needs.
                MessageBox.Show("背景描画に失敗しました。\n背景番号："+tex_num, "Draw BackGroundImage Error");
                int_state = 910;
            }
        }
        //キャラクタ画像表示
        private static void DrawChara(int tex_num, int posx, int posz, int alpha, Color col) {
            // posx is a 1-based slot number, so slot 1 becomes multiplier 0. With posz 1 at zoom
            // 1, slot 1 gives x = 0 − 200 = −200, centring the sprite on the left edge of the
            // client area.
            posx--;
            int x = 0;
            int y = 0;
            int w = 0;
            int h = 0;
            int img_endx = 400;
            int img_endy = 1024;
            double imgsizew;
            // img_endx is replaced by DX.Get2ndPower's integer result for 400 and stays the source
            // right edge for every tier. The double factor for the height converts each tier's
            // pixel height into the source bottom edge below.
            DX.Get2ndPower(img_endx, out img_endx, out imgsizew);
            double imgsizeh;
            DX.Get2ndPower(img_endy, out img_endy, out imgsizeh);
          if (posz == 1) {
              w = Convert.ToInt32(400*DX.dbl_zoom);
              h = Convert.ToInt32(669*DX.dbl_zoom);
              // The slot step divides the full client width into sixths for this tier, eighths for
              // tier 2 and tenths for tier 3. At client width 1280, zoom 1 and posx 3, the
              // decremented multiplier 2 gives 426.67, rounded to 427, minus 400/2 for x = 227.
              x = Convert.ToInt32(Convert.ToDouble(MainForm.ClientSize.Width)/6*posx);
              x = Convert.ToInt32(x-w/2);
              // Each tier has a fixed top: tier 1 starts 51 design pixels down, tier 2 at 128 and
              // tier 3 at 283, each scaled by DX.dbl_zoom.
              y = Convert.ToInt32(0+51*DX.dbl_zoom);
              // The source bottom edge is the tier's pixel row (669 here, 789 for tier 2, 1024 for
              // tier 3) times the height factor from DX.Get2ndPower.
              img_endy = Convert.ToInt32(669*imgsizeh);
          }
          else if (posz == 2) {
              w = Convert.ToInt32(300*DX.dbl_zoom);
              h = Convert.ToInt32(592*DX.dbl_zoom);
              x = Convert.ToInt32(Convert.ToDouble(MainForm.ClientSize.Width)/8*posx);
              x = Convert.ToInt32(x-w/2);
              y = Convert.ToInt32(128*DX.dbl_zoom);
              img_endy = Convert.ToInt32(789*imgsizeh);
          }
          else if (posz == 3) {
              w = Convert.ToInt32(100*DX.dbl_zoom);
              h = Convert.ToInt32(256*DX.dbl_zoom);
              x = Convert.ToInt32(Convert.ToDouble(MainForm.ClientSize.Width)/10*posx);
              x = Convert.ToInt32(x-w/2);
              y = Convert.ToInt32(283*DX.dbl_zoom);
              img_endy = Convert.ToInt32(1024*imgsizeh);
          }
          // If posz matched none of 1, 2 or 3, then w, h, x and y are still 0 when the draw runs.
          int iw = (MainForm.ClientSize.Width-ConvWinSize_ItoI(1280))/2;
          int ih = (MainForm.ClientSize.Height-ConvWinSize_ItoI(720))/2;
          try {
              // The source starts at texel (1,1). Horizontally the sprite adds the margin,
              // DrawInfo.posx_shk and the slot x; vertically it adds only the margin and the tier
              // y.
              DX.sprite.Draw2D(DX.tex_cha[tex_num], Rectangle.FromLTRB(1, 1, img_endx, img_endy), new SizeF(w, h), new Point(0, 0), 0, new Point(iw+DrawInfo.posx_shk+x, ih+y), Color.FromArgb(alpha, col.R, col.G, col.B));
          }
          catch {
              // The message names str_use_tex_cha[tex_num]. Setting int_state to 910 takes text
              // drawing out of its active range, as DrawBGI does.
              MessageBox.Show("キャラクタ描画に失敗しました。\n読み込み失敗ファイル："+str_use_tex_cha[tex_num], "Draw Character Error");
              int_state = 910;
          }
        }
        //テキストウィンドウ表示
        private static void DrawTextWindow() {
            int posx = (MainForm.ClientSize.Width-ConvWinSize_ItoI(1280))/2;
            int posy = (MainForm.ClientSize.Height-ConvWinSize_ItoI(720))/2;
            try {
                // Draws system texture int_dummy_sys_no[0] over the design area inset 20 pixels on
                // each side (20 + 1240 + 20 = 1280, 20 + 680 + 20 = 720), all scaled by
                // DX.dbl_zoom. Alpha is fixed at 128, so the scene shows through at about half
                // strength, and the white tint keeps the texture's colours.
                DX.sprite.Draw2D(DX.tex_sys[int_dummy_sys_no[0]], Rectangle.Empty, new SizeF(Convert.ToInt16(1240*DX.dbl_zoom), Convert.ToInt16(680*DX.dbl_zoom)), new Point(0, 0), 0, new Point(posx+Convert.ToInt16(20*DX.dbl_zoom), posy+Convert.ToInt16(20*DX.dbl_zoom)), Color.FromArgb(128, 255, 255, 255));
            }
            catch {
                // On failure it reports the texture's file name and sets int_state to 910, the same as
                // the other draw routines.
                MessageBox.Show("テキストジボックス描画に失敗しました。\n読み込み失敗ファイル："+str_use_tex_sys[int_dummy_sys_no[0]], "Draw TextBox Error");
                int_state = 910;
            }
        }
        //文頭描画
        private static void DrawNextMark(bool next_page, int line, int mark_no) {
            // Places the page mark for text line `line` just after that line's text, matching
            // DrawText's alignment and line stacking. The mark is a square of draw_size, which is
            // the text size capped at 28.
            int posx = 0;
            double math_sum = 0;
            //描画サイズ取得
            int draw_size = 0;
            if (int_text_size[line] > 28)
              draw_size = 28;
            else
              draw_size = int_text_size[line];
            // Centred line: the text is centred on 642, so the mark goes half the text width right
            // of that plus a 10-pixel gap. Width is the Shift_JIS byte count times half the scaled
            // size, since single-byte characters take one byte and full-width ones two. For 4
            // bytes, size 28 and zoom 1, (4 × 14) / 2 = 28, so posx = 642 + 28 + 10 = 680.
            if (DrawPagePass[line].int_txt_posx == -4108) {
                math_sum = 642*DX.dbl_zoom;	//画面中央位置
                math_sum += Encoding.GetEncoding("Shift_JIS").GetByteCount(DrawPagePass[line].str_txt)*((Convert.ToInt16(int_text_size[line]*DX.dbl_zoom)/2))/2;	//テキスト幅
                math_sum += 10*DX.dbl_zoom;	//テキストと文頭の間：10pixel
                posx = Convert.ToInt16(math_sum);
            }
            else if (DrawPagePass[line].int_txt_posx == -4152) {
                // Right-aligned line: the mark is pinned to the right edge whatever the text
                // length. At zoom 1 and size 28 that is 1279 − 20 − 28 = 1231.
                posx = (int)(1279*DX.dbl_zoom);	//画面幅
                posx -= (int)(20*DX.dbl_zoom);	//画面から文頭の間：20pixel
                posx -= (int)(draw_size*DX.dbl_zoom);	//文頭サイズ
            }
            else {
                // Left-aligned line: the text starts at 40, so the mark follows its full width.
                // For 4 bytes at size 28 and zoom 1 that is 40 + 4 × 14 + 10 = 106. Math.Round
                // here rounds halves to even.
                math_sum = 40*DX.dbl_zoom;	//画面左位置
                math_sum += Encoding.GetEncoding("Shift_JIS").GetByteCount(DrawPagePass[line].str_txt)*Math.Round(int_text_size[line]*DX.dbl_zoom/2);	//テキスト幅
                math_sum += 10*DX.dbl_zoom;	//テキストと文頭の間：10pixel
                posx = Convert.ToInt16(math_sum);
            }
            int posy = 0;
            // Each earlier line advances the top by its size plus 12, scaled and truncated per
            // line, starting from 40 for the first line.
            int start_pos = (int)(40*DX.dbl_zoom);
            for (int i = 0; i < line; i++)
                start_pos += (int)((int_text_size[i]+12)*DX.dbl_zoom);
            // Up to size 28 the mark aligns with the line top. Up to 56 it is centred on the line,
            // e.g. size 40 at zoom 1 gives start + 20 − 14 = start + 6. Above 56 its bottom sits
            // 5% of the size above the line bottom, e.g. size 60 gives start + 60 − 3 − 28 = start
            // + 29.
            if (int_text_size[line] <= 28)
                posy = start_pos;
            else if (int_text_size[line] <= 56)
                posy = Convert.ToInt16(start_pos+int_text_size[line]*DX.dbl_zoom/2-draw_size*DX.dbl_zoom/2);
            else {
                posy = Convert.ToInt16(start_pos+int_text_size[line]*DX.dbl_zoom);
                posy -= Convert.ToInt16(int_text_size[line]*DX.dbl_zoom/10*0.5);
                posy -= Convert.ToInt16(draw_size*DX.dbl_zoom);
            }
            int w = (MainForm.ClientSize.Width-ConvWinSize_ItoI(1280))/2;
            int h = (MainForm.ClientSize.Height-ConvWinSize_ItoI(720))/2;
            // mark_no is an offset into DX.tex_sys: a next-page mark uses entries from 81 on and
            // any other mark from 71 on, so mark_no 0 selects 81 or 71.
            if (next_page)
                mark_no += 81;
            else
                mark_no += 71;
            // The alpha comes from DrawInfo.alpha_text, not from the per-line int_text_alpha that
            // DrawText uses.
            DX.sprite.Draw2D(DX.tex_sys[mark_no], Rectangle.Empty, new SizeF(Convert.ToInt16(draw_size*DX.dbl_zoom), Convert.ToInt16(draw_size*DX.dbl_zoom)), new Point(0, 0), 0, new Point(w+posx, h+posy), Color.FromArgb(DrawInfo.alpha_text, 255, 255, 255));
        }
        //文字列描画：描画した行数分だけ表示する
        private static void DrawText() {
            //オープニング～エンディング，選択肢で表示
            if (int_state >= 200 && int_state <= 239) {
                //変数：今行の透明度格納用
                int[] now_alpha = new int[int_draw_line+1];
                //描画した行数分だけ表示する
                for (int i = 0; i <= int_draw_line; i++) {
                    //カラーはデフォルトで白に設定
                    Color col = Color.White;
                    //文字設定がある場合条件フォーク
                    if (int_state >= 220 && int_state <= 229) {
                        // States 220–229 colour each line by its str_txt_col code. Codes not
                        // listed keep the default white, and both "1" and "-4105" give black.
                        string str = DrawPagePass[i].str_txt_col;
                        if (str == "1" || str == "-4105")
                            col = Color.Black;
                        else if (str == "3")
                            col = Color.Red;
                        else if (str == "5")
                            col = Color.Blue;
                        else if (str == "10")
                            col = Color.LightGreen;
                        else if (str == "6")
                            col = Color.Yellow;
                        else if (str == "13")
                            col = Color.Purple;
                        else if (str == "8")
                            col = Color.Aqua;
                        else if (str == "53")
                            col = Color.Brown;
                    }
                    //選択肢判別
                    else if (int_state >= 230 && int_state <= 239) {
                        // In choice states, every line whose str_select_num differs from
                        // str_sel_no turns grey, leaving the matching choice white.
                        if (str_sel_no != DrawPagePass[i].str_select_num)
                            col = Color.DarkGray;
                    }
                    int posx = (int)(40*DX.dbl_zoom);
                    int check_num = 0;
                    // The vertical position sums size + 12 for each earlier line and scales once
                    // at the end. With sizes 28 and 32 before the third line at zoom 1, that gives
                    // 40 + 40 + 44 = 124.
                    for (int j = 0; j < i; j++)
                        check_num += int_text_size[j]+12;
                    int posy = (int)((40+check_num)*DX.dbl_zoom);
                    int len;
                    // Centred: the left edge is 642 minus half the text width, measured in
                    // Shift_JIS bytes as in DrawNextMark. For 4 bytes at size 28 and zoom 1 that
                    // is 40 + (602 − 28) = 614, so the text spans 614 to 670.
                    if (DrawPagePass[i].int_txt_posx == -4108) {
                        posx = (int)(40*DX.dbl_zoom);
                        posx += (int)(602*DX.dbl_zoom-Encoding.GetEncoding("Shift_JIS").GetByteCount(DrawPagePass[i].str_txt)*(int_text_size[i]*DX.dbl_zoom/2)/2);
                    }
                    else if (DrawPagePass[i].int_txt_posx == -4152) {
                        // Right-aligned: starts from 1264, then subtracts the text width and 10
                        // plus the mark size capped at 28. For 4 bytes at size 28 and zoom 1 that
                        // is 1264 − 56 − 38 = 1170.
                        posx = (int)(1264*DX.dbl_zoom);
                        posx -= Encoding.GetEncoding("Shift_JIS").GetByteCount(DrawPagePass[i].str_txt)*((int)(int_text_size[i]*DX.dbl_zoom)/2);
                        if (int_text_size[i] < 28)	//文頭
                            len = int_text_size[i];
                        else
                            len = 28;
                        posx -= (int)((10+len)*DX.dbl_zoom);
                    }
                    // The scaled size is the index into DX.font. DrawTextPos is given zoom 1, so
                    // neither this size nor the already-scaled position is scaled twice.
                    int font_size = (int)(int_text_size[i]*DX.dbl_zoom);
                    now_alpha[i] = int_text_alpha[i];
                    //描画済み行と現行行で動作が違う
                    if (i < int_draw_line) {
                        // Lines before the current one are drawn in full; lines with empty text
                        // draw nothing.
                        if (DrawPagePass[i].str_txt.Length > 0)
                            DrawTextPos(DX.font, font_size, posx, posy, col, now_alpha[i], DrawPagePass[i].str_txt, 1);
                    }
                    else {
                        if (DrawPagePass[i].str_txt.Length > 0) {
                            // The current line shows only its first int_draw_char characters. The
                            // shared counter is clamped here so Substring never reads past the
                            // end, e.g. 15 on a 12-character line becomes 12.
                            if (int_draw_char >= DrawPagePass[i].str_txt.Length)
                                int_draw_char = DrawPagePass[i].str_txt.Length;
                            DrawTextPos(DX.font, font_size, posx, posy, col, now_alpha[i], DrawPagePass[i].str_txt.Substring(0, int_draw_char), 1);
                        }
                    }
                }
            }
        }
        //デバック表示
        private static void DrawDebug() {
            // Opens and closes its own Direct3D scene, so it must be called outside any other
            // BeginScene/EndScene pair. Every call passes size 0, which stays 0 after scaling, so
            // the overlay always uses DX.font_goth[0]. Only calls passing DX.dbl_zoom scale their
            // positions.
            DX.device_3d.BeginScene();
            if (flg_debug) {
                if (DrawPageAll != null) {
                    DrawTextPos(DX.font_goth, 0, 800, 5, Color.White, 255, "【TS名】"+str_load_ep, DX.dbl_zoom);
                    // With int_read_line 50, 10 entries in DrawPageAll, int_set_line 3 and a
                    // NextPage of 4, the shown value is 50 − 10 + 3 + 2 − 4 = 41.
                    int lineno = int_read_line-DrawPageAll.Length+int_set_line+2;
                    if (NextPage != null)
                        lineno -= NextPage.Length;
                    DrawTextPos(DX.font_goth, 0, 1000, 5, Color.White, 255, "【TS行数】"+lineno, DX.dbl_zoom);
                }
            }
            if (flg_debug) {
                // Along the top, at unscaled positions, shows which mode flg_double selects,
                // followed by int_sec_cnt and int_skip_delay.
                if (flg_double)
                    DrawTextPos(DX.font_goth, 0, 1, 5, Color.White, 255, "<Double> ", 1);
                else
                    DrawTextPos(DX.font_goth, 0, 1, 5, Color.White, 255, "<Decimal> ", 1);
                DrawTextPos(DX.font_goth, 0, 60, 5, Color.White, 255, "稼動秒数: "+int_sec_cnt, 1);
                DrawTextPos(DX.font_goth, 0, 310, 5, Color.White, 255, "遅延SKIP: "+int_skip_delay, 1);
            }
            // The FPS pair has its own flag and can appear without the rest of the overlay.
            if (flg_debug_fps) {
                DrawTextPos(DX.font_goth, 0, 150, 5, Color.White, 255, "演算FPS: "+int_fps_proc, 1);
                DrawTextPos(DX.font_goth, 0, 230, 5, Color.White, 255, "描画FPS: "+int_fps_draw, 1);
            }
            if (flg_debug) {
              DrawTextPos(DX.font_goth, 0, 1150, 5, Color.White, 255, "【格納変数】", DX.dbl_zoom);
              // Variable names go one per 15-pixel row, and the first empty name ends the list.
              // int_val must have at least as many entries as the names shown.
              for (int i = 0; i < str_var.Length; i++) {
                if (str_var[i] != "") {
                  DrawTextPos(DX.font_goth, 0, 1150, 20+15*i, Color.White, 255, str_var[i], DX.dbl_zoom);
                  DrawTextPos(DX.font_goth, 0, 1220, 20+15*i, Color.White, 255, "=", DX.dbl_zoom);
                  DrawTextPos(DX.font_goth, 0, 1240, 20+15*i, Color.White, 255, ""+int_val[i], DX.dbl_zoom);
                }
                else
                  break;
              }
              DrawTextPos(DX.font_goth, 0, 1, 680, Color.White, 255, "Pointer("+int_mouse_posx+", "+int_mouse_posy+")", DX.dbl_zoom);
              // key_info is sized like flg_keyskeep, and its first slot serves as scratch for the
              // three mouse buttons before the loop fills it per key.
              string[] key_info = new string[flg_keyskeep.Length];
              key_info[0] = "";
              // flg_clickkeep index 0 is shown as L, 2 as C and 1 as R.
              if (flg_clickkeep[0])
                key_info[0] = "*";
              DrawTextPos(DX.font_goth, 0, 140, 680, Color.White, 255, "L:"+key_info[0], DX.dbl_zoom);
              key_info[0] = "";
              if (flg_clickkeep[2])
                key_info[0] = "*";
              DrawTextPos(DX.font_goth, 0, 170, 680, Color.White, 255, "C:"+key_info[0], DX.dbl_zoom);
              key_info[0] = "";
              if (flg_clickkeep[1])
                key_info[0] = "*";
              DrawTextPos(DX.font_goth, 0, 200, 680, Color.White, 255, "R:"+key_info[0], DX.dbl_zoom);
              DrawTextPos(DX.font_goth, 0, 230, 680, Color.White, 255, "↑:"+int_wheel_cnt[0], DX.dbl_zoom);
              DrawTextPos(DX.font_goth, 0, 280, 680, Color.White, 255, "↓:"+int_wheel_cnt[1], DX.dbl_zoom);
              // Each key's latch becomes "*" or "". The labels below index by Keys values, the
              // highest being Keys.A at 65, so flg_keyskeep needs more than 65 entries.
              for (int i = 0; i < flg_keyskeep.Length; i++) {
                  key_info[i] = "";
                  if (flg_keyskeep[i])
                      key_info[i] = "*";
              }
              DrawTextPos(DX.font_goth, 0, 0, 700, Color.White, 255, "En:"+key_info[(int)Keys.Enter], DX.dbl_zoom);
              DrawTextPos(DX.font_goth, 0, 40, 700, Color.White, 255, "Sp:"+key_info[(int)Keys.Space], DX.dbl_zoom);
              DrawTextPos(DX.font_goth, 0, 80, 700, Color.White, 255, "Sf:"+key_info[(int)Keys.ShiftKey], DX.dbl_zoom);
              DrawTextPos(DX.font_goth, 0, 120, 700, Color.White, 255, "BS:"+key_info[(int)Keys.Back], DX.dbl_zoom);
              DrawTextPos(DX.font_goth, 0, 160, 700, Color.White, 255, "Es:"+key_info[(int)Keys.Escape], DX.dbl_zoom);
              DrawTextPos(DX.font_goth, 0, 200, 700, Color.White, 255, "A :"+key_info[(int)Keys.A], DX.dbl_zoom);
              DrawTextPos(DX.font_goth, 0, 240, 700, Color.White, 255, "Pu:"+key_info[(int)Keys.PageUp], DX.dbl_zoom);
              DrawTextPos(DX.font_goth, 0, 280, 700, Color.White, 255, "Pd:"+key_info[(int)Keys.PageDown], DX.dbl_zoom);
              DrawTextPos(DX.font_goth, 0, 320, 700, Color.White, 255, "Ct:"+key_info[(int)Keys.ControlKey], DX.dbl_zoom);
              DrawTextPos(DX.font_goth, 0, 360, 700, Color.White, 255, "↑:"+key_info[(int)Keys.Up], DX.dbl_zoom);
              DrawTextPos(DX.font_goth, 0, 400, 700, Color.White, 255, "↓:"+key_info[(int)Keys.Down], DX.dbl_zoom);
              DrawTextPos(DX.font_goth, 0, 440, 700, Color.White, 255, "←:"+key_info[(int)Keys.Left], DX.dbl_zoom);
              DrawTextPos(DX.font_goth, 0, 480, 700, Color.White, 255, "→:"+key_info[(int)Keys.Right], DX.dbl_zoom);
            }
            DX.device_3d.EndScene();
        }
        //タイトル・オープニング中に進む操作が行われたかどうか
        private static int InputTitlecircle() {
            // Returns 1 for a fresh left click or Enter press and 0 otherwise. A press counts only
            // while its keep flag is false, and that flag is set when the press is taken. Holding
            // the button or key therefore yields 1 only once until the flag is reset to false.
            int bl = 0;
            // The click is checked first. If both arrive together, only the click is latched, and
            // the Enter press is reported by the next call.
            if (flg_click[0] && flg_clickkeep[0] == false) {
                flg_clickkeep[0] = true;
                bl = 1;
            }
            else if (flg_keys[(int)Keys.Enter] && flg_keyskeep[(int)Keys.Enter] == false) {
                flg_keyskeep[(int)Keys.Enter] = true;
                bl = 1;
            }
            return bl;
        }
    }
}
