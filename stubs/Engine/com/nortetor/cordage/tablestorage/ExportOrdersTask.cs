// Stand-in for the shipping engine (com.nortetor.*): exports orders through an export map to a CSV or XML file or an ODBC table.
using System.IO;
using System.Linq;
using System.Security;
using com.nortetor.cordage.@base;
using com.nortetor.cordage.mapwizard;
using com.nortetor.cordage.odbc;
using com.nortetor.cordage.orders;

namespace com.nortetor.cordage.tablestorage
{
    public class ExportOrdersTask
    {
        private readonly ExportOrderMap _map;
        private readonly long[] _orderIds;
        private readonly string _fileName;
        private volatile bool _cancelled;
        private volatile int _progress;

        public ExportOrdersTask(ExportOrderMap map, long[] orderIds, string fileName)
        {
            _map = map;
            _orderIds = orderIds;
            _fileName = fileName;
        }

        public void cancel() => _cancelled = true;

        /// <summary>How many orders have been taken so far.</summary>
        public int getProgress() => _progress;

        /// <summary>Exports the orders the order buffer holds; returns how many were written.</summary>
        public int run()
        {
            var loader = new BufferLoader(this);
            if (_map.getDestinationType() == RSMap.MapType.ODBC)
            {
                var auth = new OdbcSourceAuth(_map.getDestinationHost(), _map.getDestinationLogin(), _map.getDestinationPassword());
                var source = OdbcSourceFactoryProvider.getInstance().getFactory().createWritableOdbcSource(auth, _map.getDestinationTable());
                try
                {
                    return source.writerOrders(_orderIds.Length, loader, _map, _map.getColumnTags());
                }
                finally
                {
                    source.close();
                }
            }

            var columns = _map.getSequence();
            var xml = _map.getDestinationType() == RSMap.MapType.XML || _map.getDestinationType() == RSMap.MapType.XML_PARTY_PLAN_SOLUTIONS;
            var written = 0;
            using (var writer = new StreamWriter(_fileName))
            {
                var delimiter = _map.getCSVDelimiter() == "tab" ? "\t" : ",";
                if (xml)
                {
                    writer.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                    writer.WriteLine("<Orders>");
                }
                else
                {
                    writer.WriteLine(string.Join(delimiter, columns.Select(Quote)));
                }
                for (var i = 0; i < _orderIds.Length; i++)
                {
                    var order = loader.apply(i);
                    if (order == null)
                    {
                        continue;
                    }
                    if (xml)
                    {
                        writer.WriteLine("  <Order>" + string.Concat(columns.Select(c => "<Field name=\"" + SecurityElement.Escape(c) + "\">" + SecurityElement.Escape(_map.getValue(order, c) ?? "") + "</Field>")) + "</Order>");
                    }
                    else
                    {
                        writer.WriteLine(string.Join(delimiter, columns.Select(c => Quote(_map.getValue(order, c)))));
                    }
                    written++;
                }
                if (xml)
                {
                    writer.WriteLine("</Orders>");
                }
            }
            return written;
        }

        private static string Quote(string value) => "\"" + (value ?? "").Replace("\"", "\"\"") + "\"";

        private class BufferLoader : LoadOrderIdFunction
        {
            private readonly ExportOrdersTask _task;

            public BufferLoader(ExportOrdersTask task)
            {
                _task = task;
            }

            // A cancelled export loads nothing more.
            public Order apply(int id)
            {
                if (_task._cancelled || id < 0 || id >= _task._orderIds.Length)
                {
                    return null;
                }
                _task._progress = id + 1;
                return (BuffersProvider.getInstance().getOrderBuffer() as buffers.OrderBuffer)?.get(_task._orderIds[id]);
            }
        }
    }
}
