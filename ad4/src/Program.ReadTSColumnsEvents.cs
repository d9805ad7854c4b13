/*
 * Fills one timeline row, TS[file][line], from a split scene row dat. Character groups of six
 * columns (priority, picture, colour, effect, speed, alpha) sit in columns 13–174, the background
 * in 175–178, music and sound effects in 179–192, and choice data in 193–196. GetTS_PriCharaPart
 * places characters that have an explicit priority at a slot counted back from the end of the slot
 * arrays. The front, middle and back helpers place characters with no priority, and each takes
 * in_pri and returns out_pri so the calls can be chained. Placeholder image and sound arrays are
 * allocated with reserved slot numbers near the top of each range. Window key, mouse-button and
 * wheel events only set flag arrays for other code to read.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.DirectSound;
using Microsoft.DirectX.AudioVideoPlayback;

namespace ad4
{
	public partial class Program
	{
		#region タイムシート読み込み用のメソッド　反映先 [TS] 配列

		/// <summary>
		/// キャラクター表示データからタイムシートのキャラクター池に読み込む
		/// </summary>
		/// <param name="file">参照するファイルID</param>
		/// <param name="line">参照する行ID</param>
		/// <param name="dat">読み込んだTSデータ</param>
		/// <param name="in_pri">項目の順番に従って配置した場合のキャラクター数</param>
		/// <param name="in_pri_set">項目の順番に従って配置した最後の位置</param>
		/// <param name="out_pri">変更後のキャラクター数</param>
		/// <param name="out_pri_set">変更後の(次の)キャラクターの配置位置</param>
		private static void GetTS_PriCharaPart(int file, int line, String[] dat, int in_pri, int in_pri_set, out int out_pri, out int out_pri_set)
		{
			//初期値の引き継ぎ
			out_pri = in_pri;
			out_pri_set = in_pri_set;

			//ローカル変数を宣言
			int j;

			// j visits 13, 19, …, 169: 27 groups of six columns, where dat[j] is the priority and
			// dat[j+1]..dat[j+5] are picture, colour, effect, speed and alpha.
			for (j = 13; j < 174; j = j + 6)
			{
				// A group with an empty priority is skipped here and left to the row helpers.
				// Otherwise the priority must lie in 1..str_cha_pic.Length, and the slot is Length
				// minus priority: with 10 slots, priority 1 lands in slot 9 and priority 10 in
				// slot 0. Non-numeric priority text makes Convert.ToInt16 throw.
				if (dat[j] != "")
				{
					//立ち絵のプライオリティーの範囲は 1 - 立ち絵の数
					if (System.Convert.ToInt16(dat[j]) >= 1 & System.Convert.ToInt16(dat[j]) <= TS[file][line].str_cha_pic.Length)
					{
						//立ち絵の位置 x
						out_pri_set = TS[file][line].str_cha_pic.Length - System.Convert.ToInt16(dat[j]);
						// This is a raw band that counts all three rows together: 13 gives 1, 19
						// and 25 give 2, each later run of three groups (18 columns) steps up by
						// one, 157 and 163 give 10, and 169 gives 11.
						if (j >= 13 & j <= 18)
							TS[file][line].int_cha_posx[out_pri_set] = 1;
						else if (j >= 19 & j <= 30)
							TS[file][line].int_cha_posx[out_pri_set] = 2;
						else if (j >= 31 & j <= 48)
							TS[file][line].int_cha_posx[out_pri_set] = 3;
						else if (j >= 49 & j <= 66)
							TS[file][line].int_cha_posx[out_pri_set] = 4;
						else if (j >= 67 & j <= 84)
							TS[file][line].int_cha_posx[out_pri_set] = 5;
						else if (j >= 85 & j <= 102)
							TS[file][line].int_cha_posx[out_pri_set] = 6;
						else if (j >= 103 & j <= 120)
							TS[file][line].int_cha_posx[out_pri_set] = 7;
						else if (j >= 121 & j <= 138)
							TS[file][line].int_cha_posx[out_pri_set] = 8;
						else if (j >= 139 & j <= 156)
							TS[file][line].int_cha_posx[out_pri_set] = 9;
						else if (j >= 157 & j <= 168)
							TS[file][line].int_cha_posx[out_pri_set] = 10;
						else if (j >= 169 & j <= 174)
							TS[file][line].int_cha_posx[out_pri_set] = 11;
						else
							TS[file][line].int_cha_posx[out_pri_set] = 0;

						//立ち絵の位置 z
						if (j == 13)
							TS[file][line].int_cha_posz[out_pri_set] = 3;
						else if (j == 19)
							TS[file][line].int_cha_posz[out_pri_set] = 2;
						else if (j == 25)
							TS[file][line].int_cha_posz[out_pri_set] = 3;
						else if (j == 157)
							TS[file][line].int_cha_posz[out_pri_set] = 2;
						else if (j == 163)
							TS[file][line].int_cha_posz[out_pri_set] = 3;
						else if (j == 169)
							TS[file][line].int_cha_posz[out_pri_set] = 3;

						//一般事項
						//1 : 前列
						else if (j % 18 == 13)
							TS[file][line].int_cha_posz[out_pri_set] = 1;
						//2 : 中列
						else if (j % 18 == 1)
							TS[file][line].int_cha_posz[out_pri_set] = 2;
						//3 : 後列
						else if (j % 18 == 7)
							TS[file][line].int_cha_posz[out_pri_set] = 3;
						else
							TS[file][line].int_cha_posz[out_pri_set] = 0;

						// The row comes from the modulo rule, but that rule would give a different
						// row for 13, 157 and 163, so the edge groups are fixed first. Subtracting
						// 2 for the front row and 1 for the middle row turns the band into a
						// position within the row. Example: j=31 has band 3 and 31%18==13 (front),
						// so x=1; j=37 is middle, so x=2; j=43 is back and keeps x=3. These match
						// the positions the row helpers give.
						if (TS[file][line].int_cha_posz[out_pri_set] == 1)
							TS[file][line].int_cha_posx[out_pri_set] -= 2;
						else if (TS[file][line].int_cha_posz[out_pri_set] == 2)
							TS[file][line].int_cha_posx[out_pri_set] -= 1;

						//立ち絵の物質
						TS[file][line].str_cha_pic[out_pri_set] = dat[j + 1];
						//立ち絵の色
						TS[file][line].str_cha_col[out_pri_set] = dat[j + 2];
						//立ち絵の効果ID
						TS[file][line].str_cha_eff[out_pri_set] = dat[j + 3];
						//立ち絵の速度
						TS[file][line].str_cha_spd[out_pri_set] = dat[j + 4];
						//立ち絵の透明度
						TS[file][line].str_cha_alpha[out_pri_set] = dat[j + 5];

						//キャラクターのプライオリティ
						out_pri = out_pri - 1;
					}
				}
			}
		}
		/// <summary>
		/// fornatdefファイル 前列キャラクター表示データからタイムシートのキャラクター池に読み込む
		/// </summary>
		/// <param name="file">参照するファイルID</param>
		/// <param name="line">参照する行ID</param>
		/// <param name="dat">読み込んだTSデータ</param>
		/// <param name="in_pri">項目の順番に従って配置した場合のキャラクター数</param>
		/// <param name="in_pri_set">項目の順番に従って配置した最後の位置</param>
		/// <param name="out_pri">変更後のキャラクター数</param>
		/// <param name="out_pri_set">変更後の(次の)キャラクターの配置位置</param>
		private static void GetTS_FrontCharaPart(int file, int line, String[] dat, int in_pri, int in_pri_set, out int out_pri, out int out_pri_set)
		{
			//初期値の引き継ぎ
			out_pri = in_pri;
			out_pri_set = in_pri_set;

			//ローカル変数を宣言
			int j;

			// j visits 31..151. Only groups with no priority but a picture are taken, and j%18==13
			// limits them to the front-row groups 31, 49, …, 139.
			for (j = 31; j < 156; j = j + 6)
			{
				if (dat[j] == "" & dat[j + 1] != "" & j % 18 == 13)
				{
					// Example: j=67 gives x=3 and j=139 gives x=7. The entry is written at index
					// out_pri, which is then decremented, so later matches fill lower indices.
					// out_pri_set is handed back as received.
					if (j >= 31 & j <= 48)
						TS[file][line].int_cha_posx[out_pri] = 1;
					else if (j >= 49 & j <= 66)
						TS[file][line].int_cha_posx[out_pri] = 2;
					else if (j >= 67 & j <= 84)
						TS[file][line].int_cha_posx[out_pri] = 3;
					else if (j >= 85 & j <= 102)
						TS[file][line].int_cha_posx[out_pri] = 4;
					else if (j >= 103 & j <= 120)
						TS[file][line].int_cha_posx[out_pri] = 5;
					else if (j >= 119 & j <= 138)
						TS[file][line].int_cha_posx[out_pri] = 6;
					else if (j >= 139 & j <= 156)
						TS[file][line].int_cha_posx[out_pri] = 7;
					else
						TS[file][line].int_cha_posx[out_pri_set] = 0;
					// Every entry placed by this helper is in the front row (z=1).
					TS[file][line].int_cha_posz[out_pri] = 1;
					//立ち絵の物質
					TS[file][line].str_cha_pic[out_pri] = dat[j + 1];
					//立ち絵の色
					TS[file][line].str_cha_col[out_pri] = dat[j + 2];
					//立ち絵の効果ID
					TS[file][line].str_cha_eff[out_pri] = dat[j + 3];
					//立ち絵の速度
					TS[file][line].str_cha_spd[out_pri] = dat[j + 4];
					//立ち絵の透明度
					TS[file][line].str_cha_alpha[out_pri] = dat[j + 5];

					//キャラクターのプライオリティ
					out_pri = out_pri - 1;
				}
			}

		}
		/// <summary>
		/// fornatdefファイル 中列キャラクター表示データからタイムシートのキャラクター池に読み込む
		/// </summary>
		/// <param name="file">参照するファイルID</param>
		/// <param name="line">参照する行ID</param>
		/// <param name="dat">読み込んだTSデータ</param>
		/// <param name="in_pri">項目の順番に従って配置した場合のキャラクター数</param>
		/// <param name="in_pri_set">項目の順番に従って配置した最後の位置</param>
		/// <param name="out_pri">変更後のキャラクター数</param>
		/// <param name="out_pri_set">変更後の(次の)キャラクターの配置位置</param>
		private static void GetTS_MiddleCharaPart(int file, int line, String[] dat, int in_pri, int in_pri_set, out int out_pri, out int out_pri_set)
		{
			//初期値の引き継ぎ
			out_pri = in_pri;
			out_pri_set = in_pri_set;

			//ローカル変数を宣言
			int j;

			// Group 19 lies outside the loop range and is the leftmost middle position (x=1).
			// Because it is handled first, then the loop, then group 157, the middle characters
			// take descending indices from left to right.
			if (dat[19] == "" & dat[20] != "")
			{
				TS[file][line].int_cha_posx[out_pri] = 1;
				TS[file][line].int_cha_posz[out_pri] = 2;
				//立ち絵の物質
				TS[file][line].str_cha_pic[out_pri] = dat[20];
				//立ち絵の色
				TS[file][line].str_cha_col[out_pri] = dat[21];
				//立ち絵の効果ID
				TS[file][line].str_cha_eff[out_pri] = dat[22];
				//立ち絵の速度
				TS[file][line].str_cha_spd[out_pri] = dat[23];
				//立ち絵の透明度
				TS[file][line].str_cha_alpha[out_pri] = dat[24];
				
				//キャラクターのプライオリティ
				out_pri = out_pri - 1;
			}
			// j%18==1 picks groups 37, 55, …, 145, which map to x=2..8; for example, 37 gives 2
			// and 145 gives 8.
			for (j = 31; j < 156; j = j + 6)
			{
				if (dat[j] == "" & dat[j + 1] != "" & j % 18 == 1)
				{
					if (j >= 31 & j <= 48)
						TS[file][line].int_cha_posx[out_pri] = 2;
					else if (j >= 49 & j <= 66)
						TS[file][line].int_cha_posx[out_pri] = 3;
					else if (j >= 67 & j <= 84)
						TS[file][line].int_cha_posx[out_pri] = 4;
					else if (j >= 85 & j <= 102)
						TS[file][line].int_cha_posx[out_pri] = 5;
					else if (j >= 103 & j <= 120)
						TS[file][line].int_cha_posx[out_pri] = 6;
					else if (j >= 121 & j <= 138)
						TS[file][line].int_cha_posx[out_pri] = 7;
					else if (j >= 139 & j <= 156)
						TS[file][line].int_cha_posx[out_pri] = 8;
					else
						TS[file][line].int_cha_posx[out_pri_set] = 0;
					TS[file][line].int_cha_posz[out_pri] = 2;
					//立ち絵の物質
					TS[file][line].str_cha_pic[out_pri] = dat[j + 1];
					//立ち絵の色
					TS[file][line].str_cha_col[out_pri] = dat[j + 2];
					//立ち絵の効果ID
					TS[file][line].str_cha_eff[out_pri] = dat[j + 3];
					//立ち絵の速度
					TS[file][line].str_cha_spd[out_pri] = dat[j + 4];
					//立ち絵の透明度
					TS[file][line].str_cha_alpha[out_pri] = dat[j + 5];

					//キャラクターのプライオリティ
					out_pri = out_pri - 1;
				}
			}
			// Group 157 is the rightmost middle position (x=9), so the middle row has nine
			// positions.
			if (dat[157] == "" & dat[158] != "")
			{
				TS[file][line].int_cha_posx[out_pri] = 9;
				TS[file][line].int_cha_posz[out_pri] = 2;
				//立ち絵の物質
				TS[file][line].str_cha_pic[out_pri] = dat[158];
				//立ち絵の色
				TS[file][line].str_cha_col[out_pri] = dat[159];
				//立ち絵の効果ID
				TS[file][line].str_cha_eff[out_pri] = dat[160];
				//立ち絵の速度
				TS[file][line].str_cha_spd[out_pri] = dat[161];
				//立ち絵の透明度
				TS[file][line].str_cha_alpha[out_pri] = dat[162];

				//キャラクターのプライオリティ
				out_pri = out_pri - 1;
			}

		}
		/// <summary>
		/// fornatdefファイル 後列キャラクター表示データからタイムシートのキャラクター池に読み込む
		/// </summary>
		/// <param name="file">参照するファイルID</param>
		/// <param name="line">参照する行ID</param>
		/// <param name="dat">読み込んだTSデータ</param>
		/// <param name="in_pri">項目の順番に従って配置した場合のキャラクター数</param>
		/// <param name="in_pri_set">項目の順番に従って配置した最後の位置</param>
		/// <param name="out_pri">変更後のキャラクター数</param>
		/// <param name="out_pri_set">変更後の(次の)キャラクターの配置位置</param>
		private static void GetTS_BackCharaPart(int file, int line, String[] dat, int in_pri, int in_pri_set, out int out_pri, out int out_pri_set)
		{
			//初期値の引き継ぎ
			out_pri = in_pri;
			out_pri_set = in_pri_set;

			//ローカル変数を宣言
			int j;

			// Groups 13 and 25 are the two leftmost back positions (x=1 and x=2), placed before
			// the loop so that indices descend from left to right.
			if (dat[13] == "" & dat[14] != "")
			{
				TS[file][line].int_cha_posx[out_pri] = 1;
				TS[file][line].int_cha_posz[out_pri] = 3;
				//立ち絵の物質
				TS[file][line].str_cha_pic[out_pri] = dat[14];
				//立ち絵の色
				TS[file][line].str_cha_col[out_pri] = dat[15];
				//立ち絵の効果ID
				TS[file][line].str_cha_eff[out_pri] = dat[16];
				//立ち絵の速度
				TS[file][line].str_cha_spd[out_pri] = dat[17];
				//立ち絵の透明度
				TS[file][line].str_cha_alpha[out_pri] = dat[18];

				//キャラクターのプライオリティ
				out_pri = out_pri - 1;
			}
			if (dat[25] == "" & dat[26] != "")
			{
				TS[file][line].int_cha_posx[out_pri] = 2;
				TS[file][line].int_cha_posz[out_pri] = 3;
				//立ち絵の物質
				TS[file][line].str_cha_pic[out_pri] = dat[26];
				//立ち絵の色
				TS[file][line].str_cha_col[out_pri] = dat[27];
				//立ち絵の効果ID
				TS[file][line].str_cha_eff[out_pri] = dat[28];
				//立ち絵の速度
				TS[file][line].str_cha_spd[out_pri] = dat[29];
				//立ち絵の透明度
				TS[file][line].str_cha_alpha[out_pri] = dat[30];

				//キャラクターのプライオリティ
				out_pri = out_pri - 1;
			}

			// j%18==7 picks groups 43, 61, …, 151, which map to x=3..9; for example, 43 gives 3
			// and 151 gives 9.
			for (j = 31; j < 156; j = j + 6)
			{
				if (dat[j] == "" & dat[j + 1] != "" & j % 18 == 7)
				{
					if (j >= 31 & j <= 48)
						TS[file][line].int_cha_posx[out_pri] = 3;
					else if (j >= 49 & j <= 66)
						TS[file][line].int_cha_posx[out_pri] = 4;
					else if (j >= 67 & j <= 84)
						TS[file][line].int_cha_posx[out_pri] = 5;
					else if (j >= 85 & j <= 102)
						TS[file][line].int_cha_posx[out_pri] = 6;
					else if (j >= 103 & j <= 120)
						TS[file][line].int_cha_posx[out_pri] = 7;
					else if (j >= 121 & j <= 138)
						TS[file][line].int_cha_posx[out_pri] = 8;
					else if (j >= 137 & j <= 156)
						TS[file][line].int_cha_posx[out_pri] = 9;
					else
						TS[file][line].int_cha_posx[out_pri] = 0;
					TS[file][line].int_cha_posz[out_pri] = 3;
					//立ち絵の物質
					TS[file][line].str_cha_pic[out_pri] = dat[j + 1];
					//立ち絵の色
					TS[file][line].str_cha_col[out_pri] = dat[j + 2];
					//立ち絵の効果ID
					TS[file][line].str_cha_eff[out_pri] = dat[j + 3];
					//立ち絵の速度
					TS[file][line].str_cha_spd[out_pri] = dat[j + 4];
					//立ち絵の透明度
					TS[file][line].str_cha_alpha[out_pri] = dat[j + 5];

					//キャラクターのプライオリティ
					out_pri = out_pri - 1;
				}
			}
			// Groups 163 and 169 give x=10 and x=11, so the back row has eleven positions against
			// nine in the middle and seven in the front.
			if (dat[163] == "" & dat[164] != "")
			{
				TS[file][line].int_cha_posx[out_pri] = 10;
				TS[file][line].int_cha_posz[out_pri] = 3;
				//立ち絵の物質
				TS[file][line].str_cha_pic[out_pri] = dat[164];
				//立ち絵の色
				TS[file][line].str_cha_col[out_pri] = dat[165];
				//立ち絵の効果ID
				TS[file][line].str_cha_eff[out_pri] = dat[166];
				//立ち絵の速度
				TS[file][line].str_cha_spd[out_pri] = dat[167];
				//立ち絵の透明度
				TS[file][line].str_cha_alpha[out_pri] = dat[168];

				//キャラクターのプライオリティ
				out_pri = out_pri - 1;
			}
			if (dat[169] == "" & dat[170] != "")
			{
				TS[file][line].int_cha_posx[out_pri] = 11;
				TS[file][line].int_cha_posz[out_pri] = 3;
				//立ち絵の物質
				TS[file][line].str_cha_pic[out_pri] = dat[170];
				//立ち絵の色
				TS[file][line].str_cha_col[out_pri] = dat[171];
				//立ち絵の効果ID
				TS[file][line].str_cha_eff[out_pri] = dat[172];
				//立ち絵の速度
				TS[file][line].str_cha_spd[out_pri] = dat[173];
				//立ち絵の透明度
				TS[file][line].str_cha_alpha[out_pri] = dat[174];

				//キャラクターのプライオリティ
				out_pri = out_pri - 1;
			}
		}
		/// <summary>
		/// 背景表示データからタイムシートの背景池に読み込む
		/// </summary>
		/// <param name="file">参照するファイルID</param>
		/// <param name="line">参照する行ID</param>
		/// <param name="dat">読み込んだTSデータ</param>
		private static void GetTS_BGIPart(int file, int line, String[] dat)
		{
			// The four background columns are copied as text with no check, so an empty column
			// gives an empty string.
			TS[file][line].str_bgi_pic = dat[175];
			TS[file][line].str_bgi_col = dat[176];
			TS[file][line].str_bgi_same_eff = dat[177];
			TS[file][line].str_bgi_chng_eff = dat[178];
		}
		/// <summary>
		/// サウンド生成データからタイムシートのサウンド池に読み込む
		/// </summary>
		/// <param name="file">参照するファイルID</param>
		/// <param name="line">参照する行ID</param>
		/// <param name="dat">読み込んだTSデータ</param>
		private static void GetTS_SndPart(int file, int line, String[] dat)
		{
			// Columns 179–181 hold the music name, colour and effect.
			TS[file][line].str_bgm = dat[179];
			TS[file][line].str_bgm_col = dat[180];
			TS[file][line].str_bgm_eff = dat[181];
			int j = 0;
			int k = 0;
			// j counts sounds and k counts columns, so sound j reads columns 182+2j and 183+2j;
			// for example, j=2 reads 186 and 187.
			for (; j < TS[file][line].str_se.Length; j++, k += 2)
			{
				TS[file][line].str_se[j] = dat[182 + k];
				TS[file][line].str_se_col[j] = dat[183 + k];
			}
			// Effects are cleared first, so any sound not named in column 192 ends up with "".
			for (j = 0; j < TS[file][line].str_se_eff.Length; j++)
				TS[file][line].str_se_eff[j] = "";
			String[] tmpj = new String[5];
			// Column 192 holds space-separated "number:effect" tokens numbered from 1. For
			// example, "1:fade 3:stop" sets str_se_eff[0] to "fade" and str_se_eff[2] to "stop".
			tmpj = dat[192].Split(' ');
			for (j = 0; j < tmpj.Length; j++)
			{
				String[] tmpk = new String[2];
				tmpk = tmpj[j].Split(':');
				// A token without exactly one colon is skipped, which includes the empty tokens
				// from repeated spaces or an empty column. A non-numeric number throws, and a
				// number of 0 or past the array length gives an index out of range.
				if (tmpk.Length == 2)
				{
					int tmpint = System.Convert.ToInt16(tmpk[0]) - 1;
					TS[file][line].str_se_eff[tmpint] = tmpk[1];
				}
			}
		}
		/// <summary>
		/// 選択肢のデータからタイムシートの新規の行かキャラクター行に読み込む
		/// </summary>
		/// <param name="file">参照するファイルID</param>
		/// <param name="line">参照する行ID</param>
		/// <param name="dat">読み込んだTSデータ</param>
		private static void GetTS_SelPart(int file, int line, String[] dat)
		{
			// Columns 193–196 are copied as text. Across all helpers, dat must hold at least 197
			// entries.
			TS[file][line].str_select_num = dat[193];
			TS[file][line].str_pass_cond = dat[194];
			TS[file][line].str_pass_cond_chng = dat[195];
			TS[file][line].str_next_ts_name = dat[196];
		}
		#endregion

		#region LoadDummyImg
		private static int LoadDummyImg()
		{
			Int32 res = 0;
			// Each call replaces all three texture arrays, which drops references to any textures
			// loaded before.
			DX.tex_sys = new Microsoft.DirectX.Direct3D.Texture[1000];
			DX.tex_cha = new Microsoft.DirectX.Direct3D.Texture[900];
			DX.tex_bgi = new Microsoft.DirectX.Direct3D.Texture[100];

			int_dummy_sys_cnt = 2;					//システムで使用する画像データの数
			int_dummy_sys_no = new int[int_dummy_sys_cnt];
			int_dummy_bgi_cnt = 1;					//システムで使用する背景画像データの数
			int_dummy_bgi_no = new int[int_dummy_bgi_cnt];
			int_dummy_cha_cnt = 2;					//システムで使用するキャラクター画像データの数
			int_dummy_cha_no = new int[int_dummy_cha_cnt];

			// The reserved numbers sit at the top of each array: 999 and 998 of 1000 system slots,
			// 99 of 100 background slots, and 898 and 899 of 900 character slots.
			int_dummy_sys_no[0] = 999;
			int_dummy_sys_no[1] = 998;
			int_dummy_bgi_no[0] = 99;
			int_dummy_cha_no[0] = 898;
			int_dummy_cha_no[1] = 899;

			/*
			 * システムで使用する画像を読込む処理 (LoadImageFile (DirectX.cs)) の反復処理
			 * 引数1 : int_dummy_sys_no[j]　ダミーのシステム画像番号
			 * 引数2 : sys_time　システム画像運用番号
			 * 引数3 : ConvName_OtoN(str_use_tex_sys[int_dummy_sys_no[j]]) + ".bin"　システム画像データのファイル名
			 */
			for(int j = 0; j < int_dummy_sys_cnt; j=j+1){
				Int32 sys_time = 0;

				String tmpd = "./objects/sys00/sys03/";	//何度も出てくるのものは短くしておく推奨
				String tmpf = ConvName_OtoN(str_use_tex_sys[int_dummy_sys_no[j]]) + ".bin";		//システム画像のファイル名
				// The checks run in order, and res records the first stage that fails: -1 if the
				// folder is missing, -2 if the file is missing, -3 if LoadImageFile returns a
				// negative value. For example, if the first image loads and the second file is
				// missing, the result is -2.
				if (!System.IO.Directory.Exists(tmpd))		res = (-1);
				else if (!System.IO.File.Exists(tmpd + tmpf)) res = (-2);
				else if (DX.LoadImageFile(int_dummy_sys_no[j], sys_time, tmpf) < 0) res = (-3);

				// Breaking on the first failure keeps that error code, so 0 is returned only when
				// every system image has loaded.
				if(res != 0)			//4重if分岐しないための工夫
					break;
			}
			return res;
		}
		#endregion

		#region LoadDummySound
		/// <summary>
		/// Allocates 50 music slots and 100 sound-effect slots, with parallel name, effect,
		/// playing-flag and Audio arrays indexed by the same slot number. The reserved slots are
		/// the last ones, 49 and 99. Nothing is loaded, and the result is always 0.
		/// </summary>
		private static int LoadDummySound()
		{
			Int32 res = 0;
			DX.bgm_eff = new string[50];
			DX.se_eff = new string[100];
			DX.bgm_play = new bool[50];
			DX.se_play = new bool[100];
			DX.bgm = new Microsoft.DirectX.AudioVideoPlayback.Audio[50];
			DX.se = new Microsoft.DirectX.AudioVideoPlayback.Audio[100];
			DX.bgm_eff_keep = new string[50];

			int_dummy_bgm_cnt = 1;
			int_dummy_bgm_no = new int[int_dummy_bgm_cnt];
			int_dummy_se_cnt = 1;
			int_dummy_se_no = new int[int_dummy_se_cnt];

			int_dummy_bgm_no[0] = 49;
			int_dummy_se_no[0] = 99;

			return res;
		}
		#endregion
		#region フォームとユーザ入力まわり CreateEvent()、xxxx_xxx(メソッド)

		// フォームイベントの処理と作成
		private static void CreateEvent()
		{
			//キーボードイベント
			MainForm.KeyDown += new KeyEventHandler(KeyDown);
			// Calling CreateEvent again adds a second subscription to each event.
			MainForm.KeyUp += new KeyEventHandler(KeyUp);

			//マウスイベント
			MainForm.MouseDown += new MouseEventHandler(ClickDown);
			// Mouse buttons map to flg_click indices 0 (left), 1 (right) and 2 (middle), and the
			// wheel has its own flags.
			MainForm.MouseUp += new MouseEventHandler(ClickUp);
			MainForm.MouseWheel += new MouseEventHandler(SpinWheel);
		}

		#region キー・ボタン・ホイール入力処理 (イベント同士の衝突回避のため)
		private static void KeyDown(object sender, KeyEventArgs e)
		{
			// KeyCode excludes the modifier bits, and codes at or past flg_keys.Length are dropped
			// instead of throwing.
			if ((int)e.KeyCode < flg_keys.Length)
				flg_keys[(int)e.KeyCode] = true;

			//Enter と Esc が押されるとビープ音が鳴らないように
			if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Escape)
			{
				// Suppressing the key press stops the beep for Enter and Esc, while the down flag
				// above is still set.
				e.SuppressKeyPress = true;
			}
		}

		private static void KeyUp(object sender, KeyEventArgs e)
		{
			if ((int)e.KeyCode < flg_keys.Length)
			{
				flg_keys[(int)e.KeyCode] = false;
				// Clearing the keep flag on release means the next press of the key starts with
				// its keep flag false.
				flg_keyskeep[(int)e.KeyCode] = false;
			}
		}

		private static void ClickDown(object sender, MouseEventArgs e)
		{
			// Buttons other than left, right and middle, such as the extra side buttons, match no
			// case and are ignored.
			switch (e.Button)
			{
				case MouseButtons.Left:
					flg_click[0] = true;
					break;
				case MouseButtons.Right:
					flg_click[1] = true;
					break;
				case MouseButtons.Middle:
					flg_click[2] = true;
					break;
			}
		}

		private static void ClickUp(object sender, MouseEventArgs e)
		{
			switch (e.Button)
			{
				case MouseButtons.Left:
					flg_click[0] = false;
					// As with keys, releasing a button clears both its pressed flag and its keep
					// flag.
					flg_clickkeep[0] = false;
					break;
				case MouseButtons.Right:
					flg_click[1] = false;
					flg_clickkeep[1] = false;
					break;
				case MouseButtons.Middle:
					flg_click[2] = false;
					flg_clickkeep[2] = false;
					break;
			}
		}

		private static void SpinWheel(object sender, MouseEventArgs e)
		{
			// A positive delta (wheel rolled away from the user) sets index 0, a negative delta
			// sets index 1, and zero sets nothing. These flags are never cleared here, so they
			// stay set until other code resets them.
			if (e.Delta > 0) flg_wheel[0] = true;
			else if (e.Delta < 0) flg_wheel[1] = true;
		}
		#endregion
		#endregion
	}
}
