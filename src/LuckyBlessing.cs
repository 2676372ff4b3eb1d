public class LuckyBlessing
{
    /// <summary>
    /// 类型：金币、翻倍等
    /// </summary>
    public LuckyBlessingType type;
    /// <summary>
    /// 参数如20、2等
    /// </summary>
    public int parameter;
    /// <summary>
    /// 几率
    /// </summary>
    public int probability;
    /// <summary>
    /// 简体中文
    /// </summary>
    public string description_chij;
    /// <summary>
    /// 繁体中文
    /// </summary>
    public string description_chif;
    /// <summary>
    /// 英文
    /// </summary>
    public string description_eng;
    /// <summary>
    /// 日文
    /// </summary>
    public string description_jap;
    /// <summary>
    /// 韩文
    /// </summary>
    public string description_kor;
}
