// Stands in for the maker's billing plug-in (IAPAgent): a product of the store's catalogue
public class IAPProduct
{
    public string m_id;
    public string m_price;
    public double m_priceValue;
}
