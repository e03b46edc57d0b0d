/*
 * These tests run the game's account scripts against a LoginServer that one background thread
 * serves on a free loopback port for the whole test class. Each test starts from a fresh "Login"
 * GameObject carrying the login components. It then drives the scripts in one of two ways: as
 * PlayMaker actions run through Host, whose last event name is the result, or as menu objects
 * whose click is followed by PlayerLoop frames until every coroutine has ended, with
 * global.PM_ConnectionState read back. The server keeps its accounts between tests, so each test
 * makes up a fresh user name. Recovery codes are read from the StringWriter the server is handed.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The account actions and menus, against the server stand-in on a free port.</summary>
public class AccountTests
{
    /// <summary>
    /// Shared by every test. MailedCode takes the last match, so older mails to the same address do
    /// not interfere.
    /// </summary>
    static readonly StringWriter mail = new StringWriter();
    /// <summary>
    /// A static initializer runs once, so all tests share one server and its accounts.
    /// </summary>
    static readonly string serverURL = StartServer();
    readonly GameObject login = new GameObject("Login");

    static string StartServer()
    {
        // Binding to port 0 lets the operating system pick a free port. The probe is stopped at
        // once so that the server can bind that port itself.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        // A background thread does not keep the test process alive after the tests end.
        new Thread(new LoginServer(port, mail).Serve) { IsBackground = true }.Start();
        return "http://127.0.0.1:" + port + "/";
    }

    public AccountTests()
    {
        // xUnit builds a new instance for each test, so this line resets the static URL every
        // time. That matters after the no-connection case, which points it at a closed port.
        global.serverURL = serverURL;
        // In the stub, AddComponent calls each component's Awake at once, in the order they are
        // added here.
        login.AddComponent<loginMenu>();
        login.AddComponent<inLogin_playmakerVariable>();
        login.AddComponent<inLogin_playmakerCourseVariable>();
        login.AddComponent<inLogin_playmakerSystemVariable>();
    }

    /// <summary>
    /// Eight hex digits of a new GUID give a name such as "user3f2a9c1b", which is fresh on every
    /// call.
    /// </summary>
    static string NewName() { return "user" + Guid.NewGuid().ToString("N").Substring(0, 8); }

    static InputField Field(string text)
    {
        InputField field = new GameObject("Field").AddComponent<InputField>();
        field.text = text;
        return field;
    }

    /// <summary>
    /// The GameObject is named after the type, and AddComponent has already run the menu's Awake
    /// before the menu is returned.
    /// </summary>
    static T Menu<T>() where T : MonoBehaviour, new() { return new GameObject(typeof(T).Name).AddComponent<T>(); }

    /// <summary>Clicks a menu's button and runs frames until its requests are answered.</summary>
    static int Click(Action click)
    {
        // Resetting to 0 first means the returned value is whatever this click left, and 0 when it
        // set nothing.
        global.PM_ConnectionState = 0;
        click();
        // RunUntil checks the condition before each frame and stops after ten seconds. Coroutines
        // waiting on a WWW keep Waiting true until their request has been answered.
        PlayerLoop.RunUntil(() => !PlayerLoop.Waiting);
        return global.PM_ConnectionState;
    }

    /// <summary>
    /// The confirmation password defaults to the password itself. The email confirmation always
    /// matches.
    /// </summary>
    int Register(string nick, string password, string email, string confirmPassword = null)
    {
        uGUI_registerController menu = Menu<uGUI_registerController>();
        menu.loginScript = login.GetComponent<loginMenu>();
        (menu.fieldUserName, menu.fieldPassword, menu.fieldConfirmPassword) = (Field(nick), Field(password), Field(confirmPassword ?? password));
        (menu.fieldEmail, menu.fieldConfirmEmail) = (Field(email), Field(email));
        return Click(menu.clickRegister);
    }

    string Run<T>(Action<T> set) where T : FsmStateAction
    {
        T action = Host.NewAction<T>();
        set(action);
        return Host.Run(action, login).LastEvent?.Name;
    }

    string Connect(string nick, string password)
    {
        return Run<inLogin_connect>(a => (a.username, a.password) = (nick, password));
    }

    [Fact]
    public void Register_TakesANewNameOnce()
    {
        string nick = NewName();
        // First the confirmation mismatches and gives 0, so the name stays free. The second call
        // then registers it (1), and the third finds it taken (2), even with another password and
        // email.
        Assert.Equal(0, Register(nick, "pw1", nick + "@mail.test", "other"));
        Assert.Equal(1, Register(nick, "pw1", nick + "@mail.test"));
        Assert.Equal(2, Register(nick, "pw2", "second@mail.test"));
    }

    [Fact]
    public void Login_ThroughTheActionAndTheMenu_ShowsTheAccount()
    {
        string nick = NewName();
        Register(nick, "secret", nick + "@mail.test");
        Assert.Equal("successEvent", Connect(nick, "secret"));
        Assert.Equal(nick, global.username);

        uGUI_loginController menu = Menu<uGUI_loginController>();
        (menu.loginScript, menu.fieldUserName, menu.fieldPassword) = (login.GetComponent<loginMenu>(), Field(nick), Field("secret"));
        // The forgot menu starts inactive, so its later activeSelf check shows that
        // clickForgotPass turned it on.
        menu.forgotMenu = new GameObject("Forgot").transform;
        menu.forgotMenu.gameObject.SetActive(false);
        Assert.Equal(201, Click(menu.clickLogin));
        menu.clickForgotPass();
        Assert.True(menu.forgotMenu.gameObject.activeSelf);

        GameObject label = new GameObject("Name");
        label.AddComponent<Text>();
        label.AddComponent<uGUI_showNameMenu>();
        // One frame runs Start and then Update for both new components, which is enough for the
        // label to be filled.
        PlayerLoop.RunFrame();
        Assert.Equal("| ACCOUNT: " + nick, label.GetComponent<Text>().text);
    }

    [Theory]
    [InlineData("wrong password", "failEvent_password")]
    [InlineData("no such user", "failEvent_user")]
    [InlineData("no connection", "failEvent_connessione")]
    public void Login_Failures_SendTheirEvents(string failure, string expectedEvent)
    {
        string nick = NewName();
        Register(nick, "secret", nick + "@mail.test");
        // Nothing answers on loopback port 1, so the request fails to connect. The constructor
        // restores the real URL for the next test.
        if (failure == "no connection")
            global.serverURL = "http://127.0.0.1:1/";
        // The "no such user" case uses a name that was never registered. Every case sends the
        // password "wrong".
        Assert.Equal(expectedEvent, Connect(failure == "no such user" ? NewName() : nick, "wrong"));
    }

    string LoggedIn()
    {
        string nick = NewName();
        Register(nick, "secret", nick + "@mail.test");
        Connect(nick, "secret");
        return nick;
    }

    [Fact]
    public void PlayerVariables_AreSetAndGot()
    {
        LoggedIn();
        Assert.Equal("successEvent", Run<inLogin_setString>(a => (a.variableName, a.stringValue) = ("title", "Knight")));
        Assert.Equal("successEvent", Run<inLogin_setInt>(a => (a.variableName, a.intValue) = ("level", 7)));
        // The assignment inside the lambda keeps the action instance, so its result can be read
        // after Run returns.
        inLogin_getString getString = null;
        Assert.Equal("successEvent", Run<inLogin_getString>(a => (getString = a).variableName = "title"));
        Assert.Equal("Knight", getString.resultString.Value);
        inLogin_getInt getInt = null;
        Run<inLogin_getInt>(a => (getInt = a).variableName = "level");
        Assert.Equal(7, getInt.resultInt.Value);
    }

    [Fact]
    public void CourseVariables_BelongToTheirCourse()
    {
        LoggedIn();
        Run<inLogin_setCourseString>(a => (a.variableCourseName, a.variableName, a.stringValue) = ("math", "grade", "A"));
        Run<inLogin_setCourseInt>(a => (a.variableCourseName, a.variableName, a.intValue) = ("math", "score", 42));
        Assert.Equal("successEvent", Run<inLogin_setCourseFloat>(a => (a.variableCourseName, a.variableName, a.floatValue) = ("math", "time", 2.5f)));
        inLogin_getCourseString getString = null;
        inLogin_getCourseInt getInt = null;
        inLogin_getCourseFloat getFloat = null;
        Run<inLogin_getCourseString>(a => ((getString = a).variableCourseName, a.variableName) = ("math", "grade"));
        Run<inLogin_getCourseInt>(a => ((getInt = a).variableCourseName, a.variableName) = ("math", "score"));
        Assert.Equal("successEvent", Run<inLogin_getCourseFloat>(a => ((getFloat = a).variableCourseName, a.variableName) = ("math", "time")));
        // Comparing one tuple checks all three values read back from the course "math".
        Assert.Equal(("A", 42, 2.5f), (getString.resultString.Value, getInt.resultInt.Value, getFloat.resultFloat.Value));
    }

    [Fact]
    public void CourseFloat_ReadsTheSameInAnyCulture()
    {
        LoggedIn();
        // A clone of the invariant culture with the separators swapped, so 2.5 is written as "2,5"
        // and a dot reads as a group separator.
        CultureInfo before = CultureInfo.CurrentCulture, comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        (comma.NumberFormat.NumberDecimalSeparator, comma.NumberFormat.NumberGroupSeparator) = (",", ".");
        float Get()
        {
            inLogin_getCourseFloat getFloat = null;
            Run<inLogin_getCourseFloat>(a => ((getFloat = a).variableCourseName, a.variableName) = ("math", "time"));
            return getFloat.resultFloat.Value;
        }
        try
        {
            // The value is written under the comma culture and read under both cultures. Equal
            // results show that the stored text does not depend on either side's culture.
            CultureInfo.CurrentCulture = comma;
            Run<inLogin_setCourseFloat>(a => (a.variableCourseName, a.variableName, a.floatValue) = ("math", "time", 2.5f));
            Assert.Equal(2.5f, Get());
            // Another device, with a dot as decimal separator, reads the same value.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Assert.Equal(2.5f, Get());
        }
        finally
        {
            // CurrentCulture belongs to the thread, so it is restored even when an assertion
            // fails, and later tests on the same thread are not affected.
            CultureInfo.CurrentCulture = before;
        }
    }

    [Fact]
    public void SystemVariables_BelongToTheApplication()
    {
        // This test runs without logging in; the value is stored under the application name
        // "game1".
        Assert.Equal("successEvent", Run<inLogin_setSystemString>(a => (a.applicationname, a.variableName, a.stringValue) = ("game1", "motd", "hello")));
        inLogin_getSystemString get = null;
        Assert.Equal("successEvent", Run<inLogin_getSystemString>(a => ((get = a).applicationname, a.variableName) = ("game1", "motd")));
        Assert.Equal("hello", get.resultString.Value);
    }

    [Fact]
    public void MoneyMenus_SetGetAndShowTheMoney()
    {
        LoggedIn();
        UGUI_SetMoneyMenu setMoney = Menu<UGUI_SetMoneyMenu>();
        setMoney.moneyField = Field("50");
        Click(setMoney.OnClick);
        // The menu's Start and Update run only in a frame. RunUntil alone would return before any
        // frame, because no coroutine would be waiting yet.
        Menu<UGUI_getOnlineMoneyMenu>();
        PlayerLoop.RunFrame();
        PlayerLoop.RunUntil(() => !PlayerLoop.Waiting);
        Assert.Equal("50", global.usermoney);
        GameObject label = new GameObject("Money");
        label.AddComponent<Text>();
        label.AddComponent<UGUI_showMoneyMenu>();
        PlayerLoop.RunFrame();
        Assert.Equal("MONEY: 50", label.GetComponent<Text>().text);
    }

    static string MailedCode(string email)
    {
        // Last picks the newest code sent to that address. If no mail matched, Last throws, and
        // the test fails.
        return Regex.Matches(mail.ToString(), "Mail to " + email + ": your recovery code is (\\d+)").Last().Groups[1].Value;
    }

    [Fact]
    public void PasswordRecovery_ThroughTheActions()
    {
        string nick = NewName(), email = nick + "@mail.test";
        Register(nick, "old", email);
        Assert.Equal("successEvent", Run<inLogin_sendRecoveryCode>(a => a.userEmail = email));
        // "0" is expected to be rejected as a recovery code.
        Assert.Equal("failEvent", Run<inLogin_verifyRecoveryCode>(a => a.recoveryCode = "0"));
        Assert.Equal("successEvent", Run<inLogin_verifyRecoveryCode>(a => a.recoveryCode = MailedCode(email)));
        // An old password that is not the account's is refused, so the password stays "old" until
        // the next call.
        Assert.Equal("failEvent", Run<inLogin_recoveryChangePassword>(a => (a.oldPassword, a.newPassword, a.confirmNewPassword) = ("new", "new", "new")));
        Assert.Equal("successEvent", Run<inLogin_recoveryChangePassword>(a => (a.oldPassword, a.newPassword, a.confirmNewPassword) = ("old", "new", "new")));
        Assert.Equal("successEvent", Connect(nick, "new"));
    }

    [Fact]
    public void PasswordRecovery_ThroughTheMenus()
    {
        string nick = NewName(), email = nick + "@mail.test";
        Register(nick, "old", email);
        uGUI_sendRecoveryCodeClick send = Menu<uGUI_sendRecoveryCodeClick>();
        send.textField = Field(email);
        // Each recovery menu reports 1 after a successful click.
        Assert.Equal(1, Click(send.OnClick));
        UGUI_checkRecoveryCodeMenu check = Menu<UGUI_checkRecoveryCodeMenu>();
        check.textField = Field(MailedCode(email));
        Assert.Equal(1, Click(check.OnClick));
        UGUI_changePasswordMenu change = Menu<UGUI_changePasswordMenu>();
        (change.newPasswordField, change.confirmNewPasswordField) = (Field("new"), Field("other"));
        // A mismatched confirmation gives 2. The same menu then succeeds once the confirmation
        // field is set to match.
        Assert.Equal(2, Click(change.OnClick));
        change.confirmNewPasswordField.text = "new";
        Assert.Equal(1, Click(change.OnClick));
        Assert.Equal("successEvent", Connect(nick, "new"));
    }

    [Fact]
    public void InGameChangePassword_ThroughTheActionAndTheMenu()
    {
        string nick = LoggedIn();
        // Three failures come before the success: a new password equal to the old one, a
        // mismatched confirmation, and a wrong old password.
        Assert.Equal("failEvent", Run<inLogin_inGameChangePassword>(a => (a.oldPassword, a.newPassword, a.confirmNewPassword) = ("secret", "secret", "secret")));
        Assert.Equal("failEvent", Run<inLogin_inGameChangePassword>(a => (a.oldPassword, a.newPassword, a.confirmNewPassword) = ("secret", "new", "other")));
        Assert.Equal("failEvent", Run<inLogin_inGameChangePassword>(a => (a.oldPassword, a.newPassword, a.confirmNewPassword) = ("wrong", "new", "new")));
        Assert.Equal("successEvent", Run<inLogin_inGameChangePassword>(a => (a.oldPassword, a.newPassword, a.confirmNewPassword) = ("secret", "new", "new")));

        UGUI_ingameChangePasswordMenu menu = Menu<UGUI_ingameChangePasswordMenu>();
        (menu.oldPasswordField, menu.newPasswordField, menu.confirmNewPasswordField) = (Field("new"), Field("newer"), Field("newer"));
        // The menu changes the password once more, starting from the "new" password the action
        // just set.
        Assert.Equal(1, Click(menu.OnClick));
        Assert.Equal("successEvent", Connect(nick, "newer"));
    }
}
