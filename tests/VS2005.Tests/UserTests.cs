/*
 * Runs the User business class against a database server started in process for the test class.
 * The fixture points the VS2005 connection string at that server, and the tests create, read,
 * list, update and remove users through it. The last test breaks the connection string on purpose
 * and restores it afterward.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;
using System.IO;
using VS2005.Components;
using Xunit;
using User = VS2005.Business.User;

public sealed class ServerFixture : IDisposable
{
    readonly SqlServer.TdsServer server = new SqlServer.TdsServer();
    /// <summary>
    /// A fresh folder for each fixture, so each run starts without earlier data.
    /// </summary>
    readonly string data = Path.Combine(Path.GetTempPath(), "vs2005-" + Guid.NewGuid().ToString("N"));

    public ServerFixture()
    {
        // The data folder is set before the server starts.
        SqlEngine.Database.DataFolder = data;
        server.Start(0);
        // Built from the port the server reports after Start(0), then written into the
        // configuration setting the data layer reads.
        ConnectionString = "Data Source=127.0.0.1," + server.Port + ";Initial Catalog=VS2005;User ID=sa;Password=sa";
    }

    /// <summary>The setting the DAL reads (Mono lets a running program change it).</summary>
    public static string ConnectionString
    {
        get { return ConfigurationManager.ConnectionStrings["VS2005"].ConnectionString; }
        set { ConfigurationManager.ConnectionStrings["VS2005"].ConnectionString = value; }
    }

    public void Dispose()
    {
        // Pooled connections are cleared before the server stops; the folder delete then ignores
        // an IOException.
        SqlConnection.ClearAllPools();
        server.Stop();
        try { Directory.Delete(data, true); } catch (IOException) { }
    }
}

public class UserTests : IClassFixture<ServerFixture>
{
    static User New(string name) { return User.Create(new UserData { Name = name }); }

    [Fact]
    public void CreateInstanceById()
    {
        Assert.Equal("taro", User.CreateInstance(New("taro").Data.Id).Data.Name);
    }

    [Fact]
    public void CreateInstanceByName()
    {
        Assert.Equal(New("hanako").Data.Id, User.CreateInstance("hanako").Data.Id);
    }

    [Fact]
    public void CreateGivesEachUserItsOwnId()
    {
        User a = New("a"), b = New("b");
        Assert.True(a.Data.Id > 0 && b.Data.Id > a.Data.Id);
    }

    [Fact]
    public void GetUserList()
    {
        int id = New("listed").Data.Id;
        Assert.Contains(User.GetUserList(), d => d.Id == id && d.Name == "listed");
    }

    [Fact]
    public void Remove()
    {
        User u = New("removed");
        u.Remove();
        // Removing a user still gives a User object from CreateInstance, but its Data is null.
        Assert.Null(User.CreateInstance(u.Data.Id).Data);
    }

    [Fact]
    public void Update()
    {
        User u = New("before");
        u.Data.Name = "after";
        u.Update();
        Assert.Equal("after", User.CreateInstance(u.Data.Id).Data.Name);
    }

    [Fact]
    public void CreateInstanceIsNullWhenTheLookupFails()
    {
        string good = ServerFixture.ConnectionString;
        // A catalog that does not exist makes the lookup fail; ConnectRetryCount=0 stops the
        // client from retrying the login.
        ServerFixture.ConnectionString = good.Replace("VS2005", "NoSuchCatalog") + ";ConnectRetryCount=0";
        try
        {
            // When the lookup fails, CreateInstance itself returns null, unlike the removed-user
            // case.
            Assert.Null(User.CreateInstance(1));
            Assert.Null(User.CreateInstance("taro"));
        }
        finally { ServerFixture.ConnectionString = good; }
    }
}
