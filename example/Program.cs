using System;
using System.IO;
using CALLAREL.Common.Modules.Security.Library;

// Logs a user in with the library, lists the user's menus and logs out again.
// Usage: dotnet run --project example -- <user> <password> [new password]
if (args.Length < 2)
{
    Console.WriteLine("Usage: dotnet run --project example -- <user> <password> [new password]");
    return 1;
}

string user = args[0];
string password = args[1];

// appsettings.json is copied beside the program; InitialSetup reads it under the current directory.
Directory.SetCurrentDirectory(AppContext.BaseDirectory);
new InitialSetup("/appsettings.json");

if (args.Length > 2)
{
    ChangePassword change = new ChangePassword(new ChangePassAttrib(), password, args[2], args[2], user).Save();
    Console.WriteLine(ExceptionMsgDictionary.GetChngPassStatusMsg((CHNGPASSRESULTS)change.LogUID));
    if (change.LogUID == (int)CHNGPASSRESULTS.Chng_Successfull)
        password = args[2];
}

CALLARELMembership membership = new CALLARELMembership();
LoginResult login = membership.LoginUser(user, CALLARELHashManager.GetSHA512Hash(password), user == password);
Console.WriteLine(login.LoginMsg);
if (!login.IsAuthenticated)
    return 2;

Console.WriteLine($"{login.DisplayName}, session {login.SessionNo}, password expires in {login.Days4Expiry} days. Menus:");
foreach (MenuInfo menu in MenuList.GetMenuList(user))
    Console.WriteLine($"  {(menu.IsSubmenu ? "  " : "")}{menu.MenuTitle} {menu.LinkUrl}");

LogoutResult logout = membership.LogoutUser(user);
Console.WriteLine(logout.LogoutMsg);
return 0;
