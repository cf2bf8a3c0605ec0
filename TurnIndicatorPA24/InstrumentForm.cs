/*
 * Shows a borderless, always-on-top autopilot turn indicator and keeps it in step with simulator
 * data held in shared memory maps. The constructor reads launch settings and sets up the two send
 * channels. Instrument_Load then finds the widget's elements, restores the bezel, window and
 * colour settings, opens the maps and starts the timers. dataTimer_Tick reads the maps, sets the
 * annunciator lights and works out per-step pointer moves, which posTimer_Tick applies every 50
 * ms. Mouse and knob events send commands on CommandChannel or ControlChannel, and the window
 * position and zoom are saved to the instrument ini.
 */
using MemoryMap;
using PerpetuumSoft.Framework.Model;
using PerpetuumSoft.Instrumentation.Model;
using PerpetuumSoft.Instrumentation.Windows.Forms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Utility;

public sealed class InstrumentForm : Form
{
    /// <summary>
    /// Counts lampTestTimer ticks, one per second, so lampTestTimer_Tick can switch lights off in
    /// stages; it is reset to 0 when the test ends.
    /// </summary>
    private int counter;

    /// <summary>
    /// When true, mouse-wheel and key zoom and window dragging are blocked; it is loaded from the
    /// ini and toggled from the context menu.
    /// </summary>
    private bool zoomLock;

    /// <summary>
    /// Amount added to turnPointer on each posTimer tick; dataTimer_Tick sets it together with
    /// turnPointerStepsLeft.
    /// </summary>
    private double turnPointerStep;

    private double slipStep;

    /// <summary>
    /// Remaining posTimer ticks before turnPointer reaches the target that dataTimer_Tick last
    /// computed.
    /// </summary>
    private int turnPointerStepsLeft;

    private int slipStepsLeft;

    private Slider turnPointer;

    private Slider sldInstPower;

    private Slider sldPitchTrim;

    private Group grpBezel;

    private Group grpDarkIllum;

    private Group grpBrightIllum;

    private Slider sldPowerFlag;

    private Slider sldTurnUp;

    private Slider sldTurnDn;

    private Slider sldTiltLeft;

    private Slider sldTiltRight;

    private Slider sldApprox;

    private Slider sldNav;

    private Joint pointers;

    private Slider slip;

    private Slider sldTurnKnob;

    private bool pointersEnlarged;

    /// <summary>
    /// Set when a press command goes out on CommandChannel, so that Instrument_MouseUp sends the
    /// matching release command.
    /// </summary>
    private bool turnUpActive;

    private bool turnDownActive;

    /// <summary>
    /// While true, dataTimer_Tick leaves the annunciator lights alone so that the timed lamp test
    /// can run.
    /// </summary>
    private bool lampTestActive;

    /// <summary>
    /// Last AutoPilotOn value seen, so the lamp test starts only when the value changes and the new
    /// value is 1, not on every tick.
    /// </summary>
    private double previousAutoPilotOn;

    /// <summary>
    /// Autopilot mode picked in dataTimer_Tick (1 to 4) that decides which ControlChannel command
    /// SendKnobCommand sends; it is reset to 0 when the lamp test ends.
    /// </summary>
    private int turnState;

    /// <summary>
    /// Last sldTurnKnob value, compared with the new value to tell the turn direction.
    /// </summary>
    private double previousSimInputValue;

    private IContainer components;

    private System.Windows.Forms.Timer posTimer;

    private Widget wdgInst;

    private System.Windows.Forms.Timer dataTimer;

    private ContextMenuStrip cmsInstContext;

    private System.Windows.Forms.ToolStripMenuItem iniToolStripMenuItem;

    private System.Windows.Forms.ToolStripMenuItem lockToolStripMenuItem;

    private System.Windows.Forms.ToolStripMenuItem bezelToolStripMenuItem;

    private System.Windows.Forms.ToolStripSeparator mnuSep1;

    private System.Windows.Forms.ToolStripMenuItem autoResizeToolStripMenuItem;

    private System.Windows.Forms.ToolStripSeparator mnuSep2;

    private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;

    public string[] commandLineArgs = Environment.GetCommandLineArgs();

    private double zoomScale = 1.0;

    /// <summary>
    /// Number of posTimer ticks a pointer takes to reach a new target; it is read again after
    /// command-line parsing.
    /// </summary>
    private int steppingCount = InstrumentSettings.defaultStepping;

    /// <summary>
    /// True means annunciator lights are copied straight from the annunciator map and knob presses
    /// go to CommandChannel. False means lights are worked out from aircraft and autopilot data and
    /// presses go to ControlChannel.
    /// </summary>
    private bool standardDebug = true;

    private System.Windows.Forms.Timer lampTestTimer = new System.Windows.Forms.Timer();

    /// <summary>
    /// Knob value that, together with previousSimInputValue, marks a wrap-around in
    /// sldTurnKnob_ValueChanged.
    /// </summary>
    private double previousSimState = 16.0;

