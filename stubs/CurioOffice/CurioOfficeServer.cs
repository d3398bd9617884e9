// Stand-in for the Curio time-clock JSON-RPC server (api.curiooffice.com/coapi.json) that
// 002_CurioTimeApi posts to. It runs on 127.0.0.1 and answers from what it is sent: user.auth
// gives a token when the password is one of the company's employee codes, and ct.startTime/
// ct.stopTime run that employee's own timer, found by the token.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace CurioOffice;

public sealed class CurioOfficeServer : IDisposable
{
    private readonly HttpListener _listener = new();
    private readonly IReadOnlyDictionary<string, string[]> _codes;
    private readonly ConcurrentDictionary<string, string> _sessions = new();
    private readonly ConcurrentDictionary<string, bool> _running = new();

    public int Port { get; }

    public CurioOfficeServer(IReadOnlyDictionary<string, string[]> employeeCodesByCompany)
    {
        _codes = employeeCodesByCompany;
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        Port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        _listener.Prefixes.Add($"http://127.0.0.1:{Port}/");
        _listener.Start();
        _ = Task.Run(Serve);
    }

    private async Task Serve()
    {
        while (_listener.IsListening)
        {
            HttpListenerContext ctx;
            try { ctx = await _listener.GetContextAsync(); }
            catch { return; }
            using var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8);
            var reply = Answer(JsonDocument.Parse(await reader.ReadToEndAsync()).RootElement);
            var bytes = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(reply));
            ctx.Response.ContentType = "application/json";
            await ctx.Response.OutputStream.WriteAsync(bytes);
            ctx.Response.Close();
        }
    }

    private object Answer(JsonElement request)
    {
        var id = request.GetProperty("id").GetInt32();
        var method = request.GetProperty("method").GetString();
        var p = request.GetProperty("params");
        object result;
        if (method == "user.auth")
        {
            var db = p.GetProperty("db").GetString();
            var code = p.GetProperty("password").GetString();
            if (_codes.TryGetValue(db, out var codes) && Array.IndexOf(codes, code) >= 0)
            {
                var token = Guid.NewGuid().ToString("N");
                _sessions[token] = db + "/" + code;
                result = new { status = 0, token };
            }
            else
                result = new { status = 1, error = "Invalid login" };
        }
        else if (!_sessions.TryGetValue(p.GetProperty("session").GetString(), out var employee))
            result = new { status = 1, error = "Invalid session" };
        else if (method == "ct.startTime")
            result = _running.TryAdd(employee, true) ? new { status = 0, message = "ok" } : new { status = 1, error = "Timer already running" };
        else if (method == "ct.stopTime")
            result = _running.TryRemove(employee, out _) ? new { status = 0, @out = "null" } : (object)new { status = 1, error = "No timer running" };
        else
            result = new { status = 1, error = "Unknown method " + method };
        return new { jsonrpc = "2.0", result, id };
    }

    public void Dispose() => _listener.Close();
}
