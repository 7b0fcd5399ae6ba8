/*
 * Holds shared JSON options for tenant events that use web defaults: camel-case names and
 * case-insensitive reading.
 */
using System.Text.Json;

namespace Alnotra.Core.Data.Tenancy;

using Alnotra.Core.Data;
using Alnotra.Core.Data.Entities;

public static class TenantEvents
{
    private static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);
}
