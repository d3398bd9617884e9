// Stand-in for the national registry's SOAP service (tjodarsyn/service.asmx) that 013's
// TjodarsynXMLSoapClient calls. It runs on 127.0.0.1 and answers GetNafn_Grunn from a small
// table it holds: a known kennitala gives its record with Retkod "0", an unknown one Retkod "1",
// a wrong password Retkod "9".
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Text;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace Tjodarsyn;

public sealed class TjodarsynServer : IDisposable
{
    private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
    private static readonly XNamespace Ferli = "http://xml.ferli.is";
    private readonly HttpListener _listener = new();
    private readonly string _password;

    public Dictionary<string, (string Nafn, string Heimili, string Postnr, string Postfang)> People { get; } = new()
    {
        ["1203894599"] = ("Jón Jónsson", "Laugavegur 1", "101", "Reykjavík"),
        ["0101302989"] = ("Guðrún Ólafsdóttir", "Hafnarstræti 20", "600", "Akureyri"),
    };

    public string Address { get; }

    public TjodarsynServer(string password)
    {
        _password = password;
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Address = $"http://127.0.0.1:{port}/tjodarsyn/service.asmx";
        _listener.Prefixes.Add($"http://127.0.0.1:{port}/");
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
            var request = XDocument.Parse(await reader.ReadToEndAsync()).Root.Element(Soap + "Body").Elements().First();
            var reply = Encoding.UTF8.GetBytes(Answer(request).ToString(SaveOptions.DisableFormatting));
            ctx.Response.ContentType = "text/xml; charset=utf-8";
            await ctx.Response.OutputStream.WriteAsync(reply);
            ctx.Response.Close();
        }
    }

    private XElement Answer(XElement request)
    {
        var op = request.Name.LocalName;
        var kt = (string)request.Element(Ferli + "str_Ktala");
        var fields = new List<XElement> { new(Ferli + "Kennitala", kt) };
        if ((string)request.Element(Ferli + "str_PassWord") != _password)
            fields.Add(new XElement(Ferli + "Retkod", "9"));
        else if (kt != null && People.TryGetValue(kt, out var p))
            fields.AddRange(new[] { new XElement(Ferli + "Nafn", p.Nafn), new XElement(Ferli + "Heimili", p.Heimili),
                new XElement(Ferli + "Postnr", p.Postnr), new XElement(Ferli + "Postfang", p.Postfang), new XElement(Ferli + "Retkod", "0") });
        else
            fields.Add(new XElement(Ferli + "Retkod", "1"));
        return new XElement(Soap + "Envelope", new XElement(Soap + "Body",
            new XElement(Ferli + (op + "Response"), new XElement(Ferli + (op + "Result"), fields))));
    }

    public void Dispose() => _listener.Close();
}
