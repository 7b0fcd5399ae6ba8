using Alnotra.Core.Common.Enums;

namespace Alnotra.Console.Services;

/// <summary>The organisation identity an operative edits on the Organisation page.</summary>
public sealed class OrganisationForm
{
    /// <summary>The statutory name. Required.</summary>
    public string? LegalName { get; set; }

    /// <summary>The optional display name; blank clears it.</summary>
    public string? TradeName { get; set; }

    /// <summary>The statutory constitution. Required.</summary>
    public ConstitutionType? Constitution { get; set; }

    /// <summary>The statutory GSTIN; blank clears it.</summary>
    public string? Gstin { get; set; }

    /// <summary>The statutory PAN; blank clears it.</summary>
    public string? Pan { get; set; }

    /// <summary>The operative contact email; blank clears it.</summary>
    public string? Email { get; set; }

    /// <summary>The operative contact phone; blank clears it.</summary>
    public string? Phone { get; set; }

    /// <summary>The first line of the registered address.</summary>
    public string? AddressLine1 { get; set; }

    /// <summary>The second line of the registered address.</summary>
    public string? AddressLine2 { get; set; }

    /// <summary>The city of the registered address — a directory id.</summary>
    public int? CityId { get; set; }

    /// <summary>The state or province of the registered address — a directory id.</summary>
    public short? StateId { get; set; }

    /// <summary>The postal code of the registered address.</summary>
    public string? PinCode { get; set; }
}
