// Example: the VS2005 user wrapper through the SQL Server stand-in.
using System;
using VS2005.Components;
using User = VS2005.Business.User;

/// <summary>
/// Creates two users, lists them, renames the first through its wrapper and lists again.
/// </summary>
static class Program
{
    static void Main()
    {
        User taro = User.Create(new UserData { Name = "Taro" });
        User.Create(new UserData { Name = "Hanako" });
        Print("Users");
        // The new name is set on the wrapper's data object, and only Update writes it, so the
        // second listing shows Jiro.
        taro.Data.Name = "Jiro";
        taro.Update();
        Print("After renaming user " + taro.Data.Id + " to Jiro");
    }

    static void Print(string title)
    {
        Console.WriteLine(title + ":");
        foreach (UserData u in User.GetUserList()) Console.WriteLine("  " + u.Id + "  " + u.Name);
    }
}
