/*
 * Plain data holders with public fields and no methods: TimeSheet carries text, per-slot
 * character, background, music, sound and branching settings for one entry, while TransitPage
 * keeps only text, size and position.
 */
namespace ad4
{
    public class TimeSheet
    {
        public string str_ts_name;
        
        public int int_txt_posy = 0;
        /// <summary>
        /// Unlike the string fields further down, these text strings have no initializer and start
        /// as null.
        /// </summary>
        public string str_txt;
        public string str_txt_col;
        public double dbl_txt_size;
        public int int_txt_posx;
        public string str_txt_font;
        public string str_txt_eff;
        public bool flg_draw_line;
        public bool flg_txtwin;
        public bool flg_next_mark;
        public bool flg_next_page;
        public bool flg_click;
        public string str_stop_sec;

        /// <summary>
        /// These seven arrays run in parallel: one index (0 to 26) names the same slot in each, and
        /// every element starts null.
        /// </summary>
        public int[] int_cha_posx = new int[27];
        public int[] int_cha_posz = new int[27];
        public string[] str_cha_pic = new string[27];
        public string[] str_cha_col = new string[27];
        public string[] str_cha_eff = new string[27];
        public string[] str_cha_spd = new string[27];
        public string[] str_cha_alpha = new string[27];
        public string str_bgi_pic = "";
        public string str_bgi_col = "";
        public string str_bgi_same_eff = "";
        public string str_bgi_chng_eff = "";
        public string str_bgm = "";
        public string str_bgm_col = "";
        public string str_bgm_eff = "";
        /// <summary>
        /// The three sound arrays likewise share five parallel slots, indices 0 to 4.
        /// </summary>
        public string[] str_se = new string[5];
        public string[] str_se_col = new string[5];
        public string[] str_se_eff = new string[5];
        public string str_select_num = "";
        public string str_pass_cond = "";
        public string str_pass_cond_chng = "";
        public string str_next_ts_name = "";	// タイムシート名（次の行）
    }

    public class TransitPage
    {
        /// <summary>
        /// These fields share names and types with TimeSheet's text fields.
        /// </summary>
        public string str_txt;
        public double dbl_txt_size;
        public int int_txt_posx;
        public int int_txt_posy = 0;
    }

}
