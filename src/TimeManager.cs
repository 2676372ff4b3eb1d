/*
 * Persistent component that serves as the clock and tick source. Each frame it raises the
 * per-frame hook, plus half-second and tenth-second ticks timed on real time since startup. At
 * most once a second it raises a hook for each calendar part, from year down to second, that has
 * changed. It also caches those parts and MsSinceStartGame for readers such as the schedulers, and
 * each On method returns early when nothing is subscribed.
 */
using UnityEngine;

public class TimeManager : MonoBehaviour {
  public delegate void updateTimeChange();

  public static updateTimeChange UpDateYearChange = null;
  public static updateTimeChange UpDateMonthChange;
  public static updateTimeChange UpDateDayChange;
  public static updateTimeChange UpDateHourChange;
  public static updateTimeChange UpDateMinuteChange;
  public static updateTimeChange UpDateSecondChange;
  public static updateTimeChange UpDateHalfSecondChange;
  public static updateTimeChange UpDateDeciSecondChange;
  public static updateTimeChange UpdateEveryFrame;

  /// <summary>
  /// Set only in Start. Update compares against a local DateTime.Now instead, so CurDate keeps the
  /// start-up moment while the Cur parts below follow the clock.
  /// </summary>
  private static System.DateTime g_dt_realTime;
  private static float m_float_prerefesh_sinceStart_5;
  private static float m_float_prerefesh_sinceStart_1;
  private static float g_float_sinceStart;
  private static float g_float_realdeltatime;
  private static int g_int_Year;
  private static int g_int_Month;
  private static int g_int_Day;
  private static int g_int_Hour;
  private static int g_int_Minute;
  private static int g_int_Second;
  private float fTimeRecorder;

  public static System.DateTime CurDate {
    get { return g_dt_realTime; }
  }

  /// <summary>
  /// Refreshed in Start and then only inside the once-a-second block of Update, so it holds still
  /// between refreshes even though the tick hooks fire more often.
  /// </summary>
  public static float MsSinceStartGame {
    get { return g_float_sinceStart; }
  }

  /// <summary>
  /// Gap between the last two refreshes of MsSinceStartGame, so it is roughly a second or more, not
  /// the length of one frame.
  /// </summary>
  public static float MsRealDeltaTime {
    get { return g_float_realdeltatime; }
  }

  public static int CurYear {
    get { return g_int_Year; }
  }

  public static int CurMonth {
    get { return g_int_Month; }
  }

  public static int CurDay {
    get { return g_int_Day; }
  }

  public static int CurHour {
    get { return g_int_Hour; }
  }

  public static int CurMinute {
    get { return g_int_Minute; }
  }

  public static int CurSecond {
    get { return g_int_Second; }
  }

  /// <summary>
  /// Keeps this object, and with it the ticks every scheduler depends on, alive across scene loads.
  /// </summary>
  private void Awake() {
    DontDestroyOnLoad(gameObject);
  }

  private void Start() {
    g_dt_realTime = System.DateTime.Now;
    g_int_Year = g_dt_realTime.Year;
    g_int_Month = g_dt_realTime.Month;
    g_int_Day = g_dt_realTime.Day;
    g_int_Hour = g_dt_realTime.Hour;
    g_int_Minute = g_dt_realTime.Minute;
    g_int_Second = g_dt_realTime.Second;
    g_float_sinceStart = Time.realtimeSinceStartup * 1000f;
    m_float_prerefesh_sinceStart_1 = g_float_sinceStart;
    m_float_prerefesh_sinceStart_5 = g_float_sinceStart;
  }

  private void Update() {
    // fTimeRecorder starts at 0, so this block first runs on the first frame more than a second
    // after startup, and afterwards on the first frame more than a second after its previous run.
    if (Time.realtimeSinceStartup - fTimeRecorder > 1f) {
      fTimeRecorder = Time.realtimeSinceStartup;
      System.DateTime now = System.DateTime.Now;
      float now_ms = Time.realtimeSinceStartup * 1000f;
      g_float_realdeltatime = now_ms - g_float_sinceStart;
      g_float_sinceStart = now_ms;
      // Parts are checked from year down to second, each changed part raising its own hook in that
      // order; for example, going from 23:59:59 to 00:00:01 raises the day, hour, minute and
      // second hooks.
      if (g_int_Year != now.Year) {
        g_int_Year = now.Year;
        OnYearChange();
      }
      if (g_int_Month != now.Month) {
        g_int_Month = now.Month;
        OnMonthChange();
      }
      if (g_int_Day != now.Day) {
        g_int_Day = now.Day;
        OnDayChange();
      }
      if (g_int_Hour != now.Hour) {
        g_int_Hour = now.Hour;
        OnHourChange();
      }
      if (g_int_Minute != now.Minute) {
        g_int_Minute = now.Minute;
        OnMinuteChange();
      }
      if (g_int_Second != now.Second) {
        g_int_Second = now.Second;
        OnSecondChange();
      }
    }
    float cur_ms = Time.realtimeSinceStartup * 1000f;
    // Each tick is timed from the frame that fired the previous one, not on a fixed grid. If
    // frames land 490 and 506 ms after the last half-second tick, the tick fires at 506 and the
    // next 500 ms count starts there.
    if (cur_ms - m_float_prerefesh_sinceStart_5 > 500f) {
      m_float_prerefesh_sinceStart_5 = cur_ms;
      OnHalfSecondChange();
    }
    if (cur_ms - m_float_prerefesh_sinceStart_1 > 100f) {
      m_float_prerefesh_sinceStart_1 = cur_ms;
      OnDeciSecondChange();
    }
    if (UpdateEveryFrame != null) {
      UpdateEveryFrame();
    }
  }

  private void OnYearChange() {
    if (UpDateYearChange == null) {
      return;
    }
    UpDateYearChange();
  }

  private void OnMonthChange() {
    if (UpDateMonthChange == null) {
      return;
    }
    UpDateMonthChange();
  }

  private void OnDayChange() {
    if (UpDateDayChange == null) {
      return;
    }
    UpDateDayChange();
  }

  private void OnHourChange() {
    if (UpDateHourChange == null) {
      return;
    }
    UpDateHourChange();
  }

  private void OnMinuteChange() {
    if (UpDateMinuteChange == null) {
      return;
    }
    UpDateMinuteChange();
  }

  private void OnSecondChange() {
    if (UpDateSecondChange == null) {
      return;
    }
    UpDateSecondChange();
  }

  private void OnHalfSecondChange() {
    if (UpDateHalfSecondChange == null) {
      return;
    }
    UpDateHalfSecondChange();
  }

  private void OnDeciSecondChange() {
    if (UpDateDeciSecondChange == null) {
      return;
    }
    UpDateDeciSecondChange();
  }
}
