/*
 * Shared map from search key to schedule, used by every TimerTool<T> whatever its T.
 */
using System.Collections.Generic;

namespace JaTimer {
  public class TimerToolRigister {
    public static Dictionary<string, ScheduleDataBase> AllSearchRigists = new Dictionary<string, ScheduleDataBase>();
  }
}
