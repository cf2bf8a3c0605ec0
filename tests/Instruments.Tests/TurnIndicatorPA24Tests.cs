/*
 * Drives the turn indicator form through the simulated memory map and checks its pointer, slip,
 * lamps, lighting groups, window settings and the UDP commands it sends. Two loopback sockets are
 * bound before each form starts, control on port 49100 and command on 49102, and Received reads
 * one datagram from either as ASCII text. The constructor powers battery 1 and avionics, clears
 * everything else the form reads, and starts the form in standard mode. Tests that need autopilot
 * lamps call AutopilotMode and then AutopilotOn, which runs the lamp test to its end because every
 * lamp reads 1 while it runs.
 */
extern alias TurnIndicator;

using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using PerpetuumSoft.Instrumentation.Model;
using PerpetuumSoft.Instrumentation.Windows.Forms;
using Utility;
using Xunit;
using InstrumentForm = TurnIndicator::InstrumentForm;

public sealed class TurnIndicatorPA24Tests : IDisposable
{
    private const string Ini = "\\TurnIndicatorPA24.ini";
    /// <summary>
    /// Lamp names in the order LampValues returns them, so every expected array below starts with
    /// sldInstPower and ends with sldTurnUp.
    /// </summary>
    private static readonly string[] Lamps = { "sldInstPower", "sldTiltRight", "sldPitchTrim", "sldApprox", "sldTurnDn", "sldTiltLeft", "sldNav", "sldTurnUp" };
    /// <summary>
    /// Field initializers run before the constructor body, so both ports are already listening
    /// before the form can send anything.
    /// </summary>
    private readonly UdpClient control = Listen(49100);
    private readonly UdpClient command = Listen(49102);
    private readonly InstrumentForm form;
    private readonly Widget widget;

    public TurnIndicatorPA24Tests()
    {
        // Battery 1 and avionics start powered, so the form counts as switched on unless a test
        // turns power off. Every autopilot flag and the simulator name start cleared.
        Drive.Sim("FlightData.TurnRatePilot=0", "FlightData.Slip=0", "MiscData.Simulator=", "EnviroData.IsDark=0",
            "AcfSystemsData.Battery1PowerOn=1", "AcfSystemsData.Battery2PowerOn=0", "AcfSystemsData.AvionicsPowerOn=1",
            "AutoPilotData.AutoPilotOn=0", "AutoPilotData.PitchMisTrim=0", "AutoPilotData.TrimUpRequired=0", "AutoPilotData.TrimDnRequired=0",
            "AutoPilotData.AltitudeHold=0", "AutoPilotData.HeadingHold=0", "AutoPilotData.WingLeveler=0", "AutoPilotData.NavHold=0", "AutoPilotData.ApproachHold=0");
        for (int i = 1; i <= 9; i++)
        {
            // All nine annunciator values start at zero.
            Drive.Sim("AnnunciatorData.CWL" + i + "=0");
        }
        form = Drive.Start<InstrumentForm>(Ini);
        widget = Drive.Field<Widget>(form, "wdgInst");
    }

    public void Dispose()
    {
        form.Dispose();
        // Closing the sockets frees ports 49100 and 49102. The next test's instance binds them
        // again, and that bind would fail with a SocketException while they are still held.
        control.Close();
        command.Close();
    }

    private static UdpClient Listen(int port)
    {
        UdpClient client = new UdpClient(new IPEndPoint(IPAddress.Loopback, port));
        // Receive gives up after two seconds with a SocketException, so a command that never comes
        // fails the test instead of hanging it.
        client.Client.ReceiveTimeout = 2000;
        return client;
    }

    private static string Received(UdpClient client)
    {
        IPEndPoint from = null;
        // Each call reads exactly one datagram, so a test checks the form's commands one per call
        // in the order they were sent.
        return Encoding.ASCII.GetString(client.Receive(ref from));
    }

    private T Element<T>(string name) where T : Element
    {
        return (T)widget.Instrument.GetObject(name);
    }

    private double[] LampValues()
    {
        return Array.ConvertAll(Lamps, lamp => Element<Slider>(lamp).Value);
    }

    private void Tick()
    {
        // This tick reads the map and updates the lamps, flags and lighting. Pointer and slip
        // movement also needs posTimer_Tick.
        Drive.Handle(form, "dataTimer_Tick");
    }

