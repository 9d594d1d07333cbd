/// <summary>
/// Activates this window's object before calling Windows.OpenWindow, and calls Windows.CloseWindow
/// before deactivating it.
/// </summary>
public class EquipManager : MenuWindow
{
    public void OnOpenEquip()
    {
        gameObject.SetActive(true);
        Windows.OpenWindow(gameObject);
    }

    public void OnCloseEquip()
    {
        Windows.CloseWindow(gameObject);
        gameObject.SetActive(false);
    }
}
