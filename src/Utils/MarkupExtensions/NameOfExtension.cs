/*
 * XAML markup extension that returns the Member name as a plain string after checking by
 * reflection that Type has a property or field with exactly that name. A misspelt name therefore
 * fails when the markup loads rather than yielding an unchecked string.
 */
namespace ReadyShipper.Utils.MarkupExtensions
{
  using System;
  using System.Reflection;
  using System.Linq;
  using System.Windows.Markup;

  [ContentProperty("Member")]
  public class NameOfExtension : MarkupExtension
  {
    public Type Type { get; set; }
    public string Member { get; set; }

    public override object ProvideValue(IServiceProvider serviceProvider)
    {
      if (serviceProvider == null)
      {
        throw new ArgumentNullException("serviceProvider");
      }
      // Dotted paths are refused, so only a member declared on or inherited by Type itself can be
      // named.
      if (Type == null || string.IsNullOrEmpty(Member) || Member.Contains("."))
      {
        throw new ArgumentException(
          "Syntax for x:NameOf is Type={x:Type [className]} Member=[propertyName]");
      }

      var prop = Type.GetRuntimeProperties().FirstOrDefault((pi) => pi.Name == Member);
      var field = Type.GetRuntimeFields().FirstOrDefault((fi) => fi.Name == Member);

      if (prop == null && field == null)
      {
        throw new ArgumentException(
          $"No property or field found for {Member} in {Type}");
      }

      return Member;

    }
  }
}
