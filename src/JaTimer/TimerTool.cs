/*
 * Runs delayed and repeating callbacks that take an argument of type T. UglyCreater builds a
 * ScheduleData, hooks the update passes into TimeManager on first use, can register it under a
 * search key in the shared TimerToolRigister map, and queues it on the list for its update rate.
 * TimeManager's half-second, tenth-second and per-frame hooks each scan one list, firing due
 * entries and then rescheduling loops or clearing and unregistering finished ones. The delete
 * methods undo both the key registration and the queuing.
 */
using System.Collections.Generic;

namespace JaTimer {
  public class TimerTool<T> {
    /// <summary>
    /// Static fields of a generic class exist once per closed type, so each TimerTool&lt;T&gt; has
    /// its own three lists and its own init flag, while the key map is shared by all of them.
    /// </summary>
    private static List<ScheduleData<T>> m_list_allRigists_500ms = new List<ScheduleData<T>>();
    private static List<ScheduleData<T>> m_list_allRigists_100ms = new List<ScheduleData<T>>();
    private static List<ScheduleData<T>> m_list_allRigists_everyframe = new List<ScheduleData<T>>();
    private static bool m_bool_initflag = false;

    /// <summary>
    /// The flag stops the passes from being subscribed again on every UglyCreater call, which would
    /// make each pass run several times per tick.
    /// </summary>
    private static void Init() {
      if (!m_bool_initflag) {
        TimeManager.UpDateHalfSecondChange += new TimeManager.updateTimeChange(UpdateHalfSecond);
        TimeManager.UpDateDeciSecondChange += new TimeManager.updateTimeChange(UpdateDeciSecond);
        TimeManager.UpdateEveryFrame += new TimeManager.updateTimeChange(UpdateEveryFrame);
        m_bool_initflag = true;
      }
    }

    public static void UpdateEveryFrame() {
      float now_ms = TimeManager.MsSinceStartGame;
      for (int index = 0; index < m_list_allRigists_everyframe.Count; index++) {
        ScheduleData<T> data = m_list_allRigists_everyframe[index];
        // An entry is due only once its deadline is strictly earlier than now; after firing it is
        // either rescheduled or retired.
        if (data.EndTimeMs < now_ms) {
          data.CallBack();
          if (data.IsLoop) {
            // A LoopTime of -1 repeats without end; each next deadline is counted from now_ms
            // rather than from the old deadline, so any lateness of this pass carries into later
            // runs.
            if (data.LoopTime == -1) {
              data.EndTimeMs = now_ms + data.DelayTime;
            } else if (data.CurLoopedTime < data.LoopTime) {
              data.CurLoopedTime++;
              data.EndTimeMs = now_ms + data.DelayTime;
            } else {
              data.Clear();
              if (TimerToolRigister.AllSearchRigists.ContainsKey(data.SearchKey)) {
                TimerToolRigister.AllSearchRigists.Remove(data.SearchKey);
              }
              m_list_allRigists_everyframe.Remove(data);
            }
          } else {
            data.Clear();
            if (TimerToolRigister.AllSearchRigists.ContainsKey(data.SearchKey)) {
              TimerToolRigister.AllSearchRigists.Remove(data.SearchKey);
            }
            m_list_allRigists_everyframe.Remove(data);
          }
        }
      }
    }

    /// <summary>
    /// Same steps as UpdateEveryFrame, applied to the half-second list.
    /// </summary>
    public static void UpdateHalfSecond() {
      float now_ms = TimeManager.MsSinceStartGame;
      for (int index = 0; index < m_list_allRigists_500ms.Count; index++) {
        ScheduleData<T> data = m_list_allRigists_500ms[index];
        if (data.EndTimeMs < now_ms) {
          data.CallBack();
          if (data.IsLoop) {
            if (data.LoopTime == -1) {
              data.EndTimeMs = now_ms + data.DelayTime;
            } else if (data.CurLoopedTime < data.LoopTime) {
              data.CurLoopedTime++;
              data.EndTimeMs = now_ms + data.DelayTime;
            } else {
              data.Clear();
              if (TimerToolRigister.AllSearchRigists.ContainsKey(data.SearchKey)) {
                TimerToolRigister.AllSearchRigists.Remove(data.SearchKey);
              }
              m_list_allRigists_500ms.Remove(data);
            }
          } else {
            data.Clear();
            if (TimerToolRigister.AllSearchRigists.ContainsKey(data.SearchKey)) {
              TimerToolRigister.AllSearchRigists.Remove(data.SearchKey);
            }
            m_list_allRigists_500ms.Remove(data);
          }
        }
      }
    }

