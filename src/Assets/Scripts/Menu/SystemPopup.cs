/// <summary>
/// Popup subtype that adds no behaviour of its own.
/// </summary>
public class SystemPopup : Popup { }
