namespace Alnotra.Admin.Services;

/// <summary>One organisation that has credit: its name, its balance, and how many grants it has.</summary>
public sealed record CreditOrgRow(Guid OrganisationId, string Code, string Name, decimal Balance, int Credits);
