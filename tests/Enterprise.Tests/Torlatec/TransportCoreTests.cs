using System.Linq;
using Torlatec.ClientTools;
using Torlatec.Common;
using Torlatec.Common.Utility;
using Torlatec.DataModel;

namespace Enterprise.Tests.TorlatecCore;

[Collection("Shared statics")]
public class TransportCoreTests
{
    static TransportCoreTests() { Startup.OnLoad(); }

    [Fact]
    public void JournalLineTravelsThroughTheTransportAndUnknownVersionIsRefused()
    {
        var line = new GLDailyJournalLine
        {
            _Date = new DateTime(2024, 2, 29), _Text = "Kontantsalg ÆØÅ", _Account = "1000", _Debit = 123.45, _Voucher = 17,
            _Invoice = "A-42", _Qty = -2.5, _Currency = 3, _DebitCur = 10.05, _LineNumber = 1.5f, _Note = "",
        };
        var bytes = StreamingManager.ToStream(new[] { line }, 94, 7).ToByteArrayAndExit(0);
        var back = Assert.Single((GLDailyJournalLine[])StreamingManager.ToArray(typeof(GLDailyJournalLine), bytes, 94, 7));
        Assert.Equal((line._Date, line._Text, line._Account, line._Debit, line._Voucher, line._Invoice, line._Qty, line._Currency, line._DebitCur, line._LineNumber),
            (back._Date, back._Text, back._Account, back._Debit, back._Voucher, back._Invoice, back._Qty, back._Currency, back._DebitCur, back._LineNumber));
        Assert.Equal(7, back.CompanyId);
        Assert.Null(back._Note); // an empty text travels as no text

        var w = StreamingManagerReuse.Create(7);
        w.writeNum(GLDailyJournalLine.CLASSID);
        w.writeNum(8);
        w.SwapFromWriteToRead();
        Assert.Throws<VersionException>(() => w.ToObject(new GLDailyJournalLine()));
    }

    [Fact]
    public void FirstDeliveryNoteLineTravelsWithItsWarehouseVariantsAndDiscount()
    {
        var line = new DebtorDeliveryNoteLine { _Item = "SHIRT", _Qty = 2, _Warehouse = "MAIN", _Location = "A1", _Variant1 = "RED", _Variant2 = "XL", _DiscountPct = 12.5 };
        var bytes = StreamingManager.ToStream(new[] { line }, 94, 7).ToByteArrayAndExit(0);
        var back = Assert.Single((DebtorDeliveryNoteLine[])StreamingManager.ToArray(typeof(DebtorDeliveryNoteLine), bytes, 94, 7));
        Assert.Equal(("SHIRT", 2d, "MAIN", "A1", "RED", "XL", 12.5), (back._Item, back._Qty, back._Warehouse, back._Location, back._Variant1, back._Variant2, back._DiscountPct));
    }

    [Fact]
    public void CompanyTravelsToAnOlderPeer()
    {
        var comp = new Company { _Name = "Verslun ehf", _Address1 = "Laugavegur 1" };
        var bytes = StreamingManager.ToStream(new[] { comp, comp }, 89, 7).ToByteArrayAndExit(0); // API 89 streams Company version 14
        var back = (Company[])StreamingManager.ToArray(typeof(Company), bytes, 89, 7);
        Assert.Equal(new[] { "Laugavegur 1", "Laugavegur 1" }, back.Select(c => c._Address1));
    }

    [Fact]
    public void SmallDateAndSmallDateTimeRules()
    {
        Assert.Equal(0, SmallDate.Pack(DateTime.MinValue));
        foreach (var d in new[] { new DateTime(2009, 3, 15), new DateTime(2010, 1, 1), new DateTime(2094, 12, 31) })
            Assert.Equal(d, SmallDate.Unpack(SmallDate.Pack(d)));
        Assert.True(SmallDate.Pack(new DateTime(2009, 3, 15)) < 0);
        Assert.Equal(new DateTime(2094, 5, 6), SmallDate.Unpack(SmallDate.Pack(new DateTime(2100, 5, 6))));
        Assert.Equal(new DateTime(2023, 2, 28), SmallDate.Unpack((short)(13 * 384 + (1 << 5) + 31)));

        var t = new DateTime(2024, 2, 29, 13, 14, 15);
        Assert.Equal(t, SmallDateTime.Unpack(SmallDateTime.Pack(t.AddMilliseconds(900))));
        Assert.Equal(0u, SmallDateTime.Pack(new DateTime(2009, 12, 31)));
        Assert.Equal(DateTime.MinValue, SmallDateTime.Unpack(0));

        var w = StreamingManagerReuse.Create();
        w.writeSmallDate(DateTime.MinValue);
        Assert.Equal(1, w.position);
        w.writeSmallDate(new DateTime(2009, 3, 15));
        Assert.Equal(3, w.position);
        w.SwapFromWriteToRead();
        Assert.Equal(DateTime.MinValue, StreamingManager.readSmallDate(w));
        Assert.Equal(new DateTime(2009, 3, 15), StreamingManager.readSmallDate(w));
    }

