namespace Core.UTILS
{
	public class MyText
	{
	}

	public class MyString
	{
	}
}
