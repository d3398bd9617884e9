/*
 * Keeps the request's InputType and builds the response data from InputData, treated as a FenleZo
 * UserInputEvent.
 */
using Microsoft.Extensions.Logging;
using Elvelix.Interfaces.Payment;

namespace VerifoneAndroidApi.Implementations;

public class VerifoneAndroidPosUserInputRequest : PosUserInputRequest
{
    public override PosInputResponse GenerateInputResponse()
    {
        return new PosInputResponse
        {
            InputType = InputType,
            ResponseData = (InputData as FenleZo.UserInputEvent).GenerateUserInputEventResponse()
        };
    }
}
