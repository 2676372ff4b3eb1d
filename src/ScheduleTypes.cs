/*
 * Types shared by the JaTimer timers (TimerTool<T>, Schedule<T>, ScheduleData<T>): which update
 * list ticks a timer, and the callback a timer runs with its parameter.
 */

/// <summary>
/// 计时器的刷新频率: TimerTool 按此选择 500ms / 100ms / 每帧 的列表
/// </summary>
public enum ScheduleUpdateType
{
    HalfSecond = 0,     //每0.5秒检查一次
    DeciSecond,         //每0.1秒检查一次
    EveryFrame          //每帧检查一次
}

/// <summary>
/// 计时器回调, param 为注册时给的参数
/// </summary>
public delegate void TimeCallBack<T>(T param);
