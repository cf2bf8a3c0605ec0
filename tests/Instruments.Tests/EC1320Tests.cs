/*
 * Drives the EC1320 instrument form through the simulated memory map and checks what its gauge
 * elements, colors, ini entries and window show. Each test gets a fresh instance: the constructor
 * zeroes every map value the tests touch, starts the form on its ini and takes its widget, and
 * Dispose closes the form. Tests feed values with Drive.Sim and then call the form's timer
 * handlers by name, so map reads and needle steps happen exactly when a test asks for them.
 * Elements are then fetched by name from the widget's instrument and compared.
 */
extern alias EC1320;

using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using PerpetuumSoft.Instrumentation.Model;
using PerpetuumSoft.Instrumentation.Model.Specialized;
using PerpetuumSoft.Instrumentation.Windows.Forms;
using Utility;
using Xunit;
using InstrumentForm = EC1320::InstrumentForm;
using Label = PerpetuumSoft.Instrumentation.Model.Label;

public sealed class EC1320Tests : IDisposable
{
    private const string Ini = "EC1320_old_instrument.ini";
    private readonly InstrumentForm form;
    private readonly IndicatorWidget widget;

    public EC1320Tests()
    {
        // Every map value the tests read is set to zero and the button press is set to empty, so
        // values written by an earlier test cannot show in this one.
        Drive.Sim("EngineData.ManifoldPress1=0", "EngineData.RPMEngine1=0", "EngineData.OilPress1=0", "FuelData.FuelFlow1=0", "FuelData.TotalFuelAvail=0", "FuelData.TotalFuelUsed=0",
            "AcfSystemsData.Battery1Volts=0", "AcfSystemsData.Battery1PowerOn=0", "AcfSystemsData.Battery2PowerOn=0", "AcfSystemsData.AvionicsPowerOn=0", "ButtonData.ButtonPressed=");
        // Custom1 to Custom13 feed the twelve reading arrows and reading3, so all of them start
        // from zero.
        for (int i = 1; i <= 13; i++)
        {
            Drive.Sim("CustomData.Custom" + i + "=0");
        }
        form = Drive.Start<InstrumentForm>(Ini);
        widget = Drive.Field<IndicatorWidget>(form, "widget1");
    }

    public void Dispose()
    {
        form.Dispose();
    }

    private T Element<T>(string name) where T : Element
    {
        // The cast throws InvalidCastException when the named element is of another type, so a
        // wrong T fails the test at once.
        return (T)widget.Instrument.GetObject(name);
    }

    // One read of the maps, then the needles' steps.
    private void Read(int steps = 5)
    {
        Drive.Handle(form, "timer1_Tick");
        Drive.Handle(form, "uditimer_Tick", steps);
    }

    [Fact]
    public void NeedlesStepToTheirMapValuesInDefaultSteppingSteps()
    {
        string[] needles = { "reading2arrow", "reading3arrow", "reading4arrow", "reading5arrow", "reading6arrow", "reading7arrow", "reading8arrow", "reading9arrow", "reading10arrow", "reading11arrow", "reading12arrow", "reading13arrow" };
        for (int i = 0; i < needles.Length; i++)
        {
            // Custom1 to Custom12 get 101 to 112, one distinct target per arrow, so reading2arrow
            // must show 101 and reading13arrow 112, and any mix-up between arrows fails.
            Drive.Sim("CustomData.Custom" + (i + 1) + "=" + (101 + i));
        }
        // The loop above stopped at Custom12, so Custom13=13 overwrites nothing and only feeds
        // reading3.
        Drive.Sim("EngineData.ManifoldPress1=25", "EngineData.RPMEngine1=2400", "CustomData.Custom13=13", "EngineData.OilPress1=60", "FuelData.FuelFlow1=12", "FuelData.TotalFuelAvail=48", "FuelData.TotalFuelUsed=20", "AcfSystemsData.Battery1Volts=13.5");
        Read(1);
        // After one step each needle has covered a fifth of its gap: manifold pressure goes from 0
        // to 5 of its target 25, and RPM from 0 to 480 of 2400.
        Assert.Equal(5, Element<Slider>("manifoldPress").Value, 6);
        Assert.Equal(480, Element<Slider>("engineRpm").Value, 6);
        // Five more steps, six in all, put every needle on its map value.
        Drive.Handle(form, "uditimer_Tick", 5);
        for (int i = 0; i < needles.Length; i++)
        {
            Assert.Equal(101 + i, Element<Slider>(needles[i]).Value, 6);
        }
        Assert.Equal(25, Element<Slider>("manifoldPress").Value, 6);
        Assert.Equal(2400, Element<Slider>("engineRpm").Value, 6);
        Assert.Equal(13, Element<Slider>("reading3").Value, 6);
        Assert.Equal(60, Element<Slider>("oilPress").Value, 6);
        Assert.Equal(12, Element<Slider>("instantfueldemand").Value, 6);
        // Fuel flow feeds two elements, instantfueldemand and fuelflowNeedle, and fuel available
        // feeds two more.
        Assert.Equal(12, Element<Slider>("fuelflowNeedle").Value, 6);
        Assert.Equal(48, Element<Slider>("fuelAvail").Value, 6);
        Assert.Equal(48, Element<Slider>("fuelAvailNeedle").Value, 6);
        Assert.Equal(20, Element<Slider>("fuelUsed").Value, 6);
        // batteryamps shows the Battery1Volts value unchanged.
        Assert.Equal(13.5, Element<Slider>("batteryamps").Value, 6);
    }

