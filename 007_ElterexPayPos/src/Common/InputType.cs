/*
 * Describes the three kinds of code a user enters, each with an id, a length from AppSettings and
 * a title from Resources, as shared instances built once.
 */
using Elterex.Pay.Pos.Properties;

namespace Elterex.Pay.Pos.Common
{
    class InputType
    {
        public int Id { get; set; }
        public int InputLenth { get; set; }
        public string InputTitle { get; set; }

        public InputType(int id, int inputLength, string inputTitle)
        {
            Id = id;
            InputLenth = inputLength;
            InputTitle = inputTitle;
        }

        public static readonly InputType SsnAppCode = new InputType(1, AppSettings.SsnAppCodeLength, Resources.SsnOrApplicationCode);
        public static readonly InputType SmsCode = new InputType(2, AppSettings.SmsCodeLength, Resources.SmsCode);
        /// <summary>
        /// Takes its length from MinimumGsmCodeLength, so InputLenth is 6 here, while SsnAppCode
        /// holds 10 and SmsCode holds 4.
        /// </summary>
        public static readonly InputType GsmCode = new InputType(3, AppSettings.MinimumGsmCodeLength, Resources.PhoneNumber);
    }
}
