using PelsaTra;

namespace FennoRio
{
    /// <summary>
    /// STX/ETX framing with a CRC, an ACK for each message sent and a sequence counter.
    /// </summary>
    public class DatalinkStxEtxCrcSendAckSeqCounter : IDatalink
    {
        public const string DATALINK_TYPE_VALUE = "DatalinkStxEtxCrcSendAckSeqCounter";

        public unsafe DatalinkStxEtxCrcSendAckSeqCounter()
        {
            myDatalink = PelsaTra.IDatalink.Create(DATALINK_TYPE_VALUE);
        }

        public override unsafe PelsaTra.IDatalink* getDatalink()
        {
            return myDatalink;
        }
    }
}
