// Stands in for the maker's billing plug-in (IAPAgent): a paid purchase with its receipt
public class IAPVerifiedProduct
{
    public string productId;
    public string[] validationData;
}
