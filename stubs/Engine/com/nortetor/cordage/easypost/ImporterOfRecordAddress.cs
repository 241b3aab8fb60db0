// Stand-in for the shipping engine (com.nortetor.*): the address of the importer of record on EasyPost customs forms.
namespace com.nortetor.cordage.easypost
{
    public class ImporterOfRecordAddress : com.nortetor.orders.OrderAddress
    {
    }
}
