/*
 * xUnit tests for LoginRecordDAL, each building a fresh database file so that no test sees
 * another's rows. NewDAL creates the table and seeds accounts in order, and later asserts rely on
 * them getting IDs 1, 2 and 3. The tests cover adding, reading back by ID and by account,
 * updating, deleting, newest-first listing with a where clause, and temp tables on a caller's
 * connection.
 */
using System.Data.SQLite;
using System.IO;
using System.Linq;
using Solredex.CC.LoginModel;
using Solredex.CC.LoginService;
using Xunit;

public class LoginRecordDALTests
{
    static string NewPath()
    {
        // A random folder per call keeps the fixed file name login.db from colliding between
        // tests.
        string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(folder);
        return Path.Combine(folder, "login.db");
    }

    static LoginRecordDAL NewDAL(params string[] accounts)
    {
        LoginRecordDAL dal = new LoginRecordDAL(NewPath());
        dal.CreateTable();
        foreach (string account in accounts)
            dal.Add(new LoginRecord { UserAccount = account, UserName = account.ToUpper() });
        return dal;
    }

    [Fact]
    public void AddReturnsEachNewIDAndGetModelReadsItBack()
    {
        LoginRecordDAL dal = NewDAL();
        int first = dal.Add(new LoginRecord { UserAccount = "alice", PassWord = "pw", UserName = "Alice", LoginStatus = 2, AvatarImageUrl = "a.png", Isrp = true });
        int second = dal.Add(new LoginRecord { UserAccount = "bob" });

        Assert.NotEqual(first, second);
        Assert.Equal("bob", dal.GetModel(second).UserAccount);
        LoginRecord model = dal.GetModel(first);
        Assert.Equal((first, "alice", "pw", "Alice", 2, "a.png", true),
            (model.ID, model.UserAccount, model.PassWord, model.UserName, model.LoginStatus, model.AvatarImageUrl, model.Isrp));
        // An ID that was never issued reads back as null rather than throwing.
        Assert.Null(dal.GetModel(99));
    }

    [Fact]
    public void GetModelByAccountFindsThatLogin()
    {
        LoginRecordDAL dal = NewDAL("alice", "bob");
        Assert.Equal(1, dal.GetModel("alice").ID);
        Assert.Equal(2, dal.GetModel("bob").ID);
        Assert.Null(dal.GetModel("carol"));
    }

    [Fact]
    public void UpdateChangesOnlyItsOwnLogin()
    {
        LoginRecordDAL dal = NewDAL("alice", "bob");
        LoginRecord bob = dal.GetModel(2);
        bob.UserName = "Robert";
        bob.UserAccount = "rob";
        dal.Update(bob);

        Assert.Equal("Robert", dal.GetModel("rob").UserName);
        // After bob is renamed to rob, the old account finds no row, which shows that Update
        // rewrites the account column of the row with that ID.
        Assert.Null(dal.GetModel("bob"));
        Assert.Equal(("alice", "ALICE"), (dal.GetModel(1).UserAccount, dal.GetModel(1).UserName));
    }

    [Fact]
    public void DeleteRemovesTheLogin()
    {
        LoginRecordDAL dal = NewDAL("alice");
        dal.Delete(1);
        Assert.Null(dal.GetModel(1));
    }

    [Fact]
    public void GetListArrayListsNewestFirstAndTakesAWhereClause()
    {
        LoginRecordDAL dal = NewDAL("alice", "bob", "carol");
        Assert.Equal(new[] { 3, 2, 1 }, dal.GetListArray("").Select(m => m.ID));
        // The clause is passed without the WHERE keyword; ID>1 keeps carol and bob, still newest
        // first.
        Assert.Equal(new[] { "carol", "bob" }, dal.GetListArray("ID>1").Select(m => m.UserAccount));
    }

    [Fact]
    public void CreateTemptableMakesTheTableOnTheCallersConnection()
    {
        using (SQLiteConnection connection = new SQLiteConnection("Data Source=" + NewPath()))
        {
            new LoginRecordDAL(NewPath()).CreateTemptable("alice", connection);
            // Temp tables are visible only on the connection that created them, so
            // sqlite_temp_master is queried on that same connection.
            using (SQLiteCommand command = new SQLiteCommand("select name from sqlite_temp_master where type='table'", connection))
                Assert.Equal("tempalice", command.ExecuteScalar());
        }
    }
}
