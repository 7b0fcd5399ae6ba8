/*
 * Immutable positional records carrying retention category input, a resolved retention with
 * platform and tenant figures, and per-table row counts of a run; they compare by value and hold
 * no logic.
 */
using System;
using System.Collections.Generic;
using Alnotra.Core.Common.Enums;
namespace Alnotra.Core.Data.Content;
 /// <summary>
 /// Omitted arguments leave Action as Delete and the basis and minimum fields null.
 /// </summary>
 public sealed record RetentionCategoryInput(string Category,string Name,int Days,RetentionAction Action=RetentionAction.Delete,string? LegalBasis=null,int? MinimumDays=null,string? MinimumBasis=null);
 public sealed record EffectiveRetention(string Category,string Name,short? ProductId,int Days,RetentionAction Action,string Source,int PlatformDays,int? TenantDays,int? MinimumDays,string? TenantReason,string? LegalBasis);
 public sealed record RetentionRunLine(string Category,string Table,int Rows);
 public sealed record ProductRetentionRunInput(Guid? TenantId,bool DryRun,DateTime? StartedAtUtc,DateTime? FinishedAtUtc,IReadOnlyList<RetentionRunLine> Rows,string Key,string? Error=null);