    /// <summary>
    /// Endurance is hours with the minutes after the point: 60 / 24 = 2.5 h shows 2.30, 49.2 / 24 =
    /// 2.05 h shows 2.03, and zero flow or zero fuel shows 0.
    /// </summary>
    [Theory]
    [InlineData(60, 24, 2.30)]
    [InlineData(49.2, 24, 2.03)]
    [InlineData(60, 0, 0)]
    [InlineData(0, 24, 0)]
    public void EnduranceShowsFuelAvailableOverFuelFlowAsHoursAndMinutes(double available, double flow, double endurance)
    {
        Drive.Sim("FuelData.TotalFuelAvail=" + available, "FuelData.FuelFlow1=" + flow);
        Read();
        Read();
        // All three endurance elements carry the same value.
        Assert.Equal(endurance, Element<Slider>("endurance1").Value, 6);
        Assert.Equal(endurance, Element<Slider>("endurance2").Value, 6);
        Assert.Equal(endurance, Element<Slider>("endurance3").Value, 6);
    }

    [Fact]
    public void EnduranceIsZeroOnceFuelFlowStopsAndTheReadsGoOn()
    {
        Drive.Sim("FuelData.TotalFuelAvail=60", "FuelData.FuelFlow1=12");
        // This first read with flow 12 gives the endurance a non-zero value before the flow drops
        // to 0.
        Read();
        Drive.Sim("FuelData.FuelFlow1=0");
        // Reads that come before the needle's steps are done, until the needle has settled.
        for (int i = 0; i < 800; i++)
        {
            Read(3);
        }
        // No tolerance here, so the endurance must land on 0 itself and not merely near it.
        Assert.Equal(0, Element<Slider>("endurance1").Value);
        Drive.Sim("AcfSystemsData.Battery1Volts=13.5");
        // A later map change still reaches its element, so the long run of reads has not stopped
        // the updates.
        Read();
        Assert.Equal(13.5, Element<Slider>("batteryamps").Value, 6);
    }

    [Fact]
    public void ReadingsTurnRedAtTheirLimitsAndWhiteBelow()
    {
        string[] arrows = { "reading2arrow", "reading3arrow", "reading4arrow", "reading5arrow", "reading6arrow", "reading7arrow" };
        string[] bars = { "vsibar", "aoabar", "mapbar", "reading3bar", "enginebar", "gauge3bar" };
        // Each pass first sets the elements exactly onto their limits and then 0.01 below them, so
        // a value that reaches a limit exactly counts as red.
        foreach (double below in new[] { 0.0, 0.01 })
        {
            // The sliders are written directly, without the map, so the single uditimer_Tick below
            // tests only the coloring.
            Element<Slider>("engineRpm").Value = 2580 - below;
            Element<Slider>("manifoldPress").Value = 31 - below;
            foreach (string arrow in arrows)
            {
                // All six arrows get 380. The six bars and their text labels are then checked
                // together against one color.
                Element<Slider>(arrow).Value = 380 - below;
            }
            Drive.Handle(form, "uditimer_Tick");
            Color color = below == 0 ? Color.Red : Color.White;
            Assert.Equal(color, Element<Digits>("rpmDigits").ActiveColor);
            Assert.Equal(color, Element<Label>("rpmDigitsText").Fill.Color);
            Assert.Equal(color, Element<Digits>("manifoldDigits").ActiveColor);
            Assert.Equal(color, Element<Label>("manifoldDigitsText").Fill.Color);
            foreach (string bar in bars)
            {
                Assert.Equal(color, Element<LinearLevel>(bar).Fill.Color);
                Assert.Equal(color, Element<Label>(bar + "text").Fill.Color);
            }
        }
    }

