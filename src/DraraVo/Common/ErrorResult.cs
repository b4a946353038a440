using System;

namespace DraraVo.Common
{
	/// <summary>
	/// The native side's error code and message, handed on with a failed-ad event.
	/// </summary>
	public class ErrorResult : EventArgs
	{
		public int errorCode;
		public string errorMessage;
	}
}
