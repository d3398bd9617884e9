/*
 * Exercises TalvonoApi against a local Talvono server that has one pos id and its secret, then
 * checks two string helpers the pay screen uses. A cart is inserted and confirmed twice. The first
 * confirm, with a national id, leaves it unpaid. The second, with the SMS code read from the
 * server's customer route, pays it, and CheckCart then shows the payment and its reference. A
 * cancelled cart reports result code 10201 when checked.
 */
using System.Net;
using System.Text.Json.Nodes;
using Elterex.Pay.Pos.Helpers;
using Elterex.Pay.Pos.Services;
using Elterex.Pay.Pos.Services.Contracts;

namespace Enterprise.Tests.ElterexPayPos;

// 007's HTTP api as its pay screen calls it, against the Talvono stand-in; and the screen's input rules.
public class TalvonoApiTests : IDisposable
{
    private readonly Talvono.TalvonoServer _server = new(0, "pos", "secret");

    /// <summary>
    /// Every client is built for the server's port; giving a different secret makes a client the
    /// server turns away.
    /// </summary>
    private TalvonoApi Api(string secret = "secret") => new(new Uri($"http://127.0.0.1:{_server.Port}/"), "pos", secret);

    private static string Insert(TalvonoApi api)
    {
        // The amount 1234 and reference INV-1 are what the later payment-info check looks for; an
        // empty item list is enough for the insert to succeed.
        var cart = api.InsertCart(new InsertCartRequest { Amount = 1234, Reference = "INV-1", LocationId = "1", RegisterId = "1", CartItemRequests = new() });
        Assert.True(cart.Success);
        return cart.TransactionId;
    }

    [Fact]
    public void CartIsPaidWithTheSmsCodeAndACancelledCartEnds()
    {
        var api = Api();
        var id = Insert(api);
        var holder = api.ConfirmCart(new ConfirmCartRequest { TransactionId = id, Identifier = "0101302989" });
        Assert.True(holder.Success && !holder.PaymentSuccessful);
        // the code the stand-in sent the customer, read from its customer side
        var code = (string)JsonNode.Parse(new HttpClient().GetStringAsync($"http://127.0.0.1:{_server.Port}/Customer/{id}").Result)!["SmsCode"];
        Assert.True(api.ConfirmCart(new ConfirmCartRequest { TransactionId = id, Identifier = code }).PaymentSuccessful);
        var check = api.CheckCart(new CheckCartRequest { TransactionId = id });
        Assert.True(check.PaymentSuccessful);
        Assert.Contains("INV-1", check.PaymentInfo.SerializeToJson());

        var other = Insert(api);
        Assert.True(api.CancelCart(new CancelCartRequest { TransactionId = other }).Success);
        Assert.Equal(10201, api.CheckCart(new CheckCartRequest { TransactionId = other }).ResultCode);
    }

    [Fact]
    public void WrongSecretIsRefused()
    {
        // The client surfaces the refusal as a WebException whose response carries the 401 status.
        var error = Assert.Throws<WebException>(() => Api("wrong").InsertCart(new InsertCartRequest { Amount = 1 }));
        Assert.Equal(HttpStatusCode.Unauthorized, ((HttpWebResponse)error.Response).StatusCode);
    }

    /// <summary>
    /// A seven-digit number starting with 6 passes, as does one with 354 in front; a seven-digit
    /// number starting with 5 is refused.
    /// </summary>
    [Theory]
    [InlineData("6912345", true)]
    [InlineData("3548912345", true)]
    [InlineData("5512345", false)]
    public void GsmNumberIsAnIcelandicMobile(string text, bool valid) => Assert.Equal(valid, text.IsGSMNumberValid());

    /// <summary>
    /// Lengths past the end or below zero give the whole string or an empty one instead of an
    /// exception: "12" cut to 5 stays "12", and "" with -1 stays "".
    /// </summary>
    [Theory]
    [InlineData("0101302989", 9, "010130298")]
    [InlineData("12", 5, "12")]
    [InlineData("", -1, "")]
    public void SubstringExactCutsWithoutThrowing(string text, int length, string expected) => Assert.Equal(expected, text.GetSubstringExact(length));

    public void Dispose() => _server.Dispose();
}
