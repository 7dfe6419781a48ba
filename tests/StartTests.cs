using Xunit;

/// <summary>Jobs 1–3: the start, the app update and the main page, from the host against the stand-ins.</summary>
public class StartTests
{
	public const string Login = "send DataManager ALoginCheck [{\"mCustomerNo\":\"10001\",\"mCustomerName\":\"Mina\",\"mUserId\":\"mina01\"}]";

	[Fact]
	public void StartAndLogInOpensTheMainPageWithThePlayer()
	{
		using var stands = new Stands();
		using var game = stands.Host();
		stands.Web.Expect("appVersion.do");
		game.Do(Login);
		stands.Web.Expect("memberInfo.do");
		Assert.True(stands.Web.Saw("initApp.do?memberNo=10001") && stands.Web.Saw("settingInfo.do"));
		game.Do("wait 2");
		game.Do("screen");
		game.Expect("mUserDataObj/UserName = Hong Gildong");
	}
}
