/*
 * These tests check how payment link URLs are built, how link tokens are hashed, and which
 * invoices a link may still collect on.
 */
using Alnotra.Core.Common.Enums;
using Alnotra.Core.Data.Billing;
using Alnotra.Core.Data.Entities;

namespace Alnotra.Tests.Data;

public class PayLinkTests
{
    [Fact]
    public void Links_hash_their_token_and_pay_only_open_invoices()
    {
        // Trailing slashes on the base are trimmed before "/pay/" is added. A blank base falls
        // back to DefaultBaseUrl.
        Assert.Equal("https://pay.example/pay/abc", PaymentLinkService.UrlFor("https://pay.example//", "abc"));
        Assert.Equal(PaymentLinkService.DefaultBaseUrl + "/pay/abc", PaymentLinkService.UrlFor("  ", "abc"));

        var h = PaymentLinkService.Hash("tok-123");
        Assert.Matches("^[0-9a-f]{64}$", h);
        // The hash ignores surrounding whitespace but not letter case, and gives 64 lowercase hex
        // digits. The fixed digest for "abc" ties it to one exact algorithm and encoding.
        Assert.Equal(h, PaymentLinkService.Hash("  tok-123\n"));
        Assert.NotEqual(h, PaymentLinkService.Hash("TOK-123"));
        Assert.Equal("ba7816bf8f01cfea414140de5dae2223b00361a396177a9cb410ff61f20015ad", PaymentLinkService.Hash("abc"));

        foreach (var s in new[] { InvoiceStatus.Issued, InvoiceStatus.PartiallyPaid, InvoiceStatus.Overdue })
            Assert.True(PaymentLinkService.IsPayable(new Invoice { Status = s, AmountDue = 1m }), s.ToString());
        // Both conditions must hold: an open status and something still due. An issued invoice
        // with nothing due is not payable.
        Assert.False(PaymentLinkService.IsPayable(new Invoice { Status = InvoiceStatus.Issued, AmountDue = 0m }));
        foreach (var s in new[] { InvoiceStatus.Draft, InvoiceStatus.Paid, InvoiceStatus.Void, InvoiceStatus.WrittenOff })
            Assert.False(PaymentLinkService.IsPayable(new Invoice { Status = s, AmountDue = 100m }), s.ToString());
    }
}
