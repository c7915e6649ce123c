// Part of the GdbStorage stand-in (see GdbStore.cs): adapts the file-geodatabase where-clause dialect that the
// project sends to SQLite. Only these forms are translated: POSITION(a IN b), CHAR_LENGTH(x),
// date '<short date>' literals, Instr(1, col, chr(n)) and chr(n).
using System.Globalization;
using System.Text.RegularExpressions;

namespace GdbStorage
{
    public static class GdbSql
    {
        private const string Literal = @"'(?:[^']|'')*'";
        private const string Operand = @"(?:" + Literal + @"|[\w.""\[\]]+(?:\s*\([^()]*\))?)";

        private static readonly Regex Position = new(@"\bPOSITION\s*\(\s*(" + Operand + @")\s+IN\s+(" + Operand + @")\s*\)",
            RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

        private static readonly Regex DateLiteral = new(@"\bdate\s*('(?:[^']|'')*')", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

        private static readonly Regex LiteralOrText = new(Literal + "|[^']+", RegexOptions.CultureInvariant);

        private static readonly (Regex, string)[] Words =
        {
            (new Regex(@"\bCHAR_LENGTH\s*\(", RegexOptions.IgnoreCase), "length("),
            (new Regex(@"\bInstr\s*\(\s*1\s*,", RegexOptions.IgnoreCase), "instr("),
            (new Regex(@"\bchr\s*\(", RegexOptions.IgnoreCase), "char(")
        };

        /// <summary>Returns the where clause in SQLite's dialect.</summary>
        public static string TranslateWhere(string where)
        {
            where = DateLiteral.Replace(where, m => "'" + ParseDate(m.Groups[1].Value) + "'");
            where = Position.Replace(where, m => $"instr({m.Groups[2].Value}, {m.Groups[1].Value})");
            return LiteralOrText.Replace(where, m => m.Value.StartsWith("'")
                ? m.Value
                : Words.Aggregate(m.Value, (text, word) => word.Item1.Replace(text, word.Item2)));
        }

        private static string ParseDate(string literal)
        {
            var text = literal.Substring(1, literal.Length - 2).Replace("''", "'");
            if (!DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out var date) &&
                !DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out date))
                throw new GdbStoreException($"An invalid SQL statement was used: the date literal {literal} cannot be read.");
            return GdbStore.FormatDate(date);
        }
    }
}
