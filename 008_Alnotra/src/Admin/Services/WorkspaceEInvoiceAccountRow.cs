using Alnotra.Core.Data.Billing;

namespace Alnotra.Admin.Services;

/// <summary>A §6.1 account row enriched with its workspace and product, for the estate-wide list page.</summary>
public sealed record WorkspaceEInvoiceAccountRow(TenantEInvoiceAccountView Account, string Workspace, string Product);
