/*
 * Turns the current script line, DrawPagePass[int_draw_line], into drawing and playback state in
 * DrawInfo for the character slots, the background music and the sound-effect slots. Each of the
 * three Set methods chooses per slot between a newly named asset, carrying over what PrevInfo
 * held, or clearing the slot. When int_state_keep is 131 or 220, each Set method first copies the
 * matching DrawInfo fields into PrevInfo, so it must run before DrawInfo is rebuilt. The remaining
 * helpers test a script condition against the variable table str_var/int_val, scale sizes by
 * DX.dbl_zoom, and map asset names to file names and back through parallel lookup arrays.
 */
using System;
using System.Windows.Forms;

using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.DirectSound;
using Microsoft.DirectX.AudioVideoPlayback;

namespace ad4
{
    public partial class Program
    {
        /// <summary>
        /// Fills DrawInfo for every character slot of the current line, choosing per slot between a
        /// newly named texture (str_cha_pic), a character kept from PrevInfo at the same position
        /// (str_cha_col), or an empty slot. It reads str_use_tex_cha and DX.tex_cha and writes
        /// flg_end_eff_cha. Every per-slot array it touches must be at least as long as str_cha_pic
        /// for that line.
        /// </summary>
        private static void SetChara()
        {
            string tex_cha = "";
            string col_cha = "";
            bool flg_find = false;

            // キャラグラフィックのエフェクト終了フラグ
            if (int_state_keep == 270 | int_state_keep == 299 | int_state_keep == 479 | int_state_keep == 259 | int_state_keep == 279)
            {
                // Only these five states start with the effect-end flag set, and any slot that
                // gets or keeps a character clears it again further down.
                flg_end_eff_cha = true;
            }
            else
            {
                flg_end_eff_cha = false;
            }
            // 戻るの場合
            if (int_state_keep == 131 | int_state_keep == 220)
            {
                // The copy runs only once PrevInfo's arrays exist, and it assumes they are at
                // least as long as this line's str_cha_pic.
                if (PrevInfo.tex_cha_num != null)
                {
                    for (int i = 0; i < DrawPagePass[int_draw_line].str_cha_pic.Length; i++)
                    {
                        // 戻る指示は強制的に反映
                        PrevInfo.cycle_cha_cnt[i] = DrawInfo.cycle_cha_cnt[i];
                        PrevInfo.tex_cha_num[i] = DrawInfo.tex_cha_num[i];
                        PrevInfo.col_cha[i] = DrawInfo.col_cha[i];
                        PrevInfo.pos_x_cha[i] = DrawInfo.pos_x_cha[i];
                        PrevInfo.pos_z_cha[i] = DrawInfo.pos_z_cha[i];
                        PrevInfo.alpha_cha_end[i] = DrawInfo.alpha_cha_end[i];
                        PrevInfo.alpha_cha[i] = DrawInfo.alpha_cha[i];
                        // The fade step and cycle are forced to 7 and 1, which are the same values
                        // the speed table below uses for "3" and for an unknown code.
                        PrevInfo.alpha_cha_add[i] = 7;
                        PrevInfo.cycle_cha[i] = 1;
                        PrevInfo.tex_cha_num_turn[i] = DrawInfo.tex_cha_num_turn[i];
                    }
                }
            }

            // Each slot is handled on its own, and position and colour are copied before the
            // branches so that the carry-over search below can compare the new position with
            // PrevInfo.
            for (int i = 0; i < DrawPagePass[int_draw_line].str_cha_pic.Length; i++)
            {
                tex_cha = DrawPagePass[int_draw_line].str_cha_pic[i];
                col_cha = DrawPagePass[int_draw_line].str_cha_col[i]; 
                DrawInfo.col_cha[i] = col_cha;

                DrawInfo.pos_x_cha[i] = DrawPagePass[int_draw_line].int_cha_posx[i];
                DrawInfo.pos_z_cha[i] = DrawPagePass[int_draw_line].int_cha_posz[i];

                // 新規キャラ
                flg_find = false;
                // A texture name is given, so the slot starts a fresh fade-in from alpha 1,
                // whatever it showed before.
                if (tex_cha != null & tex_cha != "")
                {
                    // The loop does not break, so if a name appears twice in str_use_tex_cha, the
                    // last entry whose texture is loaded is the one kept.
                    for (int j = 0; j < str_use_tex_cha.Length; j++)
                    {
                        if (tex_cha == str_use_tex_cha[j])
                        {
                            string old_name = tex_cha;
                            // A name that contains "-L" but not "SAN" uses two adjacent textures:
                            // the match at j and a turn texture at j+1. For example, a match at
                            // j=4 gives tex_cha_num 4 and tex_cha_num_turn 5, and it is accepted
                            // only if DX.tex_cha[5] is loaded.
                            if (old_name.IndexOf("-L") >= 0 & old_name.IndexOf("SAN") < 0)
                            {
                                if (DX.tex_cha[j + 1] != null)
                                {
                                    DrawInfo.tex_cha_num[i] = j;
                                    DrawInfo.tex_cha_num_turn[i] = j + 1;
                                    flg_find = true;
                                }
                            }
                            else
                            {
                                // Any other name needs only its own texture at j, and -1 marks
                                // that it has no turn texture.
                                if (DX.tex_cha[j] != null)
                                {
                                    DrawInfo.tex_cha_num[i] = j;
                                    DrawInfo.tex_cha_num_turn[i] = -1;
                                    flg_find = true;
                                }
                            }
                        }
                    }
                    // An unknown or unloaded name falls back to the texture number held in
                    // int_dummy_cha_no[1], so the slot still shows something.
                    if (!flg_find) { DrawInfo.tex_cha_num[i] = int_dummy_cha_no[1]; DrawInfo.tex_cha_num_turn[i] = -1; }

                    // "A" followed by a number in tenths sets the target alpha. For example, "A5"
                    // gives 5/10*255 = 127.5, which is cut to 127, "A10" gives 255, and "A0" is
                    // treated as fully opaque, 255. A non-empty value that does not start with "A"
                    // leaves the old target in place, and text after "A" that is not a number
                    // makes Convert.ToInt16 throw.
                    string str_alpha = DrawPagePass[int_draw_line].str_cha_alpha[i];
                    if (str_alpha != "")
                    {
                        if (str_alpha.Substring(0, 1) == "A")
                        {
                            DrawInfo.alpha_cha_end[i] = System.Convert.ToInt16(str_alpha.Substring(1));
                            if (DrawInfo.alpha_cha_end[i] == 0) { DrawInfo.alpha_cha_end[i] = 255; } else { DrawInfo.alpha_cha_end[i] = (int)((double)DrawInfo.alpha_cha_end[i] / 10 * 255); }
                        }
                    }
                    else
                    {
                        DrawInfo.alpha_cha_end[i] = 255;
                    }

                    // An optional leading "S" is removed, so "S4" and "4" select the same entry of
                    // the speed table.
                    string str_spd = DrawPagePass[int_draw_line].str_cha_spd[i];
                    if (str_spd != "")
                    {
                        if (str_spd.Substring(0, 1) == "S")
                        {
                            str_spd = str_spd.Substring(1);
                        }
                    }
                    // The speed code picks a pair of cycle_cha and alpha_cha_add. For example, "4"
                    // gives a cycle of 2 and a step of 11, and "C" gives a cycle of 1 and a step
                    // of 1. An empty or unlisted code gets the default pair, cycle 1 and step 7,
                    // which is the same as "3".
                    if (str_spd == "1")
                    {
                        DrawInfo.cycle_cha[i] = 1;
                        DrawInfo.alpha_cha_add[i] = 21;
                    }
                    else if (str_spd == "2")
                    {
                        DrawInfo.cycle_cha[i] = 1;
                        DrawInfo.alpha_cha_add[i] = 11;
                    }
                    else if (str_spd == "3")
                    {
                        DrawInfo.cycle_cha[i] = 1;
                        DrawInfo.alpha_cha_add[i] = 7;
                    }
                    else if (str_spd == "4")
                    {
                        DrawInfo.cycle_cha[i] = 2;
                        DrawInfo.alpha_cha_add[i] = 11;
                    }
                    else if (str_spd == "5")
                    {
                        DrawInfo.cycle_cha[i] = 1;
                        DrawInfo.alpha_cha_add[i] = 4;
                    }
                    else if (str_spd == "6")
                    {
                        DrawInfo.cycle_cha[i] = 2;
                        DrawInfo.alpha_cha_add[i] = 7;
                    }
                    else if (str_spd == "7")
                    {
                        DrawInfo.cycle_cha[i] = 1;
                        DrawInfo.alpha_cha_add[i] = 3;
                    }
                    else if (str_spd == "8")
                    {
                        DrawInfo.cycle_cha[i] = 3;
                        DrawInfo.alpha_cha_add[i] = 8;
                    }
                    else if (str_spd == "9")
                    {
                        DrawInfo.cycle_cha[i] = 3;
                        DrawInfo.alpha_cha_add[i] = 7;
                    }
                    else if (str_spd == "A")
                    {
                        DrawInfo.cycle_cha[i] = 5;
                        DrawInfo.alpha_cha_add[i] = 11;
                    }
                    else if (str_spd == "B")
                    {
                        DrawInfo.cycle_cha[i] = 5;
                        DrawInfo.alpha_cha_add[i] = 7;
                    }
                    else if (str_spd == "C")
                    {
                        DrawInfo.cycle_cha[i] = 1;
                        DrawInfo.alpha_cha_add[i] = 1;
                    }
                    else
                    {
                        DrawInfo.cycle_cha[i] = 1;
                        DrawInfo.alpha_cha_add[i] = 7;
                    }
                    // A slot that starts a new character clears the effect-end flag set at the
                    // top, for every state.
                    flg_end_eff_cha = false;
                    DrawInfo.alpha_cha[i] = 1;
                    // The cycle counter starts at the full cycle value chosen above.
                    DrawInfo.cycle_cha_cnt[i] = DrawInfo.cycle_cha[i];
                }
                else if (col_cha != null & col_cha != "")
                {
                    bool flg_prev_find = false;
                    // The first PrevInfo slot with the same x and z and a valid texture number is
                    // taken over. Its alpha is carried across so the image does not restart its
                    // fade, and its own alpha is set to 0 so that it is not drawn twice.
                    for (int j = 0; j < PrevInfo.tex_cha_num.Length; j++)
                    {
                        if (PrevInfo.pos_x_cha[j] == DrawInfo.pos_x_cha[i] & PrevInfo.pos_z_cha[j] == DrawInfo.pos_z_cha[i] & PrevInfo.tex_cha_num[j] >= 0)
                        {
                            DrawInfo.tex_cha_num[i] = PrevInfo.tex_cha_num[j];
                            // The name is looked up again only to decide whether the kept texture
                            // has a turn texture at the next index, using the same "-L" and no
                            // "SAN" rule as for a new character.
                            string old_name = str_use_tex_cha[PrevInfo.tex_cha_num[j]];
                            if (old_name.IndexOf("-L") >= 0 & old_name.IndexOf("SAN") < 0)
                            {
                                DrawInfo.tex_cha_num_turn[i] = PrevInfo.tex_cha_num[j] + 1;
                            }
                            else
                            {
                                DrawInfo.tex_cha_num_turn[i] = -1;
                            }
                            DrawInfo.alpha_cha[i] = PrevInfo.alpha_cha[j];
                            PrevInfo.alpha_cha[j] = 0;

                            string str_alpha = DrawPagePass[int_draw_line].str_cha_alpha[i];
                            // This is the same "A" tenths rule as for a new character, except that
                            // with no alpha given the slot keeps PrevInfo's target alpha rather
                            // than 255.
                            if (str_alpha != "")
                            {
                                if (str_alpha.Substring(0, 1) == "A")
                                {
                                    DrawInfo.alpha_cha_end[i] = System.Convert.ToInt16(str_alpha.Substring(1));
                                    if (DrawInfo.alpha_cha_end[i] == 0) { DrawInfo.alpha_cha_end[i] = 255; } else { DrawInfo.alpha_cha_end[i] = (int)((double)DrawInfo.alpha_cha_end[i] / 10 * 255); }
                                }
                            }
                            else
                            {
                                DrawInfo.alpha_cha_end[i] = PrevInfo.alpha_cha_end[j];
                            }

                            // Speed codes are read with the same table as for a new character, so
                            // changes to one table need to be made in both.
                            string str_spd = DrawPagePass[int_draw_line].str_cha_spd[i];
                            if (str_spd != "")
                            {
                                if (str_spd.Substring(0, 1) == "S")
                                {
                                    str_spd = str_spd.Substring(1);
                                }
                            }
                            if (str_spd == "1")
                            {
                                DrawInfo.cycle_cha[i] = 1;
                                DrawInfo.alpha_cha_add[i] = 21;
                            }
                            else if (str_spd == "2")
                            {
                                DrawInfo.cycle_cha[i] = 1;
                                DrawInfo.alpha_cha_add[i] = 11;
                            }
                            else if (str_spd == "3")
                            {
                                DrawInfo.cycle_cha[i] = 1;
                                DrawInfo.alpha_cha_add[i] = 7;
                            }
                            else if (str_spd == "4")
                            {
                                DrawInfo.cycle_cha[i] = 2;
                                DrawInfo.alpha_cha_add[i] = 11;
                            }
                            else if (str_spd == "5")
                            {
                                DrawInfo.cycle_cha[i] = 1;
                                DrawInfo.alpha_cha_add[i] = 4;
                            }
                            else if (str_spd == "6")
                            {
                                DrawInfo.cycle_cha[i] = 2;
                                DrawInfo.alpha_cha_add[i] = 7;
                            }
                            else if (str_spd == "7")
                            {
                                DrawInfo.cycle_cha[i] = 1;
                                DrawInfo.alpha_cha_add[i] = 3;
                            }
                            else if (str_spd == "8")
                            {
                                DrawInfo.cycle_cha[i] = 3;
                                DrawInfo.alpha_cha_add[i] = 8;
                            }
                            else if (str_spd == "9")
                            {
                                DrawInfo.cycle_cha[i] = 3;
                                DrawInfo.alpha_cha_add[i] = 7;
                            }
                            else if (str_spd == "A")
                            {
                                DrawInfo.cycle_cha[i] = 5;
                                DrawInfo.alpha_cha_add[i] = 11;
                            }
                            else if (str_spd == "B")
                            {
                                DrawInfo.cycle_cha[i] = 5;
                                DrawInfo.alpha_cha_add[i] = 7;
                            }
                            else if (str_spd == "C")
                            {
                                DrawInfo.cycle_cha[i] = 1;
                                DrawInfo.alpha_cha_add[i] = 1;
                            }
                            else
                            {
                                DrawInfo.cycle_cha[i] = 1;
                                DrawInfo.alpha_cha_add[i] = 7;
                            }
                            flg_end_eff_cha = false;
                            DrawInfo.cycle_cha_cnt[i] = DrawInfo.cycle_cha[i];

                            flg_prev_find = true;
                            break;
                        }
                    }
                    // When no previous character stands at this position, the slot is cleared
                    // exactly as in the no-character case below.
                    if (!flg_prev_find)
                    {
                        DrawInfo.tex_cha_num[i] = -1;
                        DrawInfo.alpha_cha[i] = 0;
                        // An empty slot gets a cycle of 99999 with a counter of 0 and a step of 0.
                        DrawInfo.cycle_cha[i] = 99999;
                        DrawInfo.cycle_cha_cnt[i] = 0;
                        DrawInfo.alpha_cha_add[i] = 0;
                        DrawInfo.alpha_cha_end[i] = 0;
                        DrawInfo.tex_cha_num_turn[i] = -1;
                    }
                }
                // キャラなし
                else
                {
                    DrawInfo.tex_cha_num[i] = -1;
                    DrawInfo.alpha_cha[i] = 0;
                    DrawInfo.cycle_cha[i] = 99999;
                    DrawInfo.cycle_cha_cnt[i] = 0;
                    DrawInfo.alpha_cha_add[i] = 0;
                    DrawInfo.alpha_cha_end[i] = 0;
                    DrawInfo.tex_cha_num_turn[i] = -1;
                }
            }
        }

