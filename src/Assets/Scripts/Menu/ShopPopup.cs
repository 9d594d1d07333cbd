/// <summary>
/// Popup reachable as ShopPopup.Instance through Singleton&lt;ShopPopup&gt;.Instance.
/// </summary>
public class ShopPopup : Popup
{
    public static ShopPopup Instance => Singleton<ShopPopup>.Instance;
}
