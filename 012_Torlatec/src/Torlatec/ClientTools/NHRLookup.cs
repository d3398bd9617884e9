/*
 * Enumerations for registration status, network type, endpoint type and service choice.
 * NemhandelStatus and NHREndPointType are stored as bytes. Explicit numbers pin each member's
 * value, so reordering members leaves those values unchanged.
 */
namespace Torlatec.ClientTools
{
    public enum NemhandelStatus : byte
    {
        None,
        OK,
        ActivateNHR,
        DeactivateNHR,
        UpdateRegistration,
        ErrorRegistration
    }

    public enum NHRNetworkType
    {
        None = 0,
        Peppol = 3,
        AS4 = 4
    }

    public enum NHREndPointType : byte
    {
        None = 0,
        GLN = 1,
        CVR = 2,
        Peppol = 3,
    }

    public enum NHRServiceId
    {
        None = 0,
        AS4_Standard = 232877,
        AS4_OrdSim = 233471,
        AS4_Stat = 287651,
        AS4_OrdSim_Stat = 287649,
        AS4_Demo_Standard = 142207,
        AS4_Demo_OrdSim = 142315,
        AS4_Demo_Stat = 142613,
        AS4_Demo_OrdSim_Stat = 142601
    }
}
