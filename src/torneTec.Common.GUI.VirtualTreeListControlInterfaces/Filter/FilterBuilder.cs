/*
 * Turns a filter expression into a predicate by walking it recursively. A chain becomes the AND of
 * its built members, and each leaf becomes a wildcard match on one column's value. The regex is
 * compiled once when the predicate is built, not once per item.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace torneTec.Common.GUI.VirtualTreeListControlInterfaces.Filter
{
    /// <summary>
    /// Turns filter and search expressions into predicates on the items.
    /// </summary>
    public static class FilterBuilder
    {
        public static Predicate<T> BuildPredicate<T>(MyExpression<T> expression)
        {
            switch (expression)
            {
                case PredicateChain<T> chain:
                    var predicates = chain.Expressions.Select(BuildPredicate).ToArray();
                    // An empty chain has no predicates, so All returns true and every item passes.
                    return item => predicates.All(p => p(item));
                case MyPredicate<T> predicate:
                    return BuildLike(predicate);
                default:
                    // Any other expression type, or a null expression, throws here.
                    throw new NotSupportedException($"Unknown filter expression {expression?.GetType().Name}.");
            }
        }

        /// <summary>
        /// A column that does not show text is matched by its value's text; an empty value never
        /// matches.
        /// </summary>
        private static Predicate<T> BuildLike<T>(MyPredicate<T> predicate)
        {
            // Escaping first makes every character literal; then the escaped * and ? become .* and
            // ., so "a*b?" yields a.*b.
            var pattern = Regex.Escape(predicate.Value ?? string.Empty).Replace(@"\*", ".*").Replace(@"\?", ".");
            var options = predicate.CaseSensitive ? RegexOptions.None : RegexOptions.IgnoreCase | RegexOptions.CultureInvariant;
            // Without the ^ anchor the pattern may match anywhere in the text; neither case adds
            // an end anchor.
            var regex = new Regex(predicate.UseStartsWith ? "^" + pattern : pattern, options);
            var column = predicate.Column;
            return item =>
            {
                var text = Convert.ToString(column.GetValue(item), CultureInfo.CurrentCulture);
                return !string.IsNullOrEmpty(text) && regex.IsMatch(text);
            };
        }
    }
}
