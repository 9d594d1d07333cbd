/// <summary>
/// Saved data receives its container's save and load callbacks through this.
/// </summary>
public interface IBundle
{
    void RegestedEvent(System.Action save, System.Action load);
}
