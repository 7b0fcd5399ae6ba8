/*
 * Entity for one named holiday date of a given kind, defaulting to Company, optionally limited to
 * one state.
 */
using System;

namespace Alnotra.Core.Data.Entities;

public class Holiday
{
    public int Id { get; set; }
    public DateOnly HolidayDate { get; set; }
    public string Name { get; set; } = default!;
    public Alnotra.Core.Common.Enums.HolidayKind Kind { get; set; } = Alnotra.Core.Common.Enums.HolidayKind.Company;
    public short? StateId { get; set; } // null = applies to everyone
}
