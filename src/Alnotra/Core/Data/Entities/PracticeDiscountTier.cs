namespace Alnotra.Core.Data.Entities;

/// <summary>
/// One step of a practice's client-count discount.
/// The app passes it through from the server and reads none of its columns.
/// </summary>
public class PracticeDiscountTier
{
}