    [Fact]
    public void PowerOffPanelFollowsTheUserSettingsAndThePower()
    {
        Read();
        // With the default settings the panel stays hidden, even though every power value is zero.
        Assert.False(Element<Group>("acfpanel").Visible);
        ToolStripMenuItem userSettings = Drive.Field<ToolStripMenuItem>(form, "userSettingsToolStripMenuItem");
        Drive.Dialog(userSettings, dialog =>
        {
            // The defaults are engine switch on, main switch on and power dependence off.
            Assert.True(((CheckBox)dialog.Controls["engineSwitchCheckBox"]).Checked);
            Assert.True(((CheckBox)dialog.Controls["mainSwitchCheckBox"]).Checked);
            Assert.False(((CheckBox)dialog.Controls["powerDependentCheckBox"]).Checked);
            ((CheckBox)dialog.Controls["powerDependentCheckBox"]).Checked = true;
            ((CheckBox)dialog.Controls["mainSwitchCheckBox"]).Checked = false;
            ((Button)dialog.Controls["okButton"]).PerformClick();
        });
        // OK writes the dialog to the iwUserSettings section, and the untouched engineSwitch is
        // saved as well.
        Assert.Equal("True", IniFiles.ReadInstrumentIni("iwUserSettings", "powerDependent"));
        Assert.Equal("True", IniFiles.ReadInstrumentIni("iwUserSettings", "engineSwitch"));
        // With power dependence on and the main switch off, battery 1 alone leaves acfpanel shown,
        // and adding avionics power hides it.
        Drive.Sim("AcfSystemsData.Battery1PowerOn=1");
        Read();
        Assert.True(Element<Group>("acfpanel").Visible);
        Drive.Sim("AcfSystemsData.AvionicsPowerOn=1");
        Read();
        Assert.False(Element<Group>("acfpanel").Visible);

        Drive.Dialog(userSettings, dialog =>
        {
            ((CheckBox)dialog.Controls["mainSwitchCheckBox"]).Checked = true;
            ((Button)dialog.Controls["cancelButton"]).PerformClick();
        });
        // Cancel drops the change, so mainSwitch is still False in the ini.
        Assert.Equal("False", IniFiles.ReadInstrumentIni("iwUserSettings", "mainSwitch"));
    }

    /// <summary>
    /// The form clears button1 and button2 from the map after a read, and it leaves AcPwr in place.
    /// </summary>
    [Theory]
    [InlineData("button1", "")]
    [InlineData("button2", "")]
    [InlineData("AcPwr", "AcPwr")]
    public void HardwarePressOfItsButtonsIsTakenAndOthersAreLeft(string pressed, string left)
    {
        Drive.Sim("ButtonData.ButtonPressed=" + pressed);
        Read();
        // data holds only what the last read copied, so the map is read again to see what the form
        // left there.
        MemoryMap.ButtonData.read();
        Assert.Equal(left, MemoryMap.ButtonData.data.ButtonPressed);
    }

    [Fact]
    public void ButtonDemoSliderCyclesEveryThreeSeconds()
    {
        // The 3000 ms interval is the three seconds in the test's name.
        Assert.Equal(3000, Drive.Field<Timer>(form, "buttonresettimer").Interval);
        Slider demo = Element<Slider>("buttonpressdemo");
        // Starting from 0, each tick moves the demo slider on by one, and it wraps from 3 back to
        // 0.
        foreach (double value in new double[] { 1, 2, 3, 0 })
        {
            Drive.Handle(form, "buttonresettimer_Tick");
            Assert.Equal(value, demo.Value);
        }
    }

