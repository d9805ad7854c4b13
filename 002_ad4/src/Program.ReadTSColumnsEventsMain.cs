/*
 * Turns one row of timesheet columns (the string array dat) into fields of a TimeSheet entry, sets
 * up placeholder texture and sound slots, records keyboard, mouse and wheel input as flags, and
 * runs the main loop. Each parsing function comes in two overloads. One writes into the static
 * TS[file][line]. The other writes into a TimeSheet passed in and returns it. The character
 * functions pass a slot counter through in_pri/out_pri, each taking the next free index and
 * handing back the decremented value. The highest column read is 196, so dat needs at least 197
 * entries. Input handlers only set flag arrays, which the main loop consumes between message
 * pumps.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Drawing.Imaging;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.DirectSound;
using Microsoft.DirectX.AudioVideoPlayback;

namespace ad4{
	// ==================================================
    public partial class Program
    {
		// ------------------------------------------------------------------------------------------	
		// ------------------------------------------------------------------------------------------	
		// ポップアップ型 立ち絵取得
		static void GetTS_PriCharaPart(int file,int line,string[] dat,int in_pri,int in_pri_set,out int out_pri,out int out_pri_set)
		{
			// Both out values start as the inputs, so they are defined even when no column
			// qualifies; out_pri_set stays unchanged unless a priority slot is accepted.
			out_pri     = in_pri;
			out_pri_set = in_pri_set;

			// ポップアップ立ち絵取得
			for(int i=13;i<174;i+=6){
				// Slots begin at columns 13, 19, …, 169, six columns each: a priority number
				// followed by five values. An empty priority column means the slot is not a
				// priority entry and is left for the front, middle and back functions.
				if(dat[i]!=""){
					// Only priorities from 1 to the length of str_cha_pic are accepted; other
					// numbers are skipped silently, while non-numeric text throws FormatException
					// and values outside the Int16 range throw OverflowException.
					if(Convert.ToInt16(dat[i])>=1 && Convert.ToInt16(dat[i])<=TS[file][line].str_cha_pic.Length){
						
						// Priorities count from the end: with a length of 10, priority 1 gives
						// index 9 and priority 10 gives index 0. Two slots with the same priority
						// write the same index, and the later column wins.
						out_pri_set = TS[file][line].str_cha_pic.Length-Convert.ToInt16(dat[i]);
						

						// 解像度依存の立ち絵左右位置取得
						if(i>=13 && i<=18){TS[file][line].int_cha_posx[out_pri_set] =  1;}
						else if(i>=19 && i<=30){TS[file][line].int_cha_posx[out_pri_set] =  2;}
						else if(i>=31 && i<=48){TS[file][line].int_cha_posx[out_pri_set] =  3;}
						else if(i>=49 && i<=66){TS[file][line].int_cha_posx[out_pri_set] =  4;}
						else if(i>=67 && i<=84){TS[file][line].int_cha_posx[out_pri_set] =  5;}
						else if(i>=85 && i<=102){TS[file][line].int_cha_posx[out_pri_set] =  6;}
						else if(i>=103 && i<=120){TS[file][line].int_cha_posx[out_pri_set] =  7;}
						else if(i>=121 && i<=138){TS[file][line].int_cha_posx[out_pri_set] =  8;}
						else if(i>=139 && i<=156){TS[file][line].int_cha_posx[out_pri_set] =  9;}
						else if(i>=157 && i<=168){TS[file][line].int_cha_posx[out_pri_set] = 10;}
						else if(i>=169 && i<=174){TS[file][line].int_cha_posx[out_pri_set] = 11;}
						else {TS[file][line].int_cha_posx[out_pri_set] = 0;}

						
						// 解像度非依存の立ち絵前後位置取得
						if(i ==  13){TS[file][line].int_cha_posz[out_pri_set] = 3;}
						else if(i ==  19){TS[file][line].int_cha_posz[out_pri_set] = 2;}
						else if(i ==  25){TS[file][line].int_cha_posz[out_pri_set] = 3;}
						else if(i == 157){TS[file][line].int_cha_posz[out_pri_set] = 2;}
						else if(i == 163){TS[file][line].int_cha_posz[out_pri_set] = 3;}
						else if(i == 169){TS[file][line].int_cha_posz[out_pri_set] = 3;}
						else if(i % 18 ==  13){TS[file][line].int_cha_posz[out_pri_set] = 1;}
						else if(i % 18 ==   1){TS[file][line].int_cha_posz[out_pri_set] = 2;}
						else if(i % 18 ==   7){TS[file][line].int_cha_posz[out_pri_set] = 3;}
						else {TS[file][line].int_cha_posz[out_pri_set] = 0;}

						// The subtraction makes popup positions match the fixed-slot functions.
						// For example, i=49 gets range 4 and 49%18=13 gives depth 1, so x becomes
						// 2, as GetTS_FrontCharaPart gives column 49. i=55 gives 4-1=3, as the
						// middle function does, and i=61 stays 4, as the back function does.
						if(      TS[file][line].int_cha_posz[out_pri_set]==1){TS[file][line].int_cha_posx[out_pri_set] -= 2;}
						else if( TS[file][line].int_cha_posz[out_pri_set]==2){TS[file][line].int_cha_posx[out_pri_set] -= 1;}
						

						// The five columns after the priority are copied in order: picture, col,
						// eff, spd, alpha.
						TS[file][line].str_cha_pic[out_pri_set]	  =  dat[i+1];
						TS[file][line].str_cha_col[out_pri_set]	  =  dat[i+2];
						TS[file][line].str_cha_eff[out_pri_set]	  =  dat[i+3];
						TS[file][line].str_cha_spd[out_pri_set]	  =  dat[i+4];
						TS[file][line].str_cha_alpha[out_pri_set] =  dat[i+5];

						// out_pri drops once per accepted priority slot even though the write
						// index came from the priority number, so it acts as a count of used
						// slots.
						out_pri = out_pri-1;

						
					}
				}
			}

			return;
		}
		// ポップアップ型 立ち絵取得
		static TimeSheet GetTS_PriCharaPart(TimeSheet TS,string[] dat,int in_pri,int in_pri_set,out int out_pri,out int out_pri_set)
		{
			// Same logic as the overload above, applied to the TimeSheet argument, which hides the
			// static TS inside this method.
			out_pri     = in_pri;
			out_pri_set = in_pri_set;

			// ポップアップ立ち絵取得
			for(int i=13;i<174;i+=6){
				if(dat[i]!=""){
					// The same priority range check applies; failing rows are skipped, and
					// unparsable text throws.
					if(Convert.ToInt16(dat[i])>=1 && Convert.ToInt16(dat[i])<=TS.str_cha_pic.Length){
						
						out_pri_set = TS.str_cha_pic.Length-Convert.ToInt16(dat[i]);
						

						// 解像度依存の立ち絵左右位置取得
						if(i>=13 && i<=18){TS.int_cha_posx[out_pri_set] =  1;}
						else if(i>=19 && i<=30){TS.int_cha_posx[out_pri_set] =  2;}
						else if(i>=31 && i<=48){TS.int_cha_posx[out_pri_set] =  3;}
						else if(i>=49 && i<=66){TS.int_cha_posx[out_pri_set] =  4;}
						else if(i>=67 && i<=84){TS.int_cha_posx[out_pri_set] =  5;}
						else if(i>=85 && i<=102){TS.int_cha_posx[out_pri_set] =  6;}
						else if(i>=103 && i<=120){TS.int_cha_posx[out_pri_set] =  7;}
						else if(i>=121 && i<=138){TS.int_cha_posx[out_pri_set] =  8;}
						else if(i>=139 && i<=156){TS.int_cha_posx[out_pri_set] =  9;}
						else if(i>=157 && i<=168){TS.int_cha_posx[out_pri_set] = 10;}
						else if(i>=169 && i<=174){TS.int_cha_posx[out_pri_set] = 11;}
						else {TS.int_cha_posx[out_pri_set] = 0;}

						
						// 解像度非依存の立ち絵前後位置取得
						if(i ==  13){TS.int_cha_posz[out_pri_set] = 3;}
						else if(i ==  19){TS.int_cha_posz[out_pri_set] = 2;}
						else if(i ==  25){TS.int_cha_posz[out_pri_set] = 3;}
						else if(i == 157){TS.int_cha_posz[out_pri_set] = 2;}
						else if(i == 163){TS.int_cha_posz[out_pri_set] = 3;}
						else if(i == 169){TS.int_cha_posz[out_pri_set] = 3;}
						else if(i % 18 ==  13){TS.int_cha_posz[out_pri_set] = 1;}
						else if(i % 18 ==   1){TS.int_cha_posz[out_pri_set] = 2;}
						else if(i % 18 ==   7){TS.int_cha_posz[out_pri_set] = 3;}
						else {TS.int_cha_posz[out_pri_set] = 0;}

						// The same depth correction as above: depth 1 subtracts 2 and depth 2
						// subtracts 1, keeping x aligned with the fixed-slot functions.
						if(      TS.int_cha_posz[out_pri_set]==1){TS.int_cha_posx[out_pri_set] -= 2;}
						else if( TS.int_cha_posz[out_pri_set]==2){TS.int_cha_posx[out_pri_set] -= 1;}
						

						TS.str_cha_pic[out_pri_set]	 =  dat[i+1];
						TS.str_cha_col[out_pri_set]	 =  dat[i+2];
						TS.str_cha_eff[out_pri_set]	 =  dat[i+3];
						TS.str_cha_spd[out_pri_set]	 =  dat[i+4];
						TS.str_cha_alpha[out_pri_set] =  dat[i+5];

						out_pri = out_pri-1;

						
					}
				}
			}

			// Returns the TS it wrote into, so the caller can take the result from the return
			// value.
			return TS;
		}
		// ------------------------------------------------------------------------------------------	
		// 前面に配置する立ち絵取得
		static void GetTS_FrontCharaPart(int file,int line,string[] dat,int in_pri,int in_pri_set,out int out_pri,out int out_pri_set)
		{
			// The out values pass through; only out_pri changes, by one per filled slot.
			out_pri     = in_pri;
			out_pri_set = in_pri_set;

			// 前面立ち絵取得
			for(int i=31;i<156;i+=6){
				// Qualifies when the slot has no priority but does name a picture, and i%18==13
				// holds. Within the loop that is only the first slot of each 18-column group: 31,
				// 49, 67, 85, 103, 121 and 139, which map to x 1 to 7 (for example, i=85 gives 4).
				// Depth is always 1.
				if(dat[i]=="" && dat[i+1]!="" && i % 18 == 13){

					// 解像度依存の立ち絵左右位置取得
					if(i>=31 && i<=48){TS[file][line].int_cha_posx[out_pri] =  1;}
					else if(i>=49 && i<=66){TS[file][line].int_cha_posx[out_pri] =  2;}
					else if(i>=67 && i<=84){TS[file][line].int_cha_posx[out_pri] =  3;}
					else if(i>=85 && i<=102){TS[file][line].int_cha_posx[out_pri] =  4;}
					else if(i>=103 && i<=120){TS[file][line].int_cha_posx[out_pri] =  5;}
					else if(i>=119 && i<=138){TS[file][line].int_cha_posx[out_pri] =  6;}
					else if(i>=139 && i<=156){TS[file][line].int_cha_posx[out_pri] =  7;}
					else {TS[file][line].int_cha_posx[out_pri_set] = 0;}
					
					// 解像度非依存の立ち絵前後位置取得
					TS[file][line].int_cha_posz[out_pri] = 1;

					// Entries are written at out_pri and the counter then decreases, so slots fill
					// descending indices in column order. A counter that falls below zero makes
					// the next write throw IndexOutOfRangeException.
					TS[file][line].str_cha_pic[out_pri]		  =  dat[i+1];
					TS[file][line].str_cha_col[out_pri]		  =  dat[i+2];
					TS[file][line].str_cha_eff[out_pri]		  =  dat[i+3];
					TS[file][line].str_cha_spd[out_pri]		  =  dat[i+4];
					TS[file][line].str_cha_alpha[out_pri]	  =  dat[i+5];
					out_pri = out_pri-1;
				}
			}

			return;
		}
		// 前面に配置する立ち絵取得
		static TimeSheet GetTS_FrontCharaPart(TimeSheet TS,string[] dat,int in_pri,int in_pri_set,out int out_pri,out int out_pri_set)
		{
			// Same as the static-TS overload above, but operating on and returning the TS
			// argument.
			out_pri     = in_pri;
			out_pri_set = in_pri_set;

			// 前面立ち絵取得
			for(int i=31;i<156;i+=6){
				// As above, this matches only priority-free slots at columns 31, 49, …, 139.
				if(dat[i]=="" && dat[i+1]!="" && i % 18 == 13	){

					// 解像度依存の立ち絵左右位置取得
					if(i>=31 && i<=48){TS.int_cha_posx[out_pri] =  1;}
					else if(i>=49 && i<=66){TS.int_cha_posx[out_pri] =  2;}
					else if(i>=67 && i<=84){TS.int_cha_posx[out_pri] =  3;}
					else if(i>=85 && i<=102){TS.int_cha_posx[out_pri] =  4;}
					else if(i>=103 && i<=120){TS.int_cha_posx[out_pri] =  5;}
					else if(i>=119 && i<=138){TS.int_cha_posx[out_pri] =  6;}
					else if(i>=139 && i<=156){TS.int_cha_posx[out_pri] =  7;}
					else {TS.int_cha_posx[out_pri_set] = 0;}
					
					// 解像度非依存の立ち絵前後位置取得
					TS.int_cha_posz[out_pri] = 1;

					TS.str_cha_pic[out_pri]		 =  dat[i+1];
					TS.str_cha_col[out_pri]		 =  dat[i+2];
					TS.str_cha_eff[out_pri]		 =  dat[i+3];
					TS.str_cha_spd[out_pri]		 =  dat[i+4];
					TS.str_cha_alpha[out_pri]	 =  dat[i+5];
					out_pri = out_pri-1;
				}
			}

			return TS;
		}
		// ------------------------------------------------------------------------------------------	
		// 中央に配置する立ち絵取得
		static void GetTS_MiddleCharaPart(int file,int line,string[] dat,int in_pri,int in_pri_set,out int out_pri,out int out_pri_set)
		{
			// Fills the left edge, then the middle slot of each group, then the right edge, so
			// indices descend from left to right.
			out_pri     = in_pri;
			out_pri_set = in_pri_set;

			// 左
			if(dat[19]=="" && dat[20]!=""){

				// A fixed left slot at columns 19 to 24 with no priority number gets x 1 and depth
				// 2.
				TS[file][line].int_cha_posx[out_pri] =   1;
				TS[file][line].int_cha_posz[out_pri] =   2;
				TS[file][line].str_cha_pic[out_pri]  =  dat[20];
				TS[file][line].str_cha_col[out_pri]  =  dat[21];
				TS[file][line].str_cha_eff[out_pri]  =  dat[22];
				TS[file][line].str_cha_spd[out_pri]  =  dat[23];
				TS[file][line].str_cha_alpha[out_pri] =  dat[24];
				out_pri = out_pri-1;
			}

			// 中央立ち絵取得
			for(int i=31;i<156;i+=6){
				// i%18==1 selects columns 37, 55, 73, 91, 109, 127 and 145, which map to x 2 to 8
				// with depth 2.
				if(dat[i]=="" && dat[i+1]!="" && i % 18 == 1){

					// 解像度依存の立ち絵左右位置取得
					if(i>=31 && i<=48){TS[file][line].int_cha_posx[out_pri] =  2;}
					else if(i>=49 && i<=66){TS[file][line].int_cha_posx[out_pri] =  3;}
					else if(i>=67 && i<=84){TS[file][line].int_cha_posx[out_pri] =  4;}
					else if(i>=85 && i<=102){TS[file][line].int_cha_posx[out_pri] =  5;}
					else if(i>=103 && i<=120){TS[file][line].int_cha_posx[out_pri] =  6;}
					else if(i>=121 && i<=138){TS[file][line].int_cha_posx[out_pri] =  7;}
					else if(i>=139 && i<=156){TS[file][line].int_cha_posx[out_pri] =  8;}
					else {TS[file][line].int_cha_posx[out_pri_set] = 0;}
					
					// 解像度非依存の立ち絵前後位置取得
					TS[file][line].int_cha_posz[out_pri] = 2;

					// The same five fields are copied from the columns after the empty priority
					// column.
					TS[file][line].str_cha_pic[out_pri]		  =  dat[i+1];
					TS[file][line].str_cha_col[out_pri]		  =  dat[i+2];
					TS[file][line].str_cha_eff[out_pri]		  =  dat[i+3];
					TS[file][line].str_cha_spd[out_pri]		  =  dat[i+4];
					TS[file][line].str_cha_alpha[out_pri]	  =  dat[i+5];

					out_pri = out_pri-1;
				}
			}

			// 右
			if(dat[157]=="" && dat[158]!=""){

				// A fixed right slot at columns 157 to 162 gets x 9 and depth 2, the value the
				// popup function also produces for column 157.
				TS[file][line].int_cha_posx[out_pri] =   9;
				TS[file][line].int_cha_posz[out_pri] =   2;
				TS[file][line].str_cha_pic[out_pri]  =  dat[158];
				TS[file][line].str_cha_col[out_pri]  =  dat[159];
				TS[file][line].str_cha_eff[out_pri]  =  dat[160];
				TS[file][line].str_cha_spd[out_pri]  =  dat[161];
				TS[file][line].str_cha_alpha[out_pri] =  dat[162];
				out_pri = out_pri-1;
			}


			return;
		}
		// 中央に配置する立ち絵取得
		static TimeSheet GetTS_MiddleCharaPart(TimeSheet TS,string[] dat,int in_pri,int in_pri_set,out int out_pri,out int out_pri_set)
		{
			// Same left, middle and right sequence as the static-TS overload, applied to the TS
			// argument.
			out_pri     = in_pri;
			out_pri_set = in_pri_set;

			// 左
			if(dat[19]=="" && dat[20]!=""){

				TS.int_cha_posx[out_pri] = 1;
				TS.int_cha_posz[out_pri] = 2;
				TS.str_cha_pic[out_pri]  =  dat[20];
				TS.str_cha_col[out_pri]  =  dat[21];
				TS.str_cha_eff[out_pri]  =  dat[22];
				TS.str_cha_spd[out_pri]  =  dat[23];
				TS.str_cha_alpha[out_pri] =  dat[24];
				out_pri = out_pri-1;
			}

			// 中央立ち絵取得
			for(int i=31;i<156;i+=6){
				// As above, this matches only columns 37, 55, …, 145.
				if(dat[i]=="" && dat[i+1]!="" && i % 18 == 1){

					// 解像度依存の立ち絵左右位置取得
					if(i>=31 && i<=48){TS.int_cha_posx[out_pri] =  2;}
					else if(i>=49 && i<=66){TS.int_cha_posx[out_pri] =  3;}
					else if(i>=67 && i<=84){TS.int_cha_posx[out_pri] =  4;}
					else if(i>=85 && i<=102){TS.int_cha_posx[out_pri] =  5;}
					else if(i>=103 && i<=120){TS.int_cha_posx[out_pri] =  6;}
					else if(i>=121 && i<=138){TS.int_cha_posx[out_pri] =  7;}
					else if(i>=139 && i<=156){TS.int_cha_posx[out_pri] =  8;}
					else {TS.int_cha_posx[out_pri_set] = 0;}
					
					// 解像度非依存の立ち絵前後位置取得
					TS.int_cha_posz[out_pri] = 2;

					TS.str_cha_pic[out_pri]		 =  dat[i+1];
					TS.str_cha_col[out_pri]		 =  dat[i+2];
					TS.str_cha_eff[out_pri]		 =  dat[i+3];
					TS.str_cha_spd[out_pri]		 =  dat[i+4];
					TS.str_cha_alpha[out_pri]	 =  dat[i+5];
					out_pri = out_pri-1;
				}
			}

			// 右
			if(dat[157]=="" && dat[158]!=""){

				TS.int_cha_posx[out_pri] =   9;
				TS.int_cha_posz[out_pri] =   2;
				TS.str_cha_pic[out_pri]  =  dat[158];
				TS.str_cha_col[out_pri]  =  dat[159];
				TS.str_cha_eff[out_pri]  =  dat[160];
				TS.str_cha_spd[out_pri]  =  dat[161];
				TS.str_cha_alpha[out_pri] =  dat[162];
				out_pri = out_pri-1;
			}


			return TS;
		}
		// ------------------------------------------------------------------------------------------	
		// 背景に配置する立ち絵取得
		static void GetTS_BackCharaPart(int file,int line,string[] dat,int in_pri,int in_pri_set,out int out_pri,out int out_pri_set)
		{
			// Fills the left-outer and left-inner slots, then the back slot of each group, then
			// the right-inner and right-outer slots, all at depth 3.
			out_pri     = in_pri;
			out_pri_set = in_pri_set;

			// 左２
			if(dat[13]=="" && dat[14]!=""){
				// Columns 13 to 18 make the outermost left slot, x 1.
				TS[file][line].int_cha_posx[out_pri] =   1;
				TS[file][line].int_cha_posz[out_pri] =   3;
				TS[file][line].str_cha_pic[out_pri]  =  dat[14];
				TS[file][line].str_cha_col[out_pri]  =  dat[15];
				TS[file][line].str_cha_eff[out_pri]  =  dat[16];
				TS[file][line].str_cha_spd[out_pri]  =  dat[17];
				TS[file][line].str_cha_alpha[out_pri] =  dat[18];
				out_pri = out_pri-1;
			}
			// 左１
			if(dat[25]=="" && dat[26]!=""){

				// Columns 25 to 30 give x 2.
				TS[file][line].int_cha_posx[out_pri] =  2;
				TS[file][line].int_cha_posz[out_pri] =  3;
				TS[file][line].str_cha_pic[out_pri]  =  dat[26];
				TS[file][line].str_cha_col[out_pri]  =  dat[27];
				TS[file][line].str_cha_eff[out_pri]  =  dat[28];
				TS[file][line].str_cha_spd[out_pri]  =  dat[29];
				TS[file][line].str_cha_alpha[out_pri] =  dat[30];
				out_pri = out_pri-1;
			}


			// 背景立ち絵取得 
			for(int i=31;i<156;i+=6){
				// i%18==7 selects columns 43, 61, 79, 97, 115, 133 and 151, which map to x 3 to 9.
				if(dat[i]=="" && dat[i+1]!="" && i % 18 == 7){

					// 解像度依存の立ち絵左右位置取得 
					if(i>=31 && i<=48){TS[file][line].int_cha_posx[out_pri] =  3;}
					else if(i>=49 && i<=66){TS[file][line].int_cha_posx[out_pri] =  4;}
					else if(i>=67 && i<=84){TS[file][line].int_cha_posx[out_pri] =  5;}
					else if(i>=85 && i<=102){TS[file][line].int_cha_posx[out_pri] =  6;}
					else if(i>=103 && i<=120){TS[file][line].int_cha_posx[out_pri] =  7;}
					else if(i>=121 && i<=138){TS[file][line].int_cha_posx[out_pri] =  8;}
					else if(i>=137 && i<=156){TS[file][line].int_cha_posx[out_pri] =  9;}
					else {TS[file][line].int_cha_posx[out_pri] = 0;}

					// 解像度非依存の立ち絵前後位置取得
					TS[file][line].int_cha_posz[out_pri] = 3;

					TS[file][line].str_cha_pic[out_pri]		 =  dat[i+1];
					TS[file][line].str_cha_col[out_pri]		 =  dat[i+2];
					TS[file][line].str_cha_eff[out_pri]		 =  dat[i+3];
					TS[file][line].str_cha_spd[out_pri]		 =  dat[i+4];
					TS[file][line].str_cha_alpha[out_pri]	 =  dat[i+5];
					out_pri = out_pri-1;
				}
			}

			// 右１
			if(dat[163]=="" && dat[164]!=""){
				
				// Columns 163 to 168 give x 10.
				TS[file][line].int_cha_posx[out_pri] =  10;
				TS[file][line].int_cha_posz[out_pri] =   3;
				TS[file][line].str_cha_pic[out_pri]  =  dat[164];
				TS[file][line].str_cha_col[out_pri]  =  dat[165];
				TS[file][line].str_cha_eff[out_pri]  =  dat[166];
				TS[file][line].str_cha_spd[out_pri]  =  dat[167];
				TS[file][line].str_cha_alpha[out_pri] =  dat[168];
				out_pri = out_pri-1;
			}
			// 右２
			if(dat[169]=="" && dat[170]!=""){

				// Columns 169 to 174 give x 11. Column 174 is the last character column before the
				// background columns.
				TS[file][line].int_cha_posx[out_pri] =  11;
				TS[file][line].int_cha_posz[out_pri] =   3;
				TS[file][line].str_cha_pic[out_pri]  =  dat[170];
				TS[file][line].str_cha_col[out_pri]  =  dat[171];
				TS[file][line].str_cha_eff[out_pri]  =  dat[172];
				TS[file][line].str_cha_spd[out_pri]  =  dat[173];
				TS[file][line].str_cha_alpha[out_pri] =  dat[174];
				out_pri = out_pri-1;
			}
		}

		// 背景に配置する立ち絵取得
		static TimeSheet GetTS_BackCharaPart(TimeSheet TS,string[] dat,int in_pri,int in_pri_set,out int out_pri,out int out_pri_set)
		{
			// Same order and columns as the static-TS overload, writing into and returning the TS
			// argument.
			out_pri     = in_pri;
			out_pri_set = in_pri_set;

			// 左２
			if(dat[13]=="" && dat[14]!=""){
				TS.int_cha_posx[out_pri] =   1;
				TS.int_cha_posz[out_pri] =   3;
				TS.str_cha_pic[out_pri]  =  dat[14];
				TS.str_cha_col[out_pri]  =  dat[15];
				TS.str_cha_eff[out_pri]  =  dat[16];
				TS.str_cha_spd[out_pri]  =  dat[17];
				TS.str_cha_alpha[out_pri] =  dat[18];
				out_pri = out_pri-1;
			}


			// 左１
			if(dat[25]=="" && dat[26]!=""){

				TS.int_cha_posx[out_pri] =  2;
				TS.int_cha_posz[out_pri] =  3;
				TS.str_cha_pic[out_pri]  =  dat[26];
				TS.str_cha_col[out_pri]  =  dat[27];
				TS.str_cha_eff[out_pri]  =  dat[28];
				TS.str_cha_spd[out_pri]  =  dat[29];
				TS.str_cha_alpha[out_pri] =  dat[30];
				out_pri = out_pri-1;
			}


			// 背景立ち絵取得 
			for(int i=31;i<156;i+=6){
				// As above, this matches only columns 43, 61, …, 151.
				if(dat[i]=="" && dat[i+1]!="" && i % 18 == 7){

					// 解像度依存の立ち絵左右位置取得 
					if(i>=31 && i<=48){TS.int_cha_posx[out_pri] =  3;}
					else if(i>=49 && i<=66){TS.int_cha_posx[out_pri] =  4;}
					else if(i>=67 && i<=84){TS.int_cha_posx[out_pri] =  5;}
					else if(i>=85 && i<=102){TS.int_cha_posx[out_pri] =  6;}
					else if(i>=103 && i<=120){TS.int_cha_posx[out_pri] =  7;}
					else if(i>=121 && i<=138){TS.int_cha_posx[out_pri] =  8;}
					else if(i>=137 && i<=156){TS.int_cha_posx[out_pri] =  9;}
					else {TS.int_cha_posx[out_pri] = 0;}

					// 解像度非依存の立ち絵前後位置取得
					TS.int_cha_posz[out_pri] = 3;

					TS.str_cha_pic[out_pri]		 =  dat[i+1];
					TS.str_cha_col[out_pri]		 =  dat[i+2];
					TS.str_cha_eff[out_pri]		 =  dat[i+3];
					TS.str_cha_spd[out_pri]		 =  dat[i+4];
					TS.str_cha_alpha[out_pri]	 =  dat[i+5];
					out_pri = out_pri-1;
				}
			}

			// 右１
			if(dat[163]=="" && dat[164]!=""){
				
				TS.int_cha_posx[out_pri] =  10;
				TS.int_cha_posz[out_pri] =   3;
				TS.str_cha_pic[out_pri]  =  dat[164];
				TS.str_cha_col[out_pri]  =  dat[165];
				TS.str_cha_eff[out_pri]  =  dat[166];
				TS.str_cha_spd[out_pri]  =  dat[167];
				TS.str_cha_alpha[out_pri] =  dat[168];
				out_pri = out_pri-1;
			}
			// 右２
			if(dat[169]=="" && dat[170]!=""){

				TS.int_cha_posx[out_pri] =  11;
				TS.int_cha_posz[out_pri] =   3;
				TS.str_cha_pic[out_pri]  =  dat[170];
				TS.str_cha_col[out_pri]  =  dat[171];
				TS.str_cha_eff[out_pri]  =  dat[172];
				TS.str_cha_spd[out_pri]  =  dat[173];
				TS.str_cha_alpha[out_pri] =  dat[174];
				out_pri = out_pri-1;
			}
			return TS;
		}
		// ------------------------------------------------------------------------------------------	
		// BGIをコピー
		static void GetTS_BGIPart(int file,int line,string[] dat)
		{
			// The background image uses columns 175 to 178: picture, col, same-image effect and
			// change effect.
			TS[file][line].str_bgi_pic		= dat[175];
			TS[file][line].str_bgi_col		= dat[176];
			TS[file][line].str_bgi_same_eff	= dat[177];
			TS[file][line].str_bgi_chng_eff	= dat[178];
		}
		// BGIをコピー
		static TimeSheet GetTS_BGIPart(TimeSheet TS,string[] dat)
		{
			// The same four background columns, stored on the TS argument.
			TS.str_bgi_pic		= dat[175];
			TS.str_bgi_col		= dat[176];
			TS.str_bgi_same_eff = dat[177];
			TS.str_bgi_chng_eff = dat[178];
			return TS;
		}
		// ------------------------------------------------------------------------------------------	
		// 音声をコピー
		static void GetTS_SndPart(int file,int line,string[] dat)
		{
			// bgm
			TS[file][line].str_bgm	 	=  dat[179];
			// The BGM name, col and effect come from columns 179, 180 and 181.
			TS[file][line].str_bgm_col	=  dat[180];
			TS[file][line].str_bgm_eff	=  dat[181];


			// se
			int i=0;
			int j=0;
			// Sound effects are read as pairs. Entry i takes its name from 182+2i and its col from
			// 183+2i, so five entries would read columns 182 to 191, stopping just before column
			// 192.
			for(;i<TS[file][line].str_se.Length;i++,j+=2){
				TS[file][line].str_se[i]		=  dat[182+j];
				TS[file][line].str_se_col[i]	=  dat[183+j];
			}
			// Effects are cleared first, so entries not named in column 192 end up empty instead
			// of keeping earlier values.
			for(i=0;i<TS[file][line].str_se_eff.Length;i++){
				TS[file][line].str_se_eff[i] = "";
			}

			// se_effectの配列を生成
			string[] STR = new string[5];
			
			// Column 192 holds space-separated tokens that assign effects to entries.
			STR = dat[192].Split(' ');
			for(i=0;i<STR.Length;i++){
				string[] STR2 = new string[2];
				
				STR2 = STR[i].Split(':');
				
				// Each token is "n:value" with n counted from 1, so "3:abc" stores "abc" at index
				// 2. Tokens with no colon or more than one are skipped, as is the single empty
				// token from an empty column. An n outside the array throws
				// IndexOutOfRangeException, and non-numeric n throws FormatException.
				if(STR2.Length == 2){
					int	num = Convert.ToInt16(STR2[0])-1;
					TS[file][line].str_se_eff[num] = STR2[1];
				}
			}
		}
		// 音声をコピー
		static TimeSheet GetTS_SndPart(TimeSheet TS,string[] dat)
		{
			// bgm
			TS.str_bgm	 	=  dat[179];
			TS.str_bgm_col	=  dat[180];
			TS.str_bgm_eff	=  dat[181];


			// se
			int i=0;
			int j=0;
			// Same pairwise layout as above: entry i reads columns 182+2i and 183+2i.
			for(;i<TS.str_se.Length;i++,j+=2){
				TS.str_se[i]		=  dat[182+j];
				TS.str_se_col[i]	=  dat[183+j];
			}
			for(i=0;i<TS.str_se_eff.Length;i++){
				TS.str_se_eff[i] = "";
			}

			// se_effectの配列を生成
			string[] STR = new string[5];
			
			STR = dat[192].Split(' ');
			for(i=0;i<STR.Length;i++){
				string[] STR2 = new string[2];
				
				STR2 = STR[i].Split(':');
				
				// Same "n:value" parsing with a 1-based n as the overload above.
				if(STR2.Length == 2){
					int	num = Convert.ToInt16(STR2[0])-1;
					TS.str_se_eff[num] = STR2[1];
				}
			}


			return TS;
		}
		// ------------------------------------------------------------------------------------------	
		// 選択肢列の残りをコピー
		static void GetTS_SelPart(int file,int line,string[] dat)
		{
			// The selection count, pass condition, pass-condition change and next timesheet name
			// come from columns 193 to 196, the last columns read from a row.
			TS[file][line].str_select_num	   =  dat[193];
			TS[file][line].str_pass_cond	   =  dat[194];
			TS[file][line].str_pass_cond_chng  =  dat[195];
			TS[file][line].str_next_ts_name	   =  dat[196];
		}
		// 選択肢列の残りをコピー
		static TimeSheet GetTS_SelPart(TimeSheet TS,string[] dat)
		{
			// The same four selection columns, stored on the TS argument.
			TS.str_select_num	  =  dat[193];
			TS.str_pass_cond	  =  dat[194];
			TS.str_pass_cond_chng =  dat[195];
			TS.str_next_ts_name	  =  dat[196];
			return TS;
		}
		// ------------------------------
		// サンプルテクスチャの読み込み
		static int LoadDummyImg()
		{
			int ret = 0;
			int i=0;

			// ------------------------------
			// 画像を読み込むのに必要な配列数の確保
			// ------------------------------
			DX.tex_sys = new Texture[1000];
			DX.tex_cha = new Texture[900];
			DX.tex_bgi = new Texture[100];


			// ------------------------------
			// 処理数確保
			// ------------------------------
			int_dummy_sys_cnt = 2;
			// Counts and number arrays for the placeholder textures; the loop below works only
			// through the sys entries.
			int_dummy_sys_no =  new int[int_dummy_sys_cnt];
			int_dummy_bgi_cnt = 1;
			int_dummy_bgi_no =  new int[int_dummy_bgi_cnt];
			int_dummy_cha_cnt = 2;
			int_dummy_cha_no =  new int[int_dummy_cha_cnt];


			// ------------------------------
			// テクスチャ番号の確保
			// ------------------------------
			int_dummy_sys_no[0] = 999;
			// Placeholder numbers take the last indices of each array: 999 and 998 of 1000, 99 of
			// 100, and 898 and 899 of 900.
			int_dummy_sys_no[1] = 998;
			int_dummy_bgi_no[0] = 99;
			int_dummy_cha_no[0] = 898;
			int_dummy_cha_no[1] = 899;

		
	
			// ==================================================================================
			// sys読込開始
			for(int j=0;j<int_dummy_sys_cnt;j++){
				// i is reset on every pass and passed as the second argument of LoadImageFile.
				i=0;
				// ファイルとパス定義
				string Filepath = "./objects/sys00/sys03/";
				// The file name is looked up in str_use_tex_sys by texture number, passed through
				// ConvName_OtoN, and given a .bin suffix.
				string Filename = ConvName_OtoN(str_use_tex_sys[int_dummy_sys_no[j]]) + ".bin";

				// パス存在チェック
				if (! Directory.Exists(Filepath)){
					// The loop stops at the first failure: -1 if the directory is missing, -2 if
					// the file is missing, -3 if the loader returns a negative value. Later
					// entries are not tried, and 0 is returned when all succeed.
					ret = -1;break;
				}

				// ファイル存在チェック
				if(! File.Exists(Filepath+ Filename)){
					ret = -2;break;
				}

				// 読込開始
				if(DX.LoadImageFile(int_dummy_sys_no[j],i,Filename) < 0){
					ret = -3;break;
				}
			}
		
			// sys読込終了
			// ==================================================================================
			
			
			return ret;
		}

		// サンプルサウンドの読み込み
		static int LoadDummySound()
		{
			int ret = 0;


			// ------------------------------
			// サウンドを読み込むのに必要な配列数の確保
			// ------------------------------
			DX.bgm_eff = new string[50];
			DX.se_eff = new string[100];
			DX.bgm_play = new bool[50];
			DX.se_play = new bool[100];
			
			// The BGM arrays hold 50 entries and the SE arrays 100, parallel to the effect,
			// play-flag and kept-effect arrays allocated with them.
			DX.bgm    = new Audio[50];
			DX.se     = new Audio[100];
			DX.bgm_eff_keep = new string[50];
			

			// ------------------------------
			// 処理数確保
			// ------------------------------
			int_dummy_bgm_cnt = 1;
			int_dummy_bgm_no =  new int[int_dummy_bgm_cnt];
			int_dummy_se_cnt  = 1;
			int_dummy_se_no  =  new int[int_dummy_se_cnt];


			// ------------------------------
			// サウンド番号の確保
			// ------------------------------
			int_dummy_bgm_no[0] = 49;
			// As with the textures, the placeholder numbers are the last indices, 49 and 99.
			// Nothing here can fail, so ret is returned as 0.
			int_dummy_se_no[0] = 99;



			return ret;
		}







		// ------------------------------
		// イベントキャッチ用の関数
		// ------------------------------


		static void CreateEvent()
		{
			//キー入力関係のイベントを登録する
			MainForm.KeyDown +=new System.Windows.Forms.KeyEventHandler(KeyDown);
			// The key handlers are attached to MainForm, so they fire only while its messages are
			// pumped.
			MainForm.KeyUp   +=new System.Windows.Forms.KeyEventHandler(KeyUp);

			// mouse入力関係のイベントを登録する
			MainForm.MouseDown += new System.Windows.Forms.MouseEventHandler(ClickDown);
			MainForm.MouseUp   += new System.Windows.Forms.MouseEventHandler(ClickUp);
			// The mouse handlers record button state and wheel direction into flag arrays read by
			// the main loop.
			MainForm.MouseWheel += new System.Windows.Forms.MouseEventHandler(SpinWheel);


			// doworkイベント登録  
			BGwork.DoWork +=new System.ComponentModel.DoWorkEventHandler(BGwork_DoWork);

		}
		
		
		// キー入力 
        static void KeyDown(object sender,System.Windows.Forms.KeyEventArgs e)
		{
			// The key code is used directly as an index; codes at or beyond the length of flg_keys
			// are ignored.
			if( (int)e.KeyCode < flg_keys.Length){
				flg_keys[(int)e.KeyCode] = true;
			}
			// Return and Escape are marked SuppressKeyPress, which stops the KeyPress event for
			// them and keeps the form's controls from handling the keystroke.
			if(e.KeyCode	== System.Windows.Forms.Keys.Return || e.KeyCode == System.Windows.Forms.Keys.Escape ){
				e.SuppressKeyPress = true;
			}
			return;
		}
		static void KeyUp(object sender,System.Windows.Forms.KeyEventArgs e)
		{
			if( (int)e.KeyCode < flg_keys.Length){
				// On release, both the pressed flag and the flg_keyskeep flag are cleared, so both
				// read false until the next press.
				flg_keys[(int)e.KeyCode] = false;
				flg_keyskeep[(int)e.KeyCode] = false;
			}
			return;
		}

		// マウス入力 
		static void ClickDown(object sender,System.Windows.Forms.MouseEventArgs e){
			// Left, right and middle map to indices 0, 1 and 2; other buttons leave the flags
			// untouched.
			switch(e.Button){
				case System.Windows.Forms.MouseButtons.Left:
					flg_click[0] = true;
					break;
				case System.Windows.Forms.MouseButtons.Right:
					flg_click[1] = true;
					break;
				case System.Windows.Forms.MouseButtons.Middle:
					flg_click[2] = true;
					break;
			}
			return;
		}
		static void ClickUp(object sender,System.Windows.Forms.MouseEventArgs e){
			switch(e.Button){
				case System.Windows.Forms.MouseButtons.Left:
					// On release, the keep flag for the button is cleared along with its pressed
					// flag.
					flg_click[0] = false;
					flg_clickkeep[0] = false;
					break;
				case System.Windows.Forms.MouseButtons.Right:
					flg_click[1] = false;
					flg_clickkeep[1] = false;
					break;
				case System.Windows.Forms.MouseButtons.Middle:
					flg_click[2] = false;
					flg_clickkeep[2] = false;
					break;
			}
			return;
		}
		static void SpinWheel(object sender,System.Windows.Forms.MouseEventArgs e){
			//ホイールを上にスクロール
			if(e.Delta > 0){
				flg_wheel[0] = true;
			}
			//ホイールを下にスクロール
			else if(e.Delta < 0){
				flg_wheel[1] = true;
			}
			return;
		}



		// メイン関数
		[STAThread]
        static void Main()
        {

			// =================================================
			// 変数初期化 
			// =================================================	
			InitializeVariable();


			// =================================================
			// メインループ 
			// =================================================		
			do{
				// ------------------------------
				// Execute条件チェック
				// ------------------------------
				if(flg_double) CheckExecuteProcDbl();
				else           CheckExecuteProcDec();


				// When flg_skip_quick is set the pass does nothing. DoEvents is not called either,
				// so input flags are not refreshed until a pass takes the other branch.
				if(flg_skip_quick){
					
				}
				// ------------------------------
				// メインの処理
				// ------------------------------
				else{
					// 初期化
					if(int_state >= 0 && int_state <= 99){		
						// While int_state is between 0 and 99, each pass runs ProcInit and then
						// DrawInit.
						ProcInit();
						DrawInit();
					}
					// 実行中
					else if(int_state >= 100 && int_state <= 899){
						// proc
						ProcMain();
						// While int_state is between 100 and 899, processing always runs; drawing
						// is skipped whenever flg_skip_delay is set.
						if(!flg_skip_delay)  DrawMain();
					}
					// 終了
					else {		
						// Any other state, including negative values and 900 to 999, runs ProcEnd;
						// only exactly 999 sets flg_dead and ends the loop after this pass.
						ProcEnd(); 
						// 完了
						if(int_state == 999){flg_dead = true;} 
					}
					// ホイールイベントの初期化
					if(flg_wheel[0]){flg_wheel[0] = false;}
					// Wheel flags are reset after processing, so one scroll is seen for a single
					// pass.
					if(flg_wheel[1]){flg_wheel[1] = false;}

					// DoEvents pumps pending window messages on this thread, which is when the
					// input handlers above run, so the flags change only between passes.
					Application.DoEvents();



				}

			}while(!flg_dead);

		}
	}
}
