namespace Alnotra.Core.Data.Cases;
using Alnotra.Core.Data.Entities;

/// Inbound enquiry-form payload.
public sealed record FormSubmission(IReadOnlyDictionary<string, string> Values,
                                    string? Origin = null, string? UtmSource = null,
                                    string? UtmMedium = null, string? UtmCampaign = null,
                                    string? LandingPage = null, string? ProductCode = null,
		                                      bool PhoneVerified = false, bool FirstParty = false);

/// Event payload for an accepted submission.
public sealed record FormSubmitted(CaseItem Case, string Message);
