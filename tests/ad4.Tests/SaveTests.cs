/*
 * Drives the game through its save and load screens with simulated clicks, then checks the slot
 * files, the save-screen data arrays and the restored script position. Each test starts from the
 * title with PlayTo and reaches a target line. It opens the side menu with SideMenu, saves with
 * SaveSlot, and leaves a screen again with Back. Each helper waits for a state number after its
 * clicks, so the next step only runs once the game has reached the screen that step expects. A
 * second Game.Create on the same folder reuses the files a first run wrote.
 */
using System;
using System.IO;
using System.Threading;
using Xunit;

namespace ad4.Tests
{
    public class SaveTests
    {
        /// <summary>
        /// Screen point of the YES button on the confirm dialogs, used by every helper and test
        /// here.
        /// </summary>
        const int Yes = 578, YesY = 398;

        /// <summary>Title Start, then clicks on until the given line is on screen.</summary>
        static void PlayTo(Game g, string line)
        {
            g.ToTitle();
            // Clicks the Start item, then waits for state 220. This is the state in which Line()
            // is read after a Back or a load as well.
            g.Click(230, 444);
            g.WaitState(220, 120);
            Advance(g, line);
        }

        /// <summary>Clicks (at y) until the given line is on screen.</summary>
        static void Advance(Game g, string line, int y = 360)
        {
            // Polls up to 30 times, a second apart, and clicks only while the line is still
            // missing, so no click is made once the target line is shown. If about 30 seconds pass
            // without it, the final Assert fails with the last line seen.
            for (int i = 0; i < 30 && g.Line() != line; i++) {
                Thread.Sleep(1000);
                if (g.Line() != line) g.Click(640, y);
            }
            Assert.Equal(line, g.Line());
        }

        /// <summary>Right click opens the side menu; row y 37 is save, 77 load; YES opens its screen.</summary>
        static void SideMenu(Game g, int rowY, int screen)
        {
            // Repeats the right click (button argument 1) while int_sub_state stays 0, at most ten
            // tries a second apart. The row is clicked only at sub-state 2, and YES only once it
            // reaches 3 or more.
            for (int i = 0; i < 10 && (int)g.Get("int_sub_state") == 0; i++) {
                g.Click(640, 360, 1);
                Thread.Sleep(1000);
            }
            g.WaitState(s => (int)g.Get("int_sub_state") == 2, 60);
            g.Click(1000, rowY);
            g.WaitState(s => (int)g.Get("int_sub_state") >= 3, 60);
            g.Click(Yes, YesY);
            g.WaitState(screen, 120);
        }

        /// <summary>A slot click (slot 1 is at 160,250) and YES on the save screen.</summary>
        static void SaveSlot(Game g, int x, int y)
        {
            // 249 is the state awaited after the slot click, before YES. 245 is the save-screen
            // state that SideMenu callers pass, reached again after the save.
            g.Click(x, y);
            g.WaitState(249);
            g.Click(Yes, YesY);
            g.WaitState(245);
        }

        static void Back(Game g)
        {
            // Either 258 or 278 counts as the confirm state here. Callers then wait for 220 to be
            // back in play.
            g.Click(1100, 618);
            g.WaitState(s => s == 258 || s == 278);
            g.Click(Yes, YesY);
        }

        [Fact]
        public void SaveWritesTheSlotFileAndBackReturnsToTheSamePage()
        {
            using (Game g = Game.Create()) {
                PlayTo(g, "扉の開く音がした。");
                SideMenu(g, 37, 245);
                SaveSlot(g, 160, 250);

                // Slot 1 of tab 1 is written as 0101.dat, beside the shared glb.dat. The delete
                // test shows slot 1 of tab 2 as 0201.dat.
                Assert.True(File.Exists(g.Path2("objects/dat/0101.dat")));
                Assert.True(File.Exists(g.Path2("objects/dat/glb.dat")));
                Assert.Equal("扉の開く音がした。", g.GetAt("str_save_data_text", 0));
                // The stored date must read as four digits, slash, two, slash, two, a space, then
                // hours and minutes.
                Assert.Matches(@"^\d{4}/\d\d/\d\d \d\d:\d\d$", (string)g.GetAt("str_save_data_date", 0));
                Assert.Equal("SYSTEM-321-DATA_id_kae01a", g.GetAt("str_save_data_ep", 0));

                Back(g);
                g.WaitState(220, 120);
                Assert.Equal("扉の開く音がした。", g.Line());
            }
        }

