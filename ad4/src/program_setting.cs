/*
 * Runs one pass of the settings screen: it reads the pointer, hit-tests a five-row menu and the
 * options of the hovered row, then acts on at most one input event. Hover state lives in the
 * str_sel_config_* and int_sel_config_* fields, where -1 or an empty string means nothing is
 * hovered. A click or Enter applies whichever of these is set, while OK, Cancel, right-click and
 * Esc only change int_state. Arrow keys never change a setting directly: they move the system
 * cursor onto a target, and the next call's hit test turns that position into the new hover.
 * Switching to or from full screen rebuilds the Direct3D device and resizes the form.
 */
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace ad4
{
	public partial class Program
	{
		//*===========================================================================================================*/
		//	設定関連																												 */
		//*===========================================================================================================*/
		private static void InputSettingConfig( )
		{
			// var_win_x and var_win_y serve twice: var_win_y walks the menu rows during the hit
			// test, and both later hold the client-area point that an arrow key moves the cursor
			// to.
			int	var_win_x;
			int	var_win_y;
			// The font_* locals hold the screen layout: row y positions, x positions and widths of
			// option labels, and the OK and Cancel button boxes, all tested with inclusive bounds.
			int	font_title_posy;
			int	font_menu_screen_posy;
			int	font_menu_volume_posy;
			int	font_menu_text_sp_posy;
			int	font_menu_auto_sp_posy;
			int	font_menu_skip_posy;
			int	font_size_selmenu;
			int	font_size_text;
			int	font_screen_full_posx;
			int	font_screen_win_posx;
			int	font_screen_posy;
			int	font_volume_re1_posx;
			int	font_volume_re2_posx;
			int	font_volume_re3_posx;
			int	font_volume_re4_posx;
			int	font_volume_hi_posx;
			int	font_volume_lo_posx;
			int	font_volume_posy;
			int	font_text_sp_instant_posx;
			int	font_text_sp_posy;
			int	font_auto_sp_posy;
			int	font_skip_transit_posx;
			int	font_skip_all_posx;
			int	font_skip_posy;
			int	font_screen_full_width;
			int	font_screen_win_width;
			int	font_volume_re1_width;
			int	font_volume_re2_width;
			int	font_volume_re3_width;
			int	font_volume_re4_width;
			int	font_volume_hi_width;
			int	font_volume_lo_width;
			int	font_text_sp_instant_width;
			int	font_skip_transit_width;
			int	font_skip_all_width;
			int	font_ok_posx;
			int	font_cancel_posx;
			int	font_button_posy;
			int	font_ok_width;
			int	font_cancel_width;

			// Refreshes int_mouse_posx and int_mouse_posy, which every hit test below reads, so it
			// must run before them.
			GetPointerPosition( );

			// Layout is written in base coordinates and passed through ConvWinSize_ItoI, the same
			// conversion applied to the row step below, so rows and option boxes stay in one
			// coordinate space.
			font_title_posy			= ConvWinSize_ItoI( 130 );
			font_menu_screen_posy	= ConvWinSize_ItoI( 150 );
			font_menu_volume_posy	= ConvWinSize_ItoI( 250 );
			font_menu_text_sp_posy	= ConvWinSize_ItoI( 350 );
			font_menu_auto_sp_posy	= ConvWinSize_ItoI( 450 );
			font_menu_skip_posy		= ConvWinSize_ItoI( 550 );
			font_size_selmenu		= ConvWinSize_ItoI( 21 );
			font_size_text			= ConvWinSize_ItoI( 27 );
			font_screen_full_posx	= ConvWinSize_ItoI( 400 );
			font_screen_win_posx	= ConvWinSize_ItoI( 900 );
			font_screen_posy		= ConvWinSize_ItoI( 154 );
			font_volume_re1_posx	= ConvWinSize_ItoI( 592 );
			font_volume_re2_posx	= ConvWinSize_ItoI( 640 );
			font_volume_re3_posx	= ConvWinSize_ItoI( 700 );
			font_volume_re4_posx	= ConvWinSize_ItoI( 760 );
			font_volume_hi_posx		= ConvWinSize_ItoI( 820 );
			font_volume_lo_posx		= ConvWinSize_ItoI( 400 );
			font_volume_posy		= ConvWinSize_ItoI( 254 );
			font_text_sp_instant_posx	= ConvWinSize_ItoI( 880 );
			font_text_sp_posy		= ConvWinSize_ItoI( 354 );
			font_auto_sp_posy		= ConvWinSize_ItoI( 454 );
			font_skip_transit_posx	= ConvWinSize_ItoI( 400 );
			font_skip_all_posx		= ConvWinSize_ItoI( 940 );
			font_skip_posy			= ConvWinSize_ItoI( 554 );
			font_screen_full_width	= ConvWinSize_ItoI( 420 );
			font_screen_win_width	= ConvWinSize_ItoI( 241 );
			font_volume_re1_width	= ConvWinSize_ItoI( 11 );
			font_volume_re2_width	= ConvWinSize_ItoI( 41 );
			font_volume_re3_width	= ConvWinSize_ItoI( 41 );
			font_volume_re4_width	= ConvWinSize_ItoI( 41 );
			font_volume_hi_width	= ConvWinSize_ItoI( 41 );
			font_volume_lo_width	= ConvWinSize_ItoI( 160 );
			font_text_sp_instant_width	= ConvWinSize_ItoI( 120 );
			font_skip_transit_width	= ConvWinSize_ItoI( 457 );
			font_skip_all_width		= ConvWinSize_ItoI( 120 );
			// OK and Cancel share one button row below the menu.
			font_ok_posx			= ConvWinSize_ItoI( 830 );
			font_cancel_posx		= ConvWinSize_ItoI( 1000 );
			font_button_posy		= ConvWinSize_ItoI( 643 );
			font_ok_width			= ConvWinSize_ItoI( 126 );
			font_cancel_width		= ConvWinSize_ItoI( 177 );
			
			//*---------------------------------------*/
			//*		メニュー項目のあたり判定（左）	*/
			//*---------------------------------------*/
			var_win_y = font_menu_screen_posy;
			// Row index 0 to 4 maps to screen, volume, text_sp, auto_sp and skip, and a row is hit
			// when the pointer y lies within font_size_selmenu of its top, both ends included.
			// Example with unconverted values: y = 260 misses row 0 (150 to 171) and hits row 1
			// (250 to 271), so the menu becomes volume.
			for( int int_loop=0; int_loop < 5; int_loop++ )
			{
				if( int_mouse_posy >= var_win_y &
					int_mouse_posy <= var_win_y + font_size_selmenu )
				{
					// Each hit row keeps its own option hover and resets every other category to
					// empty or -1, so at most one category is ever set; the click and Enter chains
					// below depend on that to act on a single setting.
					if( int_loop == 0 )
					{
						str_sel_config_menu				= "screen";
						int_sel_config_volume			= -1;
						int_sel_config_text_sp			= -1;
						int_sel_config_auto_sp			= -1;
						str_sel_config_skip				= "";
					}
					else
					if( int_loop == 1 )
					{
						str_sel_config_menu				= "volume";
						str_sel_config_screen			= "";
						int_sel_config_text_sp			= -1;
						int_sel_config_auto_sp			= -1;
						str_sel_config_skip				= "";
					}
					else
					if( int_loop == 2 )
					{
						str_sel_config_menu				= "text_sp";
						str_sel_config_screen			= "";
						int_sel_config_volume			= -1;
						int_sel_config_auto_sp			= -1;
						str_sel_config_skip				= "";
					}
					else
					if( int_loop == 3 )
					{
						str_sel_config_menu				= "auto_sp";
						str_sel_config_screen			= "";
						int_sel_config_volume			= -1;
						int_sel_config_text_sp			= -1;
						str_sel_config_skip				= "";
					}
					else
					if( int_loop == 4 )
					{
						str_sel_config_menu				= "skip";
						str_sel_config_screen			= "";
						int_sel_config_volume			= -1;
						int_sel_config_text_sp			= -1;
						int_sel_config_auto_sp			= -1;
					}
					// Stops at the first hit so the else branch cannot clear the selection on a
					// later iteration.
					break;
				}
				else
				{
					// Reached only when the pointer misses all five rows, which includes the OK
					// and Cancel buttons below them; clearing every category lets the click chain
					// fall through to the OK and Cancel branches.
					if( int_loop == 4 )
					{
						str_sel_config_menu				= "";
						str_sel_config_screen			= "";
						int_sel_config_volume			= -1;
						int_sel_config_text_sp			= -1;
						int_sel_config_auto_sp			= -1;
						str_sel_config_skip				= "";
					}
				}

				// Row step, converted the same way as the row positions.
				var_win_y += ConvWinSize_ItoI( 100 );
			}
			//*---------------------------------------*/
			//*		内容あたり判定（右）			*/
			//*---------------------------------------*/
			if( str_sel_config_menu == "screen" )
			{
				// Only the options of the hovered row are tested.
				if( int_mouse_posx >= font_screen_full_posx &
					int_mouse_posx <= font_screen_full_posx + font_screen_full_width )
				{
					// The select sound plays only when the hover changes, not on every call while
					// the pointer rests on the same label; the same pattern repeats for every
					// option below.
					if( str_sel_config_screen != "full" )
						PlaySound(1,(int)SEWave.SE_SEL);
					str_sel_config_screen			= "full";
				}
				else
				if( int_mouse_posx >= font_screen_win_posx &
					int_mouse_posx <= font_screen_win_posx + font_screen_win_width )
				{
					if( str_sel_config_screen != "window" )
						PlaySound(1,(int)SEWave.SE_SEL);
					str_sel_config_screen			= "window";
				}
				else
				{
					// Clearing here means a click between or beside the two labels applies
					// nothing.
					str_sel_config_screen		= "";
				}
			}
			else
			if( str_sel_config_menu == "volume" )
			{
				// Slot 0 is the wide low label at the left; slots 1 to 5 are the re1 to re4 and hi
				// marks, each widened by half the gap to its neighbours so the slots meet without
				// holes. Example with unconverted values: the gap from re1 to re2 is 640 - (592 +
				// 11) = 37, half 18, so slot 1 covers 574 to 621 and slot 2 starts at 622; slot 2
				// ends at 681 + (700 - 681) / 2 = 690. The hi slot mirrors its left gap on the
				// right, ending at 870.
				if( int_mouse_posx >= font_volume_lo_posx &
					int_mouse_posx <= font_volume_lo_posx + font_volume_lo_width )
				{
					if( int_sel_config_volume != 0 )
						PlaySound(1,(int)SEWave.SE_SEL);
					int_sel_config_volume			= 0;
				}
				else
				if( int_mouse_posx >= font_volume_re1_posx - ( font_volume_re2_posx - (font_volume_re1_posx + font_volume_re1_width) ) / 2 &
					int_mouse_posx <= font_volume_re1_posx + font_volume_re1_width + ( font_volume_re2_posx - (font_volume_re1_posx + font_volume_re1_width) ) / 2 )
				{
					if( int_sel_config_volume != 1 )
						PlaySound(1,(int)SEWave.SE_SEL);
					int_sel_config_volume			= 1;
				}
				else
				if( int_mouse_posx >= font_volume_re2_posx - ( font_volume_re2_posx - (font_volume_re1_posx + font_volume_re1_width) ) / 2 &
					int_mouse_posx <= font_volume_re2_posx + font_volume_re2_width + ( font_volume_re3_posx - (font_volume_re2_posx + font_volume_re2_width) ) / 2 )
				{
					if( int_sel_config_volume != 2 )
						PlaySound(1,(int)SEWave.SE_SEL);
					int_sel_config_volume			= 2;
				}
				else
				if( int_mouse_posx >= font_volume_re3_posx - ( font_volume_re3_posx - (font_volume_re2_posx + font_volume_re2_width) ) / 2 &
					int_mouse_posx <= font_volume_re3_posx + font_volume_re3_width + ( font_volume_re4_posx - (font_volume_re3_posx + font_volume_re3_width) ) / 2 )
				{
					if( int_sel_config_volume != 3 )
						PlaySound(1,(int)SEWave.SE_SEL);
					int_sel_config_volume			= 3;
				}
				else
				if( int_mouse_posx >= font_volume_re4_posx - ( font_volume_re4_posx - (font_volume_re3_posx + font_volume_re3_width) ) / 2 &
					int_mouse_posx <= font_volume_re4_posx + font_volume_re4_width + ( font_volume_hi_posx - (font_volume_re4_posx + font_volume_re4_width) ) / 2 )
				{
					if( int_sel_config_volume != 4 )
						PlaySound(1,(int)SEWave.SE_SEL);
					int_sel_config_volume			= 4;
				}
				else
				if( int_mouse_posx >= font_volume_hi_posx - ( font_volume_hi_posx - (font_volume_re4_posx + font_volume_re4_width) ) / 2 &
					int_mouse_posx <= font_volume_hi_posx + font_volume_hi_width + ( font_volume_hi_posx - (font_volume_re4_posx + font_volume_re4_width) ) / 2 )
				{
					if( int_sel_config_volume != 5 )
						PlaySound(1,(int)SEWave.SE_SEL);
					int_sel_config_volume			= 5;
				}
				else
				{
					// -1 marks no slot hovered, so the click chain applies nothing for this row.
					int_sel_config_volume			= -1;
				}
			}
			else
			if( str_sel_config_menu == "text_sp" )
			{
				// Text speed reuses the volume slot boxes for values 1 to 5 and adds an instant
				// label to their right as value 0; with unconverted values the instant box spans
				// 880 to 1000, after the hi slot ends at 870, so the two never overlap.
				if( int_mouse_posx >= font_volume_re1_posx - ( font_volume_re2_posx - (font_volume_re1_posx + font_volume_re1_width) ) / 2 &
					int_mouse_posx <= font_volume_re1_posx + font_volume_re1_width + ( font_volume_re2_posx - (font_volume_re1_posx + font_volume_re1_width) ) / 2 )
				{
					if( int_sel_config_text_sp != 1 )
						PlaySound(1,(int)SEWave.SE_SEL);
					int_sel_config_text_sp			= 1;
				}
				else
				if( int_mouse_posx >= font_volume_re2_posx - ( font_volume_re2_posx - (font_volume_re1_posx + font_volume_re1_width) ) / 2 &
					int_mouse_posx <= font_volume_re2_posx + font_volume_re2_width + ( font_volume_re3_posx - (font_volume_re2_posx + font_volume_re2_width) ) / 2 )
				{
					if( int_sel_config_text_sp != 2 )
						PlaySound(1,(int)SEWave.SE_SEL);
					int_sel_config_text_sp			= 2;
				}
				else
				if( int_mouse_posx >= font_volume_re3_posx - ( font_volume_re3_posx - (font_volume_re2_posx + font_volume_re2_width) ) / 2 &
					int_mouse_posx <= font_volume_re3_posx + font_volume_re3_width + ( font_volume_re4_posx - (font_volume_re3_posx + font_volume_re3_width) ) / 2 )
				{
					if( int_sel_config_text_sp != 3 )
						PlaySound(1,(int)SEWave.SE_SEL);
					int_sel_config_text_sp			= 3;
				}
				else
				if( int_mouse_posx >= font_volume_re4_posx - ( font_volume_re4_posx - (font_volume_re3_posx + font_volume_re3_width) ) / 2 &
					int_mouse_posx <= font_volume_re4_posx + font_volume_re4_width + ( font_volume_hi_posx - (font_volume_re4_posx + font_volume_re4_width) ) / 2 )
				{
					if( int_sel_config_text_sp != 4 )
						PlaySound(1,(int)SEWave.SE_SEL);
					int_sel_config_text_sp			= 4;
				}
				else
				if( int_mouse_posx >= font_volume_hi_posx - ( font_volume_hi_posx - (font_volume_re4_posx + font_volume_re4_width) ) / 2 &
					int_mouse_posx <= font_volume_hi_posx + font_volume_hi_width + ( font_volume_hi_posx - (font_volume_re4_posx + font_volume_re4_width) ) / 2 )
				{
					if( int_sel_config_text_sp != 5 )
						PlaySound(1,(int)SEWave.SE_SEL);
					int_sel_config_text_sp			= 5;
				}
				else
				if( int_mouse_posx >= font_text_sp_instant_posx &
					int_mouse_posx <= font_text_sp_instant_posx + font_text_sp_instant_width )
				{
					// Tested after the numbered slots; since they never reach the instant box, the
					// order does not change the result.
					if( int_sel_config_text_sp != 0 )
						PlaySound(1,(int)SEWave.SE_SEL);
					int_sel_config_text_sp			= 0;
				}
				else
				{
					int_sel_config_text_sp			= -1;
				}
			}
			else
			if( str_sel_config_menu == "auto_sp" )
			{
				// Auto-advance wait uses the same five slots but has no value 0, so anything
				// outside them gives -1.
				if( int_mouse_posx >= font_volume_re1_posx - ( font_volume_re2_posx - (font_volume_re1_posx + font_volume_re1_width) ) / 2 &
					int_mouse_posx <= font_volume_re1_posx + font_volume_re1_width + ( font_volume_re2_posx - (font_volume_re1_posx + font_volume_re1_width) ) / 2 )
				{
					if( int_sel_config_auto_sp != 1 )
						PlaySound(1,(int)SEWave.SE_SEL);
					int_sel_config_auto_sp			= 1;
				}
				else
				if( int_mouse_posx >= font_volume_re2_posx - ( font_volume_re2_posx - (font_volume_re1_posx + font_volume_re1_width) ) / 2 &
					int_mouse_posx <= font_volume_re2_posx + font_volume_re2_width + ( font_volume_re3_posx - (font_volume_re2_posx + font_volume_re2_width) ) / 2 )
				{
					if( int_sel_config_auto_sp != 2 )
						PlaySound(1,(int)SEWave.SE_SEL);
					int_sel_config_auto_sp			= 2;
				}
				else
				if( int_mouse_posx >= font_volume_re3_posx - ( font_volume_re3_posx - (font_volume_re2_posx + font_volume_re2_width) ) / 2 &
					int_mouse_posx <= font_volume_re3_posx + font_volume_re3_width + ( font_volume_re4_posx - (font_volume_re3_posx + font_volume_re3_width) ) / 2 )
				{
					if( int_sel_config_auto_sp != 3 )
						PlaySound(1,(int)SEWave.SE_SEL);
					int_sel_config_auto_sp			= 3;
				}
				else
				if( int_mouse_posx >= font_volume_re4_posx - ( font_volume_re4_posx - (font_volume_re3_posx + font_volume_re3_width) ) / 2 &
					int_mouse_posx <= font_volume_re4_posx + font_volume_re4_width + ( font_volume_hi_posx - (font_volume_re4_posx + font_volume_re4_width) ) / 2 )
				{
					if( int_sel_config_auto_sp != 4 )
						PlaySound(1,(int)SEWave.SE_SEL);
					int_sel_config_auto_sp			= 4;
				}
				else
				if( int_mouse_posx >= font_volume_hi_posx - ( font_volume_hi_posx - (font_volume_re4_posx + font_volume_re4_width) ) / 2 &
					int_mouse_posx <= font_volume_hi_posx + font_volume_hi_width + ( font_volume_hi_posx - (font_volume_re4_posx + font_volume_re4_width) ) / 2 )
				{
					if( int_sel_config_auto_sp != 5 )
						PlaySound(1,(int)SEWave.SE_SEL);
					int_sel_config_auto_sp			= 5;
				}
				else
				{
					int_sel_config_auto_sp			= -1;
				}
			}
			else
			if( str_sel_config_menu == "skip" )
			{
				// Skip mode has two labels, transit on the left and all on the right, stored as
				// strings.
				if( int_mouse_posx >= font_skip_transit_posx &
					int_mouse_posx <= font_skip_transit_posx + font_skip_transit_width )
				{
					if( str_sel_config_skip != "transit" )
						PlaySound(1,(int)SEWave.SE_SEL);
					str_sel_config_skip			= "transit";
				}
				else
				if( int_mouse_posx >= font_skip_all_posx &
					int_mouse_posx <= font_skip_all_posx + font_skip_all_width )
				{
					if( str_sel_config_skip != "all" )
						PlaySound(1,(int)SEWave.SE_SEL);
					str_sel_config_skip			= "all";
				}
				else
				{
					str_sel_config_skip			= "";
				}
			}
			//*---------------------------------------*/
			//*		[OK]あたり判定					*/
			//*---------------------------------------*/
			if( int_mouse_posx >= font_ok_posx &
				int_mouse_posx <= font_ok_posx + font_ok_width &
				int_mouse_posy >= font_button_posy &
				int_mouse_posy <= font_button_posy + font_size_text )
				{
					// Button boxes span font_size_text in height from font_button_posy; the hover
					// flag is set on entry with a sound and cleared whenever the pointer leaves.
					if( flg_sel_save == false )
						PlaySound(1,(int)SEWave.SE_SEL);
					flg_sel_save		= true;
				}
				else
				{
					flg_sel_save		= false;
				}
			//*---------------------------------------*/
			//*		[キャンセル]あたり判定			*/
			//*---------------------------------------*/
			if( int_mouse_posx >= font_cancel_posx &
				int_mouse_posx <= font_cancel_posx + font_cancel_width &
				int_mouse_posy >= font_button_posy &
				int_mouse_posy <= font_button_posy + font_size_text )
				{
					// Cancel sits on the same row as OK, further right.
					if( flg_sel_cancel == false )
						PlaySound(1,(int)SEWave.SE_SEL);
					flg_sel_cancel		= true;
				}
				else
				{
					flg_sel_cancel		= false;
				}

			//*---------------------------------------*/
			//*		クリックされたらとき			*/
			//*---------------------------------------*/
			if( flg_click[(int)MouseButtonState.MBS_LEFT] & !flg_clickkeep[(int)MouseButtonState.MBS_LEFT] )
			{
				// A press counts only on the call where the button is down and its keep flag is
				// still clear; setting the keep flag here stops a held button from firing again on
				// later calls. The same edge test guards every key below, and the else-if chain
				// handles at most one input per call.
				flg_clickkeep[(int)MouseButtonState.MBS_LEFT]		= true;

				//*---------------------------------------*/
				//*		スクリーンに合致				*/
				//*---------------------------------------*/
				if( str_sel_config_screen != "" )
				{
					// The categories are tried in a fixed order and only the first hovered one is
					// applied; OK and Cancel are reached only when no setting is hovered.
					PlaySound(1,(int)SEWave.SE_OK);

					if( str_sel_config_screen == "full" )
					{
						if( !flg_full_screen )
						{
							// The flag is set before the call because SetDeviceD3D receives it,
							// and MainForm is reassigned through the out parameter before the
							// lines below use it.
							flg_full_screen					= true;
							DX.SetDeviceD3D( MainForm, int_win_size, flg_full_screen, out MainForm );
							// The device is reset with DX.pp, which the lines below also read for
							// the back-buffer size.
							DX.device_3d.Reset( new PresentParameters[] { DX.pp } );
							MainForm.FormBorderStyle		= FormBorderStyle.None;
							// The borderless client area is sized to the back buffer.
							MainForm.ClientSize				= new System.Drawing.Size( DX.pp.BackBufferWidth, DX.pp.BackBufferHeight );
						}
					}
					else
					if( str_sel_config_screen == "window" )
					{
						if( flg_full_screen )
						{
							flg_full_screen					= false;
							DX.SetDeviceD3D( MainForm, int_win_size, flg_full_screen, out MainForm );
							DX.device_3d.Reset( new PresentParameters[] { DX.pp } );
							// Going back to a window restores a fixed border, sizes the client
							// area to the back buffer and places the form at 30, 30.
							MainForm.FormBorderStyle		= FormBorderStyle.Fixed3D;
							MainForm.ClientSize				= new System.Drawing.Size( DX.pp.BackBufferWidth, DX.pp.BackBufferHeight );
							MainForm.Top					= 30;
							MainForm.Left					= 30;
						}
					}
				}
				//*---------------------------------------*/
				//*		ボリュームに合致				*/
				//*---------------------------------------*/
				else
				if( int_sel_config_volume >= 0 )
				{
					// The loop assigns int_sel_config_volume straight through for values 0 to 5
					// and ignores anything else.
					for( int int_loop = 0; int_loop <= 5; int_loop++ )
					{
						if( int_sel_config_volume == int_loop )
						{
							// The previous level is kept in int_set_volume_keep before the new one
							// is applied through SetMaxVolume.
							int_set_volume_keep	= int_set_volume;
							int_set_volume		= int_loop;
							SetMaxVolume( int_set_volume );
							flg_change_volume	= true;
							// flg_change_volume stays true only when int_state_keep is
							// STATE_220_LOOP_DRAW or STATE_231_LOOP_DRAW_WAIT; from any other
							// state it is cleared again at once.
							if( int_state_keep != (int)State.STATE_220_LOOP_DRAW &
								int_state_keep != (int)State.STATE_231_LOOP_DRAW_WAIT )
							{
								flg_change_volume	= false;
								PlaySound(1,(int)SEWave.SE_OK);
							}
							PlaySound(1,(int)SEWave.SE_OK);
							break;
						}
					}
				}
				//*---------------------------------------*/
				//*		秒間テキスト表示文字数に合致	*/
				//*---------------------------------------*/
				else
				if( int_sel_config_text_sp >= 0 )
				{
					PlaySound(1,(int)SEWave.SE_OK);
					for( int int_loop = 0; int_loop <= 5; int_loop++ )
					{
						if( int_sel_config_text_sp == int_loop )
						{
							int_text_sp				= int_loop;
							// Value 0 gives a cycle of 0; otherwise the cycle is 6 minus the
							// speed, so speed 1 gives 5 and speed 5 gives 1, and a higher speed
							// means a shorter cycle.
							if( int_text_sp == 0 )
								int_cycle_text		= 0;
							else
								int_cycle_text		= 6 - int_text_sp;
							break;
						}
					}
				}
				//*---------------------------------------*/
				//*		文末で継続する秒数に合致		*/
				//*---------------------------------------*/
				else
				if( int_sel_config_auto_sp >= 1 )
				{
					PlaySound(1,(int)SEWave.SE_OK);
					for( int int_loop = 1; int_loop <= 5; int_loop++ )
					{
						if( int_sel_config_auto_sp == int_loop )
						{
							int_auto_sp				= int_loop;
							// The wait cycle scales int_auto_wait by 6 minus the level: level 1
							// gives 5 times int_auto_wait and level 5 gives 1 time, so a higher
							// level waits less.
							int_cycle_auto			= int_auto_wait * ( 6 - int_auto_sp );
							break;
						}
					}
				}
				//*---------------------------------------*/
				//*		スキップに合致					*/
				//*---------------------------------------*/
				else
				if( str_sel_config_skip != "" )
				{
					PlaySound(1,(int)SEWave.SE_OK);

					// Only all and transit reach here, since those are the only non-empty values
					// the hover test assigns.
					if( str_sel_config_skip == "all" )
						flg_skip_all		= true;
					else
					if( str_sel_config_skip == "transit" )
						flg_skip_all		= false;
				}
				//*---------------------------------------*/
				//*		[OK]に合致						*/
				//*---------------------------------------*/
				else
				if( flg_sel_save )
				{
					// Accepting only switches int_state to STATE_CONFIG_WRITE_START; each setting
					// was already applied when it was clicked.
					PlaySound(1,(int)SEWave.SE_CANCEL);
					int_state			= (int)State.STATE_CONFIG_WRITE_START;
				}
				//*---------------------------------------*/
				//*		[キャンセル]に合致				*/
				//*---------------------------------------*/
				else
				if( flg_sel_cancel )
				{
					PlaySound(1,(int)SEWave.SE_CANCEL);
					// Cancel only switches int_state; this method does not undo settings applied
					// by earlier clicks.
					int_state			= (int)State.STATE_CONFIG_CANCEL;
				}
			}
			//*---------------------------------------*/
			//*		エンターが押されたとき			*/
			//*---------------------------------------*/
			else
			if( flg_keys[(int)KeyTextPermission.KEY_ENTER] & !flg_keyskeep[(int)KeyTextPermission.KEY_ENTER] )
			{
				// Enter repeats the click logic step for step and acts on whatever the pointer
				// hovers. Together with the arrow keys below, which move the pointer, this gives
				// full keyboard control.
				flg_keyskeep[(int)KeyTextPermission.KEY_ENTER]		= true;

				//*---------------------------------------*/
				//*		スクリーンに合致				*/
				//*---------------------------------------*/
				if( str_sel_config_screen != "" )
				{
					PlaySound(1,(int)SEWave.SE_OK);

					if( str_sel_config_screen == "full" )
					{
						if( !flg_full_screen )
						{
							flg_full_screen					= true;
							DX.SetDeviceD3D( MainForm, int_win_size, flg_full_screen, out MainForm );
							DX.device_3d.Reset( new PresentParameters[] { DX.pp } );
							MainForm.FormBorderStyle		= FormBorderStyle.None;
							MainForm.ClientSize				= new System.Drawing.Size( DX.pp.BackBufferWidth, DX.pp.BackBufferHeight );
						}
					}
					else
					if( str_sel_config_screen == "window" )
					{
						if( flg_full_screen )
						{
							flg_full_screen					= false;
							DX.SetDeviceD3D( MainForm, int_win_size, flg_full_screen, out MainForm );
							DX.device_3d.Reset( new PresentParameters[] { DX.pp } );
							MainForm.FormBorderStyle		= FormBorderStyle.Fixed3D;
							MainForm.ClientSize				= new System.Drawing.Size( DX.pp.BackBufferWidth, DX.pp.BackBufferHeight );
							MainForm.Top					= 30;
							MainForm.Left					= 30;
						}
					}
				}
				//*---------------------------------------*/
				//*		ボリュームに合致				*/
				//*---------------------------------------*/
				else
				if( int_sel_config_volume >= 0 )
				{
					for( int int_loop = 0; int_loop <= 5; int_loop++ )
					{
						if( int_sel_config_volume == int_loop )
						{
							int_set_volume_keep	= int_set_volume;
							int_set_volume		= int_loop;
							SetMaxVolume( int_set_volume );
							flg_change_volume	= true;
							if( int_state_keep != (int)State.STATE_220_LOOP_DRAW &
								int_state_keep != (int)State.STATE_231_LOOP_DRAW_WAIT )
							{
								flg_change_volume	= false;
								PlaySound(1,(int)SEWave.SE_OK);
							}
							PlaySound(1,(int)SEWave.SE_OK);
							break;
						}
					}
				}
				//*---------------------------------------*/
				//*		秒間テキスト表示文字数に合致	*/
				//*---------------------------------------*/
				else
				if( int_sel_config_text_sp >= 0 )
				{
					PlaySound(1,(int)SEWave.SE_OK);
					for( int int_loop = 0; int_loop <= 5; int_loop++ )
					{
						if( int_sel_config_text_sp == int_loop )
						{
							int_text_sp				= int_loop;
							if( int_text_sp == 0 )
								int_cycle_text		= 0;
							else
								int_cycle_text		= 6 - int_text_sp;
							break;
						}
					}
				}
				//*---------------------------------------*/
				//*		文末で継続する秒数に合致		*/
				//*---------------------------------------*/
				else
				if( int_sel_config_auto_sp >= 1 )
				{
					PlaySound(1,(int)SEWave.SE_OK);
					for( int int_loop = 1; int_loop <= 5; int_loop++ )
					{
						if( int_sel_config_auto_sp == int_loop )
						{
							int_auto_sp				= int_loop;
							int_cycle_auto			= int_auto_wait * ( 6 - int_auto_sp );
							break;
						}
					}
				}
				//*---------------------------------------*/
				//*		スキップに合致					*/
				//*---------------------------------------*/
				else
				if( str_sel_config_skip != "" )
				{
					PlaySound(1,(int)SEWave.SE_OK);

					if( str_sel_config_skip == "all" )
						flg_skip_all		= true;
					else
					if( str_sel_config_skip == "transit" )
						flg_skip_all		= false;
				}
				//*---------------------------------------*/
				//*		[OK]に合致						*/
				//*---------------------------------------*/
				else
				if( flg_sel_save )
				{
					PlaySound(1,(int)SEWave.SE_CANCEL);
					int_state			= (int)State.STATE_CONFIG_WRITE_START;
				}
				//*---------------------------------------*/
				//*		[キャンセル]に合致				*/
				//*---------------------------------------*/
				else
				if( flg_sel_cancel )
				{
					PlaySound(1,(int)SEWave.SE_CANCEL);
					int_state			= (int)State.STATE_CONFIG_CANCEL;
				}
			}
			//*---------------------------------------*/
			//*		右クリックされたとき			*/
			//*---------------------------------------*/
			else
			if( flg_click[(int)MouseButtonState.MBS_RIGHT] & !flg_clickkeep[(int)MouseButtonState.MBS_RIGHT] )
			{
				// A right click cancels wherever the pointer is, without any hit test.
				flg_clickkeep[(int)MouseButtonState.MBS_RIGHT]		= true;
				PlaySound(1,(int)SEWave.SE_CANCEL);
				int_state			= (int)State.STATE_CONFIG_CANCEL;
			}
			//*---------------------------------------*/
			//*		ESCが押されたとき				*/
			//*---------------------------------------*/
			else
			if( flg_keys[(int)KeyTextPermission.KEY_ESC] & !flg_keyskeep[(int)KeyTextPermission.KEY_ESC] )
			{
				// Esc behaves exactly like the right click.
				flg_keyskeep[(int)KeyTextPermission.KEY_ESC]		= true;
				PlaySound(1,(int)SEWave.SE_CANCEL);
				int_state			= (int)State.STATE_CONFIG_CANCEL;
			}
			//*---------------------------------------*/
			//*		上キーが押されたとき			*/
			//*---------------------------------------*/
			else
			if( flg_keys[(int)KeyTextPermission.KEY_UP] & !flg_keyskeep[(int)KeyTextPermission.KEY_UP] )
			{
				// Arrow keys only move the system cursor; the hover fields are updated by the hit
				// tests on the next call, after GetPointerPosition reads the new position.
				flg_keyskeep[(int)KeyTextPermission.KEY_UP]		= true;

				// Starting from the current pointer means any case below that finds no matching
				// value leaves the cursor where it is on that axis.
				var_win_x		= int_mouse_posx;
				var_win_y		= int_mouse_posy;

				if( str_sel_config_menu == "screen" )
				{
					// Up from the top row wraps round to the Cancel button.
					var_win_x	= font_cancel_posx + font_cancel_width / 2;
					var_win_y	= font_button_posy + font_size_text / 2;
				}
				else
				if( str_sel_config_menu == "volume" )
				{
					// Moving to another row aims at its applied value, not its hover: here the
					// current window mode decides between the full and window labels.
					if( flg_full_screen )
						var_win_x	= font_screen_full_posx + font_screen_full_width / 2;
					else
						var_win_x	= font_screen_win_posx + font_screen_win_width / 2;
					var_win_y	= font_screen_posy + font_size_selmenu / 2;
				}
				else
				if( str_sel_config_menu == "text_sp" )
				{
					// Targets the slot of the stored volume; a value outside 0 to 5 leaves x
					// unchanged.
					if( int_set_volume == 0 )
						var_win_x	= font_volume_lo_posx + font_volume_lo_width / 2;
					else
					if( int_set_volume == 1 )
						var_win_x	= font_volume_re1_posx + font_volume_re1_width / 2;
					else
					if( int_set_volume == 2 )
						var_win_x	= font_volume_re2_posx + font_volume_re2_width / 2;
					else
					if( int_set_volume == 3 )
						var_win_x	= font_volume_re3_posx + font_volume_re3_width / 2;
					else
					if( int_set_volume == 4 )
						var_win_x	= font_volume_re4_posx + font_volume_re4_width / 2;
					else
					if( int_set_volume == 5 )
						var_win_x	= font_volume_hi_posx + font_volume_hi_width / 2;
					var_win_y	= font_volume_posy + font_size_selmenu / 2;
				}
				else
				if( str_sel_config_menu == "auto_sp" )
				{
					// int_text_sp 0 is the instant label and 1 to 5 are the shared slots.
					if( int_text_sp == 0 )
						var_win_x	= font_text_sp_instant_posx + font_text_sp_instant_width / 2;
					else
					if( int_text_sp == 1 )
						var_win_x	= font_volume_re1_posx + font_volume_re1_width / 2;
					else
					if( int_text_sp == 2 )
						var_win_x	= font_volume_re2_posx + font_volume_re2_width / 2;
					else
					if( int_text_sp == 3 )
						var_win_x	= font_volume_re3_posx + font_volume_re3_width / 2;
					else
					if( int_text_sp == 4 )
						var_win_x	= font_volume_re4_posx + font_volume_re4_width / 2;
					else
					if( int_text_sp == 5 )
						var_win_x	= font_volume_hi_posx + font_volume_hi_width / 2;
					var_win_y	= font_text_sp_posy + font_size_selmenu / 2;
				}
				else
				if( str_sel_config_menu == "skip" )
				{
					// int_auto_sp has no 0 case, matching the five-slot auto-wait row.
					if( int_auto_sp == 1 )
						var_win_x	= font_volume_re1_posx + font_volume_re1_width / 2;
					else
					if( int_auto_sp == 2 )
						var_win_x	= font_volume_re2_posx + font_volume_re2_width / 2;
					else
					if( int_auto_sp == 3 )
						var_win_x	= font_volume_re3_posx + font_volume_re3_width / 2;
					else
					if( int_auto_sp == 4 )
						var_win_x	= font_volume_re4_posx + font_volume_re4_width / 2;
					else
					if( int_auto_sp == 5 )
						var_win_x	= font_volume_hi_posx + font_volume_hi_width / 2;
					var_win_y	= font_auto_sp_posy + font_size_selmenu / 2;
				}
				//*---------------------------------------*/
				//*		[OK][キャンセル]に合致			*/
				//*---------------------------------------*/
				else
				if( flg_sel_save |
					flg_sel_cancel )
				{
					// From either button, up goes to the skip row at the applied mode: transit
					// unless flg_skip_all is set.
					if( !flg_skip_all )
						var_win_x	= font_skip_transit_posx + font_skip_transit_width / 2;
					else
						var_win_x	= font_skip_all_posx + font_skip_all_width / 2;
					var_win_y	= font_skip_posy + font_size_selmenu / 2;
				}
				else
				{
					// With nothing hovered, up lands on Cancel.
					var_win_x	= font_cancel_posx + font_cancel_width / 2;
					var_win_y	= font_button_posy + font_size_text / 2;
				}

				// Cursor.Position takes screen coordinates, so the client-area point is converted
				// with PointToScreen; this runs even when the target did not change.
				System.Windows.Forms.Cursor.Position = MainForm.PointToScreen( new System.Drawing.Point( var_win_x, var_win_y ) ) ;
			}
			//*---------------------------------------*/
			//*		下キーが押されたとき			*/
			//*---------------------------------------*/
			else
			if( flg_keys[(int)KeyTextPermission.KEY_DOW] & !flg_keyskeep[(int)KeyTextPermission.KEY_DOW] )
			{
				// Down walks the rows in the other direction: screen, volume, text speed, auto
				// wait, skip, then Cancel. From the buttons, or with nothing hovered, it returns
				// to the screen row.
				flg_keyskeep[(int)KeyTextPermission.KEY_DOW]		= true;

				var_win_x		= int_mouse_posx;
				var_win_y		= int_mouse_posy;

				if( str_sel_config_menu == "screen" )
				{
					// Down from the screen row aims at the applied volume level on the volume row.
					if( int_set_volume == 0 )
						var_win_x	= font_volume_lo_posx + font_volume_lo_width / 2;
					else
					if( int_set_volume == 1 )
						var_win_x	= font_volume_re1_posx + font_volume_re1_width / 2;
					else
					if( int_set_volume == 2 )
						var_win_x	= font_volume_re2_posx + font_volume_re2_width / 2;
					else
					if( int_set_volume == 3 )
						var_win_x	= font_volume_re3_posx + font_volume_re3_width / 2;
					else
					if( int_set_volume == 4 )
						var_win_x	= font_volume_re4_posx + font_volume_re4_width / 2;
					else
					if( int_set_volume == 5 )
						var_win_x	= font_volume_hi_posx + font_volume_hi_width / 2;
					var_win_y	= font_volume_posy + font_size_selmenu / 2;
				}
				else
				if( str_sel_config_menu == "volume" )
				{
					if( int_text_sp == 0 )
						var_win_x	= font_text_sp_instant_posx + font_text_sp_instant_width / 2;
					else
					if( int_text_sp == 1 )
						var_win_x	= font_volume_re1_posx + font_volume_re1_width / 2;
					else
					if( int_text_sp == 2 )
						var_win_x	= font_volume_re2_posx + font_volume_re2_width / 2;
					else
					if( int_text_sp == 3 )
						var_win_x	= font_volume_re3_posx + font_volume_re3_width / 2;
					else
					if( int_text_sp == 4 )
						var_win_x	= font_volume_re4_posx + font_volume_re4_width / 2;
					else
					if( int_text_sp == 5 )
						var_win_x	= font_volume_hi_posx + font_volume_hi_width / 2;
					var_win_y	= font_text_sp_posy + font_size_selmenu / 2;
				}
				else
				if( str_sel_config_menu == "text_sp" )
				{
					if( int_auto_sp == 1 )
						var_win_x	= font_volume_re1_posx + font_volume_re1_width / 2;
					else
					if( int_auto_sp == 2 )
						var_win_x	= font_volume_re2_posx + font_volume_re2_width / 2;
					else
					if( int_auto_sp == 3 )
						var_win_x	= font_volume_re3_posx + font_volume_re3_width / 2;
					else
					if( int_auto_sp == 4 )
						var_win_x	= font_volume_re4_posx + font_volume_re4_width / 2;
					else
					if( int_auto_sp == 5 )
						var_win_x	= font_volume_hi_posx + font_volume_hi_width / 2;
					var_win_y	= font_auto_sp_posy + font_size_selmenu / 2;
				}
				else
				if( str_sel_config_menu == "auto_sp" )
				{
					// Down from auto wait lands on the skip row at the applied mode.
					if( !flg_skip_all )
						var_win_x	= font_skip_transit_posx + font_skip_transit_width / 2;
					else
						var_win_x	= font_skip_all_posx + font_skip_all_width / 2;
					var_win_y	= font_skip_posy + font_size_selmenu / 2;
				}
				else
				if( str_sel_config_menu == "skip" )
				{
					// Down from the skip row goes to Cancel, not OK.
					var_win_x	= font_cancel_posx + font_cancel_width / 2;
					var_win_y	= font_button_posy + font_size_text / 2;
				}
				//*---------------------------------------*/
				//*		[OK][キャンセル]に合致			*/
				//*---------------------------------------*/
				else
				if( flg_sel_save |
					flg_sel_cancel )
				{
					if( flg_full_screen )
						var_win_x	= font_screen_full_posx + font_screen_full_width / 2;
					else
						var_win_x	= font_screen_win_posx + font_screen_win_width / 2;
					var_win_y	= font_screen_posy + font_size_selmenu / 2;
				}
				else
				{
					// Same target as from the buttons: the screen row at the applied mode.
					if( flg_full_screen )
						var_win_x	= font_screen_full_posx + font_screen_full_width / 2;
					else
						var_win_x	= font_screen_win_posx + font_screen_win_width / 2;
					var_win_y	= font_screen_posy + font_size_selmenu / 2;
				}

				System.Windows.Forms.Cursor.Position = MainForm.PointToScreen( new System.Drawing.Point( var_win_x, var_win_y ) ) ;
			}
			//*---------------------------------------*/
			//*		左キーが押されたとき			*/
			//*---------------------------------------*/
			else
			if( flg_keys[(int)KeyTextPermission.KEY_LEF] & !flg_keyskeep[(int)KeyTextPermission.KEY_LEF] )
			{
				// Left and right move within the hovered row and wrap at its ends, stepping from
				// the hovered option rather than the applied one; if no option is hovered, x stays
				// put.
				flg_keyskeep[(int)KeyTextPermission.KEY_LEF]		= true;

				var_win_x		= int_mouse_posx;
				var_win_y		= int_mouse_posy;

				if( str_sel_config_menu == "screen" )
				{
					// With only two labels, left and right both toggle; when neither label is
					// hovered, the target is the full label.
					if( str_sel_config_screen == "full" )
						var_win_x	= font_screen_win_posx + font_screen_win_width / 2;
					else
						var_win_x	= font_screen_full_posx + font_screen_full_width / 2;
				}
				else
				if( str_sel_config_menu == "volume" )
				{
					// The volume row runs low, 1, 2, 3, 4, hi from left to right, so left from low
					// (0) wraps to hi (5) and every other value steps to its left neighbour.
					if( int_sel_config_volume == 0 )
						var_win_x	= font_volume_hi_posx + font_volume_hi_width / 2;
					else
					if( int_sel_config_volume == 1 )
						var_win_x	= font_volume_lo_posx + font_volume_lo_width / 2;
					else
					if( int_sel_config_volume == 2 )
						var_win_x	= font_volume_re1_posx + font_volume_re1_width / 2;
					else
					if( int_sel_config_volume == 3 )
						var_win_x	= font_volume_re2_posx + font_volume_re2_width / 2;
					else
					if( int_sel_config_volume == 4 )
						var_win_x	= font_volume_re3_posx + font_volume_re3_width / 2;
					else
					if( int_sel_config_volume == 5 )
						var_win_x	= font_volume_re4_posx + font_volume_re4_width / 2;
					// The row's y is set in every case, so the cursor always moves onto the row
					// even when x is left alone.
					var_win_y	= font_volume_posy + font_size_selmenu / 2;
				}
				else
				if( str_sel_config_menu == "text_sp" )
				{
					// On this row the instant label (0) sits to the right of the hi slot, so left
					// from 0 goes to 5 and left from 1 wraps to instant.
					if( int_sel_config_text_sp == 0 )
						var_win_x	= font_volume_hi_posx + font_volume_hi_width / 2;
					else
					if( int_sel_config_text_sp == 1 )
						var_win_x	= font_text_sp_instant_posx + font_text_sp_instant_width / 2;
					else
					if( int_sel_config_text_sp == 2 )
						var_win_x	= font_volume_re1_posx + font_volume_re1_width / 2;
					else
					if( int_sel_config_text_sp == 3 )
						var_win_x	= font_volume_re2_posx + font_volume_re2_width / 2;
					else
					if( int_sel_config_text_sp == 4 )
						var_win_x	= font_volume_re3_posx + font_volume_re3_width / 2;
					else
					if( int_sel_config_text_sp == 5 )
						var_win_x	= font_volume_re4_posx + font_volume_re4_width / 2;
					var_win_y	= font_text_sp_posy + font_size_selmenu / 2;
				}
				else
				if( str_sel_config_menu == "auto_sp" )
				{
					// Left from 1 wraps to the hi slot (5).
					if( int_sel_config_auto_sp == 1 )
						var_win_x	= font_volume_hi_posx + font_volume_hi_width / 2;
					else
					if( int_sel_config_auto_sp == 2 )
						var_win_x	= font_volume_re1_posx + font_volume_re1_width / 2;
					else
					if( int_sel_config_auto_sp == 3 )
						var_win_x	= font_volume_re2_posx + font_volume_re2_width / 2;
					else
					if( int_sel_config_auto_sp == 4 )
						var_win_x	= font_volume_re3_posx + font_volume_re3_width / 2;
					else
					if( int_sel_config_auto_sp == 5 )
						var_win_x	= font_volume_re4_posx + font_volume_re4_width / 2;
					var_win_y	= font_auto_sp_posy + font_size_selmenu / 2;
				}
				else
				if( str_sel_config_menu == "skip" )
				{
					// Any hover other than all, including none, targets all; from all it goes to
					// transit.
					if( str_sel_config_skip != "all" )
						var_win_x	= font_skip_all_posx + font_skip_all_width / 2;
					else
						var_win_x	= font_skip_transit_posx + font_skip_transit_width / 2;
					var_win_y	= font_skip_posy + font_size_selmenu / 2;
				}
				//*---------------------------------------*/
				//*		[OK][キャンセル]に合致			*/
				//*---------------------------------------*/
				else
				{
					// The two buttons swap; with no button and no row hovered, nothing is targeted
					// and the cursor stays.
					if( flg_sel_save )
					{
						var_win_x	= font_cancel_posx + font_cancel_width / 2;
						var_win_y	= font_button_posy + font_size_text / 2;
					}
					else
					if( flg_sel_cancel )
					{
						var_win_x	= font_ok_posx + font_ok_width / 2;
						var_win_y	= font_button_posy + font_size_text / 2;
					}
				}

				System.Windows.Forms.Cursor.Position = MainForm.PointToScreen( new System.Drawing.Point( var_win_x, var_win_y ) ) ;
			}
			//*---------------------------------------*/
			//*		右キーが押されたとき			*/
			//*---------------------------------------*/
			else
			if( flg_keys[(int)KeyTextPermission.KEY_RIG] & !flg_keyskeep[(int)KeyTextPermission.KEY_RIG] )
			{
				// Right mirrors left, with the wrap at the other end.
				flg_keyskeep[(int)KeyTextPermission.KEY_RIG]		= true;
				var_win_x		= int_mouse_posx;
				var_win_y		= int_mouse_posy;

				if( str_sel_config_menu == "screen" )
				{
					if( str_sel_config_screen == "full" )
						var_win_x	= font_screen_win_posx + font_screen_win_width / 2;
					else
						var_win_x	= font_screen_full_posx + font_screen_full_width / 2;
				}
				else
				if( str_sel_config_menu == "volume" )
				{
					// Hi (5) wraps to low (0).
					if( int_sel_config_volume == 0 )
						var_win_x	= font_volume_re1_posx + font_volume_re1_width / 2;
					else
					if( int_sel_config_volume == 1 )
						var_win_x	= font_volume_re2_posx + font_volume_re2_width / 2;
					else
					if( int_sel_config_volume == 2 )
						var_win_x	= font_volume_re3_posx + font_volume_re3_width / 2;
					else
					if( int_sel_config_volume == 3 )
						var_win_x	= font_volume_re4_posx + font_volume_re4_width / 2;
					else
					if( int_sel_config_volume == 4 )
						var_win_x	= font_volume_hi_posx + font_volume_hi_width / 2;
					else
					if( int_sel_config_volume == 5 )
						var_win_x	= font_volume_lo_posx + font_volume_lo_width / 2;
					var_win_y	= font_volume_posy + font_size_selmenu / 2;
				}
				else
				if( str_sel_config_menu == "text_sp" )
				{
					// Instant (0) leads to slot 1 and slot 5 leads to instant, closing the loop
					// through the label on the far right.
					if( int_sel_config_text_sp == 0 )
						var_win_x	= font_volume_re1_posx + font_volume_re1_width / 2;
					else
					if( int_sel_config_text_sp == 1 )
						var_win_x	= font_volume_re2_posx + font_volume_re2_width / 2;
					else
					if( int_sel_config_text_sp == 2 )
						var_win_x	= font_volume_re3_posx + font_volume_re3_width / 2;
					else
					if( int_sel_config_text_sp == 3 )
						var_win_x	= font_volume_re4_posx + font_volume_re4_width / 2;
					else
					if( int_sel_config_text_sp == 4 )
						var_win_x	= font_volume_hi_posx + font_volume_hi_width / 2;
					else
					if( int_sel_config_text_sp == 5 )
						var_win_x	= font_text_sp_instant_posx + font_text_sp_instant_width / 2;
					var_win_y	= font_text_sp_posy + font_size_selmenu / 2;
				}
				else
				if( str_sel_config_menu == "auto_sp" )
				{
					// Slot 5 wraps to slot 1.
					if( int_sel_config_auto_sp == 1 )
						var_win_x	= font_volume_re2_posx + font_volume_re2_width / 2;
					else
					if( int_sel_config_auto_sp == 2 )
						var_win_x	= font_volume_re3_posx + font_volume_re3_width / 2;
					else
					if( int_sel_config_auto_sp == 3 )
						var_win_x	= font_volume_re4_posx + font_volume_re4_width / 2;
					else
					if( int_sel_config_auto_sp == 4 )
						var_win_x	= font_volume_hi_posx + font_volume_hi_width / 2;
					else
					if( int_sel_config_auto_sp == 5 )
						var_win_x	= font_volume_re1_posx + font_volume_re1_width / 2;
					var_win_y	= font_auto_sp_posy + font_size_selmenu / 2;
				}
				else
				if( str_sel_config_menu == "skip" )
				{
					if( str_sel_config_skip != "all" )
						var_win_x	= font_skip_all_posx + font_skip_all_width / 2;
					else
						var_win_x	= font_skip_transit_posx + font_skip_transit_width / 2;
					var_win_y	= font_skip_posy + font_size_selmenu / 2;
				}
				//*---------------------------------------*/
				//*		[OK][キャンセル]に合致			*/
				//*---------------------------------------*/
				else
				{
					// As with left, the buttons simply swap.
					if( flg_sel_save )
					{
						var_win_x	= font_cancel_posx + font_cancel_width / 2;
						var_win_y	= font_button_posy + font_size_text / 2;
					}
					else
					if( flg_sel_cancel )
					{
						var_win_x	= font_ok_posx + font_ok_width / 2;
						var_win_y	= font_button_posy + font_size_text / 2;
					}
				}

				System.Windows.Forms.Cursor.Position = MainForm.PointToScreen( new System.Drawing.Point( var_win_x, var_win_y ) ) ;
			}
		}
	}
}
