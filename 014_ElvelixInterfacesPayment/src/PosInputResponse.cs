/*
 * Carries the answer to a PosUserInputRequest, tagged with its input type.
 */
namespace Elvelix.Interfaces.Payment;

public class PosInputResponse
{
    public string InputType
    {
        get;
        set;
    }
    public object ResponseData
    {
        get;
        set;
    }
}
