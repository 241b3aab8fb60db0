// Stand-in for org.json (org.json): reads JSON values from text.
using System.Globalization;
using System.Text;

namespace org.json
{
    public class JSONTokener
    {
        private readonly string _text;
        private int _index;

        public JSONTokener(string text)
        {
            _text = text ?? throw new java.lang.NullPointerException();
        }

        /// <summary>The next character that is not white space, or '\0' at the end.</summary>
        internal char nextClean()
        {
            while (_index < _text.Length)
            {
                var c = _text[_index++];
                // org.json skips every character up to the space, control characters included, and
                // nothing above it; char.IsWhiteSpace here also skips Unicode spaces such as
                // U+00A0 but returns most control characters.
                if (!char.IsWhiteSpace(c))
                {
                    return c;
                }
            }
            return '\0';
        }

        internal void back()
        {
            // org.json throws JSONException when stepping back twice in a row or before the start;
            // here the index just moves back.
            _index--;
        }

        internal JSONException syntaxError(string message)
        {
            return new JSONException(message + " at " + _index);
        }

        /// <summary>
        /// The next value: a JSONObject, a JSONArray, a string, a java.lang.Boolean, a
        /// java.lang.Integer, a java.lang.Long, a java.math.BigDecimal or JSONObject.NULL.
        /// </summary>
        internal object nextValue()
        {
            var c = nextClean();
            switch (c)
            {
                case '"':
                case '\'':
                    return nextString(c);
                case '{':
                    back();
                    return new JSONObject(this);
                case '[':
                    back();
                    return new JSONArray(this);
                case '\0':
                    throw syntaxError("Missing value");
            }
            var start = _index - 1;
            while (c >= ' ' && ",:]}/\\\"[{;=#".IndexOf(c) < 0)
            {
                c = _index < _text.Length ? _text[_index++] : '\0';
            }
            if (c != '\0')
            {
                back();
            }
            var word = _text.Substring(start, _index - start).Trim();
            if (word.Length == 0)
            {
                throw syntaxError("Missing value");
            }
            return stringToValue(word);
        }

        private static object stringToValue(string word)
        {
            switch (word.ToLowerInvariant())
            {
                case "true":
                    return java.lang.Boolean.TRUE;
                case "false":
                    return java.lang.Boolean.FALSE;
                case "null":
                    return JSONObject.NULL;
            }
            // org.json reads a number only from a word starting with a digit or '-', so "+5" stays
            // a string there but becomes Integer 5 here.
            if (long.TryParse(word, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out var whole))
            {
                return whole >= int.MinValue && whole <= int.MaxValue ? (object)java.lang.Integer.valueOf((int)whole) : java.lang.Long.valueOf(whole);
            }
            if (decimal.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out _))
            {
                return new java.math.BigDecimal(word);
            }
            return word;
        }

        private string nextString(char quote)
        {
            var text = new StringBuilder();
            while (true)
            {
                if (_index >= _text.Length)
                {
                    throw syntaxError("Unterminated string");
                }
                var c = _text[_index++];
                if (c == quote)
                {
                    return text.ToString();
                }
                if (c == '\n' || c == '\r')
                {
                    throw syntaxError("Unterminated string");
                }
                if (c != '\\')
                {
                    text.Append(c);
                    continue;
                }
                if (_index >= _text.Length)
                {
                    throw syntaxError("Unterminated string");
                }
                c = _text[_index++];
                switch (c)
                {
                    case 'b': text.Append('\b'); break;
                    case 't': text.Append('\t'); break;
                    case 'n': text.Append('\n'); break;
                    case 'f': text.Append('\f'); break;
                    case 'r': text.Append('\r'); break;
                    case 'u':
                        if (_index + 4 > _text.Length
                            || !int.TryParse(_text.Substring(_index, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var code))
                        {
                            throw syntaxError("Illegal escape.");
                        }
                        text.Append((char)code);
                        _index += 4;
                        break;
                    case '"':
                    case '\'':
                    case '\\':
                    case '/':
                        text.Append(c);
                        break;
                    default:
                        throw syntaxError("Illegal escape.");
                }
            }
        }
    }
}
