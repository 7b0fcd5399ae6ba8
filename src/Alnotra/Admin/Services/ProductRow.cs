#nullable enable
using Alnotra.Admin.Services;

namespace Alnotra.Admin.Services;

/// <summary>
/// A product tile: its identity, its top-level apex (host, for the <c>link</c> column), and the counts behind it —
/// tenants down the product tree, api clients via the <c>api</c> many-to-many.
/// </summary>
public sealed record ProductRow(short Id, string Code, string Name, string? Domain, bool IsActive, int Tenants, int ApiClients);