    // Preferences: Standard Debug off puts the lamps under the autopilot.
    private void AutopilotMode()
    {
        Drive.Dialog(Drive.Field<ToolStripMenuItem>(form, "iniToolStripMenuItem"), dialog =>
        {
            // Standard Debug is checked by default, which is standard mode.
            Assert.True(((CheckBox)dialog.Controls["standardDebugCheckBox"]).Checked);
            ((CheckBox)dialog.Controls["standardDebugCheckBox"]).Checked = false;
            ((Button)dialog.Controls["okButton"]).PerformClick();
        });
    }

    // The autopilot comes on and its lamp test runs to its end.
    private void AutopilotOn()
    {
        Drive.Sim("AutoPilotData.AutoPilotOn=1");
        Tick();
        // The lamp test stops itself after ten lampTestTimer ticks.
        Drive.Handle(form, "lampTestTimer_Tick", 10);
    }

    [Fact]
    public void PointerAndSlipStepToTheMapValues()
    {
        Drive.Sim("FlightData.TurnRatePilot=6", "FlightData.Slip=0.5");
        Tick();
        Drive.Handle(form, "posTimer_Tick");
        // A turn rate of 6 gives a pointer target of 3. One posTimer tick covers a fifth of it,
        // 0.6, and five more reach 3, while the slip value 0.5 comes through unchanged.
        Assert.Equal(0.6, Element<Slider>("turnPointer").Value, 6);
        Drive.Handle(form, "posTimer_Tick", 5);
        Assert.Equal(3, Element<Slider>("turnPointer").Value, 6);
        Assert.Equal(0.5, Element<Slider>("slip").Value, 6);

        Drive.Sim("MiscData.Simulator=P3D V4");
        Tick();
        Drive.Handle(form, "posTimer_Tick", 5);
        // With the other simulator name the same slip value 0.5 ends at -7.9375.
        Assert.Equal(-7.9375, Element<Slider>("slip").Value, 6);
    }

    [Fact]
    public void StandardModeLampsShowTheAnnunciators()
    {
        for (int i = 1; i <= 9; i++)
        {
            // Each CWLi gets the value i, so every lamp's value names its source.
            Drive.Sim("AnnunciatorData.CWL" + i + "=" + i);
        }
        Tick();
        Assert.Equal(1, Element<Slider>("sldPowerFlag").Value);
        // sldInstPower shows CWL2, sldTiltRight CWL9, sldPitchTrim CWL8, sldApprox CWL3, sldTurnDn
        // CWL5, sldTiltLeft CWL4, sldNav CWL7 and sldTurnUp CWL6, while CWL1 drives sldPowerFlag.
        Assert.Equal(new double[] { 2, 9, 8, 3, 5, 4, 7, 6 }, LampValues());
    }

    [Fact]
    public void PreferencesKeepStandardDebugAndApplyOnClosing()
    {
        Drive.Sim("AnnunciatorData.CWL1=1");
        AutopilotMode();
        // OK writes the choice to the Color Scheme section as False.
        Assert.Equal("False", IniFiles.ReadInstrumentIni("Color Scheme", "Standard Debug"));
        Tick();
        // In autopilot mode the power flag follows power and not CWL1. It shows 0 with battery 1
        // on even though CWL1 is 1, and 1 once battery 1 goes off.
        Assert.Equal(0, Element<Slider>("sldPowerFlag").Value);
        Drive.Sim("AcfSystemsData.Battery1PowerOn=0");
        Tick();
        Assert.Equal(1, Element<Slider>("sldPowerFlag").Value);

        Drive.Dialog(Drive.Field<ToolStripMenuItem>(form, "iniToolStripMenuItem"), dialog =>
        {
            Assert.False(((CheckBox)dialog.Controls["standardDebugCheckBox"]).Checked);
            ((CheckBox)dialog.Controls["standardDebugCheckBox"]).Checked = true;
            ((Button)dialog.Controls["cancelButton"]).PerformClick();
        });
        // Cancel leaves the ini value as it was.
        Assert.Equal("False", IniFiles.ReadInstrumentIni("Color Scheme", "Standard Debug"));
    }

