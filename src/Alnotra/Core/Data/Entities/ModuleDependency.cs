namespace Alnotra.Core.Data.Entities;

/// <summary>
/// "Attendance requires Users." A module-type can only be ENABLED for a tenant
/// once all its dependencies are enabled too. The dependency graph is small and static,
/// so it's seeded once and read on demand — this is the source of truth the old seeder
/// hardcoded (and never seeded: the <c>Dependencies</c> table it targeted doesn't even
/// exist).
/// </summary>
public class ModuleDependency
{
    public int ModuleId { get; set; }              // the module that needs…
    /// <summary>
    /// Must be enabled before ModuleId. A cycle of dependencies would leave no module in it that
    /// can be enabled first.
    /// </summary>
    public int DependsOnModuleId { get; set; }     // …this one
}
