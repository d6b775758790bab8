/// <summary>
/// Holds one static string-to-int dictionary, which stays null until some code assigns it.
/// </summary>
internal class LookupTable {
    internal static System.Collections.Generic.Dictionary<string, int> Entries;
}
