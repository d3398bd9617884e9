/*
 * Looks up a kennitala through the till's NatReg control against a local Tjodarsyn server started
 * with the matching key. The static ServiceAddress is pointed at that server first. A known key
 * returns code "0" with name and address fields, and a second key returns "1". The theory checks
 * that KennitalaOkay refuses keys with a bad check digit, a bad last digit, a non-digit or too few
 * digits.
 */
using PosExecutable.Controls;
using Tjodarsyn;

namespace Enterprise.Tests.NatReg;

[Collection("Shared statics")] // sets NatReg.ServiceAddress
public class NatRegTests
{
    [Fact]
    public async Task LooksUpAKennitalaAsTheTillDoes()
    {
        using var registry = new TjodarsynServer("regkey");
        PosExecutable.Controls.NatReg.ServiceAddress = registry.Address;
        using var natReg = new PosExecutable.Controls.NatReg("regkey");
        Assert.True(natReg.CanSearch());
        Assert.True(natReg.KennitalaOkay("1203894599"));

        var found = await natReg.SearchAsync("1203894599");
        Assert.Equal(("0", "Jón Jónsson", "Laugavegur 1", "101", "Reykjavík"), (found.Retkod, found.Nafn, found.Heimili, found.Postnr, found.Postfang));
        Assert.Equal("1", (await natReg.SearchAsync("1203894679")).Retkod);
    }

    [Theory]
    [InlineData("1203894589")] // wrong check digit
    [InlineData("1203894591")] // last digit not 0, 8 or 9
    [InlineData("12038945A9")] // not a digit
    [InlineData("120389456")]  // too short
    public void KennitalaOkayRefusesMalformedKeys(string kennitala)
    {
        Assert.False(new PosExecutable.Controls.NatReg("regkey").KennitalaOkay(kennitala));
    }
}
