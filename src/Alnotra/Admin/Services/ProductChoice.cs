using System.Globalization;

namespace Alnotra.Admin.Services;

/// <summary>
/// One product the messaging pages can be scoped to. A null <see cref="Id"/> is the platform
/// itself; <see cref="Key"/> is the lower-case code the picker posts and the address carries.
/// </summary>
public sealed record ProductChoice(short? Id, string Code, string Name)
{
    public string Key => Code.ToLower(CultureInfo.InvariantCulture);
}