    [Fact]
    public void StoredFiltersTurnBackIntoTheTextTheyCameFrom()
    {
        var typed = new[] { "abc*", "*abc", "1..5", "!1..5" };
        var pairs = typed.Select(f => PropValuePair.GenereteWhereElements(f[^1] == '5' ? "Qty" : "Name", f[^1] == '5' ? typeof(int) : typeof(string), f)).ToList();
        global::Torlatec.ClientTools.Controls.FilterSortHelper.ConvertPropValuePair(pairs, out var filters, out _);
        Assert.Equal(typed, filters.Select(f => f.UserInput));
    }

    [Fact]
    public void NumberConvertRules()
    {
        Assert.Equal((3L, -3L, 100L, 200L), (NumberConvert.ToLong(2.5), NumberConvert.ToLong(-2.5), NumberConvert.ToLong(149.4, true), NumberConvert.ToLong(150d, true)));
        Assert.Equal(1234.56, NumberConvert.ToDouble("1.234,56"));
        Assert.Equal(1234.56, NumberConvert.ToDouble("1,234.56"));
        Assert.Equal(-12.5, NumberConvert.ToDouble("-12,5"));
        Assert.True(double.IsNaN(NumberConvert.ToDouble("12x")));
        Assert.Equal((1234L, 0L, -7L), ("1.234".ToInt(), "12a".ToInt(), " -7".ToInt()));
        Assert.Equal(1.5, "1,5".ToDoubleNoThousandSeperator());
        var ticks = new DateTime(2024, 2, 29, 13, 14, 15).Ticks; // how PropValuePair sends a date
        Assert.Equal(ticks, NumberConvert.ToInt(NumberConvert.ToString(ticks)));

        var w = StreamingManagerReuse.Create();
        foreach (var v in new[] { 0.29, -0.29, 1234567.89 })
            StreamingManager.writeMoney(v, w);
        w.SwapFromWriteToRead();
        Assert.Equal(new[] { 0.29, -0.29, 1234567.89 }, new[] { StreamingManager.readMoney(w), StreamingManager.readMoney(w), StreamingManager.readMoney(w) });
    }

    [Fact]
    public void EncryptionXorsWholeWordsWithAGrowingKey()
    {
        var plain = Enumerable.Range(1, 21).Select(i => (byte)i).ToArray();
        var sent = Encryption.Encrypt((byte[])plain.Clone(), 835495361911891756);
        Assert.NotEqual(plain.Take(16), sent.Take(16));
        Assert.Equal(plain.Skip(16), sent.Skip(16)); // the tail after the last whole word goes as it is
        Assert.NotEqual(sent.Skip(8).Take(8), Encryption.Encrypt(plain.Skip(8).Take(8).ToArray(), 835495361911891756)); // the key changes per word
        Assert.Equal(plain, Encryption.Decrypt((byte[])sent.Clone(), 835495361911891756));
        var to = new byte[30];
        Encryption.Decrypt(sent, to, 4, 835495361911891756);
        Assert.Equal(plain, to.Skip(4).Take(21));
        Assert.Equal(plain, Encryption.Encrypt((byte[])plain.Clone(), 0));
    }

    [Fact]
    public void CompressionRoundTripsAndKeepsTheHeaderOut()
    {
        var cs = StreamingManagerReuse.Create();
        for (int i = 0; i < 3000; i++)
            cs.write("line " + (i % 7));
        var all = cs.ToByteArray(0);
        var zip = Compression.Compress(cs, 120); // the body of a Q request; its first 120 bytes go RSA encrypted
        Assert.True(zip.length + 1000 < cs.length);
        var body = Compression.Uncompress(zip.GetBuffer().Take(zip.length).ToArray());
        Assert.Equal(all.Skip(120), body.GetBuffer().Take(body.length));

        var packed = Compression.CompressAndRelease(cs);
        Assert.Equal(all, Compression.UncompressBuf(packed));
    }

    [Fact]
    public void LocalizationLooksUpPresentAndAbsentKeys()
    {
        Localization.SetLocalizationStrings(null);
        Assert.Equal("Order line", Localization.lookup("OrdersLine"));
        Assert.Equal("Order line (Column)", Localization.lookup("OrderLineCol"));
        Assert.Equal("NoSuchLabel", Localization.lookup("NoSuchLabel"));
        Assert.Equal("Order line", Localization.lookup("OrdersLine", Language.da)); // no Danish text file: English
        Assert.Equal("Order line", Localization.lookup("OrdersLine", Language.de)); // German, base of later languages: English too
    }
}
