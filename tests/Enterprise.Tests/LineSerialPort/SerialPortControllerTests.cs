/*
 * Checks what SerialPortController writes for a CD7220 pole display. socat links two
 * pseudo-terminals; the controller writes to one end and the test reads the other. Every write
 * starts with the same six initialising bytes. A second line follows CRLF, right-aligned to 20
 * columns: 11 spaces plus the 9 characters of "1.250 kr.". A long first line is cut to 18
 * characters, which makes 24 bytes in all.
 */
using System.Diagnostics;
using System.Text;
using LineSerialPort;

namespace Enterprise.Tests.LineSerialPort;

// A CD7220 pole display stood in for by a pseudo-terminal pair made by socat.
public class SerialPortControllerTests : IDisposable
{
    private readonly string _dir = Directory.CreateTempSubdirectory("cd7220").FullName;
    private readonly Process _socat;

    public SerialPortControllerTests()
    {
        _socat = Process.Start("socat", $"pty,raw,echo=0,link={_dir}/pos pty,raw,echo=0,link={_dir}/display");
        // Polls up to 100 times at 50 ms, about five seconds, for socat to create both links; the
        // tests go on even if the links never appear.
        for (var i = 0; i < 100 && !(File.Exists($"{_dir}/pos") && File.Exists($"{_dir}/display")); i++)
            Thread.Sleep(50);
    }

    private string Show(int expectedLength, string msg1, string msg2 = "")
    {
        using var display = new FileStream($"{_dir}/display", FileMode.Open, FileAccess.Read);
        var port = new SerialPortController($"{_dir}/pos");
        port.OpenPort();
        port.WriteMessage("CD7220", msg1, msg2);
        port.ClosePort();
        var received = new List<byte>();
        var buffer = new byte[256];
        // Reads until the expected count has arrived. Five seconds without data, or a zero-byte
        // read, ends the loop early, so a short write shows up as a failed comparison rather than
        // a hang.
        while (received.Count < expectedLength)
        {
            var read = display.ReadAsync(buffer).AsTask();
            if (!read.Wait(TimeSpan.FromSeconds(5)) || read.Result == 0) break;
            received.AddRange(buffer.Take(read.Result));
        }
        // Latin-1 maps each byte to one character, so Þ, ö and the control bytes compare one to
        // one with the expected strings.
        return Encoding.Latin1.GetString(received.ToArray());
    }

    [Fact]
    public void WritesOneLineTwoLinesAndCutsALongLine()
    {
        const string init = "\f\u001b@\u001bcW";
        Assert.Equal(init + "Kaffi 450 kr.", Show(19, "Kaffi 450 kr."));
        Assert.Equal(init + "Samtals\r\n" + "           1.250 kr.", Show(35, "Samtals", "1.250 kr."));
        Assert.Equal(init + "Þetta er mjög lang", Show(24, "Þetta er mjög langur texti"));
    }

    public void Dispose()
    {
        _socat.Kill();
        Directory.Delete(_dir, true);
    }
}