        /// <summary>
        /// Picks the background music number and volume for the current line: a named track is
        /// looked up in str_use_bgm, a colour entry keeps PrevInfo's track and volume, and
        /// otherwise the music is cleared to -1. A new or kept track also has its DX.bgm_eff effect
        /// string replaced by the line's effect, with the old string saved in bgm_eff_keep.
        /// </summary>
        private static void SetBGM()
        {
            string str_bgm = "";
            string col_bgm = "";
            bool flg_find = false;

            // 戻る指示は復元
            if (int_state_keep == 131 | int_state_keep == 220)
            {
                PrevInfo.snd_bgm_num = DrawInfo.snd_bgm_num;
                PrevInfo.snd_bgm_vol = DrawInfo.snd_bgm_vol;
            }
            str_bgm = DrawPagePass[int_draw_line].str_bgm;
            col_bgm = DrawPagePass[int_draw_line].str_bgm_col;

            // 新規BGM
            if (str_bgm != null & str_bgm != "")
            {
                // The first name match decides the result, and the loop then stops.
                for (int i = 0; i < str_use_bgm.Length; i++)
                {
                    if (str_bgm == str_use_bgm[i])
                    {
                        flg_find = true;
                        // A track that is not loaded, or loaded but already disposed, is replaced
                        // by the number in int_dummy_bgm_no[0].
                        if (DX.bgm[i] != null)
                        {
                            DrawInfo.snd_bgm_num = i;
                            if (!DX.bgm[i].Disposed) { DrawInfo.snd_bgm_num = i; }
                            else { DrawInfo.snd_bgm_num = int_dummy_bgm_no[0]; }
                        }
                        else
                        {
                            DrawInfo.snd_bgm_num = int_dummy_bgm_no[0];
                        }

                        break;
                    }
                }
                // An unknown name also falls back to int_dummy_bgm_no[0]. In this branch the
                // volume is left as it was.
                if (!flg_find) { DrawInfo.snd_bgm_num = int_dummy_bgm_no[0]; }

                // The current effect is saved to bgm_eff_keep before the line's effect overwrites
                // it. If this runs twice for the same track, the first saved value is lost.
                DX.bgm_eff_keep[DrawInfo.snd_bgm_num] = DX.bgm_eff[DrawInfo.snd_bgm_num];
                DX.bgm_eff[DrawInfo.snd_bgm_num] = DrawPagePass[int_draw_line].str_bgm_eff;
            }
            // 直前BGM
            else if (col_bgm != null & col_bgm != "")
            {
                DrawInfo.snd_bgm_num = PrevInfo.snd_bgm_num;
                DrawInfo.snd_bgm_vol = PrevInfo.snd_bgm_vol;
                // The previous number can be -1 after a page with no music, and it cannot index
                // the effect arrays, so the effect update is skipped.
                if (DrawInfo.snd_bgm_num > -1)
                {
                    DX.bgm_eff_keep[DrawInfo.snd_bgm_num] = DX.bgm_eff[DrawInfo.snd_bgm_num];
                    DX.bgm_eff[DrawInfo.snd_bgm_num] = DrawPagePass[int_draw_line].str_bgm_eff;
                }
            }
            // BGMなし
            else
            {
                // Clearing sets the number to -1 and the volume to 0.
                DrawInfo.snd_bgm_num = -1;
                DrawInfo.snd_bgm_vol = 0;
            }
        }

