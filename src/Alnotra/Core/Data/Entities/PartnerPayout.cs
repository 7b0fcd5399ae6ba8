namespace Alnotra.Core.Data.Entities;

/// <summary>
/// A commission payout to a partner.
/// The app passes it through from the server and reads none of its columns.
/// </summary>
public class PartnerPayout
{
}
