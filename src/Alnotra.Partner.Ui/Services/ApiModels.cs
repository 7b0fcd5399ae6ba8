namespace Alnotra.Partner.Ui.Services;

/// <summary>A set of decks the device is entitled to see, plus what it must do about the
/// ones it already holds.</summary>
public sealed record DeckSync(
    bool Allowed,
    string? Refusal,
    IReadOnlyList<DeviceDeck> Decks,
    IReadOnlyList<int> Wipe,
    string WatermarkName,
    string StaffCode,
    int LeaseDays);

/// <summary>One deck on the device, with what the demo screen needs to present it.</summary>
public sealed record DeviceDeck(
    int DeckId,
    int VersionId,
    string Title,
    string Product,
    string Language,
    short Pages,
    bool AllowCasting,
    DateTime LeaseUntilUtc,
    short? ProductId = null);

/// <summary>A price line: plan, amount and billing cycle.</summary>
public sealed record PriceLine(string Plan, decimal Amount, string Cycle);

/// <summary>How many seconds a slide stays on screen.</summary>
public sealed record SlideSeconds(short PageNo, int Seconds);

/// <summary>The key for one deck version, and its talk track.</summary>
public sealed record DeckKey(
    int VersionId,
    string KeyBase64,
    DateTime LeaseUntilUtc,
    IReadOnlyList<DeckKeyPage> Pages);

/// <summary>One page of a deck: what to say to a customer, and whether the page carries a price.</summary>
public sealed record DeckKeyPage(
    short PageNo,
    string TalkTrack,
    bool IsPriceSlide);
