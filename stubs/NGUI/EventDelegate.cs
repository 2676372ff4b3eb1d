// Stand-in for NGUI's EventDelegate: a callback kept in the lists that buttons, progress bars and tweens fire.
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    /// <summary>Removed from its list once it has run.</summary>
    public bool oneShot;

    Callback mCallback;

    public EventDelegate() { }

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    public bool isValid { get { return mCallback != null; } }

    public bool Execute()
    {
        if (mCallback == null)
            return false;
        mCallback();
        return true;
    }

    /// <summary>Runs every delegate of the list in order; a delegate may change the list while it runs.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
            return;
        for (int i = 0; i < list.Count; )
        {
            EventDelegate del = list[i];
            if (del != null)
            {
                del.Execute();
                if (i >= list.Count)
                    break;
                if (list[i] != del)
                    continue;
                if (del.oneShot)
                {
                    list.RemoveAt(i);
                    continue;
                }
            }
            ++i;
        }
    }

    public static bool IsValid(List<EventDelegate> list)
    {
        if (list == null)
            return false;
        foreach (EventDelegate del in list)
        {
            if (del != null && del.isValid)
                return true;
        }
        return false;
    }

    /// <summary>Makes the delegate the only one of the list.</summary>
    public static void Set(List<EventDelegate> list, EventDelegate del)
    {
        if (list == null)
            return;
        list.Clear();
        if (del != null)
            list.Add(del);
    }
}
