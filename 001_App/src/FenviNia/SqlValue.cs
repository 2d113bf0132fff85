/*
 * Pairs a name with a value whose surrounding single quotes are stripped on construction.
 */
namespace FenviNia {
    
    
    internal class SqlValue {
        
        internal string Name;
        
        internal string Value;
        
        internal SqlValue(string name, string value) {
            this.Name = name;
            this.Value = SqlValue.TrimQuotes(value);
        }
        
        /// <summary>
        /// The trailing and leading quotes are removed independently for texts of two or more
        /// characters: 'abc' and 'abc both give abc, '' gives an empty string, and a lone ' stays
        /// unchanged.
        /// </summary>
        internal static string TrimQuotes(string text) {
            if ((text.Length >= 2)) {
                if ((text.Substring((text.Length - 1), 1) == "\'")) {
                    text = text.Remove((text.Length - 1));
                }
                if ((text.Substring(0, 1) == "\'")) {
                    text = text.Remove(0, 1);
                }
            }
            return text;
        }
    }
}