    [Fact]
    public void LampTestLightsAllLampsThenPutsThemOutAtTwoSevenAndTenSeconds()
    {
        AutopilotMode();
        Drive.Sim("AutoPilotData.AutoPilotOn=1");
        Tick();
        // Turning the autopilot on starts the lamp test: all eight lamps light and lampTestTimer
        // runs.
        Assert.Equal(new double[] { 1, 1, 1, 1, 1, 1, 1, 1 }, LampValues());
        Assert.True(Drive.Field<Timer>(form, "lampTestTimer").Enabled);
        Drive.Handle(form, "lampTestTimer_Tick", 2);
        Tick();
        // After two lamp-test ticks only sldPitchTrim is out, even with a data tick in between.
        Assert.Equal(new double[] { 1, 1, 0, 1, 1, 1, 1, 1 }, LampValues());
        Drive.Handle(form, "lampTestTimer_Tick", 5);
        // At seven ticks only sldApprox is still lit.
        Assert.Equal(new double[] { 0, 0, 0, 1, 0, 0, 0, 0 }, LampValues());
        Drive.Handle(form, "lampTestTimer_Tick", 3);
        Assert.Equal(new double[] { 0, 0, 0, 0, 0, 0, 0, 0 }, LampValues());
        // At ten ticks every lamp is out and the timer has stopped itself.
        Assert.False(Drive.Field<Timer>(form, "lampTestTimer").Enabled);
        Tick();
        // The next data tick hands the lamps back to the autopilot, so sldInstPower lights again
        // because the autopilot is on.
        Assert.Equal(1, Element<Slider>("sldInstPower").Value);
    }

    [Theory]
    [InlineData("P3D V4", "AutoPilotData.PitchMisTrim=-1", new double[] { 1, 1, 0, 0, 0, 0, 0, 0 })]
    [InlineData("P3D V4", "AutoPilotData.PitchMisTrim=1", new double[] { 1, 0, 1, 0, 0, 0, 0, 0 })]
    [InlineData("P3D V4", "AutoPilotData.TrimUpRequired=1", new double[] { 1, 0, 0, 0, 0, 0, 0, 0 })]
    [InlineData("X-Plane", "AutoPilotData.TrimUpRequired=1", new double[] { 1, 1, 0, 0, 0, 0, 0, 0 })]
    [InlineData("X-Plane", "AutoPilotData.TrimDnRequired=1", new double[] { 1, 0, 1, 0, 0, 0, 0, 0 })]
    [InlineData("X-Plane", "AutoPilotData.AltitudeHold=1", new double[] { 1, 0, 0, 1, 0, 0, 0, 0 })]
    [InlineData("X-Plane", "AutoPilotData.HeadingHold=1", new double[] { 1, 0, 0, 0, 1, 0, 0, 0 })]
    [InlineData("X-Plane", "AutoPilotData.WingLeveler=1", new double[] { 1, 0, 0, 0, 0, 1, 0, 0 })]
    [InlineData("X-Plane", "AutoPilotData.NavHold=1", new double[] { 1, 0, 0, 0, 0, 0, 0, 2 })]
    [InlineData("X-Plane", "AutoPilotData.ApproachHold=1", new double[] { 1, 0, 0, 0, 0, 0, 2, 0 })]
    [InlineData("X-Plane", "AutoPilotData.AutoPilotOn=0", new double[] { 0, 0, 0, 0, 0, 0, 0, 0 })]
    [InlineData("X-Plane", "AcfSystemsData.AvionicsPowerOn=0", new double[] { 0, 0, 0, 0, 0, 0, 0, 0 })]
    public void AutopilotModeLampsFollowTheAutopilotWhilePowered(string simulator, string value, double[] lamps)
    {
        // Altitude hold and nav hold are set while the lamp test runs and cleared before the
        // checked tick, so only the value under test can light a lamp other than sldInstPower.
        Drive.Sim("AutoPilotData.AltitudeHold=1", "AutoPilotData.NavHold=1", "MiscData.Simulator=" + simulator);
        AutopilotMode();
        AutopilotOn();
        Drive.Sim("AutoPilotData.AltitudeHold=0", "AutoPilotData.NavHold=0", value);
        Tick();
        Assert.Equal(lamps, LampValues());
    }

