/*
 * Forwards two console operations to an ops gateway, naming each call by class and method and
 * passing a flag and an argument array.
 */
using Alnotra.Messaging.Contracts;
using Alnotra.Ops.Contracts;

namespace Alnotra.Messaging.Communication;

public sealed class CommunicationConsoleService
{
    private readonly IOpsGateway _gw;
    public CommunicationConsoleService(IOpsGateway gw) => _gw = gw;

    /// <summary>
    /// The call name is built with nameof, so renaming this class or method changes the string the
    /// gateway receives.
    /// </summary>
    public Task<IReadOnlyList<SuppressedAddressDto>> ListSuppressedAddressesAsync(CancellationToken cancellationToken)
        => _gw.CallAsync<IReadOnlyList<SuppressedAddressDto>>(
            nameof(CommunicationConsoleService) + "." + nameof(ListSuppressedAddressesAsync), false,
            Array.Empty<object>(), cancellationToken);

    /// <summary>
    /// Passes true where the listing passes false, and sends the request as the only argument.
    /// </summary>
    public Task<long> ResumeAddressAsync(ResumeAddressRequest request, Guid? recordedByPlatformStaffId, CancellationToken cancellationToken)
        => _gw.CallAsync<long>(
            nameof(CommunicationConsoleService) + "." + nameof(ResumeAddressAsync), true,
            new object[] { request }, cancellationToken);
}
