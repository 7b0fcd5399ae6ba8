/*
 * Holds one page of items with its page number, size and overall count.
 */
namespace Alnotra.Messaging.Abstractions;

public class PagedResult<T>
{
    /// <summary>
    /// Defaults mean page 1 of 20; nothing here checks ranges.
    /// </summary>
    public int PageNumber { get; set; } = 1;

    public int PageSize { get; set; } = 20;

    public int TotalCount { get; set; }

    public IReadOnlyList<T> Items { get; set; }
}
