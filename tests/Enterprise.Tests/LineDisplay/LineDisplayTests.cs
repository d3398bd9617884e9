/*
 * Checks the two 20-column rows of the OPOS display after each LineDisplay call, read back from
 * the static OPOSLineDisplayClass.Rows. The expected rows show how the text is handled.
 * Underscores print as spaces, and a price is placed on the second row beside the count and unit.
 * A newline in one string splits it over both rows, and the second row is cut at 20 characters.
 */
using OposLineDisplay_CCO;
using XpressErrorLogger;

namespace Enterprise.Tests.LineDisplayPart;

[Collection("Shared statics")]
public class LineDisplayTests
{
    [Fact]
    public void ShowsTheWelcomeAndAnItemWithItsPriceAsTheTillSendsThem()
    {
        Helpers.Globals.log4j ??= new Lvl(null, "tests");
        var display = global::LineDisplay.GetDisplay("LineDisplay");

        display.PrintStrings(global::LineDisplay.TextAlign.Center, "Velkomin", "Takk_fyrir_");
        Assert.Equal(new[] { "      Velkomin      ", "    Takk fyrir      " }, OPOSLineDisplayClass.Rows);

        display.PrintPcsWithPrice("Kaffi latte", 2, "stk", 1250.5);
        Assert.Equal(new[] { " Kaffi latte        ", " 2 stk    kr 1250.5 " }, OPOSLineDisplayClass.Rows);

        display.PrintStrings(global::LineDisplay.TextAlign.Right, "Samtals: 2501 kr\nTakk fyrir komuna í dag");
        Assert.Equal(new[] { "    Samtals: 2501 kr", "Takk fyrir komuna í " }, OPOSLineDisplayClass.Rows);
    }
}
