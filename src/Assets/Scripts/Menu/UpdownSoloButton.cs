/*
 * Only the list whose isSelected is true reads keys: up and down move within it, Enter fires
 * onSubmit, and left and right hand focus to a linked neighbour list. Subclasses hear of each move
 * through the two UpdateSlider hooks.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 위아래로 하나를 고르는 목록. 좌우로 옆 목록으로 넘어갑니다.
/// </summary>
public abstract class UpdownSoloButton<TPanel, TData> : MenuWindow where TPanel : MonoBehaviour, ISoloButtons<TData>
{
    [Header("Solo Buttons")]
    [SerializeField] protected TPanel[] panels = default;
    [SerializeField] private bool isSelected = default;
    [SerializeField] private UpdownSoloButton<TPanel, TData> leftButtons = default;
    [SerializeField] private UpdownSoloButton<TPanel, TData> rightButtons = default;
    [SerializeField] private UnityEvent onSubmit = new UnityEvent();

    protected TPanel current;
    private TData[] datas;
    private int index;
    /// <summary>
    /// Frame focus arrived, so the left or right press that moved focus here is not handled again
    /// by this list in the same frame.
    /// </summary>
    private int selectFrame;

    private void Awake()
    {
        Init();
    }

    public virtual void Init()
    {
        datas = GetDatas();
        // Panels beyond the data count are hidden; the panels array must be at least as long as
        // the data.
        for (int i = 0; i < panels.Length; i++)
            panels[i].gameObject.SetActive(i < datas.Length);

        OnUpdatePanels();
        // With no data Select(0) is rejected and current stays null.
        Select(0);
    }

    public abstract TData[] GetDatas();

    protected virtual void UpdateSlider(bool isUp, bool isDown) { }

    protected virtual void UpdateSlider(int current, int max) { }

    public void OnUpdatePanels()
    {
        for (int i = 0; i < datas.Length; i++)
            panels[i].Setup(datas[i]);

        current?.OnSwitchSelected(isSelected);
    }

    public virtual void OnSelect()
    {
        isSelected = true;
        selectFrame = Time.frameCount;
        current.OnSwitchSelected(true);
    }

    public virtual void OnDeselect()
    {
        isSelected = false;
        current.OnSwitchSelected(false);
    }

    /// <summary>
    /// Overrides without calling the base, so MenuWindow's Escape closing does not run for these
    /// lists; only the shared lock applies.
    /// </summary>
    protected override void Update()
    {
        if (isLockUpdate || !isSelected || selectFrame == Time.frameCount)
            return;

        if (Input.GetKeyDown(KeyCode.UpArrow))
            Select(index - 1);
        else if (Input.GetKeyDown(KeyCode.DownArrow))
            Select(index + 1);
        else if (Input.GetKeyDown(KeyCode.Return))
            onSubmit.Invoke();
        else if (Input.GetKeyDown(KeyCode.LeftArrow))
            MoveTo(leftButtons);
        else if (Input.GetKeyDown(KeyCode.RightArrow))
            MoveTo(rightButtons);
    }

    private void MoveTo(UpdownSoloButton<TPanel, TData> buttons)
    {
        if (buttons == null)
            return;

        OnDeselect();
        buttons.OnSelect();
    }

    private void Select(int next)
    {
        // Out-of-range moves are ignored, so the list stops at either end instead of wrapping.
        if (next < 0 || datas.Length <= next)
            return;

        current?.OnSwitchSelected(false);
        index = next;
        current = panels[index];
        current.OnSwitchSelected(isSelected);

        // At index 0 of 3 this passes false and true, then 0 and 3.
        UpdateSlider(index > 0, index < datas.Length - 1);
        UpdateSlider(index, datas.Length);
    }
}
