/*
 * xUnit tests of the CabinTempPA24 MainForm. Each test gets a new form whose INI was deleted and
 * writes simulator values with Drive.Sim. It then calls the form's private handlers, such as
 * ReadTimer_Tick, directly rather than waiting for timers, and checks widget elements by name.
 * Tests that change the static InstrumentSettings restore them, since later tests share those
 * statics.
 */
using System;
using System.IO;
using System.Windows.Forms;
using PerpetuumSoft.Instrumentation.Model;
using PerpetuumSoft.Instrumentation.Windows.Forms;
using Utility;
using Xunit;
using Label = PerpetuumSoft.Instrumentation.Model.Label;

public sealed class CabinTempPA24Tests : IDisposable
{
    private const string Ini = "CabinTempPA24_old_instrument.ini";
    private readonly MainForm form;
    private readonly IndicatorWidget widget;

    public CabinTempPA24Tests()
    {
        // The memory maps keep what earlier tests wrote, so every value the form reads is reset
        // here before it starts.
        Drive.Sim("CustomData.Custom14=0", "AcfSystemsData.Battery1PowerOn=0", "AcfSystemsData.Battery2PowerOn=0", "ButtonData.ButtonPressed=", "EnviroData.IsDark=0");
        form = Drive.Start<MainForm>(Ini);
        widget = Drive.Field<IndicatorWidget>(form, "indicatorWidget");
    }

    public void Dispose()
    {
        form.Dispose();
    }

    /// <summary>
    /// A name not in the instrument gives null from GetObject, so a misspelt name fails at first
    /// use, not at the cast.
    /// </summary>
    private T Element<T>(string name) where T : Element
    {
        return (T)widget.Instrument.GetObject(name);
    }

    [Fact]
    public void ShowsTemperatureWhileABatteryIsOnAndThePowerOffPanelOtherwise()
    {
        Drive.Sim("CustomData.Custom14=21.5", "AcfSystemsData.Battery1PowerOn=1");
        Drive.Handle(form, "ReadTimer_Tick", 2);
        // 21.5 °C × 9/5 + 32 = 70.7 °F.
        Assert.Equal("21.5°C", Element<Label>("textboxCelciusValue").Text);
        Assert.Equal("70.7°F", Element<Label>("textboxFahrenheitValue").Text);
        Assert.False(Element<Group>("panelNightOff").Visible);

        // With both batteries off, the power-off panel shows and the labels freeze: 30 is written
        // but 21.5 stays.
        Drive.Sim("AcfSystemsData.Battery1PowerOn=0");
        Drive.Handle(form, "ReadTimer_Tick");
        Assert.True(Element<Group>("panelNightOff").Visible);
        Drive.Sim("CustomData.Custom14=30");
        Drive.Handle(form, "ReadTimer_Tick");
        Assert.Equal("21.5°C", Element<Label>("textboxCelciusValue").Text);

        Drive.Sim("AcfSystemsData.Battery2PowerOn=1");
        Drive.Handle(form, "ReadTimer_Tick");
        Assert.False(Element<Group>("panelNightOff").Visible);
    }

    [Fact]
    public void AcPowerSwitchTogglesOnEachClickAndOncePerHardwarePress()
    {
        Slider acPower = Element<Slider>("sliderButtonAcPwr");
        // Each press at (60, 44) flips the AC power slider between 0 and 1.
        Drive.Mouse(widget, "Down", 60, 44);
        Assert.Equal(1, acPower.Value);
        Drive.Mouse(widget, "Down", 60, 44);
        Assert.Equal(0, acPower.Value);

        Drive.Sim("ButtonData.ButtonPressed=AcPwr");
        // Three ticks with the press still set toggle the switch only once, and the form clears
        // ButtonPressed to an empty string.
        Drive.Handle(form, "ReadTimer_Tick", 3);
        Assert.Equal(1, acPower.Value);
        MemoryMap.ButtonData.read();
        Assert.Equal("", MemoryMap.ButtonData.data.ButtonPressed);
    }

    [Theory]
    [InlineData("Keypad", "panelDark")]
    [InlineData("Lumilum", "panelNightWhite")]
    public void NightLightingShowsTheGroupThatInstrumentLightingNames(string lighting, string group)
    {
        InstrumentSettings.instrumentLighting = lighting;
        try
        {
            // Darkness alone shows nothing; the group appears only once enableNightMode is on, and
            // hides again in daylight.
            Drive.Sim("EnviroData.IsDark=1");
            Drive.Handle(form, "ReadTimer_Tick");
            Assert.False(Element<Group>(group).Visible);
            InstrumentSettings.enableNightMode = true;
            Drive.Handle(form, "ReadTimer_Tick");
            Assert.True(Element<Group>(group).Visible);
            Drive.Sim("EnviroData.IsDark=0");
            Drive.Handle(form, "ReadTimer_Tick");
            Assert.False(Element<Group>(group).Visible);
        }
        finally
        {
            // Restored even on failure, so later tests see empty lighting and night mode off.
            InstrumentSettings.instrumentLighting = "";
            InstrumentSettings.enableNightMode = false;
        }
    }

