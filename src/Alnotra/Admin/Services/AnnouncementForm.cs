using Alnotra.Core.Common.Enums;
using Alnotra.Core.Data.Entities;

namespace Alnotra.Admin.Services;

/// <summary>
///     The fields it takes to put out an announcement, as the console's form hands them over: everything
///     but the product, the audience kind, the severity and the switches goes in as text.
/// </summary>
public sealed class AnnouncementForm
{
	public string Title { get; set; }

	public string? Body { get; set; }

	public short? ProductId { get; set; }

	public string? Plans { get; set; }

	public string? Tenants { get; set; }

	public string? Roles { get; set; }

	public string? States { get; set; }

	public string? BillingStates { get; set; }

	public string? Starts { get; set; }

	public string? Ends { get; set; }

	/// <summary>
	/// Defaults to Workspaces, the same kind a listed row assumes when none is given.
	/// </summary>
	public AnnouncementAudienceKind AudienceKind { get; set; } = AnnouncementAudienceKind.Workspaces;

	/// <summary>
	/// Left unset, the severity stays Info.
	/// </summary>
	public AnnouncementSeverity Severity { get; set; } = AnnouncementSeverity.Info;

	public bool AlsoSendMessage { get; set; }

	/// <summary>
	/// Defaults to true, so a form that never sets this switch yields a dismissible announcement.
	/// </summary>
	public bool IsDismissible { get; set; } = true;

	public string? Partners { get; set; }

	public string? PartnerRoles { get; set; }

	public string? PartnerTiers { get; set; }

	public string? PartnerTypes { get; set; }

	public string? Kind { get; set; }

	public bool Draft { get; set; }
}
