using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 열려 있는 창들: 맨 위의 창만 키를 받습니다.
/// </summary>
public static class Windows
{
    private static readonly List<GameObject> windows = new List<GameObject>();

    public static bool isShowing
    {
        get
        {
            windows.RemoveAll(w => w == null);
            return windows.Count > 0;
        }
    }

    public static bool IsTop(GameObject window) => isShowing && windows[windows.Count - 1] == window;

    public static void OpenWindow(GameObject window)
    {
        windows.Remove(window);
        windows.Add(window);
    }

    public static void CloseWindow(GameObject window) => windows.Remove(window);
}

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    /// <summary>
    /// 씬에 있는 그 오브젝트
    /// </summary>
    public static T Instance
    {
        get
        {
            if (instance == null)
                instance = FindObjectsOfType<T>().FirstOrDefault(o => o.GetType() == typeof(T));
            return instance;
        }
    }
}

/// <summary>
/// Esc (와 athorCloseKeys)로 닫히는 창
/// </summary>
public class MenuWindow : MonoBehaviour
{
    protected static bool isLockUpdate = false;

    protected KeyCode[] athorCloseKeys = new KeyCode[0];

    [SerializeField] private UnityEvent onClose = new UnityEvent();

    private int openFrame;

    protected void OnEnable()
    {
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

public interface ISoloButtons<T>
{
    void Setup(T data);
    void OnSwitchSelected(bool isOn);
}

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

    private void Awake()
    {
        Init();
    }

    public virtual void Init()
    {
        datas = GetDatas();
        for (int i = 0; i < panels.Length; i++)
            panels[i].gameObject.SetActive(i < datas.Length);

        OnUpdatePanels();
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
        current.OnSwitchSelected(true);
    }

    public virtual void OnDeselect()
    {
        isSelected = false;
        current.OnSwitchSelected(false);
    }

    protected override void Update()
    {
        if (isLockUpdate || !isSelected)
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
        if (next < 0 || datas.Length <= next)
            return;

        current?.OnSwitchSelected(false);
        index = next;
        current = panels[index];
        current.OnSwitchSelected(isSelected);

        UpdateSlider(index > 0, index < datas.Length - 1);
        UpdateSlider(index, datas.Length);
    }
}

/// <summary>
/// 좌우로 값을 바꾸고 위아래로 옆 버튼으로 넘어가는 버튼
/// </summary>
public class UIButton : MonoBehaviour
{
    private static UIButton selected;
    private static int selectFrame;

    [SerializeField] private UIButton upButton = default;
    [SerializeField] private UIButton downButton = default;
    [SerializeField] private GameObject selectImage = default;

    protected virtual UIButton OnArrowLeft() => this;

    protected virtual UIButton OnArrowRight() => this;

    private void OnEnable()
    {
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

public class CustomSlider : UnityEngine.UI.Slider
{
    public void MoveSlider(int current, int max)
    {
        value = max > 1 ? (float)current / (max - 1) : 0f;
    }
}