    /// <summary>
    /// Same steps again, applied to the tenth-second list.
    /// </summary>
    public static void UpdateDeciSecond() {
      float now_ms = TimeManager.MsSinceStartGame;
      for (int index = 0; index < m_list_allRigists_100ms.Count; index++) {
        ScheduleData<T> data = m_list_allRigists_100ms[index];
        if (data.EndTimeMs < now_ms) {
          data.CallBack();
          if (data.IsLoop) {
            if (data.LoopTime == -1) {
              data.EndTimeMs = now_ms + data.DelayTime;
            } else if (data.CurLoopedTime < data.LoopTime) {
              data.CurLoopedTime++;
              data.EndTimeMs = now_ms + data.DelayTime;
            } else {
              data.Clear();
              if (TimerToolRigister.AllSearchRigists.ContainsKey(data.SearchKey)) {
                TimerToolRigister.AllSearchRigists.Remove(data.SearchKey);
              }
              m_list_allRigists_100ms.Remove(data);
            }
          } else {
            data.Clear();
            if (TimerToolRigister.AllSearchRigists.ContainsKey(data.SearchKey)) {
              TimerToolRigister.AllSearchRigists.Remove(data.SearchKey);
            }
            m_list_allRigists_100ms.Remove(data);
          }
        }
      }
    }

    /// <summary>
    /// A key with no live schedule gives 0, the same result as a schedule whose deadline has
    /// passed.
    /// </summary>
    public static double GetRemainTime(string searchkey) {
      if (TimerToolRigister.AllSearchRigists.ContainsKey(searchkey)) {
        return TimerToolRigister.AllSearchRigists[searchkey].RemainMS;
      }
      return 0d;
    }

    /// <summary>
    /// Empty and unknown keys do nothing. The exact type test leaves alone a schedule made through
    /// another TimerTool&lt;T&gt;, because its list belongs to that other closed type.
    /// </summary>
    public static void DeleteSchedule(string searchkey) {
      if (string.Equals(searchkey, string.Empty) || !TimerToolRigister.AllSearchRigists.ContainsKey(searchkey)) {
        return;
      }
      ScheduleDataBase found = TimerToolRigister.AllSearchRigists[searchkey];
      if (found.GetType() == typeof(ScheduleData<T>)) {
        ScheduleData<T> data = found as ScheduleData<T>;
        DeleteSchedule(data);
      }
    }

    /// <summary>
    /// Clear runs first so the entry cannot call back even while it is still listed; the Contains
    /// checks make a repeated delete do nothing.
    /// </summary>
    public static void DeleteSchedule(ScheduleData<T> data) {
      data.Clear();
      if (TimerToolRigister.AllSearchRigists.ContainsKey(data.SearchKey)) {
        TimerToolRigister.AllSearchRigists.Remove(data.SearchKey);
      }
      switch (data.Type) {
        case ScheduleUpdateType.HalfSecond:
          if (m_list_allRigists_500ms.Contains(data)) {
            m_list_allRigists_500ms.Remove(data);
          }
          break;
        case ScheduleUpdateType.DeciSecond:
          if (m_list_allRigists_100ms.Contains(data)) {
            m_list_allRigists_100ms.Remove(data);
          }
          break;
        case ScheduleUpdateType.EveryFrame:
          if (m_list_allRigists_everyframe.Contains(data)) {
            m_list_allRigists_everyframe.Remove(data);
          }
          break;
        default:
          break;
      }
    }

    /// <summary>
    /// Immediate sets the deadline 1 ms in the past so the first pass runs it. A delay of exactly 0
    /// instead calls the handler right away and returns without registering or queuing, so the loop
    /// settings are ignored.
    /// </summary>
    public static ScheduleData<T> UglyCreater(double delaytime_ms, TimeCallBack<T> Handler, T arg, string searchkey = "", ScheduleUpdateType UpdateType = ScheduleUpdateType.HalfSecond, bool isloop = false, int looptime = -1, bool Immediate = false) {
      Init();
      ScheduleData<T> data = new ScheduleData<T>();
      data.DelayTime = delaytime_ms;
      if (!Immediate) {
        data.EndTimeMs = TimeManager.MsSinceStartGame + delaytime_ms;
      } else {
        data.EndTimeMs = TimeManager.MsSinceStartGame - 1f;
      }
      data.IsLoop = isloop;
      data.LoopTime = looptime;
      data.Type = UpdateType;
      data.SetCallBack(Handler);
      data.Param = arg;
      data.SearchKey = searchkey;
      if (delaytime_ms == 0d) {
        data.CallBack();
        return data;
      }
      if (!string.Equals(string.Empty, searchkey)) {
        // A reused key is pointed at the new schedule; the older one keeps running but can no
        // longer be found by that key.
        if (TimerToolRigister.AllSearchRigists.ContainsKey(data.SearchKey)) {
          TimerToolRigister.AllSearchRigists[data.SearchKey] = data;
        } else {
          TimerToolRigister.AllSearchRigists.Add(data.SearchKey, data);
        }
      }
      switch (data.Type) {
        case ScheduleUpdateType.HalfSecond:
          m_list_allRigists_500ms.Add(data);
          break;
        case ScheduleUpdateType.DeciSecond:
          m_list_allRigists_100ms.Add(data);
          break;
        case ScheduleUpdateType.EveryFrame:
          m_list_allRigists_everyframe.Add(data);
          break;
        // An unlisted update type is queued on no list, so it never fires, though its key stays
        // registered.
        default:
          break;
      }
      return data;
    }
  }
}
