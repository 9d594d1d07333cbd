/// <summary>
/// Slider that maps a position in a list onto its 0..1 value.
/// </summary>
public class CustomSlider : UnityEngine.UI.Slider
{
    public void MoveSlider(int current, int max)
    {
        // Index 2 of 5 gives 2/4 = 0.5; with one item or none the value is 0.
        value = max > 1 ? (float)current / (max - 1) : 0f;
    }
}
