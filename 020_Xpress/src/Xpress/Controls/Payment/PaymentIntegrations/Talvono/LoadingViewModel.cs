/*
 * Loading page of the payment dialog: cancel is allowed but submit is not. On navigation it shows
 * the string passed as context, or a default wait message for any other context. Its step logic
 * returns success at once, since the page does no work of its own.
 */
using System.Threading.Tasks;
using Xpress.Controls.Payment.PaymentIntegrations.Common;

namespace Xpress.Controls.Payment.PaymentIntegrations.Talvono;

public class LoadingViewModel : PaymentDialogPageViewModel
{
    public LoadingViewModel(PaymentDialogViewModel parentViewModel) : base(parentViewModel)
    {
        PageTitle = "Augnablik...";
        Instructions = string.Empty;
        CanUserSubmit = false;
        CanUserCancel = true;
    }

    public override Task OnNavigatedToAsync(object? context = null)
    {
        if (context is string msg)
        {
            Message = msg;
        }
        else
        {
            Message = "Vinsamlegast bíðið...";
        }


        return base.OnNavigatedToAsync(context);
    }

    public override Task<PageStepResult> ProcessStepLogicAsync()
    {
        return Task.FromResult(PageStepResult.Success());
    }
}
