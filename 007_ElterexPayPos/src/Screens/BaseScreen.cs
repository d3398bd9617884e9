using System.Windows.Forms;
using Elterex.Pay.Pos.Services;

namespace Elterex.Pay.Pos.Screens
{
    /// <summary>
    /// A screen shown inside the main form, with the form and the server api it works with.
    /// </summary>
    internal class BaseScreen : UserControl
    {
        protected readonly MainForm _form;
        protected readonly ITalvonoApi _api;

        public BaseScreen(MainForm form, ITalvonoApi api)
        {
            _form = form;
            _api = api;
        }
    }
}
