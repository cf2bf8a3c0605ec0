using System;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using Utility;

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
[System.Diagnostics.DebuggerNonUserCodeAttribute()]
internal sealed class LocalizedResources {
    
    private static System.Resources.ResourceManager resourceMan;
    
    private static System.Globalization.CultureInfo resourceCulture;
    
    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
    internal LocalizedResources() {
    }
    
    /// <summary>
    ///   Returns the cached ResourceManager instance used by this class.
    /// </summary>
    internal static System.Resources.ResourceManager GetResourceManager() {
        if (object.ReferenceEquals(resourceMan, null)) {
            System.Resources.ResourceManager temp = new System.Resources.ResourceManager("Cuprum.Visual.Graphite.fonts.BlkPea3.12.final_o_{0}.resources", typeof(LocalizedResources).Assembly);
            resourceMan = temp;
        }
        return resourceMan;
    }
    
    internal static System.Globalization.CultureInfo GetCulture() {
        return resourceCulture;
    }
    
    internal static void SetCulture(System.Globalization.CultureInfo culture) {
        resourceCulture = culture;
    }
}

internal static class Program {
    [STAThread]
    static void Main() {
        System.Windows.Forms.Application.EnableVisualStyles();
        System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
        System.Windows.Forms.Application.Run(new MainForm());
    }
}

public sealed class MainForm: System.Windows.Forms.Form
{
    private bool _fixed = false;
    private PerpetuumSoft.Instrumentation.Model.Label _celsiusLabel;
    private PerpetuumSoft.Instrumentation.Model.Label _fahrenheitLabel;
    private PerpetuumSoft.Instrumentation.Model.Slider _acPowerSlider;
    private PerpetuumSoft.Instrumentation.Model.Group _chromeGroup;
    private PerpetuumSoft.Instrumentation.Model.Group _nightGroup;
    private PerpetuumSoft.Instrumentation.Model.Group _nightWhiteGroup;
    private PerpetuumSoft.Instrumentation.Model.Group _powerOffGroup;
    private bool _powered = false;
    
    private System.ComponentModel.IContainer components;
    
    private PerpetuumSoft.Instrumentation.Windows.Forms.IndicatorWidget indicatorWidget;
    private System.Windows.Forms.ContextMenuStrip contextMenu;
    
    private System.Windows.Forms.ToolStripMenuItem alwaysOnTopMenuItem;
    
    private System.Windows.Forms.ToolStripMenuItem bezelMenuItem;
    private System.Windows.Forms.ToolStripSeparator separator1;

    private System.Windows.Forms.ToolStripMenuItem resetZoomMenuItem;
    
    private System.Windows.Forms.ToolStripSeparator separator2;
    private System.Windows.Forms.ToolStripMenuItem exitMenuItem;
    
    private System.Windows.Forms.Timer readTimer;

