using Alnotra.Core.Data.Entities;
using Alnotra.Core.Data.Ops;

namespace Alnotra.Core.Data.Ops;

/// <summary>What a probe pass did.</summary>
  public sealed record ProbeRunResult(int Checked, int Failed, int Opened, int Resolved, int Pruned);

/// <summary>One maintenance window to schedule.</summary>
  public sealed record MaintenanceInput(string Title, IReadOnlyList<int> ComponentIds,
                                        DateTime StartsAtUtc, DateTime EndsAtUtc,
                                        string? Text, bool Banner);

/// <summary>What a maintenance pass did.</summary>
  public sealed record MaintenanceRunResult(int Started, int Completed, int Announced, int Messages);

/// <summary>Maintenance windows.</summary>
  public sealed class MaintenanceService
  {
      /// <summary>The code of the template maintenance notices use.</summary>
      public const string TemplateCode = "MaintenanceScheduled";
  }
