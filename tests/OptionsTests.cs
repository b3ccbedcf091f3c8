/*
 * Opens a fresh Options screen for each test, presses its boxes by name, and checks both the boxes
 * and the six values that a later loadDefaults reads back. The first test shows how the boxes map
 * to settings: checkBox2 with chkNM gives MilesNM, checkBox4 DMSFormat, chkAudio AudioON,
 * chkDipslayName Name, chkDiv100 DIV100 and chkHideAlt hide.
 */
using System;
using System.IO;
using System.Windows.Forms;
using BasicGPSOuput;
using Xunit;

namespace BasicGPS.Tests
{
    // The Options screen and the settings file it keeps.
    public class OptionsTests : IDisposable
    {
        readonly Options options = new Options();

        public OptionsTests()
        {
            Ui.Reset();
            options.Show();
        }

        public void Dispose()
        {
            options.Dispose();
        }

        bool Ticked(string box) => Ui.Get<CheckBox>(options, box).Checked;
        void Tick(string box) => Ui.Press(options, box);

        [Fact]
        public void UpdateSavesTheTicksAndOptionsShowsThemAgain()
        {
            // Under the defaults, the boxes for kilometres and decimal are ticked.
            Assert.True(Ticked("checkBox3"));
            Assert.True(Ticked("checkBox5"));
            Tick("checkBox2");
            Tick("chkNM");
            Tick("checkBox4");
            Tick("chkAudio");
            Tick("chkDipslayName");
            Tick("chkDiv100");
            Tick("chkHideAlt");
            Ui.Click(options, "btnUpdate_Click");
            // Update saves the settings and hides the screen.
            Assert.False(options.Visible);

            SetupOptions saved = new SetupOptions();
            saved.loadDefaults();
            Assert.Equal(new[] { "MilesNM", "DMSFormat", "AudioON", "Name", "DIV100", "hide" },
                new[] { saved.disUnits, saved.posUnits, saved.audio, saved.nameOnScreen, saved.division, saved.hideAlt });

            // A new screen reads the file and ticks the same boxes again.
            using (Options again = new Options())
            {
                again.Show();
                Assert.True(Ui.Get<CheckBox>(again, "checkBox2").Checked);
                Assert.True(Ui.Get<CheckBox>(again, "chkNM").Checked);
                Assert.False(Ui.Get<CheckBox>(again, "checkBox3").Checked);
                Assert.True(Ui.Get<CheckBox>(again, "checkBox4").Checked);
                Assert.False(Ui.Get<CheckBox>(again, "checkBox5").Checked);
                Assert.True(Ui.Get<CheckBox>(again, "chkHideAlt").Checked);
            }
        }

        [Fact]
        public void CancelClosesAndKeepsTheSettingsAsTheyWere()
        {
            Ui.Settings(disUnits: "Miles");
            string before = File.ReadAllText(Ui.Beside("BasicGPS.opts"));
            Tick("checkBox3");
            Ui.Click(options, "btnCancel_Click");

            Assert.False(options.Visible);
            // Cancel leaves the file exactly as it was written before.
            Assert.Equal(before, File.ReadAllText(Ui.Beside("BasicGPS.opts")));
        }

        [Fact]
        public void PairedBoxesExcludeEachOtherAndNauticalMilesGoOnlyWithMiles()
        {
            Tick("checkBox2");
            Tick("chkNM");
            // Ticking miles clears kilometres, and ticking kilometres again clears both miles and
            // nautical miles.
            Assert.False(Ticked("checkBox3"));

            Tick("checkBox3");
            Assert.False(Ticked("checkBox2"));
            Assert.False(Ticked("chkNM"));

            Tick("checkBox5");
            // Pressing checkBox5 leaves checkBox4 ticked.
            Assert.True(Ticked("checkBox4"));
        }

        [Fact]
        public void EnableWindowsGpsSettingsRunsOnceAndGreysItself()
        {
            Ui.Click(options, "btnSettings_Click");
            // The button is disabled after its first use.
            Assert.False(Ui.Get<Button>(options, "btnSettings").Enabled);
        }
    }
}
