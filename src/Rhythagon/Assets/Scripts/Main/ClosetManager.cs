/// <summary>
/// Shows its object, then registers it with Windows; closing unregisters it first, then hides it.
/// </summary>
public class ClosetManager : MenuWindow
{
    public void OnOpenCloset()
    {
        gameObject.SetActive(true);
        Windows.OpenWindow(gameObject);
    }

    public void OnCloseCloset()
    {
        Windows.CloseWindow(gameObject);
        gameObject.SetActive(false);
    }
}