    [Theory]
    [InlineData("AutoPilotData.WingLeveler=1", "PA24_AP_HEADING", null)]
    [InlineData("AutoPilotData.HeadingHold=1", "PA24_AP_NAV", null)]
    [InlineData("AutoPilotData.NavHold=1", "PA24_AP_NAV_OFF", "PA24_AP_APPROACH")]
    [InlineData("AutoPilotData.ApproachHold=1", "PA24_AP_HEADING", null)]
    public void KnobPressInAutopilotModeSendsTheCommandsOfTheMode(string mode, string first, string second)
    {
        AutopilotMode();
        Drive.Sim(mode);
        AutopilotOn();
        Tick();
        // 130, 238 is the knob's spot on the widget.
        Drive.Mouse(widget, "Down", 130, 238);
        Drive.Mouse(widget, "Up", 130, 238);
        Assert.Equal(first, Received(control));
        if (second != null)
        {
            Assert.Equal(second, Received(control));
        }

        Drive.Sim("AutoPilotData.AutoPilotOn=0");
        Tick();
        Drive.Mouse(widget, "Down", 130, 238);
        // With the autopilot off, a press in autopilot mode sends nothing on the control port.
        Assert.Equal(0, control.Available);
    }

    [Fact]
    public void KnobPressAndTurnSendTheirCommandsInStandardMode()
    {
        Drive.Mouse(widget, "Down", 130, 238);
        // In standard mode the same spot sends press and release to the command port and not to
        // the control port.
        Assert.Equal("PA24_TURN_KNOB_PRESS", Received(command));
        Drive.Mouse(widget, "Up", 130, 238);
        Assert.Equal("PA24_TURN_KNOB_RELEASE", Received(command));

        // Drag from y 196, where each 10-pixel move sends one command: up to 186 sends RIGHT, down
        // to 196 and to 206 sends LEFT twice, and back to 196 sends RIGHT. The release then sends
        // END.
        Drive.Mouse(widget, "Down", 100, 196);
        foreach (int y in new[] { 186, 196, 206, 196 })
        {
            Drive.Mouse(widget, "Move", 100, y);
        }
        Drive.Mouse(widget, "Up", 100, 196);
        foreach (string sent in new[] { "PA24_TURN_KNOB_RIGHT", "PA24_TURN_KNOB_LEFT", "PA24_TURN_KNOB_LEFT", "PA24_TURN_KNOB_RIGHT", "PA24_TURN_KNOB_END" })
        {
            Assert.Equal(sent, Received(command));
        }
    }

    [Fact]
    public void PressingThePointerRegionEnlargesThePointersUntilRelease()
    {
        Joint pointers = Element<Joint>("pointers");
        Drive.Mouse(widget, "Down", 100, 196);
        // While pressed in the pointer region, the pointer joint's radius of 87.5 is scaled by
        // 1.3, and the release puts it back.
        Assert.Equal(87.5 * 1.3, pointers.Radius, 6);
        Drive.Mouse(widget, "Up", 100, 196);
        Assert.Equal(87.5, pointers.Radius, 6);
    }

    [Theory]
    [InlineData("Standard", "grpBrightIllum")]
    [InlineData("PMDG737", "grpDarkIllum")]
    public void NightLightingShowsTheGroupThatInstrumentLightingNames(string lighting, string group)
    {
        // These settings are static and shared by every test, so the finally block puts them back
        // even when an assertion fails.
        InstrumentSettings.instrumentLighting = lighting;
        InstrumentSettings.enableNightMode = true;
        try
        {
            Drive.Sim("EnviroData.IsDark=1");
            Tick();
            // The named group shows only while the map reports dark: the first lighting name uses
            // grpBrightIllum and the second grpDarkIllum.
            Assert.True(Element<Group>(group).Visible);
            Drive.Sim("EnviroData.IsDark=0");
            Tick();
            Assert.False(Element<Group>(group).Visible);
        }
        finally
        {
            InstrumentSettings.instrumentLighting = "";
            InstrumentSettings.enableNightMode = false;
        }
    }

