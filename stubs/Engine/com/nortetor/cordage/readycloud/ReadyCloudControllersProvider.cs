// Stand-in for the shipping engine (com.nortetor.*): holds the order and packaging controllers the program hands the engine (singleton).
using com.nortetor.cordage.readycloud.controllers;

namespace com.nortetor.cordage.readycloud
{
    public class ReadyCloudControllersProvider
    {
        private static readonly ReadyCloudControllersProvider Instance = new ReadyCloudControllersProvider();

        private OrderController _orderController;
        private PackagingController _packagingController;

        public static ReadyCloudControllersProvider getInstance() => Instance;

        public OrderController getOrderController() => _orderController;
        public void setOrderController(OrderController controller) => _orderController = controller;
        public PackagingController getPackagingController() => _packagingController;
        public void setPackagingController(PackagingController controller) => _packagingController = controller;
    }
}
