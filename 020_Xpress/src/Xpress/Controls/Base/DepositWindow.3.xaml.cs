namespace Xpress.Controls.Base;

public partial class DepositWindow
{
}