        /// <summary>
        /// Sets the sound-effect number of each SE slot of the current line, then applies the
        /// line's per-slot effect strings to DX.se_eff for whichever effect each slot now holds.
        /// Because se_eff is indexed by effect number, two slots holding the same effect share one
        /// effect string.
        /// </summary>
        private static void SetSE()
        {
            string str_se = "";
            string col_se = "";
            bool flg_find = false;

            // The flag is reset on every call, before any slot is processed.
            flg_end_eff_se = false;
            // SEをループ再生している場合は一度停止（クリアするだけでは止まらない様子）
            for (int i = 0; i < DrawPagePass[int_draw_line].str_se.Length; i++)
            {
                // 戻る指示は復元
                if (int_state_keep == 131 | int_state_keep == 220)
                {
                    PrevInfo.snd_se_num[i] = DrawInfo.snd_se_num[i];
                }

                // The order of checks is the same as for characters and music: a new name first,
                // then the carry-over colour entry, then clearing.
                str_se = DrawPagePass[int_draw_line].str_se[i];
                col_se = DrawPagePass[int_draw_line].str_se_col[i];
                flg_find = false;

                // 新規SE
                if (str_se != null & str_se != "")
                {
                    // The first match in str_use_se wins. A missing or disposed sound is replaced
                    // by int_dummy_se_no[0], and so is a name that is not in the table.
                    for (int ii = 0; ii < str_use_se.Length; ii++)
                    {
                        if (str_se == str_use_se[ii])
                        {
                            flg_find = true;
                            if (DX.se[ii] != null)
                            {
                                if (!DX.se[ii].Disposed)
                                {
                                    DrawInfo.snd_se_num[i] = ii;
                                }
                                else
                                {
                                    DrawInfo.snd_se_num[i] = int_dummy_se_no[0];
                                }
                            }
                            else
                            {
                                DrawInfo.snd_se_num[i] = int_dummy_se_no[0];
                            }

                            break;
                        }
                    }
                    if (!flg_find) { DrawInfo.snd_se_num[i] = int_dummy_se_no[0]; }
                }
                // 直前SE
                else if (col_se != null & col_se != "")
                {
                    // Carrying over copies only the number from PrevInfo for the same slot index,
                    // not for the same name.
                    DrawInfo.snd_se_num[i] = PrevInfo.snd_se_num[i];
                }
                // SEなし
                else
                {
                    // For a slot with nothing new, an effect whose string is "LP" is switched to
                    // "QS" and the slot keeps its number, so the effect stays referenced. Any
                    // other effect is dropped by setting the slot to -1.
                    int j = DrawInfo.snd_se_num[i];
                    if (j >= 0)
                    {
                        if (DX.se_eff[j] == "LP")
                        {
                            DX.se_eff[j] = "QS";
                        }
                        else
                        {
                            DrawInfo.snd_se_num[i] = -1;
                        }
                    }
                }
            }
            // An empty effect string leaves DX.se_eff unchanged. The index i from str_se_eff is
            // used directly into snd_se_num, so that array must be at least as long.
            for (int i = 0; i < DrawPagePass[int_draw_line].str_se_eff.Length; i++)
            {
                string se_eff = DrawPagePass[int_draw_line].str_se_eff[i];
                if (se_eff != "")
                {
                    int j = DrawInfo.snd_se_num[i];
                    // Slots set to -1 above are skipped, since -1 cannot index se_eff.
                    if (j >= 0) { DX.se_eff[j] = se_eff; }
                }
            }
        }

