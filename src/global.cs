/// <summary>
/// Static settings of the game and the values of the session, shared by loginMenu, the variable
/// scripts, the actions and the menus.
/// </summary>
public class global {

	// The game's web server; every URL below is built on it.
	public static string serverURL = "http://127.0.0.1:8080/";
	public static string URL_Account { get { return serverURL + "account.php"; } }
	public static string URL_GetSetVariable { get { return serverURL + "getSetVariable.php"; } }
	public static string URL_GetSetCourseVariable { get { return serverURL + "getSetCourseVariable.php"; } }
	public static string URL_GetSetSystemVariable { get { return serverURL + "getSetSystemVariable.php"; } }

	// Sent in plain text with every request, so that the server knows the game.
	public static string gameHashCode = "inLogin-game-7f3a91c2";

	// The loginMenu of the scene, set when it wakes.
	public static loginMenu loginInstance;

	public static string username = string.Empty;
	public static string usermoney = string.Empty;
	public static string coursename = string.Empty;
	public static string applicationname = string.Empty;

	// Account requests: 0 pending, 1 success, 2 failure; a login writes 200-204 or 20666.
	public static int PM_ConnectionState = 0;
	// Variable requests: 0 pending, 1 success, 2 failure.
	public static int PM_VariableState = 0;
}
