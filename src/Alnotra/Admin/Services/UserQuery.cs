/*
 * Optional text, type and status filters, with paging defaults of page 1 and size 25.
 */
using Alnotra.Core.Common.Enums;

namespace Alnotra.Admin.Services;

public sealed record UserQuery(string? Q = null, UserType? Type = null, UserStatus? Status = null, int Page = 1, int PageSize = 25);
