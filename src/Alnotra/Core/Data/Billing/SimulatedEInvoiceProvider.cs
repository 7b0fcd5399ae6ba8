/*
 * A class with no state that always reports Name as "Simulated" and IsSimulated as true.
 */
namespace Alnotra.Core.Data.Billing
{
    public sealed class SimulatedEInvoiceProvider
    {
        public string Name => "Simulated";
        public bool IsSimulated => true;
    }
}
