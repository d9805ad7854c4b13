/*
 * Tests the special menu's gallery, music room and karte, along with the unlock data that play
 * writes to glb.dat. Play starts the story from the title and clicks at y 140 until a predicate
 * holds; it fails if the game stops running or 300 seconds pass. PlayThrough runs Play until state
 * 123, the title-menu state. Open skips the title by setting int_state to 400, then waits for 404,
 * the special menu's input state. Unlock flags are read and altered through Get and Set on the
 * game's fields before a screen is opened.
 */
using System;
using Xunit;

namespace ad4.Tests
{
    public class SpecialTests
    {
        /// <summary>From the title: Start, then clicks on the second option's row (which also advance every other page) until the condition holds.</summary>
        static void Play(Game g, Func<Game, bool> until)
        {
            g.Click(230, 444);
            DateTime end = DateTime.UtcNow.AddSeconds(300);
            while (!until(g)) {
                // The failure message carries the current state and g.Error, so a stalled run
                // shows where it stopped.
                Assert.True(g.Running && DateTime.UtcNow < end, "play stopped at state " + g.State + ": " + g.Error);
                g.Click(640, 140);
            }
        }

        static void PlayThrough(Game g) { Play(g, x => x.State == 123); }

        /// <summary>Special menu item (design point), YES, and wait for the screen's input state.</summary>
        static void Open(Game g, int x, int y, int state)
        {
            g.Set("int_state", 400);
            g.WaitState(404, 120);
            g.Click(x, y);
            // Same YES point as the Yes and YesY constants in SaveTests.
            g.Click(578, 398);
            g.WaitState(state, 120);
        }

        [Fact]
        public void KarteFromTheSideMenuShowsTheFirstEpisodesLinesAndReturnsToPlay()
        {
            using (Game g = Game.Create()) {
                g.ToTitle();
                // Plays until state 220 is reached while the loaded episode is ad4_EP03_AKA01_A.
                Play(g, x => x.State == 220 && (string)x.Get("str_load_ep") == "ad4_EP03_AKA01_A");
                g.Click(640, 360, 1);
                g.WaitState(s => (int)g.Get("int_sub_state") == 2);
                // Row y 150 of the side menu opens the karte, whose input state is 464.
                g.Click(1000, 150);
                g.Click(578, 398);
                g.WaitState(464, 120);

                string[][][] text = (string[][][])g.Get("str_kar_text");
                string[] page = (string[])g.Get("str_top_sp_kar_text");
                Assert.Equal(0, g.Get("int_top_sp_kar_cha"));
                Assert.Equal(text[0][0][0], page[0]);
                Assert.Equal(text[0][0][19], page[19]);
                Assert.Equal("", page[8]);
                Assert.Equal(new[] { 0, -1, -1, -1, -1, -1 }, (int[])g.Get("int_kar_page_draw_max"));

                g.Click(1088, 660);
                g.Click(578, 398);
                // Either 220 or 231 (the choice page) counts as having returned to play.
                g.WaitState(s => s == 220 || s == 231, 120);
                Assert.Equal("ad4_EP03_AKA01_A", g.Get("str_load_ep"));
            }
        }

        [Fact]
        public void KartePagesTurnWithTheArrowsAndShowOnlyUnlockedLines()
        {
            using (Game g = Game.Create()) {
                g.ToTitle();
                bool[][][] seen = (bool[][][])g.Get("flg_transit_kar_text");
                seen[4][0][3] = true;
                seen[4][2][1] = true;
                g.Set("flg_transit_kar_text", seen);
                Open(g, 557, 315, 464);
                string[][][] text = (string[][][])g.Get("str_kar_text");

                // With only character 4 unlocked, the karte opens on character 4.
                Assert.Equal(4, g.Get("int_top_sp_kar_cha"));
                Assert.Equal(text[4][0][3], ((string[])g.Get("str_top_sp_kar_text"))[3]);
                // Three clicks at x 720 end on page 2, waiting for 464 after each click; one click
                // at x 620 then goes back to page 1.
                g.Click(720, 700);
                g.WaitState(464);
                g.Click(720, 700);
                g.WaitState(464);
                g.Click(720, 700);
                g.WaitState(464);
                Assert.Equal(2, g.Get("int_top_sp_kar_page"));
                string[] page = (string[])g.Get("str_top_sp_kar_text");
                Assert.Equal(text[4][2][1], page[1]);
                Assert.Equal("", page[0]);
                g.Click(620, 700);
                g.WaitState(464);
                Assert.Equal(1, g.Get("int_top_sp_kar_page"));
            }
        }

