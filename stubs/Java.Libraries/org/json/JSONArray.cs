// Stand-in for org.json (org.json): a JSON array read from text; the program reads none of its values, so none are kept.
namespace org.json
{
    /// <summary>
    /// Only checks the syntax: each value is read and dropped; an empty element or a trailing comma
    /// passes.
    /// </summary>
    public class JSONArray
    {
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
                var c = x.nextClean();
                x.back();
                if (c != ',')
                {
                    x.nextValue();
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
    }
}
