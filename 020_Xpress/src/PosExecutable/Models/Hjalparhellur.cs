/*
 * Writes a new access token into the current XpressPOS computer settings' TerminalId and a new
 * refresh token into ValitorAddress, then saves them through the global API; nothing happens when
 * those settings are not an XpressPOS.
 */
using System.Threading.Tasks;
using Xpress.Models;

namespace PosExecutable.Models
{
    public static class Hjalparhellur
    {
        public static async Task UpdateTokens(string newaccesstoken, string newrefreshtoken)
        {
            var receiptComputer = Helpers.Globals.VM.ComputerList.getComputerSettings() as XpressPOS;

            if (receiptComputer != null)
            {
                receiptComputer.TerminalId = newaccesstoken;
                receiptComputer.ValitorAddress = newrefreshtoken;

                await Helpers.Globals.Api.Update(receiptComputer);
            }
        }
    }
}
