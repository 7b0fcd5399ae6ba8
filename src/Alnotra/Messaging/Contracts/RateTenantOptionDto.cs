/*
 * Pairs a tenant id with its name; the rate board lists these.
 */
namespace Alnotra.Messaging.Contracts;

public sealed record RateTenantOptionDto(Guid TenantId, string Name);
