/*
 * Covers the first launch up to the title menu, title-menu input, and both ways of quitting. The
 * first test walks through what ToTitle does for the others: Start, state 110, a click, then state
 * 123. A quit is checked by Join returning in time, a null Error and a final state of 999.
 */
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace ad4.Tests
{
    public class StartTests
    {
        [Fact]
        public void FirstStartWritesConfigAndGlobalDataAndReachesTheTitleMenu()
        {
            using (Game g = Game.Create()) {
                // Start with no argument goes past the window-size question, and the client width
                // ends up at 1280.
                g.Start();
                g.WaitState(110);
                Assert.True(File.Exists(g.Path2("objects/dat/env.dat")));
                Assert.True(File.Exists(g.Path2("objects/dat/glb.dat")));
                g.Click(640, 360);
                g.WaitState(123);
                Assert.Equal(1280, ((Form)g.Get("MainForm")).ClientSize.Width);
            }
        }

        [Fact]
        public void CancelAtTheWindowSizeQuestionQuits()
        {
            using (Game g = Game.Create()) {
                // Cancelling the window-size question ends the game before env.dat is written.
                g.Start(DialogResult.Cancel);
                Assert.True(g.Join(30));
                Assert.Equal(999, g.State);
                Assert.False(File.Exists(g.Path2("objects/dat/env.dat")));
            }
        }

        [Theory]
        [InlineData(230, 444, 200)]
        [InlineData(490, 444, 260)]
        [InlineData(700, 484, 280)]
        public void TitleMenuItemsLeadToTheirScreens(int x, int y, int state)
        {
            using (Game g = Game.Create()) {
                g.ToTitle();
                g.Click(x, y);
                g.WaitState(state);
            }
        }

        [Fact]
        public void ArrowKeysMoveThePointerAlongTheTitleMenu()
        {
            using (Game g = Game.Create()) {
                g.ToTitle();
                g.Point(490, 444);
                g.Key(Keys.Up);
                // From the Load item, Up moves the pointer to the Start item's point.
                Assert.Equal(new System.Drawing.Point(233, 445), g.PointerOnForm());
            }
        }

        [Fact]
        public void ClickOnTheLockedFlagItemRightAfterLoadOpensNothing()
        {
            using (Game g = Game.Create()) {
                g.ToTitle();
                g.Point(490, 444);          // Load
                g.Click(800, 444);          // flag item, locked on a first start
                System.Threading.Thread.Sleep(500);
                // The state stays 123 and str_sel_title_menu stays empty, so no screen was chosen.
                Assert.Equal(123, g.State);
                Assert.Equal("", g.Get("str_sel_title_menu"));
            }
        }

        [Fact]
        public void TitleExitRunsTheShutdownAndEndsMain()
        {
            using (Game g = Game.Create()) {
                g.ToTitle();
                g.Click(990, 484);
                // The exit item goes through state 801 before the game ends at 999.
                g.WaitState(801);
                Assert.True(g.Join(60));
                Assert.Null(g.Error);
                Assert.Equal(999, g.State);
            }
        }

        [Fact]
        public void ClosingTheWindowEndsMain()
        {
            using (Game g = Game.Create()) {
                g.ToTitle();
                g.CloseWindow();
                Assert.True(g.Join(30));
                Assert.Null(g.Error);
                Assert.Equal(999, g.State);
            }
        }
    }
}
