using System.Linq;
using UnityEngine;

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
