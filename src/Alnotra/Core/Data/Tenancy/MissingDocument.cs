namespace Alnotra.Core.Data.Tenancy;

/// A mandatory document the tenant has not yet supplied.
public sealed record MissingDocument(int TypeId, string Code, string Name);
