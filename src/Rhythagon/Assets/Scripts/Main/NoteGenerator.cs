/// <summary>
/// Holds a single static flag, isPlayRandomMusic, that any code can read or set.
/// </summary>
public static class NoteGenerator
{
    public static bool isPlayRandomMusic;
}
