/*
 * Declares the Google Mobile Ads API types for banner position, targeting gender, native ad type
 * and in-app purchase hooks, where a processor receives purchases or completed results and records
 * or finishes them.
 */
namespace GoogleMobileAds.Api
{
	/// <summary>
	/// Values are set explicitly, so each member keeps its number if the list is reordered.
	/// </summary>
	public enum AdPosition
	{
		Top = 0,
		Bottom = 1,
		TopLeft = 2,
		TopRight = 3,
		BottomLeft = 4,
		BottomRight = 5,
	}
	
	public enum Gender
	{
		Unknown = 0,
		Male = 1,
		Female = 2,
	}
	
	public interface ICustomInAppPurchase
	{
		string ProductId { get; }
		
		void RecordResolution(PurchaseResolutionType resolution);
	}
	
	public interface ICustomInAppPurchaseProcessor
	{
		void ProcessInAppPurchase(ICustomInAppPurchase purchase);
	}
	
	public interface IDefaultInAppPurchaseProcessor
	{
		void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);
		
		bool IsValidPurchase(string sku);
		
		string AndroidPublicKey { get; }
	}
	
	public interface IInAppPurchaseResult
	{
		string ProductId { get; }
		
		void FinishPurchase();
	}
	
	public enum NativeAdType
	{
		CustomTemplate = 0,
	}
}