        // 成立条件をクリアしているか
        private static bool CheckPassCond(string cond)
        {
            // The result starts as true and is only ever turned to false.
            bool flg = true;

            if (cond == "")
            {
                // An empty condition always passes.
                return flg;
            }
            else
            {
                string str_operator = "";
                string[] str_var001 = { "", "0" };
                // Only one operator is used, checked in the order "=", "<", ">". For example,
                // "flag=3" splits into "flag" and "3". If none of the three is found, the defaults
                // give an empty name with the value "0".
                if (cond.IndexOf("=") >= 0)
                {
                    str_operator = "=";
                    str_var001 = cond.Split('=');
                }
                else if (cond.IndexOf("<") >= 0)
                {
                    str_operator = "<";
                    str_var001 = cond.Split('<');
                }
                else if (cond.IndexOf(">") >= 0)
                {
                    str_operator = ">";
                    str_var001 = cond.Split('>');
                }
                // str_var is scanned in order, and the scan stops at the first empty name, which
                // fails the condition. So a variable that comes after an empty entry, or any
                // variable when str_var has an empty entry before it, makes the result false.
                for (int i = 0; i < str_var.Length; i++)
                {
                    if (str_var[i] == "") { flg = false; break; }
                    // Only the first matching variable is compared, and the loop then breaks. A
                    // name that is never matched before the end of a full array leaves the result
                    // true.
                    if (str_var[i] == str_var001[0])
                    {
                        if (str_operator == "=")
                        {
                            // The right-hand side is converted to Int16, so text that is not a
                            // number, or a value outside its range, makes the call throw.
                            if (int_val[i] != System.Convert.ToInt16(str_var001[1])) { flg = false; }
                        }
                        else if (str_operator == "<")
                        {
                            // "<" is strict: with int_val 5, "x<5" fails and "x<6" passes.
                            if (int_val[i] >= System.Convert.ToInt16(str_var001[1])) { flg = false; }
                        }
                        else if (str_operator == ">")
                        {
                            if (int_val[i] <= System.Convert.ToInt16(str_var001[1])) { flg = false; }
                        }
                        break;
                    }
                }
            }
            return flg;
        }

