/*
 * Holds the timing state common to every scheduled callback; RemainMS counts down to EndTimeMs on
 * TimeManager's clock and stays at zero once that deadline passes.
 */
namespace JaTimer {
  public class ScheduleDataBase {
    public double DelayTime;
    public double EndTimeMs;
    public bool IsLoop;
    public int LoopTime;
    public ScheduleUpdateType Type;
    public string SearchKey = string.Empty;
    public int CurLoopedTime = 1;

    public double RemainMS {
      get {
        double remain = EndTimeMs - TimeManager.MsSinceStartGame;
        return remain > 0d ? remain : 0d;
      }
    }

    public virtual void Clear() {
    }
  }
}
