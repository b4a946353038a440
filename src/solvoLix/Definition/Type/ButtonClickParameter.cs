namespace solvoLix.Definition.Type
{
	/// <summary>
	/// What a parameter button hands its handler: the Hashtable the view gave the button.
	/// </summary>
	public class ButtonClickParameter
	{
		public object parameter;
	}
}