        [Fact]
        public void SpecialMenuItemsAskYesNoAndLeadBackToTheTitle()
        {
            using (Game g = Game.Create()) {
                g.ToTitle();
                g.Set("int_state", 400);
                g.WaitState(404, 120);
                // The gallery item asks first (405), NO at x 704 returns to 404, and the music
                // item asks with 407.
                g.Click(180, 175);
                Assert.Equal(405, g.State);
                g.Click(704, 398);
                Assert.Equal(404, g.State);
                g.Click(345, 245);
                Assert.Equal(407, g.State);
                g.Click(704, 398);
                g.Click(557, 315);
                g.Click(578, 398);
                // nothing unlocked yet: the karte opens on the first character with no lines and no next page
                g.WaitState(464, 120);
                Assert.Equal(0, g.Get("int_top_sp_kar_cha"));
                Assert.All((string[])g.Get("str_top_sp_kar_text"), l => Assert.Equal("", l));
                g.Click(1088, 660);
                g.Click(578, 398);
                g.WaitState(404, 120);
                // The point at 1088,655 with YES leaves the special menu for the title state 123.
                g.Click(1088, 655);
                g.Click(578, 398);
                g.WaitState(123, 120);
            }
        }

        [Fact]
        public void GalleryShowsASeenBackgroundFullScreenAndIgnoresALockedOne()
        {
            using (Game g = Game.Create()) {
                g.ToTitle();
                PlayThrough(g);
                Open(g, 180, 175, 424);
                // A click on a locked thumbnail leaves the state at 424.
                g.Click(800, 150);
                Assert.Equal(424, g.State);
                // The seen background opens full screen as 425 with int_sel_sp_eve_pic set to 1,
                // and any click returns to 424.
                g.Click(190, 150);
                Assert.Equal(425, g.State);
                Assert.Equal(1, g.Get("int_sel_sp_eve_pic"));
                g.Click(640, 360);
                Assert.Equal(424, g.State);
            }
        }

        [Fact]
        public void MusicRoomPlaysAndStopsAHeardBgm()
        {
            using (Game g = Game.Create()) {
                g.ToTitle();
                PlayThrough(g);
                Open(g, 345, 245, 444);
                // The row at y 247 holds an unheard BGM, so clicking it leaves int_play_sp_bgm at
                // -1.
                g.Click(190, 247);
                Assert.Equal(-1, g.Get("int_play_sp_bgm"));
                // Clicking the heard BGM's row once starts it and clicking again stops it.
                g.Click(190, 172);
                Assert.True(g.BgmPlaying(1));
                g.Click(190, 172);
                Assert.False(g.BgmPlaying(1));
            }
        }

        [Fact]
        public void GlbDatUnlocksOnlyTheBackgroundsAndBgmShownInPlay()
        {
            string folder;
            using (Game g = Game.Create()) {
                g.ToTitle();
                PlayThrough(g);
                folder = g.Folder;
            }
            using (Game g = Game.Create(folder)) {
                // A fresh game resets its variables and then reads glb.dat from the reused folder,
                // so the flags come from that file alone.
                g.Call("InitializeVariable");
                g.Call("GetGlobalData");
                bool[] eve = (bool[])g.Get("flg_transit_eve");
                bool[] bgm = (bool[])g.Get("flg_transit_bgm");
                // background 3 stands on the row of the option not taken, so it stays locked
                for (int i = 0; i < eve.Length; i++) Assert.True(eve[i] == (i == 1 || i == 2), "background " + i);
                // BGM 1 is the only one unlocked.
                for (int i = 0; i < bgm.Length; i++) Assert.True(bgm[i] == (i == 1), "bgm " + i);
            }
        }
    }
}
