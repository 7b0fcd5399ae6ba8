/*
 * Loads the signed-in staff member's onboarding record, saves their PAN and address, and uploads
 * verification documents from the camera or the document picker, each action going through
 * ActAsync with reload set.
 */
using Alnotra.Core.Data.Entities;
using Microsoft.AspNetCore.Components;

namespace Alnotra.Partner.Ui.Pages;

/// <summary>The partner's own side of verification: About you, and the documents this
/// firm asks for.</summary>
public partial class MyProfile : PartnerPage
{
    private Services.StaffOnboarding? me;
    private string? pan;
    private string? address;
    /// <summary>
    /// Optional document number per type; GetValueOrDefault sends null for a type with no number
    /// entered.
    /// </summary>
    private readonly Dictionary<PartnerDocumentType, string> numbers = new();

    protected override async Task LoadAsync()
        => me = await Api.StaffMeAsync();

    private Task SaveAsync() => ActAsync(
        () => Api.SaveStaffProfileAsync(pan, address),
        "Saved.", reload: true);

    private async Task UploadAsync(PartnerDocumentType type, bool camera)
    {
        var file = camera
            ? await Device.TakePhotoAsync()
            : await Device.PickDocumentAsync();
        // With no file returned, nothing is uploaded and ActAsync is never called.
        if (file is null) return;

        await ActAsync(async () =>
        {
            // The bytes are stored first, and the returned blob is then attached to the document
            // type in a second call.
            var blob = await Api.UploadAsync(file.FileName, file.ContentType, file.Bytes);
            await Api.UploadStaffDocumentAsync(
                type, blob, numbers.GetValueOrDefault(type));
        }, "Uploaded.", reload: true);
    }
}
