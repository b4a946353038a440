namespace solvoLix.Definition.Type
{
	/// <summary>
	/// Look of a button, sent as "SetButtonState" while it is pressed and after it is released.
	/// </summary>
	public enum ButtonState
	{
		Normal,
		Highlight
	}
}
