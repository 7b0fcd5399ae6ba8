namespace Alnotra.Partner.Ui.Services;

/// <summary>How a rep was in touch. The order is the order of the chips on the log form.</summary>
public enum InteractionKind : byte
{
    Visit = 1,
    Call = 2,
    WhatsApp = 3,
    Demo = 4,
    Note = 5,
}

/// <summary>
/// What came of an interaction. None is the default, so an interaction logged without one carries
/// no outcome tag on the timeline.
/// </summary>
public enum InteractionOutcome : byte
{
    None = 0,
    Interested = 1,
    CallBack = 2,
    NotNow = 3,
    NotInterested = 4,
    Won = 5,
}

/// <summary>Where a partner sits in the network: a state, a territory inside it, or one city.</summary>
public enum PartnerLevel : byte
{
    State = 1,
    Territory = 2,
    Local = 3,
}

/// <summary>
/// A staff member's way through the firm's checks: the profile to complete, with Alnotra for
/// checks, sent back, active, switched off for a while, and released for good.
/// </summary>
public enum StaffProfileStatus : byte
{
    Profile = 1,
    Submitted = 2,
    ChangesNeeded = 3,
    Active = 4,
    SwitchedOff = 5,
    Released = 6,
}

/// <summary>A showroom demo is the partner's own to show anyone; a prospect demo is made for one
/// business and can be handed over to its owner.</summary>
public enum PartnerDemoKind : byte
{
    Showroom = 1,
    Prospect = 2,
}

public enum PartnerDemoStatus : byte
{
    Active = 1,
    Extended = 2,
    ReadOnly = 3,
    HandoverPending = 4,
}
