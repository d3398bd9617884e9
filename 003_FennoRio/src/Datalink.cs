/*
 * Hands the inherited native datalink pointer to callers through getDatalink, tagged "Datalink".
 */
using PelsaTra;

namespace FennoRio
{
    public class Datalink : IDatalink
    {
        public const string DATALINK_TYPE_VALUE = "Datalink";

        public override unsafe PelsaTra.IDatalink* getDatalink()
        {
            return myDatalink;
        }
    }
}
