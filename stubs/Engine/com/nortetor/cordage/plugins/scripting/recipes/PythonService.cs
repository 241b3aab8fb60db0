// Stand-in for the shipping engine (com.nortetor.*): runs automation recipes (Python); the program implements it.
using com.nortetor.cordage.orders;

namespace com.nortetor.cordage.plugins.scripting.recipes
{
    public interface PythonService
    {
        void perform(Recipe recipe, Order order);

        string test(string expression);
    }
}
