/*
 * Maps enum values to the wording partners see on screen. Each method is a single switch or
 * conditional with no state. A value without its own case falls back to the enum's own name. Level
 * is the exception: it also accepts null and falls back to the generic "Partner".
 */
using Alnotra.Core.Common.Enums;
using Alnotra.Core.Data.Entities;

namespace Alnotra.Partner.Ui.Services;

/// <summary>Plain-English names for enum values, so a partner never reads <c>PartnerLevel.Local</c>.</summary>
public static  class PartnerNames
{
    /// <summary>
    /// A null level, or any value other than the three listed, reads as plain "Partner".
    /// </summary>
    public static string Level(PartnerLevel? l) => l switch
    {
        PartnerLevel.State => "State partner",
        PartnerLevel.Territory => "Territory partner",
        PartnerLevel.Local => "Local partner",
        _ => "Partner"
    };

    /// <summary>
    /// DemoScheduled is shortened to "Demo". Statuses not listed show their enum name.
    /// </summary>
    public static string Stage(CaseStatus s) => s switch
    {
        CaseStatus.New => "New",
        CaseStatus.Contacted => "Contacted",
        CaseStatus.DemoScheduled => "Demo",
        CaseStatus.InTrial => "In trial",
        CaseStatus.Won => "Won",
        CaseStatus.Lost => "Lost",
        _ => s.ToString()
    };

    /// <summary>
    /// Only WhatsApp is special-cased. Every other kind shows its enum name unchanged.
    /// </summary>
    public static string Kind(InteractionKind k) => k == InteractionKind.WhatsApp ? "WhatsApp" : k.ToString();

    /// <summary>
    /// None renders as a dash, matching the "-" that PartnerPage's date helpers show for missing
    /// values.
    /// </summary>
    public static string Outcome(InteractionOutcome o) => o switch
    {
        InteractionOutcome.None => "-",
        InteractionOutcome.CallBack => "Call back",
        InteractionOutcome.NotNow => "Not now",
        InteractionOutcome.NotInterested => "Not interested",
        _ => o.ToString()
    };

    public static string Staff(StaffProfileStatus s) => s switch
    {
        StaffProfileStatus.Profile => "Profile to complete",
        StaffProfileStatus.Submitted => "With Alnotra for checks",
        StaffProfileStatus.ChangesNeeded => "Changes needed",
        StaffProfileStatus.Active => "Active",
        StaffProfileStatus.SwitchedOff => "Switched off",
        StaffProfileStatus.Released => "Released",
        _ => s.ToString()
    };

    public static string Demo(PartnerDemoStatus s) => s switch
    {
        PartnerDemoStatus.ReadOnly => "Read-only",
        PartnerDemoStatus.HandoverPending => "Handover pending",
        _ => s.ToString()
    };

    /// <summary>
    /// Null means no document is on record and reads "Not uploaded". Superseded shows as
    /// "Replaced".
    /// </summary>
    public static string Doc(PartnerDocumentStatus? s) => s switch
    {
        PartnerDocumentStatus.Pending => "Being checked",
        PartnerDocumentStatus.Verified => "Verified",
        PartnerDocumentStatus.Rejected => "Rejected",
        PartnerDocumentStatus.Superseded => "Replaced",
        null => "Not uploaded",
        _ => s.ToString()
    };
}
