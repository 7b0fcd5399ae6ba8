namespace Alnotra.Core.Data.EndUsers;

/// <summary>
/// Where one end-user one-time code stands.
/// </summary>
public enum EndUserOtpStatus : byte
{
}
