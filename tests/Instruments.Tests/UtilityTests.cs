/*
 * Tests the shared helpers behind the instruments: the instrument ini reader and writer,
 * command-line parsing into the static settings, the power check, and the memory map records that
 * Drive.Sim writes. Because the settings are static, the command-line test restores them in a
 * finally block, and the ini test points the instrument ini at a temp file of its own.
 */
using System.IO;
using Utility;
using Xunit;

public sealed class UtilityTests
{
    [Fact]
    public void IniReadsNullWhereMissingReadsWhatWasWrittenAndANullKeyRemovesTheSection()
    {
        ApplicationSettings.iniPathInstrument = Path.Combine(Path.GetTempPath(), "UtilityTests.ini");
        File.Delete(ApplicationSettings.iniPathInstrument);
        // A missing file, section or key reads as null, not as an empty string.
        Assert.Null(IniFiles.ReadInstrumentIni("iwPanel3", "panelPosLeft"));

        IniFiles.WriteInstrumentIni("iwPanel3", "panelPosLeft", "12");
        IniFiles.WriteInstrumentIni("iwPanelStatus", "bezel", "False");
        IniFiles.WriteInstrumentIni("iwPanel3", "panelPosTop", "34");
        // Writing a key again replaces its value, so 12 becomes 56, and the other keys in the
        // section stay.
        IniFiles.WriteInstrumentIni("iwPanel3", "panelPosLeft", "56");
        Assert.Equal("56", IniFiles.ReadInstrumentIni("iwPanel3", "panelPosLeft"));
        Assert.Equal("34", IniFiles.ReadInstrumentIni("iwPanel3", "panelPosTop"));
        Assert.Null(IniFiles.ReadInstrumentIni("iwPanel3", "alwaysFront"));
        Assert.Null(IniFiles.ReadInstrumentIni("iwData0", "panelPosTop"));

        // A null key removes the whole iwPanel3 section and leaves iwPanelStatus untouched.
        IniFiles.WriteInstrumentIni("iwPanel3", null, null);
        Assert.Null(IniFiles.ReadInstrumentIni("iwPanel3", "panelPosTop"));
        Assert.Equal("False", IniFiles.ReadInstrumentIni("iwPanelStatus", "bezel"));
    }

    [Fact]
    public void ParseCommandLineTakesTheLaunchersElevenArgumentsInOrder()
    {
        string dataFilePath = ApplicationSettings.dataFilePath;
        // After the program name the arguments come in this order: data path, panel name,
        // instrument number, lock, show bezel, read interval, default stepping, lighting, night
        // mode, IP address and port.
        StartUp.parseCommandLine(new[] { "program", "/panels/", "Panel1", "3", "true", "false", "250", "8", "Keypad", "true", "10.0.0.5", "49200" });
        try
        {
            Assert.Equal("/panels/", ApplicationSettings.dataFilePath);
            Assert.Equal("Panel1", InstrumentSettings.panelName);
            Assert.Equal(3, InstrumentSettings.instrumentNumber);
            Assert.True(InstrumentSettings.lockInstrument);
            Assert.False(InstrumentSettings.showBezel);
            Assert.Equal(250, InstrumentSettings.valueReadInterval);
            Assert.Equal(8, InstrumentSettings.defaultStepping);
            Assert.Equal("Keypad", InstrumentSettings.instrumentLighting);
            Assert.True(InstrumentSettings.enableNightMode);
            Assert.Equal("10.0.0.5", InstrumentSettings.interfaceIPAddress);
            Assert.Equal(49200, InstrumentSettings.interfacePortNumber);
            // Parsing leaves instrumentLicensed false.
            Assert.False(InstrumentSettings.instrumentLicensed);
        }
        finally
        {
            StartUp.parseCommandLine(new[] { "program", dataFilePath, "", "0", "false", "true", "500", "5", "", "false", "127.0.0.1", "49100" });
        }
    }

    [Theory]
    [InlineData(false, true, 0, 0, 0, true)]
    [InlineData(true, true, 0, 0, 1, false)]
    [InlineData(true, true, 1, 0, 0, true)]
    [InlineData(true, true, 0, 1, 0, true)]
    [InlineData(true, false, 1, 0, 0, false)]
    [InlineData(true, false, 0, 1, 1, true)]
    public void IsSwitchedOnFollowsBatteriesAndAvionicsWhenPowerDependent(bool powerDependent, bool mainSwitch, int battery1, int battery2, int avionics, bool on)
    {
        Drive.Sim("AcfSystemsData.Battery1PowerOn=" + battery1, "AcfSystemsData.Battery2PowerOn=" + battery2, "AcfSystemsData.AvionicsPowerOn=" + avionics);
        // initialize and a fresh read of AcfSystemsData come first, so IsSwitchedOn sees the
        // values just written.
        PowerUtils.initialize();
        MemoryMap.AcfSystemsData.read();
        Assert.Equal(on, PowerUtils.IsSwitchedOn(powerDependent, mainSwitch));
    }

    [Fact]
    public void ValuesWrittenBySimInterfaceAreReadFromTheMap()
    {
        Drive.Sim("CustomData.Custom14=21.5", "CustomData.Custom13=-3", "MiscData.Simulator=P3D V4", "AutoPilotData.NavHold=2");
        // CustomData is opened or created and initialized before its read, while the other maps
        // are only read.
        MemoryMap.CustomData.openOrCreate();
        MemoryMap.CustomData.initialize();
        MemoryMap.CustomData.read();
        MemoryMap.MiscData.read();
        MemoryMap.AutoPilotData.read();
        // Doubles keep their fraction and sign, and strings and integers come back as written.
        Assert.Equal(21.5, MemoryMap.CustomData.data.Custom14);
        Assert.Equal(-3, MemoryMap.CustomData.data.Custom13);
        Assert.Equal("P3D V4", MemoryMap.MiscData.data.Simulator);
        Assert.Equal(2, MemoryMap.AutoPilotData.data.NavHold);
    }

    [Fact]
    public void AButtonPressIsReadUntilItIsRemoved()
    {
        Drive.Sim("ButtonData.ButtonPressed=AcPwr");
        MemoryMap.ButtonData.getButtonPress();
        // Reading twice does not consume the press; only removeButtonPress clears it, back to an
        // empty string.
        MemoryMap.ButtonData.getButtonPress();
        Assert.Equal("AcPwr", MemoryMap.ButtonData.data.ButtonPressed);
        MemoryMap.ButtonData.removeButtonPress();
        MemoryMap.ButtonData.getButtonPress();
        Assert.Equal("", MemoryMap.ButtonData.data.ButtonPressed);
    }
}
