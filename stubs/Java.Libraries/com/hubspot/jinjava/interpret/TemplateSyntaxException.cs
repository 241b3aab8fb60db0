// Stand-in for Jinjava (com.hubspot.jinjava.interpret): the exception of a template with a syntax error.
namespace com.hubspot.jinjava.interpret
{
    public class TemplateSyntaxException : java.lang.RuntimeException
    {
        public TemplateSyntaxException(string message) : base(message)
        {
        }
    }
}
