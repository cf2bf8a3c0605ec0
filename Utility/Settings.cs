/*
 * Holds process-wide settings as static fields with defaults, which parseCommandLine overwrites
 * from the launcher arguments, along with a temperature conversion and a power check. PowerUtils
 * decides from the battery and avionics flags in AcfSystemsData.data whether a powered instrument
 * counts as on, so that map has to be read first for the answer to be current.
 */
using System;
using System.IO;

namespace Utility
{
    public static class ApplicationSettings
    {
        // Folder of the instrument INI files, ending in a separator.
        public static string dataFilePath = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
        /// <summary>
        /// Nothing here sets it, and while it is null ReadInstrumentIni finds no file and returns
        /// null.
        /// </summary>
        public static string iniPathInstrument;
    }

    public static class InstrumentSettings
    {
        public static string panelName = "";
        public static int instrumentNumber;
        public static bool lockInstrument;
        // Nothing sets it: the trial timer stays in force.
        public static bool instrumentLicensed;
        public static bool showBezel = true;
        public static int valueReadInterval = 500;
        public static int defaultStepping = 5;
        public static string instrumentLighting = "";
        public static bool enableNightMode;
        public static string interfaceIPAddress = "127.0.0.1";
        public static int interfacePortNumber = 49100;
    }

    public static class StartUp
    {
        // args[0] is the program; args[1..11] come from the panel launcher.
        public static void parseCommandLine(string[] args)
        {
            // At least twelve arguments are needed or the indexing throws, and int.Parse and
            // bool.Parse throw FormatException on bad text. Unlike the default, dataFilePath is
            // stored exactly as passed.
            ApplicationSettings.dataFilePath = args[1];
            InstrumentSettings.panelName = args[2];
            InstrumentSettings.instrumentNumber = int.Parse(args[3]);
            InstrumentSettings.lockInstrument = bool.Parse(args[4]);
            InstrumentSettings.showBezel = bool.Parse(args[5]);
            InstrumentSettings.valueReadInterval = int.Parse(args[6]);
            InstrumentSettings.defaultStepping = int.Parse(args[7]);
            InstrumentSettings.instrumentLighting = args[8];
            InstrumentSettings.enableNightMode = bool.Parse(args[9]);
            InstrumentSettings.interfaceIPAddress = args[10];
            InstrumentSettings.interfacePortNumber = int.Parse(args[11]);
        }
    }

    public static class Conv
    {
        public static double DEGCtoDEGF(double celsius)
        {
            // For example, 100 gives 100 * 9 / 5 + 32 = 212.
            return celsius * 9.0 / 5.0 + 32.0;
        }
    }

    public static class PowerUtils
    {
        public static void initialize()
        {
            // This only ensures the file exists at full size and does not load any values.
            MemoryMap.AcfSystemsData.openOrCreate();
        }

        // Reads AcfSystemsData as the instrument last read it.
        public static bool IsSwitchedOn(bool powerDependent, bool mainSwitch)
        {
            if (!powerDependent)
            {
                return true;
            }
            MemoryMap.AcfSystemsData.Data power = MemoryMap.AcfSystemsData.data;
            // Either battery counts as power, and any positive value means on.
            bool battery = power.Battery1PowerOn > 0 || power.Battery2PowerOn > 0;
            // Battery1PowerOn 1 with AvionicsPowerOn 0 returns true for a main switch instrument
            // but false for any other instrument.
            if (mainSwitch)
            {
                return battery;
            }
            return battery && power.AvionicsPowerOn > 0;
        }
    }
}
