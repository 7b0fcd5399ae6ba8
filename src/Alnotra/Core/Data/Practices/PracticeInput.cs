/*
 * Holds the details given for a practice in one positional record with value equality.
 */
namespace Alnotra.Core.Data.Practices;

/// <summary>
/// EveryoneSeesEveryClient may be left out, and is then null, the same as the other nullable
/// members.
/// </summary>
public sealed record PracticeInput(
    string Name,
    string Constitution,
    string? Frn,
    string? IcaiMembershipNo,
    string Pan,
    string? Gstin,
    string AddressLine1,
    string? AddressLine2,
    string City,
    short? StateId,
    string PinCode,
    string? LogoUrl,
    string ContactPhone,
    string ContactEmail,
    bool? EveryoneSeesEveryClient = null);
