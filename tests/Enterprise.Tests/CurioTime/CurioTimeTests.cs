using CurioOffice;
using CurioTimeApi;

namespace Enterprise.Tests.CurioTime;

public class CurioTimeTests : IDisposable
{
    private readonly CurioOfficeServer _server = new(new Dictionary<string, string[]> { ["shop"] = ["1111", "2222"] });

    private sealed class ToStandIn(int port) : DelegatingHandler(new HttpClientHandler())
    {
        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken ct)
        {
            // Only the scheme, host and port are replaced; the path and query the client builds
            // reach the server unchanged.
            request.RequestUri = new UriBuilder(request.RequestUri) { Scheme = "http", Host = "127.0.0.1", Port = port }.Uri;
            return base.SendAsync(request, ct);
        }
    }

    private CurioTimeApi.CurioTime Clock(string password) => new(new HttpClient(new ToStandIn(_server.Port)), "shop", password);

    [Fact]
    public async Task SignsInStartsAndStopsTheClock()
    {
        var clock = Clock("1111");
        Assert.False(string.IsNullOrEmpty(await clock.LoginAsync()));
        Assert.Equal("ok", await clock.StartTime());
        Assert.Equal("ok", await clock.StopTime(true, "Project X"));
        Assert.Equal("Error stopping time: No timer running", await clock.StopTime());
    }

    [Fact]
    public async Task EachEmployeeClocksInWithTheirOwnCode()
    {
        Assert.Equal("ok", await Clock("1111").StartTime());
        Assert.Equal("ok", await Clock("2222").StartTime());
        Assert.Equal("ok", await Clock("1111").StopTime());
    }

    [Fact]
    public async Task WrongPasswordFailsSignIn()
    {
        var clock = Clock("wrong");
        Assert.Null(await clock.LoginAsync());
        Assert.Equal("Login failed", await clock.StartTime());
    }

    public void Dispose() => _server.Dispose();
}