        /// <summary>
        /// Scales a window-size value by DX.dbl_zoom and truncates the result toward zero. For
        /// example, with a zoom of 0.8, 101 gives 80.8, which becomes 80.
        /// </summary>
        private static int ConvWinSize_ItoI(int val)
        {
            return (int)(val * DX.dbl_zoom);
        }
        /// <summary>
        /// Same scaling as ConvWinSize_ItoI without the truncation, so 101 at a zoom of 0.8 stays
        /// 80.8.
        /// </summary>
        private static double ConvWinSize_ItoD(int val)
        {
            return (double)(val * DX.dbl_zoom);
        }
        /// <summary>
        /// Takes a double and truncates after scaling, so 12.5 at a zoom of 0.8 gives 10.
        /// </summary>
        private static int ConvWinSize_DtoI(double val)
        {
            return (int)(val * DX.dbl_zoom);
        }
        /// <summary>
        /// Scales a double and keeps the fraction.
        /// </summary>
        private static double ConvWinSize_DtoD(double val)
        {
            return (double)(val * DX.dbl_zoom);
        }
        /// <summary>
        /// Undoes a zoom of 0.8 by multiplying by 1.25, so 80 goes back to 100. The comparison is
        /// exact, so any other zoom value, even one close to 0.8, returns the input unchanged.
        /// </summary>
        private static int ConvBigSize(int val)
        {
            int ret = val;
            if (DX.dbl_zoom == 0.8)
            {
                ret = (int)(val * 1.25);
            }
            return ret;
        }

