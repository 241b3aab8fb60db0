// Stand-in for the shipping engine (com.nortetor.*): the fields of an order address, as field descriptions.
using com.nortetor.cordage.data;

namespace com.nortetor.orders
{
    public static class OrderAddressFieldDescriptions
    {
        public static readonly FieldDescription nameFirstFieldDescription = new FieldDescription("nameFirst");
        public static readonly FieldDescription nameLastFieldDescription = new FieldDescription("nameLast");
        public static readonly FieldDescription companyFieldDescription = new FieldDescription("company");
        public static readonly FieldDescription addressFieldDescription = new FieldDescription("address1");
        public static readonly FieldDescription addressAptFieldDescription = new FieldDescription("addressApt");
        public static readonly FieldDescription cityFieldDescription = new FieldDescription("city");
        public static readonly FieldDescription stateFieldDescription = new FieldDescription("state");
        public static readonly FieldDescription zipFieldDescription = new FieldDescription("zip");
        public static readonly FieldDescription countryFieldDescription = new FieldDescription("countryString");
        public static readonly FieldDescription phoneFieldDescription = new FieldDescription("phone");
        public static readonly FieldDescription emailFieldDescription = new FieldDescription("email");
    }
}
