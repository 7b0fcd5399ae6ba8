using System;
using System.Collections.Generic;
using Alnotra.Core.Data;
using Alnotra.Core.Data.Entities;

namespace Alnotra.Core.Data.Ops;

/// <summary>
/// Outcome of a hash-chain check: the number of rows verified and, when the
/// chain is broken, the id of the first event at which it stops agreeing.
/// </summary>
/// <param name="Rows">Rows walked.</param>
/// <param name="BrokenEventId">First event id where the chain breaks, or <c>null</c> when intact.</param>
/// <param name="Reason">What failed, or <c>null</c> when intact.</param>
public sealed record GenesisCheck(long Rows, long? BrokenEventId, string? Reason);

/// <summary>
/// Outcome of sealing: how far the recorded chain reaches, and whether it is
/// complete — that is, whether every current row is anchored in a checkpoint.
/// </summary>
/// <param name="Rows">Rows in the chain.</param>
/// <param name="Checkpoints">Signed checkpoints recorded.</param>
/// <param name="Complete">True when every current row is covered by a checkpoint.</param>
/// <param name="Pending">Rows not yet anchored.</param>
public sealed record GenesisSealResult(int Rows, int Checkpoints, bool Complete, long Pending);

/// <summary>One sub-processor on the register.</summary>
/// <param name="Id">Register id.</param>
/// <param name="Name">Processor name.</param>
/// <param name="Purpose">Why they process.</param>
/// <param name="DataCategories">Data categories processed.</param>
/// <param name="Location">Processing location(s).</param>
/// <param name="Website">Reference URL.</param>
/// <param name="ProductId">Narrowed to one product.</param>
/// <param name="Product">Product name for <paramref name="ProductId"/>.</param>
/// <param name="IsActive">Still an engaged sub-processor.</param>
/// <param name="EngagedOn">Engagement date.</param>
/// <param name="SortOrder">Display ordering.</param>
public sealed record SubProcessorRow(int Id, string Name, string Purpose, string DataCategories,
    string? Location, string? Website, short? ProductId, string? Product, bool IsActive,
    DateOnly? EngagedOn, short SortOrder);

/// <summary>
/// One accepted agreement, flattened for the console UI.
/// </summary>
/// <param name="Id">Acceptance row id.</param>
/// <param name="OrganisationId">Organisation that accepted.</param>
/// <param name="Organisation">Its name.</param>
/// <param name="Code">Agreement code.</param>
/// <param name="Version">Version accepted.</param>
/// <param name="AcceptedName">Name the user typed.</param>
/// <param name="AcceptedBy">Role they assert.</param>
/// <param name="AcceptedAtUtc">UTC timestamp.</param>
/// <param name="IpAddress">Client IP, as recorded.</param>
public sealed record DpaRow(Guid Id, Guid OrganisationId, string Organisation, string Code,
    string Version, string? AcceptedName, string? AcceptedBy, DateTime AcceptedAtUtc, string? IpAddress);

/// <summary>
/// Standing for one agreement: the version in force and whether the tenant has
/// accepted it.
/// </summary>
/// <param name="CurrentVersion">Version the platform requires.</param>
/// <param name="Current">Acceptance of that version, or null when not accepted.</param>
/// <param name="History">All acceptances.</param>
public sealed record DpaStatus(string CurrentVersion, DpaAcceptance? Current,
    IReadOnlyList<DpaAcceptance> History);
