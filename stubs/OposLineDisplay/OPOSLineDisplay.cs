// Stand-in for the OPOS line display control object (COM interop OposLineDisplay_CCO and
// OPOSCONSTANTSLib), which can't be had here: a 20x2 customer display that keeps the text shown,
// so a run can read it from Rows. Open and ClaimDevice answer 0 (OPOS success) once a device name
// is given.
namespace OposLineDisplay_CCO
{
    using OPOSCONSTANTSLib;

    public interface IOPOSLineDisplay
    {
        int Open(string DeviceName);
        int ClaimDevice(int Timeout);
        bool DeviceEnabled { get; set; }
        int CharacterSet { get; set; }
        int DeviceColumns { get; }
        int DeviceRows { get; }
        int DisplayTextAt(int Row, int Column, string Data, int Attribute);
        int ReleaseDevice();
        int Close();
    }

    public class OPOSLineDisplayClass : IOPOSLineDisplay
    {
        private const int Columns = 20;
        private static readonly char[][] Screen = { new string(' ', Columns).ToCharArray(), new string(' ', Columns).ToCharArray() };
        private bool _claimed;

        /// <summary>What the display shows, one string a row.</summary>
        public static string[] Rows => System.Array.ConvertAll(Screen, r => new string(r));

        public string DeviceName { get; private set; }
        public bool DeviceEnabled { get; set; }
        public int CharacterSet { get; set; }
        public int DeviceColumns => Columns;
        public int DeviceRows => Screen.Length;

        public int Open(string DeviceName)
        {
            this.DeviceName = DeviceName;
            return (int)(string.IsNullOrEmpty(DeviceName) ? OPOS_Constants.OPOS_E_NOEXIST : OPOS_Constants.OPOS_SUCCESS);
        }

        public int ClaimDevice(int Timeout)
        {
            _claimed = DeviceName != null;
            return (int)(_claimed ? OPOS_Constants.OPOS_SUCCESS : OPOS_Constants.OPOS_E_CLOSED);
        }

        public int DisplayTextAt(int Row, int Column, string Data, int Attribute)
        {
            if (!_claimed || !DeviceEnabled || Row < 0 || Row >= Screen.Length || Column < 0 || Column >= Columns)
                return (int)OPOS_Constants.OPOS_E_ILLEGAL;
            for (int i = 0; i < Data.Length && Column + i < Columns; i++)
                Screen[Row][Column + i] = Data[i];
            return 0;
        }

        public int ReleaseDevice()
        {
            _claimed = false;
            return 0;
        }

        public int Close()
        {
            DeviceName = null;
            return 0;
        }
    }
}

namespace OPOSCONSTANTSLib
{
    /// <summary>The OPOS result codes the display answers with.</summary>
    public enum OPOS_Constants { OPOS_SUCCESS = 0, OPOS_E_CLOSED = 101, OPOS_E_ILLEGAL = 106, OPOS_E_NOEXIST = 109 }
}
