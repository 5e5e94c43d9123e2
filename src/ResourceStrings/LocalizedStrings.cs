// Stand-in for the program's string table. The real table is hidden from readers of this source
// and is not decoded here: GetString returns a marker, "#" followed by the id, where the program's
// text would stand. It is never empty, since callers measure it, replace with it and use it in
// paths and in a date format. It holds no table of texts.
namespace ResourceStrings
{
    internal static class LocalizedStrings
    {
        internal static string GetString(int id)
        {
            return "#" + id;
        }
    }
}