        /// <summary>
        /// Maps a script name to its file name by searching the name tables in a fixed order:
        /// background images, characters, system textures, music, sound effects, and then
        /// str_ts_name_old. Each name array is parallel by index to its file array. The first table
        /// that holds the name wins, and a name found in none of them is returned unchanged.
        /// </summary>
        private static string ConvName_OtoN(string old_name)
        {
            string ret = "";
            string new_name = "";

            for (int i = 0; i < str_use_tex_bgi.Length; i++)
            {
                if (old_name == str_use_tex_bgi[i]) { new_name = str_use_tex_bgi_file[i]; break; }
            }
            // Each later table is searched only while nothing has been found, so a name that
            // appears in two tables always maps through the earlier one.
            if (new_name == "")
            {
                for (int i = 0; i < str_use_tex_cha.Length; i++)
                {
                    if (old_name == str_use_tex_cha[i]) { new_name = str_use_tex_cha_file[i]; break; }
                }
            }
            if (new_name == "")
            {
                for (int i = 0; i < str_use_tex_sys.Length; i++)
                {
                    if (old_name == str_use_tex_sys[i]) { new_name = str_use_tex_sys_file[i]; break; }
                }
            }
            if (new_name == "")
            {
                for (int i = 0; i < str_use_bgm.Length; i++)
                {
                    if (old_name == str_use_bgm[i]) { new_name = str_use_bgm_file[i]; break; }
                }
            }
            if (new_name == "")
            {
                for (int i = 0; i < str_use_se.Length; i++)
                {
                    if (old_name == str_use_se[i]) { new_name = str_use_se_file[i]; break; }
                }
            }
            if (new_name == "")
            {
                for (int i = 0; i < str_ts_name_old.Length; i++)
                {
                    if (old_name == str_ts_name_old[i]) { new_name = str_ts_name_new[i]; break; }
                }
            }

            // Falling back to the input means that callers cannot tell from the result whether a
            // mapping was found.
            if (new_name != "") { ret = new_name; }
            else { ret = old_name; }

            return ret;
        }

