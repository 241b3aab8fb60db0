/*
 * Hosts one IronPython engine and scope for running recipe code against an order. The constructor
 * creates the engine, adds a library search path, optionally redirects output and errors to a
 * stream, then defines a PLATFORM dictionary and runs the base script, all before Execute can be
 * used. Execute makes sure ORDER_FUNCTION exists, runs the code in the shared scope and calls that
 * function with the order. Dispose shuts the runtime down.
 */
using System;
using System.IO;
using System.Text;
using Microsoft.Scripting.Hosting;
using IronPython.Hosting;
using IronPython.Compiler;
using com.nortetor.cordage.@base;
using com.nortetor.cordage.util.dbtypes;
using com.nortetor.cordage.orders;
using com.nortetor.cordage.plugins.scripting.recipes;
using ReadyShipper.App;

namespace ReadyShipper.Utils.Python
{
  public class PythonEngine: IDisposable
  {
    private readonly ScriptEngine _engine;
    private readonly ScriptScope _scope;

    public PythonEngine(string recipeName, Stream outStream)
    {
      _engine = IronPython.Hosting.Python.CreateEngine();

      var paths = _engine.GetSearchPaths();
      paths.Add("\\Lib");
      _engine.SetSearchPaths(paths);

      _scope = _engine.CreateScope();
      // Without a stream, the runtime's default output is kept.
      if (outStream != null)
      {
        _engine.Runtime.IO.SetOutput(outStream, Encoding.UTF8);
        _engine.Runtime.IO.SetErrorOutput(outStream, Encoding.UTF8);
      }

      SetPlatformProperties(recipeName);
      InitializeBaseScript();
    }

    /// <summary>
    /// The recipe name goes inside a triple-quoted Python literal. Backslashes and single quotes
    /// are escaped so the name cannot end the literal early.
    /// </summary>
    private void SetPlatformProperties(string recipeName)
    {
      var sb = new StringBuilder();
      sb.AppendLine("PLATFORM = {")
        .AppendLine($"  'rsx_version': '{ReadyShipperApplication.CurrentVersionString}',")
        .AppendLine($"  'os': '{CoreApplication.getOs()}', ")
        .AppendLine($"  'recipe_name': \'\'\'{recipeName.Replace("\\", "\\\\").Replace("\'", "\\\'")}\'\'\' ")
        .AppendLine("};");

      _engine.Execute(sb.ToString(), _scope);
    }

    /// <summary>
    /// Loads the IronPython and Cordage assemblies into the scope, then runs
    /// PythonScripts.RECIPE_INIT in the same script.
    /// </summary>
    private void InitializeBaseScript()
    {
      var sb = new StringBuilder();
      sb.AppendLine("import clr")
        .AppendLine("clr.AddReference('IronPython')")
        .AppendLine("clr.AddReference('Cordage')")
        .AppendLine(PythonScripts.RECIPE_INIT);

      _engine.Execute(sb.ToString(), _scope);
    }

    public void Execute(string expression, Order order)
    {
      // Code that does not mention ORDER_FUNCTION is treated as a function body. For example,
      // print(order) becomes def ORDER_FUNCTION(order): followed by that line indented four
      // spaces.
      if (!expression.Contains("ORDER_FUNCTION"))
      {
        expression = new StringBuilder()
          .AppendLine("def ORDER_FUNCTION(order):")
          .AppendLine($"    {expression}")
          .ToString();
      }

      var compilerOptions = (PythonCompilerOptions)_engine.GetCompilerOptions();
      // IronPython 3 always divides truly, so 3/2 gives 1.5 rather than 1 in recipe code.
      var src = _engine.CreateScriptSourceFromString(expression);
      var code = src.Compile(compilerOptions);
      code.Execute(_scope);

      // The function is read back from the scope, so code that never binds ORDER_FUNCTION fails
      // here rather than when called.
      if (!_scope.TryGetVariable("ORDER_FUNCTION", out dynamic function))
      {
        throw new InvalidOperationException("Recipe does not expose an ORDER_FUNCTION variable.");
      }

      function(order);
    }

    public void TestExpression(string expression)
    {
      Execute(expression, GenerateTestOrder());
    }

    /// <summary>
    /// Sample order with id 101 and one box of weight 100, holding two items with quantities 2 and
    /// 1.
    /// </summary>
    private Order GenerateTestOrder()
    {
      var o = new Order();
      o.setId("101");
      var b = o.addBox(new OrderBox());
      b.setWeight(DBWeight.of(100));
      var i = b.addBlankItem();
      i.setPartNumber(DBString.of("item101"));
      i.setQuantity(DBInt.of("2"));
      var i2 = b.addBlankItem();
      i2.setPartNumber(DBString.of("item202"));
      i2.setQuantity(DBInt.of("1"));

      return o;
    }

    public void Dispose()
    {
      _engine.Runtime.Shutdown();
    }
  }
}
