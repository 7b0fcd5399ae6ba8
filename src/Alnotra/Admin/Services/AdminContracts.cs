using Alnotra.Payments.Contracts;

namespace Alnotra.Admin.Services;

/// <summary>Display row for a product dropdown.</summary>
public sealed record ProductOption(short Id, string Code, string Name);

/// <summary>A gateway account plus the tenant that owns it.</summary>
public sealed record AccountRow(GatewayAccountView Account, string Owner);

/// <summary>A linked (sub) account plus its workspace and what it inherits from.</summary>
public sealed record LinkedAccountRow(LinkedAccountView Account, string Workspace, string Parent);

/// <summary>Form values for creating/editing a gateway account.</summary>
public sealed class AccountForm
{
    /// <summary>
    /// Nullable so a fresh form has no product picked; when set it holds a ProductOption Id, which
    /// is also a short.
    /// </summary>
    public short? ProductId { get; set; }
    public string Workspace { get; set; }
    /// <summary>Alnotra, Client or Seller — who the route is for.</summary>
    public string Level { get; set; } = "Alnotra";
    /// <summary>
    /// A new form starts as a Razorpay account in Test mode; another provider or live mode must be
    /// chosen explicitly.
    /// </summary>
    public string Provider { get; set; } = "Razorpay";
    public string Mode { get; set; } = "Test";
    public string? DisplayName { get; set; }
    public string? ApiKey { get; set; }
    public string? ApiSecret { get; set; }
    public string? WebhookSecret { get; set; }
    public string? Label { get; set; }
    /// <summary>
    /// True by default, so a saved form asks to become the default account unless unticked.
    /// </summary>
    public bool MakeDefault { get; set; } = true;
    /// <summary>
    /// Null means no commission was entered.
    /// </summary>
    public decimal? CommissionPercent { get; set; }
}

/// <summary>Result of a refund attempt from the admin UI.</summary>
public sealed record RefundOutcome(bool Ok, bool AwaitingApproval, string Message);

/// <summary>An awaiting request, for the tenant's approval list.</summary>
public sealed record PendingRefundApproval(
    Guid RequestId, decimal? Amount, string Summary, Guid RequestedBy,
    string RequestedByName, DateTime RequestedAtUtc, DateTime ExpiresAtUtc);
