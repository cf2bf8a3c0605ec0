using System.Collections.Generic;

// The strings of InstrumentForm, by key.
internal static class StringLookup
{
    /// <summary>
    /// A duplicate key in this initializer throws while the type initializes, so every later call
    /// to StringLookup fails.
    /// </summary>
    private static readonly Dictionary<int, string> strings = new Dictionary<int, string>
    {
        // instrument elements
        { 1019735980, "turnPointer" },
        { 1019735999, "slip" },
        { 1019736009, "sldPowerFlag" },
        { 1019735140, "sldTurnKnob" },
        // bezel setting
        { 1019735222, "iwPanelStatus" },
        { 1019735234, "bezel" },
        { 1019735284, "Hide Bezel" },
        // knob press, compared in SendKnobCommand
        { 1019735349, "PAASpress" },
        // sent on CommandChannel
        { 1019735358, "PA24_TURN_KNOB_PRESS" },
        { 1019735373, "PA24_TURN_KNOB_LEFT" },
        { 1019735376, "PA24_TURN_KNOB_RIGHT" },
        { 1019735445, "PA24_TURN_KNOB_RELEASE" },
        { 1019735448, "PA24_TURN_KNOB_END" },
        // sent on ControlChannel by autopilot mode
        { 1019735396, "PA24_AP_HEADING" },
        { 1019735400, "PA24_AP_NAV" },
        { 1019735420, "PA24_AP_NAV_OFF" },
        { 1019735424, "PA24_AP_APPROACH" },
    };

    /// <summary>
    /// An unknown key throws KeyNotFoundException rather than giving null.
    /// </summary>
    public static string Get(int key)
    {
        return strings[key];
    }
}
