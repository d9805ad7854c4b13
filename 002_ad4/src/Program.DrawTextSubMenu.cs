/*
 * Holds the shared static state for the program's screens and draws several of them with DirectX
 * sprites. The state covers input flags, two PlayInfo copies of what is on screen, save slots,
 * timesheet pages, and name, flag and atlas tables for textures and sounds. The drawing routines
 * cover a text window, typed text lines, a line-end mark, a mirrored character image and a debug
 * overlay. Each routine lays things out in a 1280x720 base layout, scales by DX.dbl_zoom and adds
 * offsets that centre that layout in the client area. EffSubMenu steps int_sub_state each frame,
 * sliding a panel in or out and fading the page before switching int_state.
 */
namespace ad4
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using Microsoft.DirectX;
    using Microsoft.DirectX.AudioVideoPlayback;
    using Microsoft.DirectX.DirectSound;
    using Microsoft.DirectX.Direct3D;
    using System.Drawing;
    using System.Text;

    public partial class Program
    {

        /// <summary>バックグラウンドワーク</summary>
        public static BackgroundWorker BGwork = new BackgroundWorker();

        /// <summary>メインフォーム</summary>
        private static MainForm MainForm = new MainForm();

        /// <summary>DirectX</summary>
        private static DirectX DX = new DirectX();

        /// <summary>キー押下状態</summary>
        private static bool[] flg_keys = new bool[256];

        /// <summary>キー押下状態（キープ）</summary>
        private static bool[] flg_keyskeep = new bool[256];

        /// <summary>キー押下時間</summary>
        private static long[] lng_keystime = new long[256];

        /// <summary>マウスボタン押下状態</summary>
        private static bool[] flg_click = new bool[3];

        /// <summary>マウスボタン押下状態（キープ）</summary>
        private static bool[] flg_clickkeep = new bool[3];

        /// <summary>マウスボタン押下時間</summary>
        private static long[] flg_clicktime = new long[3];

        private static bool[] flg_wheel = new bool[2];

        /// <summary>
        /// Wheel-up count at index 0 and wheel-down count at index 1; the debug overlay shows both,
        /// and CloseLeftClick sets them back to zero on every frame once the panel is fully off
        /// screen.
        /// </summary>
        private static int[] int_wheel_cnt = new int[2];

        /// <summary>
        /// Presentation state for one scene, kept twice as DrawInfo and PrevInfo; because the
        /// per-character members are arrays, copying the struct copies only the array references,
        /// so both copies then share the same arrays.
        /// </summary>
        public struct PlayInfo
        {
            public string str_pass_var;
            public int int_pass_val;
            public string str_change_var;
            public int int_change_val;
            public string str_change_proc;
            public int alpha_text;
            public int[] cycle_cha;
            public int[] cycle_cha_cnt;
            public int[] tex_cha_num;
            public string[] col_cha;
            public int[] alpha_cha;
            public int[] alpha_cha_add;
            public int[] alpha_cha_end;
            public int[] pos_x_cha;
            public int[] pos_z_cha;
            public int tex_bgi_num;
            public int alpha_bgi;
            public bool flg_white;
            public int white_a;
            public int col_r;
            public int col_g;
            public int col_b;
            public int posx_shk;
            public int shk_cnt;
            public int snd_bgm_num;
            public int snd_bgm_vol;
            public int[] snd_se_num;
            public int[] tex_cha_num_turn;
            /// <summary>
            /// Allocates 27 character slots per character array and 5 sound-effect slots and sets
            /// the blend colour to 255 on every channel; tex_cha_num_turn and the other scalar
            /// fields are left as they were, so they keep their previous values.
            /// </summary>
            public void Reset()
            {
                cycle_cha = new int[27];	// 立ち絵の周期チェック
                cycle_cha_cnt = new int[27];	// 立ち絵の周期カウント
                tex_cha_num = new int[27];	// 立ち絵のテクスチャ配列位置
                col_cha = new string[27];	// 立ち絵の色
                alpha_cha = new int[27];	// 立ち絵の透明度
                alpha_cha_add = new int[27];	// 立ち絵の透明度加算率
                alpha_cha_end = new int[27];	// 立ち絵の透明度で終了する設定値
                pos_x_cha = new int[27];	// 立ち絵の横軸位置
                pos_z_cha = new int[27];	// 立ち絵の横軸レイヤー
                snd_se_num = new int[5];
                col_r = 255;
                col_g = 255;
                col_b = 255;
            }
        }

        /// <summary>演出情報(描画用)</summary>
        private static PlayInfo DrawInfo;
        /// <summary>演出情報(前回描画用)</summary>
        private static PlayInfo PrevInfo;

        /// <summary>ロード時の文字列</summary>
        /// <remarks>ゲーム起動時に各種読込処理時に参照</remarks>
        private static string[] str_load_string = new string[9];

        /// <summary>ロード時の文字列（ランダム）</summary>
        /// <remarks>ゲーム起動時に各種読込処理時に参照</remarks>
        private static string[][] str_load_string_rand = new string[0][];

        /// <summary>起動処理のテキスト冒頭からの文字数</summary>
        /// <remarks>起動処理の描画処理時に参照</remarks>
        private static int[] int_load_char_cnt = new int[9];

        /// <summary>進捗報告表示文字列</summary>
        /// <remarks>ハードウェア起動以下の起動処理終了時に切換</remarks>
        private static string[] str_load_progress = new string[4];

        /// <summary>進捗状況</summary>
        /// <remarks>ハードウェア起動以下の起動処理終了時に参照</remarks>
        private static int[] int_load_progress = new int[4];

        /// <summary>タイトルメニュー文字列</summary>
        private static string[] str_title_menu = new string[6];

        /// <summary>タイトルメニュー文字列透明度</summary>
        private static int[] int_alpha_title_menu = new int[6];

        /// <summary>タイトルメニュー文字列透明度（次）</summary>
        private static int[] int_alpha_title_menu_next = new int[6];

        private static int[] int_array_title_menu = new int[6];

        /// <summary>一時保存用データ</summary>
        private static ConfigData CDwk = new ConfigData();

        /// <summary>
        /// Setting values (screen mode, volume, text and auto speeds, skip mode) that CDwk holds as
        /// a working copy.
        /// </summary>
        public struct ConfigData
        {
            public bool full_screen;
            public int volume;
            public int text_sp;
            public int auto_sp;
            public bool skip_all;
        }

        /// <summary>セーブ画面のタグ位置</summary>
        private static int[] int_posx_save_tab = new int[10];

        /// <summary>セーブ文字列の種類</summary>
        private static int[] int_posx_save_data = new int[10];
        /// <summary>
        /// Vertical positions of the ten save entries on the save screen, paired index for index
        /// with int_posx_save_data.
        /// </summary>
        private static int[] int_posy_save_data = new int[10];

        /// <summary>セーブ文字列（始点）</summary>
        private static string[] str_save_data_ep = new string[100];

        /// <summary>セーブ文字列（日付）</summary>
        private static string[] str_save_data_date = new string[10];

        /// <summary>セーブ文字列（テスト）</summary>
        private static string[] str_save_data_text = new string[10];

        /// <summary>セーブ文字列（コメント）</summary>
        private static string[] str_save_data_comm = new string[10];

        /// <summary>セーブ文字列の透明度</summary>
        private static int[] int_save_data_alpha = new int[10];

        /// <summary>セーブ文字列の透明度（次）</summary>
        private static int[] int_array_save_data_alpha = new int[10];

        /// <summary>データ削除フラグ</summary>
        private static bool[] flg_sel_del = new bool[10];

        /// <summary>セーブデータ</summary>
        private static SaveData[] SD = new SaveData[100];

        /// <summary>
        /// One save slot: reading position, per-line text state, sound effect lists, the page
        /// buffers, both PlayInfo copies, transit pages and flags, and the script variables; SD
        /// holds 100 of these.
        /// </summary>
        public struct SaveData
        {
            public string ts;
            public string date;
            public string text;
            public string comm;
            public int int_read_line;
            public int int_set_line;
            public int int_draw_line;
            public int int_draw_char;
            public bool[] flg_text_fo;
            public int[] int_text_alpha;
            public int[] int_text_size;
            public string[] bgm_eff;
            public string[] se_eff;
            public TimeSheet[] draw_page_all;
            public TimeSheet[] draw_page_pas;
            public TimeSheet[] next_page;
            public TimeSheet[] prev_page;
            public PlayInfo PI_Draw;
            public PlayInfo PI_Prev;
            public TransitPage[][] transit_page;
            public int[] int_val;
            public string[] str_var;
            public bool[] transit_eve_app;
            public bool[] transit_bgm_app;
            public bool[][][] transit_kar_text_app;
        }

        /// <summary>汎用変数</summary>
        private static GlobalData Global = new GlobalData();

        /// <summary>
        /// Data kept across all play: transit flags and episode names by line, event, BGM and a
        /// three-level flag table, plus two plain flags.
        /// </summary>
        public struct GlobalData
        {
            public string[] transit_ep;
            public bool[][] transit_line;
            public bool[] transit_eve;
            public bool[] transit_bgm;
            public bool[][][] transit_kar;
            public bool special;
            public bool flag;
        }

        /// <summary>
        /// Pairs an episode name with a three-level int table whose levels the member name orders
        /// as character, page and line.
        /// </summary>
        public struct UpdKarte
        {
            public string ep;
            public int[][][] add_cha_page_line;
        }

        /// <summary>タイムシート</summary>
        private static TimeSheet[][] TS = new TimeSheet[0][];
        /// <summary>
        /// Timesheet rows currently being played, separate from the full TS table that is indexed
        /// by sheet.
        /// </summary>
        private static TimeSheet[] PlayTS = new TimeSheet[0];

        /// <summary>タイムシート呼出判定</summary>
        private static bool[] flg_load_ts = null;
        /// <summary>
        /// Old and new timesheet name lists, used together with flg_load_ts to decide which sheets
        /// are loaded.
        /// </summary>
        private static string[] str_ts_name_old = null;
        private static string[] str_ts_name_new = null;

        /// <summary>各テクスチャの読込ファイル名</summary>
        private static string[] str_use_tex_cha = null;
        /// <summary>背景（CG）テクスチャ配列</summary>
        private static string[] str_use_tex_bgi = null;
        /// <summary>システム画像テクスチャ配列</summary>
        private static string[] str_use_tex_sys = null;

        /// <summary>
        /// Atlas tables for system images: DrawNextMark passes int_sys_tex_x/y/w/h to DrawImageTrim
        /// as source rectangles, looked up by image number.
        /// </summary>
        private static int[] int_sys_tex_no = null;
        private static int[] int_sys_tex_x = null;
        private static int[] int_sys_tex_y = null;
        private static int[] int_sys_tex_w = null;
        private static int[] int_sys_tex_h = null;

        /// <summary>
        /// Window-position table for system images, kept alongside the atlas tables.
        /// </summary>
        private static int[] int_sys_win_x = null;
        private static int[] int_sys_win_y = null;

        /// <summary>各テクスチャの読込ファイル名</summary>
        private static string[] str_use_tex_cha_file = null;
        /// <summary>各テクスチャの読込ファイル名</summary>
        private static string[] str_use_tex_bgi_file = null;
        /// <summary>各テクスチャの読込ファイル名</summary>
        private static string[] str_use_tex_sys_file = null;
        /// <summary>立ち絵テクスチャ読込フラグ</summary>
        private static bool[] flg_use_tex_cha = null;
        /// <summary>背景（CG）テクスチャ読込フラグ</summary>
        private static bool[] flg_use_tex_bgi = null;
        /// <summary>システム画像テクスチャ読込フラグ</summary>
        private static bool[] flg_use_tex_sys = null;
        /// <summary>立ち絵の使用判定（definecharaにて使用していたら使用）</summary>
        private static bool[] flg_use_tex_cha_load = null;
        /// <summary>背景（CG）の使用判定（definebackにて使用していたら使用）</summary>
        private static bool[] flg_use_tex_bgi_load = null;
        /// <summary>システム画像の使用判定（仕様しているタイムシートにて使われていたら使用）</summary>
        private static bool[] flg_use_tex_sys_load = null;

        /// <summary>
        /// BGM and sound-effect tables follow the same pattern as the texture tables: display
        /// names, file names, a loaded flag and an in-use flag for each entry.
        /// </summary>
        private static string[] str_use_bgm = null;
        private static string[] str_use_se = null;

        private static string[] str_use_bgm_file = null;
        private static string[] str_use_se_file = null;

        private static bool[] flg_use_bgm = null;
        private static bool[] flg_use_se = null;

        private static bool[] flg_use_bgm_load = null;
        private static bool[] flg_use_se_load = null;

        /// <summary>
        /// Index tables named as they stand; DrawTextWindow uses int_dummy_sys_no[0] as its index
        /// into DX.tex_sys and str_use_tex_sys.
        /// </summary>
        private static int[] int_dummy_sys_no = null;
        private static int[] int_dummy_bgi_no = null;
        private static int[] int_dummy_cha_no = null;
        private static int[] int_dummy_bgm_no = null;
        private static int[] int_dummy_se_no = null;

        /// <summary>
        /// Pages that can be jumped back to; EffSubMenu state 20 starts from the last one.
        /// </summary>
        private static TransitPage[][] TransitPage = new TransitPage[0][];

        /// <summary>描画テキスト（全体）</summary>
        private static TimeSheet[] DrawPageAll = new TimeSheet[0];
        /// <summary>描画テキスト</summary>
        private static TimeSheet[] DrawPagePass = new TimeSheet[0];
        /// <summary>前ページ</summary>
        private static TimeSheet[] PrevPage = new TimeSheet[0];
        /// <summary>次ページ</summary>
        private static TimeSheet[] NextPage = new TimeSheet[0];

        /// <summary>スキップ表現画面フラグ</summary>
        private static bool[] flg_transit_eve = new bool[100];
        /// <summary>スキップ表現画面フラグ（渡し用）</summary>
        private static bool[] flg_transit_eve_app = new bool[100];

        /// <summary>スキップ表現BGM透明度</summary>
        private static int[] int_alpha_sp_bgm = new int[50];
        /// <summary>音と文章の乖離対応フラグ</summary>
        private static bool[] flg_transit_bgm = new bool[50];
        /// <summary>音と文章の乖離対応フラグ（渡し用）</summary>
        /// <remarks>バックログからテキスト上への遷移時</remarks>
        private static bool[] flg_transit_bgm_app = new bool[50];

        /// <summary>スキップで飛んだ分のテキストのタグを保持する</summary>
        private static bool[][][] flg_transit_kar_text = new bool[0][][];

        /// <summary>キャラクタ画像を指定した軸で反転描画する</summary>
        /// <param name="tex_num">テクスチャファイル配列番号</param>
        /// <param name="posx">描画位置x</param>
        /// <param name="posz">描画位置z</param>
        /// <param name="alpha">透明度</param>
        /// <param name="col">ブレンド色</param>
        private static void DrawCharaTurn(int tex_num, int posx, int posz, int alpha, System.Drawing.Color col) {
            // Converts the 1-based slot to a 0-based multiplier, so slot 1 centres on the left
            // edge; with posz 1 and a 1280-wide client, slot 4 gives 1280/6*3 = 640, the screen
            // centre.
            posx--;

            int realx = 0;	//実際の描画位置
            int realy = 0;	//実際の描画位置
            int posc = 0;	//画面の幅基準の描画位置
            int x = 0;	//描画サイズx
            int y = 0;	//描画サイズy
            // Base texture size before normalisation; Get2ndPower replaces each size with its
            // normalised value and returns a rate, which scales the source heights set below.
            int tex_w = 400;	//基準の総幅
            int tex_h = 1024;	//総幅

            double rate_w;	//ノーマライズ後のテクスチャサイズ
            DX.Get2ndPower(tex_w, out tex_w, out rate_w);	//ノーマライズ
            double rate_h;	//ノーマライズ後のテクスチャサイズ
            DX.Get2ndPower(tex_h, out tex_h, out rate_h);	//ノーマライズ

            //ノーマライズ後に描画サイズを全体で割ってサイズ変更
            if (posz == 1) {
                x = System.Convert.ToInt32(((double)400) * DX.dbl_zoom);	//切り取る幅
                y = System.Convert.ToInt32(((double)(669)) * DX.dbl_zoom);	//切り取る高さ
                posc = System.Convert.ToInt32(((double)MainForm.ClientSize.Width) / (((double)(6))) * posx);	//中心座標
                // Left edge is the centre minus half the width; at zoom 1 with posc 640 and x 400
                // this gives 440.
                realx = System.Convert.ToInt32(posc - (x / 2));	//描画座標
                realy = System.Convert.ToInt32(0 + ((51) * DX.dbl_zoom));	//切り取る高さ
                // Source height in normalised texture units, so only the top 669 rows of the image
                // are cut out for this layer.
                tex_h = System.Convert.ToInt32(((double)(669)) * rate_h);
            } else if (posz == 2) {
                x = System.Convert.ToInt32(((double)(300)) * DX.dbl_zoom);	//切り取る幅
                y = System.Convert.ToInt32(((double)(592)) * DX.dbl_zoom);	//切り取る高さ
                posc = System.Convert.ToInt32(((double)MainForm.ClientSize.Width) / (((double)(8))) * posx);	//中心座標
                realx = System.Convert.ToInt32(posc - (x / 2));	//描画座標
                realy = System.Convert.ToInt32(((double)(128)) * DX.dbl_zoom);	//切り取る高さ
                tex_h = System.Convert.ToInt32(((double)(789)) * rate_h);
            } else if (posz == 3) {
                x = System.Convert.ToInt32(((double)(100)) * DX.dbl_zoom);	//切り取る幅
                y = System.Convert.ToInt32(((double)(256)) * DX.dbl_zoom);	//切り取る高さ
                posc = System.Convert.ToInt32(((double)MainForm.ClientSize.Width) / (((double)(10))) * posx);	//中心座標
                realx = System.Convert.ToInt32(posc - (x / 2));	//描画座標
                realy = System.Convert.ToInt32(((double)(283)) * DX.dbl_zoom);	//切り取る高さ
                tex_h = System.Convert.ToInt32(((double)(1024)) * rate_h);
            }

            //画面の拡大率2に応じた描画位置と描画サイズの調整
            int plus_x = (MainForm.ClientSize.Width - ConvWinSize_ItoI(1280)) / 2;
            int plus_y = (MainForm.ClientSize.Height - ConvWinSize_ItoI(720)) / 2;
            // The width is passed negated (wk) to mirror the image, so the anchor moves right by
            // x; the mirrored image then covers the same span as an unmirrored draw would. The
            // shake offset and the centring offset are added here too.
            realx = DrawInfo.posx_shk + realx + x + plus_x;	//描画位置の調整
            int wk = x * -1;
            try {
                // The source rectangle starts at (1,1); the colour keeps col's RGB but takes its
                // alpha from the alpha argument.
                DX.sprite.Draw2D(DX.tex_cha[tex_num], System.Drawing.Rectangle.FromLTRB(1, 1, tex_w, tex_h), new System.Drawing.SizeF(wk, y), new System.Drawing.PointF(0, 0), 0, new System.Drawing.Point(realx, realy + plus_y), System.Drawing.Color.FromArgb(alpha, col.R, col.G, col.B));
            } catch {
                // On a draw failure the user is shown the file name for this texture slot, and
                // int_state is set to 910 rather than the exception being rethrown.
                System.Windows.Forms.MessageBox.Show("キャラクタ反転描画に失敗しました。\n読み込み失敗ファイル：" + str_use_tex_cha[tex_num], "Draw Character Error");
                int_state = 910;
            }
        }

        /// <summary>テキストウィンドウイメージの描画処理</summary>
        private static void DrawTextWindow() {
            // Centring offsets for the 1280x720 layout: if the client is 1366 wide and
            // ConvWinSize_ItoI(1280) returns 1280, plus_x = (1366-1280)/2 = 43.
            int plus_x = (MainForm.ClientSize.Width - ConvWinSize_ItoI(1280)) / 2;
            int plus_y = (MainForm.ClientSize.Height - ConvWinSize_ItoI(720)) / 2;

            // A 20-pixel margin on each side of the 1280x720 base leaves a 1240x680 window;
            // Convert.ToInt16 rounds to the nearest whole value.
            int x = System.Convert.ToInt16(((double)(20)) * DX.dbl_zoom);	//描画x座標
            int y = System.Convert.ToInt16(((double)(20)) * DX.dbl_zoom);	//描画y座標
            int w = System.Convert.ToInt16(((double)(1240)) * DX.dbl_zoom);	//描画w座標
            int h = System.Convert.ToInt16(((double)(680)) * DX.dbl_zoom);	//描画h座標
            try {
                // The window image is drawn at alpha 128, so the scene behind shows through it.
                DX.sprite.Draw2D(DX.tex_sys[int_dummy_sys_no[0]], System.Drawing.Rectangle.Empty, new System.Drawing.SizeF(w, h), new System.Drawing.PointF(0, 0), 0, new System.Drawing.Point(plus_x + x, plus_y + y), System.Drawing.Color.FromArgb(128, 255, 255, 255));
            } catch {
                // A failure is reported with the file name for int_dummy_sys_no[0], and int_state
                // is set to 910.
                System.Windows.Forms.MessageBox.Show("テキストジボックス描画に失敗しました。\n読み込み失敗ファイル：" + str_use_tex_sys[int_dummy_sys_no[0]], "Draw TextBox Error");
                int_state = 910;
            }
        }

        /// <summary>
        /// Draws the mark image after the end of one text line. next_page picks between two groups
        /// of images, and mark_no is the offset within that group.
        /// </summary>
        private static void DrawNextMark(bool next_page, int line, int mark_no) {

            int mark_x = 0;
            double wk_x = 0;
            int mark_size = 0;
            // The mark is never larger than 28, even on larger text lines.
            if (int_text_size[line] > 28) mark_size = 28; else mark_size = int_text_size[line];

            // Text width is estimated as the Shift_JIS byte count times half the font size,
            // because full-width characters take two bytes. In this branch half of that width is
            // added to 642: 6 bytes at size 28 and zoom 1 gives 6*14/2 = 42, so the mark sits at
            // 642+42+10 = 694.
            if (DrawPagePass[line].int_txt_posx == -4108) {
                wk_x = 642 * DX.dbl_zoom;
                wk_x += (System.Text.Encoding.GetEncoding("Shift_JIS").GetByteCount(DrawPagePass[line].str_txt)) * ((System.Convert.ToInt16(int_text_size[line] * DX.dbl_zoom)) / 2) / 2;
                wk_x += 10 * DX.dbl_zoom;
                mark_x = System.Convert.ToInt16(wk_x);
            } else if (DrawPagePass[line].int_txt_posx == -4152) {
                // The mark is pinned to a fixed right-hand position: at zoom 1 this is 1279-20-28
                // = 1231 for a 28-size mark.
                mark_x = (int)(1279 * DX.dbl_zoom);
                mark_x -= (int)(20 * DX.dbl_zoom);
                mark_x -= (int)(mark_size * DX.dbl_zoom);
            } else {
                // Otherwise the mark follows the full text width from the 40 margin: 6 bytes at
                // size 28 gives 40+84+10 = 134.
                wk_x = 40 * DX.dbl_zoom;
                wk_x += (System.Text.Encoding.GetEncoding("Shift_JIS").GetByteCount(DrawPagePass[line].str_txt)) * (System.Math.Round(int_text_size[line] * DX.dbl_zoom / 2, 0));
                wk_x += 10 * DX.dbl_zoom;
                mark_x = System.Convert.ToInt16(wk_x);
            }

            int mark_y = 0;
            mark_y = (int)(40 * DX.dbl_zoom);
            // Each earlier line takes its font size plus 12 pixels below a 40-pixel top; with two
            // earlier lines of size 28, mark_y = 40+40+40 = 120.
            for (int cnt = 0; cnt < line; cnt++) mark_y += (int)((int_text_size[cnt] + 12) * DX.dbl_zoom);

            // Size up to 28: the mark is level with the top of the line. Up to 56: it is centred,
            // so size 48 at y 120 gives 120+24-14 = 130. Larger sizes: it sits near the bottom, so
            // size 80 gives y+80-4-28.
            if (int_text_size[line] <= 28) {
                mark_y = mark_y;
            } else if (int_text_size[line] <= 56) {
                mark_y = System.Convert.ToInt16(mark_y + (int_text_size[line] * DX.dbl_zoom) / 2 - ((mark_size * DX.dbl_zoom) / 2));
            } else {
                mark_y = System.Convert.ToInt16(mark_y + int_text_size[line] * DX.dbl_zoom);
                mark_y -= System.Convert.ToInt16(int_text_size[line] * DX.dbl_zoom / 10 * 0.5);
                mark_y -= System.Convert.ToInt16(mark_size * DX.dbl_zoom);
            }

            int plus_x = (MainForm.ClientSize.Width - ConvWinSize_ItoI(1280)) / 2;
            int plus_y = (MainForm.ClientSize.Height - ConvWinSize_ItoI(720)) / 2;

            // Next-page marks use image numbers from 81 and other marks from 71. The mark uses
            // DrawInfo.alpha_text so it fades along with the text.
            if (next_page) mark_no += 81; else mark_no += 71;
            DrawImageTrim(mark_no, DX.tex_sys, DrawInfo.alpha_text, 2048, 2048, int_sys_tex_x, int_sys_tex_y, int_sys_tex_w, int_sys_tex_h, plus_x + mark_x, plus_y + mark_y, mark_size, mark_size, System.Drawing.Color.White, 1d);
        }

        /// <summary>テキスト（柱・文章）の描画処理</summary>
        private static void DrawText() {
            // Text is drawn only while int_state is in 200-239; in other states nothing is drawn
            // here.
            if (int_state >= 200 & int_state <= 239) {
                // ゲーム進行
                int[] wkint = new int[int_draw_line + 1];
                // Draws every line up to and including int_draw_line, the line currently being
                // typed out.
                for (int cnt = 0; cnt <= int_draw_line; cnt++) {
                    // 個別処理
                    System.Drawing.Color col = System.Drawing.Color.White;				//文字色
                    // In states 220-229 each line's colour code string picks one of the listed
                    // colours; an unlisted code stays white.
                    if (int_state >= 220 & int_state <= 229) {
                        var str_txt_col = DrawPagePass[cnt].str_txt_col;
                        if (str_txt_col == "1") col = System.Drawing.Color.Black;
                        else if (str_txt_col == "-4105") col = System.Drawing.Color.Black;
                        else if (str_txt_col == "3") col = System.Drawing.Color.Red;
                        else if (str_txt_col == "5") col = System.Drawing.Color.Blue;
                        else if (str_txt_col == "10") col = System.Drawing.Color.LightGreen;
                        else if (str_txt_col == "6") col = System.Drawing.Color.Yellow;
                        else if (str_txt_col == "13") col = System.Drawing.Color.Purple;
                        else if (str_txt_col == "8") col = System.Drawing.Color.Aqua;
                        else if (str_txt_col == "53") col = System.Drawing.Color.Brown;
                    } else if (int_state >= 230 & int_state <= 239) {
                        // In states 230-239 any line whose str_select_num differs from str_sel_no
                        // is drawn dark grey, and matching lines stay white.
                        if (str_sel_no != DrawPagePass[cnt].str_select_num) col = System.Drawing.Color.DarkGray;
                    }

                    // 描画処理
                    // X位置交換
                    int x = (int)(40 * DX.dbl_zoom);
                    // This branch places the text around 642: 6 bytes at size 28 and zoom 1 start
                    // at 40+602-42 = 600.
                    if (DrawPagePass[cnt].int_txt_posx == -4108) {
                        x = (int)(40 * DX.dbl_zoom);
                        x += (int)(602 * DX.dbl_zoom - ((double)System.Text.Encoding.GetEncoding("Shift_JIS").GetByteCount(DrawPagePass[cnt].str_txt)) * (int_text_size[cnt] * DX.dbl_zoom / 2) / 2);
                    } else if (DrawPagePass[cnt].int_txt_posx == -4152) {
                        // This branch ends the text at 1264 minus its estimated width, less 10
                        // plus the mark size capped at 28, leaving room for the mark DrawNextMark
                        // places there.
                        x = (int)(1264 * DX.dbl_zoom);
                        x -= (int)((System.Text.Encoding.GetEncoding("Shift_JIS").GetByteCount(DrawPagePass[cnt].str_txt)) * (((int)(int_text_size[cnt] * DX.dbl_zoom)) / 2));
                        int wkint2 = 0;
                        if (int_text_size[cnt] < 28) wkint2 = int_text_size[cnt]; else wkint2 = 28;
                        x -= (int)((10 + wkint2) * DX.dbl_zoom);
                    }

                    // Y位置
                    int y = 0;
                    // Lines stack the same way as in DrawNextMark: size plus 12 each below 40,
                    // with the zoom applied after the sum.
                    for (int a = 0; a < cnt; a++) y += (int_text_size[a] + 12);
                    y = (int)((40 + y) * DX.dbl_zoom);

                    // Font size after zoom; DrawTextPos is given this, the position, colour and
                    // alpha, and the string.
                    int wk = (int)(int_text_size[cnt] * DX.dbl_zoom);		//補正した文字サイズ

                    //透明度の調整
                    wkint[cnt] = int_text_alpha[cnt];

                    // Earlier lines are drawn in full; the current line is drawn only up to
                    // int_draw_char characters, which produces the typing effect.
                    if (cnt < int_draw_line) {
                        //前回までの処理
                        if (DrawPagePass[cnt].str_txt.Length > 0) DrawTextPos(DX.font, wk, x, y, col, wkint[cnt], DrawPagePass[cnt].str_txt, 1d);
                    } else {
                        //今回作動中の処理
                        if (DrawPagePass[cnt].str_txt.Length > 0) {
                            // Clamps the shared int_draw_char to the line length before Substring,
                            // so Substring never runs past the end; the clamped value also remains
                            // for later frames.
                            if (int_draw_char >= DrawPagePass[cnt].str_txt.Length) int_draw_char = DrawPagePass[cnt].str_txt.Length;
                            DrawTextPos(DX.font, wk, x, y, col, wkint[cnt], DrawPagePass[cnt].str_txt.Substring(0, int_draw_char), 1d);
                        }
                    }
                }
            }
        }

        /// <summary>デバッグ情報の描画処理</summary>
        private static void DrawDebug() {
            //テスト描画
            DX.device_3d.BeginScene();

            //ゲーム進行上限
            if (flg_debug) {
                // Begins and ends its own 3D scene. This block shows the loaded episode name and a
                // line number worked out from the read position: read 50, page 10, set 3 gives
                // 50-10+3+2 = 45, and 4 next-page rows give 41.
                if (DrawPageAll != null) {
                    DrawTextPos(DX.font_goth, 0, 800, 5, System.Drawing.Color.White, 255, "【TS名】" + str_load_ep, DX.dbl_zoom);
                    int txt_cnt = int_read_line - DrawPageAll.Length + int_set_line + 2;
                    if (NextPage != null) txt_cnt -= NextPage.Length;
                    DrawTextPos(DX.font_goth, 0, 1000, 5, System.Drawing.Color.White, 255, "【TS行数】" + txt_cnt, DX.dbl_zoom);
                }
            }

            //デバッグフラグ
            if (flg_debug) {
                // Shows which number mode flg_double selects, the running seconds and the skip
                // delay; FPS figures appear only when flg_debug_fps is set.
                if (flg_double) DrawTextPos(DX.font_goth, 0, 1, 5, System.Drawing.Color.White, 255, "<Double> ", 1d);
                else DrawTextPos(DX.font_goth, 0, 1, 5, System.Drawing.Color.White, 255, "<Decimal> ", 1d);
                DrawTextPos(DX.font_goth, 0, 60, 5, System.Drawing.Color.White, 255, "稼動秒数: " + int_sec_cnt, 1d);
                DrawTextPos(DX.font_goth, 0, 310, 5, System.Drawing.Color.White, 255, "遅延SKIP: " + int_skip_delay, 1d);
            }
            if (flg_debug_fps) {
                DrawTextPos(DX.font_goth, 0, 150, 5, System.Drawing.Color.White, 255, "演算FPS: " + int_fps_proc, 1d);
                DrawTextPos(DX.font_goth, 0, 230, 5, System.Drawing.Color.White, 255, "描画FPS: " + int_fps_draw, 1d);
            }

            //格納即値
            if (flg_debug) {
                DrawTextPos(DX.font_goth, 0, 1150, 5, System.Drawing.Color.White, 255, "【格納変数】", DX.dbl_zoom);
                // Lists script variables in 15-pixel rows and stops at the first empty name, so
                // later variables are hidden.
                for (int cnt = 0; cnt < str_var.Length; cnt++) {
                    if (str_var[cnt] != "") {
                        DrawTextPos(DX.font_goth, 0, 1150, 20 + 15 * cnt, System.Drawing.Color.White, 255, str_var[cnt], DX.dbl_zoom);
                        DrawTextPos(DX.font_goth, 0, 1220, 20 + 15 * cnt, System.Drawing.Color.White, 255, "=", DX.dbl_zoom);
                        DrawTextPos(DX.font_goth, 0, 1240, 20 + 15 * cnt, System.Drawing.Color.White, 255, "" + int_val[cnt], DX.dbl_zoom);
                    } else {
                        break;
                    }
                }

                // Pointer position, then held mouse buttons: index 0 is L, index 2 is C and index
                // 1 is R, each marked with '*' while held.
                DrawTextPos(DX.font_goth, 0, 1, 680, System.Drawing.Color.White, 255, "Pointer(" + int_mouse_posx + ", " + int_mouse_posy + ")", DX.dbl_zoom);
                // One string per key slot (256), reused first for the mouse marks and then filled
                // for every key.
                string[] wkstr = new string[flg_keyskeep.Length];
                wkstr[0] = "";
                if (flg_clickkeep[0]) wkstr[0] = "*";
                DrawTextPos(DX.font_goth, 0, 140, 680, System.Drawing.Color.White, 255, "L:" + wkstr[0], DX.dbl_zoom);
                wkstr[0] = "";
                if (flg_clickkeep[2]) wkstr[0] = "*";
                DrawTextPos(DX.font_goth, 0, 170, 680, System.Drawing.Color.White, 255, "C:" + wkstr[0], DX.dbl_zoom);
                wkstr[0] = "";
                if (flg_clickkeep[1]) wkstr[0] = "*";
                DrawTextPos(DX.font_goth, 0, 200, 680, System.Drawing.Color.White, 255, "R:" + wkstr[0], DX.dbl_zoom);
                DrawTextPos(DX.font_goth, 0, 230, 680, System.Drawing.Color.White, 255, "↑:" + int_wheel_cnt[0], DX.dbl_zoom);
                DrawTextPos(DX.font_goth, 0, 280, 680, System.Drawing.Color.White, 255, "↓:" + int_wheel_cnt[1], DX.dbl_zoom);

                for (int cnt = 0; cnt < flg_keyskeep.Length; cnt++) {
                    wkstr[cnt] = "";
                    if (flg_keyskeep[cnt]) wkstr[cnt] = "*";
                }
                // The labelled slots are Windows virtual-key codes: 13 Enter, 32 Space, 16 Shift,
                // 8 Backspace, 27 Escape, 65 A, 33/34 Page Up/Down, 17 Ctrl, 37-40 arrows.
                DrawTextPos(DX.font_goth, 0, 0, 700, System.Drawing.Color.White, 255, "En:" + wkstr[13], DX.dbl_zoom);
                DrawTextPos(DX.font_goth, 0, 40, 700, System.Drawing.Color.White, 255, "Sp:" + wkstr[32], DX.dbl_zoom);
                DrawTextPos(DX.font_goth, 0, 80, 700, System.Drawing.Color.White, 255, "Sf:" + wkstr[16], DX.dbl_zoom);
                DrawTextPos(DX.font_goth, 0, 120, 700, System.Drawing.Color.White, 255, "BS:" + wkstr[8], DX.dbl_zoom);
                DrawTextPos(DX.font_goth, 0, 160, 700, System.Drawing.Color.White, 255, "Es:" + wkstr[27], DX.dbl_zoom);
                DrawTextPos(DX.font_goth, 0, 200, 700, System.Drawing.Color.White, 255, "A :" + wkstr[65], DX.dbl_zoom);
                DrawTextPos(DX.font_goth, 0, 240, 700, System.Drawing.Color.White, 255, "Pu:" + wkstr[33], DX.dbl_zoom);
                DrawTextPos(DX.font_goth, 0, 280, 700, System.Drawing.Color.White, 255, "Pd:" + wkstr[34], DX.dbl_zoom);
                DrawTextPos(DX.font_goth, 0, 320, 700, System.Drawing.Color.White, 255, "Ct:" + wkstr[17], DX.dbl_zoom);
                DrawTextPos(DX.font_goth, 0, 360, 700, System.Drawing.Color.White, 255, "↑:" + wkstr[38], DX.dbl_zoom);
                DrawTextPos(DX.font_goth, 0, 400, 700, System.Drawing.Color.White, 255, "↓:" + wkstr[40], DX.dbl_zoom);
                DrawTextPos(DX.font_goth, 0, 440, 700, System.Drawing.Color.White, 255, "←:" + wkstr[37], DX.dbl_zoom);
                DrawTextPos(DX.font_goth, 0, 480, 700, System.Drawing.Color.White, 255, "→:" + wkstr[39], DX.dbl_zoom);
            }

            DX.device_3d.EndScene();
        }

        /// <summary>ポップアップ演出を実行する</summary>
        private static void EffSubMenu() {
            // State 1 slides the panel in.
            if (int_sub_state == 1) {
                OpenLeftClick();
            } else if (int_sub_state == 10) {
                // int_loop_sub_state 0 marks the first frame of a sub-state, so the counter
                // restarts there. After 20 frames, state 10 moves to 19, which closes the panel
                // without changing screens.
                if (int_loop_sub_state == 0) int_loop_wk = 0;
                int_loop_wk++;
                if (int_loop_wk >= 20) {
                    int_sub_state = 19;
                }
            } else if (int_sub_state >= 11 & int_sub_state <= 19) {
                // Auto mode is turned off unless text is still being drawn, and the panel is then
                // slid out.
                if (flg_auto & !flg_draw_text) flg_auto = false;
                CloseLeftClick();
            } else if (int_sub_state == 20) {
                // Jumps to the last transit page and stops auto and text drawing. With no pages,
                // int_transit_page becomes -1 and the state stays 20.
                int_transit_page = TransitPage.Length - 1;
                flg_auto = false;
                flg_draw_text = false;
                if (int_transit_page >= 0) int_sub_state = 21;
            }
        }

        /// <summary>N行テキスト用演出処理（開始）</summary>
        private static void OpenLeftClick() {
            // The step grows with int_loop_sub_state, so the panel accelerates left: frames n = 1,
            // 2, 3 move it by 2, 4 and 6 pixels.
            int spd = 2;
            int_posx_left_click -= spd * int_loop_sub_state;
            // The panel stops at 790 at the base zoom, and state 2 marks it fully open.
            if (int_posx_left_click <= 790 * DX.dbl_zoom) {
                int_posx_left_click = (int)(790 * DX.dbl_zoom);
                int_sub_state = 2;
            }
        }

        /// <summary>N行テキスト用演出処理（終了）</summary>
        private static void CloseLeftClick() {
            // First frame of closing: restarts the wait counter and the background fade.
            if (int_loop_sub_state == 0) {
                int_loop_wk = 0;
                int_alpha_back = 0;
            }
            int spd = 2;
            // Slides right with the same accelerating step until it passes the right edge at 1280.
            int_posx_left_click += spd * int_loop_sub_state;
            if (int_posx_left_click >= 1280 * DX.dbl_zoom) {
                int_posx_left_click = (int)(1280 * DX.dbl_zoom);
                // Once the panel is off screen the pending selection strings are cleared.
                str_sel_left_click = "";
                str_sel_mes = "";
                if (int_sub_state != 19) {
                    // A wait of 20 frames comes first, then the fade runs; int_loop_wk keeps
                    // counting past 20, so the fade continues on every later frame.
                    int_loop_wk++;
                    if (int_loop_wk >= 20) {
                        int temp_add = 4;
                        int wkint1 = 0;
                        int wkint2 = 0;
                        // Text alpha falls by 4 per frame. wkint2 counts entries pushed below
                        // zero, and entries already at 0 go to -4 and count again, so all lines
                        // count once each is at 4 or below.
                        for (int a = 0; a < int_text_alpha.Length; a++) {
                            int_text_alpha[a] -= temp_add;
                            if (int_text_alpha[a] < 0) {
                                int_text_alpha[a] = 0;
                                wkint2++;
                            }
                        }
                        if (wkint2 == int_text_alpha.Length) wkint1++;
                        // The background rises by 4 per frame. From 255 and 0, both need 64 frames
                        // (255/4 rounds up to 64, and 4*64 = 256), so they finish together.
                        int_alpha_back += temp_add;
                        if (int_alpha_back >= 255) {
                            int_alpha_back = 255;
                            wkint1++;
                        }

                        // Both fades done. Sub-states 11-14 save int_state in int_state_keep
                        // before switching to 240, 260, 280 or 460; sub-states 15-17 switch to 0,
                        // 100 or 800 without saving it.
                        if (wkint1 == 2) {
                            if (int_sub_state == 11) {
                                int_state_keep = int_state;
                                int_state = 240;
                            } else if (int_sub_state == 12) {
                                int_state_keep = int_state;
                                int_state = 260;
                            } else if (int_sub_state == 13) {
                                int_state_keep = int_state;
                                int_state = 280;
                            } else if (int_sub_state == 14) {
                                int_state_keep = int_state;
                                int_state = 460;
                            } else if (int_sub_state == 15) {
                                int_state = 0;
                            } else if (int_sub_state == 16) {
                                int_state = 100;
                            } else if (int_sub_state == 17) {
                                int_state = 800;
                            }
                            int_sub_state = 0;

                            //ページ全文の透明度戻し
                            for (int a = 0; a < int_text_alpha.Length; a++) int_text_alpha[a] = 255;
                        }
                    }
                } else {
                    // Sub-state 19 only closes the panel: it returns to 0 without any fade or
                    // screen switch.
                    int_sub_state = 0;
                }
                // Wheel counts are cleared on each frame the panel is off screen, so scrolling
                // done while it closed is dropped.
                int_wheel_cnt[0] = 0;
                int_wheel_cnt[1] = 0;
            }
        }

    }

}
