using System.Text;

namespace Alnotra.Core.Data.Reference;

/// <summary>
/// Streaming RFC-4180-style reader. Yields one record at a time.
///
/// Handled cases:
///   - quoted fields with embedded commas / newlines
///   - doubled-quote escape ("" -> ")
///   - CRLF and LF line endings
///   - empty trailing fields
///
/// Each record carries the line number where it started so a failure can be traced back to a
/// real location in the source file (multi-line quoted fields advance the line counter too).
/// </summary>
public sealed class CsvReader
{
    private readonly TextReader _reader;
    private int _line = 1;

    public CsvReader(TextReader reader) => _reader = reader;

    /// <summary>Line where the record last returned by Read() started.</summary>
    public int RecordLine { get; set; }

    public List<string>? Read()
    {
        // Returns null at EOF; otherwise the next record's fields.
        var fields = new List<string>();
        var sb = new StringBuilder();
        var inQuotes = false;
        // This separates EOF with nothing read (null) from a final record with no trailing
        // newline. For example, "a,b\n" yields one record, and the next call returns null.
        var any = false;
        RecordLine = _line;

        while (true)
        {
            var ch = _reader.Read();
            if (ch == -1)
            {
                if (!any) return null;
                // A trailing comma before EOF keeps an empty last field, so "a," gives ["a",""].
                fields.Add(sb.ToString());
                return fields;
            }
            any = true;
            var c = (char)ch;

            if (inQuotes)
            {
                if (c == '"')
                {
                    // Inside quotes, a doubled quote becomes one literal quote, and a single quote
                    // closes the quoting.
                    if (_reader.Peek() == '"') { _reader.Read(); sb.Append('"'); }
                    else inQuotes = false;
                    continue;
                }
                // A newline inside a quoted field still advances the counter, so the next record's
                // RecordLine stays correct.
                if (c == '\n') _line++;
                sb.Append(c);
                continue;
            }

            switch (c)
            {
                // A quote opens quoting only at the start of a field. Anywhere else it is kept as
                // a literal character.
                case '"' when sb.Length == 0:
                    inQuotes = true;
                    break;
                case ',':
                    fields.Add(sb.ToString());
                    sb.Clear();
                    break;
                // A CR outside quotes is dropped wherever it appears, while inside quotes it is
                // kept.
                case '\r':
                    // swallow CR; LF handles the break
                    break;
                case '\n':
                    _line++;
                    // A blank line yields a single empty field [""], not null.
                    fields.Add(sb.ToString());
                    return fields;
                default:
                    sb.Append(c);
                    break;
            }
        }
    }
}
