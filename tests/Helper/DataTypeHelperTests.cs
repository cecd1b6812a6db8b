/*
 * Exercises DataTypeHelper's generic Convert for scalars, enums, booleans and nullables with
 * fallback defaults, the DataSet round trip through an intermediate form, IP address parsing and
 * formatting, and the seconds-since-epoch DateTime encoding. Each test calls the static helpers
 * directly and shares no state with the others.
 */
using System;
using System.Data;
using System.Net;
using CYLETOR.Ants.App.Helper;
using Xunit;

namespace CYLETOR.Ants.App.Tests.Helper
{
    public class DataTypeHelperTests
    {
        [Fact]
        public void ConvertParsesValuesAndFallsBackToDefault()
        {
            var id = Guid.NewGuid();
            Assert.Equal(12, DataTypeHelper.Convert<int>("12"));
            Assert.Equal(id, DataTypeHelper.Convert<Guid>(id.ToString()));
            Assert.Equal(DayOfWeek.Friday, DataTypeHelper.Convert<DayOfWeek>("Friday"));
            Assert.Equal(DayOfWeek.Friday, DataTypeHelper.Convert<DayOfWeek>(DayOfWeek.Friday));
            // Enums convert to their underlying number and to their name, and a successful
            // conversion ignores the supplied default: Friday with default 7 still yields 5.
            Assert.Equal(5, DataTypeHelper.Convert<int>(DayOfWeek.Friday));
            Assert.Equal("Friday", DataTypeHelper.Convert<string>(DayOfWeek.Friday));
            Assert.Equal(5, DataTypeHelper.Convert<int>(DayOfWeek.Friday, 7));
            // "1" and "0" count as booleans alongside "True", and the default true on the "0" case
            // goes unused because the parse succeeds.
            Assert.True(DataTypeHelper.Convert<bool>("1"));
            Assert.False(DataTypeHelper.Convert<bool>("0", true));
            Assert.True(DataTypeHelper.Convert<bool>("True"));
            Assert.Equal(5, DataTypeHelper.Convert<int?>("5"));

            // Null stays null for a nullable target, while DBNull and unparseable text fall back
            // to the default argument, or to default(T) when none is given, such as 0 for int and
            // Guid.Empty for Guid.
            Assert.Null(DataTypeHelper.Convert<int?>(null));
            Assert.Equal(0, DataTypeHelper.Convert<int>(DBNull.Value));
            Assert.Equal(7, DataTypeHelper.Convert<int>(DBNull.Value, 7));
            Assert.Equal(0, DataTypeHelper.Convert<int>("abc"));
            Assert.Equal(7, DataTypeHelper.Convert<int>("abc", 7));
            Assert.Equal(Guid.Empty, DataTypeHelper.Convert<Guid>("not a guid"));
        }

        [Fact]
        public void DataSetTravelsAsBytes()
        {
            // Typed columns, one full row, one row that is null after its key, and a table with a
            // schema but no rows, so the round trip must keep column types, DBNull cells and empty
            // tables.
            var ds = new DataSet("Dictionary");
            var nodes = ds.Tables.Add("Nodes");
            nodes.Columns.Add("ID", typeof(Guid));
            nodes.Columns.Add("Number", typeof(int));
            nodes.Columns.Add("Name", typeof(string));
            nodes.Columns.Add("Installed", typeof(DateTime));
            var id = Guid.NewGuid();
            var installed = new DateTime(2020, 5, 6, 7, 8, 9);
            nodes.Rows.Add(id, 3, "Gate", installed);
            nodes.Rows.Add(Guid.NewGuid(), DBNull.Value, DBNull.Value, DBNull.Value);
            var empty = ds.Tables.Add("Empty");
            empty.Columns.Add("Value", typeof(double));

            // The inner Convert produces the serialized form and the outer one rebuilds a DataSet
            // from it.
            DataSet back = DataTypeHelper.Convert(DataTypeHelper.Convert(ds));

            Assert.Equal(2, back.Tables.Count);
            var nodesBack = back.Tables["Nodes"];
            Assert.Equal(typeof(Guid), nodesBack.Columns["ID"].DataType);
            Assert.Equal(typeof(int), nodesBack.Columns["Number"].DataType);
            Assert.Equal(typeof(DateTime), nodesBack.Columns["Installed"].DataType);
            Assert.Equal(2, nodesBack.Rows.Count);
            Assert.Equal(id, nodesBack.Rows[0]["ID"]);
            Assert.Equal(3, nodesBack.Rows[0]["Number"]);
            Assert.Equal("Gate", nodesBack.Rows[0]["Name"]);
            Assert.Equal(installed, nodesBack.Rows[0]["Installed"]);
            Assert.Equal(DBNull.Value, nodesBack.Rows[1]["Number"]);
            Assert.Equal(DBNull.Value, nodesBack.Rows[1]["Name"]);
            Assert.Empty(back.Tables["Empty"].Rows);
            Assert.Equal(typeof(double), back.Tables["Empty"].Columns["Value"].DataType);
        }

        [Fact]
        public void IpAddressesParseAndMalformedOnesGiveNull()
        {
            Assert.Equal(IPAddress.Parse("127.0.0.11"), DataTypeHelper.String2IP("127.0.0.11"));
            // 300 lies outside an octet's 0 to 255 range, so parsing fails and yields null rather
            // than throwing.
            Assert.Null(DataTypeHelper.String2IP("127.0.0.300"));
            Assert.Null(DataTypeHelper.String2IP("127.0.x.1"));
            Assert.Null(DataTypeHelper.String2IP(""));

            // A bad entry keeps its slot as null so positions match the input; IPAddressToString
            // then leaves the nulls out, giving two strings from three slots.
            var ips = DataTypeHelper.String2IPs("127.0.0.1;bad;127.0.0.2", ';');
            Assert.Equal(3, ips.Length);
            Assert.Null(ips[1]);
            Assert.Empty(DataTypeHelper.String2IPs(null, ';'));
            Assert.Equal(new[] { "127.0.0.1", "127.0.0.2" }, DataTypeHelper.IPAddressToString(ips));
        }

        [Fact]
        public void DateTimeTravelsAsSecondsSinceEpoch()
        {
            // The UTC epoch expressed in local time, so the helper's zero point lines up with
            // local clock values.
            var epoch = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
            // One day is 86400 seconds; the extra 300 ms are dropped, leaving a whole number.
            Assert.Equal(86400d, DataTypeHelper.DateTimeToInt(epoch.AddDays(1).AddMilliseconds(300)));

            var when = new DateTime(2024, 2, 29, 13, 14, 15);
            // A whole-second local time survives the encode and decode unchanged.
            Assert.Equal(when, DataTypeHelper.GetGMTDateTime(DataTypeHelper.DateTimeToInt(when)));
        }
    }
}