        [Fact]
        public void LoadFromTheTitleAfterARestartResumesAtTheSavedPage()
        {
            // The folder outlives the first game, so the restarted game reads the slot file and
            // glb.dat saved there.
            string folder;
            using (Game g = Game.Create()) {
                folder = g.Folder;
                PlayTo(g, "　・黙っている");  // the choice page (231)
                Advance(g, "楓「ありがとう。」", 60);  // 話しかける: choice=1
                SideMenu(g, 37, 245);
                SaveSlot(g, 160, 250);
            }
            using (Game g = Game.Create(folder)) {
                g.ToTitle();
                // The title's Load item leads here to state 265, the load screen, which the
                // side-menu load path awaits as well.
                g.Click(490, 444);
                g.WaitState(265, 120);
                g.Click(400, 250);  // slot 2 is empty: nothing to load
                Thread.Sleep(300);
                // The state must still be 265 after 300 ms, showing that the click on the empty
                // slot opened nothing.
                Assert.Equal(265, g.State);
                g.Click(160, 250);
                // 269 is the load confirm state, and YES then returns to play (220).
                g.WaitState(269);
                g.Click(Yes, YesY);
                g.WaitState(220, 120);

                Assert.Equal("ad4_EP01_KAE01_A", g.Get("str_load_ep"));
                Assert.Equal("楓「ありがとう。」", g.Line());
                // The choice made by clicking at y 60 survives the restart as str_var[0] "choice"
                // with int_val[0] equal to 1.
                Assert.Equal("choice", g.GetAt("str_var", 0));
                Assert.Equal(1, g.GetAt("int_val", 0));
                Assert.Equal(true, g.Call("CanSkip", "ad4_EP01_KAE01_A", 0));  // seen flags from glb.dat
                Advance(g, "外に出た。");
            }
        }

        [Fact]
        public void LoadRestoresTheBgmFlagsFromTheSavedBgmFlags()
        {
            using (Game g = Game.Create()) {
                PlayTo(g, "　・黙っている");
                Advance(g, "楓「ありがとう。」", 60);
                Advance(g, "ここで体験版はおわり。");  // event CG 2 (BG_STREET) seen, BGM 1 played
                SideMenu(g, 37, 245);
                SaveSlot(g, 160, 250);
                Back(g);
                g.WaitState(220, 120);
                // Row y 77 of the side menu is load. Its screen is the same state 265 the title's
                // Load reaches.
                SideMenu(g, 77, 265);
                g.Click(160, 250);
                g.WaitState(269);
                g.Click(Yes, YesY);
                g.WaitState(220, 120);

                Assert.Equal("ここで体験版はおわり。", g.Line());
                // Only BGM 1 is flagged after the load, matching the BGM flags that were saved.
                Assert.Equal(true, g.GetAt("flg_transit_bgm_app", 1));
                Assert.Equal(false, g.GetAt("flg_transit_bgm_app", 2));
            }
        }

        [Fact]
        public void OverwriteReplacesTheSlot()
        {
            using (Game g = Game.Create()) {
                PlayTo(g, "扉の開く音がした。");
                SideMenu(g, 37, 245);
                SaveSlot(g, 160, 250);
                Back(g);
                g.WaitState(220, 120);
                Advance(g, "どうする？");
                SideMenu(g, 37, 245);
                // Before the second save, slot 1 still shows the text of the first save.
                Assert.Equal("扉の開く音がした。", g.GetAt("str_save_data_text", 0));
                SaveSlot(g, 160, 250);

                Assert.Equal("どうする？", g.GetAt("str_save_data_text", 0));
                // Exactly one slot file matches 0*.dat afterwards, so the overwrite reused the
                // same file.
                Assert.Single(Directory.GetFiles(g.Path2("objects/dat"), "0*.dat"));
            }
        }

        [Fact]
        public void DeleteRemovesThatSlotFileAlone()
        {
            using (Game g = Game.Create()) {
                PlayTo(g, "扉の開く音がした。");
                SideMenu(g, 37, 245);
                SaveSlot(g, 160, 250);
                g.Click(205, 79);  // tab 2 slides in
                // The wait needs both the save state and int_top_save_tab equal to 2, since the
                // tab slides in after the click.
                g.WaitState(s => s == 245 && (int)g.Get("int_top_save_tab") == 2, 60);
                // Index 0 of the text array now shows slot 1 of tab 2, which is empty.
                Assert.Equal("", g.GetAt("str_save_data_text", 0));
                SaveSlot(g, 160, 250);
                Assert.True(File.Exists(g.Path2("objects/dat/0201.dat")));

                g.Click(265, 153);  // the x button of slot 1
                // 251 is the delete confirm state, and YES returns to the save screen (245).
                g.WaitState(251);
                g.Click(Yes, YesY);
                g.WaitState(245);

                Assert.False(File.Exists(g.Path2("objects/dat/0201.dat")));
                Assert.True(File.Exists(g.Path2("objects/dat/0101.dat")));
                Assert.Equal("", g.GetAt("str_save_data_text", 0));
            }
        }
    }
}
