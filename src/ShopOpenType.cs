/// <summary>which shop menu should be open</summary>
public enum ShopOpenType
{
    Shop,
    UpgradeShop,
    /// <summary>
    /// Both opens the shop and upgrade shop together.
    /// </summary>
    Both,
}
