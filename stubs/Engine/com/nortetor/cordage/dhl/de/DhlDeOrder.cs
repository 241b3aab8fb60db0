// Stand-in for the shipping engine (com.nortetor.*): the Deutsche Post DHL options of an order, as field descriptions.
using com.nortetor.cordage.data;

namespace com.nortetor.cordage.dhl.de
{
    public class DhlDeOrder
    {
        private static readonly FieldDescription customsDeclarable = new FieldDescription("customsDeclarable");

        public static FieldDescription getCustomsDeclarableFieldDescription() => customsDeclarable;
    }
}
