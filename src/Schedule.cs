/// <summary>
/// Thin wrappers that fix UglyCreater's loop and key arguments. Schedule_LoopForever passes
/// LoopTime -1 to repeat endlessly, Schedule_Loop fires LoopTime times in all (once for 0 or 1),
/// and Schedule_Once and Schedule_CD fire once with no immediate start. Only Schedule_CD passes a
/// search key, which the string-based DeleteSchedule and GetRemainTime need. Every creator defaults
/// to the half-second pass, and an Interval of 0 runs the handler at once without queuing.
/// </summary>
public class Schedule<T> {
  public static ScheduleData<T> Schedule_LoopForever(double Interval, TimeCallBack<T> Handler, T arg, bool Immediate = false, ScheduleUpdateType UpdateType = ScheduleUpdateType.HalfSecond) {
    ScheduleData<T> data = JaTimer.TimerTool<T>.UglyCreater(Interval, Handler, arg, string.Empty, UpdateType, true, -1, Immediate);
    return data;
  }

  public static ScheduleData<T> Schedule_Loop(double Interval, TimeCallBack<T> Handler, T arg, int LoopTime, bool Immediate = false, ScheduleUpdateType UpdateType = ScheduleUpdateType.HalfSecond) {
    return JaTimer.TimerTool<T>.UglyCreater(Interval, Handler, arg, string.Empty, UpdateType, true, LoopTime, Immediate);
  }

  public static ScheduleData<T> Schedule_Once(double Interval, TimeCallBack<T> Handler, T arg, ScheduleUpdateType UpdateType = ScheduleUpdateType.HalfSecond) {
    return JaTimer.TimerTool<T>.UglyCreater(Interval, Handler, arg, string.Empty, UpdateType, false, 0, false);
  }

  public static ScheduleData<T> Schedule_CD(string searchkey, double Interval, TimeCallBack<T> Handler, T arg, ScheduleUpdateType UpdateType = ScheduleUpdateType.HalfSecond) {
    return JaTimer.TimerTool<T>.UglyCreater(Interval, Handler, arg, searchkey, UpdateType, false, 0, false);
  }

  public static void DeleteSchedule(ScheduleData<T> data) {
    JaTimer.TimerTool<T>.DeleteSchedule(data);
  }

  public static void DeleteSchedule(string searchkey) {
    JaTimer.TimerTool<T>.DeleteSchedule(searchkey);
  }

  public static double GetRemainTime(string searchkey) {
    return JaTimer.TimerTool<T>.GetRemainTime(searchkey);
  }
}
