/*
 * Timer and frame scheduler ticked once a frame by Boot.Update. AddTimer runs a callback after a
 * number of seconds of game time (Time.deltaTime), AddFrame after a number of frames; with loop
 * set it runs again every period until RemoveTimer. RemoveTimer drops every entry whose callback
 * equals the given one (a delegate of the same method and target counts as equal). Callbacks may
 * add or remove entries while the scheduler runs: new entries start counting at the next Update,
 * removed ones do not run any more, and a one-shot entry is dropped before its callback runs.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Script.Common
{
    public class Scheduler : Singleton<Scheduler>
    {
        public delegate void OnScheduler();

        private class ScheduleItem
        {
            public OnScheduler callback;
            public bool loop;
            public bool byFrame;        //true: 按帧计数, false: 按秒计时
            public float seconds;
            public float elapsed;
            public int frames;
            public int frameCount;
            public bool removed;
        }

        private List<ScheduleItem> itemList = new List<ScheduleItem>();

        /// <summary>
        /// 添加计时器, seconds 秒后执行, loop 为 true 时每 seconds 秒执行一次
        /// </summary>
        public void AddTimer(float seconds, bool loop, OnScheduler callback)
        {
            if (callback == null) return;

            ScheduleItem item = new ScheduleItem();
            item.callback = callback;
            item.loop = loop;
            item.byFrame = false;
            item.seconds = seconds;
            itemList.Add(item);
        }

        /// <summary>
        /// 添加帧计时器, frames 帧后执行, loop 为 true 时每 frames 帧执行一次
        /// </summary>
        public void AddFrame(int frames, bool loop, OnScheduler callback)
        {
            if (callback == null) return;

            ScheduleItem item = new ScheduleItem();
            item.callback = callback;
            item.loop = loop;
            item.byFrame = true;
            item.frames = frames;
            itemList.Add(item);
        }

        /// <summary>
        /// 移除回调相同的所有计时器
        /// </summary>
        public void RemoveTimer(OnScheduler callback)
        {
            for (int i = itemList.Count - 1; i >= 0; i--)
            {
                if (itemList[i].callback == callback)
                {
                    itemList[i].removed = true;
                    itemList.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// 每帧由 Boot 调用
        /// </summary>
        public void Update()
        {
            if (itemList.Count == 0) return;

            float deltaTime = Time.deltaTime;
            // 遍历副本: 回调里可以添加或移除计时器
            ScheduleItem[] items = itemList.ToArray();
            for (int i = 0; i < items.Length; i++)
            {
                ScheduleItem item = items[i];
                if (item.removed) continue;

                bool due;
                if (item.byFrame)
                {
                    item.frameCount++;
                    due = item.frameCount >= item.frames;
                    if (due) item.frameCount = 0;
                }
                else
                {
                    item.elapsed += deltaTime;
                    due = item.elapsed >= item.seconds;
                    if (due) item.elapsed = item.seconds > 0f ? item.elapsed % item.seconds : 0f;
                }

                if (!due) continue;

                if (!item.loop)
                {
                    item.removed = true;
                    itemList.Remove(item);
                }
                item.callback();
            }
        }
    }
}
