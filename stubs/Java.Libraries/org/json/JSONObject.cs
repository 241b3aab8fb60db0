// Stand-in for org.json (org.json): a JSON object read from text; the program reads none of its values, so only the keys are kept (a key may not come twice).
using System.Collections.Generic;

namespace org.json
{
    public class JSONObject
    {
        /// <summary>The JSON null value.</summary>
        public static readonly object NULL = new JsonNull();

        private readonly HashSet<string> _keys = new HashSet<string>();

        public JSONObject(JSONTokener x)
        {
            if (x.nextClean() != '{')
            {
                throw x.syntaxError("A JSONObject text must begin with '{'");
            }
            while (true)
            {
                var c = x.nextClean();
                switch (c)
                {
                    case '\0':
                        throw x.syntaxError("A JSONObject text must end with '}'");
                    case '}':
                        return;
                }
                x.back();
                var key = x.nextValue().ToString();
                if (x.nextClean() != ':')
                {
                    throw x.syntaxError("Expected a ':' after a key");
                }
                if (!_keys.Add(key))
                {
                    throw x.syntaxError("Duplicate key \"" + key + "\"");
                }
                // org.json stores this value under the key; the stub reads it and drops it.
                x.nextValue();
                switch (x.nextClean())
                {
                    case ';':
                    case ',':
                        if (x.nextClean() == '}')
                        {
                            return;
                        }
                        x.back();
                        break;
                    case '}':
                        return;
                    default:
                        throw x.syntaxError("Expected a ',' or '}'");
                }
            }
        }

        private sealed class JsonNull
        {
            public override bool Equals(object obj)
            {
                return obj == null || obj == this;
            }

            public override int GetHashCode()
            {
                return 0;
            }

            public override string ToString()
            {
                return "null";
            }
        }
    }
}
