using Alnotra.Messaging.Entities;

namespace Alnotra.Messaging.Communication;

/// <summary>
/// What resolving a delivery's provider account found. <see cref="Account"/> is the row itself;
/// <see cref="ApiKey"/> is the opened secret, carried alongside rather than set on the entity.
/// <see cref="Refusal"/> says why no usable account was found.
/// </summary>
public sealed record ProviderAccountResolution(ProviderAccount? Account, string? ApiKey, string? Refusal);
