/*
 * Advances the frame-by-frame transitions that run while a page is shown. The methods cover the
 * background tint and white overlay held in DrawInfo, the character alpha fades between the
 * previous page (PrevInfo) and the current page (DrawInfo), BGM volume fades with starting and
 * stopping, and sound-effect triggering. ProcMain is the top-level state dispatcher. Effect codes
 * are read from DrawPagePass[int_draw_line] or passed in as strings. Progress is kept in shared
 * statics: the cycle counters that space out steps, and the flg_end_eff_* flags that make a
 * running transition jump straight to its final values.
 */
using System;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace ad4
{
    public partial class Program
    {
        /// <summary>
        /// Applies one step of a background tint or white-overlay transition chosen by eff, and
        /// returns true once that transition has reached its final colour. The codes starting with
        /// Q set their final values at once. The codes starting with F move 3 units per step, and a
        /// step runs only when int_cycle_bgi_sam_cnt has reached int_cycle_bgi_sam. Any other code
        /// changes nothing and returns false.
        /// </summary>
        private static bool EffBGI_MultiplicationOn(string eff)
        {
            bool end = false;
            
            // Immediate codes set flg_white, white_a and the three colour channels together and
            // report completion on the same call.
            if (eff == "QIW")
            {
                
                DrawInfo.flg_white = true;
                DrawInfo.white_a = 128;

                DrawInfo.col_r = 255;
                DrawInfo.col_g = 255;
                DrawInfo.col_b = 255;

                end = true;
            }

            else if (eff == "QIB")
            {
                DrawInfo.flg_white = false;
                DrawInfo.white_a = 0;

                DrawInfo.col_r = 64;
                DrawInfo.col_g = 64;
                DrawInfo.col_b = 64;

                end = true;
            }
            else if (eff == "QIR")
            {

                DrawInfo.flg_white = false;
                DrawInfo.white_a = 0;

                DrawInfo.col_r = 255;
                DrawInfo.col_g = 0;
                DrawInfo.col_b = 0;

                end = true;
            }
            else if (eff == "QIG")
            {

                DrawInfo.flg_white = false;
                DrawInfo.white_a = 0;

                DrawInfo.col_r = 0;
                DrawInfo.col_g = 255;
                DrawInfo.col_b = 0;

                end = true;
            }

            else if (eff == "FIW")
            {
                // A step runs only when the counter has reached the period. The counter is then
                // reset to 0, so the next step waits a full period again; calls in between return
                // false.
                if (int_cycle_bgi_sam_cnt >= int_cycle_bgi_sam)
                {
                    int_cycle_bgi_sam_cnt = 0;
                    // When flg_end_eff_bgi is set, the fade is skipped and the final values are
                    // written directly.
                    if (!flg_end_eff_bgi)
                    {
                        DrawInfo.flg_white = true;
                        // Starting from 0, white_a climbs 3, 6 and so on up to 126 after 42 steps.
                        // Step 43 gives 129, which is clamped to 128 and reports completion.
                        DrawInfo.white_a = DrawInfo.white_a += 3;
                        if (DrawInfo.white_a > 128)
                        {
                            DrawInfo.white_a = 128;
                            end = true;
                        }

                        DrawInfo.col_r = 255;
                        DrawInfo.col_g = 255;
                        DrawInfo.col_b = 255;
                    }
                    else
                    {
                        // On this snap path end is left false, so the caller still gets false even
                        // though the final values are now set.
                        DrawInfo.flg_white = true;
                        DrawInfo.white_a = 128;

                        DrawInfo.col_r = 255;
                        DrawInfo.col_g = 255;
                        DrawInfo.col_b = 255;
                    }
                }
            }
            else if (eff == "FIB")
            {
                if (int_cycle_bgi_sam_cnt >= int_cycle_bgi_sam)
                {
                    int_cycle_bgi_sam_cnt = 0;
                    if (!flg_end_eff_bgi)
                    {
                        DrawInfo.flg_white = false;
                        DrawInfo.white_a = 0;

                        // Each channel drops by 3 and stops at 64. Starting from 255, the 63rd
                        // step gives 66 and the 64th gives 63, which is clamped to 64 and sets
                        // end. Any one channel reaching the floor is enough to report completion.
                        DrawInfo.col_r -= 3;
                        if (DrawInfo.col_r < 64)
                        {
                            DrawInfo.col_r = 64;
                            end = true;
                        }

                        DrawInfo.col_g -= 3;
                        if (DrawInfo.col_g < 64)
                        {
                            DrawInfo.col_g = 64;
                            end = true;
                        }

                        DrawInfo.col_b -= 3;
                        if (DrawInfo.col_b < 64)
                        {
                            DrawInfo.col_b = 64;
                            end = true;
                        }
                    }
                    else
                    {
                        DrawInfo.flg_white = false;
                        DrawInfo.white_a = 0;

                        DrawInfo.col_r = 64;
                        DrawInfo.col_g = 64;
                        DrawInfo.col_b = 64;
                    }
                }
            }
            else if (eff == "FIR")
            {
                if (int_cycle_bgi_sam_cnt >= int_cycle_bgi_sam)
                {
                    int_cycle_bgi_sam_cnt = 0;
                    if (!flg_end_eff_bgi)
                    {
                        DrawInfo.flg_white = false;
                        DrawInfo.white_a = 0;

                        // Red is pinned at 255 while green and blue fall by 3 toward 0. From 255,
                        // step 85 lands exactly on 0 without tripping the check, and step 86 gives
                        // -3, which is clamped and reports completion.
                        DrawInfo.col_r = 255;
                        
                        DrawInfo.col_g -= 3;
                        if (DrawInfo.col_g < 0)
                        {
                            DrawInfo.col_g = 0;
                            end = true;
                        }

                        DrawInfo.col_b -= 3;
                        if (DrawInfo.col_b < 0)
                        {
                            DrawInfo.col_b = 0;
                            end = true;
                        }
                    }
                    else
                    {
                        DrawInfo.flg_white = false;
                        DrawInfo.white_a = 0;

                        DrawInfo.col_r = 255;
                        DrawInfo.col_g = 0;
                        DrawInfo.col_b = 0;
                    }
                }
            }
            else if (eff == "FIG")
            {
                if (int_cycle_bgi_sam_cnt >= int_cycle_bgi_sam)
                {
                    int_cycle_bgi_sam_cnt = 0;
                    if (!flg_end_eff_bgi)
                    {
                        DrawInfo.flg_white = false;
                        DrawInfo.white_a = 0;

                        // Mirrors the red case with green pinned at 255, while red and blue fall
                        // by 3 to a floor of 0.
                        DrawInfo.col_r -= 3;
                        if (DrawInfo.col_r < 0)
                        {
                            DrawInfo.col_r = 0;
                            end = true;
                        }

                        DrawInfo.col_g = 255;

                        DrawInfo.col_b -= 3;
                        if (DrawInfo.col_b < 0)
                        {
                            DrawInfo.col_b = 0;
                            end = true;
                        }
                    }
                    else
                    {
                        DrawInfo.flg_white = false;
                        DrawInfo.white_a = 0;

                        DrawInfo.col_r = 0;
                        DrawInfo.col_g =255;
                        DrawInfo.col_b = 0;
                    }
                }
            }


            // True only on the call that applied a final value: either a Q code, or an F step that
            // hit its clamp.
            return end;
            
            
        }

        /// <summary>
        /// Reverses the tint or overlay back to neutral, meaning white colour channels with no
        /// white overlay, and returns true when finished. QOA resets at once. Codes containing "FO"
        /// step by 3 on the same counter gate as the fade-ins. Every other code returns true
        /// immediately without touching DrawInfo.
        /// </summary>
        private static bool EffBGI_MultiplicationOff(string eff)
        {
            bool end = false;

            // Restores full white channels and turns the overlay off in a single call.
            if (eff == "QOA")
            {
                DrawInfo.flg_white = false;
                DrawInfo.white_a = 0;

                DrawInfo.col_r = 255;
                DrawInfo.col_g = 255;
                DrawInfo.col_b = 255;

                end = true;
            }
            else if (eff.IndexOf("FO") >= 0)
            {
                // IndexOf matches "FO" anywhere in the code, so all four fade-out codes enter here
                // before being told apart by exact comparison below.
                if (int_cycle_bgi_sam_cnt >= int_cycle_bgi_sam)
                {
                    int_cycle_bgi_sam_cnt = 0;
                    if (!flg_end_eff_bgi)
                    {
                        if (eff == "FOW")
                        {
                            // White_a falls by 3 per step. From 128, step 42 leaves 2 and step 43
                            // gives -1, which is clamped to 0; the overlay flag is cleared only at
                            // that point.
                            DrawInfo.white_a -= 3;
                            if (DrawInfo.white_a < 0)
                            {
                                DrawInfo.white_a = 0;
                                DrawInfo.flg_white = false;
                                end = true;
                            }
                            DrawInfo.col_r = 255;
                            DrawInfo.col_g = 255;
                            DrawInfo.col_b = 255;
                        }
                        else if (eff == "FOB")
                        {
                            if (!flg_end_eff_bgi)
                            {
                                DrawInfo.white_a = 0;
                                DrawInfo.flg_white = false;

                                // Each channel rises by 3 up to 255. From 64, step 63 reaches 253
                                // and step 64 gives 256, which is clamped and reports completion.
                                DrawInfo.col_r += 3;
                                if (DrawInfo.col_r > 255)
                                {
                                    DrawInfo.col_r = 255;
                                    end = true;
                                }

                                DrawInfo.col_g += 3;
                                if (DrawInfo.col_g > 255)
                                {
                                    DrawInfo.col_g = 255;
                                    end = true;
                                }

                                DrawInfo.col_b += 3;
                                if (DrawInfo.col_b > 255)
                                {
                                    DrawInfo.col_b = 255;
                                    end = true;
                                }

                            }
                        }
                        else if (eff == "FOR")
                        {
                            if (!flg_end_eff_bgi)
                            {
                                DrawInfo.white_a = 0;
                                DrawInfo.flg_white = false;

                                // Red stays at 255 while green and blue climb back to 255, undoing
                                // the red tint.
                                DrawInfo.col_r = 255;
                                
                                DrawInfo.col_g += 3;
                                if (DrawInfo.col_g > 255)
                                {
                                    DrawInfo.col_g = 255;
                                    end = true;
                                }

                                DrawInfo.col_b += 3;
                                if (DrawInfo.col_b > 255)
                                {
                                    DrawInfo.col_b = 255;
                                    end = true;
                                }

                            }
                        }
                        else if (eff == "FOG")
                        {
                            if (!flg_end_eff_bgi)
                            {
                                DrawInfo.white_a = 0;
                                DrawInfo.flg_white = false;

                                // Green stays at 255 while red and blue climb back to 255, undoing
                                // the green tint.
                                DrawInfo.col_r += 3;
                                if (DrawInfo.col_r > 255)
                                {
                                    DrawInfo.col_r = 255;
                                    end = true;
                                }

                                DrawInfo.col_g = 255;

                                DrawInfo.col_b += 3;
                                if (DrawInfo.col_b > 255)
                                {
                                    DrawInfo.col_b = 255;
                                    end = true;
                                }

                            }
                        }
                    }
                    else
                    {
                        // The snap path writes neutral values whichever fade-out code was given,
                        // and leaves end false.
                        DrawInfo.white_a = 0;
                        DrawInfo.flg_white = false;

                        DrawInfo.col_r = 255;
                        DrawInfo.col_g = 255;
                        DrawInfo.col_b = 255;
                    }
                }
            }
            else end = true;

            return end;


        }

        /// <summary>
        /// Steps the character alphas on each per-slot cycle. Previous-page slots marked "○" fade
        /// out, and current-page slots with a texture fade in or apply their page effect. When the
        /// settled slots add up to the expected total, flg_end_eff_cha is set, and later calls then
        /// snap straight to final alphas.
        /// </summary>
        private static void EffChara()
        {
            for (int i = 0; i < PrevInfo.alpha_cha.Length; i++)
            {
                // Each slot has its own period (cycle_cha) and counter, so slots can step at
                // different rates.
                if (PrevInfo.cycle_cha_cnt[i] >= PrevInfo.cycle_cha[i])
                {
                    PrevInfo.cycle_cha_cnt[i] = 0;
                    // Only previous-page slots whose col_cha is exactly "○" are faded; others keep
                    // their alpha.
                    if (PrevInfo.col_cha[i] == "○")
                    {
                        int int_temp = 0;
                        bool flg_temp = false;
                        // Looks for a current-page slot at the same x and z position. The first
                        // match wins, and its index is used to read that slot's page effect.
                        for (int k = 0; k < DrawInfo.alpha_cha.Length; k++)
                        {
                            if (PrevInfo.pos_x_cha[i] == DrawInfo.pos_x_cha[k] && PrevInfo.pos_z_cha[i] == DrawInfo.pos_z_cha[k])
                            { int_temp = k; flg_temp = true; break; }
                        }

                        if (flg_temp)
                        {
                            // If the slot replacing this one has a QO, QI or FO effect, the old
                            // character vanishes at once instead of cross-fading.
                            if (DrawPagePass[int_draw_line].str_cha_eff[int_temp] == "QO") PrevInfo.alpha_cha[i] = 0;
                            else if (DrawPagePass[int_draw_line].str_cha_eff[int_temp] == "QI") PrevInfo.alpha_cha[i] = 0;
                            else if (DrawPagePass[int_draw_line].str_cha_eff[int_temp] == "FO") PrevInfo.alpha_cha[i] = 0;
                            else if(DrawInfo.col_cha[int_temp] == null || DrawPagePass[int_draw_line].str_cha_pic[int_temp] != "")
                            {
                                if (!flg_end_eff_cha)
                                {
                                    // Fade-out runs at twice the fade-in rate, scaled by the
                                    // slot's end alpha. For example, alpha_cha_add 10 with end 255
                                    // gives 20 per step, and with end 128 gives round(10.04),
                                    // which is 10.
                                    PrevInfo.alpha_cha[i] -= (int)Math.Round(PrevInfo.alpha_cha_add[i] * 2 * (PrevInfo.alpha_cha_end[i] / 255d));
                                    if (PrevInfo.alpha_cha[i] < 0) PrevInfo.alpha_cha[i] = 0;
                                }
                                else PrevInfo.alpha_cha[i] = 0;
                            }
                            else PrevInfo.alpha_cha[i] = 0;
                        }
                        else
                        {
                            // With no matching current slot, the old character always fades out
                            // gradually, or drops to 0 at once on the snap path.
                            if (!flg_end_eff_cha)
                            {
                                PrevInfo.alpha_cha[i] -= (int)Math.Round(PrevInfo.alpha_cha_add[i]*2* (PrevInfo.alpha_cha_end[i] / 255d));
                                if (PrevInfo.alpha_cha[i] < 0) PrevInfo.alpha_cha[i] = 0;
                            }
                            else PrevInfo.alpha_cha[i] = 0;
                        }
                    }
                }
            }

            // Holds the page effect codes for the slots that step on this call; it is sized from
            // the page's effect array.
            string[] str_temp = new string[DrawPagePass[int_draw_line].str_cha_eff.Length];
            for (int i = 0; i < DrawInfo.alpha_cha.Length; i++)
            {
                if (DrawInfo.cycle_cha_cnt[i] >= DrawInfo.cycle_cha[i])
                {
                    DrawInfo.cycle_cha_cnt[i] = 0;
                    // A negative texture number marks an empty slot; its alpha is left unchanged.
                    if (DrawInfo.tex_cha_num[i] >= 0)
                    {
                        str_temp[i] = DrawPagePass[int_draw_line].str_cha_eff[i];
                        


                        if (str_temp[i] == "QI")
                        {
                            // QI shows the character at once at its end alpha. An end alpha of 0
                            // or less is treated as fully opaque, 255.
                            if (DrawInfo.alpha_cha_end[i]>0) DrawInfo.alpha_cha[i] = DrawInfo.alpha_cha_end[i];
                            else DrawInfo.alpha_cha[i] = 255;
                        }
                        else if (str_temp[i] == "QO") DrawInfo.alpha_cha[i] = 0;
                        else if (str_temp[i] == "FO")
                        {
                            // FO uses the same double-rate decrement as the previous-page fade-out
                            // and ignores the snap flag.
                            DrawInfo.alpha_cha[i] -= (int)Math.Round(DrawInfo.alpha_cha_add[i] * 2 * (DrawInfo.alpha_cha_end[i] / 255d));

                            if (DrawInfo.alpha_cha[i] < 0) DrawInfo.alpha_cha[i] = 0;
                        }
                        else
                        {
                            if (!flg_end_eff_cha)
                            {
                                // Any other effect fades in by round(add × end / 255) per step.
                                // With add 10 and end 200 that is round(7.84), which is 8, and the
                                // alpha is capped at the end alpha, or at 255 when the end is 0 or
                                // less.
                                DrawInfo.alpha_cha[i] += (int)Math.Round(DrawInfo.alpha_cha_add[i] * (DrawInfo.alpha_cha_end[i] / 255d));

                                if (DrawInfo.alpha_cha_end[i] > 0)
                                {
                                    if (DrawInfo.alpha_cha[i] > DrawInfo.alpha_cha_end[i]) DrawInfo.alpha_cha[i] = DrawInfo.alpha_cha_end[i];
                                }
                                else
                                {
                                    if (DrawInfo.alpha_cha[i] > 255) DrawInfo.alpha_cha[i] = 255;
                                }
                            }
                            else DrawInfo.alpha_cha[i] = DrawInfo.alpha_cha_end[i];
                        }
                    }
                }
            }

            // Counts settled slots: previous-page slots at 0, and current-page slots at 0, at 255
            // or at their end alpha.
            int int_result_cha = 0;
            for(int i = 0;i<PrevInfo.alpha_cha.Length;i++)if (PrevInfo.alpha_cha[i] == 0) int_result_cha++;

            for (int i = 0; i < DrawInfo.alpha_cha.Length; i++)
            {
                if (DrawInfo.alpha_cha[i] == 0) int_result_cha++;
                else if (DrawInfo.alpha_cha[i] == 255) int_result_cha++;
                else if (DrawInfo.alpha_cha[i] == DrawInfo.alpha_cha_end[i]) int_result_cha++;
            }

            // Completion requires the combined count to be exactly 54; any other total leaves the
            // flag unset for this call.
            if (int_result_cha == 54) flg_end_eff_cha = true;
        }

        /// <summary>
        /// Once per int_cycle_bgm period, walks every loaded, undisposed BGM track. It applies the
        /// track's pending effect (FI, FO or QS) if there is one. Otherwise it keeps the page's
        /// current track playing, stops others, and eases the current track's volume toward the
        /// level ChangeVolume(0) returns. Volume uses the DirectX AudioVideoPlayback scale, where 0
        /// is full and -10000 is silent.
        /// </summary>
        private static void EffBGM()
        {
            if (int_cycle_bgm_cnt >= int_cycle_bgm)
            {
                int_cycle_bgm_cnt = 0;
                for (int i = 0; i<DX.bgm.Length ; i++)
                {
                    if (DX.bgm[i] != null)
                    {
                        if (!DX.bgm[i].Disposed)
                        {
                            if (DX.bgm_eff[i] == "FI")
                            {

                                int dst;
                                int set;

                                // A fade-in on a track that is not playing starts it and drops it
                                // to -5000 before the ramp begins.
                                if ((!DX.bgm_play[i]) || (!DX.bgm[i].Playing))
                                {
                                    PlaySound(0, i);
                                    DX.bgm[i].Volume = -5000;
                                }
                                

                                dst = DX.bgm[i].Volume;
                                set = -10000;
                                // Maps int_set_volume 1 to 5 onto a threshold of -4000, -3500,
                                // -3000, -2500 or -2000. Any other setting leaves the threshold at
                                // -10000.
                                for (int j = 1, k = -4000; j <= 5; j++, k += 500)
                                    if (int_set_volume == j)
                                    {
                                        set = k;
                                        break;
                                    }

                                

                                // Below the threshold the volume rises 100 per step, then 50 per
                                // step. For example, with setting 3 it takes 20 steps from -5000
                                // to -3000. Passing ChangeVolume(0) clamps the volume there and
                                // clears the effect so the fade ends.
                                if (dst < set)
                                {
                                    dst += 100;
                                }
                                else
                                {
                                    dst += 50;
                                if (dst > ChangeVolume(0))
                                {
                                    dst = ChangeVolume(0);
                                    DX.bgm_eff[i] = "";
                                }
                                }

                                DX.bgm[i].Volume = dst;

                            }
                            else if (DX.bgm_eff[i] == "FO")
                            {
                                

                                // Volume falls 50 per step. The step that would drop below
                                // ChangeVolume(-10000) stops the track and clears the effect
                                // instead of writing the volume.
                                int dst = DX.bgm[i].Volume;
                                dst -= 50;
                                if (dst < ChangeVolume(-10000))
                                {
                                    
                                    StopSound(0, i);
                                    DX.bgm_eff[i] = "";
                                }
                                else DX.bgm[i].Volume = dst;

                            }
                            else if (DX.bgm_eff[i] == "QS")
                            {

                                
                                
                                // QS stops the track at once and clears the effect.
                                StopSound(0, i);
                                DX.bgm_eff[i] = "";
                            }


                            else if (i == DrawInfo.snd_bgm_num && DX.bgm[i].State != Microsoft.DirectX.AudioVideoPlayback.StateFlags.Running && DrawPagePass[int_draw_line].str_bgm_eff != "FO")
                            {
                                // The page's current track is restarted at the target volume
                                // whenever it is not running, unless the page itself asks for a
                                // fade-out.
                                DX.bgm[i].Volume = ChangeVolume(0);
                                PlaySound(0, i);
                            }
                            else if (DrawPagePass[int_draw_line].str_bgm_col == "" && DX.bgm[i].State == Microsoft.DirectX.AudioVideoPlayback.StateFlags.Running)
                            {
                                // A running track is stopped when the page names no BGM.
                                StopSound(0, i);
                            }
                            else if (DrawInfo.snd_bgm_num != i && DX.bgm[i].State == Microsoft.DirectX.AudioVideoPlayback.StateFlags.Running)
                            {
                                // Any running track other than the page's current one is stopped.
                                StopSound(0, i);
                            }
                            else if (i == DrawInfo.snd_bgm_num && DX.bgm[i].State == Microsoft.DirectX.AudioVideoPlayback.StateFlags.Running)
                            {
                                // A stored FO on the current track stops it once and clears the
                                // stored value.
                                if (DX.bgm_eff_keep[i] == "FO")
                                {
                                    StopSound(0, i);
                                    DX.bgm_eff_keep[i] = "";
                                }



                                
                                // A track left at silence while the volume setting is above 0 is
                                // lifted to -1000 so the easing below can work from an audible
                                // level.
                                if ( int_set_volume > 0 && DX.bgm[i].Volume <= -10000)DX.bgm[i].Volume = -1000;


                                
                                // Moves toward rear = ChangeVolume(0) by 100 times the change
                                // between int_set_volume_keep and int_set_volume, then clamps at
                                // rear. For example, head -4000 with setting 4 and keep 2 is first
                                // raised to -3000 and then becomes -2800.
                                int head = DX.bgm[i].Volume;
                                int rear = ChangeVolume(0);
                                if (head < rear)
                                {
                                    if (head < -3000) head = -3000;
                                    head += 100 * (int_set_volume - int_set_volume_keep);

                                    if (head > rear)
                                    {
                                        head = rear;
                                    }

                                    DX.bgm[i].Volume = head;
                                }
                                else if (head > rear)
                                {
                                    // Above -3000 the volume is first set to -10000, so the clamp
                                    // below then lands it exactly on rear. For example, head -2000
                                    // with rear -3500 ends at -3500.
                                    if (head > -3000) head = -10000;
                                    head -= 100 * (int_set_volume_keep - int_set_volume);

                                    if (head < rear)
                                    {
                                        head = rear;
                                    }

                                    DX.bgm[i].Volume = head;
                                }




                            }

                        }
                    }
                }
            }
        }



        /// <summary>
        /// Applies the page's sound-effect commands once per reset of flg_end_eff_se, and
        /// afterwards reapplies volume to looping effects while flg_change_volume is set. Entries
        /// in DrawInfo.snd_se_num index into the DX.se arrays.
        /// </summary>
        private static void EffSE()
        {
            int i;
            if (!flg_end_eff_se)
            {
                i = 0;
                while (i < DrawInfo.snd_se_num.Length)
                {
                    int j = DrawInfo.snd_se_num[i];
                    // A negative slot number means no sound and is passed over.
                    if (j < 0) ;
                    else if (DX.se_eff[j] == "QS")
                    {
                        if (!flg_end_eff_se)
                        {
                            StopSound(1, j);
                            DX.se_eff[j] = "";
                        }
                    }
                    else if (DX.se_eff[j] == "LP" && !DX.se_play[j])
                    {
                        // A looping effect that has not yet been handled is set to the current
                        // volume. If it is already running it is rewound to the start; otherwise
                        // it is played.
                        DX.se[j].Volume = ChangeVolume(0);

                        if (DX.se[j].State == Microsoft.DirectX.AudioVideoPlayback.StateFlags.Running)
                        {
                            DX.se[j].CurrentPosition = 0;
                        }
                        else PlaySound(1, j);

                        // Marking it played keeps later calls from restarting the loop.
                        DX.se_play[j] = true;
                    }
                    else if (int_state_keep == 131 || int_state_keep == 220)
                    {

                        // When int_state_keep is 131 or 220, any loaded, undisposed effect that is
                        // not yet marked played is started at the current volume.
                        if (DX.se[j] != null)
                        {
                            if (!DX.se[j].Disposed)
                            {
                                if (!DX.se_play[j])
                                {

                                    DX.se[j].Volume = ChangeVolume(0);
                                    PlaySound(1, j);
                                }
                            }
                        }
                    }

                    i++;
                }

                // Setting the flag makes this first branch run only once until the flag is cleared
                // again.
                flg_end_eff_se = true;
            }

            else if (flg_change_volume)
            {
                // After a volume change, only the looping effects get the new level; one-shot
                // effects keep theirs.
                i = 0;
                while (i < DrawInfo.snd_se_num.Length)
                {
                    int j = DrawInfo.snd_se_num[i];
                    if (j < 0) ;
                    else if (DX.se_eff[j] == "LP") DX.se[j].Volume = ChangeVolume(0);


                    i++;
                }

                flg_end_eff_se = true;
            }

        }

        /// <summary>
        /// Dispatches one frame by state range: 100s Title, 200s NomalMode, 300s FlagControlMode,
        /// 400s Special, 800s PrepareEnd. States outside these ranges, such as 910, run nothing.
        /// </summary>
        private static void ProcMain()
        {
            // A hidden main form forces state 910 before the dispatch, so no handler runs on that
            // frame.
            if (!MainForm.Visible) int_state = 910;
            if (int_state >= 100 && int_state <= 199)
            {
                    int n_temp = Title();
                    if (n_temp != 0) int_state = 800;
            }
            else if (int_state >= 200 && int_state <= 299)
            {
                    int n_temp = NomalMode();
                    // A return of 1 goes back to state 100 and a negative return goes to 800. Zero
                    // and other positive values keep the current state.
                    if (n_temp == 1)int_state = 100;
                    else if(n_temp < 0) int_state = 800;
            }
            else if (int_state >= 300 && int_state <= 399)
            {
                    int n_temp = FlagControlMode();
                    if (n_temp != 0) int_state = 800;
            }
            else if (int_state >= 400 && int_state <= 499)
            {
                    int n_temp = Special();
                    if (n_temp != 0) int_state = 800;
            }
            else if (int_state >= 800 && int_state <= 899)
            {
                
                int n_temp = 0;
                // PrepareEnd's result drives the 800s. A 4 jumps to 910, any other positive value
                // advances one state, such as 800 to 801, and 0 or a negative value stays put.
                n_temp=PrepareEnd();
                if (n_temp == 4) int_state = 910;
                else if (n_temp > 0) int_state++;
            }
        }
    }
}
