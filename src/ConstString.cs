/// <summary>
/// 用来处理界面显示内容
/// </summary>
public class ConstString
{
    /// <summary>
    /// 资源加载中
    /// </summary>
    public const string TIPS_LOADING = "加载中: ";


    /// <summary>
    /// 获得数据
    /// </summary>
    public const string TIPS_GOT = "获得:";

    /// <summary>
    /// 货币不足
    /// </summary>
    public const string TIPS_CURRENCY_SHOTAGE = "不足，是否充值?";
    
    /// <summary>
    /// 无尽模式记录
    /// </summary>
    public const string BEST_ENDLESS_RECORD = "最佳成绩：{0}米";

    /// <summary>
    /// 闯关模式记录
    /// </summary>
    public const string BEST_MISSION_RECORD = "关卡进度：{0}-{1}";

    /// <summary>
    /// 属性描述
    /// </summary>
    public const string STAT_DESC_MAGNETISM = "磁铁持续时间增加{0}。";
    
    /// <summary>
    /// 货币命名
    /// </summary>
    public const string CURRENCY_NAME_GOLD = "金币";
    /// <summary>
    /// Currency names shown in the UI, next to CURRENCY_NAME_GOLD.
    /// </summary>
    public const string CURRENCY_NAME_DIAMOND = "钻石";
    
    /// <summary>
    /// 更新资源
    /// </summary>
    public const string CHECK_UPDATE_INIT = "游戏初始化中,请稍后...";
    /// <summary>
    /// Status texts shown in turn while resources are checked, downloaded and loaded.
    /// </summary>
    public const string CHECK_RES_START = "正在检查更新,请稍后...";
    public const string CHECK_RES_FAIL = "连接失败，等待进入游戏";
    public const string RES_UPDATE_START = "开始更新资源";
    public const string RES_UPDATE = "正在更新资源";
    public const string RES_UPDATE_DONE = "更新完成，等待进入游戏";
    public const string VER_NEED_UPDATE = "当前游戏版本需要更新";
    public const string RES_LOADING = "正在加载资源...";
    public const string RES_LOAD_DONE = "资源加载完成";
    /// <summary>
    /// Placeholder {0} receives the total file count and {1} the number of the file now
    /// downloading, so string.Format must get them in that order.
    /// </summary>
    public const string TIPS_UPRES_STATE = "文件总数:{0} 正在下载第{1}个文件";
    /// <summary>
    /// 错误定义
    /// </summary>
    public const string INFO_EXCEPTION = "数据异常，稍后重试";
    /// <summary>
    /// {0} receives the error code of a failed request.
    /// </summary>
    public const string INFO_ERROR_UNKNOW = "通信失败，错误代码：{0}";
    /// <summary>
    /// Shown when the network connection fails, asking the player to retry.
    /// </summary>
    public const string INFO_CONN_FAIL = "网络连接失败，请重试！";


}
