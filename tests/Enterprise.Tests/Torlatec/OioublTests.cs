using System.Xml;
using Torlatec.ClientTools.DataModel;
using Torlatec.Common;
using Torlatec.DataModel;
using ZenmeTor.DebtorCreditor;

namespace Enterprise.Tests.Torlatec;

[Collection("Shared statics")]
public class OioublTests
{
    static OioublTests() { Startup.OnLoad(); global::Torlatec.ClientTools.Localization.SetLocalizationStrings(null); }

    static InvTransClient Line(int no, string item, double qty, double price) => new InvTransClient
    {
        _LineNumber = no, _Item = item, _Text = item + " text", _Qty = -qty, _Price = price, _Vat = "S25", MovementTypeEnum = InvMovementType.Invoice,
    };

    [Fact]
    public void GenerateOioXML_WritesTheLinesAndTotals()
    {
        var company = new CompanyClient { Id = "12345678", Country = CountryCode.Denmark, Address1 = "Main Street 1", Address2 = "2100 Copenhagen", Email = "sales@shop.example", _CurrencyId = Currencies.DKK };
        company._Name = "Shop ApS";
        var debtor = new DebtorClient { _Account = "D1", _Name = "Buyer A/S", _LegalIdent = "87654321", _Country = CountryCode.Denmark, _Address1 = "Side Road 2", _ZipCode = "8000", _City = "Aarhus" };
        var invoice = new DebtorInvoiceClient
        {
            _InvoiceNumber = 1001, _Date = new DateTime(2024, 3, 15), _DueDate = new DateTime(2024, 4, 15), _DCAccount = "D1",
            _Vat = "S25", _LineTotal = 333, _VatBase = 333, _VatPct = 25,
        };
        var lines = new[] { Line(1, "A1", 2, 100), Line(2, "B2", 1, 150) };
        lines[1]._Discount = 10;
        lines[1]._DiscountPct = 5;
        var items = new SQLCache(new IdKey[] { new InvItemClient { _Item = "A1", _Name = "Apple" }, new InvItemClient { _Item = "B2", _Name = "Banana" } }, true);
        var vats = new SQLCache(new IdKey[] { new GLVat { _Vat = "S25", _Rate = 25 } }, true);

        var res = OIOUBL.GenerateOioXML(company, debtor, null, invoice, lines, items, vats, null, null);

        var ns = new XmlNamespaceManager(res.Document.NameTable);
        ns.AddNamespace("cac", "urn:oasis:names:specification:ubl:schema:xsd:CommonAggregateComponents-2");
        ns.AddNamespace("cbc", "urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2");
        string Get(string path) => res.Document.SelectSingleNode(path, ns)?.InnerText;
        Assert.Equal("1001", Get("//*[local-name()='Invoice']/cbc:ID"));
        var xmlLines = res.Document.SelectNodes("//cac:InvoiceLine", ns)!.Cast<XmlNode>().ToList();
        Assert.Equal(2, xmlLines.Count);
        Assert.Equal(("2.00", "200.00", "A1"), (xmlLines[0].SelectSingleNode("cbc:InvoicedQuantity", ns)!.InnerText, xmlLines[0].SelectSingleNode("cbc:LineExtensionAmount", ns)!.InnerText, xmlLines[0].SelectSingleNode("cac:Item/cac:SellersItemIdentification/cbc:ID", ns)!.InnerText));
        Assert.Equal("133.00", xmlLines[1].SelectSingleNode("cbc:LineExtensionAmount", ns)!.InnerText);
        Assert.Equal("17.000000", xmlLines[1].SelectSingleNode("cac:AllowanceCharge/cbc:Amount", ns)?.InnerText);
        Assert.Equal(("333.00", "83.25", "416.25"), (Get("//cac:LegalMonetaryTotal/cbc:LineExtensionAmount"), Get("/*/cac:TaxTotal/cbc:TaxAmount"), Get("//cac:LegalMonetaryTotal/cbc:PayableAmount")));
    }
}
