namespace AnyPaySDK{
/// <summary>
/// What every channel and PayToolkit offer: pay for a product, and look up a product's
/// description, price and virtual currency amount.
/// </summary>
public interface PayFunc{
	void Pay(ProductName name,string success,string failed);
	string GetProductDesc(string pointId);
	float GetProductPrice(ProductName name);
	float GetVirtualCurrency(string pointId);
}
}
