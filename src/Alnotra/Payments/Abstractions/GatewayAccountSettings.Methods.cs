namespace Alnotra.Payments.Abstractions;

public sealed partial record GatewayAccountSettings
{
    /// <summary>
    /// The mandate rails this account offers, from <see cref="MandateMethods"/> in the order given.
    /// Unknown names are dropped; none set, "any", or nothing known left means every rail.
    /// </summary>
    public IReadOnlyList<string> AllowedMethods()
    {
        IReadOnlyList<string> every = [Entities.MandateMethods.Upi, Entities.MandateMethods.EMandate, Entities.MandateMethods.Card];
        var named = Normalised().MandateMethods?.Split(',') ?? [];
        if (named.Contains(Entities.MandateMethods.Any))
            return every;
        var known = named.Where(every.Contains).ToList();
        return known.Count > 0 ? known : every;
    }
}
