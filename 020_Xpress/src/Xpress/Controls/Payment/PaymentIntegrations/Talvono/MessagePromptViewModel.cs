/*
 * Message page of the payment dialog, with neither submit nor cancel allowed. On navigation it
 * shows the string passed as context, or a default wait message for any other context. Its step
 * logic returns success at once without doing any work.
 */
using System.Threading.Tasks;
using Xpress.Controls.Payment.PaymentIntegrations.Common;

namespace Xpress.Controls.Payment.PaymentIntegrations.Talvono;

public class MessagePromptViewModel : PaymentDialogPageViewModel
{
    public MessagePromptViewModel(PaymentDialogViewModel parentViewModel) : base(parentViewModel)
    {
        // Root level content defaults, can be specialized by step context
        Instructions = string.Empty;
        CanUserSubmit = false;
        CanUserCancel = false;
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
