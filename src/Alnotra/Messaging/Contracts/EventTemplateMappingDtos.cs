/*
 * Declares two immutable positional records for a mapping from an event code and channel to a
 * provider template, one for reading and one for saving.
 */
using System;

namespace Alnotra.Messaging.Contracts;

/// <summary>
/// Read shape. Unlike the save shape, it also carries TenantName, TemplateName, LanguageCode and
/// ValidationError, and the trailing parameters default to null or false when omitted.
/// </summary>
public sealed record EventTemplateMappingDto(
    int EventTemplateMappingId,
    Guid? TenantId,
    string? TenantName,
    string EventCode,
    string Channel,
    int ProviderTemplateId,
    string TemplateName,
    string LanguageCode,
    string? ParameterMapJson,
    string? ButtonParameterMapJson,
    string? HeaderTextToken,
    int? HeaderMediaAssetId,
    string? HeaderMediaLinkToken,
    bool IsActive,
    string? ValidationError,
    short? ProductId = null,
    string? MappingLanguage = null,
    Guid? HeaderMediaFileId = null,
    string? HeaderMediaUrl = null,
    bool RequireAllTokens = false);

/// <summary>
/// Save shape. EventTemplateMappingId and RequireAllTokens are nullable here, so a caller may leave
/// them unset.
/// </summary>
public sealed record SaveEventTemplateMappingRequest(
    int? EventTemplateMappingId,
    Guid? TenantId,
    string EventCode,
    string Channel,
    int ProviderTemplateId,
    string? ParameterMapJson,
    string? ButtonParameterMapJson,
    string? HeaderTextToken,
    int? HeaderMediaAssetId,
    string? HeaderMediaLinkToken,
    bool IsActive,
    short? ProductId = null,
    string? MappingLanguage = null,
    Guid? HeaderMediaFileId = null,
    string? HeaderMediaUrl = null,
    bool? RequireAllTokens = null);
