namespace DraraVo.Common
{
	/// <summary>
	/// What the native ad side reports back for a one-spot video ad.
	/// </summary>
	public interface IOneSpotEventCallbackListener
	{
		void AdLoadSuccess();
		void AdLoadFailed(int errorCode, string errorMessage);
		void AdClose();
		void VideoComplete();
	}
}
