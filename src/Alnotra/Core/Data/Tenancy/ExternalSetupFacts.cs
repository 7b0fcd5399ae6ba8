namespace Alnotra.Core.Data.Tenancy;

/// <summary>
/// What the orchestrator knows about a product's <i>other</i> side: the
/// auth server's sign-in clients, and whether it will reach people.
/// </summary>
public sealed record ExternalSetupFacts(
    int SignInClients,
    int GuestSignInClients,
    bool? MessagingReady = null,
    string? MessagingDetail = null);
