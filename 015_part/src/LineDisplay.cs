/*
 * Drives an OPOS line display through one shared instance. GetDisplay creates it once, then opens,
 * claims and enables the named device and reads its column and row counts. If the Open and
 * ClaimDevice result codes sum to more than zero, the display is marked failed. PrintStrings
 * trims, cuts and aligns text to the display width and writes each line to its row unless failed;
 * it logs every line either way. PrintPcsWithPrice builds a two-row item and price layout on top
 * of PrintStrings, and Dispose disables, releases and closes the device.
 */
using OposLineDisplay_CCO;
using OPOSCONSTANTSLib;
using System;
using System.Runtime.CompilerServices;
using XpressErrorLogger;
public class LineDisplay : IDisposable
{
    private static LineDisplay singleton;
    private static bool failed;
    private static string? deviceName;
    private static IOPOSLineDisplay? display;
    /// <summary>
    /// Defaults used when no device name is set; otherwise PrepareDisplay replaces them with the
    /// device's real size.
    /// </summary>
    private int displayWidth = 20;
    private int displayHeight = 2;

    private LineDisplay(string? name = null)
    {
        try
        {
            if (display == null)
            {
                display = new OPOSLineDisplayClass();
            }
            if (deviceName == null)
            {
                deviceName = name;
            }
        }
        catch (Exception e) { Console.WriteLine(e.ToString()); }
    }

    public static LineDisplay GetDisplay(string name = "LineDisplay")
    {
        if (singleton != null)
            return singleton;
        if (singleton == null)
            singleton = new LineDisplay(name);
        // Runs only on the first call, since later calls return the existing instance above.
        int r = singleton.PrepareDisplay();
        if (r > 0)
            failed = true;

        return singleton;
    }

    private int PrepareDisplay()
    {
        // With no device name nothing is opened and 0 is returned, so failed stays false.
        if (deviceName == null)
            return 0;

        int r = 0;

        r += display.Open(deviceName);
        r += display.ClaimDevice(0);
        display.DeviceEnabled = true;
        display.CharacterSet = 1252;
        displayWidth = display.DeviceColumns;
        displayHeight = display.DeviceRows;

        return r;
    }

    public enum TextAlign { Left, Right, Center };

    public void PrintStrings(TextAlign align, params string[] strings)
    {
        if (failed && strings.Length > displayHeight)
            Helpers.Globals.log4j.Log("Line Display overflow", LOG_LEVEL.ERROR, true);
        
        // Some strings may look like invalid ones, but are
        // actually multi-line. Fix by splitting them up here, if
        // there is only one string
        if (strings.Length == 1)
            strings = strings[0].Split('\n');

        // Truncate each message to fit in the display
        for (int i=0; i<strings.Length; i++)
        {
            if (strings[i] == null) continue;
            
            // Trim leaading and trailing spaces from the display
            // string, and convert any literal _'s into spaces
            var str = strings[i].Trim();
            // Done after Trim, so an underscore at either end survives as a visible space.
            str = str.Replace("_", " ");
            
            // Cut to the width of the display
            str = str.Length <= displayWidth ? str : str.Substring(0, displayWidth);

            // Align the string as needed...
            switch (align)
            {
                case TextAlign.Right:
                    str = str.PadLeft(displayWidth);
                    break;
                case TextAlign.Center:
                    // Width 20 and "Total" (5): PadLeft(12) adds 7 spaces, and PadRight below adds
                    // 8 more.
                    str = str.PadLeft((displayWidth + str.Length) / 2);
                    break;
                case TextAlign.Left: break;
            }

            // ...and pad the text to the full width of the display
            str = str.PadRight(displayWidth);

            if (strings[i] != null)
            {
                if (failed == false && display != null)
                    display.DisplayTextAt(i, 0, str, 0);
                Helpers.Globals.log4j.Log("|" + str + "|", LOG_LEVEL.ERROR, true);
            }
        }
    }

    public void PrintPcsWithPrice(string item, double qty, string unit, double price)
    {
        string s1 = "_" + item.ToString();
        string s2 = "_" + qty.ToString("0.##") + " " + unit;
        string s3 = "kr " + price.ToString("0.##") + "_";

        // Example at width 20: "_2 st" fills the start and "kr 19.9_" (8 chars) starts at index
        // 12; unfilled '\0' slots become spaces.
        char[] chars = new char[displayWidth];
        s2.CopyTo(chars);
        s3.CopyTo(0, chars, displayWidth - s3.Length, s3.Length);
        string s2s3 = new string(chars).Replace("\0", " ");
        PrintStrings(TextAlign.Left, new string[] { s1, s2s3 });
    }

    public void Dispose()
    {
        if (failed || display == null)
            return;
        display.DeviceEnabled = false;
        display.ReleaseDevice();
        display.Close();
    }
}
