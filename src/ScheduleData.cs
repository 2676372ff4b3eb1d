/// <summary>
/// Binds a handler and its argument to a schedule; CallBack does nothing while no handler is set,
/// and Clear drops the handler so later calls also do nothing.
/// </summary>
public class ScheduleData<T> : JaTimer.ScheduleDataBase {
  private TimeCallBack<T> callbackfunc;
  public T Param = default(T);

  public void SetCallBack(TimeCallBack<T> callback) {
    callbackfunc = callback;
  }

  public void CallBack() {
    if (callbackfunc != null) {
      callbackfunc(Param);
    }
  }

  public override void Clear() {
    callbackfunc = null;
  }
}
