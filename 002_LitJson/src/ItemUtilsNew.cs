/// <summary>
/// It contains some utility functions for duel items (Weapons, Hats, general items).
/// </summary>
public class ItemUtilsNew
{
    /// <summary>
    /// Gets the duel item title (db name, not slug) by passing its slug.
    /// NOTE: this method requires "UserContext.storeInfo"
    /// </summary>
    public static string GetDuelItemNameBySlug(string itemSlug)
    {
        return UserContext.storeInfo.GetItemTitleBySlug(itemSlug);
    }
}
