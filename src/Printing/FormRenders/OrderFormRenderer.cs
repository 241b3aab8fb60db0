/*
 * Renders an order's printing form by passing the form path, output folder and order to
 * JinjaHtmlForm's custom-printing call.
 */
using com.nortetor.cordage.orders;
using com.nortetor.cordage.printing;
using java.nio.file;

namespace ReadyShipper.Printing.FormRenders
{
	public class OrderFormRenderer : IFormRenderer
    {
        public string Render(Path fileName, Path outputFolder, Order o)
        {
            return JinjaHtmlForm.renderCustomPrinting(fileName, outputFolder, o);
        }
    }
}
