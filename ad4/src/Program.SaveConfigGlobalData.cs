/*
 * Saves and restores three kinds of state: per-slot save data, settings and global progress. Each
 * writer serializes a struct to XML in a .tmp file under ./objects/dat, runs Encode to produce the
 * .dat file and deletes the .tmp. Each reader runs DecodeTextFile first, then deserializes and
 * deletes the .tmp. The file also runs per-frame steps of the save/load tab transition and the
 * shutdown sequence, which fades audio while closing text types out. These steps share static
 * fields of Program and run their one-time setup when int_loop_state is 0.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace ad4 {

    public partial class Program {

        /// <summary>
        /// Returns str unchanged when its Shift_JIS encoding fits in byte_len bytes. Otherwise it
        /// decodes the first byte_len bytes to count how many characters they cover, and takes that
        /// many characters starting at int_start. It then drops trailing characters until the
        /// encoded size fits. Example: 30 two-byte characters (60 bytes) with byte_len 40 decode to
        /// 20 characters, which encode to exactly 40 bytes, so the loop does not run.
        /// </summary>
        private static string GetTextByteLength(string str, int int_start, int byte_len) {
            Encoding encoding = Encoding.GetEncoding("Shift_JIS");
            byte[] bytes = encoding.GetBytes(str);
            if (bytes.Length <= byte_len) {
                return str;
            }
            string result = str.Substring(int_start, encoding.GetString(bytes, 0, byte_len).Length);
            // The decoded prefix can count more characters than fit, for example when byte_len
            // splits a two-byte character. This loop trims them one at a time.
            while (encoding.GetByteCount(result) > byte_len) {
                result = result.Substring(0, result.Length - 1);
            }
            return result;
        }

        /// <summary>
        /// Sets the loading text only for state 240 or 260; any other state keeps the current
        /// messages. It then clears the selection flags and the per-slot display arrays that
        /// LoadTabImage and MoveTabToLeft read.
        /// </summary>
        private static void InitializeManageSaveData() {
            if (int_state == 240) {
                SetLoadingMessageLeft("cd ./SaveData.", "A current directory is changed to the SaveData.", "After a shift, please select the data", "you want to save the overlay situation.");
                // The category labels are padded with full-width ideographic spaces (U+3000), so
                // the fields keep a fixed width in a Japanese font.
                SetLoadingMessageRight("NowLoading...", "category_A：\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000", "", "", "category_B：\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000");
            } else if (int_state == 260) {
                SetLoadingMessageLeft("cd ./LoadData.", "A current directory is changed to the LoadData.", "After a shift, please select an episode to resume overlay.", "");
                SetLoadingMessageRight("NowLoading...", "category_A：\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000", "", "", "category_B：\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000");
            }
            flg_sel_cancel = false;
            InitializeArrayFlg(flg_sel_del, false, 0);
            // MoveTabToCenter later fills these two working fields with the previous top tab and
            // state, so both start at 0 here.
            int_wk_save_tab = 0;
            int_wk_save_state = 0;
            InitializeArrayStr(str_save_data_ep, "", 0);
            InitializeArrayStr(str_save_data_date, "", 0);
            InitializeArrayStr(str_save_data_text, "", 0);
            InitializeArrayStr(str_save_data_comm, "", 0);
            // Every slot starts fully opaque. MoveTabToLeft fades the slots from this value in
            // steps of 15.
            InitializeArrayInt(int_save_data_alpha, 255, 0);
        }

        /// <summary>
        /// Clears the selected menu values to "" or -1 and copies the five live settings into CDwk,
        /// so the settings screen starts from the current values. Resource flags are rebuilt before
        /// DisposeUnuseImage runs.
        /// </summary>
        private static void InitializeSettingConfig() {
            SetLoadingMessageLeft("env.", "Environment variables are changed.", "Please set the best environment for you.", "");
            SetLoadingMessageRight("NowLoading...", "category_A：\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000", "", "", "category_B：\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000");
            str_sel_config_menu = "";
            str_sel_config_screen = "";
            int_sel_config_volume = -1;
            int_sel_config_text_sp = -1;
            int_sel_config_auto_sp = -1;
            str_sel_config_skip = "";
            flg_sel_cancel = false;
            flg_sel_save = false;
            CDwk.full_screen = flg_full_screen;
            CDwk.volume = int_set_volume;
            CDwk.text_sp = int_text_sp;
            CDwk.auto_sp = int_auto_sp;
            CDwk.skip_all = flg_skip_all;
            SetUseData_SettingConfig();
            DisposeUnuseImage();
        }

        /// <summary>
        /// Writes the current playback state to a file named from two-digit tab and slot numbers.
        /// For example, tab 2 and slot 3 give "./objects/dat/0203.tmp", which is then encoded to
        /// "0203.dat".
        /// </summary>
        private static void CreateSaveData() {
            XmlSerializer serializer = new XmlSerializer(typeof(Program.SaveData));
            string path = "./objects/dat/" + int_top_save_tab.ToString("00") + int_sel_save_data.ToString("00");
            FileStream stream = new FileStream(path + ".tmp", FileMode.Create);

            Program.SaveData data = default(Program.SaveData);
            data.ts = str_load_ep;
            data.int_draw_char = int_draw_char;
            data.int_draw_line = int_draw_line;
            data.int_read_line = int_read_line;
            data.int_set_line = int_set_line;
            data.flg_text_fo = flg_text_fo;
            data.int_text_alpha = int_text_alpha;
            data.int_text_size = int_text_size;
            data.bgm_eff = DX.bgm_eff;
            data.se_eff = DX.se_eff;
            // When int_state_keep is 231, the preview text comes from the first page line instead
            // of the current draw line. Either way it is cut to at most 40 Shift_JIS bytes.
            if (int_state_keep == 231) {
                data.text = GetTextByteLength(DrawPagePass[0].str_txt, 0, 40);
            } else {
                data.text = GetTextByteLength(DrawPagePass[int_draw_line].str_txt, 0, 40);
            }
            data.comm = "";
            DateTime now = DateTime.Now;
            // Builds the date as year/month/day hour:minute. Each part after the year is padded to
            // two digits, so month 3 becomes "03" and minute 5 becomes "05".
            data.date = now.Year + "/" + now.Month.ToString("00") + "/" + now.Day.ToString("00") + " " + now.Hour.ToString("00") + ":" + now.Minute.ToString("00");
            // The page, variable and info arrays are assigned, not copied. Serialize runs right
            // after, so the file holds their contents as they stand at this call.
            data.draw_page_all = DrawPageAll;
            data.draw_page_pas = DrawPagePass;
            data.next_page = NextPage;
            data.prev_page = PrevPage;
            data.transit_page = TransitPage;
            data.int_val = int_val;
            data.str_var = str_var;
            data.PI_Draw = DrawInfo;
            data.PI_Prev = PrevInfo;
            data.transit_eve_app = flg_transit_eve_app;
            data.transit_bgm_app = flg_transit_bgm_app;

            serializer.Serialize(stream, data);
            // The stream must be closed before Encode reads the .tmp file, so that all XML has
            // been written to disk.
            stream.Close();
            Encode(path + ".tmp", path + ".dat");
            File.Delete(path + ".tmp");
        }

        /// <summary>
        /// Builds the same path as CreateSaveData, so callers pass the one-based slot within the
        /// tab. The finally block closes the stream and deletes the decoded .tmp even if
        /// Deserialize throws; the exception still reaches the caller.
        /// </summary>
        private static Program.SaveData GetSaveData(int tab, int save) {
            string path = "./objects/dat/" + tab.ToString("00") + save.ToString("00");
            DecodeTextFile(path + ".dat", path + ".tmp");
            XmlSerializer serializer = new XmlSerializer(typeof(Program.SaveData));
            FileStream stream = new FileStream(path + ".tmp", FileMode.Open);
            Program.SaveData data;
            try {
                data = (Program.SaveData)serializer.Deserialize(stream);
            } finally {
                stream.Close();
                File.Delete(path + ".tmp");
            }
            return data;
        }

        /// <summary>
        /// Stores the five live settings in "env.dat" using the same write, encode and delete steps
        /// as the save slots.
        /// </summary>
        private static void CreateConfigData() {
            XmlSerializer serializer = new XmlSerializer(typeof(Program.ConfigData));
            string path = "./objects/dat/env";
            FileStream stream = new FileStream(path + ".tmp", FileMode.Create);

            Program.ConfigData data = default(Program.ConfigData);
            data.full_screen = flg_full_screen;
            data.volume = int_set_volume;
            data.text_sp = int_text_sp;
            data.auto_sp = int_auto_sp;
            data.skip_all = flg_skip_all;

            serializer.Serialize(stream, data);
            stream.Close();
            Encode(path + ".tmp", path + ".dat");
            File.Delete(path + ".tmp");
        }

        /// <summary>
        /// Restores the settings from env.dat and derives the timing values from the speed levels.
        /// </summary>
        private static void GetConfigData() {
            string path = "./objects/dat/env";
            DecodeTextFile(path + ".dat", path + ".tmp");
            XmlSerializer serializer = new XmlSerializer(typeof(Program.ConfigData));
            FileStream stream = new FileStream(path + ".tmp", FileMode.Open);
            Program.ConfigData data = (Program.ConfigData)serializer.Deserialize(stream);
            stream.Close();
            File.Delete(path + ".tmp");

            flg_full_screen = data.full_screen;
            int_set_volume = data.volume;
            // Applies the restored volume at once through SetMaxVolume before the other settings
            // are read.
            SetMaxVolume(int_set_volume);
            int_text_sp = data.text_sp;
            // Text speed 0 gives a cycle of 0. Any other level gives 6 minus the level, so level 5
            // gives 1 and level 1 gives 5.
            int_cycle_text = int_text_sp == 0 ? 0 : 6 - int_text_sp;
            int_auto_sp = data.auto_sp;
            // The auto wait scales with 6 minus the level and has no case for 0. If int_auto_wait
            // were 10, level 2 would give 40 and level 0 would give 60.
            int_cycle_auto = int_auto_wait * (6 - int_auto_sp);
            flg_skip_all = data.skip_all;
        }

        /// <summary>
        /// Writes cross-session progress to "glb.dat". This covers the visited episode names with
        /// their per-line flags, event, BGM and karte flags, and the flag and special markers.
        /// </summary>
        private static void CreateGlobalData() {
            XmlSerializer serializer = new XmlSerializer(typeof(Program.GlobalData));
            string path = "./objects/dat/glb";
            FileStream stream = new FileStream(path + ".tmp", FileMode.Create);

            Program.GlobalData data = default(Program.GlobalData);
            data.transit_ep = Global.transit_ep;
            data.transit_line = Global.transit_line;
            data.transit_eve = flg_transit_eve;
            data.transit_bgm = flg_transit_bgm;
            data.transit_kar = flg_transit_kar_text;
            data.flag = flg_flag;
            data.special = flg_special;

            serializer.Serialize(stream, data);
            stream.Close();
            Encode(path + ".tmp", path + ".dat");
            File.Delete(path + ".tmp");
        }

        /// <summary>
        /// Reverse of CreateGlobalData: fills Global and the flg_transit fields back from glb.dat.
        /// </summary>
        private static void GetGlobalData() {
            string path = "./objects/dat/glb";
            DecodeTextFile(path + ".dat", path + ".tmp");
            XmlSerializer serializer = new XmlSerializer(typeof(Program.GlobalData));
            FileStream stream = new FileStream(path + ".tmp", FileMode.Open);
            Program.GlobalData data = (Program.GlobalData)serializer.Deserialize(stream);
            stream.Close();
            File.Delete(path + ".tmp");

            Global.transit_ep = data.transit_ep;
            Global.transit_line = data.transit_line;
            flg_transit_eve = data.transit_eve;
            flg_transit_bgm = data.transit_bgm;
            flg_transit_kar_text = data.transit_kar;
            flg_flag = data.flag;
            flg_special = data.special;
        }

        /// <summary>
        /// Global.transit_ep and Global.transit_line are parallel arrays filled from index 0 in
        /// order. The first null entry therefore means the episode has not been recorded yet. That
        /// entry takes the name and gets an all-false line array sized to PlayTS.Length. A matching
        /// name returns without change.
        /// </summary>
        private static void UpdGlobalData_EP(string ep) {
            for (int index = 0; index < Global.transit_ep.Length; index++) {
                if (Global.transit_ep[index] == null) {
                    Global.transit_ep[index] = ep;
                    Global.transit_line[index] = new bool[PlayTS.Length];
                    InitializeArrayFlg(Global.transit_line[index], false, 0);
                    return;
                }
                if (ep == Global.transit_ep[index]) {
                    return;
                }
                // This check runs only when the last entry is neither null nor a match, so the
                // table is full. The message says glb.dat holds 100 or more episode records and
                // cannot be overwritten, and asks for the file to be deleted by hand. Nothing is
                // recorded in that case.
                if (index == Global.transit_ep.Length - 1) {
                    MessageBox.Show("objects/dat/glb.dat に100以上のEP履歴があります。\n上書き不能な為、物理削除してください。");
                }
            }
        }

        /// <summary>
        /// Finds or creates the episode entry the same way as UpdGlobalData_EP, then sets the flag
        /// for the given line. The line must be below PlayTS.Length, the size each line array gets.
        /// </summary>
        private static void UpdGlobalData_Line(string ep, int line) {
            int epIndex = 0;
            for (int index = 0; index < Global.transit_ep.Length; index++) {
                if (Global.transit_ep[index] == null) {
                    Global.transit_ep[index] = ep;
                    Global.transit_line[index] = new bool[PlayTS.Length];
                    InitializeArrayFlg(Global.transit_line[index], false, 0);
                    epIndex = index;
                    break;
                }
                if (ep == Global.transit_ep[index]) {
                    epIndex = index;
                    break;
                }
                if (index == Global.transit_ep.Length - 1) {
                    MessageBox.Show("objects/dat/glb.dat に100以上のEP履歴があります。\n上書き不能な為、物理削除してください。");
                }
            }
            Global.transit_line[epIndex][line] = true;
        }

        /// <summary>
        /// Returns true when any update flag is set after merging this episode's progress into the
        /// global flags. The first call with flg_special false also raises the special and
        /// karte-menu update flags.
        /// </summary>
        private static bool CheckUpdGlobalData() {
            bool updated = false;
            if (!flg_special) {
                flg_special = true;
                flg_special_upd = true;
                flg_karte_menu_upd = true;
            }
            // These flags and the karte name list are reset on every call. flg_flag_upd is not
            // reset here, so it is read as it stands.
            flg_transit_eve_upd = false;
            flg_transit_bgm_upd = false;
            flg_transit_kar_text_upd = false;
            str_transit_kar_cha = new string[0];
            // Only indexes whose appearance flag is set are passed on. UpdGlobalData_BGM has no
            // bounds check, so flg_transit_bgm_app must not be longer than flg_transit_bgm.
            for (int index = 0; index < flg_transit_eve_app.Length; index++) if (flg_transit_eve_app[index]) UpdGlobalData_EventCG(index);
            for (int index = 0; index < flg_transit_bgm_app.Length; index++) if (flg_transit_bgm_app[index]) UpdGlobalData_BGM(index);

            int karteIndex = -1;
            // AddKarte is scanned in order, and an entry with a null ep ends the list. karteIndex
            // stays -1 when the current episode has no entry.
            for (int index = 0; index < AddKarte.Length; index++) {
                if (AddKarte[index].ep == null) {
                    break;
                }
                if (AddKarte[index].ep == str_load_ep) {
                    karteIndex = index;
                    break;
                }
            }

            if (karteIndex >= 0) {
                for (int cha = 0; cha < AddKarte[karteIndex].add_cha_page_line.Length; cha++) {
                    bool firstEntry = true;
                    // Null pages are skipped. Pages with zero lines do not add a label, so each
                    // character gets its label on the first page that has at least one line.
                    for (int page = 0; page < AddKarte[karteIndex].add_cha_page_line[cha].Length; page++) {
                        if (AddKarte[karteIndex].add_cha_page_line[cha][page] == null) {
                            continue;
                        }
                        int lineCount = AddKarte[karteIndex].add_cha_page_line[cha][page].Length;
                        if (lineCount > 0 && firstEntry) {
                            int newIndex = str_transit_kar_cha.Length;
                            Array.Resize<string>(ref str_transit_kar_cha, newIndex + 1);
                            switch (cha) {
                                case 0: str_transit_kar_cha[newIndex] = "【府川\u3000楓】"; break;
                                case 1: str_transit_kar_cha[newIndex] = "【初鹿\u3000茜】"; break;
                                case 2: str_transit_kar_cha[newIndex] = "【柏村\u3000脩】"; break;
                                case 3: str_transit_kar_cha[newIndex] = "【三品\u3000アサト】"; break;
                                case 4: str_transit_kar_cha[newIndex] = "【米沢\u3000麻由】"; break;
                                case 5: str_transit_kar_cha[newIndex] = "【松丸\u3000涼華】"; break;
                            }
                            firstEntry = false;
                        }
                        for (int lineIndex = 0; lineIndex < lineCount; lineIndex++) {
                            int line = AddKarte[karteIndex].add_cha_page_line[cha][page][lineIndex];
                            // Indexes are taken as [character][page][line]. The update flag is
                            // raised only when a line changes from false to true, so repeat calls
                            // for lines already seen report nothing new.
                            if (!flg_transit_kar_text[cha][page][line]) {
                                flg_transit_kar_text_upd = true;
                                flg_transit_kar_text[cha][page][line] = true;
                            }
                        }
                    }
                }
            }

            // The non-short-circuit | reads plain bool fields, so the result is the same as with
            // ||.
            if (flg_special_upd | flg_flag_upd | flg_transit_eve_upd | flg_transit_bgm_upd | flg_karte_menu_upd | flg_transit_kar_text_upd) {
                updated = true;
            }
            return updated;
        }

        /// <summary>
        /// Index 0 and indexes past the end of flg_transit_eve are ignored. Only valid non-zero
        /// event numbers are recorded.
        /// </summary>
        private static void UpdGlobalData_EventCG(int tex_no) {
            if (tex_no == 0) {
                return;
            }
            if (tex_no >= flg_transit_eve.Length) {
                return;
            }
            flg_transit_eve[tex_no] = true;
        }

        private static void UpdGlobalData_BGM(int no) {
            flg_transit_bgm[no] = true;
        }

        /// <summary>
        /// Rebuilds the resource-use flags for the settings screen. It marks system textures 1, 5
        /// to 12 and 501 to 544, as far as the loop's range reaches, and sound effects 90 to 93.
        /// </summary>
        private static void SetUseData_SettingConfig() {
            InitializeArrayFlg(flg_use_tex_sys, false, int_dummy_sys_cnt);
            InitializeArrayFlg(flg_use_tex_cha, false, int_dummy_cha_cnt);
            InitializeArrayFlg(flg_use_tex_bgi, false, int_dummy_bgi_cnt);
            InitializeArrayFlg(flg_use_tex_sys_load, false, 1);
            InitializeArrayFlg(flg_use_tex_cha_load, false, 2);
            InitializeArrayFlg(flg_use_tex_bgi_load, false, 1);
            for (int index = 0; index < flg_use_tex_cha.Length; index++) {
                if (index == 1 || (index >= 5 && index <= 12) || (index >= 501 && index <= 544)) {
                    flg_use_tex_sys[index] = true;
                }
            }
            flg_use_se[90] = true;
            flg_use_se[91] = true;
            flg_use_se[92] = true;
            flg_use_se[93] = true;
        }

        /// <summary>
        /// Same rebuild for the save/load screen, with its own system texture set and sound effects
        /// 96 and 97, which MoveTabToLeft and MoveTabToCenter play.
        /// </summary>
        private static void SetUseData_ManageSaveData() {
            InitializeArrayFlg(flg_use_tex_sys, false, int_dummy_sys_cnt);
            InitializeArrayFlg(flg_use_tex_cha, false, int_dummy_cha_cnt);
            InitializeArrayFlg(flg_use_tex_bgi, false, int_dummy_bgi_cnt);
            InitializeArrayFlg(flg_use_tex_sys_load, false, 2);
            InitializeArrayFlg(flg_use_tex_cha_load, false, 2);
            InitializeArrayFlg(flg_use_tex_bgi_load, false, 1);
            for (int index = 0; index < flg_use_tex_cha.Length; index++) {
                if (index == 1 || (index >= 3 && index <= 10) || (index >= 301 && index <= 304) || (index >= 307 && index <= 308) || index == 310 || (index >= 311 && index <= 320)) {
                    flg_use_tex_sys[index] = true;
                }
            }
            // Each tab holds ten slots, and str_save_data_ep is indexed across all tabs. For
            // example, top tab 3 gives slots 20 to 29. Each slot with an episode marks the system
            // texture whose name equals that episode string.
            int firstSlot = int_top_save_tab * 10 - 10;
            for (int slot = 0; slot < 10; slot++) {
                for (int tex = 0; tex < flg_use_tex_cha.Length; tex++) {
                    if (str_save_data_ep[firstSlot + slot] != "" && str_save_data_ep[firstSlot + slot] == str_use_tex_sys[tex]) {
                        flg_use_tex_sys[tex] = true;
                        break;
                    }
                }
            }
            flg_use_se[90] = true;
            flg_use_se[91] = true;
            flg_use_se[92] = true;
            flg_use_se[96] = true;
            flg_use_se[97] = true;
        }

        /// <summary>
        /// On the first frame it plays effect 96 and shuffles the slot order. Random.Next(last)
        /// returns 0 to last-1, so each position swaps with an earlier one and never with itself.
        /// </summary>
        private static void MoveTabToLeft() {
            if (int_loop_state == 0) {
                PlaySound(1, 96);
                Random random = new Random();
                for (int last = int_array_save_data_alpha.Length - 1; last > 0; last--) {
                    int pick = random.Next(last);
                    int temp = int_array_save_data_alpha[pick];
                    int_array_save_data_alpha[pick] = int_array_save_data_alpha[last];
                    int_array_save_data_alpha[last] = temp;
                }
            }

            int leftLimit = -(int)(1280d * DX.dbl_zoom);
            // The distance grows each frame, moving 5, then 10, then 15 pixels as int_loop_state
            // rises. The tab stops at -1280 times the zoom, which is -1280 at zoom 1.0.
            int_posx_save_tab[int_open_save_tab - 1] -= 5 * int_loop_state;
            if (int_posx_save_tab[int_open_save_tab - 1] <= leftLimit) {
                int_posx_save_tab[int_open_save_tab - 1] = leftLimit;
            }

            int hiddenCount = 0;
            // Slots fade in shuffled order, losing 15 alpha per frame. The loop breaks while a
            // slot is still at 192 or more, so the next slot starts only after the previous one
            // has faded for five frames (255, 240, 225, 210, 195, 180). Empty slots and fully
            // faded slots count as hidden.
            for (int order = 0; order < int_array_save_data_alpha.Length; order++) {
                int slot = int_array_save_data_alpha[order];
                if (str_save_data_text[slot] != "") {
                    int_save_data_alpha[slot] -= 15;
                    if (int_save_data_alpha[slot] <= 0) {
                        int_save_data_alpha[slot] = 0;
                        hiddenCount++;
                    } else if (int_save_data_alpha[slot] >= 192) {
                        break;
                    }
                } else {
                    hiddenCount++;
                }
            }

            // A break leaves hiddenCount short, so the state moves on (246 to 247, 266 to 267)
            // only on a frame where the tab is at the limit and every slot is empty or at 0.
            if (int_posx_save_tab[int_open_save_tab - 1] <= leftLimit && hiddenCount >= int_save_data_alpha.Length) {
                if (int_state == 246) {
                    int_state = 247;
                } else if (int_state == 266) {
                    int_state = 267;
                }
            }
        }

        /// <summary>
        /// Does nothing on any frame where the state or sub-state differs from the previous frame's
        /// value.
        /// </summary>
        private static void LoadTabImage() {
            if (int_state != int_state_prev || int_sub_state != int_sub_state_prev) {
                return;
            }
            if (int_loop_state == 0) {
                InitializeArrayStr(str_save_data_date, "", 0);
                InitializeArrayStr(str_save_data_text, "", 0);
                InitializeArrayStr(str_save_data_comm, "", 0);
                // For open tab 2 the slots run from 10 to 19. Slot 13 reads file 02 04 (13 % 10 +
                // 1 = 4) and stores its text at index 3. The date, text and comment arrays are per
                // tab, indexed 0 to 9.
                int lastSlot = int_open_save_tab * 10 - 1;
                int firstSlot = lastSlot - 9;
                for (int slot = firstSlot; slot <= lastSlot; slot++) {
                    if (string.IsNullOrEmpty(str_save_data_ep[slot])) {
                        continue;
                    }
                    for (int tex = 0; tex < flg_use_tex_sys.Length; tex++) {
                        if (str_save_data_ep[slot] == str_use_tex_sys[tex]) {
                            flg_use_tex_sys[tex] = true;
                            break;
                        }
                    }
                    Program.SaveData data = GetSaveData(int_open_save_tab, slot % 10 + 1);
                    str_save_data_date[slot % 10] = data.date;
                    str_save_data_text[slot % 10] = data.text;
                    str_save_data_comm[slot % 10] = data.comm;
                }
            }
            // Once LoadUseImage(0) returns 0, the tab is placed at x 1280, the slot alphas are
            // reset, and the state moves from 247 to 248 or from 267 to 268.
            if (LoadUseImage(0) == 0) {
                int_posx_save_tab[int_open_save_tab - 1] = 1280;
                InitializeArrayInt(int_save_data_alpha, 255, 0);
                if (int_state == 247) {
                    int_state = 248;
                } else if (int_state == 267) {
                    int_state = 268;
                }
            }
        }

        /// <summary>
        /// Slides the tab left with a step of 130 minus 5 times int_loop_state, so it slows down
        /// over time. If int_loop_state counts 0, 1, 2 and so on from x 1280, the tab has moved
        /// 1230 pixels after 12 frames. The 13th frame overshoots to -20 and is clamped to 0.
        /// </summary>
        private static void MoveTabToCenter() {
            if (int_loop_state == 0) {
                PlaySound(1, 97);
            }
            int_posx_save_tab[int_open_save_tab - 1] -= 130 - 5 * int_loop_state;
            if (int_posx_save_tab[int_open_save_tab - 1] <= 0) {
                // On arrival the previous top tab and state are kept in the working fields, the
                // opened tab becomes the top tab, and the state moves from 248 to 245 or from 268
                // to 265.
                int_wk_save_tab = int_top_save_tab;
                int_wk_save_state = int_state;
                int_posx_save_tab[int_open_save_tab - 1] = 0;
                int_top_save_tab = int_open_save_tab;
                if (int_state == 248) {
                    int_state = 245;
                } else if (int_state == 268) {
                    int_state = 265;
                }
            }
        }

        private static void SubMenu() {
        }

        private static int FlagControlMode() {
            return 0;
        }

        /// <summary>
        /// Runs the shutdown stages and returns 0 while a stage is still running. State 800 returns
        /// 1 once the text and delay finish. State 801 adds 2 to the progress, so 50 calls take it
        /// from 0 to 100, then returns 2. States 802 and 803 count 60 and 120 frames, then return 3
        /// and 4. Each stage lowers music and effects while raising the noise, and 803 does so
        /// faster.
        /// </summary>
        private static int PrepareEnd() {
            int result = 0;
            if (int_state == 800) {
                if (PrepareEndInitialize() == 2) {
                    result = 1;
                }
            } else if (int_state == 801) {
                int_load_progress[0] += 2;
                if (int_load_progress[0] >= 100) {
                    int_load_progress[0] = 100;
                    result = 2;
                }
                EffectNoise(-10, -10, 5);
            } else if (int_state == 802) {
                if (int_loop_state == 0) {
                    int_loop_wk = 0;
                }
                int_loop_wk++;
                if (int_loop_wk >= 60) {
                    result = 3;
                }
                EffectNoise(-10, -10, 5);
            } else if (int_state == 803) {
                if (int_loop_state == 0) {
                    int_loop_wk = 0;
                }
                int_loop_wk++;
                EffectNoise(-15, -15, 10);
                if (int_loop_wk >= 120) {
                    result = 4;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns 0 while text is still appearing, 1 when all rows are complete, and 2 after one
        /// more completed frame when flg_skip_delay is false.
        /// </summary>
        private static int PrepareEndInitialize() {
            int result = 0;
            if (int_loop_state == 0) {
                SetLoadingMessageLeft("shutdown -h now.", "How was it? Did you have fun?", "We appreciate your accessing to \"Kitamori Shintoshi\".", "Please come again.");
                SetLoadingMessageRight("FinalizeProcessing...", " LogOut  ：", "", "", "");
                // Volume levels 1 to 5 start the noise at -4000 plus 500 per level above 1, so
                // level 3 gives -3000. Any other level gives the -10000 floor. StopSound runs
                // before Play so the noise restarts from the beginning.
                int noiseVolume = -10000;
                if (int_set_volume >= 1 && int_set_volume <= 5) {
                    noiseVolume = -4000 + (int_set_volume - 1) * 500;
                }
                DX.se[98].Volume = noiseVolume;
                StopSound(1, 98);
                DX.se[98].Play();
            }

            // Typewriter effect: a row gains one character per frame only after the row above it
            // is complete. This loop covers rows below str_load_string.Length - 5, starting from
            // row 0.
            for (int row = 0; row < str_load_string.Length - 5; row++) {
                if (str_load_string[row].Length > 0) {
                    if (row == 0 || int_load_char_cnt[row - 1] >= str_load_string[row - 1].Length) {
                        int_load_char_cnt[row] += 1;
                    }
                }
                if (int_load_char_cnt[row] >= str_load_string[row].Length) {
                    int_load_char_cnt[row] = str_load_string[row].Length;
                }
            }

            // Rows from 4 onward advance only on even frames, so they type at half speed.
            if (int_loop_state % 2 == 0) {
                for (int row = 4; row < str_load_string.Length; row++) {
                    if (str_load_string[row].Length > 0) {
                        if (row == 4 || int_load_char_cnt[row - 1] >= str_load_string[row - 1].Length) {
                            int_load_char_cnt[row] += 1;
                        }
                    }
                    if (int_load_char_cnt[row] >= str_load_string[row].Length) {
                        int_load_char_cnt[row] = str_load_string[row].Length;
                    }
                }
                int finishedRows = 0;
                for (int row = 0; row < str_load_string.Length; row++) {
                    if (int_load_char_cnt[row] == str_load_string[row].Length) {
                        finishedRows++;
                    }
                    // result becomes 1 only when every row's count equals its string length.
                    if (finishedRows == int_load_char_cnt.Length) {
                        result = 1;
                    }
                }
            }

            if (result == 1 && !flg_skip_delay) {
                int_loop_wk++;
                if (int_loop_wk > 1) {
                    result = 2;
                }
            }
            return result;
        }

        /// <summary>
        /// Sets the lowest volume for music and effects. Levels 1 to 5 give -4500 plus 500 per
        /// level above 1, so level 3 gives -3500; other levels give -10000. This is 500 below the
        /// noise's starting volume for the same level.
        /// </summary>
        private static void EffectNoise(int change_bgm_vol, int change_se_vol, int change_noise_vol) {
            int minVolume = -10000;
            if (int_set_volume >= 1 && int_set_volume <= 5) {
                minVolume = -4500 + (int_set_volume - 1) * 500;
            }

            for (int index = 0; index < DX.bgm.Length; index++) {
                if (DX.bgm[index] != null && !DX.bgm[index].Disposed) {
                    // Each live music track moves by change_bgm_vol and is clamped between the
                    // floor and ChangeVolume(0). At level 3, a track at -3495 changed by -10 stops
                    // at -3500 and stays there.
                    int volume = DX.bgm[index].Volume + change_bgm_vol;
                    if (volume < minVolume) {
                        volume = minVolume;
                    } else if (volume > ChangeVolume(0)) {
                        volume = ChangeVolume(0);
                    }
                    DX.bgm[index].Volume = volume;
                }
            }

            // The last ten entries of DX.se are left out of this fade. Entry 98, the noise, then
            // gets its own adjustment below.
            for (int index = 0; index < DX.se.Length - 10; index++) {
                if (DX.se[index] != null && !DX.se[index].Disposed) {
                    int volume = DX.se[index].Volume + change_se_vol;
                    if (volume < minVolume) {
                        volume = minVolume;
                    } else if (volume > ChangeVolume(0)) {
                        volume = ChangeVolume(0);
                    }
                    DX.se[index].Volume = volume;
                }
            }

            if (DX.se[98] != null && !DX.se[98].Disposed) {
                int volume = DX.se[98].Volume + change_noise_vol;
                // The noise is clamped between -10000 and ChangeVolume(0) instead of the
                // level-based floor, so positive steps keep raising it until it reaches the upper
                // limit.
                if (volume > ChangeVolume(0)) {
                    volume = ChangeVolume(0);
                } else if (volume < -10000) {
                    volume = -10000;
                }
                DX.se[98].Volume = volume;
            }
        }
    }
}
