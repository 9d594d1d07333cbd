/*
 * Base for windows that run onClose on Escape or extra keys, only while the window is the top of
 * Windows and input is not locked.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Esc (와 athorCloseKeys)로 닫히는 창
/// </summary>
public class MenuWindow : MonoBehaviour
{
    /// <summary>
    /// Static, so setting it locks key handling in every MenuWindow and subclass at once.
    /// </summary>
    protected static bool isLockUpdate = false;

    protected KeyCode[] athorCloseKeys = new KeyCode[0];

    [SerializeField] private UnityEvent onClose = new UnityEvent();

    private int openFrame;

    protected void OnEnable()
    {
        // Remembers the opening frame so the key press that opened the window cannot also close
        // it.
        openFrame = Time.frameCount;
    }

    protected virtual void Update()
    {
        if (isLockUpdate || openFrame == Time.frameCount || !Windows.IsTop(gameObject))
            return;

        if (Input.GetKeyDown(KeyCode.Escape) || athorCloseKeys.Any(Input.GetKeyDown))
            OnCloseForce();
    }

    public void OnCloseForce()
    {
        onClose.Invoke();
    }
}
