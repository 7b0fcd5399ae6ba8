using Alnotra.Core.Common.Enums;

namespace Alnotra.Core.Data.Partners;

/// <summary>
/// Application from someone who wants to become a partner.
/// </summary>
public sealed record PartnerApplication(
    string ContactName,
    string FirmName,
    string Mobile,
    string Email,
    string City,
    string Territory,
    PartnerType Type,
    string Experience,
    string Gstin);
