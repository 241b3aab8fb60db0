// Stand-in for the shipping engine (com.nortetor.*): an automation recipe (a named Python script).
namespace com.nortetor.cordage.plugins.scripting.recipes
{
    public class Recipe
    {
        private readonly string _name;
        private readonly string _code;

        public Recipe(string name, string code)
        {
            _name = name;
            _code = code;
        }

        public string getName() => _name;
        public string getCode() => _code;
    }
}
