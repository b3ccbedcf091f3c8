/*
 * Drives the Select Cache screen, Target, through its controls and handlers by name. Each test
 * starts from a known set of saved entries, opens the screen with given settings, and checks the
 * list, the text fields, the messages shown and the entries written back. Entries use
 * name;latitude;longitude;link;status, with status 1 for FOUND and 2 for NOT FOUND, and the screen
 * shows coordinates in decimal or in degrees and minutes as posUnits says.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BasicGPSOuput;
using Xunit;

namespace BasicGPS.Tests
{
    // The Select Cache screen, as the main screen opens it.
    public class TargetTests : IDisposable
    {
        /// <summary>
        /// Alpha has status 1, FOUND, which Select warns about.
        /// </summary>
        const string Alpha = "Alpha;55.5;-3.25;*;1";
        const string Zulu = "Zulu;1;2;*;2";
        /// <summary>
        /// The list names the two import files produce: the name, padded, then the code in
        /// brackets.
        /// </summary>
        const string Loc = "Old Mill Bridge by walker   (GC1A2B3)";
        const string Gpx = "Castle View                 (GC4X5Y6)";
        readonly Dialogs dialogs = new Dialogs();
        Target target;

        public TargetTests()
        {
            Ui.Reset(Zulu, Alpha);
        }

        public void Dispose()
        {
            target?.Dispose();
            dialogs.Dispose();
        }

        void Open(SetupOptions options = null)
        {
            target = new Target();
            target.myOptions = options ?? new SetupOptions();
            target.Show();
        }

        void Fill(string name, string latitude, string longitude)
        {
            Ui.Type(target, "txtName", name);
            Ui.Type(target, "txtLatitude", latitude);
            Ui.Type(target, "txtLongitude", longitude);
        }

        ComboBox List => Ui.Get<ComboBox>(target, "cboDestination");
        ComboBox Status => Ui.Get<ComboBox>(target, "cboCacheStatus");

        [Fact]
        public void ListsTheSavedCachesByNameAndPickingOneFillsItsFields()
        {
            Open();
            // The list is sorted by name even though Zulu is saved first, and the first entry's
            // fields show on opening.
            Assert.Equal(new object[] { "Alpha", "Zulu" }, List.Items.Cast<object>());
            Assert.Equal("55.5", Ui.Text(target, "txtLatitude"));

            List.SelectedIndex = 1;
            Assert.Equal("Zulu", Ui.Text(target, "txtName"));
            Assert.Equal("1", Ui.Text(target, "txtLatitude"));
            Assert.Equal("2", Ui.Text(target, "txtLongitude"));
            // Status 2 shows as NOT FOUND.
            Assert.Equal("NOT FOUND", Status.Text);

            // a badly formed entry is left out, not the entries after it
            target.Dispose();
            // The latitude 5x cannot be parsed, so only that entry is dropped and an error is
            // shown.
            Ui.Reset(Alpha, "Bad;5x;1;*;0", Zulu);
            Open();
            Assert.StartsWith("Error in 'loadFile()'", dialogs.Said[0]);
            Assert.Equal(new object[] { "Alpha", "Zulu" }, List.Items.Cast<object>());
        }

        [Fact]
        public void NewCacheTypedInDecimalIsSavedAndListed()
        {
            Open();
            Ui.Click(target, "btnNew_Click");
            // An unparseable latitude is refused with a warning, and nothing is saved.
            Fill("Home", "55.98x", "-3.670892");
            Ui.Click(target, "btnUpdate_Click");
            Assert.Equal("Please Check Position Data!", dialogs.Said[0]);
            Assert.DoesNotContain("Home", Ui.Caches);

            Fill("Home", "55.9889017", "-3.670892");
            Ui.Click(target, "btnUpdate_Click");
            // Decimal input is saved as typed, with '*' as the link and status 0, and the new name
            // is selected.
            Assert.Contains("Home;55.9889017;-3.670892;*;0|", Ui.Caches);
            Assert.Equal("Home", List.SelectedItem);

            // the separators of the cache file are left out of a name
            Ui.Click(target, "btnNew_Click");
            Fill("Shed;West|2", "56", "-3");
            Ui.Click(target, "btnUpdate_Click");
            // ';' and '|' are removed from the name.
            Assert.Contains("|ShedWest2;56;-3;*;0|", Ui.Caches);
        }

        [Fact]
        public void NewCacheTypedInDegreesMinutesIsSavedInDecimal()
        {
            Open(Ui.Settings(posUnits: "DMSFormat"));
            Ui.Click(target, "btnNew_Click");
            Fill("Hill", "N 55\u00b0 41.78034", "W 3\u00b0 17.0319");
            Ui.Click(target, "btnUpdate_Click");

            // 41.78034 / 60 = 0.696339 is added to 55; W gives -(3 + 17.0319 / 60) = -3.283865.
            Assert.Contains("Hill;55.696339;-3.283865;*;0|", Ui.Caches);
        }

        [Fact]
        public void UpdateWarnsOfEmptyOutOfRangeAndBadlyFormedValuesAndSavesNothing()
        {
            Open(Ui.Settings(posUnits: "DMSFormat"));
            Fill("Hill", "", "W 3\u00b0 17.0319");
            Ui.Click(target, "btnUpdate_Click");
            Fill("Hill", "N 95\u00b0 1.5", "W 3\u00b0 17.0319");
            Ui.Click(target, "btnUpdate_Click");
            Fill("Hill", "55.69", "W 3\u00b0 17.0319");
            Ui.Click(target, "btnUpdate_Click");

            // An empty value gets the general warning, 95 degrees is out of range, and a decimal
            // value under the degrees-and-minutes setting is a format error.
            Assert.Equal("Please Check Position Data!", dialogs.Said[0]);
            Assert.Equal("Location Coordinates are Incorrect. (Outwith Range)", dialogs.Said[1]);
            Assert.StartsWith("Error in Position Format", dialogs.Said[2]);
            Assert.DoesNotContain("Hill", Ui.Caches);
        }

        [Fact]
        public void UpdateOnAnExistingNameChangesItsCoordinatesAndStatus()
        {
            Open();
            Fill("Alpha", "56", "-3.5");
            Status.SelectedIndex = 2;
            Ui.Click(target, "btnUpdate_Click");

            // The entry with the matching name is changed in place and stays before Zulu; status
            // index 2 saves status 2.
            Assert.Equal("Alpha;56;-3.5;*;2|" + Zulu + "|", Ui.Caches);
        }

        [Fact]
        public void DeleteRemovesTheSelectedCacheOnlyWhenConfirmed()
        {
            Open();
            dialogs.Answer(Dialogs.Cancel);
            Ui.Click(target, "btnDel_Click");
            Assert.Contains("Alpha", Ui.Caches);

            dialogs.Answer(Dialogs.Ok);
            Ui.Click(target, "btnDel_Click");
            // Both presses show the same confirmation, and only the confirmed one deletes.
            Assert.Equal(new[] { "Sure to Delete Location?", "Sure to Delete Location?" }, dialogs.Said);
            Assert.Equal(Zulu + "|", Ui.Caches);
        }

        [Fact]
        public void SelectHandsTheCacheBackAfterAWarningWhenItIsFound()
        {
            Open();
            Ui.Type(target, "txtLatitude", "55.5x");
            Ui.Click(target, "BtnSelect_Click");
            // A bad latitude keeps the screen open after a warning.
            Assert.Equal("Please Check Position Data!", dialogs.Said[0]);
            Assert.True(target.Visible);

            Ui.Type(target, "txtLatitude", "55.5");
            dialogs.Answer(Dialogs.No);
            Ui.Click(target, "BtnSelect_Click");
            // Alpha is FOUND, so Select asks first: No keeps the screen open, and Yes closes it
            // and hands back the saved coordinates and name.
            Assert.StartsWith("You have Selected a Cache which is Already Marked as being 'FOUND'", dialogs.Said[1]);
            Assert.True(target.Visible);

            dialogs.Answer(Dialogs.Yes);
            Ui.Click(target, "BtnSelect_Click");
            Assert.False(target.Visible);
            Assert.Equal(55.5, target.tarLatitude);
            Assert.Equal(-3.25, target.tarLongitude);
            Assert.Equal("Alpha", target.tarName);
        }

        [Fact]
        public void SelectInDegreesMinutesHandsBackTheSavedCoordinatesAndCancelHandsBackNone()
        {
            Open(Ui.Settings(posUnits: "DMSFormat"));
            List.SelectedIndex = 1;
            // 1 degree shows after N, with the degrees padded to three places and 0.0 minutes.
            Assert.Equal("N   1\u00b0 0.0", Ui.Text(target, "txtLatitude"));
            Ui.Click(target, "BtnSelect_Click");
            Assert.Equal(1.0, target.tarLatitude);
            Assert.Equal("Zulu", target.tarName);

            Ui.Click(target, "btnCancel_Click");
            // Cancel hands back 0,0 and an empty name, which Form1 treats as no cache.
            Assert.Equal(0, target.tarLatitude);
            Assert.Equal(0, target.tarLongitude);
            Assert.Equal("", target.tarName);
        }

        [Fact]
        public void ImportsLocAndGpxFilesAndSkipsNamesAlreadySaved()
        {
            Open();
            dialogs.Answer(Dialogs.Open(Ui.Data("caches.loc")), Dialogs.Ok, Dialogs.Open(Ui.Data("caches.loc")));
            Ui.Click(target, "btnImport_Click");
            Ui.Click(target, "btnImport_Click");
            Assert.Equal("Import Completed: (1) Caches Loaded.", dialogs.Said[1]);
            // A second import of the same file skips the name already saved, and each import
            // reports its counts.
            Assert.Equal("Import Completed: (0) Caches Loaded and (1) Not Loaded as already existing in Database.", dialogs.Said[3]);
            // A LOC import stores the cache page address as the link.
            Assert.Contains(Loc + ";55.95123;-3.19345;http://www.geocaching.com/seek/cache_details.aspx?wp=GC1A2B3;0|", Ui.Caches);

            dialogs.Answer(Dialogs.Open(Ui.Data("caches.gpx")));
            Ui.Click(target, "btnImport_Click");
            // A GPX import stores the cache's XML in the link field.
            Assert.Contains(Gpx + ";55.94701;-3.20166;<?xml version='1.0' encoding='utf-8'?><gpx><code>GC4X5Y6</code><name>Castle View</name>", Ui.Caches);
            Assert.Equal(new object[] { "Alpha", Gpx, Loc, "Zulu" }, List.Items.Cast<object>());
        }

        [Fact]
        public void TheFirstPictureOpensALocCachesPage()
        {
            Ui.Reset(Loc + ";55.95123;-3.19345;http://www.geocaching.com/seek/cache_details.aspx?wp=GC1A2B3;0");
            Open();
            string link = null;
            dialogs.Answer(form => { link = ((CacheDetails)form).cacheLink; form.Close(); });
            Ui.Click(target, "pictureBox1_Click");
            // The stored address is opened with a query suffix added.
            Assert.Equal("http://www.geocaching.com/seek/cache_details.aspx?wp=GC1A2B3&Submit6=Go", link);
        }

        [Fact]
        public void TheSecondPictureShowsAGpxCachesDescriptionHintAndLogs()
        {
            Ui.Reset();
            Open();
            dialogs.Answer(Dialogs.Open(Ui.Data("caches.gpx")), Dialogs.Ok);
            Ui.Click(target, "btnImport_Click");
            string shown = null;
            dialogs.Answer(form => { shown = Ui.Text(form, "txtDesc"); form.Close(); });
            Ui.Click(target, "pictureBox2_Click");
            // The description starts with the code and name, then type, container, difficulty and
            // terrain, followed by the text, the hint and the logs.
            Assert.StartsWith("GC4X5Y6 - Castle View\r\nType: Traditional Cache\r\nContainer: Small\r\nDifficulty: 1.5  Terrain: 2", shown);
            Assert.Contains("A quick find---Look over the wall", shown);
            Assert.Contains("HINT: Under the ivy", shown);
            Assert.Contains("Trailwalker (Found it)\r\nNice view [and] easy find", shown);
        }

        [Fact]
        public void DegreesMinutesAreWrittenAndReadBackInEveryQuarter()
        {
            Open();
            // Minutes are the fraction times 60, printed with up to four decimals and at least
            // one, so 0.696339 * 60 = 41.78034 shows as 41.7803 and 0.2 * 60 = 12 as 12.0. The
            // degrees are padded to three places after the hemisphere letter.
            Assert.Equal("N  55\u00b0 41.7803", Target.getDMFormat("Lat", 55.696339));
            Assert.Equal("W   3\u00b0 17.0319", Target.getDMFormat("Long", -3.283865));
            Assert.Equal("S  33\u00b0 52.5", Target.getDMFormat("Lat", -33.875));
            Assert.Equal("E 151\u00b0 12.6", Target.getDMFormat("Long", 151.21));
            Assert.Equal("N  56\u00b0 12.0", Target.getDMFormat("Lat", 56.2));
            Assert.Equal("W   4\u00b0 12.0", Target.getDMFormat("Long", -4.2));
            // getDecimalFormat reverses this, with S and W giving negative values, so 33 + 52.5 /
            // 60 gives -33.875 under S.
            Assert.Equal(-33.875, (double)Ui.Call(target, "getDecimalFormat", "S  33\u00b0 52.5"), 9);
            Assert.Equal(151.21, (double)Ui.Call(target, "getDecimalFormat", "E 151\u00b0 12.6"), 9);
            Assert.Equal(-4.2, (double)Ui.Call(target, "getDecimalFormat", "W   4\u00b0 12.0"), 9);
        }

        [Fact]
        public void CoordinatesAreInRangeUpToTheirLimits()
        {
            Open();
            // The limits of 90 and 180 themselves are valid, and values just past them are not.
            Assert.True((bool)Ui.Call(target, "CheckPositionValid", -90.0, 180.0));
            Assert.False((bool)Ui.Call(target, "CheckPositionValid", 90.1, 0.0));
            Assert.False((bool)Ui.Call(target, "CheckPositionValid", 0.0, -180.1));
        }
    }
}
