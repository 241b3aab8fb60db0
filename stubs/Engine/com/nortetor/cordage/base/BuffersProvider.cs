// Stand-in for the shipping engine (com.nortetor.*): holds the program's order, product and packaging buffers for the engine.
namespace com.nortetor.cordage.@base
{
    public sealed class BuffersProvider
    {
        private static readonly BuffersProvider instance = new BuffersProvider();

        private object orderBuffer;
        private object productBuffer;
        private object packagingBuffer;

        private BuffersProvider()
        {
        }

        public static BuffersProvider getInstance() => instance;

        public object getOrderBuffer() => orderBuffer;
        public void setOrderBuffer(object value) => orderBuffer = value;
        public object getProductBuffer() => productBuffer;
        public void setProductBuffer(object value) => productBuffer = value;
        public object getPackagingBuffer() => packagingBuffer;
        public void setPackagingBuffer(object value) => packagingBuffer = value;
    }
}