        /// <summary>
        /// Reverse of ConvName_OtoN: it searches the file arrays in the same table order and
        /// returns the paired script name. An unknown file name is returned as it was given.
        /// </summary>
        private static string ConvName_NtoO(string new_name)
        {
            string ret = "";
            string old_name = "";

            // If two tables list the same file name, the earlier table decides the result, so
            // going from a name to a file and back only gives the first name when names and file
            // names are unique across the tables.
            for (int i = 0; i < str_use_tex_bgi_file.Length; i++)
            {
                if (new_name == str_use_tex_bgi_file[i]) { old_name = str_use_tex_bgi[i]; break; }
            }
            if (old_name == "")
            {
                for (int i = 0; i < str_use_tex_cha_file.Length; i++)
                {
                    if (new_name == str_use_tex_cha_file[i]) { old_name = str_use_tex_cha[i]; break; }
                }
            }
            if (old_name == "")
            {
                for (int i = 0; i < str_use_tex_sys_file.Length; i++)
                {
                    if (new_name == str_use_tex_sys_file[i]) { old_name = str_use_tex_sys[i]; break; }
                }
            }
            if (old_name == "")
            {
                for (int i = 0; i < str_use_bgm_file.Length; i++)
                {
                    if (new_name == str_use_bgm_file[i]) { old_name = str_use_bgm[i]; break; }
                }
            }
            if (old_name == "")
            {
                for (int i = 0; i < str_use_se_file.Length; i++)
                {
                    if (new_name == str_use_se_file[i]) { old_name = str_use_se[i]; break; }
                }
            }
            if (old_name == "")
            {
                for (int i = 0; i < str_ts_name_new.Length; i++)
                {
                    if (new_name == str_ts_name_new[i]) { old_name = str_ts_name_old[i]; break; }
                }
            }

            // When nothing matches, the input is returned, just as ConvName_OtoN does.
            if (old_name != "") { ret = old_name; }
            else { ret = new_name; }

            return ret;
        }
    }
}
