/*
 * Implements the Cordage PythonService interface on top of PythonEngine, creating a new engine for
 * each call and disposing it afterwards. Perform runs a recipe's code against a real order. Test
 * runs an expression against a sample order and returns what the script wrote, or the error
 * message.
 */
using System;
using System.IO;
using System.Text;
using IronPython.Hosting;
using com.nortetor.cordage.plugins.scripting.recipes;
using com.nortetor.cordage.orders;
using PythonService = com.nortetor.cordage.plugins.scripting.recipes.PythonService;

namespace ReadyShipper.Utils.Python
{
  public class IronPythonService : PythonService
  {
    public void Perform(Recipe recipe, Order o)
    {
      using (var engine = new PythonEngine(recipe.getName(), null))
      {
        engine.Execute(recipe.getCode(), o);
      }
    }

    /// <summary>
    /// Script output and errors go to an in-memory stream. On failure the exception message, or a
    /// generic one if the message is blank, is written to the same stream, and the whole stream is
    /// returned as UTF-8 text.
    /// </summary>
    public string Test(string expression)
    {
      var outStream = new MemoryStream();

      using (var engine = new PythonEngine("Test Recipe", outStream))
      {
        try
        {
          engine.TestExpression(expression);
        }
        catch (Exception e)
        {
          e.Log();
          var errorMessage = !string.IsNullOrWhiteSpace(e.Message)
            ? e.Message
            : "Recipe could not be run.";

          var errorBytes = Encoding.UTF8.GetBytes(errorMessage);
          outStream.Write(errorBytes, 0, errorBytes.Length);
          outStream.Flush();
          outStream.Position = 0;
        }

        return Encoding.UTF8.GetString(outStream.ToArray());
      }
    }

    void PythonService.perform(Recipe recipe, Order o)
    {
      Perform(recipe, o);
    }

    string PythonService.test(string expression)
    {
      return Test(expression);
    }
  }
}
