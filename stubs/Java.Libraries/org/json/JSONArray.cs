// Stand-in for org.json (org.json): a JSON array read from text, holding its values in order.
using System.Collections.Generic;

namespace org.json
{
    public class JSONArray
    {
        private readonly List<object> _values = new List<object>();

        internal JSONArray(JSONTokener x)
        {
            if (x.nextClean() != '[')
            {
                throw x.syntaxError("A JSONArray text must start with '['");
            }
            if (x.nextClean() == ']')
            {
                return;
            }
            x.back();
            while (true)
            {
                if (x.nextClean() == ',')
                {
                    x.back();
                    _values.Add(JSONObject.NULL);
                }
                else
                {
                    x.back();
                    _values.Add(x.nextValue());
                }
                switch (x.nextClean())
                {
                    case ',':
                        if (x.nextClean() == ']')
                        {
                            return;
                        }
                        x.back();
                        break;
                    case ']':
                        return;
                    default:
                        throw x.syntaxError("Expected a ',' or ']'");
                }
            }
        }

        public int length()
        {
            return _values.Count;
        }

        /// <summary>The value at the index, or null when the index is out of range.</summary>
        public object opt(int index)
        {
            return index >= 0 && index < _values.Count ? _values[index] : null;
        }
    }
}
