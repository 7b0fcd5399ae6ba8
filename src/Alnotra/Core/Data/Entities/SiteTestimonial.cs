namespace Alnotra.Core.Data.Entities;

/// <summary>
/// A customer testimonial a site shows.
/// The app passes it through from the server and reads none of its columns.
/// </summary>
public class SiteTestimonial
{
}
