/*
 * Declares a public class whose only member, a protected Execute method, does nothing.
 */
namespace Alnotra.Ui;

public class _Imports
{
    protected void Execute() { }
}