    [Fact]
    public void ZoomsAndKeepsPositionZoomAndLockInTheIni()
    {
        Drive.Mouse(widget, "Wheel", 10, 10, 1200);
        // 473 × 645 is 1.075 times the 440 × 600 that the refresh item restores below.
        Assert.Equal(new Size(473, 645), form.Size);
        Drive.Key(widget, Keys.Subtract);
        // The minus key takes 0.0075 off the scale, from 1.075 to 1.0675, and the new scale is in
        // the ini straight away.
        Assert.Equal(1.0675, double.Parse(IniFiles.ReadInstrumentIni("iwData0", "zoomScale")), 6);
        Drive.Field<ToolStripMenuItem>(form, "refreshToolStripMenuItem").PerformClick();
        Assert.Equal(new Size(440, 600), form.Size);
        Drive.Key(widget, Keys.Add);

        // Locking disables the refresh item.
        Drive.Field<ToolStripMenuItem>(form, "lockToolStripMenuItem").PerformClick();
        Assert.False(Drive.Field<ToolStripMenuItem>(form, "refreshToolStripMenuItem").Enabled);
        Drive.Mouse(widget, "Wheel", 10, 10, 1200);
        // 443 × 604 is about 1.0075 times 440 × 600.
        Assert.Equal(new Size(443, 604), form.Size);
        Drive.Key(widget, Keys.Add);
        form.Location = new Point(30, 40);
        // Deactivate is where the location gets written, so the restarted form below can read it
        // back.
        Drive.Handle(form, "InstrumentForm_Deactivate");

        // A second form built without arguments reads the same ini and must come up at the saved
        // location and size, still locked.
        using (InstrumentForm restarted = new InstrumentForm())
        {
            restarted.Show();
            Assert.Equal(new Point(30, 40), restarted.Location);
            Assert.Equal(new Size(443, 604), restarted.Size);
            Assert.True(Drive.Field<ToolStripMenuItem>(restarted, "lockToolStripMenuItem").Checked);
        }
    }

    [Fact]
    public void BezelMenuTogglesTheBezelAndKeepsTheChoiceAndExitCloses()
    {
        ToolStripMenuItem bezel = Drive.Field<ToolStripMenuItem>(form, "bezelToolStripMenuItem");
        bezel.PerformClick();
        Assert.False(Element<Group>("bezel").Visible);
        Assert.Equal("False", IniFiles.ReadInstrumentIni("iwPanelStatus", "bezel"));
        using (InstrumentForm restarted = new InstrumentForm())
        {
            restarted.Show();
            Assert.False(Drive.Field<IndicatorWidget>(restarted, "widget1").Instrument.GetObject("bezel").Visible);
        }
        bezel.PerformClick();
        Assert.True(Element<Group>("bezel").Visible);
        // Showing the bezel again deletes the key instead of writing True, so a missing key means
        // the bezel is shown.
        Assert.Null(IniFiles.ReadInstrumentIni("iwPanelStatus", "bezel"));

        Drive.Field<ToolStripMenuItem>(form, "exittoolStripMenuItem").PerformClick();
        // The exit item both closes and disposes the form.
        Assert.True(form.IsDisposed);
    }

    [Fact]
    public void TrialTimerHidesTheInstrument()
    {
        Drive.Handle(form, "SessionTimer");
        // One SessionTimer call is enough to hide the widget.
        Assert.False(widget.Visible);
    }

    [Fact]
    public void StartedWithArgumentsUsesThePanelsIniAndHoldsTheLock()
    {
        // The constructor's form is closed so the run started with arguments works alone.
        form.Dispose();
        string ini = Path.Combine(Path.GetTempPath(), "EC1320", "EC1320_Panel1_instrument3.ini");
        Directory.CreateDirectory(Path.GetDirectoryName(ini));
        // The ini is deleted first, so whatever is read from it afterwards comes from this run.
        File.Delete(ini);
        Drive.WheelWithArguments("EC1320", "false", "button1");
        string saved = File.ReadAllText(ini);
        // Unlocked, the run saves a zoom scale of 1.0075.
        Assert.Contains("zoomScale=1.0075", saved);
        Drive.WheelWithArguments("EC1320", "true", "button2");
        // Locked, the same run leaves the file text exactly as it was.
        Assert.Equal(saved, File.ReadAllText(ini));
    }
}
