/*
 * Drives the config screen by clicks at fixed points of the 1280x720 design area, then checks the
 * static fields, env.dat and the playing BGM. Each test starts a fresh game at the title with
 * ToTitle and follows each Click with a WaitState, so the next click comes only once the game loop
 * has reached the state it needs. The first test restarts in the same folder to show that the
 * saved settings are read again at start.
 */
using System.IO;
using Xunit;

namespace ad4.Tests
{
    public class ConfigScreenTests
    {
        [Fact]
        public void TitleConfigOkYesWritesEnvDatThatAFreshStartReads()
        {
            // The folder outlives the first game for the restart below. Create leaves out
            // objects/dat only when it makes a new folder, so the env.dat written here is still
            // there.
            string folder;
            using (Game g = Game.Create()) {
                folder = g.Folder;
                g.ToTitle();
                g.Click(700, 484);
                // State 284 is reached from the title here and from the side menu's config row
                // below.
                g.WaitState(284);
                g.Click(940, 360);          // text speed: instant (0)
                g.Click(597, 260);          // volume: 1
                Assert.Equal(0, g.Get("int_text_sp"));
                Assert.Equal(1, g.Get("int_set_volume"));
                g.Click(890, 655);          // OK
                g.WaitState(285);
                g.Click(578, 398);          // YES
                g.WaitState(123);
            }
            using (Game g = Game.Create(folder)) {
                g.ToTitle();
                string xml = string.Join("\n", (string[])g.Call("DecodeTextFile", g.Path2("objects/dat/env.dat"), ""));
                Assert.Contains("<volume>1</volume>", xml);
                Assert.Contains("<text_sp>0</text_sp>", xml);
                // The new domain starts from the program's static initial state, so these values
                // can only have come from env.dat.
                Assert.Equal(0, g.Get("int_text_sp"));
                Assert.Equal(1, g.Get("int_set_volume"));
            }
        }

        [Fact]
        public void TheVolumeSetAtTheTitleIsTheVolumeOfThePlayingBgm()
        {
            using (Game g = Game.Create()) {
                g.ToTitle();
                g.Click(700, 484);
                g.WaitState(284);
                g.Click(845, 260);          // volume: 5
                g.Click(890, 655);          // OK
                g.WaitState(285);
                g.Click(578, 398);          // YES
                g.WaitState(123);
                g.Click(230, 444);          // Start
                g.WaitState(s => g.BgmPlaying(1), 120);
                System.Threading.Thread.Sleep(1000);
                Assert.Equal(0, g.BgmVolume(1));
            }
        }

        [Fact]
        public void SideMenuConfigCancelYesRestoresTheValuesAndReturnsToPlay()
        {
            using (Game g = Game.Create()) {
                g.ToTitle();
                // The file is read before play so the cancel path can be shown to leave it byte
                // for byte as it was.
                byte[] env = File.ReadAllBytes(g.Path2("objects/dat/env.dat"));
                g.Click(230, 444);          // Start
                g.WaitState(220, 120);
                // Button 1 is the right button, and it brings int_sub_state to 2.
                g.Click(640, 360, 1);       // side menu
                g.WaitState(s => (int)g.Get("int_sub_state") == 2);
                g.Click(1000, 117);         // config row
                g.Click(578, 398);          // YES
                g.WaitState(284, 120);
                Assert.Equal(220, g.Get("int_state_keep"));
                g.Click(940, 360);          // text speed: instant (0)
                g.Click(845, 260);          // volume: 5
                g.Click(1000, 560);         // skip: all
                Assert.Equal(0, g.Get("int_text_sp"));
                Assert.Equal(5, g.Get("int_set_volume"));
                g.Click(640, 360, 1);       // right click: cancel
                g.WaitState(298);
                g.Click(578, 398);          // YES
                // Any state from 200 to 279 counts as back in play. The values are then checked
                // against 3, 3 and false, the ones held before the screen changed them.
                g.WaitState(s => s >= 200 && s < 280, 120);
                Assert.Equal(3, g.Get("int_text_sp"));
                Assert.Equal(3, g.Get("int_set_volume"));
                Assert.Equal(false, g.Get("flg_skip_all"));
                Assert.Equal(env, File.ReadAllBytes(g.Path2("objects/dat/env.dat")));
                g.WaitState(220, 120);
            }
        }

        [Fact]
        public void TextSpeedZeroDrawsTheWholeLineAtOnce()
        {
            using (Game g = Game.Create()) {
                g.ToTitle();
                g.Set("int_text_sp", 0);    // as the config screen's instant label sets them
                g.Set("int_cycle_text", 0);
                g.Click(230, 444);          // Start
                g.WaitState(220, 120);
                g.WaitState(s => (int)g.Get("int_draw_char") > 0);
                Assert.Equal("第一話　朝".Length, g.Get("int_draw_char"));
            }
        }

        [Fact]
        public void SkipAllLetsCtrlPassUnreadLines()
        {
            using (Game g = Game.Create()) {
                g.ToTitle();
                g.Set("flg_skip_all", true);
                g.Click(230, 444);          // Start
                g.WaitState(220, 120);
                // Index 17 is the Ctrl key's Keys value and stays set, so only skipping with Ctrl
                // can carry play into states 231 to 237.
                g.SetAt("flg_keys", 17, true);  // Ctrl held
                g.WaitState(s => s >= 231 && s <= 237, 120);    // up to the choice page
            }
        }
    }
}
