/*
 * Renders a form file for an order into an output folder, returning a string.
 */
using java.nio.file;

using com.nortetor.cordage.orders;

namespace ReadyShipper.Printing.FormRenders
{
    public interface IFormRenderer
    {
        string Render(Path fileName, Path outputFolder, Order o);
    }
}
