/*
 * Drives a UILabel as a countdown. Value takes a duration in the unit chosen by ValueFormat,
 * converts it to milliseconds in m_long_time and redraws the text. Setting Run to true starts the
 * ReduceTime coroutine, which subtracts one tick at a time, redraws through SetTime after each
 * tick and calls Stop at zero. Stop halts the coroutine and fires the OnFinish delegates, so both
 * running out and setting Run to false end in OnFinish.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 倒计时Label
/// </summary>

[RequireComponent(typeof(UILabel))]
public class UITimeLabel : MonoBehaviour
{
    /// <summary>
    /// TextFormat sets both the label layout in SetTime and the tick length in ReduceTime:
    /// FloatSecond1 counts down in 0.1 s steps, and the other formats count in 1 s steps.
    /// </summary>
    public enum TimeFormat
    {
        //JUST SECONDS
        SingleSecond,
        FloatSecond1,
        //DAY HOUR MIN SECONDS
        NormalChineseAUTO_d_h_m_s,
        NormalChinese_d_h_m_s,
        Normal_h_m_s,
    }
    public enum TimeValueFormat
    {
        NoramlMin,
        NormalSecond,
        NormalMSecond,
        Since1970MSecond,
    }
    
    public TimeFormat TextFormat = TimeFormat.NormalChineseAUTO_d_h_m_s;
    public TimeValueFormat ValueFormat = TimeValueFormat.NormalMSecond;

    public List<EventDelegate> OnFinish = new List<EventDelegate>();

    private UILabel m_label_mainlabel;

    /// <summary>
    /// Remaining time, always held in milliseconds whatever ValueFormat says; ReduceTime counts it
    /// down and SetTime formats it.
    /// </summary>
    private long m_long_time;
    public bool Run
    {
        set
        {
            // Stopping any running ReduceTime first keeps a second Run = true from starting a
            // parallel countdown that would subtract time twice per tick.
            if (value)
            {
                StopCoroutine("ReduceTime");
                Go();
            }
            else
            {
                Stop();               
            }
        }
    }
    public long Value
    {
        get
        {
            return m_long_time;
        }
        set
        {
            if (m_long_time != value)
            {
                switch (ValueFormat)
                {
                    case TimeValueFormat.NoramlMin:
                        // Each unit is converted to milliseconds, e.g. NoramlMin with 2 stores 2 *
                        // 1000 * 60 = 120000.
                        m_long_time = value * 1000 * 60;
                        break;
                    case TimeValueFormat.NormalSecond:
                        m_long_time = value * 1000;
                        break;
                    case TimeValueFormat.NormalMSecond:
                        m_long_time = value;
                        break;
                    case TimeValueFormat.Since1970MSecond:
                        break;
                    default:
                        break;
                }
                // Unity calls Awake only once an object is active, so this setter can run before
                // Awake; the label is fetched here so that SetTime does not dereference a missing
                // label.
                if (m_label_mainlabel == null) 
                {
                    m_label_mainlabel = GetComponent<UILabel>();
                }
                // Setting Value only redraws the label; counting down starts only through Run.
                SetTime();
            }
        }
    }

    void Awake()
    {
        m_label_mainlabel = GetComponent<UILabel>();
    }

    void Go()
    {
        // The coroutine is started by name so that the string overload of StopCoroutine in Run and
        // Stop can halt it.
        StartCoroutine("ReduceTime");
    }
    void Stop()
    {
        StopCoroutine("ReduceTime");
        if (EventDelegate.IsValid(OnFinish))
        {
            EventDelegate.Execute(OnFinish);
        }
    }

    IEnumerator ReduceTime()
    {
        if (TextFormat == TimeFormat.NormalChineseAUTO_d_h_m_s || TextFormat == TimeFormat.NormalChinese_d_h_m_s || TextFormat == TimeFormat.SingleSecond || TextFormat == TimeFormat.Normal_h_m_s)
        {
            // A last step shorter than a tick waits only for the remainder: 2500 ms waits 1 s to
            // reach 1500, 1 s to reach 500, then 0.5 s to reach 0, and each step redraws the
            // label.
            while (m_long_time > 0)
            {
                if (m_long_time <= 1000L)
                {
                    yield return new WaitForSeconds((m_long_time / 1000f));
                    m_long_time = 0L;
                }
                else
                {
                    yield return new WaitForSeconds(1f);
                    m_long_time = m_long_time - 1000L;
                }
                SetTime();
            }
        }
        else if (TextFormat == TimeFormat.FloatSecond1)
        {
            // Uses the same scheme with 100 ms ticks, matching the tenth-of-a-second digit that
            // FloatSecond1 shows.
            while (m_long_time > 0)
            {
                if (m_long_time <= 100L)
                {
                    yield return new WaitForSeconds((m_long_time / 1000f));
                    m_long_time = 0L;
                }
                else
                {
                    yield return new WaitForSeconds(0.1f);
                    m_long_time = m_long_time - 100L;
                }
                SetTime();
            }
        }
        // This is also reached when m_long_time starts at zero or below, so in that case OnFinish
        // fires at once.
        Stop();
        yield return null;
    }

    /// <summary>
    /// Scratch values that SetTime overwrites on every redraw; they carry nothing from one call to
    /// the next.
    /// </summary>
    private long m_long_day;
    private long m_long_hour;
    private long m_long_min;
    private long m_long_second;
    private long m_long_polongsecond;
    private long m_long_fullsecond;

    private void SetTime()
    {
        string time = string.Empty;
        switch (TextFormat)
        {
            case TimeFormat.Normal_h_m_s:
                // Hours do not wrap at 24: 3725000 ms gives 1 h, 2 min and 5 s and shows 01:02:05,
                // while 90000000 ms shows 25:00:00.
                long h = m_long_time;
                m_long_hour = h / (1000 * 60 * 60);
                h -= m_long_hour * (1000 * 60 * 60);
                m_long_min = h / (1000 * 60);
                h -= m_long_min * (1000 * 60);
                m_long_second = h / 1000;
                time = string.Format("{0}:{1}:{2}",
                    m_long_hour.ToString("D2"),
                    m_long_min.ToString("D2"),
                    m_long_second.ToString("D2"));
                break;
            case TimeFormat.SingleSecond:
                long s = m_long_time;
                // Integer division truncates, so 999 ms shows 0秒.
                m_long_fullsecond = s / 1000;
                time = string.Format("{0}秒",m_long_fullsecond);
                break;
            case TimeFormat.NormalChineseAUTO_d_h_m_s:
                long a = m_long_time;
                m_long_day = m_long_time / (1000 * 60 * 60 * 24);
                a -= m_long_day * (1000 * 60 * 60 * 24);
                m_long_hour = a / (1000 * 60 * 60);
                a -= m_long_hour * (1000 * 60 * 60);
                m_long_min = a / (1000 * 60);
                a -= m_long_min * (1000 * 60);
                m_long_second = a / 1000;
                // Only leading zero units are dropped: 65000 ms shows 1分5秒, but 3600000 ms shows
                // 1时0分0秒.
                if (m_long_day == 0 && m_long_hour == 0 && m_long_min == 0)
                {
                    time = string.Format("{0}秒", m_long_second);
                }
                else if (m_long_day == 0 && m_long_hour == 0)
                {
                    time = string.Format("{0}分{1}秒", m_long_min, m_long_second);
                }
                else if (m_long_day == 0)
                {
                    time = string.Format("{0}时{1}分{2}秒", m_long_hour, m_long_min, m_long_second);
                }
                else
                {
                    time = string.Format("{0}天{1}时{2}分{3}秒", m_long_day, m_long_hour, m_long_min, m_long_second);
                }
                break;
            case TimeFormat.NormalChinese_d_h_m_s:
                long b = m_long_time;
                m_long_day = m_long_time / (1000 * 60 * 60 * 24);
                b -= m_long_day * (1000 * 60 * 60 * 24);
                m_long_hour = b / (1000 * 60 * 60);
                b -= m_long_hour * (1000 * 60 * 60);
                m_long_min = b / (1000 * 60);
                b -= m_long_min * (1000 * 60);
                m_long_second = b / 1000;
                // Unlike the AUTO case, all four units always appear, e.g. 0天0时1分5秒.
                time = string.Format("{0}天{1}时{2}分{3}秒", m_long_day, m_long_hour, m_long_min, m_long_second);
                break;
            case TimeFormat.FloatSecond1:
                long f = m_long_time;
                m_long_second = f / 1000;
                f -= m_long_second * 1000;
                // Tenths are truncated, so 2350 ms shows 2.3秒.
                m_long_polongsecond = f /100;
                time = string.Format("{0}.{1}秒", m_long_second, m_long_polongsecond);
                break;
            default:
                break;
        }
        m_label_mainlabel.text = time;

    }
}
