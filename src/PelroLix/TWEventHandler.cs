/*
 * Event handler used with the event argument types of TWUtilities.cs: handlers get the event
 * arguments and an optional object that goes with them (e.g. the parsed server answer).
 */
namespace PelroLix
{
    /// <summary>
    /// 이벤트 핸들러. e 는 이벤트 개체, obj 는 함께 전달되는 결과 개체(없으면 null).
    /// </summary>
    public delegate void TWEventHandler<T>(T e, object obj);
}
