using System;
using System.Globalization;
using System.Windows.Forms;
using Elterex.Pay.Pos.Common;
using Elterex.Pay.Pos.Helpers;
using Elterex.Pay.Pos.Properties;
using Elterex.Pay.Pos.Services;

namespace Elterex.Pay.Pos
{
    static class Program
    {
        /// <summary>
        /// ElterexPayPos.exe &lt;amount&gt; &lt;reference&gt;: takes the payment, then writes the result as
        /// JSON to the standard output. The exit code is 0 when paid, 1 when not, 2 on wrong arguments.
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            if (args.Length < 2 || !decimal.TryParse(args[0], NumberStyles.Number, CultureInfo.InvariantCulture, out var amount))
            {
                Console.Error.WriteLine("Usage: ElterexPayPos.exe <amount> <reference>");
                return 2;
            }

            var settings = Settings.Default;
            var model = new PaymentModel { Amount = amount, Reference = args[1], LocationId = settings.LocationId, RegisterId = settings.RegisterId };
            var api = new TalvonoApi(new Uri(settings.TalvonoApiUrl), settings.TalvonoAppId, settings.TalvonoSecret);

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            var form = new MainForm(model, api);
            Application.Run(form);

            Console.WriteLine(form.Result.SerializeToJson());
            return form.Result.Success ? 0 : 1;
        }
    }
}
