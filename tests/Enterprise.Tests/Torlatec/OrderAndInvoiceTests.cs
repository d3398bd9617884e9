using System.Reflection;
using System.Runtime.CompilerServices;
using Torlatec.ClientTools;
using Torlatec.ClientTools.DataModel;
using Torlatec.Common;
using Torlatec.DataModel;
using ZenmeTor.Service;
using ZenmeTor.System;

namespace Enterprise.Tests.Torlatec;

[Collection("Shared statics")]
public class OrderAndInvoiceTests
{
    // What the program's connection (TorlatecConnection) sets up first.
    public OrderAndInvoiceTests() { Startup.OnLoad(); }

    // The sale as the till's InitPage/SetOrderLineValues/PostInvoice fill it, then cloned
    // through saveFields/loadFields the way the till copies its initial order.
    [Fact]
    public void OrderWithLines_SurvivesSaveAndLoad()
    {
        var order = new DebtorOrderClient { _DeliveryCountry = CountryCode.Iceland, PricesInclVat = true, PrCategory = "SALA" };
        order.SetMaster(new DebtorClient { _Account = "1000" });
        order.Employee = "E7";
        order.LayoutGroup = "Xpress";
        order.YourRef = "B-17";
        order.Payment = "KRED";
        order.Dimension2 = "Store1";
        order.OrderNumber = 42;
        order.DeleteLines = true;
        var line = new DebtorOrderLineClient { EAN = "5690000000017", Qty = 2, Price = 1000, DiscountPct = 10, Text = "Shirt (Blue)", Vat = "S24", Warehouse = "W1", Dimension2 = "Store1", Employee = "E7" };
        line.Item = "SHIRT";
        line.Variant1 = "Blue";
        line.SetMaster(order);

        var o = (DebtorOrderClient)StreamingManager.Clone(order);
        var l = (DebtorOrderLineClient)StreamingManager.Clone(line);

        Assert.Equal(("1000", "E7", "Xpress", "B-17", "KRED", "Store1", "SALA", 42), (o.Account, o.Employee, o.LayoutGroup, o.YourRef, o.Payment, o.Dimension2, o.PrCategory, o.OrderNumber));
        Assert.True(o.PricesInclVat && o.DeleteLines);
        Assert.Equal(CountryCode.Iceland, o._DeliveryCountry);
        Assert.Equal(("SHIRT", "5690000000017", "Shirt (Blue)", "S24", "W1", "Blue", "Store1", "42"), (l.Item, l.EAN, l.Text, l.Vat, l.Warehouse, l.Variant1, l.Dimension2, l.OrderNumber));
        Assert.Equal((2d, 1000d, 10d, 1800d), (l.Qty, l.Price, l.DiscountPct, l._Amount));
    }

    // The printed totals (TotalAmount, VatTotal) of a posted invoice header.
    [Fact]
    public void InvoiceTotals_AddVat_OrKeepItWhenPricesIncludeVat()
    {
        var inv = new DebtorInvoiceClient { _LineTotal = 1000, _VatBase = 1000, _VatPct = 24 };
        Assert.Equal((240d, 1240d), (inv.VatTotal, inv.TotalAmount));
        inv._PricesInclVat = true;
        inv._VatBase = 806.45;
        Assert.Equal((193.55, 1000d, 806.45), (inv.VatTotal, inv.TotalAmount, inv._NetAmount));
        inv.SetFlags(8 | 4); // whole-unit currency (ISK) rounds VAT to whole units
        Assert.Equal(194, inv.VatTotal);
    }

    // An imported journal line on a finance account that has dimensions and withholding but no
    // VAT code gets them from the account.
    [Fact]
    public void ImportedJournalLine_TakesTheAccountsDimensionsWithoutAVatCode()
    {
        global::Torlatec.WindowsAPI.Startup.OnLoad(); // as the program's connection sets up the record lookups
        var company = (Company)StreamingManager.Clone(new Company { RowId = 4344 });
        typeof(Company).GetMethod("AddCompany", BindingFlags.NonPublic | BindingFlags.Static)!.Invoke(null, [company]);
        company.UpdateCache(new TorlatecBaseEntity[] { new GLAccount { _Account = "2000", _Dim1 = "Store1", _Withholding = "W10", CompanyId = 4344 } });
        var ses = (Session)RuntimeHelpers.GetUninitializedObject(typeof(Session));
        ses.NoCheck = true;
        var line = new GLDailyJournalLineClient { _Account = "2000", _AccountType = (byte)GLJournalAccountType.Finance };
        line.PostImport(new DefaultValuesFiller(new CrudAPI(ses, company)));
        Assert.Equal(("Store1", "W10"), (line.Dimension1, line.Withholding));
    }

    // A night shift 22:00 to 06:00 from Monday to Wednesday is two nights, a line for each, with
    // the hours CalculateTotalTime counts; changing it to end on Thursday adds the later nights.
    [Fact]
    public void OvernightActivity_GetsALineForEachNight()
    {
        var employee = new EmployeeClient { _Number = "E7" };
        DateTime from = new(2024, 3, 4), to = new(2024, 3, 6);
        TimeSpan start = new(22, 0, 0), end = new(6, 0, 0);
        var lines = EmployeeActivityRegistrationHelper.BreakActivityLineForNew(from, to, start, end, null, "Night shift", employee).InsertList;
        Assert.Equal([new DateTime(2024, 3, 4, 22, 0, 0), new DateTime(2024, 3, 5, 22, 0, 0)], lines.Select(l => l.FromTime));
        Assert.Equal(EmployeeActivityRegistrationHelper.CalculateTotalTime(from, to, start, end).TotalHours, lines.Sum(l => l.Qty));
        var changed = EmployeeActivityRegistrationHelper.BreakActivityLineForModify(lines[0], from, to.AddDays(1), start, end, null, "Night shift", employee);
        Assert.Equal([new DateTime(2024, 3, 5, 22, 0, 0), new DateTime(2024, 3, 6, 22, 0, 0)], changed.InsertList.Select(l => l.FromTime));
    }
}
