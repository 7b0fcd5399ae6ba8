/*
 * Shows one customer, found by the organisation id in the route, with that organisation's
 * interaction timeline. Both are loaded through PartnerPage's load cycle.
 */
using System.Collections.Generic;
using System.Linq;
using Alnotra.Partner.Ui.Services;
using Microsoft.AspNetCore.Components;

namespace Alnotra.Partner.Ui.Pages;

[Route("/customers/{OrganisationId:guid}")]
public partial class CustomerDetail : PartnerPage
{
    [Parameter]
    public Guid OrganisationId { get; set; }

    CustomerCard? card;

    List<InteractionRow> timeline = [];

    protected override async Task LoadAsync()
    {
        var cards = await Api.CustomersAsync();
        // This is null when the id is not in the returned customer list.
        card = cards.FirstOrDefault(c => c.OrganisationId == OrganisationId);

        // A customer that is not theirs has no history to show either.
        timeline = card is null ? [] : await Api.TimelineAsync(null, OrganisationId);
    }
}
