/*
 * Renders the settings screen, along with general sprite and text helpers, all drawn through the
 * shared DX.device_3d and DX.sprite. DrawSettingConfig builds one frame: it clears, opens a scene
 * and an alpha-blended sprite batch, draws each settings row from the system texture atlas through
 * DrawImageTrim, and closes the scene. It may then add a second scene for a yes/no dialog or a
 * fade before presenting. Every image helper calls Draw2D, so it must run between DX.sprite.Begin
 * and End inside a scene. The helpers map 1280x720 design coordinates to the window using
 * DX.dbl_zoom, MainForm.ClientSize and flg_full_screen.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;			// DLL
using Microsoft.DirectX;
using Microsoft.DirectX.DirectSound;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.AudioVideoPlayback;

namespace ad4
{
    public partial class Program
    {
        // 設定画面の描画
        private static void DrawSettingConfig()
        {
            // Direct3D 描画開始（バックバッファクリア）
            DX.device_3d.Clear(Microsoft.DirectX.Direct3D.ClearFlags.Target | Microsoft.DirectX.Direct3D.ClearFlags.ZBuffer, Color.Black, 1.0f, 0);
            // Clear fills the back buffer with black and resets depth to 1.0 before the scene
            // opens, so nothing from the previous frame survives even when int_state is outside
            // 283..299 and no settings image is drawn.
            DX.device_3d.BeginScene();

            // Spriteに描画を登録
            DX.sprite.Begin(Microsoft.DirectX.Direct3D.SpriteFlags.AlphaBlend);

            // Layout positions in the 1280x720 design space; DrawImageTrim multiplies them by
            // DX.dbl_zoom, so at zoom 1.5 posx1 130 lands at x 195. posx1 with posy1..posy5 places
            // the five row labels, one every 100 design pixels.
            int posx1 = 130;
            int posx2 = 400;
            int posx3 = 900;
            int posy1 = 150;
            int posy2 = 250;
            int posy3 = 350;
            int posy4 = 450;
            int posy5 = 550;
            // 選択肢の座標
            int posy_screen = 154;
            // Option columns: value 0 of volume at 400, values 1..5 of the three numeric rows from
            // 592 to 820, and the text speed zero option at 880. The option rows sit four pixels
            // below their labels (154 against 150, 254 against 250, and so on).
            int posx_sel0 = 400;
            int posx_sel1 = 592;
            int posx_sel2 = 640;
            int posx_sel3 = 700;
            int posx_sel4 = 760;
            int posx_sel5 = 820;
            int posx_sel_none = 880;
            int posy_volume = 254;
            int posy_text_sp = 354;
            int posy_auto_sp = 454;
            int posx_skip1 = 400;
            int posx_skip2 = 940;
            int posy_skip = 554;
            // The save and cancel buttons share posy_button, near the bottom of the 720-high
            // design screen.
            int posx_save = 830;
            int posx_cancel = 1000;
            int posy_button = 643;

            // pno picks between two adjacent atlas entries: the base number is drawn when the item
            // is active and base+1 when it is not, so every such image pair must stay consecutive
            // in the int_sys_tex_* tables.
            int pno;

            // 設定画面描画
            if (int_state >= 283 && int_state <= 299)
            {
                // 背景
                DrawImageTrim(501, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, 0, 0, Color.White, DX.dbl_zoom);

                // [画面表示]
                pno = 502;
                // After the 501 background at the origin, the five row labels light up only for
                // the row str_sel_config_menu names; with "volume" selected, 502 becomes 503 while
                // 504 stays 504. This block runs for every int_state from 283 to 299, which
                // includes the dialog states 285 and 298 and the fade states 283 and 299, so the
                // settings screen is always underneath the dialog or fade.
                if (str_sel_config_menu != "screen") { ++pno; }
                DrawImageTrim(pno, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, posx1, posy1, Color.White, DX.dbl_zoom);
                // [音量]
                pno = 504;
                if (str_sel_config_menu != "volume") { ++pno; }
                DrawImageTrim(pno, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, posx1, posy2, Color.White, DX.dbl_zoom);
                // [文字表示速度]
                pno = 506;
                if (str_sel_config_menu != "text_sp") { ++pno; }
                DrawImageTrim(pno, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, posx1, posy3, Color.White, DX.dbl_zoom);
                // [自動メッセージ送り]
                pno = 508;
                if (str_sel_config_menu != "auto_sp") { ++pno; }
                DrawImageTrim(pno, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, posx1, posy4, Color.White, DX.dbl_zoom);
                // [未読スキップ]
                pno = 510;
                if (str_sel_config_menu != "skip") { ++pno; }
                DrawImageTrim(pno, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, posx1, posy5, Color.White, DX.dbl_zoom);
                // [全画面]
                pno = 512;
                // The screen mode pair reflects the applied flag flg_full_screen, while the 514 or
                // 517 layer drawn on top follows the cursor string str_sel_config_screen, so the
                // applied mode and the highlighted choice can differ.
                if (!flg_full_screen) { ++pno; }
                DrawImageTrim(pno, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, posx2, posy_screen, Color.White, DX.dbl_zoom);
                if (str_sel_config_screen == "full") { DrawImageTrim(514, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, posx2, posy_screen, Color.White, DX.dbl_zoom); }
                // [ウィンドウ]
                pno = 515;
                // Inverse of the full screen test above: 515 when windowed, 516 when full screen,
                // so exactly one of the two choices is active.
                if (flg_full_screen) { ++pno; }
                DrawImageTrim(pno, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, posx3, posy_screen, Color.White, DX.dbl_zoom);
                if (str_sel_config_screen == "window") { DrawImageTrim(517, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, posx3, posy_screen, Color.White, DX.dbl_zoom); }
                // [音量 0]
                pno = 533; if (int_set_volume != 0) { ++pno; }
                // Volume 0 has its own triple 533..535: 533 when int_set_volume is 0, otherwise
                // 534, with 535 overlaid when the cursor int_sel_config_volume is 0.
                DrawImageTrim(pno, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, posx_sel0, posy_volume, Color.White, DX.dbl_zoom);
                if (int_sel_config_volume == 0) { DrawImageTrim(535, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, posx_sel0, posy_volume, Color.White, DX.dbl_zoom); }
                // [音量 1～5]
                pno = 518; if (int_set_volume != 1) { ++pno; }
                // Values 1..5 use triples starting at 518 in steps of 3 (518, 521, 524, 527, 530):
                // base for the applied value, base+1 otherwise, base+2 as the cursor overlay. With
                // int_set_volume 3, 524 is drawn at posx_sel3 and 519, 522, 528 and 531 at the
                // other columns.
                DrawImageTrim(pno, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, posx_sel1, posy_volume, Color.White, DX.dbl_zoom);
                if (int_sel_config_volume == 1) { DrawImageTrim(520, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, posx_sel1, posy_volume, Color.White, DX.dbl_zoom); }
                pno = 521; if (int_set_volume != 2) { ++pno; }
                DrawImageTrim(pno, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, posx_sel2, posy_volume, Color.White, DX.dbl_zoom);
                if (int_sel_config_volume == 2) { DrawImageTrim(523, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, posx_sel2, posy_volume, Color.White, DX.dbl_zoom); }
                pno = 524; if (int_set_volume != 3) { ++pno; }
                DrawImageTrim(pno, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, posx_sel3, posy_volume, Color.White, DX.dbl_zoom);
                if (int_sel_config_volume == 3) { DrawImageTrim(526, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, posx_sel3, posy_volume, Color.White, DX.dbl_zoom); }
                pno = 527; if (int_set_volume != 4) { ++pno; }
                DrawImageTrim(pno, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, posx_sel4, posy_volume, Color.White, DX.dbl_zoom);
                if (int_sel_config_volume == 4) { DrawImageTrim(529, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, posx_sel4, posy_volume, Color.White, DX.dbl_zoom); }
                pno = 530; if (int_set_volume != 5) { ++pno; }
                DrawImageTrim(pno, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, posx_sel5, posy_volume, Color.White, DX.dbl_zoom);
                if (int_sel_config_volume == 5) { DrawImageTrim(532, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, posx_sel5, posy_volume, Color.White, DX.dbl_zoom); }

                // [文字表示速度 1～5]
                pno = 518; if (int_text_sp != 1) { ++pno; }
                // The text speed row reuses the same 518..532 triples as volume at posy_text_sp,
                // comparing against the applied int_text_sp and the cursor int_sel_config_text_sp.
                DrawImageTrim(pno, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, posx_sel1, posy_text_sp, Color.White, DX.dbl_zoom);
                if (int_sel_config_text_sp == 1) { DrawImageTrim(520, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, posx_sel1, posy_text_sp, Color.White, DX.dbl_zoom); }
                pno = 521; if (int_text_sp != 2) { ++pno; }
                DrawImageTrim(pno, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, posx_sel2, posy_text_sp, Color.White, DX.dbl_zoom);
                if (int_sel_config_text_sp == 2) { DrawImageTrim(523, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, posx_sel2, posy_text_sp, Color.White, DX.dbl_zoom); }
                pno = 524; if (int_text_sp != 3) { ++pno; }
                DrawImageTrim(pno, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, posx_sel3, posy_text_sp, Color.White, DX.dbl_zoom);
                if (int_sel_config_text_sp == 3) { DrawImageTrim(526, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, posx_sel3, posy_text_sp, Color.White, DX.dbl_zoom); }
                pno = 527; if (int_text_sp != 4) { ++pno; }
                DrawImageTrim(pno, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, posx_sel4, posy_text_sp, Color.White, DX.dbl_zoom);
                if (int_sel_config_text_sp == 4) { DrawImageTrim(529, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, posx_sel4, posy_text_sp, Color.White, DX.dbl_zoom); }
                pno = 530; if (int_text_sp != 5) { ++pno; }
                DrawImageTrim(pno, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, posx_sel5, posy_text_sp, Color.White, DX.dbl_zoom);
                if (int_sel_config_text_sp == 5) { DrawImageTrim(532, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, posx_sel5, posy_text_sp, Color.White, DX.dbl_zoom); }
                // [文字表示速度 0]
                pno = 536; if (int_text_sp != 0) { ++pno; }
                // Text speed 0 sits in the far right column posx_sel_none with its own triple
                // 536..538, unlike volume 0, which sits left of value 1.
                DrawImageTrim(pno, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, posx_sel_none, posy_text_sp, Color.White, DX.dbl_zoom);
                if (int_sel_config_text_sp == 0) { DrawImageTrim(538, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, posx_sel_none, posy_text_sp, Color.White, DX.dbl_zoom); }

                // [自動メッセージ送り 1～5]
                pno = 518; if (int_auto_sp != 1) { ++pno; }
                // The auto row reuses the 518..532 triples again but has no zero option, so an
                // int_auto_sp of 0 leaves every auto option in its base+1 image and no cursor
                // overlay appears.
                DrawImageTrim(pno, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, posx_sel1, posy_auto_sp, Color.White, DX.dbl_zoom);
                if (int_sel_config_auto_sp == 1) { DrawImageTrim(520, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, posx_sel1, posy_auto_sp, Color.White, DX.dbl_zoom); }
                pno = 521; if (int_auto_sp != 2) { ++pno; }
                DrawImageTrim(pno, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, posx_sel2, posy_auto_sp, Color.White, DX.dbl_zoom);
                if (int_sel_config_auto_sp == 2) { DrawImageTrim(523, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, posx_sel2, posy_auto_sp, Color.White, DX.dbl_zoom); }
                pno = 524; if (int_auto_sp != 3) { ++pno; }
                DrawImageTrim(pno, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, posx_sel3, posy_auto_sp, Color.White, DX.dbl_zoom);
                if (int_sel_config_auto_sp == 3) { DrawImageTrim(526, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, posx_sel3, posy_auto_sp, Color.White, DX.dbl_zoom); }
                pno = 527; if (int_auto_sp != 4) { ++pno; }
                DrawImageTrim(pno, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, posx_sel4, posy_auto_sp, Color.White, DX.dbl_zoom);
                if (int_sel_config_auto_sp == 4) { DrawImageTrim(529, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, posx_sel4, posy_auto_sp, Color.White, DX.dbl_zoom); }
                pno = 530; if (int_auto_sp != 5) { ++pno; }
                DrawImageTrim(pno, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, posx_sel5, posy_auto_sp, Color.White, DX.dbl_zoom);
                if (int_sel_config_auto_sp == 5) { DrawImageTrim(532, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, posx_sel5, posy_auto_sp, Color.White, DX.dbl_zoom); }

                // [ジャンプする（既読）]
                pno = 539;
                // 539 is the active image when flg_skip_all is false and 540 when it is true; the
                // 542/543 pair below uses the opposite test, so exactly one skip choice is active.
                // The 541 and 544 overlays follow the cursor string str_sel_config_skip instead.
                if (flg_skip_all) { ++pno; }
                DrawImageTrim(pno, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, posx_skip1, posy_skip, Color.White, DX.dbl_zoom);
                if (str_sel_config_skip == "transit") { DrawImageTrim(541, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, posx_skip1, posy_skip, Color.White, DX.dbl_zoom); }
                // [すべてのメッセージを送る]
                pno = 542;
                if (!flg_skip_all) { ++pno; }
                DrawImageTrim(pno, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, posx_skip2, posy_skip, Color.White, DX.dbl_zoom);
                if (str_sel_config_skip == "all") { DrawImageTrim(544, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, posx_skip2, posy_skip, Color.White, DX.dbl_zoom); }


                // [終了]
                pno = 11;
                // The save and cancel buttons use the low atlas entries 11/12 and 5/6, lit by
                // flg_sel_save and flg_sel_cancel respectively; both stay unlit when neither flag
                // is set.
                if (!flg_sel_save) { ++pno; }
                DrawImageTrim(pno, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, posx_save, posy_button, Color.White, DX.dbl_zoom);
                // [戻る]
                pno = 5;
                if (!flg_sel_cancel) { ++pno; }
                DrawImageTrim(pno, DX.tex_sys, 255, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, posx_cancel, posy_button, Color.White, DX.dbl_zoom);
            }

            // Spriteへの描画登録を終了
            DX.sprite.End();

            // Direct3D描画完了
            DX.device_3d.EndScene();

            // [設定を保存][設定を保存せず終了]
            if (int_state == 285 || int_state == 298)
            {
                // Direct3D 描画開始
                DX.device_3d.BeginScene();
                // Spriteに描画を登録
                DX.sprite.Begin(Microsoft.DirectX.Direct3D.SpriteFlags.AlphaBlend);

                // States 285 and 298 open a second scene on the same back buffer before Present,
                // so the yes/no box is drawn over the finished settings frame; the box graphic
                // goes inside the sprite batch.
                ShowMessageBoxYESNO();

                // Spriteへの描画登録を終了
                DX.sprite.End();

                // ShowTextYESNO runs after sprite.End but before EndScene; state 285 asks whether
                // to save the settings and exit, and 298 whether to exit without changing them.
                if (int_state == 285) { ShowTextYESNO("設定を保存して終了しますか？"); }
                else if (int_state == 298) { ShowTextYESNO("設定を変更せず終了しますか？"); }

                // Direct3D描画完了
                DX.device_3d.EndScene();
            }

            // フェードイン＆アウト
            else if (int_state == 283 || int_state == 299)
            {
                // Direct3D 描画開始
                DX.device_3d.BeginScene();
                // Spriteに描画を登録
                DX.sprite.Begin(Microsoft.DirectX.Direct3D.SpriteFlags.AlphaBlend);

                // 背景バックのフェードイン＆アウト（一枚絵指定で固定表示）
                DrawImageTrim(999, DX.tex_sys, int_alpha_back, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, 0, 0, 1280, 720, Color.White, DX.dbl_zoom);

                // Spriteへの描画登録を終了
                DX.sprite.End();

                // Direct3D描画完了
                DX.device_3d.EndScene();
            }


            // Before this, states 283 and 299 take the other branch, which layers atlas image 999
            // over the frame at alpha int_alpha_back, stretched to the full 1280x720 design size
            // through the size-taking DrawImageTrim overload. Present then shows the back buffer;
            // any exception it throws is discarded and the method returns normally.
            try
            {
                // サーフェスの反転
                DX.device_3d.Present();
            }
            catch
            {
            }
        }


        // 文字を表示 - Direct3D
        private static void DrawTextPos(Microsoft.DirectX.Direct3D.Font[] f, int size, int x, int y, System.Drawing.Color col, int alpha, string text, double zoom)
        {
            // The font size is scaled by zoom and rounded by Convert.ToInt16 (ties go to the even
            // value), then used as an index into f, so f needs an entry at every scaled size in
            // use; size 24 at zoom 1.5 reads f[36].
            size = Convert.ToInt16(size * zoom);
            // Unlike DrawImageTrim, this offset is always added, full screen or not; it is half
            // the difference between the client size and ConvWinSize_ItoI of the 1280x720 design
            // size.
            int centerx = (MainForm.ClientSize.Width - ConvWinSize_ItoI(1280)) / 2;
            int centery = (MainForm.ClientSize.Height - ConvWinSize_ItoI(720)) / 2;

            // x and y are scaled by zoom and rounded before the offset is added; Color.FromArgb
            // throws for an alpha outside 0..255.
            f[size].DrawText(null, text, centerx + Convert.ToInt16(x * zoom), centery + Convert.ToInt16(y * zoom), Color.FromArgb(alpha, col));
        }

        // 画像を描画
        private static void DrawImage(Texture img, int alpha, int pic_w, int pic_h, int posx, int posy, System.Drawing.Color eff_col)
        {
            // pic_hサイズのうち最も近い画像のUVを取り出す
            double tex_w, tex_h;
            // DX.Get2ndPower turns the unscaled pic_w and pic_h into dmy_w and dmy_h, which become
            // the right and bottom edges of the source rectangle taken from the texture's top-left
            // corner.
            int dmy_w, dmy_h;
            DX.Get2ndPower(pic_w, out dmy_w, out tex_w);
            DX.Get2ndPower(pic_h, out dmy_h, out tex_h);

            // 画像の表示サイズを修正
            pic_w = (int)(pic_w * DX.dbl_zoom);
            // The display size is truncated after scaling: pic_w 300 at DX.dbl_zoom 1.5 gives 450.
            // posx and posy are not scaled and only receive the centering offset.
            pic_h = (int)(pic_h * DX.dbl_zoom);

            // 座標の補正値
            int centerx = (MainForm.ClientSize.Width - ConvWinSize_ItoI(1280)) / 2;
            int centery = (MainForm.ClientSize.Height - ConvWinSize_ItoI(720)) / 2;

            try
            {
                // Draw2D stretches the source rectangle to pic_w by pic_h at the offset position,
                // tinted by eff_col with the given alpha; any exception from the draw is
                // discarded.
                DX.sprite.Draw2D(
                                img,										// テクスチャ
                                Rectangle.FromLTRB(0, 0, dmy_w, dmy_h),		// ビットマップのトリミング
                                new System.Drawing.SizeF(pic_w, pic_h),		// 表示サイズを修正
                                new System.Drawing.Point(0, 0),				// 回転軸
                                0.0f,										// 回転角度
                                new System.Drawing.Point(centerx + posx, centery + posy),	// 縦画面補正
                                System.Drawing.Color.FromArgb(alpha, eff_col.R, eff_col.G, eff_col.B)	// 透明度16進表記の色合いALL-FF | AED255 169 80
                );
            }
            catch
            { }
        }


        // 画像を描画
        private static void DrawSaveImage(Texture img, int alpha, int pic_w, int pic_h, int posx, int posy, System.Drawing.Color eff_col)
        {
            // pic_hサイズのうち最も近い画像のUVを取り出す
            double tex_w, tex_h;
            // Same source rectangle rule as DrawImage, but pic_w and pic_h go to Draw2D unscaled,
            // so the image keeps its pixel size whatever DX.dbl_zoom is, while its position still
            // gets the centering offset.
            int dmy_w, dmy_h;
            DX.Get2ndPower(pic_w, out dmy_w, out tex_w);
            DX.Get2ndPower(pic_h, out dmy_h, out tex_h);

            // 座標の補正値
            int centerx = (MainForm.ClientSize.Width - ConvWinSize_ItoI(1280)) / 2;
            int centery = (MainForm.ClientSize.Height - ConvWinSize_ItoI(720)) / 2;

            // There is no try/catch here, so exceptions from Draw2D reach the caller.
            DX.sprite.Draw2D(
                            img,										// テクスチャ
                            Rectangle.FromLTRB(0, 0, dmy_w, dmy_h),		// ビットマップのトリミング
                            new System.Drawing.SizeF(pic_w, pic_h),		// 表示サイズ（保存画像では補正なし）
                            new System.Drawing.Point(0, 0),				// 回転軸
                            0.0f,										// 回転角度
                            new System.Drawing.Point(centerx + posx, centery + posy),	// 縦画面補正
                            System.Drawing.Color.FromArgb(alpha, eff_col.R, eff_col.G, eff_col.B)	// 透明度16進表記の色合いALL-FF | AED255 169 80
            );
        }


        // 画像を描画（画像描画サイズ指定倍率あり 1.0が等倍）
        private static void DrawImage(Texture img, int alpha, int pic_w, int pic_h, int posx, int posy, System.Drawing.Color eff_col, double calc)
        {
            // pic_hサイズのうち最も近い画像のUVを取り出す
            double tex_w, tex_h;
            // Like the zoom version, but the display size is scaled by calc instead of
            // DX.dbl_zoom; calc 1.0 keeps pic_w and pic_h, and 0.5 halves them with truncation, so
            // 301 becomes 150.
            int dmy_w, dmy_h;
            DX.Get2ndPower(pic_w, out dmy_w, out tex_w);
            DX.Get2ndPower(pic_h, out dmy_h, out tex_h);

            // 画像の表示サイズを修正
            pic_w = (int)(pic_w * calc);
            pic_h = (int)(pic_h * calc);

            // 座標の補正値
            int centerx = (MainForm.ClientSize.Width - ConvWinSize_ItoI(1280)) / 2;
            int centery = (MainForm.ClientSize.Height - ConvWinSize_ItoI(720)) / 2;

            // Draw2D is not wrapped in try/catch here, so exceptions propagate to the caller.
            DX.sprite.Draw2D(
                            img,										// テクスチャ
                            Rectangle.FromLTRB(0, 0, dmy_w, dmy_h),		// ビットマップのトリミング
                            new System.Drawing.SizeF(pic_w, pic_h),		// 表示サイズを修正
                            new System.Drawing.Point(0, 0),				// 回転軸
                            0.0f,										// 回転角度
                            new System.Drawing.Point(centerx + posx, centery + posy),	// 縦画面補正
                            System.Drawing.Color.FromArgb(alpha, eff_col.R, eff_col.G, eff_col.B)	// 透明度16進表記の色合いALL-FF | AED255 169 80
            );
        }

        // 画像を切って貼る
        private static void DrawImage(Texture img, int alpha, int pic_w, int pic_h, int trim_x, int trim_y, int posx, int posy, System.Drawing.Color eff_col)
        {
            // pic_hサイズのうち最も近い画像のUVを取り出す
            double tex_w, tex_h;
            // In this overload trim_x and trim_y are the right and bottom edges of the source
            // rectangle, which starts at (1,1), so the texture's first row and column are left
            // out; a trim_x of 401 takes 400 columns.
            int dmy_w;
            DX.Get2ndPower(pic_w, out dmy_w, out tex_w);
            DX.Get2ndPower(pic_h, out dmy_w, out tex_h);

            // 画像の表示サイズを修正
            pic_w = (int)(pic_w * DX.dbl_zoom);
            // The display size scales by DX.dbl_zoom; posx and posy stay unscaled and only get the
            // centering offset.
            pic_h = (int)(pic_h * DX.dbl_zoom);

            // 座標の補正値
            int centerx = (MainForm.ClientSize.Width - ConvWinSize_ItoI(1280)) / 2;
            int centery = (MainForm.ClientSize.Height - ConvWinSize_ItoI(720)) / 2;

            // Draw2D is not guarded here, so exceptions reach the caller.
            DX.sprite.Draw2D(
                            img,										// テクスチャ
                            Rectangle.FromLTRB(1, 1, trim_x, trim_y),	// ビットマップのトリミング
                            new System.Drawing.SizeF(pic_w, pic_h),		// 表示サイズを修正
                            new System.Drawing.Point(0, 0),				// 回転軸
                            0.0f,										// 回転角度
                            new System.Drawing.Point(centerx + posx, centery + posy),	// 縦画面補正
                            System.Drawing.Color.FromArgb(alpha, eff_col.R, eff_col.G, eff_col.B)	// 透明度16進表記の色合いALL-FF | AED255 169 80
            );
        }

        // 画像を切って貼る（画像描画サイズ指定倍率あり 1.0が等倍）
        private static void DrawImage(Texture img, int alpha, int pic_w, int pic_h, int trim_x, int trim_y, int posx, int posy, System.Drawing.Color eff_col, double calc)
        {
            // pic_hサイズのうち最も近い画像のUVを取り出す
            double tex_w, tex_h;
            int dmy_w;
            DX.Get2ndPower(pic_w, out dmy_w, out tex_w);
            DX.Get2ndPower(pic_h, out dmy_w, out tex_h);

            // ドット読み指定位置の変換
            trim_x = (int)(trim_x * tex_w);
            // trim_x and trim_y are multiplied by the double factors DX.Get2ndPower returned for
            // pic_w and pic_h and truncated, becoming the right and bottom source edges measured
            // from (0,0); with a factor of 0.5, a trim_x of 401 becomes 200.
            trim_y = (int)(trim_y * tex_h);

            // 画像の表示サイズを修正
            pic_w = (int)(pic_w * calc);
            // The display size scales by calc, not DX.dbl_zoom, and the position again only gets
            // the centering offset.
            pic_h = (int)(pic_h * calc);

            // 座標の補正値
            int centerx = (MainForm.ClientSize.Width - ConvWinSize_ItoI(1280)) / 2;
            int centery = (MainForm.ClientSize.Height - ConvWinSize_ItoI(720)) / 2;

            // Unlike the previous overload the source starts at (0,0), and Draw2D is not in a
            // try/catch.
            DX.sprite.Draw2D(
                            img,										// テクスチャ
                            Rectangle.FromLTRB(0, 0, trim_x, trim_y),	// ビットマップのトリミング
                            new System.Drawing.SizeF(pic_w, pic_h),		// 表示サイズを修正
                            new System.Drawing.Point(0, 0),				// 回転軸
                            0.0f,										// 回転角度
                            new System.Drawing.Point(centerx + posx, centery + posy),	// 縦画面補正
                            System.Drawing.Color.FromArgb(alpha, eff_col.R, eff_col.G, eff_col.B)	// 透明度16進表記の色合いALL-FF | AED255 169 80
            );
        }

        // 切り取り済みの画像を描画
        private static void DrawImageTrim(int no, Texture[] img, int alpha, int tex_w, int tex_h, int[] trim_x, int[] trim_y, int[] trim_w, int[] trim_h, int[] winx, int[] winy, System.Drawing.Color eff_col, double calc)
        {
            // 切り取りサイズをspriteサイズに合わせて変換
            int sprite_w = (int)(trim_w[no] * calc);
            // no indexes the parallel atlas tables: trim_x/trim_y give the top-left of the
            // sub-image in its texture and trim_w/trim_h its size, all in unscaled texture pixels.
            // The display size is that size times calc, truncated; trim_w 200 at calc 1.5 gives
            // 300.
            int sprite_h = (int)(trim_h[no] * calc);
            // 貼り付け位置
            int posx = (int)(winx[no] * calc);
            // This overload takes the default position for the entry from winx[no] and winy[no],
            // scaled by calc the same way.
            int posy = (int)(winy[no] * calc);

            // フルスクリーン時の画像ズレ解消
            int full_posx = 0;
            int full_posy = 0;
            // The centering offset is added only in full screen; in a window the scaled position
            // is used as is. If the client is 1920 wide and ConvWinSize_ItoI(1280) returns 1600,
            // full_posx is (1920-1600)/2 = 160.
            if (flg_full_screen)
            {
                full_posx = (MainForm.ClientSize.Width - ConvWinSize_ItoI(1280)) / 2;
                full_posy = (MainForm.ClientSize.Height - ConvWinSize_ItoI(720)) / 2;
            }


            // テクスチャの取得
            var tmp_tex = img[int_sys_tex_no[no]];

            // テクスチャの切り出し情報
            var bitmap_left = trim_x[no]; var bitmap_top = trim_y[no];
            // int_sys_tex_no[no] selects which texture of img holds the sub-image, so one entry
            // number addresses both the texture and its rectangle. The rectangle is built from
            // edges, so right is left plus width: left 100 and width 200 give right 300.
            var bitmap_right = bitmap_left + trim_w[no]; var bitmap_bottom = bitmap_top + trim_h[no];

            // テクスチャの貼り付け位置
            var sprite_posx = full_posx + posx;
            var sprite_posy = full_posy + posy;

            // Only the Draw2D call is guarded; an out-of-range no or texture number throws
            // earlier, outside the try, and reaches the caller, while any Draw2D exception is
            // discarded.
            try
            {
                DX.sprite.Draw2D(
                                tmp_tex,																				// 表示テクスチャ
                                Rectangle.FromLTRB(bitmap_left, bitmap_top, bitmap_right, bitmap_bottom),				// テクスチャのトリミング
                                new System.Drawing.SizeF(sprite_w, sprite_h),											// 表示サイズ
                                new System.Drawing.Point(0, 0),															// 回転軸
                                0.0f,																					// 回転角度
                                new System.Drawing.Point(sprite_posx, sprite_posy),	// 貼り付け位置
                                System.Drawing.Color.FromArgb(alpha, eff_col.R, eff_col.G, eff_col.B)	// 透明度16進表記の色合いALL-FF | AED255 169 80
                );
            }
            catch
            {
            }
        }


        // 切り取り済みの画像を描画
        private static void DrawImageTrim(int no, Texture[] img, int alpha, int tex_w, int tex_h, int[] trim_x, int[] trim_y, int[] trim_w, int[] trim_h, int winx, int winy, System.Drawing.Color eff_col, double calc)
        {
            // 切り取りサイズをspriteサイズに合わせて変換
            int sprite_w = (int)(trim_w[no] * calc);
            // Same as the array overload except the position comes from the explicit winx and
            // winy, scaled by calc; DrawSettingConfig uses this overload with its layout
            // constants.
            int sprite_h = (int)(trim_h[no] * calc);
            // 貼り付け位置
            int posx = (int)(winx * calc);
            int posy = (int)(winy * calc);

            // フルスクリーン時の画像ズレ解消
            int full_posx = 0;
            int full_posy = 0;
            if (flg_full_screen)
            {
                full_posx = (MainForm.ClientSize.Width - ConvWinSize_ItoI(1280)) / 2;
                full_posy = (MainForm.ClientSize.Height - ConvWinSize_ItoI(720)) / 2;
            }


            // テクスチャの取得
            var tmp_tex = img[int_sys_tex_no[no]];

            // テクスチャの切り出し情報
            var bitmap_left = trim_x[no]; var bitmap_top = trim_y[no];
            var bitmap_right = bitmap_left + trim_w[no]; var bitmap_bottom = bitmap_top + trim_h[no];

            // テクスチャの貼り付け位置
            var sprite_posx = full_posx + posx;
            var sprite_posy = full_posy + posy;

            // Draw2D exceptions are discarded here; exceptions from the table lookups above are
            // not.
            try
            {
                DX.sprite.Draw2D(
                                tmp_tex,																				// 表示テクスチャ
                                Rectangle.FromLTRB(bitmap_left, bitmap_top, bitmap_right, bitmap_bottom),				// テクスチャのトリミング
                                new System.Drawing.SizeF(sprite_w, sprite_h),											// 表示サイズ
                                new System.Drawing.Point(0, 0),															// 回転軸
                                0.0f,																					// 回転角度
                                new System.Drawing.Point(sprite_posx, sprite_posy),	// 貼り付け位置
                                System.Drawing.Color.FromArgb(alpha, eff_col.R, eff_col.G, eff_col.B)	// 透明度16進表記の色合いALL-FF | AED255 169 80
                );
            }
            catch
            {
            }
        }


        // 切り取り済みの画像を描画
        private static void DrawImageTrim(int no, Texture[] img, int alpha, int tex_w, int tex_h, int[] trim_x, int[] trim_y, int[] trim_w, int[] trim_h, int winx, int winy, int winw, int winh, System.Drawing.Color eff_col, double calc)
        {
            // winサイズに合わせて変換
            int set_w = (int)(winw * calc);
            // This overload stretches the sub-image to winw by winh, scaled by calc, instead of
            // its own trim_w by trim_h, which lets DrawSettingConfig spread image 999 over the
            // full 1280x720 area for the fade.
            int set_h = (int)(winh * calc);
            // 貼り付け位置
            int posx = (int)(winx * calc);
            // Position scaling and the full-screen-only offset follow the other DrawImageTrim
            // overloads.
            int posy = (int)(winy * calc);

            // フルスクリーン時の画像ズレ解消
            int full_posx = 0;
            int full_posy = 0;
            if (flg_full_screen)
            {
                full_posx = (MainForm.ClientSize.Width - ConvWinSize_ItoI(1280)) / 2;
                full_posy = (MainForm.ClientSize.Height - ConvWinSize_ItoI(720)) / 2;
            }


            // テクスチャの取得
            var tmp_tex = img[int_sys_tex_no[no]];

            // テクスチャの切り出し情報
            var bitmap_left = trim_x[no]; var bitmap_top = trim_y[no];
            var bitmap_right = bitmap_left + trim_w[no]; var bitmap_bottom = bitmap_top + trim_h[no];

            // テクスチャの貼り付け位置
            var sprite_posx = full_posx + posx;
            var sprite_posy = full_posy + posy;

            try
            {
                DX.sprite.Draw2D(
                                tmp_tex,																				// 表示テクスチャ
                                Rectangle.FromLTRB(bitmap_left, bitmap_top, bitmap_right, bitmap_bottom),				// テクスチャのトリミング
                                new System.Drawing.SizeF(set_w, set_h),													// 表示サイズ
                                new System.Drawing.Point(0, 0),															// 回転軸
                                0.0f,																					// 回転角度
                                new System.Drawing.Point(sprite_posx, sprite_posy),	// 貼り付け位置
                                System.Drawing.Color.FromArgb(alpha, eff_col.R, eff_col.G, eff_col.B)	// 透明度16進表記の色合いALL-FF | AED255 169 80
                );
            }
            catch
            {
            }
        }

        // DrawBGIは背景全体描画時に使用する
        private static void DrawBGI(int tex_num, int alpha, Color col)
        {
            // 座標の補正値 - 背景サイズは 1280x720
            int centerx = (MainForm.ClientSize.Width - ConvWinSize_ItoI(1280)) / 2;
            // The whole texture is drawn (Rectangle.Empty source) at 1280x720 times DX.dbl_zoom,
            // rounded by Convert.ToInt32; zoom 1.5 gives 1920x1080.
            int centery = (MainForm.ClientSize.Height - ConvWinSize_ItoI(720)) / 2;

            try
            {
                // The centering offset is always applied here, and DrawInfo.posx_shk shifts the
                // image horizontally only; DrawChara adds the same value, so background and
                // characters move together.
                DX.sprite.Draw2D(
                                DX.tex_bgi[tex_num],										// テクスチャ
                                System.Drawing.Rectangle.Empty,								// ビットマップをすべて描画
                                new System.Drawing.SizeF(Convert.ToInt32(1280 * DX.dbl_zoom), Convert.ToInt32(720 * DX.dbl_zoom)),		// 背景の表示サイズ
                                new System.Drawing.Point(0, 0),				// 回転軸
                                0.0f,										// 回転角度
                                new System.Drawing.Point(centerx + DrawInfo.posx_shk, centery),	// 位置はwindowサイズで決定
                                System.Drawing.Color.FromArgb(alpha, col.R, col.G, col.B)	// 透明度16進表記の色合いALL-FF | AED255 169 80
                );
            }
            catch
            {
                // Because the DX.tex_bgi lookup is inside the try, an out-of-range tex_num also
                // lands here; the message names the texture number, then int_state is set to 910.
                MessageBox.Show("背景描画に失敗しました。\n背景番号：" + tex_num, "Draw BackGroundImage Error");
                int_state = 910;
                return;
            }
        }

        // キャラクタの立ち絵を描画
        private static void DrawChara(int tex_num, int posx, int posz, int alpha, Color col)
        {
            // posx arrives 1-based and becomes the slot multiplier, so slot 1 gives 0 and puts the
            // character's center on the left edge.
            posx--; // 0開始
            int x = 0;
            int y = 0;
            int disp_w = 0;
            int disp_h = 0;
            int tex_w;
            int tex_h;

            // 画像横サイズ
            tex_w = 400;
            // 画像縦サイズ
            tex_h = 1024;

            // Get2ndPower overwrites tex_w and tex_h with its integer results for 400 and 1024,
            // which become the right and bottom source edges; the double result for the height,
            // tmp, is kept to rescale the bottom edge for each posz below.
            double dmy;
            // wサイズのうち最も近い画像のUVを取り出す
            DX.Get2ndPower(tex_w, out tex_w, out dmy);
            // hサイズのうち最も近い画像のUVを取り出す
            double tmp;
            DX.Get2ndPower(tex_h, out tex_h, out tmp);

            // 立ち絵の表示ズーム
            if (posz == 1) // 上半身
            {
                // 表示横サイズ
                disp_w = Convert.ToInt32(400 * DX.dbl_zoom);
                // 表示縦サイズ
                disp_h = Convert.ToInt32(669 * DX.dbl_zoom);

                // 立ち絵のx座標
                x = Convert.ToInt32((Convert.ToDouble(MainForm.ClientSize.Width) / 6) * posx);
                // posz 1 divides the client width into sixths; x is the slot's center minus half
                // the display width. Client width 1280, posx 3 (now 2), zoom 1: 1280/6*2 = 426.67
                // rounds to 427, minus 200 gives 227. y is 51 design pixels down, and the source
                // bottom edge is 669 times tmp.
                x = Convert.ToInt32(x - (disp_w / 2));
                // 立ち絵のy座標
                y = Convert.ToInt32(0 * DX.dbl_zoom + (51 * DX.dbl_zoom));

                // 縦サイズの描画位置調整
                tex_h = Convert.ToInt32(669 * tmp);

            }
            else if (posz == 2) // 首
            {
                // 表示横サイズ
                disp_w = Convert.ToInt32(300 * DX.dbl_zoom);
                // 表示縦サイズ
                disp_h = Convert.ToInt32(592 * DX.dbl_zoom);

                // 立ち絵のx座標
                x = Convert.ToInt32((Convert.ToDouble(MainForm.ClientSize.Width) / 8) * posx);
                // posz 2 uses eighths of the client width and a 300x592 display size at y 128,
                // with a source bottom edge of 789 times tmp.
                x = Convert.ToInt32(x - (disp_w / 2));
                // 立ち絵のy座標
                y = Convert.ToInt32(128 * DX.dbl_zoom);

                // 縦サイズの描画位置調整
                tex_h = Convert.ToInt32(789 * tmp);
            }
            else if (posz == 3) // 顔
            {
                // 表示横サイズ
                disp_w = Convert.ToInt32(100 * DX.dbl_zoom);
                // 表示縦サイズ
                disp_h = Convert.ToInt32(256 * DX.dbl_zoom);

                // 立ち絵のx座標
                x = Convert.ToInt32((Convert.ToDouble(MainForm.ClientSize.Width) / 10) * posx);
                // posz 3 uses tenths, a 100x256 display size at y 283, and a source bottom edge of
                // 1024 times tmp. For any other posz the display size and position stay 0 and
                // tex_h keeps its Get2ndPower value.
                x = Convert.ToInt32(x - (disp_w / 2));
                // 立ち絵のy座標
                y = Convert.ToInt32(283 * DX.dbl_zoom);

                // 縦サイズの描画位置調整
                tex_h = Convert.ToInt32(1024 * tmp);
            }



            // 座標の補正値 - 背景サイズは 1280x720
            int centerx = (MainForm.ClientSize.Width - ConvWinSize_ItoI(1280)) / 2;
            // x is derived from the full client width, and centerx and DrawInfo.posx_shk are added
            // to it again; y receives only centery.
            int centery = (MainForm.ClientSize.Height - ConvWinSize_ItoI(720)) / 2;

            try
            {
                // The source rectangle starts at (1,1), leaving out the texture's first row and
                // column, and is stretched to disp_w by disp_h.
                DX.sprite.Draw2D(
                                DX.tex_cha[tex_num],										// テクスチャ
                                System.Drawing.Rectangle.FromLTRB(1, 1, tex_w, tex_h),		// 1pxトリミング(UV)
                                new System.Drawing.SizeF(disp_w, disp_h),		// 立ち絵の表示サイズ
                                new System.Drawing.Point(0, 0),				// 回転軸
                                0.0f,										// 回転角度
                                new System.Drawing.Point(centerx + DrawInfo.posx_shk + x, centery + y),	// 座標
                                System.Drawing.Color.FromArgb(alpha, col.R, col.G, col.B)	// 透明度16進表記の色合いALL-FF | AED255 169 80
                );
            }
            catch
            {
                // On failure the message names the file in str_use_tex_cha[tex_num], and int_state
                // is set to 910.
                MessageBox.Show("キャラクタ描画に失敗しました。\n読み込み失敗ファイル：" + str_use_tex_cha[tex_num], "Draw Character Error");
                int_state = 910;
                return;
            }
        }
    }
}
