/*
 * Static helpers of Program that share its static fields: array fillers, a per-pass timing gate,
 * volume mapping, AES file encryption, the loading-screen text reveal and the special menu's input
 * handling. The game loop calls CheckExecuteProcDec or CheckExecuteProcDbl each pass; they decide
 * whether the pass is early, on time or late, set flg_skip_quick and flg_skip_delay, and advance
 * the cycle and loop counters other code reads, such as int_loop_state and flg_skip_delay in
 * PutLoadingMessage. Encode and DecodeTextFile derive key and IV the same way, so one reverses the
 * other.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using System.Security.Cryptography;

namespace ad4
{
    public partial class Program
    {
        //初期化(int型・配列)
        static void InitializeArrayInt(int[] i, int dat, int dummy_cnt)
        {
            // The last dummy_cnt slots get 0 and the rest dat: length 5, dat 7, dummy_cnt 2 gives
            // {7,7,7,0,0}; a dummy_cnt of the length or more zeroes everything.
            for (int j = 0; j < i.Length; j++)
            {
                if (j < i.Length - dummy_cnt) i[j] = dat; else i[j] = 0;
            }
        }

        //初期化(string型・配列)
        static void InitializeArrayStr(string[] s, string dat, int dummy_cnt)
        {
            for (int j = 0; j < s.Length; j++)
            {
                // Unlike the int and flag versions, the last dummy_cnt slots are left as they were
                // rather than reset.
                if (j < s.Length - dummy_cnt) s[j] = dat;
            }
        }

        //初期化(フラグ)
        static void InitializeArrayFlg(bool[] f, bool dat, int dummy_cnt)
        {
            for (int j = 0; j < f.Length; j++)
            {
                // The last dummy_cnt slots are forced to true whatever dat is.
                if (j < f.Length - dummy_cnt) f[j] = dat; else f[j] = true;
            }
        }

        //ループ回数計測用
		static void CheckExecuteProcDec()
		{
		    // Both flags are cleared first so they describe only this pass; outside states 100 to
		    // 899 nothing else changes and they stay false.
		    flg_skip_quick = false;
		    flg_skip_delay = false;

		    //ステータスで斬る
		    if (int_state >= 100 & int_state <= 899)
		    {
		        int_loop_all += 1;

		        // TickCount is milliseconds since system start; run is the time since
		        // dec_milsec_init and is later used to find whole seconds.
		        dec_milsec_now = System.Environment.TickCount;
		        dec_milsec_run = dec_milsec_now - dec_milsec_init;

		        // Three cases: before dec_milsec_next the pass is early, no step runs and only the
		        // quick-skip count moves; more than one period past it is late; otherwise it is on
		        // time. With next 1000 and wait 16: now 990 is early, now 1010 on time, now 1030
		        // late because 1030 > 1016.
		        if (dec_milsec_now < dec_milsec_next)
		        {
		            //---------------------
		            // 急いてスキップ
		            //---------------------
		            flg_skip_quick = true;
		            int_skip_quick += 1;
		        }
		        else
		        {
		            if (dec_milsec_now > dec_milsec_next + dec_milsec_wait)
		            {
		                //---------------------
		                // 遅れてスキップ
		                //---------------------
		                //処理数加算
		                int_loop_proc += 1;

		                //定周期処理カウンタ加算
		                int_cycle_next_mark_cnt += 1;       //次頁マーク
		                // The cycle counters advance once per executed step, not per millisecond,
		                // so code reading them measures time in steps; the auto counter moves only
		                // while flg_end_eff_text is true.
		                int_cycle_text_cnt += 1;            //テキスト送り開始
                        int_cycle_text_eff_stop_cnt += 1;   //テキスト送り停止
		                int_cycle_text_eff_fi_cnt += 1;     //テキストエフェクト：Fade-In
		                int_cycle_text_eff_fo_cnt += 1;     //テキストエフェクト：Fade-Out
		                int_cycle_bgi_cng_cnt += 1;         //背景イメージ・変更
		                int_cycle_bgi_sam_cnt += 1;         //背景イメージ・サムネイル
		                int_cycle_bgm_cnt += 1;             //BGM
		                if (flg_end_eff_text) int_cycle_auto_cnt += 1;

		                //キャラサウンド用: カウンタ加算
		                if (PrevInfo.cycle_cha_cnt != null) { for (int i = 0; i < PrevInfo.cycle_cha_cnt.Length; i++) PrevInfo.cycle_cha_cnt[i] += 1; }
		                if (DrawInfo.cycle_cha_cnt != null) { for (int i = 0; i < DrawInfo.cycle_cha_cnt.Length; i++) DrawInfo.cycle_cha_cnt[i] += 1; }

		                //loopカウンタ関係
		                if (int_state == int_state_prev) int_loop_state += 1; else int_loop_state = 0;
		                if (int_sub_state == int_sub_state_prev) int_loop_sub_state += 1; else int_loop_sub_state = 0;
		                int_state_prev = int_state;
		                int_sub_state_prev = int_sub_state;

		                //遅延用カウンタ
		                flg_skip_delay = true;
		                // flg_skip_delay tells callers this pass runs behind schedule; it stays
		                // set unless the second-boundary branch below clears it.
		                int_skip_delay += 1;

		                //処理時間間隔調整
						if (((int)dec_milsec_run / 1000) <= int_sec_cnt)
						{						    
							dec_milsec_next += dec_milsec_wait; int_fps_proc_wk += 1; 
						}
						else
						{																				            
						    dec_milsec_next = dec_milsec_now + dec_milsec_wait; flg_skip_delay = false; int_fps_draw += 1;

						    //FPS用: 処理数,サブルーチン数はクリアしない
						    int_fps_proc = int_fps_proc_wk; int_fps_proc_wk = 1;
						    int_fps_draw = int_fps_draw_wk; int_fps_draw_wk = 1;
						    // The cast applies before the division, so this is integer division: a
						    // run of 2350 gives second 2.
						    int_sec_cnt = (int)dec_milsec_run / 1000;
						}
		                
		            }
		            else
		            {
		                //---------------------
		                // 定周期処理
		                //---------------------
		                //処理数加算
		                int_loop_proc += 1;

		                //定周期処理カウンタ加算
		                int_cycle_next_mark_cnt += 1;       //次頁マーク
		                int_cycle_text_cnt += 1;            //テキスト送り開始
                        int_cycle_text_eff_stop_cnt += 1;   //テキスト送り停止
		                int_cycle_text_eff_fi_cnt += 1;     //テキストエフェクト：Fade-In
		                int_cycle_text_eff_fo_cnt += 1;     //テキストエフェクト：Fade-Out
		                int_cycle_bgi_cng_cnt += 1;         //背景イメージ・変更
		                int_cycle_bgi_sam_cnt += 1;         //背景イメージ・サムネイル
		                int_cycle_bgm_cnt += 1;             //BGM
		                if (flg_end_eff_text) int_cycle_auto_cnt += 1;

		                //キャラサウンド用: カウンタ加算
		                if (PrevInfo.cycle_cha_cnt != null) { for (int i = 0; i < PrevInfo.cycle_cha_cnt.Length; i++) PrevInfo.cycle_cha_cnt[i] += 1; }
		                if (DrawInfo.cycle_cha_cnt != null) { for (int i = 0; i < DrawInfo.cycle_cha_cnt.Length; i++) DrawInfo.cycle_cha_cnt[i] += 1; }

		                //loopカウンタ関係
		                if (int_state == int_state_prev) int_loop_state += 1; else int_loop_state = 0;
		                if (int_sub_state == int_sub_state_prev) int_loop_sub_state += 1; else int_loop_sub_state = 0;
		                int_state_prev = int_state;
		                int_sub_state_prev = int_sub_state;

		                //処理時間間隔調整
		                dec_milsec_next += dec_milsec_wait;

		                //FPS用処理
		                if (((int)dec_milsec_run / 1000) > int_sec_cnt)
		                {
		                    int_fps_proc = int_fps_proc_wk; int_fps_proc_wk = 1;
		                    int_fps_draw = int_fps_draw_wk; int_fps_draw_wk = 1;							
		                    int_sec_cnt = (int)dec_milsec_run / 1000;
		                }
		                else
		                {
		                    int_fps_proc_wk += 1;
		                    int_fps_draw_wk += 1;
		                }
		            }
		        }
		    }
		}
        /// <summary>
        /// Same scheduling as CheckExecuteProcDec, branch for branch, but on the dbl_milsec_*
        /// fields, so each keeps its own target time while both share the counters and flags.
        /// </summary>
        static void CheckExecuteProcDbl()
        {
            flg_skip_quick = false;
            flg_skip_delay = false;

            //ステータスで斬る
            if (int_state >= 100 & int_state <= 899)
            {
                int_loop_all += 1;

                dbl_milsec_now = System.Environment.TickCount;
                dbl_milsec_run = dbl_milsec_now - dbl_milsec_init;

                if (dbl_milsec_now < dbl_milsec_next)
                {
                    //---------------------
                    // 急いてスキップ
                    //---------------------
                    flg_skip_quick = true;
                    int_skip_quick += 1;
                }
                else
                {
                    if (dbl_milsec_now > dbl_milsec_next + dbl_milsec_wait)
                    {
                        //---------------------
                        // 遅れてスキップ
                        //---------------------
                        //処理数加算
                        int_loop_proc += 1;

                        //定周期処理カウンタ加算
                        int_cycle_next_mark_cnt += 1;       //次頁マーク
                        int_cycle_text_cnt += 1;            //テキスト送り開始
                        int_cycle_text_eff_stop_cnt += 1;   //テキスト送り停止
                        int_cycle_text_eff_fi_cnt += 1;     //テキストエフェクト：Fade-In
                        int_cycle_text_eff_fo_cnt += 1;     //テキストエフェクト：Fade-Out
                        int_cycle_bgi_cng_cnt += 1;         //背景イメージ・変更
                        int_cycle_bgi_sam_cnt += 1;         //背景イメージ・サムネイル
                        int_cycle_bgm_cnt += 1;             //BGM
                        if (flg_end_eff_text) int_cycle_auto_cnt += 1;

                        //キャラサウンド用: カウンタ加算
                        if (PrevInfo.cycle_cha_cnt != null) { for (int i = 0; i < PrevInfo.cycle_cha_cnt.Length; i++) PrevInfo.cycle_cha_cnt[i] += 1; }
                        if (DrawInfo.cycle_cha_cnt != null) { for (int i = 0; i < DrawInfo.cycle_cha_cnt.Length; i++) DrawInfo.cycle_cha_cnt[i] += 1; }                        

                        //loopカウンタ関係
                        if (int_state == int_state_prev) int_loop_state += 1; else int_loop_state = 0;
                        if (int_sub_state == int_sub_state_prev) int_loop_sub_state += 1; else int_loop_sub_state = 0;
                        int_state_prev = int_state;
                        int_sub_state_prev = int_sub_state;

                        //遅延用カウンタ
                        flg_skip_delay = true;
                        int_skip_delay += 1;

                        //処理時間間隔調整
                        if (((int)dbl_milsec_run / 1000) <= int_sec_cnt)
                        {
                            dbl_milsec_next += dbl_milsec_wait; int_fps_proc_wk += 1;
                        }
                        else
                        {                            
                            dbl_milsec_next = dbl_milsec_now + dbl_milsec_wait; flg_skip_delay = false; int_fps_draw += 1;
                            
                            //FPS用: 処理数,サブルーチン数はクリアしない
                            int_fps_proc = int_fps_proc_wk; int_fps_proc_wk = 1;
                            int_fps_draw = int_fps_draw_wk; int_fps_draw_wk = 1;
                            int_sec_cnt = (int)dbl_milsec_run / 1000;
                        }

                    }
                    else
                    {
                        //---------------------
                        // 定周期処理
                        //---------------------
                        //処理数加算
                        int_loop_proc += 1;

                        //定周期処理カウンタ加算
                        int_cycle_next_mark_cnt += 1;       //次頁マーク
                        int_cycle_text_cnt += 1;            //テキスト送り開始
                        int_cycle_text_eff_stop_cnt += 1;   //テキスト送り停止
                        int_cycle_text_eff_fi_cnt += 1;     //テキストエフェクト：Fade-In
                        int_cycle_text_eff_fo_cnt += 1;     //テキストエフェクト：Fade-Out
                        int_cycle_bgi_cng_cnt += 1;         //背景イメージ・変更
                        int_cycle_bgi_sam_cnt += 1;         //背景イメージ・サムネイル
                        int_cycle_bgm_cnt += 1;             //BGM
                        if (flg_end_eff_text) int_cycle_auto_cnt += 1;

                        //キャラサウンド用: カウンタ加算
                        if (PrevInfo.cycle_cha_cnt != null) { for (int i = 0; i < PrevInfo.cycle_cha_cnt.Length; i++) PrevInfo.cycle_cha_cnt[i] += 1; }
                        if (DrawInfo.cycle_cha_cnt != null) { for (int i = 0; i < DrawInfo.cycle_cha_cnt.Length; i++) DrawInfo.cycle_cha_cnt[i] += 1; }

                        //loopカウンタ関係
                        if (int_state == int_state_prev) int_loop_state += 1; else int_loop_state = 0;
                        if (int_sub_state == int_sub_state_prev) int_loop_sub_state += 1; else int_loop_sub_state = 0;
                        int_state_prev = int_state;
                        int_sub_state_prev = int_sub_state;

                        //処理時間間隔調整
                        dbl_milsec_next += dbl_milsec_wait;

                        //FPS用処理
                        if (((int)dbl_milsec_run / 1000) > int_sec_cnt)
                        {
                            int_fps_proc = int_fps_proc_wk; int_fps_proc_wk = 1;
                            int_fps_draw = int_fps_draw_wk; int_fps_draw_wk = 1;
                            int_sec_cnt = (int)dbl_milsec_run / 1000;
                        }
                        else
                        {                            
                            int_fps_proc_wk += 1;
                            int_fps_draw_wk += 1;
                        }
                    }
                }
            }
        }

        static void DeviceLost(object sender, EventArgs e)
        {
        }

        static void DeviceReset(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Values are in hundredths of a decibel as DirectX audio volume uses them: level 0 means
        /// -10000, silence, and each level adds 500 from -2500, so level 1 gives -2000 and level 5
        /// gives 0.
        /// </summary>
        static void SetMaxVolume(int set_vol)
        {
            if (set_vol == 0) int_volume = -10000; else int_volume = -2500 + (500 * set_vol);
        }

        //ボリュームの割り出し
        static int ChangeVolume(int vol)
        {
            // A global setting of 0 or a clip volume of -10000 mutes; a clip volume of 0 takes
            // int_volume from SetMaxVolume; any other value is scaled by int_set_volume/5, so
            // -1000 at setting 3 becomes -600.
            int set_vol = 0;

            if (int_set_volume == 0) set_vol = -10000;
            else if (vol == -10000) set_vol = -10000; else if (vol == 0) set_vol = int_volume; else set_vol = (int)(vol * (int_set_volume / 5.0d));

            return set_vol;
        }


        //-------------------------暗号化・複合化（AES）-------------------------//
        public static void Encode(string infile, string outfile)
        {  
            byte[] key;
            byte[] iv;            
            string password = "<password>";

            //AESオブジェクトを作成    
            System.Security.Cryptography.RijndaelManaged rijndael = new System.Security.Cryptography.RijndaelManaged();

            //生成したパスワードをバイト配列で得る
            //(.NET Framework 2.0以降ならGenerateKey,GenerateIVメソッドを使える)
            DX.GenerateKeyFromPassword(password, rijndael.KeySize, rijndael.BlockSize, out key, out iv);

            // Key and IV are derived from the password at RijndaelManaged's default sizes, 256 and
            // 128 bits, and DecodeTextFile repeats the same derivation to read the file back.
            rijndael.Key = key;    //暗号化キー    
            rijndael.IV = iv;      //初期化ベクタ                       
            
            // FileMode.Create replaces any existing output file.
            System.IO.FileStream fsOut = new System.IO.FileStream(outfile, System.IO.FileMode.Create, System.IO.FileAccess.Write);  
            System.Security.Cryptography.ICryptoTransform encryptor = rijndael.CreateEncryptor();             
            System.Security.Cryptography.CryptoStream csEncrypt = new System.Security.Cryptography.CryptoStream(fsOut, encryptor, System.Security.Cryptography.CryptoStreamMode.Write);  

            //入力ファイルを開く
            System.IO.FileStream fsIn = new System.IO.FileStream(infile, System.IO.FileMode.Open, System.IO.FileAccess.Read);  

            // Input is copied in 1024-byte chunks; len limits each write so a short last chunk
            // adds no stale bytes.
            byte[] data = new byte[1024];  //一度に処理するバイト数  
            int len = 0;  //ストリームから読み込んだバイト数  

            //fsInから1024バイトずつ読み込んでcsEncryptに書き込む  
            while ((len = fsIn.Read(data, 0, data.Length)) > 0)  
            {  
                csEncrypt.Write(data, 0, len);  
            }

            //閉じる  
            fsIn.Close();  
            // Closing the CryptoStream writes the final padded block and also closes fsOut, so the
            // output is complete only after this call; fsOut.Close after it has nothing left to
            // do.
            csEncrypt.Close();  
            encryptor.Dispose();  
            fsOut.Close();  
        } 
        
        //テキストデータのデコード
        private static String[] DecodeTextFile(string infile, string outfile) {  

            byte[] key;
            byte[] iv;
            string password = "<password>";        

            System.Security.Cryptography.RijndaelManaged rijndael = new System.Security.Cryptography.RijndaelManaged();                                     

            //生成したパスワードをバイト配列で得る
            //(.NET Framework 2.0以降ならGenerateKey,GenerateIVメソッドを使える)
            DX.GenerateKeyFromPassword(password, rijndael.KeySize, rijndael.BlockSize, out key, out iv);

            // Same derivation and default sizes as Encode, so the input must have been written by
            // Encode with this password.
            rijndael.Key = key;    //暗号化キー    
            rijndael.IV = iv;      //初期化ベクタ                       
            
            //入力ファイルを開く
            System.IO.FileStream fsIn = new System.IO.FileStream(infile, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            System.Security.Cryptography.ICryptoTransform decryptor = rijndael.CreateDecryptor();
            System.Security.Cryptography.CryptoStream csDecrypt = new System.Security.Cryptography.CryptoStream(fsIn, decryptor, System.Security.Cryptography.CryptoStreamMode.Read);  
            
            //出力ファイルが指定されていれば、csDecryptを読み込んでfsOutに書き込む  
            if (outfile != "")
            {
                System.IO.FileStream fsOut = new System.IO.FileStream(outfile, System.IO.FileMode.Create, System.IO.FileAccess.Write);  
	            byte[] data = new byte[1024];  
	            int len = 0;  
	            // Reading the CryptoStream decrypts as it goes; each chunk is written with its
	            // real length.
	            while ((len = csDecrypt.Read(data, 0, data.Length)) > 0)  
	            {  
	                fsOut.Write(data, 0, len);  
	            }  
                //閉じる  
                fsOut.Close();  
            }

            //または、csDecryptを使用すんなりと、行ごとにデータを取り出す     
            System.Collections.ArrayList aryList = new System.Collections.ArrayList();  
            // Code page 932 decodes the plain text as Shift_JIS.
            System.IO.StreamReader sr = new System.IO.StreamReader(csDecrypt, System.Text.Encoding.GetEncoding(932));

            //要素追加
            aryList.Add(sr.ReadLine());
            int i = 0;
            for (; aryList[i] != null; i++) aryList.Add(sr.ReadLine());

            //string配列の作成(余分にnull値を含まないようにする → i<aryList.Count-1)
            string[] str = new string[aryList.Count - 1];            
            for (i = 0; i < aryList.Count - 1; i++) str[i] = (string)aryList[i];

            //閉じる  
            csDecrypt.Close();  
            decryptor.Dispose();  
            fsIn.Close();  

            return str;
        }  
        //------------------------------------------------------------------//


        //ロードメッセージの設定(左向き)
        static void SetLoadingMessageLeft(string title, string line_a, string line_b, string line_c)
        {
            //空白は半角スペースを入れとく
            if (title == "") title = " ";
            // Blank entries become one space, so each still has length 1 and takes one step of the
            // reveal in PutLoadingMessage.
            if (line_a == "") line_a = " ";
            if (line_b == "") line_b = " ";
            if (line_c == "") line_c = " ";
            // Slots 0 to 3 hold this left block and 4 to 8 the right block set by
            // SetLoadingMessageRight, so str_load_string needs at least nine entries.
            int int_cnt = 4;

            //項目設定
            str_load_string[0] = title;
            str_load_string[1] = line_a;
            str_load_string[2] = line_b;
            str_load_string[3] = line_c;            

            //読み込み中文字、文字数、進行状況の初期化
            for (int i = 0; i < int_cnt; i++)
            {
                // Restarts the reveal of the left block from zero characters.
                str_load_progress[i] = "";
                int_load_char_cnt[i] = 0;
                int_load_progress[i] = 0;
            }
        }

        //ロードメッセージの設定(右向き)
        static void SetLoadingMessageRight(string title, string line_a, string line_b, string line_c, string line_d)
        {
            //空白は半角スペースを入れとく
            if (line_a == "") line_a = " ";
            // Unlike the left version, the title in slot 4 is not replaced by a space when blank.
            if (line_b == "") line_b = " ";
            if (line_c == "") line_c = " ";
            if (line_d == "") line_d = " ";
            // With int_cnt 5 the loop below runs i from 0 to 3: it clears progress entries 0 to 3
            // and character counters 5 to 8, and counter 4 is cleared after it, so the whole right
            // block restarts.
            int int_cnt = 5;

            //項目設定
            str_load_string[4] = title;
            str_load_string[5] = line_a;
            str_load_string[6] = line_b;
            str_load_string[7] = line_c;
            str_load_string[8] = line_d;

            //読み込み中文字、文字数、進行状況の初期化
            for (int i = 0; i < int_cnt - 1; i++)
            {
                str_load_progress[i] = "";
                int_load_progress[i] = 0;
                int_load_char_cnt[i + 5] = 0;
            }
            int_load_char_cnt[4] = 0;
            int_file_cnt = 0;
            int_load_file_cnt = 0;
            int_load_sp_dummy = 2;
        }

        //ロードメッセージの出力
        static int PutLoadingMessage()
        {
            //文字数カウンタ
            for (int i = 0; i < str_load_string.Length - 5; i++)
            {
                //文字数が1以上ならカウンタを増やす
                if (str_load_string[i].Length > 0)
                {
                    // With nine strings this loop covers slots 0 to 3. Slot 0 gains one character
                    // per call and each later slot starts only once the one before is complete:
                    // for "ab" then "c", call 1 gives counts 1 and 0, call 2 gives 2 and 1, since
                    // slot 1 is tested right after slot 0 finishes. Every slot must be non-null.
                    if (i == 0) int_load_char_cnt[i] += 1;
                    else if (int_load_char_cnt[i - 1] >= str_load_string[i - 1].Length) int_load_char_cnt[i] += 1;
                }

                //文字数をカウント終了時に合わせる
                if (int_load_char_cnt[i] >= str_load_string[i].Length) int_load_char_cnt[i] = str_load_string[i].Length;
            }

            //ロード終了判定用
            int int_load_next = 0;

            //位置キーのカウンタ
            if (int_loop_state % 2 == 0)
            {
                // The right block, slot 4 to the end, moves only while int_loop_state is even,
                // which CheckExecuteProc* raises by one per step spent in the same state; slot 4
                // starts at once instead of waiting for the left block.
                for (int i = 4; i < str_load_string.Length; i++)
                {
                    //文字数が1以上ならカウンタを増やす
                    if (str_load_string[i].Length > 0)
                    {
                        if (i == 4) int_load_char_cnt[i] += 1;
                        else if (int_load_char_cnt[i - 1] >= str_load_string[i - 1].Length) int_load_char_cnt[i] += 1;
                    }

                    //文字数をカウント終了時に合わせる
                    if (int_load_char_cnt[i] >= str_load_string[i].Length) int_load_char_cnt[i] = str_load_string[i].Length;
                }

                // Counts slots whose counter has reached their length; int_load_next becomes 1
                // once that count equals the length of int_load_char_cnt, and this check runs only
                // on even passes.
                int int_wk = 0;
                for (int i = 0; i < str_load_string.Length; i++)
                {                    
                    if (int_load_char_cnt[i] == str_load_string[i].Length) int_wk += 1;

                    //すべて終了
                    if (int_wk == int_load_char_cnt.Length) int_load_next = 1;
                }                
            }

            //読み込みが終了していたら、待機時間をチェック(超急ぎ用：転送枠数を超えないように)
            if (int_load_next == 1) { if (flg_skip_delay == false) int_load_next = 2; }                        

            // Returns 0 while text is still revealing, 1 when it is done but the pass is behind
            // schedule, and 2 when it is done on an on-time pass.
            return int_load_next;
        }

        static void GetUseMemory(string str)
        {
            long lngMem = GC.GetTotalMemory(false);
        }

        static void InputSpecialMenu()
        {
            // The pointer position is refreshed first; the boxes below are given in 1280x720
            // layout values, each passed through ConvWinSize_ItoI before comparison.
            GetPointerPosition();

            //項目位置      
            int int_eve_px = ConvWinSize_ItoI(105);
            int int_eve_py = ConvWinSize_ItoI(164);
            int int_bgm_px = ConvWinSize_ItoI(255);
            int int_bgm_py = ConvWinSize_ItoI(234);
            int int_kar_px = ConvWinSize_ItoI(410);
            int int_kar_py = ConvWinSize_ItoI(304);
            int int_cnc_px = ConvWinSize_ItoI(1000);
            int int_cnc_py = ConvWinSize_ItoI(643);

            //項目横幅           
            int int_eve_w = ConvWinSize_ItoI(21);
            int int_eve_h = ConvWinSize_ItoI(152);
            int int_bgm_w = ConvWinSize_ItoI(180);
            int int_bgm_h = ConvWinSize_ItoI(27);
            int int_kar_w = ConvWinSize_ItoI(294);
            int int_kar_h = ConvWinSize_ItoI(27);
            int int_cnc_w = ConvWinSize_ItoI(177);
            int int_cnc_h = ConvWinSize_ItoI(60);


            //マウスオン判定
            if (int_mouse_posx >= int_eve_px & int_mouse_posx <= int_eve_px + int_eve_h &
                int_mouse_posy >= int_eve_py & int_mouse_posy <= int_eve_py + int_eve_w)
            {
                // The select sound plays only when the hover moves onto this item from elsewhere,
                // not on every pass while it stays there.
                if (str_sel_sp_menu != "event") PlaySound(1, (int)SOUND.select);
                str_sel_sp_menu = "event";
            }
            else if (int_mouse_posx >= int_bgm_px & int_mouse_posx <= int_bgm_px + int_bgm_w &
                     int_mouse_posy >= int_bgm_py & int_mouse_posy <= int_bgm_py + int_bgm_h)
            {
                if (str_sel_sp_menu != "bgm") PlaySound(1, (int)SOUND.select);
                str_sel_sp_menu = "bgm";
            }
            else if (int_mouse_posx >= int_kar_px & int_mouse_posx <= int_kar_px + int_kar_w &
                     int_mouse_posy >= int_kar_py & int_mouse_posy <= int_kar_py + int_kar_h)
            {
                if (str_sel_sp_menu != "karte") PlaySound(1, (int)SOUND.select);
                str_sel_sp_menu = "karte";
            }
            else
            {
                // Outside all three items the selection is cleared, which the Enter handler and
                // arrow keys below read as no item.
                str_sel_sp_menu = "";
            }

            //マウスオン(戻る)判定
            if (int_mouse_posx >= int_cnc_px & int_mouse_posx <= int_cnc_px + int_cnc_w &
                int_mouse_posy >= int_cnc_py & int_mouse_posy <= int_cnc_py + int_cnc_h / 2)
            {
                // Only PlaySound is under the if; flg_sel_cancel is set on every pass the pointer
                // is over the upper half of the return button, since int_cnc_h / 2 limits the box.
                if (!flg_sel_cancel) PlaySound(1, (int)SOUND.select); flg_sel_cancel = true;
            }
            else
            {
                flg_sel_cancel = false;
            }


            //入力処理
            if (flg_click[0] == true & !flg_clickkeep[0])
            {
                // Acts once per press: the keep flag set here blocks the same button from acting
                // again while it stays true. The else-if chain handles at most one input per pass,
                // with clicks ahead of keys.
                flg_clickkeep[0] = true;                
                if (str_sel_sp_menu != "")
                {
                    PlaySound(1, (int)SOUND.decision);
                    // Choosing the event or karte item also resets its page index to 0 before the
                    // state changes.
                    if (str_sel_sp_menu == "event") { int_sel_sp_eve_page = 0; int_state = 405; }
                    else if (str_sel_sp_menu == "bgm") { int_state = 407; }
                    else if (str_sel_sp_menu == "karte") { int_top_sp_kar_page = 0; int_state = 409; }
                }
                else if (flg_sel_cancel)
                {
                    PlaySound(1, (int)SOUND.decision); int_state = 418;
                }
            }
            else if (flg_keys[(int)Keys.Enter] == true & !flg_keyskeep[(int)Keys.Enter])
            {
                // Enter does exactly what a left click does.
                flg_keyskeep[(int)Keys.Enter] = true;
                if (str_sel_sp_menu != "")
                {
                    PlaySound(1, (int)SOUND.decision);
                    if (str_sel_sp_menu == "event") { int_sel_sp_eve_page = 0; int_state = 405; }
                    else if (str_sel_sp_menu == "bgm") int_state = 407;
                    else if (str_sel_sp_menu == "karte") { int_top_sp_kar_page = 0; int_state = 409; }
                }
                else if (flg_sel_cancel)
                {
                    PlaySound(1, (int)SOUND.decision); int_state = 418;
                }
            }
            else if (flg_click[1] == true & !flg_clickkeep[1])
            {
                // A right click or Delete goes to state 418 whatever is under the pointer.
                flg_clickkeep[1] = true;
                PlaySound(1, (int)SOUND.decision); int_state = 418;
            }
            else if (flg_keys[(int)Keys.Delete] == true & !flg_keyskeep[(int)Keys.Delete])
            {
                flg_keyskeep[(int)Keys.Delete] = true;
                PlaySound(1, (int)SOUND.decision); int_state = 418;
            }


            //キーボード・カーソル移動
            else if (flg_keys[(int)Keys.Up] == true & !flg_keyskeep[(int)Keys.Up])
            {
                // Arrow keys never set the selection directly: they move the system cursor to the
                // centre of another item, and the hover test on the next pass selects it. Up and
                // Left step backward through event, bgm, karte, return, with event wrapping to
                // return, and with nothing selected they jump to return.
                flg_keyskeep[(int)Keys.Up] = true;

                int point_x = int_mouse_posx;
                int point_y = int_mouse_posy;

                if (str_sel_sp_menu == "event") { point_x = int_cnc_px + int_cnc_w / 2; point_y = int_cnc_py + int_cnc_h / 2; }
                else if (str_sel_sp_menu == "bgm") { point_x = int_eve_px + int_eve_h / 2; point_y = int_eve_py + int_eve_w / 2; }
                else if (str_sel_sp_menu == "karte") { point_x = int_bgm_px + int_bgm_w / 2; point_y = int_bgm_py + int_eve_w / 2; }
                else if (flg_sel_cancel) { point_x = int_kar_px + int_kar_w / 2; point_y = int_kar_py + int_eve_w / 2; }
                else { point_x = int_cnc_px + int_cnc_w / 2; point_y = int_cnc_py + int_cnc_h / 2; }

                // Cursor.Position is in screen coordinates, so the client point is converted
                // first.
                Cursor.Position = MainForm.PointToScreen(new System.Drawing.Point(point_x, point_y));                
            }
            else if (flg_keys[(int)Keys.Down] == true & !flg_keyskeep[(int)Keys.Down])
            {
                // Down and Right step forward through the same order, return wrapping to event,
                // and with nothing selected they jump to event.
                flg_keyskeep[(int)Keys.Down] = true;

                int point_x = int_mouse_posx;
                int point_y = int_mouse_posy;

                if (str_sel_sp_menu == "event") { point_x = int_bgm_px + int_bgm_w / 2; point_y = int_bgm_py + int_eve_w / 2; }
                else if (str_sel_sp_menu == "bgm") { point_x = int_kar_px + int_kar_w / 2; point_y = int_kar_py + int_eve_w / 2; }
                else if (str_sel_sp_menu == "karte") { point_x = int_cnc_px + int_cnc_w / 2; point_y = int_cnc_py + int_cnc_h / 2; }
                else if (flg_sel_cancel) { point_x = int_eve_px + int_eve_h / 2; point_y = int_eve_py + int_eve_w / 2; }
                else { point_x = int_eve_px + int_eve_h / 2; point_y = int_eve_py + int_eve_w / 2; }

                Cursor.Position = MainForm.PointToScreen(new System.Drawing.Point(point_x, point_y));
            }
            else if (flg_keys[(int)Keys.Left] == true & !flg_keyskeep[(int)Keys.Left])
            {
                // Same targets as Up.
                flg_keyskeep[(int)Keys.Left] = true;

                int point_x = int_mouse_posx;
                int point_y = int_mouse_posy;

                if (str_sel_sp_menu == "event") { point_x = int_cnc_px + int_cnc_w / 2; point_y = int_cnc_py + int_cnc_h / 2; }
                else if (str_sel_sp_menu == "bgm") { point_x = int_eve_px + int_eve_h / 2; point_y = int_eve_py + int_eve_w / 2; }
                else if (str_sel_sp_menu == "karte") { point_x = int_bgm_px + int_bgm_w / 2; point_y = int_bgm_py + int_eve_w / 2; }
                else if (flg_sel_cancel) { point_x = int_kar_px + int_kar_w / 2; point_y = int_kar_py + int_eve_w / 2; }
                else { point_x = int_cnc_px + int_cnc_w / 2; point_y = int_cnc_py + int_cnc_h / 2; }

                Cursor.Position = MainForm.PointToScreen(new System.Drawing.Point(point_x, point_y));
            }
            else if (flg_keys[(int)Keys.Right] == true & !flg_keyskeep[(int)Keys.Right])
            {
                // Same targets as Down.
                flg_keyskeep[(int)Keys.Right] = true;

                int point_x = int_mouse_posx;
                int point_y = int_mouse_posy;

                if (str_sel_sp_menu == "event") { point_x = int_bgm_px + int_bgm_w / 2; point_y = int_bgm_py + int_eve_w / 2; }
                else if (str_sel_sp_menu == "bgm") { point_x = int_kar_px + int_kar_w / 2; point_y = int_kar_py + int_eve_w / 2; }
                else if (str_sel_sp_menu == "karte") { point_x = int_cnc_px + int_cnc_w / 2; point_y = int_cnc_py + int_cnc_h / 2; }
                else if (flg_sel_cancel) { point_x = int_eve_px + int_eve_h / 2; point_y = int_eve_py + int_eve_w / 2; }
                else { point_x = int_eve_px + int_eve_h / 2; point_y = int_eve_py + int_eve_w / 2; }

                Cursor.Position = MainForm.PointToScreen(new System.Drawing.Point(point_x, point_y));
            }
        }


    }
}
