/*
 * Shares one Computer instance, whose Registry the program reads and writes.
 */
namespace Xam13H_S.My
{
    internal static class MyProject
    {
        internal static readonly Microsoft.VisualBasic.Devices.Computer Computer = new Microsoft.VisualBasic.Devices.Computer();
    }
}
