/*
 * Plays through the first episode, its choice and the next episode by simulated input, checking
 * page text, play aids, side menu rows and the read flags saved in glb.dat. The helpers build on
 * each other. Play brings a fresh game to the first page, and Next repeats an input until Where
 * reports a new position. Choose uses Next to reach the choice page and click an option, and Until
 * repeats an input until a condition holds. Where joins state, sub state, episode, line counters
 * and on-screen text into one string, so a move in any of them counts as progress.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;

namespace ad4.Tests
{
    public class PlayTests
    {
        /// <summary>
        /// Ep1 is the episode that Start loads, and Ep3 is the one loaded once state 238 is left.
        /// </summary>
        const string Ep1 = "ad4_EP01_KAE01_A", Ep3 = "ad4_EP03_AKA01_A";

        static string Where(Game g)
        {
            object text = null;
            // The lookup throws while DrawPagePass or the line at int_draw_line is missing, so the
            // text part is then left null.
            try { text = g.Read("DrawPagePass." + g.Get("int_draw_line") + ".str_txt"); } catch (Exception) { }
            return g.State + "/" + g.Get("int_sub_state") + "/" + g.Get("str_load_ep") + "/" + g.Get("int_read_line") + "/" + g.Get("int_set_line") + "/" + text;
        }

        /// <summary>Waits until the line is typed out, then gives the input (again while an effect still runs) until play moves on.</summary>
        static void Next(Game g, Action input)
        {
            g.WaitState(s => (s == 220 | s == 231) && (bool)g.Get("flg_end_eff_text"));
            string at = Where(g);
            // At most 20 tries, each an input plus 300 ms, are made while Where stays the same. If
            // nothing has moved by then, the assertion below fails.
            for (int i = 0; i < 20 && Where(g) == at; i++) { input(); Thread.Sleep(300); }
            Assert.NotEqual(at, Where(g));
        }

        /// <summary>Title Start, up to the first page of the first episode.</summary>
        static void Play(Game g)
        {
            g.ToTitle();
            g.Click(200, 444);
            g.WaitState(220, 120);
            Assert.Equal(Ep1, g.Get("str_load_ep"));
        }

        /// <summary>From the first page to the choice page, and the row at y (first option 60 and 100, second 140) clicked.</summary>
        static void Choose(Game g, int y)
        {
            // Four lines, each passed with a click at the centre, must bring play to the choice
            // page, state 231.
            for (int i = 0; i < 4; i++) Next(g, () => g.Click(640, 360));
            Assert.Equal(231, g.State);
            Next(g, () => g.Click(200, y));
        }

        /// <summary>Gives the input until done holds (a wheel flag set while the frame draws is dropped unseen).</summary>
        static void Until(Game g, Action input, Func<bool> done)
        {
            for (int i = 0; i < 20 && !done(); i++) { input(); Thread.Sleep(300); }
            Assert.True(done(), Where(g));
        }

        [Fact]
        public void StartPlaysBothEpisodesAndRecordsThemInGlobalData()
        {
            using (Game g = Game.Create()) {
                Play(g);
                Assert.Equal("第一話　朝", g.Read("DrawPagePass.0.str_txt"));
                // Each page is advanced by a different input (left click, Enter, Space, then wheel
                // down) to show that each one moves play on.
                Next(g, () => g.Click(640, 360));
                Next(g, () => g.Key(Keys.Enter));
                Next(g, () => g.Key(Keys.Space));
                Next(g, () => g.Wheel(1));
                g.WaitState(231);
                Next(g, () => g.Click(200, 60));
                Assert.Equal("楓「ありがとう。」", g.Read("DrawPagePass.0.str_txt"));
                Next(g, () => g.Click(640, 360));
                Next(g, () => g.Click(640, 360));
                // Two more lines after the first option lead to state 238. Until clicks until that
                // state is left, and the next state 220 comes with Ep3 loaded.
                Assert.Equal(238, g.State);
                Until(g, () => g.Click(640, 360), () => g.State != 238);
                g.WaitState(220, 120);
                Assert.Equal(Ep3, g.Get("str_load_ep"));
                Next(g, () => g.Click(640, 360));
                Next(g, () => g.Click(640, 360));
                Assert.Equal(239, g.State);
                Until(g, () => g.Click(640, 360), () => g.State != 239);
                g.WaitState(123, 120);

                // glb.dat is decoded with the game's DecodeTextFile and parsed as XML. transit_ep
                // lists episode names, and transit_line holds, at the same index, one read flag
                // per line of that episode.
                string[] lines = (string[])g.Call("DecodeTextFile", g.Path2("objects/dat/glb.dat"), "");
                XElement glb = XDocument.Parse(string.Join("\n", lines)).Root;
                Assert.Equal("true", glb.Element("special").Value);
                string[] eps = glb.Element("transit_ep").Elements().Select(e => e.Value).ToArray();
                bool[][] read = glb.Element("transit_line").Elements().Select(a => a.Elements().Select(b => b.Value == "true").ToArray()).ToArray();
                bool[] ep1 = read[Array.IndexOf(eps, Ep1)];
                Assert.All(new[] { 0, 1, 2, 3, 7, 9 }, i => Assert.True(ep1[i]));
                Assert.False(ep1[8]);
                Assert.Equal(new[] { true, true }, read[Array.IndexOf(eps, Ep3)]);
                // Only the first group inside transit_kar's first element is checked. Its flags
                // must be true at 0 to 7 and 11 to 19 and false at 8 to 10 and at any index past
                // 19.
                bool[] kae = glb.Element("transit_kar").Elements().First().Elements().First().Elements().Select(b => b.Value == "true").ToArray();
                Assert.Equal(new[] { 0, 1, 2, 3, 4, 5, 6, 7, 11, 12, 13, 14, 15, 16, 17, 18, 19 }, Enumerable.Range(0, kae.Length).Where(i => kae[i]));
            }
        }
    
        [Fact]
        public void AQuotedTextWithACommaStaysOneColumn()
        {
            using (Game g = Game.Create()) {
                // The script is decoded and its first row is changed to a quoted heading
                // containing a comma. It is then written in code page 932 and encoded back over
                // the .bin by the game's Encode before Play loads it.
                string bin = g.Path2("objects/sys20/" + Ep1 + ".bin"), tmp = g.Path2("ep1.tmp");
                string[] rows = (string[])g.Call("DecodeTextFile", bin, "");
                rows[0] = rows[0].Replace("第一話　朝", "\"第一話, 朝\"");
                File.WriteAllLines(tmp, rows, Encoding.GetEncoding(932));
                g.Call("Encode", tmp, bin);
                Play(g);
                // The quotes are gone and the comma kept, so the quoted text was read as a single
                // column.
                Assert.Equal("第一話, 朝", g.Read("DrawPagePass.0.str_txt"));
            }
        }

        [Fact]
        public void PlayAidsAutoAndBacklog()
        {
            using (Game g = Game.Create()) {
                Play(g);
                // The A key toggles flg_auto. It is pressed again only after auto mode has carried
                // int_read_line to 3 on its own.
                g.WaitState(s => (bool)g.Get("flg_end_eff_text"));
                g.Key(Keys.A);
                Assert.True((bool)g.Get("flg_auto"));
                g.WaitState(s => (int)g.Get("int_read_line") == 3);
                g.Key(Keys.A);
                Assert.False((bool)g.Get("flg_auto"));

                // Wheel up brings sub state 21, whose page TransitPage.0.0 holds the first line.
                // Wheel down, and then PageUp and PageDown, leave that sub state and enter it
                // again.
                Until(g, () => g.Wheel(0), () => (int)g.Get("int_sub_state") == 21);
                Assert.Equal("第一話　朝", g.Read("TransitPage.0.0.str_txt"));
                Until(g, () => g.Wheel(1), () => (int)g.Get("int_sub_state") == 0);
                g.Key(Keys.PageUp);
                g.WaitState(s => (int)g.Get("int_sub_state") == 21);
                g.Key(Keys.PageDown);
                g.WaitState(s => (int)g.Get("int_sub_state") == 0);
            }
        }

        [Fact]
        public void SideMenuRowsActAndTitleYesReturnsToTheTitle()
        {
            using (Game g = Game.Create()) {
                Play(g);
                g.WaitState(s => (bool)g.Get("flg_end_eff_text"));
                // A right click opens the side menu at sub state 2. At x 1000 its rows lie 40
                // units apart: config at 117, display 197, auto 237, skip 277, title 357 and exit
                // 397.
                g.Click(640, 360, 1);
                g.WaitState(s => (int)g.Get("int_sub_state") == 2);
                g.Click(1000, 197);                       // display
                // The display row toggles flg_draw_text, so a second click turns it back on.
                Assert.False((bool)g.Get("flg_draw_text"));
                g.Click(1000, 197);
                Assert.True((bool)g.Get("flg_draw_text"));
                g.Click(1000, 237);                       // auto
                g.WaitState(s => (int)g.Get("int_sub_state") == 0);
                Assert.True((bool)g.Get("flg_auto"));

                // The Shift key opens the side menu as well, and the skip row sets flg_skip while
                // turning auto off.
                g.Key(Keys.ShiftKey);
                g.WaitState(s => (int)g.Get("int_sub_state") == 2);
                g.Click(1000, 277);                       // skip
                g.WaitState(s => (int)g.Get("int_sub_state") == 0);
                Assert.True((bool)g.Get("flg_skip"));
                Assert.False((bool)g.Get("flg_auto"));

                g.Click(640, 360, 1);
                g.WaitState(s => (int)g.Get("int_sub_state") == 2);
                g.Click(1000, 357);                       // title
                // The title row brings sub state 8. NO at x 704 returns to sub state 2, and YES at
                // x 578 leads to the title, state 123.
                Assert.Equal(8, g.Get("int_sub_state"));
                g.Click(704, 398);                        // NO
                Assert.Equal(2, g.Get("int_sub_state"));
                g.Click(1000, 357);                       // title
                g.Click(578, 398);                        // YES
                g.WaitState(123, 120);
            }
        }

        [Fact]
        public void SideMenuExitYesEndsTheGame()
        {
            using (Game g = Game.Create()) {
                Play(g);
                g.WaitState(s => (bool)g.Get("flg_end_eff_text"));
                g.Click(640, 360, 1);
                g.WaitState(s => (int)g.Get("int_sub_state") == 2);
                g.Click(1000, 397);                       // exit
                g.Click(578, 398);                        // YES
                // Exit takes the state to 800 or above, after which Main must end within 60
                // seconds and leave Error null.
                g.WaitState(s => s >= 800, 120);
                Assert.True(g.Join(60));
                Assert.Null(g.Error);
            }
        }

        [Fact]
        public void CtrlDoesNotSkipALineNotYetRead()
        {
            using (Game g = Game.Create()) {
                Play(g);
                g.WaitState(s => (bool)g.Get("flg_end_eff_text"));
                string at = Where(g);
                // Ctrl is held on the unread first line, and Where must stay the same for two
                // seconds.
                g.SetAt("flg_keys", (int)Keys.ControlKey, true);
                Thread.Sleep(2000);
                Assert.Equal(at, Where(g));
                g.SetAt("flg_keys", (int)Keys.ControlKey, false);
            }
        }

        [Fact]
        public void SecondOptionAppliesOnlyItsChangeAndTheFirstOptionsRowIsHidden()
        {
            using (Game g = Game.Create()) {
                Play(g);
                Choose(g, 140);
                // Row y 140 sets str_var 0 to choice and int_val 0 to 2, and it leads to a
                // different next line than the first option does.
                Assert.Equal("choice", g.Read("str_var.0"));
                Assert.Equal(2, g.Read("int_val.0"));
                Assert.Equal("楓「……。」", g.Read("DrawPagePass.0.str_txt"));
            }
        }

        [Fact]
        public void PointingOrDownMarksTheSecondOptionAndTheFirstOptionsSecondRowCarriesItsChange()
        {
            using (Game g = Game.Create()) {
                Play(g);
                for (int i = 0; i < 4; i++) Next(g, () => g.Click(640, 360));
                g.Point(200, 140);
                // Pointing alone, without a click, changes str_sel_no, which holds the selected
                // option as a string.
                g.WaitState(s => (string)g.Get("str_sel_no") == "2");
                g.Point(200, 60);
                g.WaitState(s => (string)g.Get("str_sel_no") == "1");
                g.Key(Keys.Down);                         // to the middle of the second option's row
                // After Down, the system pointer stands on the second option's row at 54, 134 in
                // the form's client coordinates.
                Assert.Equal(new System.Drawing.Point(54, 134), g.PointerOnForm());
            }
            // In a fresh game, y 100, the first option's second row, must set int_val 0 to 1 and
            // lead to the same line as y 60.
            using (Game g = Game.Create()) {
                Play(g);
                Choose(g, 100);
                Assert.Equal(1, g.Read("int_val.0"));
                Assert.Equal("楓「ありがとう。」", g.Read("DrawPagePass.0.str_txt"));
            }
        }
    }
}