    /// <summary>
    /// Win32 imports used together in Instrument_MouseDown to hand a left-button drag to the system
    /// as a title-bar move of this borderless form.
    /// </summary>
    [DllImport("user32.dll")]
    public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);
    [DllImport("user32.dll")]
    public static extern bool ReleaseCapture();
    public InstrumentForm()
    {
        InitializeComponent();

        #region InstrumentIni
        // Twelve or more arguments means the instrument was launched with panel settings. Fewer
        // means it runs standalone with the single default ini.
        if (commandLineArgs.Length >= 12)
        {
            StartUp.parseCommandLine(commandLineArgs);
            // Field initializers ran before parseCommandLine, so the stepping count is read again
            // to pick up the parsed value.
            steppingCount = InstrumentSettings.defaultStepping;
            // Each panel instrument gets its own ini: dataFilePath\panelName\instrumentNumber.ini.
            ApplicationSettings.iniPathInstrument = ApplicationSettings.dataFilePath +
            @"\" + InstrumentSettings.panelName + @"\" + InstrumentSettings.instrumentNumber + @".ini";

            // When launched with panel settings, the Close item and the separator above it are
            // hidden.
            exitToolStripMenuItem.Visible = false;
            mnuSep2.Visible = false;
            ControlChannel.address = IPAddress.Parse(InstrumentSettings.interfaceIPAddress.Trim());
            ControlChannel.port = InstrumentSettings.interfacePortNumber;
            ControlChannel.endPoint = new IPEndPoint(ControlChannel.address, ControlChannel.port);
            CommandChannel.address = IPAddress.Parse(InstrumentSettings.interfaceIPAddress.Trim());
            // Both channels use the same interface address. The command channel sits two ports
            // above the control channel, so port 5000 gives 5002.
            CommandChannel.port = InstrumentSettings.interfacePortNumber + 2;
            CommandChannel.endPoint = new IPEndPoint(CommandChannel.address, CommandChannel.port);
            if (InstrumentSettings.lockInstrument == true)
            {
                // This clears the legacy ContextMenu property only. The ContextMenuStrip is
                // removed in Instrument_Load when the instrument is locked.
                wdgInst.ContextMenu = null;
            }
        }
        else
        {
            ApplicationSettings.iniPathInstrument = ApplicationSettings.dataFilePath +
            @"\TurnIndicatorPA24.ini";
        }
        #endregion

        // Without a licence, a 600000 ms (ten minute) timer hides the widget. The timer is never
        // stopped, so it keeps hiding the widget on every later tick.
        if(InstrumentSettings.instrumentLicensed == false) { 
        System.Windows.Forms.Timer perpetuumTimer = new System.Windows.Forms.Timer();

        perpetuumTimer.Tick += new EventHandler(perpetuumTimer_Tick);
        perpetuumTimer.Interval = 600000;
        perpetuumTimer.Enabled = true;
        }

        // The designer code does not wire MouseWheel, so it is wired here.
        wdgInst.MouseWheel += new MouseEventHandler(wdgInst_MouseWheel);
    }

    private void perpetuumTimer_Tick(object sender, EventArgs e)
    {
        wdgInst.Visible = false;
    }

    /// <summary>
    /// Runs once a second during the lamp test. At tick 2 pitch trim goes off, at tick 7 power,
    /// tilt, turn and nav go off, and at tick 10 approach goes off and the test ends. sldPowerFlag
    /// is not touched.
    /// </summary>
    private void lampTestTimer_Tick(object sender, EventArgs e)
    {
        counter++;
        
        if (counter == 2)
        {
            sldPitchTrim.Value = 0;
        }
        if (counter == 7)
        {
            sldInstPower.Value = 0;
            sldTiltRight.Value = 0;
            sldTurnDn.Value = 0;
            sldTiltLeft.Value = 0;
            sldNav.Value = 0;
            sldTurnUp.Value = 0;
        }
        if (counter == 10)
        {
            sldApprox.Value = 0;
            // Ending the test clears lampTestActive and turnState, so dataTimer_Tick resumes live
            // light updates and the mode is worked out again.
            lampTestTimer.Enabled = false;
            counter = 0;
            lampTestActive = false;
            turnState = 0;
        }
    }

    /// <summary>
    /// Keeps the form square with the 260 px design size as the base, so a scale of 1.25 gives 325
    /// x 325. The widget is sized to match and its ZoomScale is set so the drawing scales too.
    /// </summary>
    private void Scale(double scale)
    {
        this.Size = new Size((int)Math.Round(260 * scale), (int)Math.Round(260 * scale));

        this.wdgInst.Size = this.Size;
        wdgInst.ZoomScale = scale;
    }

    private void wdgInst_MouseWheel(object sender, MouseEventArgs e)
    {
        if (zoomLock == false)
        {
            // One wheel notch has a Delta of 120, so 120 / 1000 / 16 = 0.0075, the same step as
            // the + and - keys.
            double adjustment = (e.Delta / 1000.0 / 16.0);
            this.zoomScale += adjustment;
            this.Scale(this.zoomScale);
            // The new zoom is written to the ini right away, together with the position.
            SaveWindowLocation();
        }
    }

    private void Instrument_KeyDown(object sender, KeyEventArgs e)
    {

        // Keys other than Add and Subtract leave the increment at 0, but the form is still
        // rescaled and saved unless locked.
        double increment = 0.0;
        if (e.KeyCode == Keys.Add)
        {
            increment = 0.0075;
        }
        else if (e.KeyCode == Keys.Subtract)
        {
            increment = -0.0075;
        }
        if (zoomLock == false)
        {
            this.zoomScale += increment;
            this.Scale(this.zoomScale);
            SaveWindowLocation();
        }
    }

    /// <summary>
    /// Position is stored as an offset from the containing screen's bounds, along with that
    /// screen's index. A form at X 2000 on a screen starting at 1920 is saved as X 80.
    /// </summary>
    private void SaveWindowLocation()
    {
        Screen screen =
        Screen.FromControl(this);
        int screenIndex =
        Array.IndexOf(Screen.AllScreens, screen);

        int screenX = screen.Bounds.X;
        int screenY = screen.Bounds.Y;
        int offsetX = Location.X - screenX;
        int offsetY = Location.Y - screenY;

       IniFiles.WriteInstrumentIni("Window Location", "Screen", screenIndex.ToString());
       IniFiles.WriteInstrumentIni("Window Location", "X", offsetX.ToString());
       IniFiles.WriteInstrumentIni("Window Location", "Y", offsetY.ToString());
       IniFiles.WriteInstrumentIni("Window Location", "Zoom Lock", lockToolStripMenuItem.Checked.ToString());
       IniFiles.WriteInstrumentIni("Window Location", "Zoom Scale", zoomScale.ToString());
    }

    private void LoadWindowLocation()
    {
        // Saved values are applied only when an X entry exists. Otherwise only the current
        // zoomScale is applied.
        if (IniFiles.ReadInstrumentIni("Window Location", "X") != null)
        {
            int screenIndex = 0;
            if (IniFiles.ReadInstrumentIni("Window Location", "Screen") != null)
            {
                screenIndex = int.Parse(IniFiles.ReadInstrumentIni("Window Location", "Screen"));
            }
            // A saved index past the last screen, for example after a monitor is unplugged, falls
            // back to screen 0.
            if (screenIndex > Screen.AllScreens.Count() - 1)
            {
                screenIndex = 0; // primary screen
            }
            Screen screen = Screen.AllScreens[screenIndex];

            int screenX = screen.Bounds.X;
            int screenY = screen.Bounds.Y;

            int posX = (int.Parse(IniFiles.ReadInstrumentIni("Window Location", "X")) + screenX);
            int posY = (int.Parse(IniFiles.ReadInstrumentIni("Window Location", "Y")) + screenY);
            this.Location = new Point(posX, posY);

            if (IniFiles.ReadInstrumentIni("Window Location", "Zoom Lock") != null)
            {
				// The launch lock setting forces the lock on even if the ini says False.
				zoomLock = bool.Parse(IniFiles.ReadInstrumentIni("Window Location", "Zoom Lock")) || InstrumentSettings.lockInstrument;
            }
			else
            {
                zoomLock = false;
            }
            lockToolStripMenuItem.Checked = zoomLock;
            // Default Size stays disabled while the instrument is locked, so a locked size cannot
            // be reset.
            autoResizeToolStripMenuItem.Enabled = !zoomLock;

            if (IniFiles.ReadInstrumentIni("Window Location", "Zoom Scale") != null)
            {
                zoomScale = double.Parse(IniFiles.ReadInstrumentIni("Window Location", "Zoom Scale"));
            }
        }
        this.Scale(this.zoomScale);
    }

    #region PAS / AutoPilotTurn

    /// <summary>
    /// The order matters. Elements must be found before LoadBezelSetting uses grpBezel.
    /// LoadColorScheme must set standardDebug, and the maps must be opened, before dataTimer starts
    /// reading. Some element names come from StringLookup.
    /// </summary>
    private void Instrument_Load(object sender, EventArgs e)
    {
        // Select all of the appropriate instrument Elements
        turnPointer = wdgInst.Instrument.GetObject(StringLookup.Get(1019735980)) as Slider;
        slip = wdgInst.Instrument.GetObject(StringLookup.Get(1019735999)) as Slider;
        sldPowerFlag = wdgInst.Instrument.GetObject(StringLookup.Get(1019736009)) as Slider;
        sldInstPower = wdgInst.Instrument.GetObject("sldInstPower") as Slider;
        sldApprox = wdgInst.Instrument.GetObject("sldApprox") as Slider;
        sldPitchTrim = wdgInst.Instrument.GetObject("sldPitchTrim") as Slider;
        sldTiltRight = wdgInst.Instrument.GetObject("sldTiltRight") as Slider;
        sldTiltLeft = wdgInst.Instrument.GetObject("sldTiltLeft") as Slider;
        sldTurnDn = wdgInst.Instrument.GetObject("sldTurnDn") as Slider;
        sldTurnUp = wdgInst.Instrument.GetObject("sldTurnUp") as Slider;
        sldNav = wdgInst.Instrument.GetObject("sldNav") as Slider;
        pointers = wdgInst.Instrument.GetObject("pointers") as Joint;
        sldTurnKnob = wdgInst.Instrument.GetObject(StringLookup.Get(1019735140)) as Slider;
        // Every change to the knob element is routed to sldTurnKnob_ValueChanged.
        sldTurnKnob.ValueChanged += sldTurnKnob_ValueChanged;
        grpBezel = wdgInst.Instrument.GetObject("grpBezel") as Group;
        grpBrightIllum = wdgInst.Instrument.GetObject("grpBrightIllum") as Group;
        grpDarkIllum = wdgInst.Instrument.GetObject("grpDarkIllum") as Group;

        // Both illumination overlays start hidden. dataTimer_Tick shows one of them based on the
        // lighting mode and darkness.
        grpBrightIllum.Visible = false;
        grpDarkIllum.Visible = false;

        LoadBezelSetting();

        // This will load the settings from the config file and the config file generated by the Instrument Preferences program
        LoadWindowLocation();
        LoadColorScheme();
        InitializeMemoryMaps();

        // Finally, let's check to see if we should be allowing the end user to zoom this instrument or not
        if (InstrumentSettings.lockInstrument == true)
        { 
            wdgInst.ContextMenuStrip = null; 
        }

        // Start the pointer and data timers.
        posTimer.Enabled = true;
        // The read interval comes from settings, while posTimer keeps its designer interval of 50
        // ms.
        dataTimer.Interval = InstrumentSettings.valueReadInterval;
        dataTimer.Enabled = true;

        lampTestTimer.Tick += new EventHandler(lampTestTimer_Tick);

        lampTestTimer.Interval = 1000;
        // The lamp test timer is wired here but stays off until dataTimer_Tick sees the autopilot
        // switch on.
        lampTestTimer.Enabled = false;

        lampTestActive = false;
    }

    /// <summary>
    /// Works out the turn direction from the knob value and sends PAASturnNull or PAASturnZero. A
    /// fall gives Null and a rise gives Zero (5 to 3 gives Null, 3 to 5 gives Zero). The wrap
    /// between 0 and previousSimState is reversed: 0 to 16 gives Null and 16 to 0 gives Zero. An
    /// unchanged value sends nothing.
    /// </summary>
    private void sldTurnKnob_ValueChanged(object sender, PropertyEventArgs e)
    {
        double incomingSimValue = sldTurnKnob.Value;

        string turnVar = "PAASturnNoChange";
        if (incomingSimValue == previousSimState && previousSimInputValue == 0)
        {
            turnVar = "PAASturnNull";
        }
        else if (incomingSimValue == 0 && previousSimInputValue == previousSimState)
        {
            turnVar = "PAASturnZero";
        }
        else if (previousSimInputValue > incomingSimValue)
        {
            turnVar = "PAASturnNull";
        }
        else if (previousSimInputValue < incomingSimValue)
        {
            turnVar = "PAASturnZero";
        }

        // The previous value is updated before sending, so the next change is compared against
        // this one.
        previousSimInputValue = incomingSimValue;

        if (turnVar == "PAASturnNull")
        {
            SendKnobCommand("PAASturnNull");
        }
        else if (turnVar == "PAASturnZero")
        {
            SendKnobCommand("PAASturnZero");
        }

    }
    #endregion

    #region Data Reads

    // Reads the shared data and updates the instrument
    private void dataTimer_Tick(object sender, EventArgs e)
    {
        // All six maps are read on every tick. Any exception in the tick is swallowed by the empty
        // catch and the next tick tries again.
        try
        {

            MemoryMap.FlightData.read();

            MemoryMap.EnviroData.read();

            MemoryMap.AcfSystemsData.read();

            MemoryMap.AutoPilotData.read();

            MemoryMap.AnnunciatorData.read();

            MemoryMap.MiscData.read();

            // The pointer target is half the sim turn rate, so a rate of 6 gives 3.
            double turnValue = MemoryMap.FlightData.data.TurnRatePilot * 0.5;

            double instrumentTurnValue = turnPointer.Value;

            if (instrumentTurnValue != turnValue)
            {
                // The ramp restarts from the pointer's current value on every data tick. With
                // steppingCount 5, a pointer at 1 and a target of 3 gets a step of 0.4 for five
                // posTimer ticks.
                this.turnPointerStepsLeft = steppingCount;
                this.turnPointerStep = (turnValue - instrumentTurnValue) / this.turnPointerStepsLeft;
            }
            else
            {
                this.turnPointerStepsLeft = 0;
                this.turnPointerStep = 0.0;
            }

            // The slip ball reuses instrumentTurnValue to hold its current value.
            instrumentTurnValue = slip.Value;

            double slipSimValue = 0.0;

            if (MemoryMap.MiscData.data.Simulator == "P3D V4")
            {
                // Under "P3D V4" the raw slip is scaled and inverted, so 0.2 becomes -3.175. Other
                // simulators use the raw value.
                slipSimValue = MemoryMap.FlightData.data.Slip * -15.875;
            }
            else
            {
                slipSimValue = MemoryMap.FlightData.data.Slip;
            }

            if (slipSimValue != instrumentTurnValue)
            {
                this.slipStepsLeft = steppingCount;
                this.slipStep = (slipSimValue - instrumentTurnValue) / this.slipStepsLeft;
            }
            else
            {
                this.slipStepsLeft = 0;
                this.slipStep = 0.0;
            }

            if (standardDebug == true)
            {
                // Debug mode copies each annunciator channel straight onto a light without
                // checking power.
                sldPowerFlag.Value = MemoryMap.AnnunciatorData.data.CWL1;
                sldInstPower.Value = MemoryMap.AnnunciatorData.data.CWL2;
                sldPitchTrim.Value = MemoryMap.AnnunciatorData.data.CWL8;
                sldTiltRight.Value = MemoryMap.AnnunciatorData.data.CWL9;
                sldApprox.Value = MemoryMap.AnnunciatorData.data.CWL3;
                sldTiltLeft.Value = MemoryMap.AnnunciatorData.data.CWL4;
                sldTurnDn.Value = MemoryMap.AnnunciatorData.data.CWL5;
                sldTurnUp.Value = MemoryMap.AnnunciatorData.data.CWL6;
                sldNav.Value = MemoryMap.AnnunciatorData.data.CWL7;
            }
            else
            {
                // Either battery counts as power. With no power the power flag is set to 1.
                bool batteryPower = MemoryMap.AcfSystemsData.data.Battery1PowerOn > 0 || MemoryMap.AcfSystemsData.data.Battery2PowerOn > 0;
                if (batteryPower)
                {
                    sldPowerFlag.Value = 0.0;
                }
                else
                {
                    sldPowerFlag.Value = 1.0;
                }

                // Acts only when AutoPilotOn changes. Switching to 1 turns every light on and
                // starts the one-second lamp test, and lampTestTimer_Tick switches the lights off
                // again.
                if (previousAutoPilotOn != MemoryMap.AutoPilotData.data.AutoPilotOn)
                {
                    previousAutoPilotOn = MemoryMap.AutoPilotData.data.AutoPilotOn;
                    if (MemoryMap.AutoPilotData.data.AutoPilotOn == 1)
                    {
                        sldInstPower.Value = 1.0;
                        sldTiltRight.Value = 1.0;
                        sldPitchTrim.Value = 1.0;
                        sldApprox.Value = 1.0;
                        sldTurnDn.Value = 1.0;
                        sldTiltLeft.Value = 1.0;
                        sldNav.Value = 1.0;
                        sldTurnUp.Value = 1.0;

                        lampTestTimer.Enabled = true;
                        lampTestActive = true;
                    }
                }

                // Live lights need battery and avionics power and no running lamp test. Without
                // power every light except the power flag is switched off.
                if (batteryPower && MemoryMap.AcfSystemsData.data.AvionicsPowerOn > 0)
                {
                    if (lampTestActive == false)
                    { 
                    sldInstPower.Value = MemoryMap.AutoPilotData.data.AutoPilotOn;
                    if (MemoryMap.AutoPilotData.data.AutoPilotOn > 0)
                    {
                        if (MemoryMap.MiscData.data.Simulator == "P3D V4")
                        {
                            // PitchMisTrim -1 lights sldTiltRight, 1 lights sldPitchTrim and 0
                            // clears both. Other values leave them as they were.
                            if (MemoryMap.AutoPilotData.data.PitchMisTrim == -1)
                            {
                                    sldPitchTrim.Value = 0.0;
                                    sldTiltRight.Value = 1.0;
                            }
                            else if (MemoryMap.AutoPilotData.data.PitchMisTrim == 1)
                            {
                                    sldPitchTrim.Value = 1.0;
                                    sldTiltRight.Value = 0.0;
                            }
                            if (MemoryMap.AutoPilotData.data.PitchMisTrim == 0)
                            {
                                    sldTiltRight.Value = 0.0;
                                    sldPitchTrim.Value = 0.0;
                            }
                        }
                        else
                        {
                            sldTiltRight.Value = MemoryMap.AutoPilotData.data.TrimUpRequired;
                            sldPitchTrim.Value = MemoryMap.AutoPilotData.data.TrimDnRequired;
                        }
                        sldApprox.Value = MemoryMap.AutoPilotData.data.AltitudeHold;
                        sldTurnDn.Value = MemoryMap.AutoPilotData.data.HeadingHold;
                        sldTiltLeft.Value = MemoryMap.AutoPilotData.data.WingLeveler;
                        // Nav hold without approach hold lights sldTurnUp, approach hold lights
                        // sldNav, and neither clears both. The lit value is 2.0, not 1.0.
                        if (MemoryMap.AutoPilotData.data.NavHold > 0 && MemoryMap.AutoPilotData.data.ApproachHold == 0)
                        { 
                            sldTurnUp.Value = 2.0;
                            sldNav.Value = 0.0;
                        }
                        else if (MemoryMap.AutoPilotData.data.ApproachHold > 0)
                        { 
                            sldNav.Value = 2.0;
                            sldTurnUp.Value = 0.0;
                        }
                        else if (MemoryMap.AutoPilotData.data.NavHold == 0 && MemoryMap.AutoPilotData.data.ApproachHold == 0)
                        {
                            sldTurnUp.Value = 0.0;
                            sldNav.Value = 0.0;
                        }

                        // The first lit light in this order sets turnState. If none is lit,
                        // turnState keeps its previous value.
                        if (sldTiltLeft.Value > 0)
                        {
                            turnState = 1;
                        }
                        else if (sldTurnDn.Value > 0)
                        {
                            turnState = 2;
                        }
                        else if (sldTurnUp.Value > 0)
                        {
                            turnState = 3;
                        }
                        else if (sldNav.Value > 0)
                        {
                            turnState = 4;
                        }
                    }
                    else
                    {
                            sldInstPower.Value = 0.0;
                            sldTiltRight.Value = 0.0;
                            sldPitchTrim.Value = 0.0;
                            sldApprox.Value = 0.0;
                            sldTurnDn.Value = 0.0;
                            sldTiltLeft.Value = 0.0;
                            sldNav.Value = 0.0;
                            sldTurnUp.Value = 0.0;
                        }
                        }
                }
                else
                {
                    sldInstPower.Value = 0.0;
                    sldTiltRight.Value = 0.0;
                    sldPitchTrim.Value = 0.0;
                    sldApprox.Value = 0.0;
                    sldTurnDn.Value = 0.0;
                    sldTiltLeft.Value = 0.0;
                    sldNav.Value = 0.0;
                    sldTurnUp.Value = 0.0;
                }
            }
            // Standard lighting shows the bright overlay and PMDG737 lighting shows the dark
            // overlay, each only when it is dark and night mode is enabled. Other values change
            // neither overlay.
            if (InstrumentSettings.instrumentLighting == "Standard")
            {
                grpBrightIllum.Visible = MemoryMap.EnviroData.data.IsDark > 0 && InstrumentSettings.enableNightMode;
            }
            else if (InstrumentSettings.instrumentLighting == "PMDG737")
            {
                grpDarkIllum.Visible = MemoryMap.EnviroData.data.IsDark > 0 && InstrumentSettings.enableNightMode;
            }
        }
        catch { }
    }
    #endregion

    #region nonValue-ChangerangeFunctions

    /// <summary>
    /// If the ini holds a bezel entry, it sets visibility and the menu item is checked, meaning an
    /// override is stored. Otherwise the launch setting applies and the item is unchecked. The item
    /// text always offers the opposite of the current state.
    /// </summary>
    private void LoadBezelSetting()
    {
        if (IniFiles.ReadInstrumentIni(StringLookup.Get(1019735222), StringLookup.Get(1019735234)) != null)
        {
            grpBezel.Visible = Convert.ToBoolean(IniFiles.ReadInstrumentIni(StringLookup.Get(1019735222), StringLookup.Get(1019735234)));
            if (!grpBezel.Visible)
            {
                bezelToolStripMenuItem.Text = "Show Bezel";
            }
            else
            {
                bezelToolStripMenuItem.Text = StringLookup.Get(1019735284);
            }
            bezelToolStripMenuItem.Checked = true;
        }
        else
        {
            grpBezel.Visible = InstrumentSettings.showBezel;
            if (grpBezel.Visible)
            {
                bezelToolStripMenuItem.Text = StringLookup.Get(1019735284);
            }
            else
            {
                bezelToolStripMenuItem.Text = "Show Bezel";
            }
            bezelToolStripMenuItem.Checked = false;
        }
        // Recalculates the instrument so the change in bezel visibility takes effect.
        wdgInst.Instrument.Recalculate();
    }

    /// <summary>
    /// Each map is opened or created, then initialized. This must happen before dataTimer_Tick
    /// calls read on them.
    /// </summary>
    private void InitializeMemoryMaps()
    {
        MemoryMap.FlightData.openOrCreate();
        MemoryMap.FlightData.initialize();
        MemoryMap.EnviroData.openOrCreate();
        MemoryMap.EnviroData.initialize();
        MemoryMap.AcfSystemsData.openOrCreate();
        MemoryMap.AcfSystemsData.initialize();
        MemoryMap.AutoPilotData.openOrCreate();
        MemoryMap.AutoPilotData.initialize();
        MemoryMap.MiscData.openOrCreate();
        MemoryMap.MiscData.initialize();
        MemoryMap.AnnunciatorData.openOrCreate();
        MemoryMap.AnnunciatorData.initialize();
    }

    /// <summary>
    /// A missing Standard Debug entry defaults to true. The entry is read again after the
    /// Preferences dialog closes.
    /// </summary>
    private void LoadColorScheme()
    {
        if (IniFiles.ReadInstrumentIni("Color Scheme", "Standard Debug") != null)
        {
            standardDebug = Convert.ToBoolean(IniFiles.ReadInstrumentIni("Color Scheme", "Standard Debug"));
        }
        else
        {
            standardDebug = true;
        }
    }

    // Event Handler
    private void Instrument_MouseDown(object sender, MouseEventArgs e)
    {
        // A click on empty space gives a null element, and the null-safe compares send it down the
        // drag branch.
        Element element = wdgInst.GetElementAt(e.X, e.Y);
        // The widget's own menu is dropped on every press. Instrument_MouseMove then sets or
        // clears the form's menu depending on what is under the cursor.
        wdgInst.ContextMenuStrip = null;

        if (string.Compare(element?.Name, "hitregion") != 0 && string.Compare(element?.Name, "pointerRegion") != 0)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                if (zoomLock == true)
                {
                    Cursor.Current = Cursors.No;
                }
                else
                {
                    Cursor.Current = Cursors.Hand;
                    ReleaseCapture();
                    // 0xA1 with 0x2 is a non-client left-button press on the caption. After
                    // ReleaseCapture it lets Windows drag the borderless form.
                    SendMessage(this.Handle, 0xA1, 0x2, 0);
                }
            }
        }
        else if (string.Compare(element.Name, "pointerRegion") == 0)
        {
            // The pointers are enlarged only from their base radius of 87.5 to 113.75, so repeated
            // presses do not compound. Instrument_MouseUp shrinks them back.
            if (pointers.Radius == 87.5)
            {
                pointers.Radius = pointers.Radius * 1.3;
                this.pointersEnlarged = true;
            }
        }
        else if (element.Name == "hitregion")
        {
            SendKnobCommand(StringLookup.Get(1019735349));
        }
    }

    /// <summary>
    /// In debug mode each recognized command sends a press on CommandChannel and sets a flag for
    /// the release in Instrument_MouseUp. Otherwise, with instrument power lit, only the hit-region
    /// command is sent on ControlChannel, chosen by turnState: states 1 and 4 share one message,
    /// state 2 has its own, and state 3 sends two.
    /// </summary>
    private void SendKnobCommand(string command)
    {
        if (standardDebug == true)
        {
            if (string.Compare(command, StringLookup.Get(1019735349)) == 0)
            {
                CommandChannel.Send(StringLookup.Get(1019735358));
                this.turnUpActive = true;
            }
            else if (string.Compare(command, "PAASturnNull") == 0)
            {
                CommandChannel.Send(StringLookup.Get(1019735373));
                this.turnDownActive = true;
            }
            else if (string.Compare(command, "PAASturnZero") == 0)
            {
                CommandChannel.Send(StringLookup.Get(1019735376));
                this.turnDownActive = true;
            }
        }
        else if (sldInstPower.Value > 0)
        {
            if (string.Compare(command, StringLookup.Get(1019735349)) == 0)
            {
                if (turnState == 1 || turnState == 4)
                {
                    ControlChannel.Send(StringLookup.Get(1019735396));
                }
                else if (turnState == 2)
                {
                    ControlChannel.Send(StringLookup.Get(1019735400));
                }
                else if (turnState == 3)
                {
                    ControlChannel.Send(StringLookup.Get(1019735420));
                    ControlChannel.Send(StringLookup.Get(1019735424));
                }
            }
        }
    }

    /// <summary>
    /// In debug mode one release goes out per mouse-up, and a pending turn-up takes priority over a
    /// pending turn-down. Any enlarged pointer radius is divided back by 1.3.
    /// </summary>
    private void Instrument_MouseUp(object sender, MouseEventArgs e)
    {
        if (standardDebug == true)
        {
            if (this.turnUpActive)
            {
                CommandChannel.Send(StringLookup.Get(1019735445));
                this.turnUpActive = false;
            }
            else if (this.turnDownActive)
            {
                CommandChannel.Send(StringLookup.Get(1019735448));
                this.turnDownActive = false;
            }
        }

        if (pointers.Radius != 87.5)
        {
            pointers.Radius = pointers.Radius / 1.3;
        }

        Cursor.Current = Cursors.Default;

        this.pointersEnlarged = false;
    }

    private void Instrument_MouseMove(object sender, MouseEventArgs e)
    {
        // Over the knob hit region the cursor becomes a hand and the form's menu is removed, so a
        // right-click there does not open it.
        if (string.Compare(wdgInst.GetElementAt(e.X, e.Y)?.Name, "hitregion") == 0)
        {
            this.Cursor = Cursors.Hand;
            this.ContextMenuStrip = null;
            return;
        }
        this.ContextMenuStrip = cmsInstContext;
        this.Cursor = Cursors.Default;
    }

    //button handling

    private void lockToolStripMenuItem_Click(object sender, EventArgs e)
    {
        // CheckOnClick has already flipped Checked, so the new state is read here. It is saved to
        // the ini on the next SaveWindowLocation.
        autoResizeToolStripMenuItem.Enabled = !lockToolStripMenuItem.Checked;
        zoomLock = lockToolStripMenuItem.Checked;
    }

    /// <summary>
    /// CheckOnClick has flipped Checked already. A newly checked item writes the state named by its
    /// text, true for "Show Bezel" and false for the hide text. An unchecked item writes the
    /// section with a null key and value. LoadBezelSetting then rebuilds visibility and text from
    /// whatever the ini now holds.
    /// </summary>
    private void bezelToolStripMenuItem_Click(object sender, EventArgs e)
    {
        if (bezelToolStripMenuItem.Checked && bezelToolStripMenuItem.Text == "Show Bezel")
        {
            IniFiles.WriteInstrumentIni(StringLookup.Get(1019735222), StringLookup.Get(1019735234), true.ToString());
        }
        else if (bezelToolStripMenuItem.Checked && bezelToolStripMenuItem.Text == StringLookup.Get(1019735284))
        {
            IniFiles.WriteInstrumentIni(StringLookup.Get(1019735222), StringLookup.Get(1019735234), false.ToString());
        }
        else
        {
            IniFiles.WriteInstrumentIni(StringLookup.Get(1019735222), null, null);
        }
        LoadBezelSetting();
    }

    /// <summary>
    /// Applies one step per pointer per 50 ms tick until its count runs out. With five steps, a new
    /// target is reached in 250 ms.
    /// </summary>
    private void posTimer_Tick(object sender, EventArgs e)
    {        
        if (this.turnPointerStepsLeft > 0)
        {
            turnPointer.Value = turnPointer.Value + this.turnPointerStep;
            this.turnPointerStepsLeft--;
        }
        if (this.slipStepsLeft > 0)
        {
            slip.Value = slip.Value + this.slipStep;
            this.slipStepsLeft--;
        }
    }

    /// <summary>
    /// Runs when the form deactivates, so moving the form and clicking elsewhere saves its
    /// position.
    /// </summary>
    private void saveChanges(object sender, EventArgs e)
    {
        SaveWindowLocation();
    }

    //Right click menu items
    private void iniToolStripMenuItem_Click(object sender, EventArgs e)
    {
        OptionsDialog iniForm = new OptionsDialog();

        iniForm.ShowDialog();

        iniForm.Dispose();

        LoadColorScheme();
    }

    /// <summary>
    /// The scale is reset to 1.0 (260 x 260) but is not saved until the next SaveWindowLocation.
    /// </summary>
    private void autoResizeToolStripMenuItem_Click(object sender, EventArgs e)
    {
        this.zoomScale = 1.0;
        this.Scale(this.zoomScale);
    }

    private void exitToolStripMenuItem_Click(object sender, EventArgs e)
    {
        this.Close();
    }
    #endregion

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the widget from the embedded instrument stream and the context menu, and sets
    /// posTimer to 50 ms. The form is borderless, topmost and hidden from the taskbar, and its
    /// DarkSlateGray background is also the transparency key, so only the instrument drawing shows.
    /// KeyDown and MouseDown are wired on both the form and the widget. Deactivate saves the window
    /// state, and Load runs Instrument_Load.
    /// </summary>
    private void InitializeComponent()
    {
        var resources = new System.ComponentModel.ComponentResourceManager(typeof(InstrumentForm));
        
        this.components = new System.ComponentModel.Container();

        //WIDGET
        this.posTimer = new System.Windows.Forms.Timer(this.components);

        this.wdgInst = new Widget();
        
        //RIGHT CLICK MENU
        this.cmsInstContext = new System.Windows.Forms.ContextMenuStrip(this.components);

        this.iniToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.lockToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.bezelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.mnuSep1 = new System.Windows.Forms.ToolStripSeparator();
        this.autoResizeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.mnuSep2 = new System.Windows.Forms.ToolStripSeparator();
        this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

        //PAS
        this.dataTimer = new System.Windows.Forms.Timer(this.components);

        this.cmsInstContext.SuspendLayout();
        this.SuspendLayout();
        // WIDGET
        this.posTimer.Interval = 50;
        this.posTimer.Tick += new System.EventHandler(this.posTimer_Tick);

        this.wdgInst.AutoValidate = AutoValidate.EnablePreventFocusChange;
        this.wdgInst.ContextMenuStrip = this.cmsInstContext;
        this.wdgInst.Cursor = Cursors.Default;
        this.wdgInst.HideFocusRectangle = true;
        this.wdgInst.InstrumentationStream = resources.GetString("wdgInst.InstrumentationStream");
        this.wdgInst.Location = new Point(0, 0);
        this.wdgInst.Name = "wdgInst";
        this.wdgInst.Size = new Size(260, 260);
        this.wdgInst.TabIndex = 1;
        this.wdgInst.KeyDown += new KeyEventHandler(this.Instrument_KeyDown);
        this.wdgInst.MouseDown += new MouseEventHandler(this.Instrument_MouseDown);
        this.wdgInst.MouseMove += new MouseEventHandler(this.Instrument_MouseMove);
        this.wdgInst.MouseUp += new MouseEventHandler(this.Instrument_MouseUp);

        // RIGHT CLICK MENU
        this.cmsInstContext.Font = new Font("Segoe UI", 9.0f);
        this.cmsInstContext.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.iniToolStripMenuItem,
        this.lockToolStripMenuItem,
        this.bezelToolStripMenuItem,
        this.mnuSep1,
        this.autoResizeToolStripMenuItem,
        this.mnuSep2,
        this.exitToolStripMenuItem});
        this.cmsInstContext.Name = "ContextMenuStrip";
        this.cmsInstContext.Size = new Size(186, 126);

        this.iniToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("iniToolStripMenuItem.Image")));
        this.iniToolStripMenuItem.Name = "iniToolStripMenuItem";
        this.iniToolStripMenuItem.Size = new Size(185, 22);
        this.iniToolStripMenuItem.Text = "Preferences";
        this.iniToolStripMenuItem.ToolTipText = "Opens the preferences window to configure the instrument " + Environment.NewLine +
        " If no INI is loaded a default INI will be generated." + Environment.NewLine +
        " NOTE: Changes will only be loaded after the instrument is restarted.";
        this.iniToolStripMenuItem.Click += new System.EventHandler(this.iniToolStripMenuItem_Click);

        this.lockToolStripMenuItem.CheckOnClick = true;
        this.lockToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("zoomLockToolStripMenuItem.Image")));
        this.lockToolStripMenuItem.ImageAlign = ContentAlignment.MiddleLeft;
        this.lockToolStripMenuItem.Name = "zoomLockToolStripMenuItem";
        this.lockToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
        this.lockToolStripMenuItem.Text = "Lock Instrument";
        this.lockToolStripMenuItem.ToolTipText = "Locks the current position of the instrument." + Environment.NewLine + " Right click to disable." + Environment.NewLine + "Ensure you're viewing at your ideal window size before locking position & size.";
        this.lockToolStripMenuItem.Click += new EventHandler(this.lockToolStripMenuItem_Click);

        this.bezelToolStripMenuItem.CheckOnClick = true;
        this.bezelToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("hideBezelToolStripMenuItem.Image")));
        this.bezelToolStripMenuItem.Name = "hideBezelToolStripMenuItem";
        this.bezelToolStripMenuItem.Size = new Size(185, 22);
        this.bezelToolStripMenuItem.Text = "Show Bezel";
        this.bezelToolStripMenuItem.Click += new EventHandler(this.bezelToolStripMenuItem_Click);

        this.mnuSep1.Name = "mnuSep1";
        this.mnuSep1.Size = new Size(182, 6);

        this.autoResizeToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("autoResizeToolStripMenuItem.Image")));
        this.autoResizeToolStripMenuItem.Name = "autoResizeToolStripMenuItem";
        this.autoResizeToolStripMenuItem.Size = new Size(185, 22);
        this.autoResizeToolStripMenuItem.Text = "Default Size";
        this.autoResizeToolStripMenuItem.Click += new EventHandler(this.autoResizeToolStripMenuItem_Click);

        this.mnuSep2.Name = "mnuSep2";
        this.mnuSep2.Size = new Size(182, 6);

        this.exitToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("exitToolStripMenuItem.Image")));
        this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
        this.exitToolStripMenuItem.Size = new Size(185, 22);
        this.exitToolStripMenuItem.Text = "Close";
        this.exitToolStripMenuItem.ToolTipText = "Closes the current instrument";
        this.exitToolStripMenuItem.Click += new EventHandler(this.exitToolStripMenuItem_Click);
        
        //PAS
        this.dataTimer.Tick += new System.EventHandler(this.dataTimer_Tick);

        // FORM
        this.AutoScaleDimensions = new SizeF(6.0F, 13.0F);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.BackColor = Color.DarkSlateGray;
        this.ClientSize = new Size(260, 260);
        this.ControlBox = false;
        this.Controls.Add(this.wdgInst);
        this.DoubleBuffered = true;
        this.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        this.ForeColor = System.Drawing.SystemColors.ControlText;
        this.FormBorderStyle = FormBorderStyle.None;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "InstrumentForm";
        this.ShowIcon = false;
        this.ShowInTaskbar = false;
        this.StartPosition = FormStartPosition.Manual;
        this.TopMost = true;
        this.TransparencyKey = System.Drawing.Color.DarkSlateGray;
        this.Deactivate += new EventHandler(this.saveChanges);
        this.Load += new EventHandler(Instrument_Load);
        this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Instrument_KeyDown);
        this.MouseDown += new MouseEventHandler(this.Instrument_MouseDown);

        this.cmsInstContext.ResumeLayout(false);
        this.ResumeLayout(false);
    }
}
