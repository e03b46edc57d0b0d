// Stands in for the game's web server, the pages behind the URLs in global. It listens on 127.0.0.1
// (the port from its command line, else the one in global.serverURL) and answers what loginMenu and the
// variable scripts post: register, login (it sets a session cookie), send a recovery code (it prints the
// mail), verify the code, set a new password after a verified code, change password, and Get/SetVariable
// for player, course and system variables. Accounts and variables stay in memory. Every field but
// PHP_hash comes AES-encrypted, and a GetVariable reply goes back AES-encrypted.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Web;

public class LoginServer
{
    class Account
    {
        public string password, email, code = string.Empty;
        public bool codeVerified;
    }

    readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
    readonly Dictionary<string, string> sessions = new Dictionary<string, string>();
    readonly Dictionary<string, string> variables = new Dictionary<string, string>();
    readonly HttpListener listener = new HttpListener();
    readonly TextWriter mail;

    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : new Uri(global.serverURL).Port;
        LoginServer server = new LoginServer(port, Console.Out);
        Console.WriteLine("Game server stand-in on http://127.0.0.1:" + port + "/");
        server.Serve();
    }

    /// <summary>Mails go to the writer given here.</summary>
    public LoginServer(int port, TextWriter mail)
    {
        this.mail = mail;
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
    }

    /// <summary>Answers one request after another, for as long as the process runs.</summary>
    public void Serve()
    {
        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            NameValueCollection form = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
            Func<string, string> field = name => AES.decrypt(form[name]) ?? string.Empty;
            int status = 200;
            string reply;
            if (form["PHP_hash"] != global.gameHashCode)
            {
                status = 403;
                reply = "Unknown game";
            }
            else if (context.Request.Url.AbsolutePath == "/account.php")
            {
                reply = AccountRequest(context, field);
            }
            else
            {
                reply = Variable(context, field, ref status);
            }
            byte[] body = Encoding.UTF8.GetBytes(reply);
            context.Response.StatusCode = status;
            context.Response.OutputStream.Write(body);
            context.Response.Close();
        }
    }

    string AccountRequest(HttpListenerContext context, Func<string, string> field)
    {
        Account account;
        bool done = false;
        switch (field("PHP_action"))
        {
            case "Login":
                if (!accounts.TryGetValue(field("PHP_nick"), out account))
                    return "NO_USER";
                if (account.password != field("PHP_password"))
                    return "WRONG_PASSWORD";
                string session = Guid.NewGuid().ToString("N");
                sessions[session] = field("PHP_nick");
                context.Response.SetCookie(new Cookie("session", session, "/"));
                return "LOGIN_OK";
            case "Register":
                done = field("PHP_nick").Length > 0 && !accounts.ContainsKey(field("PHP_nick"));
                if (done)
                    accounts[field("PHP_nick")] = new Account { password = field("PHP_password"), email = field("PHP_email") };
                break;
            case "SendRecoveryCode":
                account = ByEmail(field("PHP_email"));
                done = account != null;
                if (done)
                {
                    account.code = Random.Shared.Next(100000, 1000000).ToString();
                    account.codeVerified = false;
                    mail.WriteLine("Mail to " + account.email + ": your recovery code is " + account.code);
                }
                break;
            case "VerifyRecoveryCode":
                account = ByEmail(field("PHP_email"));
                done = account != null && account.code.Length > 0 && account.code == field("PHP_code");
                if (done)
                    account.codeVerified = true;
                break;
            case "RecoveryChangePassword":
                account = ByEmail(field("PHP_email"));
                done = account != null && account.codeVerified && account.code == field("PHP_code");
                if (done)
                {
                    account.password = field("PHP_password");
                    account.code = string.Empty;
                    account.codeVerified = false;
                }
                break;
            case "ChangePassword":
                done = accounts.TryGetValue(field("PHP_nick"), out account) && account.password == field("PHP_password");
                if (done)
                    account.password = field("PHP_newPassword");
                break;
        }
        return done ? "OK" : "FAIL";
    }

    Account ByEmail(string email)
    {
        foreach (Account account in accounts.Values)
            if (account.email.Length > 0 && account.email == email)
                return account;
        return null;
    }

    /// <summary>
    /// System variables belong to the application name; player and course variables to the player of
    /// the session cookie, and without one the request is refused.
    /// </summary>
    string Variable(HttpListenerContext context, Func<string, string> field, ref int status)
    {
        string page = context.Request.Url.AbsolutePath, owner;
        if (page == "/getSetSystemVariable.php")
            owner = field("PHP_applicationname");
        else if (page == "/getSetVariable.php" || page == "/getSetCourseVariable.php")
        {
            Cookie session = context.Request.Cookies["session"];
            if (session == null || !sessions.TryGetValue(session.Value, out owner))
            {
                status = 401;
                return "Not logged in";
            }
            owner += "\n" + field("PHP_coursename");
        }
        else
        {
            status = 404;
            return "No such page";
        }
        string key = page + "\n" + owner + "\n" + field("PHP_variable");
        if (field("PHP_action") == "SetVariable")
        {
            variables[key] = field("PHP_varValue");
            return "OK";
        }
        return AES.encrypt(variables.GetValueOrDefault(key, string.Empty));
    }
}
