namespace DraraVo.Common
{
	/// <summary>
	/// What the native ad side reports back for an interstitial.
	/// </summary>
	public interface IEventCallbackListener
	{
		void AdLoadSuccess();
		void AdLoadFailed(int errorCode, string errorMessage);
		void AdClose();
	}
}
