/*
 * Checks the multi-country mobile helper: typed digits plus a dial code become E.164, an E.164
 * string splits back into its own dial code even when that differs from the default passed, a
 * number not valid for its code is refused, and Mask hides the middle digits.
 */
using Alnotra.Core.Common.Validation;

namespace Alnotra.Tests.CoreCommon;

public class MobileNumberTests
{
    [Fact]
    public void Typed_numbers_become_E164_and_split_back()
    {
        Assert.Equal("+919876543210", MobileNumber.Normalise(MobileNumber.Combine("98765 43210", "+91"), "+91"));
        Assert.Equal("+6591234567", MobileNumber.ToE164("+65", "9123-4567"));
        Assert.Equal(("+971", "501234567"), MobileNumber.Parse("+971501234567", "+91"));
        Assert.Null(MobileNumber.Normalise("+91 12345 67890", "+91"));
        Assert.Equal("+44 •••• 0123", MobileNumber.Mask("+447700900123"));
    }
}
