using Alnotra.Messaging.Communication;
using Alnotra.Messaging.Contracts;

namespace Alnotra.Admin.Services;

/// <summary>
/// Whether a product's channels can send: its gateway account, the SMTP account and the sender
/// identities on record, with what still stands in the way, in operator language.
/// </summary>
public sealed record ReadinessView(
    PlatformGatewayAccountDto Gateway,
    SmtpAccountDto Smtp,
    IReadOnlyList<SenderIdentityDto> Senders,
    IReadOnlyList<string> Blockers);

/// <summary>
/// The (tenant, product) rule set with the rule form's pickers: the active templates a rule may
/// point at and the event codes it may answer.
/// </summary>
public sealed record RulesView(
    IReadOnlyList<EventTemplateMappingDto> Rules,
    IReadOnlyList<RegistryTemplateDto> Templates,
    IReadOnlyList<string> Events);

/// <summary>
/// One non-withdrawn template's sender metadata — the sender id, WhatsApp number or From
/// address it goes out under — and whether it is ready to send; Problem is null when it is.
/// </summary>
public sealed record SenderRow(
    int ProviderTemplateId,
    string Channel,
    string TemplateName,
    string? LanguageCode,
    string CategoryCode,
    string AccountName,
    string? Sender,
    bool Ready,
    string? Problem);