    [Fact]
    public void ZoomsAndKeepsLocationZoomAndLockInTheIni()
    {
        Drive.Mouse(widget, "Wheel", 10, 10, 1200);
        // A wheel zoom resizes the window to 280 × 280, and the auto-resize item sets it back to
        // 260 × 260.
        Assert.Equal(new Size(280, 280), form.Size);
        Drive.Key(widget, Keys.Subtract);
        // The minus key saves the scale as 1.0675 under Window Location, Zoom Scale.
        Assert.Equal(1.0675, double.Parse(IniFiles.ReadInstrumentIni("Window Location", "Zoom Scale")), 6);
        Drive.Field<ToolStripMenuItem>(form, "autoResizeToolStripMenuItem").PerformClick();
        Assert.Equal(new Size(260, 260), form.Size);

        Drive.Field<ToolStripMenuItem>(form, "lockToolStripMenuItem").PerformClick();
        Assert.False(Drive.Field<ToolStripMenuItem>(form, "autoResizeToolStripMenuItem").Enabled);
        Drive.Mouse(widget, "Wheel", 10, 10, 1200);
        // Once locked, the wheel leaves the size alone.
        Assert.Equal(new Size(260, 260), form.Size);
        form.Location = new Point(30, 40);
        // saveChanges writes the location and the lock, so the new form can read them back.
        Drive.Handle(form, "saveChanges");

        using (InstrumentForm restarted = new InstrumentForm())
        {
            restarted.Show();
            Assert.Equal(new Point(30, 40), restarted.Location);
            Assert.True(Drive.Field<ToolStripMenuItem>(restarted, "lockToolStripMenuItem").Checked);
            Assert.False(Drive.Field<ToolStripMenuItem>(restarted, "autoResizeToolStripMenuItem").Enabled);
            Drive.Mouse(Drive.Field<Widget>(restarted, "wdgInst"), "Wheel", 10, 10, 1200);
            // The restored lock still blocks wheel resizing.
            Assert.Equal(new Size(260, 260), restarted.Size);
        }
    }

    [Fact]
    public void BezelMenuTogglesTheBezelAndKeepsTheChoiceAndCloseCloses()
    {
        ToolStripMenuItem bezel = Drive.Field<ToolStripMenuItem>(form, "bezelToolStripMenuItem");
        bezel.PerformClick();
        Assert.False(Element<Group>("grpBezel").Visible);
        Assert.Equal("False", IniFiles.ReadInstrumentIni("iwPanelStatus", "bezel"));
        using (InstrumentForm restarted = new InstrumentForm())
        {
            restarted.Show();
            Assert.False(Drive.Field<Widget>(restarted, "wdgInst").Instrument.GetObject("grpBezel").Visible);
        }
        bezel.PerformClick();
        Assert.True(Element<Group>("grpBezel").Visible);
        // Showing the bezel again deletes the key instead of writing True.
        Assert.Null(IniFiles.ReadInstrumentIni("iwPanelStatus", "bezel"));

        Drive.Field<ToolStripMenuItem>(form, "exitToolStripMenuItem").PerformClick();
        // The exit item closes and disposes the form.
        Assert.True(form.IsDisposed);
    }

    [Fact]
    public void TrialTimerHidesTheInstrument()
    {
        Drive.Handle(form, "perpetuumTimer_Tick");
        Assert.False(widget.Visible);
    }

    [Fact]
    public void StartedWithArgumentsSendsToTheGivenPortsUsesThePanelsIniAndHoldsTheLock()
    {
        form.Dispose();
        string folder = Path.Combine(Path.GetTempPath(), "TurnIndicatorPA24") + Path.DirectorySeparatorChar;
        string ini = folder + "\\Panel1\\3.ini";
        Directory.CreateDirectory(folder);
        // The ini is deleted first, so whatever is read afterwards comes from this run.
        File.Delete(ini);
        Func<string, string> wheelWhenPressed = lockInstrument =>
        {
            // Port 49302 is two above the 49300 passed to the run, the same gap as between control
            // 49100 and command 49102, so this socket catches the knob's commands.
            using (UdpClient panelCommand = Listen(49302))
            {
                // The short timeout makes a missed press come back within 300 ms instead of two
                // seconds.
                panelCommand.Client.ReceiveTimeout = 300;
                Drive.RunWithArguments("TurnIndicatorPA24", folder, lockInstrument, "49300", () =>
                {
                    // Moves the pointer to the knob and clicks button 1.
                    Drive.XInput("mousemove", "130", "238", "click", "1");
                    try
                    {
                        Assert.Equal("PA24_TURN_KNOB_PRESS", Received(panelCommand));
                    }
                    catch (SocketException)
                    {
                        // No press arrived in time, so false is handed back to RunWithArguments.
                        return false;
                    }
                    // Clicks button 4 away from the knob and sleeps before true is returned.
                    Drive.XInput("mousemove", "20", "10", "click", "4", "sleep", "1");
                    return true;
                });
            }
            // The using block has closed the socket by now, so the second call can bind port 49302
            // again.
            return File.ReadAllText(ini);
        };
        string saved = wheelWhenPressed("false");
        Assert.Contains("Zoom Scale=1.0075", saved);
        // Locked, the run leaves the file as the unlocked run left it.
        Assert.Equal(saved, wheelWhenPressed("true"));
    }
}
