/*
 * Holds the data for one sheet as plain public fields with no logic: text content and placement,
 * 27 indexed str_cha_* slots, background, BGM, five sound-effect slots and fields read when moving
 * on. TransitPage keeps only text, position and size. Both constructors are empty, so values come
 * from initialisers or later assignment.
 */
using System.Windows.Forms;

namespace ad4
{
    /// <summary>
    /// 譜面構造タイプ
    /// </summary>
    public class TimeSheet
    {
        #region property（プロパティ）

        /// <summary>
        /// ＴＳ名
        /// </summary>
        public string str_ts_name;

        /// <summary>
        /// テキスト
        /// </summary>
        public string str_txt;

        /// <summary>
        /// Set to 0 explicitly, though int_txt_posx, with no initialiser, also starts at 0 as an
        /// int field.
        /// </summary>
        public int int_txt_posy = 0;

        /// <summary>
        /// テキスト色
        /// </summary>
        public string str_txt_col;

        /// <summary>
        /// テキストサイズ
        /// </summary>
        public double dbl_txt_size;


        /// <summary>
        /// The seven int_cha_* and str_cha_* arrays each hold 27 elements, so one index from 0 to
        /// 26 addresses the same slot in all of them; string elements start null and int elements
        /// 0.
        /// </summary>
        public int[] int_cha_posx = new int[27];

        public int[] int_cha_posz = new int[27];

        public string[] str_cha_pic = new string[27];

        public string[] str_cha_col = new string[27];

        public string[] str_cha_eff = new string[27];

        public string[] str_cha_spd = new string[27];

        public string[] str_cha_alpha = new string[27];

        /// <summary>
        /// テキスト位置Ｘ
        /// </summary>
        public int int_txt_posx;

        /// <summary>
        /// テキストフォント
        /// </summary>
        public string str_txt_font;

        /// <summary>
        /// The background, BGM and transition strings start as "" rather than null, unlike str_txt,
        /// str_txt_col, str_txt_font, str_txt_eff and str_stop_sec, which stay null until set.
        /// </summary>
        public string str_bgi_pic = "";

        public string str_bgi_col = "";

        /// <summary>
        /// 譜面テキスト演出
        /// </summary>
        public string str_txt_eff;

        public string str_bgi_same_eff = "";

        public string str_bgi_chng_eff = "";

        public string str_bgm = "";

        public string str_bgm_col = "";

        public string str_bgm_eff = "";

        /// <summary>
        /// The str_se, str_se_col and str_se_eff arrays share five slots, indices 0 to 4, and their
        /// elements are null until assigned.
        /// </summary>
        public string[] str_se = new string[5];

        public string[] str_se_col = new string[5];

        public string[] str_se_eff = new string[5];

        /// <summary>
        /// 譜面ラインテキスト表示
        /// </summary>
        public bool flg_draw_line;

        /// <summary>
        /// 譜面枠表示
        /// </summary>
        public bool flg_txtwin;

        public string str_select_num = "";

        public string str_pass_cond = "";

        public string str_pass_cond_chng = "";

        public string str_next_ts_name = "";

        public bool flg_next_mark;

        /// <summary>
        /// 譜面ラインテキスト続き
        /// </summary>
        public bool flg_next_page;

        /// <summary>
        /// 譜面クリックで遷移
        /// </summary>
        public bool flg_click;
        
        /// <summary>
        /// 譜面自動遷移
        /// </summary>
        public string str_stop_sec;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// 普通にインスタンス化する場合
        /// </summary>
        public TimeSheet()
        {
        }

        #endregion
    }

    /// <summary>
    /// 回想連続表示用
    /// </summary>
    public class TransitPage
    {
        #region property（プロパティ）

        /// <summary>
        /// テキスト
        /// </summary>
        public string str_txt;

        /// <summary>
        /// Starts at 0, the same default as TimeSheet.int_txt_posy.
        /// </summary>
        public int int_txt_posy = 0;

        /// <summary>
        /// テキスト位置Ｘ
        /// </summary>
        public int int_txt_posx;

        /// <summary>
        /// テキストサイズ
        /// </summary>
        public double dbl_txt_size;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// 普通にインスタンス化する場合
        /// </summary>
        public TransitPage()
        {
        }

        #endregion
    }
}
