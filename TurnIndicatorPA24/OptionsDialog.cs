using System;
using System.Windows.Forms;
using Utility;

// Preferences: the colour scheme that InstrumentForm reads from the INI.
internal sealed class OptionsDialog : Form
{
    private CheckBox standardDebugCheckBox;
    private Button okButton;
    private Button cancelButton;

    public OptionsDialog()
    {
        InitializeComponent();
        string value = IniFiles.ReadInstrumentIni("Color Scheme", "Standard Debug");
        // A missing key counts as checked; stored text other than true or false, in any case,
        // makes Convert.ToBoolean throw here.
        standardDebugCheckBox.Checked = value == null || Convert.ToBoolean(value);
    }

    private void okButton_Click(object sender, EventArgs e)
    {
        IniFiles.WriteInstrumentIni("Color Scheme", "Standard Debug", standardDebugCheckBox.Checked.ToString());
    }

    private void InitializeComponent()
    {
        this.standardDebugCheckBox = new CheckBox();
        this.okButton = new Button();
        this.cancelButton = new Button();
        this.SuspendLayout();
        // 
        // standardDebugCheckBox
        // 
        this.standardDebugCheckBox.Location = new System.Drawing.Point(12, 12);
        this.standardDebugCheckBox.Name = "standardDebugCheckBox";
        this.standardDebugCheckBox.Size = new System.Drawing.Size(200, 20);
        this.standardDebugCheckBox.Text = "Standard Debug";
        // 
        // okButton
        // 
        this.okButton.DialogResult = DialogResult.OK;
        this.okButton.Location = new System.Drawing.Point(56, 44);
        this.okButton.Name = "okButton";
        this.okButton.Size = new System.Drawing.Size(75, 23);
        this.okButton.Text = "OK";
        this.okButton.Click += new EventHandler(this.okButton_Click);
        // 
        // cancelButton
        // 
        this.cancelButton.DialogResult = DialogResult.Cancel;
        this.cancelButton.Location = new System.Drawing.Point(137, 44);
        this.cancelButton.Name = "cancelButton";
        this.cancelButton.Size = new System.Drawing.Size(75, 23);
        this.cancelButton.Text = "Cancel";
        // 
        // OptionsDialog
        // 
        this.AcceptButton = this.okButton;
        this.CancelButton = this.cancelButton;
        this.ClientSize = new System.Drawing.Size(224, 79);
        this.Controls.Add(this.standardDebugCheckBox);
        this.Controls.Add(this.okButton);
        this.Controls.Add(this.cancelButton);
        this.FormBorderStyle = FormBorderStyle.FixedDialog;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "OptionsDialog";
        this.StartPosition = FormStartPosition.CenterScreen;
        this.Text = "Preferences";
        this.ResumeLayout(false);
    }
}
