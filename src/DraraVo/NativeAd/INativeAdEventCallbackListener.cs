namespace DraraVo.NativeAd
{
	/// <summary>
	/// What the native ad side reports back for a native ad.
	/// </summary>
	public interface INativeAdEventCallbackListener
	{
		void AdLoadSuccess(string title, string iconImgURL, int iconHeight, int iconWidth, string summary_description, string detail_description, string screenshotsImgURL, int screenShotsHeight, int screenShotsWidth, string rating, string action);
		void AdLoadFailed(int errorCode, string errorMessage);
	}
}
