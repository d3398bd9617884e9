using Torlatec.DataModel;

namespace ZenmeTor.DebtorCreditor
{
    /// <summary>
    /// The UN/ECE Recommendation 20/21 unit code of an ItemUnit, as the e-invoice writes it in
    /// unitCode. A unit with no code of its own gives C62 (one).
    /// </summary>
    public struct ItemUnitUNCode
    {
        static readonly string[] codes = (
            "C62 H87 C62 PK HUR MIN DAY BO MLT CLT DLT LTR MGM KGM PX BX MMT CMT MTR KMT TNE MMK CMK MTK MMQ CMQ MTQ PR RO " +
            "PA SET WEE MON ANN GRM BG TU TN CT AJ YRD LBR IE C62 FTQ HLT QAN LN 4L E34 E35 NL LS BE DZN SA PU C62 BJ NAR " +
            "HAR INH WTT KWT MAW 5B CA CM CN CR CU EN JR RK JG C62 CTM AM DTN LT P1 ST U2 BL SO T3 CEN TP JOU KJO DR KG " +
            "C62 KWH BLL NX MTQ SEC SG C62 C62 FOT WA TK C62 SAN FTK INK INQ 3B GV D64 C62 SX CQ SMI MIK C62 C62 DMQ MWH").Split(' ');

        readonly string code;
        ItemUnitUNCode(string code) { this.code = code; }

        public static explicit operator ItemUnitUNCode(ItemUnit unit)
        {
            var i = (int)unit;
            return new ItemUnitUNCode(i < codes.Length ? codes[i] : "C62");
        }

        public override string ToString() { return code; }
    }
}
