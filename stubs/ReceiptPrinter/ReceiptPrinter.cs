// Stands in for a network receipt printer that takes raw ESC/POS on a TCP port (9100 by default),
// on 127.0.0.1. Each connection is one print job: the job is kept in Jobs and, when run as a
// program, printed as text with its control codes shown in brackets ([ESC a 1], [GS V 0], ...).
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace ReceiptPrinter;

public sealed class PrinterListener : IDisposable
{
    private readonly TcpListener _listener;
    public int Port { get; }
    public BlockingCollection<byte[]> Jobs { get; } = new();

    /// <summary>Port 0 takes a free port.</summary>
    public PrinterListener(int port = 9100)
    {
        _listener = new TcpListener(IPAddress.Loopback, port);
        _listener.Start();
        Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
        _ = Accept();
    }

    private async Task Accept()
    {
        try
        {
            while (true)
            {
                using var client = await _listener.AcceptTcpClientAsync();
                var job = new MemoryStream();
                await client.GetStream().CopyToAsync(job);
                Jobs.Add(job.ToArray());
            }
        }
        catch (Exception e) when (e is SocketException or ObjectDisposedException) { }
    }

    /// <summary>The next job as text; throws when none comes within the wait.</summary>
    public string NextJob(int waitMs = 10000) =>
        Jobs.TryTake(out var job, waitMs) ? Show(job) : throw new TimeoutException("no print job");

    public void Dispose() => _listener.Stop();

    /// <summary>
    /// Text as Latin-1, line feeds as new lines, ESC and GS commands as [ESC a 1]. A raster image
    /// shows its size, a barcode its data.
    /// </summary>
    public static string Show(byte[] b)
    {
        var sb = new StringBuilder();
        for (int i = 0; i < b.Length; i++)
        {
            byte c = b[i];
            if ((c == 27 || c == 29) && i + 1 < b.Length)
            {
                char cmd = (char)b[++i];
                sb.Append(c == 27 ? "[ESC " : "[GS ").Append(cmd);
                if (c == 29 && cmd == 'v' && i + 6 < b.Length)
                {
                    int w = b[i + 3] | b[i + 4] << 8, h = b[i + 5] | b[i + 6] << 8;
                    sb.Append($" 0 image {w * 8}x{h}");
                    i += 6 + w * h;
                }
                else if (c == 29 && cmd == 'k' && i + 2 < b.Length && b[i + 1] >= 65)
                {
                    int n = Math.Min(b[i + 2], b.Length - i - 3);
                    sb.Append($" {b[i + 1]} ").Append(Encoding.Latin1.GetString(b, i + 3, n));
                    i += 2 + n;
                }
                else if ((c == 27 ? "aE!td-" : "!VhwHf").Contains(cmd))
                {
                    int args = c == 29 && cmd == 'V' && i + 1 < b.Length && b[i + 1] >= 65 ? 2 : 1;
                    for (int k = 0; k < args && i + 1 < b.Length; k++) sb.Append(' ').Append(b[++i]);
                }
                sb.Append(']');
            }
            else if (c == 10) sb.Append('\n');
            else if (c < 32 || c == 127) sb.Append($"[{c:X2}]");
            else sb.Append((char)c);
        }
        return sb.ToString();
    }

    public static void Main(string[] args)
    {
        using var printer = new PrinterListener(args.Length > 0 ? int.Parse(args[0]) : 9100);
        Console.WriteLine($"Receipt printer on 127.0.0.1:{printer.Port}");
        foreach (var job in printer.Jobs.GetConsumingEnumerable())
            Console.WriteLine(Show(job) + "\n[end of job]");
    }
}
