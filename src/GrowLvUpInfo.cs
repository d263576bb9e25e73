/// <summary>
/// 成长升级项（角色经验换算出等级的升级项）
/// </summary>
[System.Serializable]
public class GrowLvUpInfo : LvUpInfo
{
}
