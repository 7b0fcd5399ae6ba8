using Alnotra.Core.Data.Billing;

namespace Alnotra.Admin.Services;

/// <summary>An account row enriched with its workspace and product, for the estate-wide list page.</summary>
public sealed record WorkspaceEInvoiceAccountRow(TenantEInvoiceAccountView Account, string Workspace, string Product);
