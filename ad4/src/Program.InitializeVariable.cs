/*
 * Sets the starting values of the program's shared static state: state counters, frame timing,
 * effect cycle lengths, and lookup tables that pair each asset name with a file name by index.
 * Each name array and its file array are created with the same length, and the bool flag arrays
 * are sized from the name arrays, so one index lines up across name, file and flag arrays.
 */
using System;

namespace ad4
{
	public partial class Program
	{
		/// <summary>
		/// 変数とテーブルの初期化（Main の最初に呼ぶ）
		/// 素材の名前テーブルは同梱のサンプルゲーム（objects/）のもの
		/// </summary>
		static void InitializeVariable()
		{
			//ステート
			int_state = 0;
			int_state_keep = 0;

			//処理間隔：60フレーム/秒
			dbl_milsec_init = System.Environment.TickCount;
			// 1000 / 60 is about 16.67 ms per frame, so the first deadline falls one frame after
			// the tick count read on the line above.
			dbl_milsec_wait = 1000d / 60;
			dbl_milsec_next = dbl_milsec_init + dbl_milsec_wait;
			// The tick count is read a second time for the decimal copy, so the two start values
			// can differ by a tick.
			dec_milsec_init = System.Environment.TickCount;
			dec_milsec_wait = 1000m / 60;
			dec_milsec_next = dec_milsec_init + dec_milsec_wait;

			//演出サイクル（フレーム数）
			int_auto_wait = 30;
			int_cycle_next_mark = 5;
			int_cycle_text_eff_fi = 1;
			int_cycle_text_eff_fo = 1;
			int_cycle_bgi_cng = 1;
			int_cycle_bgi_sam = 1;
			int_cycle_bgm = 1;

			//システム画像：999 黒、998 白、それ以外は共通の無地画像
			str_use_tex_sys = new string[1000];
			str_use_tex_sys_file = new string[1000];
			// Every index 0 to 999 gets a three-digit name, for example 7 gives "sys007", and
			// every file starts as "sys_blank".
			for (int i = 0; i < str_use_tex_sys.Length; i++) {
				str_use_tex_sys[i] = "sys" + i.ToString("000");
				str_use_tex_sys_file[i] = "sys_blank";
			}
			// These overrides must follow the loop, or the loop would overwrite them with
			// "sys_blank".
			str_use_tex_sys_file[998] = "sys_white";
			str_use_tex_sys_file[999] = "sys_black";
			//セーブ画面のサムネイル（"SYSTEM-番号-DATA_id_" + エピソード名の一部）
			str_use_tex_sys[321] = "SYSTEM-321-DATA_id_kae01a";
			str_use_tex_sys[322] = "SYSTEM-322-DATA_id_aka01a";

			//キャラクタ画像：898、899 はダミー
			str_use_tex_cha = new string[900];
			str_use_tex_cha_file = new string[900];
			InitializeArrayStr(str_use_tex_cha, "", 0);
			InitializeArrayStr(str_use_tex_cha_file, "", 0);
			str_use_tex_cha[1] = "CH_KAE_01";
			str_use_tex_cha_file[1] = "cha_kae_01";
			str_use_tex_cha[898] = "CH_DUMMY_898";
			str_use_tex_cha_file[898] = "cha_blank";
			str_use_tex_cha[899] = "CH_DUMMY_899";
			str_use_tex_cha_file[899] = "cha_blank";

			//背景画像：99 はダミー
			str_use_tex_bgi = new string[100];
			str_use_tex_bgi_file = new string[100];
			InitializeArrayStr(str_use_tex_bgi, "", 0);
			InitializeArrayStr(str_use_tex_bgi_file, "", 0);
			str_use_tex_bgi[1] = "BG_ROOM";
			str_use_tex_bgi_file[1] = "bgi_room";
			str_use_tex_bgi[2] = "BG_STREET";
			str_use_tex_bgi_file[2] = "bgi_street";
			str_use_tex_bgi[3] = "BG_NIGHT";
			str_use_tex_bgi_file[3] = "bgi_night";
			str_use_tex_bgi[99] = "BG_DUMMY";
			str_use_tex_bgi_file[99] = "bgi_blank";

			//BGM：49 はダミー
			str_use_bgm = new string[50];
			str_use_bgm_file = new string[50];
			InitializeArrayStr(str_use_bgm, "", 0);
			InitializeArrayStr(str_use_bgm_file, "", 0);
			str_use_bgm[1] = "BGM_01";
			str_use_bgm_file[1] = "bgm_01";
			str_use_bgm[49] = "BGM_DUMMY";
			str_use_bgm_file[49] = "snd_blank";

			//効果音：89～98 はシステム、99 はダミー
			str_use_se = new string[100];
			str_use_se_file = new string[100];
			InitializeArrayStr(str_use_se, "", 0);
			InitializeArrayStr(str_use_se_file, "", 0);
			str_use_se[1] = "SE_DOOR";
			str_use_se_file[1] = "se_door";
			// The bound is inclusive, so ten entries, 89 to 98, are set; the number is not padded,
			// giving "SE_SYS89" for 89.
			for (int i = 89; i <= 98; i++) {
				str_use_se[i] = "SE_SYS" + i;
				str_use_se_file[i] = "snd_blank";
			}
			str_use_se[99] = "SE_DUMMY";
			str_use_se_file[99] = "snd_blank";

			//使用フラグ
			flg_use_tex_sys = new bool[str_use_tex_sys.Length];
			flg_use_tex_cha = new bool[str_use_tex_cha.Length];
			flg_use_tex_bgi = new bool[str_use_tex_bgi.Length];
			flg_use_tex_sys_load = new bool[str_use_tex_sys.Length];
			flg_use_tex_cha_load = new bool[str_use_tex_cha.Length];
			flg_use_tex_bgi_load = new bool[str_use_tex_bgi.Length];
			flg_use_bgm = new bool[str_use_bgm.Length];
			flg_use_se = new bool[str_use_se.Length];
			flg_use_bgm_load = new bool[str_use_bgm.Length];
			flg_use_se_load = new bool[str_use_se.Length];

			//エピソード名（シナリオファイル名 → エピソード名）
			str_ts_name_old = new string[] { "ad4_EP01_KAE01_A", "ad4_EP03_AKA01_A" };
			str_ts_name_new = new string[] { "ad4_EP01_KAE01_A", "ad4_EP03_AKA01_A" };

			//変数
			str_var = new string[100];
			int_val = new int[100];
			InitializeArrayStr(str_var, "", 0);

			//NowLoading 表示文
			str_load_string_rand = new string[10][];
			// Row i's first string uses i + 1, so row 0 reads "check block 1." and row 9 reads
			// "check block 10.".
			for (int i = 0; i < str_load_string_rand.Length; i++) {
				str_load_string_rand[i] = new string[] { "check block " + (i + 1) + ".", "decode timesheet.", "read \"", "\"." };
			}

			InitializeKarteText();
		}
	}
}
