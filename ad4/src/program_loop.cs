/*
 * Advances the story when the reader asks for the next line. GetNextLine first lets EndEffect
 * finish any running effect, and only a call made once all effects are done moves on: to the next
 * line, the next page, another script, or the end of the script. EndDrawPage gates every page
 * change and refuses while a page-end text effect is pending, putting int_state into STATE_SKIP.
 * Leaving a script stops all sounds, drops every page array and picks the next state from
 * CheckUpdGlobalData.
 */
using System;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace ad4
{
	public partial class Program
	{
		//*===========================================================================================================*/
		//	送り処理																												 */
		//*===========================================================================================================*/
		private static void GetNextLine( int var_line )
		{
			int		int_loop;

			// Every call re-enables text drawing and marks that the page is past its first line,
			// before any branch runs.
			flg_draw_text	= true;
			flg_first_line	= false;

			if( DrawPagePass[int_draw_line].flg_txtwin )
				flg_draw_text_win	= true;

			// A call in STATE_SKIP while flg_end_eff_text_fo is still false, as EndDrawPage leaves
			// it when it refuses, sets the flag and returns int_state to STATE_220_LOOP_DRAW.
			if( int_state == (int)State.STATE_SKIP &
				!flg_end_eff_text_fo )
			{
				flg_end_eff_text_fo	= true;
				int_state			= (int)State.STATE_220_LOOP_DRAW;
			}

			//*---------------------------------------*/
			//*		効果表示終了済み(ページ)		*/
			//*---------------------------------------*/
			if( !EndEffect() )
			{
				// The read-ahead page lengths are subtracted and the lines passed on this page are
				// added. Example: int_read_line 50, DrawPageAll 10 lines, int_set_line 2 and
				// NextPage 5 lines give 50 - 10 + 3 - 5 = 38.
				int int_read_line_count = int_read_line - DrawPageAll.Length + int_set_line + 1;
				if ( NextPage != null ) int_read_line_count -= NextPage.Length;
				UpdGlobalData_Line( str_load_ep, int_read_line_count );
				// Indices outside the arrays, including negative ones, are skipped.
				if( DrawInfo.tex_bgi_num >= 0 &
					DrawInfo.tex_bgi_num < flg_transit_eve_app.Length )
				{
					flg_transit_eve_app[DrawInfo.tex_bgi_num]	= true;
				}

				if( DrawInfo.snd_bgm_num >= 0 &
					DrawInfo.snd_bgm_num < flg_transit_bgm_app.Length )
				{
					flg_transit_bgm_app[DrawInfo.snd_bgm_num]	= true;
				}

				//*---------------------------------------*/
				//*	置き換え文字列のts名があるとき		*/
				//*---------------------------------------*/
				if( DrawPagePass[int_draw_line].str_next_ts_name != "" &
					DrawPagePass[int_draw_line].str_next_ts_name != null )
				{
					if( EndDrawPage( var_line ) )
					{
						for( int_loop = 0; int_loop < DX.bgm.Length; int_loop++ )
							StopSound(0, int_loop);
						for( int_loop = 0; int_loop < DX.se.Length; int_loop++ )
							StopSound(1, int_loop);
						flg_skip_delay		= false;
						// CheckUpdGlobalData is called before the page arrays are dropped, and its
						// result picks the next state.
						bool	var_flg = CheckUpdGlobalData( );

						// Read before DrawPagePass is set to null on the lines below.
						str_load_ep			= DrawPagePass[int_draw_line].str_next_ts_name;
						PrevPage			= null;
						DrawPageAll			= null;
						DrawPagePass		= null;
						NextPage			= null;
						TransitPage			= null;
						// 後始末
						System.GC.Collect();
						GetUseMemory("ページ情報一括解放");

						int_state_keep		= (int)State.STATE_220_LOOP_DRAW;
						if( var_flg )
						{
							int_state			= (int)State.STATE_READ_TO_ANOTHER_TS_START;
							int_loop_wk			= 0;
						}
						else
						{
							int_state			= (int)State.STATE_READ_START;
						}
						CreateGlobalData( );
					}
				}
				else
				//*---------------------------------------*/
				//*	文末を越えたとき					*/
				//*---------------------------------------*/
				if( int_read_line + 1 - ( NextPage != null ? NextPage.Length : 0 ) - DrawPageAll.Length + ( int_set_line + 1 ) >= PlayTS.Length )
				{
					// With the example numbers the end test gives 50 + 1 - 5 - 10 + 3 = 39; once
					// that reaches PlayTS.Length, the script is finished.
					if( EndDrawPage( var_line ) )
					{
						for( int_loop = 0; int_loop < DX.bgm.Length; int_loop++ )
							StopSound(0, int_loop);
						for( int_loop = 0; int_loop < DX.se.Length; int_loop++ )
							StopSound(1, int_loop);
						bool	var_flg = CheckUpdGlobalData( );

						PrevPage			= null;
						DrawPageAll			= null;
						DrawPagePass		= null;
						NextPage			= null;
						TransitPage			= null;
						// 後始末
						System.GC.Collect();
						GetUseMemory("ページ情報一括解放");

						flg_skip_delay		= false;
						int_state_keep		= (int)State.STATE_220_LOOP_DRAW;
						if( var_flg )
						{
							int_state			= (int)State.STATE_END_OF_TS_START;
							int_loop_wk			= 0;
						}
						else
						{
							int_state			= (int)State.STATE_100_LOOP_MAIN;
						}
						CreateGlobalData( );
					}
				}
				else
				//*---------------------------------------*/
				//*	行の最後を越えたとき				*/
				//*---------------------------------------*/
				if( int_set_line + 1 >= DrawPagePass.Length )
				{
					// After the page's last line, the line counters restart at 0 and
					// STATE_210_READ_DRAW_START reads the next page.
					if( EndDrawPage( var_line ) )
					{
						int_draw_line		= 0;
						int_set_line		= 0;
						int_draw_next_mark	= 0;
						int_state_keep		= (int)State.STATE_220_LOOP_DRAW;
						int_state			= (int)State.STATE_210_READ_DRAW_START;
					}
				}
				else
				{
					// Same page: the finished line's variable changes are applied and the effect
					// flags cleared so the next line's effects run.
					SetChangeVariable( DrawPagePass[var_line].str_pass_cond_chng );
					flg_end_eff_bgi		= false;
					flg_end_eff_cha		= false;
					flg_end_eff_text	= false;
					flg_end_eff_se		= false;
					int_draw_char		= 0;
					int_draw_line		++;
					int_set_line		++;
					int_draw_next_mark	= 0;
					int_state_keep		= (int)State.STATE_220_LOOP_DRAW;
					int_state			= (int)State.STATE_211_READ_DRAW_NL;
				}
			}
		}

		private static void ShowAddMessage( )
		{
		}

		/// <summary>
		/// Returns true after forcing any unfinished background, character or text effect to its
		/// end, with the whole line shown at full alpha; the sound flag is left alone. It returns
		/// false only when all three effects were already done.
		/// </summary>
		private static bool EndEffect( )
		{
			bool	var_flg		= false;

			if( !flg_end_eff_bgi |
				!flg_end_eff_cha |
				!flg_end_eff_text )
			{
				int_draw_char		= DrawPagePass[int_draw_line].str_txt.Length;
				DrawInfo.alpha_text	= 255;
				int_text_alpha[int_draw_line] = DrawInfo.alpha_text;
				int_cycle_text_eff_stop	= 0;
				flg_end_eff_text_stop	= true;
				flg_end_eff_bgi		= true;
				flg_end_eff_cha		= true;
				flg_end_eff_text	= true;
				var_flg				= true;
			}

			return( var_flg );
		}
		//*===========================================================================================================*/
		//	ページ終了																												 */
		//*===========================================================================================================*/
		private static bool EndDrawPage( int var_line )
		{
			bool	var_flg		= false;

			//*---------------------------------------*/
			//*		全行終了時に文字エフェクトあり	*/
			//*---------------------------------------*/
			flg_end_eff_text_fo	= true;

			// Outside skip state, a page line with an FO, FA, CO or CA text effect blocks the
			// change; null lines are passed over.
			if( !(int_state_keep == (int)State.STATE_SKIP) )
			{
				for( int int_loop = 0; int_loop < DrawPagePass.Length; int_loop++ )
				{
					if( DrawPagePass[int_loop] == null ){}
					else
					if( DrawPagePass[int_loop].str_txt_eff == "FO" |
						DrawPagePass[int_loop].str_txt_eff == "FA" |
						DrawPagePass[int_loop].str_txt_eff == "CO" |
						DrawPagePass[int_loop].str_txt_eff == "CA" )
					{
						flg_end_eff_text_fo	= false;
					}
				}
			}
			//*---------------------------------------*/
			//*		全行終了時はover				*/
			//*---------------------------------------*/
			if( flg_end_eff_text_fo )
			{
				SetChangeVariable( DrawPagePass[var_line].str_pass_cond_chng );
				flg_end_eff_bgi		= false;
				flg_end_eff_cha		= false;
				flg_end_eff_text	= false;
				flg_end_eff_se		= false;

				//*---------------------------------------*/
				//*		ＦＯ用の文字フラグの扱い		*/
				//*---------------------------------------*/
				flg_text_fo		= new bool[DrawPageAll.Length];
				// The per-line text arrays are reallocated to DrawPageAll.Length and zeroed, so
				// the next page starts with no text drawn.
				int_text_alpha	= new int[DrawPageAll.Length];
				int_text_size	= new int[DrawPageAll.Length];
				InitializeArrayFlg( flg_text_fo, false, 0 );
				InitializeArrayInt( int_text_alpha, 0, 0 );
				InitializeArrayInt( int_text_size, 0, 0 );

				int_draw_char	= 0;
				var_flg			= true;
			}
			else
			{
				// Refused: nothing is torn down, the caller sees false and stays on the page, and
				// int_state becomes STATE_SKIP.
				int_state		= (int)State.STATE_SKIP;
			}

			return( var_flg );
		}
	}
}
