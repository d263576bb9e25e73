/// <summary>
/// 非组件类的单例基类：GetInstance第一次调用时创建唯一的实例。
/// </summary>
public class SingletonBase<T> where T : new()
{
    private static T instance;

    public static T GetInstance()
    {
        if (instance == null)
        {
            instance = new T();
        }
        return instance;
    }
}
