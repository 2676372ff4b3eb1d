/*
 * Gives each manager type T one shared instance through Instance. On first use, Instance takes an
 * object of T found in the scene; otherwise it builds a GameObject named after T that carries T,
 * parents it under the Boot object and keeps it across scene loads. Awake claims the empty slot
 * for a manager already placed in a scene, OnApplicationQuit clears it, and subclasses put their
 * setup in Init.
 */
using UnityEngine;

/// <summary>
/// 单例模式基类，将要使用的Manager继承此类
/// </summary>
public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    // 私有的instance变量
    private static T m_Instance;

    // 构造函数
    protected MonoSingleton()
    {

    }

    //每一个manager都有的公共instance属性，当实例instance为空时，赋予它引用。
    public static T Instance
    {
        get
        {
            if (m_Instance == null)
            {
                // 先通过类型在场景中查找对象，再转换赋值给instance。
                m_Instance = FindObjectOfType(typeof(T)) as T;

                // 查询当前场景中是否存在实例，如果不存在则创建一个新的GameObject并且挂载一个该类实例
                if (m_Instance == null)
                {
                    m_Instance = (new GameObject(typeof(T).ToString(), typeof(T)).GetComponent<T>());
					// An object named by SCENE_BOOT must be active here, since Find returns null
					// otherwise and reading its transform would throw.
					m_Instance.transform.parent = GameObject.Find(GlobalConst.SCENE_BOOT).transform;

                    DontDestroyOnLoad(m_Instance);
                }
                else
                {
                    m_Instance.Init();
                }
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// 挂在在场景中时，判断是否已有实例，避免上个场景存留
    /// </summary>
    void Awake()
    {
        if (m_Instance == null)
        {
            m_Instance = (object)this as T;
            m_Instance.Init();
        }
    }

    /// <summary>
    /// 提示初始化接口
    /// </summary>
    public virtual void Init()
    {

    }

    void OnApplicationQuit()
    {
        m_Instance = null;
    }
}