    [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint="SendMessage")]
    public static extern int SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);
        
    [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint="ReleaseCapture")]
    [return: MarshalAs(UnmanagedType.Bool)]
    public static extern bool ReleaseCapture();
    
    public string[] commandLineArgs = Environment.GetCommandLineArgs();
    private double zoomScale = 1.0;

    public MainForm()
    {
        InitializeComponent();
        if (commandLineArgs.Length >= 12)
        {
            Utility.StartUp.parseCommandLine(commandLineArgs);
            Utility.ApplicationSettings.iniPathInstrument = Utility.ApplicationSettings.dataFilePath + "CabinTempPA24_" + Utility.InstrumentSettings.panelName + "_instrument" + Utility.InstrumentSettings.instrumentNumber + ".ini";
            exitMenuItem.Visible = false;
            separator2.Visible = false;
            if (Utility.InstrumentSettings.lockInstrument)
            {
                indicatorWidget.ContextMenu = null;
            }
        }
        else
        {
            Utility.ApplicationSettings.iniPathInstrument = Utility.ApplicationSettings.dataFilePath + "CabinTempPA24_old_instrument.ini";
        }
        
        if (!Utility.InstrumentSettings.instrumentLicensed)
        {
            System.Windows.Forms.Timer timerLicenseExpired = new System.Windows.Forms.Timer();
            timerLicenseExpired.Tick += new System.EventHandler(LicenseTimer_Tick);
            timerLicenseExpired.Interval = 600000; //10 mins
            timerLicenseExpired.Enabled = true;
        }
        indicatorWidget.MouseWheel += Widget_MouseWheel;
    }   

    private void LicenseTimer_Tick(object sender, System.EventArgs e) 
    {
        indicatorWidget.Visible = false;
    }

    private void ApplyZoom(double zoomScale) 
    {
        Size = new Size((int)Math.Round(120 * zoomScale), (int)Math.Round(60 * zoomScale));
        indicatorWidget.Size = this.Size;
        indicatorWidget.ZoomScale = zoomScale;
    }

    private void Widget_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e) 
    {
        if (!_fixed) 
        {
            double zoomDelta = (e.Delta / 1000.0) / 16.0;
            zoomScale += zoomDelta;
            ApplyZoom(zoomScale);
            SavePosition();
        }
    }

    private void Widget_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) 
    {
        double zoomDelta = 0;
        if (e.KeyCode == System.Windows.Forms.Keys.Add) 
        {
            zoomDelta = 0.0075;
        } 
        else if (e.KeyCode == System.Windows.Forms.Keys.Subtract) 
        {
            zoomDelta = -0.0075;
        }
        if (!_fixed)
        {
            zoomScale += zoomDelta;
            ApplyZoom(zoomScale);
            SavePosition();
        }
    }

    private void SavePosition() 
    {
        System.Windows.Forms.Screen currentScreen = System.Windows.Forms.Screen.FromControl(this);
        int currentScreenIndex = Array.IndexOf(System.Windows.Forms.Screen.AllScreens, currentScreen);
        int screenOffset_X = currentScreen.Bounds.X;
        int screenOffset_Y = currentScreen.Bounds.Y;
        int cur_X = this.Location.X - screenOffset_X;
        int cur_Y = this.Location.Y - screenOffset_Y;
        Utility.IniFiles.WriteInstrumentIni("iwPanel3", "panelScreen", currentScreenIndex.ToString());
        Utility.IniFiles.WriteInstrumentIni("iwPanel3", "panelPosLeft", cur_X.ToString());
        Utility.IniFiles.WriteInstrumentIni("iwPanel3", "panelPosTop", cur_Y.ToString());
        Utility.IniFiles.WriteInstrumentIni("iwPanel3", "alwaysFront", alwaysOnTopMenuItem.Checked.ToString());
        Utility.IniFiles.WriteInstrumentIni("iwData0", "zoomScale", zoomScale.ToString());
    }
       
    private void LoadPosition() 
    {
        if(Utility.IniFiles.ReadInstrumentIni("iwPanel3","panelPosLeft") != null)
        {               
            int selectedIndex = 0;
            if(Utility.IniFiles.ReadInstrumentIni("iwPanel3","panelScreen") != null)
                selectedIndex = int.Parse(Utility.IniFiles.ReadInstrumentIni("iwPanel3","panelScreen"));
            if (selectedIndex > System.Windows.Forms.Screen.AllScreens.Count() - 1)
            {
                selectedIndex = 0;
            }
            System.Windows.Forms.Screen currentScreen = System.Windows.Forms.Screen.AllScreens[selectedIndex];
            int screenOffset_X = currentScreen.Bounds.X;
            int screenOffset_Y = currentScreen.Bounds.Y;
            int newLeft = int.Parse(Utility.IniFiles.ReadInstrumentIni("iwPanel3","panelPosLeft")) + screenOffset_X;
            int newTop = int.Parse(Utility.IniFiles.ReadInstrumentIni("iwPanel3","panelPosTop")) + screenOffset_Y;
            this.Location = new Point(newLeft,newTop);
            if(Utility.IniFiles.ReadInstrumentIni("iwPanel3","alwaysFront") != null)
                _fixed = (bool.Parse(Utility.IniFiles.ReadInstrumentIni("iwPanel3","alwaysFront")) || Utility.InstrumentSettings.lockInstrument);
            else 
                _fixed = false; 
            alwaysOnTopMenuItem.Checked = _fixed;
            if(Utility.IniFiles.ReadInstrumentIni("iwData0","zoomScale") != null)
                zoomScale = double.Parse(Utility.IniFiles.ReadInstrumentIni("iwData0","zoomScale"));
        }
        ApplyZoom(zoomScale);
    }

    private void PrepareInstrument() 
    {
        
    }

    private void MainForm_Load(object sender, System.EventArgs e) 
    {
        _celsiusLabel = indicatorWidget.Instrument.GetObject("textboxCelciusValue") as PerpetuumSoft.Instrumentation.Model.Label;
        _fahrenheitLabel = indicatorWidget.Instrument.GetObject("textboxFahrenheitValue") as PerpetuumSoft.Instrumentation.Model.Label;
        _acPowerSlider = indicatorWidget.Instrument.GetObject("sliderButtonAcPwr") as PerpetuumSoft.Instrumentation.Model.Slider;
        _chromeGroup = indicatorWidget.Instrument.GetObject("panelChrome") as PerpetuumSoft.Instrumentation.Model.Group;
        _powerOffGroup = indicatorWidget.Instrument.GetObject("panelNightOff") as PerpetuumSoft.Instrumentation.Model.Group;
        _nightGroup = indicatorWidget.Instrument.GetObject("panelDark") as PerpetuumSoft.Instrumentation.Model.Group;
        _nightWhiteGroup = indicatorWidget.Instrument.GetObject("panelNightWhite") as PerpetuumSoft.Instrumentation.Model.Group;
        _nightGroup.Visible = false;
        _nightWhiteGroup.Visible = false;
        ApplyBezel();
        PrepareInstrument();
        LoadPosition();
        InitializeMemoryMaps();
        if (Utility.InstrumentSettings.lockInstrument)
        {
            indicatorWidget.ContextMenuStrip = null;
        }
        _acPowerSlider.Value = 0;

        readTimer.Interval = Utility.InstrumentSettings.valueReadInterval;
        readTimer.Enabled = true;
    }

    private void ApplyBezel() 
    {
        if(Utility.IniFiles.ReadInstrumentIni("iwPanelStatus","bezel") != null)
        {
            _chromeGroup.Visible = System.Convert.ToBoolean(Utility.IniFiles.ReadInstrumentIni("iwPanelStatus","bezel"));
            if(_chromeGroup.Visible == false)
                bezelMenuItem.Text = "Show Bezel";
            else
                bezelMenuItem.Text = "Hide Bezel";
            bezelMenuItem.Checked = true;
        }
        else
        {
            _chromeGroup.Visible = Utility.InstrumentSettings.showBezel;
            if(_chromeGroup.Visible)
                bezelMenuItem.Text = "Hide Bezel";
            else
                bezelMenuItem.Text = "Show Bezel";
            bezelMenuItem.Checked = false;
        }
        indicatorWidget.Instrument.Recalculate();
    }

    private void InitializeMemoryMaps() 
    {
        MemoryMap.EnviroData.openOrCreate();
        MemoryMap.EnviroData.initialize();
        MemoryMap.AcfSystemsData.openOrCreate();
        MemoryMap.AcfSystemsData.initialize();
        MemoryMap.CustomData.openOrCreate();
        MemoryMap.CustomData.initialize();
        MemoryMap.ButtonData.openOrCreate();
        MemoryMap.ButtonData.initialize();
    }

    private void Widget_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) 
    {
        PerpetuumSoft.Instrumentation.Model.Element elementAtMouse = indicatorWidget.GetElementAt(e.X,e.Y);         
        if (String.Compare(elementAtMouse?.Name, "sliderButtonAcPwr") != 0)
        {   
            //drag instrument if during left mouse button pressed down
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {   
                if (_fixed)
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.No;
                }
                else
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Hand;   
                    MainForm.ReleaseCapture();
                    MainForm.SendMessage(this.Handle, 0xA1, 2, 0);
                }
            }
        } 
        else if (String.Compare(elementAtMouse.Name, "sliderButtonAcPwr") == 0) 
        {
            ToggleAcPower("Left");
        }
    }

    private void ToggleAcPower(string mouseButton) 
    {
        if (mouseButton == "Left") 
        {
            if (_acPowerSlider.Value == 0) 
            {
                _acPowerSlider.Value = 1;
            } 
            else 
            {
                _acPowerSlider.Value = 0;
            }
        }
    }

    private void MainForm_Deactivate(object sender, System.EventArgs e) 
    {   
        SavePosition();
    }
    
    private string FormatValue(double val) 
    {
        return val.ToString();
    }

    private void Widget_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) 
    {   
        this.Cursor = System.Windows.Forms.Cursors.Default;
    }

    private void AlwaysOnTopMenuItem_Click(object sender, System.EventArgs e) 
    {
        Utility.IniFiles.WriteInstrumentIni("iwPanel3", "alwaysFront", alwaysOnTopMenuItem.Checked.ToString());
        _fixed = alwaysOnTopMenuItem.Checked;
    }
    
    private void BezelMenuItem_Click(object sender, System.EventArgs e) 
    {
        if (bezelMenuItem.Checked && bezelMenuItem.Text == "Show Bezel") 
        {
            Utility.IniFiles.WriteInstrumentIni("iwPanelStatus", "bezel", true.ToString());
        }
        else if (bezelMenuItem.Checked && bezelMenuItem.Text == "Hide Bezel")
        {
            Utility.IniFiles.WriteInstrumentIni("iwPanelStatus", "bezel", false.ToString());
        }
        else
        {
            Utility.IniFiles.WriteInstrumentIni("iwPanelStatus", null, null);
        }
        ApplyBezel();
        
    }

    private void ResetZoomMenuItem_Click(object sender, System.EventArgs e) 
    {
        zoomScale = 1.0;
        ApplyZoom(zoomScale);
    }

    private void ExitMenuItem_Click(object sender, System.EventArgs e) 
    {
        this.Close();
    }

    private void ReadTimer_Tick(object sender, System.EventArgs e) 
    {
        string[] buttonArray = new string[]{"AcPwr"};
        try 
        {
            MemoryMap.EnviroData.read();
            MemoryMap.AcfSystemsData.read();
            MemoryMap.CustomData.read();
            if (_powered == true)
            {
                _celsiusLabel.Text = MemoryMap.CustomData.data.Custom14.ToString("F1") + "°C";
                _fahrenheitLabel.Text = Utility.Conv.DEGCtoDEGF(MemoryMap.CustomData.data.Custom14).ToString("F1") + "°F";
            }            
            SetPowered(MemoryMap.AcfSystemsData.data.Battery1PowerOn > 0 || MemoryMap.AcfSystemsData.data.Battery2PowerOn > 0);
            MemoryMap.ButtonData.getButtonPress();
            if (buttonArray.Contains(MemoryMap.ButtonData.data.ButtonPressed) && MemoryMap.ButtonData.data.ButtonPressed == "AcPwr") 
            {
                ToggleAcPower("Left");
                MemoryMap.ButtonData.removeButtonPress();
            }
            if (Utility.InstrumentSettings.instrumentLighting == "Keypad") 
            {
                _nightGroup.Visible = MemoryMap.EnviroData.data.IsDark > 0 && Utility.InstrumentSettings.enableNightMode;
            } 
            else if (Utility.InstrumentSettings.instrumentLighting == "Lumilum") 
            {
                _nightWhiteGroup.Visible = MemoryMap.EnviroData.data.IsDark > 0 && Utility.InstrumentSettings.enableNightMode;
            }
        } 
        catch 
        {
            
        }
    }

    private void SetPowered(bool value) 
    {
        _powerOffGroup.Visible = !value;
        _powered = value;
    }

    private void AlwaysOnTopMenuItem_CheckedChanged(object sender, System.EventArgs e) 
    {
        resetZoomMenuItem.Enabled = (alwaysOnTopMenuItem.Checked == false);
    }

    private void Widget_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
    {
        PerpetuumSoft.Instrumentation.Model.Element elementAtMouse = indicatorWidget.GetElementAt(e.X,e.Y);   
        if (String.Compare(elementAtMouse?.Name,"sliderButtonAcPwr") == 0) 
        {
            this.Cursor = System.Windows.Forms.Cursors.Hand;
        }
        else 
        {
            this.Cursor = System.Windows.Forms.Cursors.Default; 
        }
    }

    protected override void Dispose(bool disposing) {
        if (disposing && (components != null)) 
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }
    
    private void InitializeComponent() 
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
        this.indicatorWidget = new PerpetuumSoft.Instrumentation.Windows.Forms.IndicatorWidget();
        this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
        this.alwaysOnTopMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.bezelMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.separator1 = new System.Windows.Forms.ToolStripSeparator();
        this.resetZoomMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.separator2 = new System.Windows.Forms.ToolStripSeparator();
        this.exitMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.readTimer = new System.Windows.Forms.Timer(this.components);
        this.contextMenu.SuspendLayout();
        this.SuspendLayout();
        // 
        // indicatorWidget
        // 
        this.indicatorWidget.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
        this.indicatorWidget.ContextMenuStrip = this.contextMenu;
        this.indicatorWidget.Cursor = System.Windows.Forms.Cursors.Default;
        this.indicatorWidget.HideFocusRectangle = true;
        this.indicatorWidget.InstrumentationStream = resources.GetString("gaugeWidget1.InstrumentationStream");
        this.indicatorWidget.Location = new System.Drawing.Point(0, 0);
        this.indicatorWidget.Maximum = 0;
        this.indicatorWidget.Minimum = 0;
        this.indicatorWidget.Name = "indicatorWidget";
        this.indicatorWidget.Size = new System.Drawing.Size(120, 60);
        this.indicatorWidget.SliderName = "sliderButtonAcPwr";
        this.indicatorWidget.TabIndex = 1;
        this.indicatorWidget.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Widget_KeyDown);
        this.indicatorWidget.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Widget_MouseDown);
        this.indicatorWidget.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Widget_MouseMove);
        this.indicatorWidget.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Widget_MouseUp);
        // 
        // contextMenu
        // 
        this.contextMenu.Font = new System.Drawing.Font("Tahoma", 9F);
        this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.alwaysOnTopMenuItem,
            this.bezelMenuItem,
            this.separator1,
            this.resetZoomMenuItem,
            this.separator2,
            this.exitMenuItem});
        this.contextMenu.Name = "contextMenu";
        this.contextMenu.Size = new System.Drawing.Size(186, 104);
        // 
        // alwaysOnTopMenuItem
        // 
        this.alwaysOnTopMenuItem.CheckOnClick = true;
        this.alwaysOnTopMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("alwaysOnTopMenuItem.Image")));
        this.alwaysOnTopMenuItem.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.alwaysOnTopMenuItem.Name = "alwaysOnTopMenuItem";
        this.alwaysOnTopMenuItem.Size = new System.Drawing.Size(185, 22);
        this.alwaysOnTopMenuItem.Text = "Always On Top";
        this.alwaysOnTopMenuItem.ToolTipText = "Keep window above all others.";
        this.alwaysOnTopMenuItem.CheckedChanged += new System.EventHandler(this.AlwaysOnTopMenuItem_CheckedChanged);
        this.alwaysOnTopMenuItem.Click += new System.EventHandler(this.AlwaysOnTopMenuItem_Click);
        // 
        // bezelMenuItem
        // 
        this.bezelMenuItem.CheckOnClick = true;
        this.bezelMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("bezelMenuItem.Image")));
        this.bezelMenuItem.Name = "bezelMenuItem";
        this.bezelMenuItem.Size = new System.Drawing.Size(185, 22);
        this.bezelMenuItem.Text = "Show Bezel";
        this.bezelMenuItem.Click += new System.EventHandler(this.BezelMenuItem_Click);
        // 
        // separator1
        // 
        this.separator1.Name = "separator1";
        this.separator1.Size = new System.Drawing.Size(182, 6);
        // 
        // resetZoomMenuItem
        // 
        this.resetZoomMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItem1.Image")));
        this.resetZoomMenuItem.Name = "resetZoomMenuItem";
        this.resetZoomMenuItem.Size = new System.Drawing.Size(185, 22);
        this.resetZoomMenuItem.Text = "Reset Zoom";
        this.resetZoomMenuItem.Click += new System.EventHandler(this.ResetZoomMenuItem_Click);
        // 
        // separator2
        // 
        this.separator2.Name = "separator2";
        this.separator2.Size = new System.Drawing.Size(182, 6);
        // 
        // exitMenuItem
        // 
        this.exitMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("exitMenuItem.Image")));
        this.exitMenuItem.Name = "exitMenuItem";
        this.exitMenuItem.Size = new System.Drawing.Size(185, 22);
        this.exitMenuItem.Text = "E&xit";
        this.exitMenuItem.ToolTipText = "Close Button.";
        this.exitMenuItem.Click += new System.EventHandler(this.ExitMenuItem_Click);
        // 
        // readTimer
        // 
        this.readTimer.Tick += new System.EventHandler(this.ReadTimer_Tick);
        //
        // MainForm
        //
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.BackColor = System.Drawing.Color.DarkSlateGray;
        this.ClientSize = new System.Drawing.Size(120, 60);
        this.ControlBox = false;
        this.Controls.Add(this.indicatorWidget);
        this.DoubleBuffered = true;
        this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.ForeColor = System.Drawing.SystemColors.ControlText;
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "MainForm";
        this.ShowIcon = false;
        this.ShowInTaskbar = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
        this.TopMost = true;
        this.TransparencyKey = System.Drawing.Color.DarkSlateGray;
        this.Deactivate += new System.EventHandler(this.MainForm_Deactivate);
        this.Load += new System.EventHandler(this.MainForm_Load);
        this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Widget_KeyDown);
        this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Widget_MouseDown);
        this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Widget_MouseUp);
        this.contextMenu.ResumeLayout(false);
        this.ResumeLayout(false);
    }
}


namespace CabinTempPA24.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.10.0.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        public Settings()
        {
        }
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.SettingsBase.Synchronized(new Settings())));
        
        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }
    }
}
