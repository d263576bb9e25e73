/// <summary>
/// 点赞/小费模式的数据（代码中只用到类型名）
/// </summary>
[System.Serializable]
public class LikeModeData
{
}
