/*
 * A fixed-size settings dialog. The constructor fills three check boxes from the instrument INI
 * through ReadSetting, and the OK handler writes all three back under one shared section. Cancel
 * has no handler, so closing with it writes nothing.
 */
using System;
using System.Windows.Forms;

// User Settings: the engine switch, main switch and power dependence that InstrumentForm reads from the INI.
internal sealed class OptionsDialog : Form
{
    private CheckBox engineSwitchCheckBox;
    private CheckBox mainSwitchCheckBox;
    private CheckBox powerDependentCheckBox;
    private Button okButton;
    private Button cancelButton;

    public OptionsDialog()
    {
        InitializeComponent();
        // A key missing from the INI gives the default: on for both switches, off for power
        // dependence.
        engineSwitchCheckBox.Checked = ReadSetting(-1306514862, true);
        mainSwitchCheckBox.Checked = ReadSetting(-1306514848, true);
        powerDependentCheckBox.Checked = ReadSetting(-1306514826, false);
    }

    private static bool ReadSetting(int key, bool defaultValue)
    {
        string value = global::Utility.IniFiles.ReadInstrumentIni(StringDecoder.Get(-1306514877), StringDecoder.Get(key));
        // Convert.ToBoolean accepts only True or False, in any letter case; any other text throws
        // FormatException.
        return value == null ? defaultValue : Convert.ToBoolean(value);
    }

    private void okButton_Click(object sender, EventArgs e)
    {
        // bool.ToString writes True or False, which ReadSetting parses back; the button's
        // DialogResult closes the dialog after this handler.
        global::Utility.IniFiles.WriteInstrumentIni(StringDecoder.Get(-1306514877), StringDecoder.Get(-1306514862), engineSwitchCheckBox.Checked.ToString());
        global::Utility.IniFiles.WriteInstrumentIni(StringDecoder.Get(-1306514877), StringDecoder.Get(-1306514848), mainSwitchCheckBox.Checked.ToString());
        global::Utility.IniFiles.WriteInstrumentIni(StringDecoder.Get(-1306514877), StringDecoder.Get(-1306514826), powerDependentCheckBox.Checked.ToString());
    }

    private void InitializeComponent()
    {
        this.engineSwitchCheckBox = new CheckBox();
        this.mainSwitchCheckBox = new CheckBox();
        this.powerDependentCheckBox = new CheckBox();
        this.okButton = new Button();
        this.cancelButton = new Button();
        this.SuspendLayout();
        // 
        // engineSwitchCheckBox
        // 
        this.engineSwitchCheckBox.Location = new System.Drawing.Point(12, 12);
        this.engineSwitchCheckBox.Name = "engineSwitchCheckBox";
        this.engineSwitchCheckBox.Size = new System.Drawing.Size(200, 20);
        this.engineSwitchCheckBox.Text = "Engine switch on";
        // 
        // mainSwitchCheckBox
        // 
        this.mainSwitchCheckBox.Location = new System.Drawing.Point(12, 38);
        this.mainSwitchCheckBox.Name = "mainSwitchCheckBox";
        this.mainSwitchCheckBox.Size = new System.Drawing.Size(200, 20);
        this.mainSwitchCheckBox.Text = "Main switch on";
        // 
        // powerDependentCheckBox
        // 
        this.powerDependentCheckBox.Location = new System.Drawing.Point(12, 64);
        this.powerDependentCheckBox.Name = "powerDependentCheckBox";
        this.powerDependentCheckBox.Size = new System.Drawing.Size(200, 20);
        this.powerDependentCheckBox.Text = "Power dependent";
        // 
        // okButton
        // 
        this.okButton.DialogResult = DialogResult.OK;
        this.okButton.Location = new System.Drawing.Point(56, 96);
        this.okButton.Name = "okButton";
        this.okButton.Size = new System.Drawing.Size(75, 23);
        this.okButton.Text = "OK";
        this.okButton.Click += new EventHandler(this.okButton_Click);
        // 
        // cancelButton
        // 
        this.cancelButton.DialogResult = DialogResult.Cancel;
        this.cancelButton.Location = new System.Drawing.Point(137, 96);
        this.cancelButton.Name = "cancelButton";
        this.cancelButton.Size = new System.Drawing.Size(75, 23);
        this.cancelButton.Text = "Cancel";
        // 
        // OptionsDialog
        // 
        this.AcceptButton = this.okButton;
        this.CancelButton = this.cancelButton;
        this.ClientSize = new System.Drawing.Size(224, 131);
        this.Controls.Add(this.engineSwitchCheckBox);
        this.Controls.Add(this.mainSwitchCheckBox);
        this.Controls.Add(this.powerDependentCheckBox);
        this.Controls.Add(this.okButton);
        this.Controls.Add(this.cancelButton);
        this.FormBorderStyle = FormBorderStyle.FixedDialog;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "OptionsDialog";
        this.StartPosition = FormStartPosition.CenterScreen;
        this.Text = "User Settings";
        this.ResumeLayout(false);
    }
}
