using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the instruments as their user, timers and simulator interface would.
internal static class Drive
{
    /// <summary>
    /// NonPublic is needed because the handlers and fields the tests reach are private or
    /// protected.
    /// </summary>
    private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    public static object Call(object target, string method, params object[] args)
    {
        return target.GetType().GetMethod(method, Members).Invoke(target, args);
    }

    // A timer's or a menu's handler, as the timer or the click calls it.
    public static void Handle(object form, string handler, int times = 1)
    {
        for (int i = 0; i < times; i++)
        {
            // Handlers are called with a null sender and EventArgs.Empty, so each must take
            // (object, EventArgs).
            Call(form, handler, null, EventArgs.Empty);
        }
    }

    public static T Field<T>(object target, string field)
    {
        return (T)target.GetType().GetField(field, Members).GetValue(target);
    }

    public static void Mouse(Control widget, string action, int x, int y, int delta = 0)
    {
        // The protected OnMouse method is called directly, so no real mouse, focus or window
        // position is involved.
        Call(widget, "OnMouse" + action, new MouseEventArgs(MouseButtons.Left, 1, x, y, delta));
    }

    public static void Key(Control widget, Keys key)
    {
        Call(widget, "OnKeyDown", new KeyEventArgs(key));
    }

    // Writes "Class.Field=value" into the memory maps, as the simulator interface does.
    public static void Sim(params string[] assignments)
    {
        foreach (string assignment in assignments)
        {
            SimInterface.Set(assignment);
        }
    }

    // A fresh instrument started alone: no INI, default settings.
    public static T Start<T>(string iniName) where T : Form, new()
    {
        // Deleting the INI makes the form start from its default settings.
        File.Delete(Path.Combine(Utility.ApplicationSettings.dataFilePath, iniName));
        T form = new T();
        form.Show();
        return form;
    }

    // Runs a built instrument with the panel launcher's 11 arguments until until() holds.
    public static void RunWithArguments(string program, string dataFilePath, string lockInstrument, string port, Func<bool> until)
    {
        string exe = Utility.ApplicationSettings.dataFilePath + program + ".exe";
        // The panel name Panel1 and instrument number 3 are what the tests' INI names are built
        // from; port is the one the program sends to.
        Process instrument = Process.Start(new ProcessStartInfo("mono", string.Join(" ", exe, dataFilePath, "Panel1", "3", lockInstrument, "true", "100", "5", "Standard", "false", "127.0.0.1", port)) { UseShellExecute = false });
        try
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!until())
            {
                // The condition is polled every 300 ms for at most 30 seconds.
                Assert.True(clock.Elapsed.TotalSeconds < 30, program + " did not respond");
                Thread.Sleep(300);
            }
        }
        finally
        {
            // Killed in the finally block, so a failed check does not leave the program running.
            instrument.Kill();
            instrument.WaitForExit();
        }
    }

    // Starts a built program with the 11 arguments and, once its read timer has taken the button press,
    // turns the mouse wheel on its window. Returns the dataFilePath that it was given.
    public static string WheelWithArguments(string program, string lockInstrument, string button)
    {
        string folder = Path.Combine(Path.GetTempPath(), program) + Path.DirectorySeparatorChar;
        Directory.CreateDirectory(folder);
        Sim("ButtonData.ButtonPressed=" + button);
        RunWithArguments(program, folder, lockInstrument, "49100", () =>
        {
            MemoryMap.ButtonData.read();
            // The program clears ButtonPressed once its read timer takes the press. Until then it
            // is not yet reading, and the wheel would be lost.
            if (MemoryMap.ButtonData.data.ButtonPressed != "")
            {
                return false;
            }
            // Button 4 is one wheel step up. The one-second sleep gives the program time to save
            // before it is killed.
            XInput("mousemove", "20", "10", "click", "4", "sleep", "1");
            return true;
        });
        return folder;
    }

    // Answers the modal dialog that the menu item opens.
    public static void Dialog(ToolStripMenuItem menuItem, Action<Form> answer)
    {
        // PerformClick blocks in the dialog's modal loop. This timer ticks inside that loop and
        // finds the modal form.
        using (Timer timer = new Timer { Interval = 100 })
        {
            timer.Tick += (sender, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                if (dialog != null)
                {
                    // Stopped first so the handler does not run again while answer is still
                    // working.
                    timer.Stop();
                    try
                    {
                        answer(dialog);
                    }
                    finally
                    {
                        // Closing in finally ends the modal loop even when an assertion in answer
                        // fails; otherwise PerformClick would never return.
                        dialog.Close();
                    }
                }
            };
            timer.Start();
            menuItem.PerformClick();
        }
    }

    // Mouse input on the screen, where a program started with arguments shows its window.
    public static void XInput(params string[] args)
    {
        // Waited for, so the input has happened before the caller polls again.
        Process.Start(new ProcessStartInfo("xdotool", string.Join(" ", args)) { UseShellExecute = false }).WaitForExit();
    }
}
