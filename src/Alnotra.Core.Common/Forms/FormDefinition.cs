using System.Collections.Generic;

namespace Alnotra.Core.Common.Forms;

/// <summary>
/// The resolved, admin-configured enquiry form that the public form page renders.
/// </summary>
/// <param name="BrandColour">The per-form brand accent colour.</param>
/// <param name="Limits">Per-list picker sizing and other numeric limits, keyed by name.</param>
public sealed record FormDefinition(
    string Code,
    string ProductCode,
    string ProductName,
    string BrandColour,                     // configurable (hex)
    IReadOnlyList<FormOption> Kinds,        // configurable: order, labels and codes
    string DefaultKind,                     // configurable: the pre-selected kind
    IReadOnlyList<FormOption> Products,
    IReadOnlyList<FormOption> BusinessTypes,
    string SizeLabel,                       // one label, reused for whichever size field applies
    int SizeMax,
    IReadOnlyList<FormOption> PartnerTypes,
    IReadOnlyList<FormOption> SellProducts,
    IReadOnlyList<FormOption> VendorOffers,
    IReadOnlyList<FormOption> BestTimes,
    IReadOnlyList<FormCountry> Countries,
    IReadOnlyList<FormOption> States,
    string ConsentText,
    string ConsentVersion,
    string PrivacyUrl,
    string ThankYouText,
    FormCaptcha Captcha,
    FormChannels Channels,
    bool OtpPaused,
    IReadOnlyDictionary<string, string> Messages,
    IReadOnlyDictionary<string, int> Limits);
