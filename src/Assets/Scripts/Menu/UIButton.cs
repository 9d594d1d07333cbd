/*
 * One static selection is shared by all buttons; up and down follow the linked neighbours, and
 * left and right ask the subclass for a target, which by default is the same button. Keys are read
 * only when the button's parent object is the top window.
 */
using UnityEngine;

/// <summary>
/// 좌우로 값을 바꾸고 위아래로 옆 버튼으로 넘어가는 버튼
/// </summary>
public class UIButton : MonoBehaviour
{
    private static UIButton selected;
    /// <summary>
    /// Frame of the last selection change, so a button selected by a key press ignores that same
    /// press in its own Update.
    /// </summary>
    private static int selectFrame;

    [SerializeField] private UIButton upButton = default;
    [SerializeField] private UIButton downButton = default;
    [SerializeField] private GameObject selectImage = default;

    protected virtual UIButton OnArrowLeft() => this;

    protected virtual UIButton OnArrowRight() => this;

    private void OnEnable()
    {
        // An enabled button takes focus when nothing is selected or the selected one is hidden.
        if (selected == null || !selected.gameObject.activeInHierarchy)
            Select(this);
    }

    private void Update()
    {
        if (selected != this || selectFrame == Time.frameCount || !Windows.IsTop(transform.parent.gameObject))
            return;

        if (Input.GetKeyDown(KeyCode.LeftArrow))
            Select(OnArrowLeft());
        else if (Input.GetKeyDown(KeyCode.RightArrow))
            Select(OnArrowRight());
        else if (Input.GetKeyDown(KeyCode.UpArrow) && upButton != null)
            Select(upButton);
        else if (Input.GetKeyDown(KeyCode.DownArrow) && downButton != null)
            Select(downButton);
    }

    private static void Select(UIButton button)
    {
        if (selected == button)
            return;

        selected?.selectImage.SetActive(false);
        selected = button;
        selectFrame = Time.frameCount;
        button.selectImage.SetActive(true);
    }
}
