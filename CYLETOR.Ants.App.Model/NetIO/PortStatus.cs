/*
 * Port state, where Error is the zero default value.
 */
namespace CYLETOR.Ants.App.Model.NetIO
{
    public enum PortStatus
    {
        Error = 0, Off = 1, On = 2
    }
}
