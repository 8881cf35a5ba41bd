/*
 * Exercises the Db helpers directly. RunSQLCommands reports success as a bool, and RunSQLGet fills
 * a DataTable from parameterized queries, empty when nothing matches.
 */
using ICU.DAL;
using NUnit.Framework;
using System.Data.SqlClient;

namespace ICU.Tests
{
    public class DbTests : TestBase
    {
        [Test]
        public void RunSQLCommandsIsFalseOnlyForSqlTheServerRejects()
        {
            Assert.That(Db.RunSQLCommands("INSERT INTO CMS_SerialList (SerialNo, CustomerID) VALUES (@sn, @cid);",
                new SqlParameter("@sn", "SN1"), new SqlParameter("@cid", 7)), Is.True);
            // An unknown table comes back as false rather than as an exception escaping the call.
            Assert.That(Db.RunSQLCommands("INSERT INTO CMS_NoSuchTable (Id) VALUES (@id);", new SqlParameter("@id", 1)), Is.False);
        }

        [Test]
        public void RunSQLGetReadsRowsAndAnEmptyTable()
        {
            Insert("CMS_SerialList", new { SerialNo = "SN1", CustomerID = 7 });
            var dt = Db.RunSQLGet("SELECT SerialNo, CustomerID FROM CMS_SerialList WHERE CustomerID=@cid;", new SqlParameter("@cid", 7));
            Assert.That(dt.Rows.Count, Is.EqualTo(1));
            Assert.That(dt.Rows[0]["SerialNo"], Is.EqualTo("SN1"));
            Assert.That(Db.RunSQLGet("SELECT * FROM CMS_SerialList WHERE CustomerID=@cid;", new SqlParameter("@cid", 8)).Rows.Count, Is.EqualTo(0));
        }
    }
}
