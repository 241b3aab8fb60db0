using System;

namespace ReadyShipper.Model.Filters
{
    /// <summary>
    /// Order query with the order-date range; bounds are sent in UTC, and a null bound is removed.
    /// </summary>
    public class ReadyCloudOrderFilter : ReadyCloudFilter
    {
        public ReadyCloudOrderFilter PutOrderedAtGte(DateTime? value)
        {
            Put("ordered_at__gte", ToQueryValue(value));
            return this;
        }

        public ReadyCloudOrderFilter PutOrderedAtLte(DateTime? value)
        {
            Put("ordered_at__lte", ToQueryValue(value));
            return this;
        }

        private static string ToQueryValue(DateTime? value)
        {
            return value?.ToUniversalTime().ToString("yyyy-MM-dd'T'HH:mm:ss'Z'");
        }
    }
}
