using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StartTests
{
	[Fact]
	public void Job1_NoAccount_ShowsSignInPanel()
	{
		Host host = new Host(Path.Combine(Path.GetTempPath(), "t-" + System.Guid.NewGuid().ToString("N")));
		host.Start(6f);
		Assert.Contains("Menu_Login/btn_2: PLAY OFFLINE", host.Screen());
	}
}
