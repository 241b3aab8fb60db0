// Stand-in for the shipping engine (com.nortetor.*): declares the namespace com.nortetor.cordage.templateengine.model, which the program imports.
namespace com.nortetor.cordage.templateengine.model
{
    internal static class TemplateModelNamespace
    {
    }
}
