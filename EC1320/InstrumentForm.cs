/*
 * Runs a borderless gauge-panel window whose drawing is a PerpetuumSoft IndicatorWidget, fed from
 * shared-memory data blocks in MemoryMap. The constructor picks the instrument ini path from the
 * command line. Load then resolves the named model elements, applies bezel and user settings,
 * restores position and zoom, opens the memory maps and only then starts the three timers. timer1
 * samples the data and turns each change into a per-step increment plus a step count, and uditimer
 * spends those steps every 50 ms so needles glide rather than jump. Position, lock state and zoom
 * are written to the instrument ini and read back by PositionForm on the next start.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;

using PerpetuumSoft.Instrumentation.Windows.Forms;
using PerpetuumSoft.Instrumentation.Model;
using PerpetuumSoft.Instrumentation.Model.Specialized;
using PerpetuumSoft.Framework.Drawing;

public sealed class InstrumentForm : Form
{
    /// <summary>
    /// SendMessage and ReleaseCapture are used together in InstrumentForm_MouseDown so the
    /// borderless window can be dragged by the system move loop.
    /// </summary>
    [DllImport("user32.dll", EntryPoint = "SendMessage")]
    public static extern int SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);
    [DllImport("user32.dll", EntryPoint = "ReleaseCapture")]
    public static extern bool ReleaseCapture();

    /// <summary>
    /// Per Environment.GetCommandLineArgs, element 0 is the program path. The constructor therefore
    /// treats 12 or more elements as a launch that carries its panel settings on the command line.
    /// </summary>
    public string[] commandLineArgs = System.Environment.GetCommandLineArgs();
    /// <summary>
    /// Multiplier applied to the 440x600 base size by Zoom. The mouse wheel and the +/- keys change
    /// it, and the refresh menu item sets it back to 1.0. It is saved to and restored from the
    /// instrument ini.
    /// </summary>
    private double zoomScale = 1.0;
    /// <summary>
    /// When true, dragging, wheel zoom and key zoom are all blocked. PositionForm ORs the stored
    /// value with InstrumentSettings.lockInstrument, so that setting forces a lock.
    /// </summary>
    private bool isLocked;
    /// <summary>
    /// These three flags come from LoadUserSettings, which runs at load and again after the options
    /// dialog closes. Missing keys default to true, true and false. mainswitchOn and
    /// isPowerDependent decide, in timer1_Tick, whether the power-off panel is shown.
    /// </summary>
    private bool engineswitchOn = true;
    private bool mainswitchOn = true;
    private bool isPowerDependent;

    /// <summary>
    /// Bezel group whose visibility ResolveBezelSettings sets from the ini or from
    /// InstrumentSettings.showBezel.
    /// </summary>
    private PerpetuumSoft.Instrumentation.Model.Group bezel;
    /// <summary>
    /// Every model reference from here down stays null until InstrumentForm_Load looks it up by
    /// name in widget1.Instrument. Neither timer may run before that happens.
    /// </summary>
    private Slider manifoldPress;
    private Slider engineRpm;
    private Slider reading3;
    private Slider oilPress;
    private Slider instantfueldemand;
    private Slider fuelflowNeedle;
    private Slider fuelAvail;
    private Slider fuelAvailNeedle;
    private Slider fuelUsed;
    private Slider endurance1;
    private Slider endurance2;
    private Slider endurance3;
    private Slider batteryamps;
    private Slider reading2arrow;
    private Slider reading8arrow;
    private Slider reading3arrow;
    private Slider reading9arrow;
    private Slider reading4arrow;
    private Slider reading10arrow;
    private Slider reading5arrow;
    private Slider reading11arrow;
    private Slider reading6arrow;
    private Slider reading12arrow;
    private Slider reading7arrow;
    private Slider reading13arrow;
    /// <summary>
    /// Cycled 0, 1, 2, 3, 0 by buttonresettimer, one step every 3000 ms.
    /// </summary>
    private Slider buttonpressdemo;
    /// <summary>
    /// Group that timer1_Tick shows when PowerUtils reports the power is off and hides when it is
    /// on.
    /// </summary>
    private PerpetuumSoft.Instrumentation.Model.Group acfpanel;

    /// <summary>
    /// Number of uditimer ticks over which each new reading is spread. The constructor reads it
    /// again after command-line parsing.
    /// </summary>
    private int steppingCount = global::Utility.InstrumentSettings.defaultStepping;

    /// <summary>
    /// Each double/int pair serves one channel. The double is the amount added per uditimer tick
    /// and the int is how many ticks remain. timer1_Tick fills the pair and uditimer_Tick consumes
    /// it.
    /// </summary>
    private double manifoldiLoopRateAvgData;
    private int manifoldiLoopRateAvg;
    private double engineRpmLoopRateAvgData;
    private int engineRpmLoopRateAvg;
    private double reading3LoopRateAvgData;
    private int reading3LoopRateAvg;
    private double oilpressLoopRateAvgData;
    private int oilpressLoopRateAvg;
    private double fuelflowLoopRateAvgData;
    private int fuelflowLoopRateAvg;
    private double fuelconsumptionLoopRateAvgData;
    private int fuelconsumptionLoopRateAvg;
    private double fuelremainingLoopRateAvgData;
    private int fuelremainingLoopRateAvg;
    private double v1amsLoopRateAvgData;
    private int v1amsLoopRateAvg;
    private double leftlimLoopRateAvgData;
    private int leftlimLoopRateAvg;
    private double rightlimLoopRateAvgData;
    private int rightlimLoopRateAvg;
    private double falgsLoopRateAvgData;
    private int falgsLoopRateAvg;
    private double wgLoopRateAvgData;
    private int wgLoopRateAvg;
    private double setflagsLoopRateAvgData;
    private int setflagsLoopRateAvg;
    private double setwgLoopRateAvgData;
    private int setwgLoopRateAvg;
    private double leftfanLoopRateAvgData;
    private int leftfanLoopRateAvg;
    private double rightfanLoopRateAvgData;
    private int rightfanLoopRateAvg;
    private double mormleftfanLoopRateAvgData;
    private int mormleftfanLoopRateAvg;
    private double mormrightfanLoopRateAvgData;
    private int mormrightfanLoopRateAvg;
    private double leftflagsLoopRateAvgData;
    private int leftflagsLoopRateAvg;
    private double rightflagsLoopRateAvgData;
    private int rightflagsLoopRateAvg;

    /// <summary>
    /// Bars, labels and digit displays that SensitiveGaugeData colours red or white from the
    /// current slider values.
    /// </summary>
    private PerpetuumSoft.Instrumentation.Model.LinearLevel vsibar;
    private PerpetuumSoft.Instrumentation.Model.Label vsibartext;
    private PerpetuumSoft.Instrumentation.Model.LinearLevel aoabar;
    private PerpetuumSoft.Instrumentation.Model.Label aoabartext;
    private PerpetuumSoft.Instrumentation.Model.LinearLevel mapbar;
    private PerpetuumSoft.Instrumentation.Model.Label mapbartext;
    private PerpetuumSoft.Instrumentation.Model.LinearLevel reading3bar;
    private PerpetuumSoft.Instrumentation.Model.Label reading3bartext;
    private PerpetuumSoft.Instrumentation.Model.LinearLevel enginebar;
    private PerpetuumSoft.Instrumentation.Model.Label enginebartext;
    private PerpetuumSoft.Instrumentation.Model.LinearLevel gauge3bar;
    private PerpetuumSoft.Instrumentation.Model.Label gauge3bartext;
    private PerpetuumSoft.Instrumentation.Model.Specialized.Digits manifoldDigits;
    private PerpetuumSoft.Instrumentation.Model.Label manifoldDigitsText;
    private PerpetuumSoft.Instrumentation.Model.Specialized.Digits rpmDigits;
    private PerpetuumSoft.Instrumentation.Model.Label rpmDigitsText;

    /// <summary>
    /// The two fills are created once and shared by every element, so no new fill object is made on
    /// each 50 ms tick.
    /// </summary>
    private SolidFill redFill = new SolidFill(System.Drawing.Color.Red);
    private SolidFill whiteFill = new SolidFill(System.Drawing.Color.White);

    /// <summary>
    /// The container owns the three designer timers and the context menu, and Dispose releases them
    /// through it.
    /// </summary>
    private System.ComponentModel.IContainer components;
    private IndicatorWidget widget1;
    private System.Windows.Forms.Timer timer1;
    private ContextMenuStrip contextMenuStrip1;
    private ToolStripMenuItem userSettingsToolStripMenuItem;
    private ToolStripMenuItem lockToolStripMenuItem;
    private ToolStripMenuItem bezelToolStripMenuItem;
    private ToolStripSeparator toolStripSeparator1;
    private ToolStripMenuItem refreshToolStripMenuItem;
    private ToolStripSeparator toolStripSeparator2;
    private ToolStripMenuItem exittoolStripMenuItem;
    /// <summary>
    /// Animation timer, 50 ms per tick (set in InitializeComponent). With steppingCount 10, one
    /// change takes about 500 ms to play out.
    /// </summary>
    private System.Windows.Forms.Timer uditimer;
    /// <summary>
    /// Fires every 3000 ms and advances buttonpressdemo.
    /// </summary>
    private System.Windows.Forms.Timer buttonresettimer;

    public InstrumentForm()
    {

        //This call is required by the Windows Form Designer.
        InitializeComponent();


        // With at least 12 arguments, each panel name and instrument number gets its own ini file,
        // built from dataFilePath, panelName and instrumentNumber joined by fixed text. In this
        // mode the Exit item and its separator are hidden.
        if (commandLineArgs.Length >= 12)
        {
            global::Utility.StartUp.parseCommandLine(commandLineArgs);
            // The field initializer ran before parseCommandLine, so the stepping count is read
            // again here to pick up whatever value the parsed settings now hold.
            steppingCount = global::Utility.InstrumentSettings.defaultStepping;
            global::Utility.ApplicationSettings.iniPathInstrument = global::Utility.ApplicationSettings.dataFilePath + StringDecoder.Get(-1306514659) + global::Utility.InstrumentSettings.panelName + StringDecoder.Get(-1306514669) + global::Utility.InstrumentSettings.instrumentNumber + StringDecoder.Get(-1306514655);
            exittoolStripMenuItem.Visible = false;
            toolStripSeparator2.Visible = false;
            if (global::Utility.InstrumentSettings.lockInstrument)
            {
                // This clears only the older ContextMenu property. InstrumentForm_Load also clears
                // ContextMenuStrip under the same setting.
                widget1.ContextMenu = null;
            }
        }
        else
        {
            // Without command-line settings, all instances share one fixed ini file under
            // dataFilePath.
            global::Utility.ApplicationSettings.iniPathInstrument = global::Utility.ApplicationSettings.dataFilePath + StringDecoder.Get(-1306514636);

        }

        //Instrument trial period
        if (!global::Utility.InstrumentSettings.instrumentLicensed)
        {
            // The timer is local and not added to components. After 600000 ms (10 minutes) each
            // tick hides the widget, and later ticks set the same value again.
            System.Windows.Forms.Timer TrialTimer = new System.Windows.Forms.Timer();
            TrialTimer.Tick += new EventHandler(SessionTimer);
            TrialTimer.Interval = 600000;
            TrialTimer.Enabled = true;
        }
        // Wheel handling is wired here rather than in InitializeComponent, together with the other
        // widget events.
        widget1.MouseWheel += new MouseEventHandler(InstrumentForm_MouseScroll);
    }

    private void SessionTimer(object sender, EventArgs e)
    {
        // Hides the instrument drawing while the form itself stays open.
        widget1.Visible = false;
    }
    void InstrumentForm_MouseScroll(object sender, MouseEventArgs e)
    {
        if (isLocked == false)
        {
            // A standard wheel notch of 120 gives 120 / 1000 / 16 = 0.0075, the same step the +/-
            // keys use. Two notches toward the user give -0.015.
            double dScale = e.Delta / 1000.0 / 16.0;
            zoomScale += dScale;
            Zoom(zoomScale);
            // Saves on every notch, so the ini always holds the latest zoom.
            PreserveSettings();
        }


    }

    private void Zoom(double dScale)
    {
        // Rounds the scaled base size. For example, 1.5 gives 660x900 and 0.9925 gives 437x596.
        // The widget is then matched to the form so the drawing fills it.
        this.Size = new System.Drawing.Size((int)Math.Round(440.0 * dScale), (int)Math.Round(600.0 * dScale));
        widget1.Size = this.Size;
        widget1.ZoomScale = dScale;
    }
    //Get the screen ID and location and preserve it
    private void PreserveSettings()
    {
        // The screen index is stored with the location relative to that screen's top-left corner.
        // On a screen at X = 1920, a form at X = 2000 is saved as 80 and restored as 80 plus that
        // screen's X.
        Screen Current = Screen.FromControl(this);
        int Screen_ID = System.Array.IndexOf(Screen.AllScreens, Current);  // 0 - screen

        //X and Y coordinates of the above screen
        int ScreenX = Current.Bounds.X;
        int ScreenY = Current.Bounds.Y;

        global::Utility.IniFiles.WriteInstrumentIni(StringDecoder.Get(-1306514490), StringDecoder.Get(-1306514475), Screen_ID.ToString());
        //X -Coordinate
        global::Utility.IniFiles.WriteInstrumentIni(StringDecoder.Get(-1306514490), StringDecoder.Get(-1306514453), (this.Location.X - ScreenX).ToString());
        //Y -Coordinate
        global::Utility.IniFiles.WriteInstrumentIni(StringDecoder.Get(-1306514490), StringDecoder.Get(-1306514461), (this.Location.Y - ScreenY).ToString());

        // Stores the menu's Checked state, which the lock click handler keeps equal to isLocked.
        global::Utility.IniFiles.WriteInstrumentIni(StringDecoder.Get(-1306514490), StringDecoder.Get(-1306514437), lockToolStripMenuItem.Checked.ToString());
        // Zoom goes in its own section. It is written with ToString and read with double.Parse,
        // both using the current culture.
        global::Utility.IniFiles.WriteInstrumentIni(StringDecoder.Get(-1306514550), StringDecoder.Get(-1306514531), zoomScale.ToString());
    }
    private void PositionForm()
    {
        // Nothing is restored unless the X key exists. In that case the form keeps the location it
        // already has and only the zoom below is applied.
        if (global::Utility.IniFiles.ReadInstrumentIni(StringDecoder.Get(-1306514490), StringDecoder.Get(-1306514453)) != null)
        {
            int ScreenNo = 0;
            // A missing screen key means screen 0.
            if (global::Utility.IniFiles.ReadInstrumentIni(StringDecoder.Get(-1306514490), StringDecoder.Get(-1306514475)) != null)
            {
                ScreenNo = Int32.Parse(global::Utility.IniFiles.ReadInstrumentIni(StringDecoder.Get(-1306514490), StringDecoder.Get(-1306514475)));
            }
            // Falls back to screen 0 when the saved index no longer exists. For example, index 2
            // saved while three monitors were attached becomes 0 with two.
            if (ScreenNo > (Screen.AllScreens.Count() - 1))
            {
                ScreenNo = 0;
            }
            Screen SelectedScreen = Screen.AllScreens[ScreenNo];
            // X and Y coordinates of selected screen
            int SelScreenX = SelectedScreen.Bounds.X;
            int SelScreenY = SelectedScreen.Bounds.Y;
            //Updated form Positions
            int nX = Int32.Parse(global::Utility.IniFiles.ReadInstrumentIni(StringDecoder.Get(-1306514490), StringDecoder.Get(-1306514453))) + SelScreenX;
            int nY = Int32.Parse(global::Utility.IniFiles.ReadInstrumentIni(StringDecoder.Get(-1306514490), StringDecoder.Get(-1306514461))) + SelScreenY;
            this.Location = new System.Drawing.Point(nX, nY);
            if (global::Utility.IniFiles.ReadInstrumentIni(StringDecoder.Get(-1306514490), StringDecoder.Get(-1306514437)) != null)
            {
                // The ini value is ORed with lockInstrument, so a forced lock cannot be undone
                // through the stored value.
                isLocked = System.Convert.ToBoolean(global::Utility.IniFiles.ReadInstrumentIni(StringDecoder.Get(-1306514490), StringDecoder.Get(-1306514437))) || global::Utility.InstrumentSettings.lockInstrument;
            }
            else
            {
                isLocked = false;
            }
            // Setting Checked raises CheckedChanged, which disables the refresh item while locked.
            lockToolStripMenuItem.Checked = isLocked;
            if (global::Utility.IniFiles.ReadInstrumentIni(StringDecoder.Get(-1306514550), StringDecoder.Get(-1306514531)) != null)
            {
                zoomScale = double.Parse(global::Utility.IniFiles.ReadInstrumentIni(StringDecoder.Get(-1306514550), StringDecoder.Get(-1306514531)));
            }
        }
        // Runs whether or not a position was stored, so the form always gets the 440x600-based
        // size, at the saved zoom or at 1.0.
        Zoom(zoomScale);
    }
    void InstrumentForm_Load(object sender, EventArgs e)
    {
        //sliders
        bezel = widget1.Instrument.GetObject(StringDecoder.Get(-1306514515)) as PerpetuumSoft.Instrumentation.Model.Group;
        // Each lookup uses the element's name, and the `as` cast gives null when the found object
        // has another type. Any null here fails later on first use, inside the timers or
        // SensitiveGaugeData.
        manifoldPress = widget1.Instrument.GetObject(StringDecoder.Get(-1306514498)) as Slider;
        engineRpm = widget1.Instrument.GetObject(StringDecoder.Get(-1306514512)) as Slider;
        reading3 = widget1.Instrument.GetObject(StringDecoder.Get(-1306515382)) as Slider;
        oilPress = widget1.Instrument.GetObject(StringDecoder.Get(-1306515389)) as Slider;
        instantfueldemand = widget1.Instrument.GetObject(StringDecoder.Get(-1306515370)) as Slider;
        fuelflowNeedle = widget1.Instrument.GetObject(StringDecoder.Get(-1306515352)) as Slider;
        fuelAvail = widget1.Instrument.GetObject(StringDecoder.Get(-1306515357)) as Slider;
        fuelAvailNeedle = widget1.Instrument.GetObject(StringDecoder.Get(-1306515343)) as Slider;
        fuelUsed = widget1.Instrument.GetObject(StringDecoder.Get(-1306515456)) as Slider;
        endurance1 = widget1.Instrument.GetObject(StringDecoder.Get(-1306515433)) as Slider;
        endurance2 = widget1.Instrument.GetObject(StringDecoder.Get(-1306515415)) as Slider;
        endurance3 = widget1.Instrument.GetObject(StringDecoder.Get(-1306515396)) as Slider;
        batteryamps = widget1.Instrument.GetObject(StringDecoder.Get(-1306515401)) as Slider;
        reading2arrow = widget1.Instrument.GetObject(StringDecoder.Get(-1306515254)) as Slider;
        reading8arrow = widget1.Instrument.GetObject(StringDecoder.Get(-1306515235)) as Slider;
        reading3arrow = widget1.Instrument.GetObject(StringDecoder.Get(-1306515248)) as Slider;
        reading9arrow = widget1.Instrument.GetObject(StringDecoder.Get(-1306515221)) as Slider;
        reading4arrow = widget1.Instrument.GetObject(StringDecoder.Get(-1306515202)) as Slider;
        reading10arrow = widget1.Instrument.GetObject(StringDecoder.Get(-1306515215)) as Slider;
        reading5arrow = widget1.Instrument.GetObject(StringDecoder.Get(-1306515324)) as Slider;
        reading11arrow = widget1.Instrument.GetObject(StringDecoder.Get(-1306515297)) as Slider;
        reading6arrow = widget1.Instrument.GetObject(StringDecoder.Get(-1306515310)) as Slider;
        reading12arrow = widget1.Instrument.GetObject(StringDecoder.Get(-1306515291)) as Slider;
        reading7arrow = widget1.Instrument.GetObject(StringDecoder.Get(-1306515272)) as Slider;
        reading13arrow = widget1.Instrument.GetObject(StringDecoder.Get(-1306515277)) as Slider;
        buttonpressdemo = widget1.Instrument.GetObject(StringDecoder.Get(-1306515130)) as Slider;
        // Starts the cycle driven by buttonresettimer from 0.
        buttonpressdemo.Value = 0;

        //vsibar
        vsibar = this.widget1.Instrument.GetObject(StringDecoder.Get(-1306515111)) as PerpetuumSoft.Instrumentation.Model.LinearLevel;
        vsibartext = this.widget1.Instrument.GetObject(StringDecoder.Get(-1306515097)) as PerpetuumSoft.Instrumentation.Model.Label;
        //Aoa
        aoabar = this.widget1.Instrument.GetObject(StringDecoder.Get(-1306515081)) as PerpetuumSoft.Instrumentation.Model.LinearLevel;
        aoabartext = this.widget1.Instrument.GetObject(StringDecoder.Get(-1306515171)) as PerpetuumSoft.Instrumentation.Model.Label;
        //Map
        mapbar = this.widget1.Instrument.GetObject(StringDecoder.Get(-1306515155)) as PerpetuumSoft.Instrumentation.Model.LinearLevel;
        mapbartext = this.widget1.Instrument.GetObject(StringDecoder.Get(-1306515141)) as PerpetuumSoft.Instrumentation.Model.Label;
        //reading 3
        reading3bar = this.widget1.Instrument.GetObject(StringDecoder.Get(-1306514997)) as PerpetuumSoft.Instrumentation.Model.LinearLevel;
        reading3bartext = this.widget1.Instrument.GetObject(StringDecoder.Get(-1306514991)) as PerpetuumSoft.Instrumentation.Model.Label;
        //Engine
        enginebar = this.widget1.Instrument.GetObject(StringDecoder.Get(-1306514975)) as PerpetuumSoft.Instrumentation.Model.LinearLevel;
        enginebartext = this.widget1.Instrument.GetObject(StringDecoder.Get(-1306515057)) as PerpetuumSoft.Instrumentation.Model.Label;
        //gauge3
        gauge3bar = this.widget1.Instrument.GetObject(StringDecoder.Get(-1306515041)) as PerpetuumSoft.Instrumentation.Model.LinearLevel;
        gauge3bartext = this.widget1.Instrument.GetObject(StringDecoder.Get(-1306515035)) as PerpetuumSoft.Instrumentation.Model.Label;
        //manifold digits
        manifoldDigits = this.widget1.Instrument.GetObject(StringDecoder.Get(-1306515019)) as PerpetuumSoft.Instrumentation.Model.Specialized.Digits;
        manifoldDigitsText = this.widget1.Instrument.GetObject(StringDecoder.Get(-1306513851)) as PerpetuumSoft.Instrumentation.Model.Label;
        //rpm digits
        rpmDigits = this.widget1.Instrument.GetObject(StringDecoder.Get(-1306513836)) as PerpetuumSoft.Instrumentation.Model.Specialized.Digits;
        rpmDigitsText = this.widget1.Instrument.GetObject(StringDecoder.Get(-1306513820)) as PerpetuumSoft.Instrumentation.Model.Label;

        //panel
        acfpanel = this.widget1.Instrument.GetObject(StringDecoder.Get(-1306513797)) as PerpetuumSoft.Instrumentation.Model.Group;

        // The order matters. ResolveBezelSettings needs the bezel lookup above. ResetIPData must
        // open the maps before timer1 reads them. The timers start last, once every slider
        // reference is set.
        ResolveBezelSettings();
        LoadUserSettings();
        PositionForm();
        ResetIPData();


        if (global::Utility.InstrumentSettings.lockInstrument)
        {
            // With a forced lock, the right-click menu is removed from the widget entirely.
            widget1.ContextMenuStrip = null;
        }
        uditimer.Enabled = true;
        // The sampling interval comes from settings, while the animation interval stays at 50 ms.
        // Animation is smooth when steppingCount x 50 ms is no longer than this interval.
        timer1.Interval = global::Utility.InstrumentSettings.valueReadInterval;
        timer1.Enabled = true;
        buttonresettimer.Enabled = true;

    }

    /// <summary>
    /// Opens or creates each shared block, then initializes it. After that, timer1_Tick can call
    /// read on four of them and getButtonPress on the button block.
    /// </summary>
    private void ResetIPData()
    {
        global::MemoryMap.FuelData.openOrCreate();
        global::MemoryMap.FuelData.initialize();

        global::MemoryMap.EngineData.openOrCreate();
        global::MemoryMap.EngineData.initialize();

        global::MemoryMap.CustomData.openOrCreate();
        global::MemoryMap.CustomData.initialize();

        global::MemoryMap.AcfSystemsData.openOrCreate();
        global::MemoryMap.AcfSystemsData.initialize();

        global::MemoryMap.ButtonData.openOrCreate();
        global::MemoryMap.ButtonData.initialize();

        global::Utility.PowerUtils.initialize();

    }
    /// <summary>
    /// Each of the three keys is read only when present. Convert.ToBoolean throws on text other
    /// than a boolean string such as True or False.
    /// </summary>
    private void LoadUserSettings()
    {
        if (global::Utility.IniFiles.ReadInstrumentIni(StringDecoder.Get(-1306514877), StringDecoder.Get(-1306514862)) != null)
        {
            engineswitchOn = System.Convert.ToBoolean(global::Utility.IniFiles.ReadInstrumentIni(StringDecoder.Get(-1306514877), StringDecoder.Get(-1306514862)));
        }
        else
        {
            engineswitchOn = true;
        }
        if (global::Utility.IniFiles.ReadInstrumentIni(StringDecoder.Get(-1306514877), StringDecoder.Get(-1306514848)) != null)
        {
            mainswitchOn = System.Convert.ToBoolean(global::Utility.IniFiles.ReadInstrumentIni(StringDecoder.Get(-1306514877), StringDecoder.Get(-1306514848)));
        }
        else
        {
            mainswitchOn = true;
        }
        if (global::Utility.IniFiles.ReadInstrumentIni(StringDecoder.Get(-1306514877), StringDecoder.Get(-1306514826)) != null)
        {
            isPowerDependent = System.Convert.ToBoolean(global::Utility.IniFiles.ReadInstrumentIni(StringDecoder.Get(-1306514877), StringDecoder.Get(-1306514826)));

        }
        else
        {
            isPowerDependent = false;
        }
    }

    private void ButtonPressedFunction(string buttonName)
    { }

    private void InstrumentForm_MouseDown(object sender, MouseEventArgs e)
    {
        // GetElementAt can return null over empty space. The null-conditional then passes a null
        // name, which never compares equal, so the click takes the drag path.
        PerpetuumSoft.Instrumentation.Model.Element element = widget1.GetElementAt(e.X, e.Y);
        if (string.Compare(element?.Name, StringDecoder.Get(-1306513920)) != 0 && string.Compare(element?.Name, StringDecoder.Get(-1306513903)) != 0)
        {
            //drag
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                if (isLocked)
                {
                    // While locked, the cursor only shows that dragging is not allowed.
                    System.Windows.Forms.Cursor.Current = Cursors.No;
                }
                else
                {
                    System.Windows.Forms.Cursor.Current = Cursors.Hand;
                    ReleaseCapture();
                    // Releases the mouse capture, then sends WM_NCLBUTTONDOWN (0xA1) with
                    // HTCAPTION (0x2). Windows then moves the form as if its title bar had been
                    // grabbed.
                    SendMessage(this.Handle, 0xA1, 0x2, 0x0);
                }

            }
        }
        else
        {
            // The clicked element is mapped to a button name, which is passed on instead of
            // starting a drag.
            if (string.Compare(element.Name, StringDecoder.Get(-1306513885)) == 0)
            {
                ButtonPressedFunction(StringDecoder.Get(-1306513920));
            }
            else if (string.Compare(element.Name, StringDecoder.Get(-1306513713)) == 0)
            {
                ButtonPressedFunction(StringDecoder.Get(-1306513903));
            }
        }
    }

    private void InstrumentForm_Deactivate(object sender, EventArgs e)
    {
        // Losing focus, for example after a drag, saves the current screen, position, lock and
        // zoom.
        PreserveSettings();
    }

    //RightClick menu

    private void exittoolStripMenuItem_Click(object sender, EventArgs e)
    {
        this.Close();

    }
    private void widget1_MouseUp(object sender, MouseEventArgs e)
    {
        this.Cursor = Cursors.Default;
    }
    private void widget1_KeyDown(object sender, KeyEventArgs e)
    {
        // Keys other than Add and Subtract leave the step at 0. When unlocked they still re-apply
        // the zoom and save the settings unchanged.
        double dScale = 0.0;
        if (e.KeyCode == Keys.Add)
        {
            // 0.0075 equals one standard wheel notch in InstrumentForm_MouseScroll.
            dScale = 0.0075;
        }
        else if (e.KeyCode == Keys.Subtract)
        {
            dScale = -0.0075;
        }
        if (isLocked == false)
        {
            zoomScale += dScale;
            Zoom(zoomScale);
            PreserveSettings();
        }
    }
    private void lockToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
    {
        // Refresh resets the zoom, so it is disabled while the lock item is checked.
        refreshToolStripMenuItem.Enabled = (!lockToolStripMenuItem.Checked);
    }



    private void lockToolStripMenuItem_Click(object sender, EventArgs e)
    {
        // With CheckOnClick, the item has already toggled when Click is raised. The value saved
        // here and copied into isLocked is therefore the new state.
        global::Utility.IniFiles.WriteInstrumentIni(StringDecoder.Get(-1306514490), StringDecoder.Get(-1306514437), lockToolStripMenuItem.Checked.ToString());
        isLocked = lockToolStripMenuItem.Checked;
    }

    private void userSettingsToolStripMenuItem_Click(object sender, EventArgs e)
    {
        // The dialog is modal. Settings are reloaded only after it closes, and the next timer1
        // tick uses the new power flags.
        OptionsDialog form = new OptionsDialog();
        form.ShowDialog();
        form.Dispose();
        LoadUserSettings();
    }

    private void refreshToolStripMenuItem_Click(object sender, EventArgs e)
    {
        // Resets the size to 440x600. The value reaches the ini the next time PreserveSettings
        // runs, for example on deactivate.
        zoomScale = 1.0;
        Zoom(zoomScale);
    }

    private void bezelToolStripMenuItem_Click(object sender, EventArgs e)
    {

        // CheckOnClick has already flipped Checked, and the handler decides from the new state
        // together with the current menu text.
        bezelToolStripMenuItem_CheckStateChanged();

    }
    private void timer1_Tick(object sender, EventArgs e)
    {
        string enduranceText;
        double dData;
        double dOldValue;
        bool isOn;
        // The two button names that timer1_Tick accepts from the shared button block.
        String[] buttons = new String[] { StringDecoder.Get(-1306513920), StringDecoder.Get(-1306513903) };

        // These reads sit outside the try, so an exception from them leaves the handler. Failures
        // after this point are caught and swallowed, and any channels not yet handled are skipped
        // until the next tick.
        MemoryMap.FuelData.read();
        MemoryMap.EngineData.read();
        MemoryMap.CustomData.read();
        MemoryMap.AcfSystemsData.read();
        try
        {

            // Each channel follows the same pattern. For example, with steppingCount 10, slider 20
            // and new reading 25, the increment is 0.5 over 10 ticks. An equal reading sets the
            // pair to zero and stops any motion still pending. A new reading mid-glide restarts
            // from the slider's current value.
            dData = global::MemoryMap.EngineData.data.ManifoldPress1;
            dOldValue = this.manifoldPress.Value;
            if (dOldValue != dData)
            {
                this.manifoldiLoopRateAvg = steppingCount;
                this.manifoldiLoopRateAvgData = ((dData - dOldValue) / this.manifoldiLoopRateAvg);
            }
            else
            {
                this.manifoldiLoopRateAvg = 0;
                this.manifoldiLoopRateAvgData = 0.0;
            }


            dData = global::MemoryMap.EngineData.data.RPMEngine1;
            dOldValue = this.engineRpm.Value;
            if (dOldValue != dData)
            {
                this.engineRpmLoopRateAvg = steppingCount;
                this.engineRpmLoopRateAvgData = ((dData - dOldValue) / this.engineRpmLoopRateAvg);
            }
            else
            {
                this.engineRpmLoopRateAvg = 0;
                this.engineRpmLoopRateAvgData = 0.0;
            }

            dData = global::MemoryMap.CustomData.data.Custom13;
            dOldValue = this.reading3.Value;
            if (dOldValue != dData)
            {
                this.reading3LoopRateAvg = steppingCount;
                this.reading3LoopRateAvgData = ((dData - dOldValue) / this.reading3LoopRateAvg);
            }
            else
            {
                this.reading3LoopRateAvg = 0;
                this.reading3LoopRateAvgData = 0.0;
            }
            dData = global::MemoryMap.EngineData.data.OilPress1;
            dOldValue = this.oilPress.Value;
            if (dOldValue != dData)
            {
                this.oilpressLoopRateAvg = steppingCount;
                this.oilpressLoopRateAvgData = ((dData - dOldValue) / this.oilpressLoopRateAvg);
            }
            else
            {
                this.oilpressLoopRateAvg = 0;
                this.oilpressLoopRateAvgData = 0.0;
            }

            dData = global::MemoryMap.FuelData.data.FuelFlow1;
            // The flow increment is applied to both instantfueldemand and fuelflowNeedle. Only the
            // first is compared, so the needle follows it by adding the same steps.
            dOldValue = this.instantfueldemand.Value;
            if (dOldValue != dData)
            {
                this.fuelflowLoopRateAvg = steppingCount;
                this.fuelflowLoopRateAvgData = ((dData - dOldValue) / this.fuelflowLoopRateAvg);
            }
            else
            {
                this.fuelflowLoopRateAvg = 0;
                this.fuelflowLoopRateAvgData = 0.0;
            }


            dData = global::MemoryMap.FuelData.data.TotalFuelAvail;
            // This pair drives both fuelAvail and fuelAvailNeedle in uditimer_Tick.
            dOldValue = this.fuelAvail.Value;
            if (dOldValue != dData)
            {
                this.fuelconsumptionLoopRateAvg = steppingCount;
                this.fuelconsumptionLoopRateAvgData = ((dData - dOldValue) / this.fuelconsumptionLoopRateAvg);
            }
            else
            {
                this.fuelconsumptionLoopRateAvg = 0;
                this.fuelconsumptionLoopRateAvgData = 0;
            }

            dData = global::MemoryMap.FuelData.data.TotalFuelUsed;
            // This pair drives the fuelUsed slider.
            dOldValue = this.fuelUsed.Value;
            if (dOldValue != dData)
            {
                this.fuelremainingLoopRateAvg = steppingCount;
                this.fuelremainingLoopRateAvgData = ((dData - dOldValue) / this.fuelremainingLoopRateAvg);
            }
            else
            {
                this.fuelremainingLoopRateAvg = 0;
                this.fuelremainingLoopRateAvgData = 0.0;
            }


            // Endurance is fuel available divided by flow, rounded to 2 decimals, and it is
            // computed from the animated slider values. It stays 0 unless all three values are
            // positive, which also keeps the division away from zero.
            double enduranceTime = 0;
            if (fuelAvail.Value > 0 && instantfueldemand.Value > 0 && global::MemoryMap.FuelData.data.FuelFlow1 > 0)
                enduranceTime = Math.Round((fuelAvail.Value / instantfueldemand.Value), 2);


            // Splits the value into whole and fractional parts and turns the fraction into
            // minutes. For example, 2.75 gives hour 2 and minute 0.75 x 60 = 45. The two parts are
            // formatted, joined and parsed back with the current culture.
            double hourhand = Math.Floor(enduranceTime);
            double minutehand = enduranceTime - hourhand;
            minutehand *= 60;
            enduranceText = hourhand.ToString(StringDecoder.Get(-1306513708)) + StringDecoder.Get(-1306513683) + minutehand.ToString(StringDecoder.Get(-1306513708));
            // The endurance sliders are set directly, without the stepping used for the other
            // channels.
            this.endurance1.Value = Convert.ToDouble(enduranceText);
            this.endurance2.Value = Convert.ToDouble(enduranceText);
            this.endurance3.Value = Convert.ToDouble(enduranceText);

            // Battery1Volts feeds the batteryamps slider through the v1ams pair.
            dData = global::MemoryMap.AcfSystemsData.data.Battery1Volts;
            dOldValue = this.batteryamps.Value;
            if (dOldValue != dData)
            {
                this.v1amsLoopRateAvg = steppingCount;
                this.v1amsLoopRateAvgData = ((dData - dOldValue) / this.v1amsLoopRateAvg);
            }
            else
            {
                this.v1amsLoopRateAvg = 0;
                this.v1amsLoopRateAvgData = 0.0;
            }


            // Custom channels pair up: Custom1 to Custom6 drive reading2arrow to reading7arrow,
            // and Custom7 to Custom12 drive reading8arrow to reading13arrow. Custom13 drives
            // reading3.
            dData = global::MemoryMap.CustomData.data.Custom1;
            dOldValue = this.reading2arrow.Value;
            if (dOldValue != dData)
            {
                this.leftlimLoopRateAvg = steppingCount;
                this.leftlimLoopRateAvgData = ((dData - dOldValue) / this.leftlimLoopRateAvg);
            }
            else
            {
                this.leftlimLoopRateAvg = 0;
                this.leftlimLoopRateAvgData = 0.0;
            }
            dData = global::MemoryMap.CustomData.data.Custom7;
            dOldValue = this.reading8arrow.Value;
            if (dOldValue != dData)
            {
                this.rightlimLoopRateAvg = steppingCount;
                this.rightlimLoopRateAvgData = ((dData - dOldValue) / this.rightlimLoopRateAvg);
            }
            else
            {
                this.rightlimLoopRateAvg = 0;
                this.rightlimLoopRateAvgData = 0.0;
            }
            dData = global::MemoryMap.CustomData.data.Custom2;
            dOldValue = this.reading3arrow.Value;
            if (dOldValue != dData)
            {
                this.falgsLoopRateAvg = steppingCount;
                this.falgsLoopRateAvgData = ((dData - dOldValue) / this.falgsLoopRateAvg);
            }
            else
            {
                this.falgsLoopRateAvg = 0;
                this.falgsLoopRateAvgData = 0.0;
            }
            dData = global::MemoryMap.CustomData.data.Custom8;
            dOldValue = this.reading9arrow.Value;
            if (dOldValue != dData)
            {
                this.wgLoopRateAvg = steppingCount;
                this.wgLoopRateAvgData = ((dData - dOldValue) / this.wgLoopRateAvg);
            }
            else
            {
                this.wgLoopRateAvg = 0;
                this.wgLoopRateAvgData = 0.0;
            }

            dData = global::MemoryMap.CustomData.data.Custom3;
            dOldValue = this.reading4arrow.Value;
            if (dOldValue != dData)
            {
                this.setflagsLoopRateAvg = steppingCount;
                this.setflagsLoopRateAvgData = ((dData - dOldValue) / this.setflagsLoopRateAvg);
            }
            else
            {
                this.setflagsLoopRateAvg = 0;
                this.setflagsLoopRateAvgData = 0.0;
            }

            dData = global::MemoryMap.CustomData.data.Custom9;
            dOldValue = this.reading10arrow.Value;
            if (dOldValue != dData)
            {
                this.setwgLoopRateAvg = steppingCount;
                this.setwgLoopRateAvgData = ((dData - dOldValue) / this.setwgLoopRateAvg);
            }
            else
            {
                this.setwgLoopRateAvg = 0;
                this.setwgLoopRateAvgData = 0.0;
            }
            dData = global::MemoryMap.CustomData.data.Custom4;
            dOldValue = this.reading5arrow.Value;
            if (dOldValue != dData)
            {
                this.leftfanLoopRateAvg = steppingCount;
                this.leftfanLoopRateAvgData = ((dData - dOldValue) / this.leftfanLoopRateAvg);
            }
            else
            {
                this.leftfanLoopRateAvg = 0;
                this.leftfanLoopRateAvgData = 0.0;
            }
            dData = global::MemoryMap.CustomData.data.Custom10;
            dOldValue = this.reading11arrow.Value;
            if (dOldValue != dData)
            {
                this.rightfanLoopRateAvg = steppingCount;
                this.rightfanLoopRateAvgData = ((dData - dOldValue) / this.rightfanLoopRateAvg);
            }
            else
            {
                this.rightfanLoopRateAvg = 0;
                this.rightfanLoopRateAvgData = 0.0;
            }

            dData = global::MemoryMap.CustomData.data.Custom5;
            dOldValue = this.reading6arrow.Value;
            if (dOldValue != dData)
            {
                this.mormleftfanLoopRateAvg = steppingCount;
                this.mormleftfanLoopRateAvgData = ((dData - dOldValue) / this.mormleftfanLoopRateAvg);
            }
            else
            {
                this.mormleftfanLoopRateAvg = 0;
                this.mormleftfanLoopRateAvgData = 0.0;
            }
            dData = global::MemoryMap.CustomData.data.Custom11;
            dOldValue = this.reading12arrow.Value;
            if (dOldValue != dData)
            {
                this.mormrightfanLoopRateAvg = steppingCount;
                this.mormrightfanLoopRateAvgData = ((dData - dOldValue) / this.mormrightfanLoopRateAvg);
            }
            else
            {
                this.mormrightfanLoopRateAvg = 0;
                this.mormrightfanLoopRateAvgData = 0.0;
            }
            dData = global::MemoryMap.CustomData.data.Custom6;
            dOldValue = this.reading7arrow.Value;
            if (dOldValue != dData)
            {
                this.leftflagsLoopRateAvg = steppingCount;
                this.leftflagsLoopRateAvgData = ((dData - dOldValue) / this.leftflagsLoopRateAvg);
            }
            else
            {
                this.leftflagsLoopRateAvg = 0;
                this.leftflagsLoopRateAvgData = 0.0;
            }
            dData = global::MemoryMap.CustomData.data.Custom12;
            dOldValue = this.reading13arrow.Value;
            if (dOldValue != dData)
            {
                this.rightflagsLoopRateAvg = steppingCount;
                this.rightflagsLoopRateAvgData = ((dData - dOldValue) / this.rightflagsLoopRateAvg);
            }
            else
            {
                this.rightflagsLoopRateAvg = 0;
                this.rightflagsLoopRateAvgData = 0.0;
            }

            // A pending press is handled only if it matches one of the two accepted names, and it
            // is then removed so the next tick does not handle it again. Any other value is left
            // in place.
            MemoryMap.ButtonData.getButtonPress();

            if (System.Linq.Enumerable.Contains(buttons, MemoryMap.ButtonData.data.ButtonPressed))
            {
                this.ButtonPressedFunction(MemoryMap.ButtonData.data.ButtonPressed);
                MemoryMap.ButtonData.removeButtonPress();
            }
            //turn on or off the power-off panel
            isOn = global::Utility.PowerUtils.IsSwitchedOn(isPowerDependent, mainswitchOn);
            if (acfpanel.Visible == isOn)
            {
                acfpanel.Visible = !isOn;
            }
        }
        catch
        {

        }
    }
    //RightClick Menu
    private void bezelToolStripMenuItem_CheckStateChanged()
    {
        // Checked means a stored override. If the text is the one ResolveBezelSettings sets while
        // the bezel is hidden, true is stored. If it is the text set while the bezel is shown,
        // false is stored. Unchecked writes nulls for the section, and ResolveBezelSettings then
        // rereads the ini to set the visibility, text and check.
        if (bezelToolStripMenuItem.Checked && bezelToolStripMenuItem.Text == StringDecoder.Get(-1306513691))
        {
            global::Utility.IniFiles.WriteInstrumentIni(StringDecoder.Get(-1306513783), StringDecoder.Get(-1306513771), true.ToString());

        }
        else if (bezelToolStripMenuItem.Checked && bezelToolStripMenuItem.Text == StringDecoder.Get(-1306513749))
        {
            global::Utility.IniFiles.WriteInstrumentIni(StringDecoder.Get(-1306513783), StringDecoder.Get(-1306513771), false.ToString());

        }
        else
        {
            global::Utility.IniFiles.WriteInstrumentIni(StringDecoder.Get(-1306513783), null, null);
        }
        ResolveBezelSettings();



    }

    private void ResolveBezelSettings()
    {

        // A stored value takes priority and leaves the menu checked. Otherwise the bezel follows
        // InstrumentSettings.showBezel and the menu is left unchecked. The menu text is always the
        // one for the opposite visibility.
        if (global::Utility.IniFiles.ReadInstrumentIni(StringDecoder.Get(-1306513783), StringDecoder.Get(-1306513771)) != null)
        {
            bezel.Visible = System.Convert.ToBoolean(global::Utility.IniFiles.ReadInstrumentIni(StringDecoder.Get(-1306513783), StringDecoder.Get(-1306513771)));
            if (bezel.Visible == false)
            {
                bezelToolStripMenuItem.Text = StringDecoder.Get(-1306513691);
            }
            else
            {
                bezelToolStripMenuItem.Text = StringDecoder.Get(-1306513749);
            }
            bezelToolStripMenuItem.Checked = true;

        }
        else
        {
            bezel.Visible = global::Utility.InstrumentSettings.showBezel;
            if (bezel.Visible)
            {
                bezelToolStripMenuItem.Text = StringDecoder.Get(-1306513749);
            }
            else
            {
                bezelToolStripMenuItem.Text = StringDecoder.Get(-1306513691);
            }
            bezelToolStripMenuItem.Checked = false;
        }

        // Recalculate is needed so the visibility change shows in the rendered instrument.
        this.widget1.Instrument.Recalculate();
    }

    /// <summary>
    /// Each channel with steps left adds one increment and counts down. Once its count reaches 0
    /// the channel stays still until timer1 sets a new pair. After steppingCount ticks, the slider
    /// sits at the sampled value, within floating-point rounding.
    /// </summary>
    private void uditimer_Tick(object sender, EventArgs e)
    {
        if (this.manifoldiLoopRateAvg > 0)
        {
            this.manifoldPress.Value = this.manifoldPress.Value + this.manifoldiLoopRateAvgData;
            this.manifoldiLoopRateAvg--;
        }
        if (this.engineRpmLoopRateAvg > 0)
        {
            this.engineRpm.Value = this.engineRpm.Value + this.engineRpmLoopRateAvgData;
            this.engineRpmLoopRateAvg--;
        }
        if (this.reading3LoopRateAvg > 0)
        {
            this.reading3.Value = this.reading3.Value + this.reading3LoopRateAvgData;
            this.reading3LoopRateAvg--;
        }
        if (this.oilpressLoopRateAvg > 0)
        {
            this.oilPress.Value = this.oilPress.Value + this.oilpressLoopRateAvgData;
            this.oilpressLoopRateAvg--;
        }

        if (this.fuelflowLoopRateAvg > 0)
        {
            this.instantfueldemand.Value = this.instantfueldemand.Value + this.fuelflowLoopRateAvgData;
            this.fuelflowNeedle.Value = this.fuelflowNeedle.Value + this.fuelflowLoopRateAvgData;
            this.fuelflowLoopRateAvg--;
        }


        if (this.fuelconsumptionLoopRateAvg > 0)
        {
            this.fuelAvail.Value = this.fuelAvail.Value + this.fuelconsumptionLoopRateAvgData;
            this.fuelAvailNeedle.Value = this.fuelAvailNeedle.Value + this.fuelconsumptionLoopRateAvgData;
            this.fuelconsumptionLoopRateAvg--;
        }


        if (this.fuelremainingLoopRateAvg > 0)
        {
            this.fuelUsed.Value = this.fuelUsed.Value + this.fuelremainingLoopRateAvgData;
            this.fuelremainingLoopRateAvg--;
        }

        if (this.v1amsLoopRateAvg > 0)
        {
            this.batteryamps.Value = this.batteryamps.Value + this.v1amsLoopRateAvgData;
            this.v1amsLoopRateAvg--;
        }
        if (this.leftlimLoopRateAvg > 0)
        {
            this.reading2arrow.Value = this.reading2arrow.Value + this.leftlimLoopRateAvgData;
            this.leftlimLoopRateAvg--;
        }
        if (this.rightlimLoopRateAvg > 0)
        {
            this.reading8arrow.Value = this.reading8arrow.Value + this.rightlimLoopRateAvgData;
            this.rightlimLoopRateAvg--;
        }
        if (this.falgsLoopRateAvg > 0)
        {
            this.reading3arrow.Value = this.reading3arrow.Value + this.falgsLoopRateAvgData;
            this.falgsLoopRateAvg--;
        }
        if (this.wgLoopRateAvg > 0)
        {
            this.reading9arrow.Value = this.reading9arrow.Value + this.wgLoopRateAvgData;
            this.wgLoopRateAvg--;
        }
        if (this.setflagsLoopRateAvg > 0)
        {
            this.reading4arrow.Value = this.reading4arrow.Value + this.setflagsLoopRateAvgData;
            this.setflagsLoopRateAvg--;
        }
        if (this.setwgLoopRateAvg > 0)
        {
            this.reading10arrow.Value = this.reading10arrow.Value + this.setwgLoopRateAvgData;
            this.setwgLoopRateAvg--;
        }
        if (this.leftfanLoopRateAvg > 0)
        {
            this.reading5arrow.Value = this.reading5arrow.Value + this.leftfanLoopRateAvgData;
            this.leftfanLoopRateAvg--;
        }
        if (this.rightfanLoopRateAvg > 0)
        {
            this.reading11arrow.Value = this.reading11arrow.Value + this.rightfanLoopRateAvgData;
            this.rightfanLoopRateAvg--;
        }
        if (this.mormleftfanLoopRateAvg > 0)
        {
            this.reading6arrow.Value = this.reading6arrow.Value + this.mormleftfanLoopRateAvgData;
            this.mormleftfanLoopRateAvg--;
        }
        if (this.mormrightfanLoopRateAvg > 0)
        {
            this.reading12arrow.Value = this.reading12arrow.Value + this.mormrightfanLoopRateAvgData;
            this.mormrightfanLoopRateAvg--;
        }
        if (this.leftflagsLoopRateAvg > 0)
        {
            this.reading7arrow.Value = this.reading7arrow.Value + this.leftflagsLoopRateAvgData;
            this.leftflagsLoopRateAvg--;
        }
        if (this.rightflagsLoopRateAvg > 0)
        {
            this.reading13arrow.Value = this.reading13arrow.Value + this.rightflagsLoopRateAvgData;
            this.rightflagsLoopRateAvg--;
        }
        // Colours are re-evaluated every 50 ms, so they follow the animated needles rather than
        // the raw readings.
        SensitiveGaugeData();
    }



    /// <summary>
    /// Digits and their labels turn red at fixed thresholds on the displayed values: RPM at 2580 or
    /// more, manifold at 31 or more. Below that they are white.
    /// </summary>
    private void SensitiveGaugeData()
    {

        //change color 

        if (this.engineRpm.Value >= 2580)
        {
            rpmDigits.ActiveColor = System.Drawing.Color.Red;
            this.rpmDigitsText.Fill = redFill;

        }
        else
        {
            rpmDigits.ActiveColor = System.Drawing.Color.White;
            this.rpmDigitsText.Fill = whiteFill;
        }

        if (this.manifoldPress.Value >= 31)
        {
            this.manifoldDigits.ActiveColor = System.Drawing.Color.Red;
            this.manifoldDigitsText.Fill = redFill;
        }
        else
        {
            this.manifoldDigits.ActiveColor = System.Drawing.Color.White;
            this.manifoldDigitsText.Fill = whiteFill;
        }
        // Arrows reading2 to reading7 each colour one bar and label pair, from vsibar through
        // gauge3bar, red at 380 or more.
        if (this.reading2arrow.Value >= 380)
        {
            this.vsibar.Fill = redFill;
            this.vsibartext.Fill = redFill;
        }
        else
        {
            this.vsibar.Fill = whiteFill;
            this.vsibartext.Fill = whiteFill;
        }
        if (this.reading3arrow.Value >= 380)
        {
            this.aoabar.Fill = redFill;
            this.aoabartext.Fill = redFill;
        }
        else
        {
            this.aoabar.Fill = whiteFill;
            this.aoabartext.Fill = whiteFill;
        }
        if (this.reading4arrow.Value >= 380)
        {
            this.mapbar.Fill = redFill;
            this.mapbartext.Fill = redFill;
        }
        else
        {
            this.mapbar.Fill = whiteFill;
            this.mapbartext.Fill = whiteFill;
        }

        if (this.reading5arrow.Value >= 380)
        {
            this.reading3bar.Fill = redFill;
            this.reading3bartext.Fill = redFill;
        }
        else
        {
            this.reading3bar.Fill = whiteFill;
            this.reading3bartext.Fill = whiteFill;
        }
        if (this.reading6arrow.Value >= 380)
        {
            this.enginebar.Fill = redFill;
            this.enginebartext.Fill = redFill;
        }
        else
        {
            this.enginebar.Fill = whiteFill;
            this.enginebartext.Fill = whiteFill;
        }

        if (this.reading7arrow.Value >= 380)
        {
            this.gauge3bar.Fill = redFill;
            this.gauge3bartext.Fill = redFill;
        }

        else
        {
            this.gauge3bar.Fill = whiteFill;
            this.gauge3bartext.Fill = whiteFill;
        }
    }

    private void buttonresettimer_Tick(object sender, EventArgs e)
    {
        // With a 3000 ms interval, one full 0-1-2-3 cycle takes 12 seconds.
        if (this.buttonpressdemo.Value == 3)
        {
            this.buttonpressdemo.Value = 0;

        }
        else
        {
            this.buttonpressdemo.Value = this.buttonpressdemo.Value + 1;
        }
    }

    protected override void Dispose(bool disposing)
    {
        // Disposing components stops the designer timers. The trial timer made in the constructor
        // is not in this container.
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the widget, with its instrument model loaded from a resource string, then the context
    /// menu and timers, and wires every handler except the mouse wheel. The form is borderless and
    /// left out of the taskbar. TransparencyKey matches BackColor, so any DarkSlateGray area is
    /// see-through. Manual start position lets PositionForm's restored location stand. MouseDown is
    /// wired on both the form and the widget, so dragging works from either.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InstrumentForm));
        this.widget1 = new IndicatorWidget();
        this.contextMenuStrip1 = new ContextMenuStrip(this.components);
        this.userSettingsToolStripMenuItem = new ToolStripMenuItem();
        this.lockToolStripMenuItem = new ToolStripMenuItem();
        this.bezelToolStripMenuItem = new ToolStripMenuItem();
        this.toolStripSeparator1 = new ToolStripSeparator();
        this.refreshToolStripMenuItem = new ToolStripMenuItem();
        this.toolStripSeparator2 = new ToolStripSeparator();
        this.exittoolStripMenuItem = new ToolStripMenuItem();
        this.timer1 = new System.Windows.Forms.Timer(this.components);
        this.uditimer = new System.Windows.Forms.Timer(this.components);
        this.buttonresettimer = new System.Windows.Forms.Timer(this.components);
        this.contextMenuStrip1.SuspendLayout();
        this.SuspendLayout();
        // 
        // widget1
        // 
        this.widget1.AutoValidate = AutoValidate.EnablePreventFocusChange;
        this.widget1.ContextMenuStrip = this.contextMenuStrip1;
        this.widget1.Cursor = Cursors.Default;
        this.widget1.HideFocusRectangle = true;
        this.widget1.InstrumentationStream = resources.GetString(StringDecoder.Get(-1306513585));
        this.widget1.Location = new System.Drawing.Point(0, 0);
        this.widget1.Maximum = 0.0;
        this.widget1.Minimum = 0.0;
        this.widget1.Name = StringDecoder.Get(-1306513559);
        this.widget1.Size = new System.Drawing.Size(440, 600);
        this.widget1.TabIndex = 2;
        this.widget1.KeyDown += new KeyEventHandler(this.widget1_KeyDown);
        this.widget1.MouseDown += new MouseEventHandler(this.InstrumentForm_MouseDown);
        this.widget1.MouseUp += new MouseEventHandler(this.widget1_MouseUp);
        // 
        // contextMenuStrip1
        // 
        this.contextMenuStrip1.Font = new System.Drawing.Font(StringDecoder.Get(-1306513539), 9F);
        this.contextMenuStrip1.Items.AddRange(new ToolStripItem[] {
            this.userSettingsToolStripMenuItem,
            this.lockToolStripMenuItem,
            this.bezelToolStripMenuItem,
            this.toolStripSeparator1,
            this.refreshToolStripMenuItem,
            this.toolStripSeparator2,
            this.exittoolStripMenuItem});
        this.contextMenuStrip1.Name = StringDecoder.Get(-1306513652);
        this.contextMenuStrip1.Size = new System.Drawing.Size(186, 126);
        // 
        // userSettingsToolStripMenuItem
        // 
        this.userSettingsToolStripMenuItem.Image = (System.Drawing.Image)resources.GetObject(StringDecoder.Get(-1306513644));
        this.userSettingsToolStripMenuItem.Name = StringDecoder.Get(-1306513607);
        this.userSettingsToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
        this.userSettingsToolStripMenuItem.Text = StringDecoder.Get(-1306514565);
        this.userSettingsToolStripMenuItem.ToolTipText = StringDecoder.Get(-1306513472);
        this.userSettingsToolStripMenuItem.Click += new EventHandler(this.userSettingsToolStripMenuItem_Click);
        // 
        // lockToolStripMenuItem
        // 
        this.lockToolStripMenuItem.CheckOnClick = true;
        this.lockToolStripMenuItem.Image = (System.Drawing.Image)resources.GetObject(StringDecoder.Get(-1306513439));
        this.lockToolStripMenuItem.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.lockToolStripMenuItem.Name = StringDecoder.Get(-1306513534);
        this.lockToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
        this.lockToolStripMenuItem.Text = StringDecoder.Get(-1306513499);
        this.lockToolStripMenuItem.ToolTipText = StringDecoder.Get(-1306514359);
        this.lockToolStripMenuItem.CheckedChanged += new EventHandler(this.lockToolStripMenuItem_CheckedChanged);
        this.lockToolStripMenuItem.Click += new EventHandler(this.lockToolStripMenuItem_Click);
        // 
        // bezelToolStripMenuItem
        // 
        this.bezelToolStripMenuItem.CheckOnClick = true;
        this.bezelToolStripMenuItem.Image = (System.Drawing.Image)resources.GetObject(StringDecoder.Get(-1306514333));
        this.bezelToolStripMenuItem.Name = StringDecoder.Get(-1306514406);
        this.bezelToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
        this.bezelToolStripMenuItem.Text = StringDecoder.Get(-1306513691);
        this.bezelToolStripMenuItem.Click += new EventHandler(this.bezelToolStripMenuItem_Click);
        // 
        // toolStripSeparator1
        // 
        this.toolStripSeparator1.Name = StringDecoder.Get(-1306514373);
        this.toolStripSeparator1.Size = new System.Drawing.Size(182, 6);
        // 
        // refreshToolStripMenuItem
        // 
        this.refreshToolStripMenuItem.Image = (System.Drawing.Image)resources.GetObject(StringDecoder.Get(-1306514211));
        this.refreshToolStripMenuItem.Name = StringDecoder.Get(-1306514201);
        this.refreshToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
        this.refreshToolStripMenuItem.Text = StringDecoder.Get(-1306514189);
        this.refreshToolStripMenuItem.Click += new EventHandler(this.refreshToolStripMenuItem_Click);
        // 
        // toolStripSeparator2
        // 
        this.toolStripSeparator2.Name = StringDecoder.Get(-1306514276);
        this.toolStripSeparator2.Size = new System.Drawing.Size(182, 6);
        // 
        // exittoolStripMenuItem
        // 
        this.exittoolStripMenuItem.Image = (System.Drawing.Image)resources.GetObject(StringDecoder.Get(-1306514271));
        this.exittoolStripMenuItem.Name = StringDecoder.Get(-1306514098);
        this.exittoolStripMenuItem.Size = new System.Drawing.Size(185, 22);
        this.exittoolStripMenuItem.Text = StringDecoder.Get(-1306514083);
        this.exittoolStripMenuItem.ToolTipText = StringDecoder.Get(-1306514096);
        this.exittoolStripMenuItem.Click += new EventHandler(this.exittoolStripMenuItem_Click);
        // 
        // timer1
        // 
        this.timer1.Tick += new EventHandler(this.timer1_Tick);
        // 
        // uditimer
        // 
        this.uditimer.Interval = 50;
        this.uditimer.Tick += new EventHandler(this.uditimer_Tick);
        // 
        // buttonresettimer
        // 
        this.buttonresettimer.Interval = 3000;
        this.buttonresettimer.Tick += new EventHandler(this.buttonresettimer_Tick);
        // 
        // InstrumentForm
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.BackColor = System.Drawing.Color.DarkSlateGray;
        this.ClientSize = new System.Drawing.Size(440, 600);
        this.ContextMenuStrip = this.contextMenuStrip1;
        this.ControlBox = false;
        this.Controls.Add(this.widget1);
        this.DoubleBuffered = true;
        this.Font = new System.Drawing.Font(StringDecoder.Get(-1306514050), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.ForeColor = System.Drawing.SystemColors.ControlText;
        this.FormBorderStyle = FormBorderStyle.None;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = StringDecoder.Get(-1306514175);
        this.ShowIcon = false;
        this.ShowInTaskbar = false;
        this.StartPosition = FormStartPosition.Manual;
        this.TransparencyKey = System.Drawing.Color.DarkSlateGray;
        this.Deactivate += new EventHandler(this.InstrumentForm_Deactivate);
        this.Load += new EventHandler(this.InstrumentForm_Load);
        this.MouseDown += new MouseEventHandler(this.InstrumentForm_MouseDown);
        this.contextMenuStrip1.ResumeLayout(false);
        this.ResumeLayout(false);
    }
}
