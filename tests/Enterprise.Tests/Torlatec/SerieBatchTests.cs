using Torlatec.ClientTools.DataModel;
using Torlatec.Common;

namespace Enterprise.Tests.Torlatec;

[Collection("Shared statics")]
public class SerieBatchTests
{
    public SerieBatchTests() { Startup.OnLoad(); }

    // The till adds a serial-tracked item only when the typed number is found with QtyOpen > 0;
    // the serials come to it through loadFields.
    [Fact]
    public void SerialOpenQuantity_IsWhatIsNotSold()
    {
        var serial = new InvSerieBatchClient { Item = "PHONE", Number = "SN-1", Qty = 3, _QtySold = 1 };
        var loaded = (InvSerieBatchClient)StreamingManager.Clone(serial);
        Assert.Equal(("PHONE", "SN-1", 2d), (loaded.Item, loaded.Number, loaded.QtyOpen));
        loaded._QtySold = 3;
        Assert.False(loaded.QtyOpen > 0);
    }
}
