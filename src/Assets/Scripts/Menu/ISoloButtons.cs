/// <summary>
/// Contract for one list entry: it receives its data, then shows or hides its selection.
/// </summary>
public interface ISoloButtons<T>
{
    void Setup(T data);
    void OnSwitchSelected(bool isOn);
}
