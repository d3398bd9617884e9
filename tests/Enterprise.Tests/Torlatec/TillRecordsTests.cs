using System.Reflection;
using Torlatec.ClientTools.DataModel;
using Torlatec.Common;
using Torlatec.DataModel;
using Xpress.Models;

namespace Enterprise.Tests.Torlatec;

/// <summary>020's own records as 012 streams them when the till queries, inserts or copies them.</summary>
[Collection("Shared statics")]
public class TillRecordsTests
{
    public TillRecordsTests() { Startup.OnLoad(); }

    // The till's user tables have no defined id; on sign-in the company's user tables are known
    // by name, and each record is streamed with the row id of its table. A card or note goes with
    // its number as its key.
    [Fact]
    public void UserTableRecordsStreamWithTheTableOfTheirName()
    {
        string[] names = ["BranchConfig", "VolumePricing", "GiftCard", "CreditNote", "XpressPayment"];
        var company = new CompanyClient { RowId = 4343, UserTables = names.Select((n, i) => new TableHeader { _Name = n, RowId = 70 + i }).ToList() };
        typeof(Company).GetMethod("AddCompany", BindingFlags.NonPublic | BindingFlags.Static)!.Invoke(null, [company]);

        TableDataWithKey[] records = [new BranchConfig(), new VolumePricing(), new GiftCard { ID = "123456789" }, new CreditNote { ID = "987654321" }, new XpressPayment()];
        var back = records.Select(rec => { rec.CompanyId = 4343; return (TableDataWithKey)StreamingManager.Clone(rec); }).ToArray();
        Assert.Equal([70, 71, 72, 73, 74], back.Select(r => r.TableNo));
        Assert.Equal(("123456789", "987654321"), (back[2]._KeyStr, back[3]._KeyStr));
    }

    // A parked order's lines, copied as the order view loads them (StreamingManager.Clone).
    [Fact]
    public void ClonedOrderLinesComeBackAsOrderLines()
    {
        var lines = new List<XpressOrderLine> { new() { Qty = 2, Text = "Shirt" }, new() { Qty = 1, Text = "Cap" } };
        var back = StreamingManager.Clone(lines) as IEnumerable<XpressOrderLine>;
        Assert.Equal(["Shirt", "Cap"], back!.Select(l => l.Text));
    }
}
