/*
 * Writes the config fields to env.dat and reads them back through the game's own methods, called
 * by reflection, to check that each value survives the trip through the file.
 */
using System.IO;
using Xunit;

namespace ad4.Tests
{
    public class ConfigTests
    {
        [Fact]
        public void ConfigDataWrittenReadsBackThroughTheFileEncryption()
        {
            using (Game g = Game.Create()) {
                // Create copies objects/ without its dat folder, so the folder must exist before
                // the write.
                Directory.CreateDirectory(g.Path2("objects/dat"));
                g.Call("InitializeVariable");
                g.Set("flg_full_screen", true);
                g.Set("int_set_volume", 3);
                g.Set("int_text_sp", 0);
                g.Set("int_auto_sp", 4);
                g.Set("flg_skip_all", true);
                g.Call("CreateConfigData");
                // The raw file text must not contain the setting name, so the value is not stored
                // as plain text.
                Assert.DoesNotContain("text_sp", File.ReadAllText(g.Path2("objects/dat/env.dat")));

                g.Set("flg_full_screen", false);
                g.Set("int_set_volume", 5);
                g.Set("int_text_sp", 2);
                g.Set("int_auto_sp", 1);
                g.Set("flg_skip_all", false);
                g.Call("GetConfigData");

                Assert.Equal(true, g.Get("flg_full_screen"));
                Assert.Equal(3, g.Get("int_set_volume"));
                Assert.Equal(0, g.Get("int_text_sp"));
                Assert.Equal(4, g.Get("int_auto_sp"));
                Assert.Equal(true, g.Get("flg_skip_all"));
            }
        }
    }
}
