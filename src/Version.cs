/// <summary>
/// Version numbers shown on the option screen as "ver. bundle.platform.assets (rule)".
/// </summary>
public static class Version
{
	public static int bundleVersion = 1;
	public static int platformVersion = 0;
	public static int assetsVersion = 0;
	public static int ruleVersion = 1;
}
