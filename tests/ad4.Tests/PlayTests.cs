using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;

namespace ad4.Tests
{
    public class PlayTests
    {
        const string Ep1 = "ad4_EP01_KAE01_A", Ep3 = "ad4_EP03_AKA01_A";

        static string Where(Game g)
        {
            object text = null;
            try { text = g.Read("DrawPagePass." + g.Get("int_draw_line") + ".str_txt"); } catch (Exception) { }
            return g.State + "/" + g.Get("int_sub_state") + "/" + g.Get("str_load_ep") + "/" + g.Get("int_read_line") + "/" + g.Get("int_set_line") + "/" + text;
        }

        /// <summary>Waits until the line is typed out, then gives the input (again while an effect still runs) until play moves on.</summary>
        static void Next(Game g, Action input)
        {
            g.WaitState(s => (s == 220 | s == 231) && (bool)g.Get("flg_end_eff_text"));
            string at = Where(g);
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

        /// <summary>From the first page to the choice page, and the option at y (first 60, second 100) clicked.</summary>
        static void Choose(Game g, int y)
        {
            for (int i = 0; i < 3; i++) Next(g, () => g.Click(640, 360));
            Next(g, () => g.Click(640, 360));
            Assert.Equal(231, g.State);
            Next(g, () => g.Click(200, y));
        }

        static void ClickWhile(Game g, int state)
        {
            while (g.State == state) g.Click(640, 360);
        }

        [Fact]
        public void StartPlaysBothEpisodesAndRecordsThemInGlobalData()
        {
            using (Game g = Game.Create()) {
                Play(g);
                Assert.Equal("第一話　朝", g.Read("DrawPagePass.0.str_txt"));
                Next(g, () => g.Click(640, 360));
                Next(g, () => g.Key(Keys.Enter));
                Next(g, () => g.Key(Keys.Space));
                Next(g, () => g.Wheel(1));
                g.WaitState(231);
                Next(g, () => g.Click(200, 60));
                Assert.Equal("楓「ありがとう。」", g.Read("DrawPagePass.0.str_txt"));
                Next(g, () => g.Click(640, 360));
                Next(g, () => g.Click(640, 360));
                Assert.Equal(238, g.State);
                ClickWhile(g, 238);
                g.WaitState(220, 120);
                Assert.Equal(Ep3, g.Get("str_load_ep"));
                Next(g, () => g.Click(640, 360));
                Next(g, () => g.Click(640, 360));
                Assert.Equal(239, g.State);
                ClickWhile(g, 239);
                g.WaitState(123, 120);

                string[] lines = (string[])g.Call("DecodeTextFile", g.Path2("objects/dat/glb.dat"), "");
                XElement glb = XDocument.Parse(string.Join("\n", lines)).Root;
                Assert.Equal("true", glb.Element("special").Value);
                string[] eps = glb.Element("transit_ep").Elements().Select(e => e.Value).ToArray();
                bool[][] read = glb.Element("transit_line").Elements().Select(a => a.Elements().Select(b => b.Value == "true").ToArray()).ToArray();
                bool[] ep1 = read[Array.IndexOf(eps, Ep1)];
                Assert.All(new[] { 0, 1, 2, 3, 6, 8 }, i => Assert.True(ep1[i]));
                Assert.False(ep1[7]);
                Assert.Equal(new[] { true, true }, read[Array.IndexOf(eps, Ep3)]);
                bool[] kae = glb.Element("transit_kar").Elements().First().Elements().First().Elements().Select(b => b.Value == "true").ToArray();
                Assert.Equal(new[] { 0, 1, 2, 3, 4, 5, 6, 7, 11, 12, 13, 14, 15, 16, 17, 18, 19 }, Enumerable.Range(0, kae.Length).Where(i => kae[i]));
            }
        }
    }
}
