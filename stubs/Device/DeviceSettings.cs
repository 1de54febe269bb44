// Stand-in for the phone's native plugin (headless): what the phone answers about itself and where its Stove config points.
namespace DeviceStandIn
{
	public class DeviceSettings
	{
		// Stove config_info: GAME_DNS (the login server's host), GAME_PORT (sent as text; the game does not use it), CDN_DNS.
		public string GameHost = "127.0.0.1";
		public int LoginPort = 7001;
		public string CdnUrl = "http://127.0.0.1:7080/";

		// system.* answers.
		public string DeviceId = "device-0001";
		public string DeviceModel = "Headless Phone";
		public string Version = "1.0.0";
		public string Language = "en";
		public string OsVersion = "Android 10";
		public string MacAddress = "02:00:00:00:00:00";

		// The user's answer in the Stove exit popup (launchUI EXITPOPUP): true = "exit", the phone closes the app.
		public bool ConfirmExit = true;
	}
}
