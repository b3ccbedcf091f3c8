/*
 * Drives Form1 through its handlers, called by name. Each test starts the form on a list of fixes,
 * steps the timer by hand, opens dialogs through the menu handlers with answers queued beforehand,
 * and checks the label texts, the compass fields and the saved cache entries. Castle and Fix give
 * a known route whose numbers recur below: about 29698 m at a bearing of 98 degrees.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BasicGPSOuput;
using Xunit;

namespace BasicGPS.Tests
{
    // The main screen as Program.Main starts it, with the GPS stand-in reading a fixes file.
    public class MainScreenTests : IDisposable
    {
        /// <summary>
        /// A cache entry in name;latitude;longitude;link;status order, where status 0 means not
        /// set.
        /// </summary>
        const string Castle = "Castle;55.95;-3.2;*;0";
        /// <summary>
        /// A fix in latitude;longitude;altitude;heading order.
        /// </summary>
        const string Fix = "55.9895;-3.672;42;35";
        readonly Dialogs dialogs = new Dialogs();
        Form1 form;

        public MainScreenTests()
        {
            Ui.Reset(Castle);
        }

        public void Dispose()
        {
            form?.Dispose();
            dialogs.Dispose();
        }

        void Start(params string[] fixes)
        {
            Ui.Fixes(fixes);
            form = new Form1();
            form.Show();
            Timer timer = Ui.Get<Timer>(form, "timer1");
            // Confirms that Form1_Load started the timer before the timer is switched off.
            Assert.True(timer.Enabled);
            // from here each fix is taken when the test ticks, not the clock
            timer.Enabled = false;
        }

        void Tick() => Ui.Click(form, "timer1_Tick");
        string Shown(string label) => Ui.Text(form, label);
        Compass2 Compass => Ui.Get<Compass2>(form, "compass2");

        void SelectCastle()
        {
            // The answer clicks Select on the cache screen that menuSelect_Click opens.
            dialogs.Answer(target => Ui.Click(target, "BtnSelect_Click"));
            Ui.Click(form, "menuSelect_Click");
        }

        [Fact]
        public void ShowsEachFixInTurnAndNoFixWithoutOne()
        {
            // Each tick takes the next fix, and negative values show as S and W.
            Start(Fix, "-33.875;151.21;3;0");
            Tick();
            Assert.Equal(new[] { "55.98950 N", "3.67200 W", "Alt: 42 m" }, new[] { Shown("lblLatitude"), Shown("lblLongitude"), Shown("lblAltitude") });
            Tick();
            Assert.Equal(new[] { "33.87500 S", "151.21000 E", "Alt: 3 m" }, new[] { Shown("lblLatitude"), Shown("lblLongitude"), Shown("lblAltitude") });

            form.Dispose();
            // With no fixes at all, the first tick shows No fix.
            Start();
            Tick();
            Assert.Equal("No fix", Shown("lblLatitude"));
        }

        [Fact]
        public void ShowsDegreesMinutesAndDividesBy100AsTheSettingsSay()
        {
            Ui.Settings(posUnits: "DMSFormat", division: "DIV100");
            // 5598.95 / 100 = 55.9895 and 0.9895 * 60 = 59.37 minutes; 367.2 / 100 = 3.672 and
            // 0.672 * 60 = 40.32.
            Start("5598.95;-367.2;42;35");
            Tick();
            Assert.Equal("N  55\u00b0 59.37", Shown("lblLatitude"));
            Assert.Equal("W   3\u00b0 40.32", Shown("lblLongitude"));
        }

        [Fact]
        public void DistanceBearingAndCompassFollowTheChosenCacheUntilCancelled()
        {
            Start(Fix);
            Tick();
            SelectCastle();
            Assert.Equal("29.698 km", Shown("lblDistance"));
            Assert.Equal("Bearing: 98\u00b0", Shown("lblBearing"));
            // The name stays empty under the default NoName setting.
            Assert.Equal("", Shown("lblName"));
            // Heading 35 comes from the fix and bearing 98 from the route.
            Assert.Equal(new object[] { 35, 98, true }, new object[] { Compass.heading, Compass.bearing, Compass.showcache });

            // Cancel hands back 0,0, which Form1 reads as no cache.
            dialogs.Answer(target => Ui.Click(target, "btnCancel_Click"));
            Ui.Click(form, "menuSelect_Click");
            Assert.False(Compass.showcache);
            Assert.Equal("", Shown("lblDistance"));
        }

        [Fact]
        public void OptionsChangeTheUnitsNameAndAltitudeLabelOnTheMainScreen()
        {
            Start(Fix);
            Tick();
            SelectCastle();
            Point shown = Ui.Get<Label>(form, "lblAltitude").Location;

            dialogs.Answer(options =>
            {
                // These boxes switch the units to miles, show the name and move the altitude
                // label.
                Ui.Press(options, "checkBox2");
                Ui.Press(options, "chkDipslayName");
                Ui.Press(options, "chkHideAlt");
                Ui.Click(options, "btnUpdate_Click");
            });
            Ui.Click(form, "menuOptions_Click");
            // 29698 m / 1609.344 = 18.454 mi.
            Assert.Equal("18.454 mi", Shown("lblDistance"));
            Assert.Equal("Castle", Shown("lblName"));
            Assert.NotEqual(shown, Ui.Get<Label>(form, "lblAltitude").Location);

            Ui.Settings(disUnits: "MilesNM");
            // loadOptions is called directly to pick up MilesNM, and the tick redraws 29698 / 1852
            // = 16.036 NM.
            Ui.Call(form, "loadOptions");
            Tick();
            Assert.Equal("16.036 NM", Shown("lblDistance"));
        }

        [Fact]
        public void AnnouncesEachStepAsTheCacheGetsCloserOnlyWithAudioOn()
        {
            // Each fix lies due north of Castle, at about 150, 80 and 30 m.
            string[] walk = { "55.951349;-3.2;40;180", "55.950719;-3.2;40;180", "55.95027;-3.2;40;180" };
            Start(walk);
            SelectCastle();
            Tick();
            Tick();
            // With audio off, audioStep never leaves 0.
            Assert.Equal(0, Ui.Get<int>(form, "audioStep"));

            form.Dispose();
            Ui.Settings(audio: "AudioON");
            Start(walk);
            SelectCastle();
            // The cache is chosen before the first tick, while hasFix is false, so nothing is
            // announced then. After that, 150 m is under no threshold, 80 m is under 100 for step
            // 1, and 30 m is under 100 and 50 for step 2.
            Tick();
            Assert.Equal(0, Ui.Get<int>(form, "audioStep"));
            Tick();
            Assert.Equal(1, Ui.Get<int>(form, "audioStep"));
            Tick();
            Assert.Equal(2, Ui.Get<int>(form, "audioStep"));
        }

        [Fact]
        public void SavePositionAddsTheFixAsANewCache()
        {
            Start(Fix);
            Tick();
            dialogs.Answer(target =>
            {
                Ui.Type(target, "txtName", "Car park");
                Ui.Click(target, "btnUpdate_Click");
                Ui.Click(target, "btnCancel_Click");
            });
            Ui.Click(form, "menuSave_Click");
            // The fix's coordinates are saved with '*' as the link and status 0.
            Assert.Contains("Car park;55.9895;-3.672;*;0|", Ui.Caches);
        }

        [Fact]
        public void ImportMenuImportsAFileAndClosesTheCacheScreen()
        {
            Start(Fix);
            dialogs.Answer(Dialogs.Open(Ui.Data("caches.loc")));
            Ui.Click(form, "menuImport_Click");
            Assert.Equal("Import Completed: (1) Caches Loaded.", dialogs.Said[1]);
            Assert.Contains("(GC1A2B3);55.95123;-3.19345;", Ui.Caches);
            // Only the main form remains, so the cache screen closed itself after importing.
            Assert.Equal(1, Application.OpenForms.Count);
        }

        [Fact]
        public void MapShowsTheFixAndComesBackWithItsZoomAndViewAfterEachRefresh()
        {
            Start(Fix);
            Tick();
            Map first = null;
            Map second = null;
            dialogs.Answer(map =>
            {
                first = (Map)map;
                for (int i = 0; i < 10; i++)
                {
                    // The first map ends with zoom 17 and sat 1, and its timer tick leads to a
                    // refresh that opens a second map.
                    Ui.Click(map, "menuItem3_Click");
                }
                Ui.Click(map, "menuItem2_Click");
                Ui.Click(map, "timer1_Tick");
            }, map =>
            {
                second = (Map)map;
                Ui.Click(map, "menuItem1_Click");
            });
            Ui.Click(form, "menuMap_Click");

            // No cache is chosen, so the first map gets the fix and a 0,0 target.
            Assert.Equal(new[] { 55.9895, -3.672, 0, 0 }, new[] { first.Latitude, first.Longitude, first.TarLat, first.TarLong });
            // The second map starts with the first one's zoom and sat, carried through mapZoom and
            // mapSat.
            Assert.Equal(new[] { 17, 1 }, new[] { second.zoom, second.sat });
            Assert.Equal(2, dialogs.Said.Count);
        }
    }
}
