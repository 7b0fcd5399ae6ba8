/*
 * Carries a mapping validation outcome: a validity flag plus error and warning messages.
 */
namespace Alnotra.Messaging.Contracts;

public sealed record MappingValidationDto(
 bool IsValid,
 System.Collections.Generic.List<string> Errors,
 System.Collections.Generic.List<string> Warnings);