    [Fact]
    public void ZoomsAndKeepsPositionZoomAndAlwaysOnTopInTheIni()
    {
        // A delta of 1200 is ten wheel notches of 120; the reset below shows the unzoomed size is
        // 120 by 60.
        Drive.Mouse(widget, "Wheel", 10, 10, 1200);
        Assert.Equal(new System.Drawing.Size(129, 64), form.Size);
        Drive.Key(widget, Keys.Subtract);
        // Each zoom change is saved to the INI at once.
        Assert.Equal(1.0675, double.Parse(IniFiles.ReadInstrumentIni("iwData0", "zoomScale")), 6);
        Drive.Field<ToolStripMenuItem>(form, "resetZoomMenuItem").PerformClick();
        Assert.Equal(new System.Drawing.Size(120, 60), form.Size);
        Drive.Key(widget, Keys.Add);

        ToolStripMenuItem alwaysOnTop = Drive.Field<ToolStripMenuItem>(form, "alwaysOnTopMenuItem");
        alwaysOnTop.PerformClick();
        // While always on top is checked, Reset Zoom is disabled.
        Assert.False(Drive.Field<ToolStripMenuItem>(form, "resetZoomMenuItem").Enabled);
        Drive.Mouse(widget, "Wheel", 10, 10, 1200);
        Assert.Equal(new System.Drawing.Size(121, 60), form.Size);
        Drive.Key(widget, Keys.Add);
        form.Location = new System.Drawing.Point(30, 40);
        // The deactivate handler stores the position; a new MainForm reads the same INI and
        // restores position, size and always on top.
        Drive.Handle(form, "MainForm_Deactivate");

        using (MainForm restarted = new MainForm())
        {
            restarted.Show();
            Assert.Equal(new System.Drawing.Point(30, 40), restarted.Location);
            Assert.Equal(new System.Drawing.Size(121, 60), restarted.Size);
            Assert.True(Drive.Field<ToolStripMenuItem>(restarted, "alwaysOnTopMenuItem").Checked);
        }
    }

    [Fact]
    public void BezelMenuTogglesTheBezelAndKeepsTheChoiceAndExitCloses()
    {
        ToolStripMenuItem bezel = Drive.Field<ToolStripMenuItem>(form, "bezelMenuItem");
        bezel.PerformClick();
        Assert.False(Element<Group>("panelChrome").Visible);
        // Hiding the bezel stores False; showing it again removes the key, so the read gives null
        // rather than True.
        Assert.Equal("False", IniFiles.ReadInstrumentIni("iwPanelStatus", "bezel"));
        using (MainForm restarted = new MainForm())
        {
            restarted.Show();
            Assert.False(((Group)Drive.Field<IndicatorWidget>(restarted, "indicatorWidget").Instrument.GetObject("panelChrome")).Visible);
        }
        bezel.PerformClick();
        Assert.True(Element<Group>("panelChrome").Visible);
        Assert.Null(IniFiles.ReadInstrumentIni("iwPanelStatus", "bezel"));

        Drive.Field<ToolStripMenuItem>(form, "exitMenuItem").PerformClick();
        Assert.True(form.IsDisposed);
    }

    [Fact]
    public void TrialTimerHidesTheInstrument()
    {
        // The tests run unlicensed, so one trial timer tick hides the widget.
        Assert.False(InstrumentSettings.instrumentLicensed);
        Drive.Handle(form, "LicenseTimer_Tick");
        Assert.False(widget.Visible);
    }

    [Fact]
    public void StartedWithArgumentsUsesThePanelsIniAndHoldsTheLock()
    {
        // This test runs the built program as its own process instead.
        form.Dispose();
        // Panel1 and 3 from the launcher arguments form the INI name; deleting it lets the first
        // run write a fresh file.
        string ini = Path.Combine(Path.GetTempPath(), "CabinTempPA24", "CabinTempPA24_Panel1_instrument3.ini");
        Directory.CreateDirectory(Path.GetDirectoryName(ini));
        File.Delete(ini);
        Drive.WheelWithArguments("CabinTempPA24", "false", "AcPwr");
        string saved = File.ReadAllText(ini);
        // One wheel notch up from scale 1 gives 1.0075.
        Assert.Contains("zoomScale=1.0075", saved);
        // With the lock argument true, the same wheel turn leaves the file unchanged.
        Drive.WheelWithArguments("CabinTempPA24", "true", "AcPwr");
        Assert.Equal(saved, File.ReadAllText(ini));
    }
}
