/*
 * Turns this computer's POS settings into the card-terminal SDK's configuration. The terminal
 * address and VA credentials are copied once at construction, and the log location and size limits
 * are fixed values.
 */
using System;
using System.IO;
using Ixdara.Psdk.Core;
using Elvelix.Data.Services;

namespace Xpress.Config;

/// <summary>
/// IVerifonePsdkConfig adapter backed by the computer's POS settings.
/// Transactions are persisted through SqliteTransactionPersistence when available.
/// </summary>
public class XpressPsdkConfig : IVerifonePsdkConfig
{
    public XpressPsdkConfig(Models.XpressPOS settings)
    {
        TerminalAddress = settings.VAIP;
        UserId = settings.VAUserId;
        Password = settings.VAPassword;
        ShiftNumber = settings.VAShiftNumber;
        MerchantId = settings.VAMerchantId;

        try
        {
            // Any exception from creating the SQLite store is caught and Persistence is left null,
            // so code reading it must allow for a null store.
            Persistence = new SqliteTransactionPersistence();
        }
        catch
        {
            Persistence = null; // Keep POS operational if persistence unavailable
        }
    }

    public string TerminalAddress { get; }
    public string UserId { get; }
    public string Password { get; }
    public string ShiftNumber { get; }
    public string MerchantId { get; }

    /// <summary>
    /// Worked out again on each read, under the user's local application data folder in an
    /// XPressPOS subfolder.
    /// </summary>
    public string LogFilePath =>
        Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
            "XPressPOS", "PSDK.log");

    /// <summary>
    /// 2048 KB, that is 2 MB per log file.
    /// </summary>
    public int LogFileSizeKb => 2048;
    public int LogRotateCount => 3;
    public ITransactionPersistence? Persistence { get; }
}
