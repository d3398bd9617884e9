/*
 * Lists amount fields of a request as an enum with no explicit numbers. Members take values 0 to
 * 16 in declaration order, so inserting or reordering a member changes the numbers of every member
 * after it. This matters wherever those numbers are stored or used as indexes.
 */
using System.Runtime.Serialization.Json;
using ZenmeTor.System;
using Torlatec.Common;
using Torlatec.Common.Utility;

namespace ZenmeTor.GeneralLedger
{
    public enum ModtagMomsangivelseForeloebigRequestFields
    {
        MomsAngivelseAfgiftTilsvarBeloeb,
        MomsAngivelseCO2AfgiftBeloeb,
        MomsAngivelseEUKoebBeloeb,
        MomsAngivelseEUSalgBeloebVarerBeloeb,
        MomsAngivelseIkkeEUSalgBeloebVarerBeloeb,
        MomsAngivelseElAfgiftBeloeb,
        MomsAngivelseEksportOmsaetningBeloeb,
        MomsAngivelseGasAfgiftBeloeb,
        MomsAngivelseKoebsMomsBeloeb,
        MomsAngivelseKulAfgiftBeloeb,
        MomsAngivelseMomsEUKoebBeloeb,
        MomsAngivelseMomsEUYdelserBeloeb,
        MomsAngivelseOlieAfgiftBeloeb,
        MomsAngivelseSalgsMomsBeloeb,
        MomsAngivelseVandAfgiftBeloeb,
        MomsAngivelseEUKoebYdelseBeloeb,
        MomsAngivelseEUSalgYdelseBeloeb
    }
}
